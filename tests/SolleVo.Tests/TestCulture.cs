using System;
using System.Globalization;
using System.Threading;

namespace SolleVo.Tests
{
  internal static class TestCulture
  {
    /// <summary>
    /// Runs the action with the named culture as the thread's culture, then puts the previous one back.
    /// </summary>
    public static void WithCulture(string name, Action action)
    {
      var saved = Thread.CurrentThread.CurrentCulture;
      Thread.CurrentThread.CurrentCulture = new CultureInfo(name);
      try { action(); }
      finally { Thread.CurrentThread.CurrentCulture = saved; }
    }
  }
}
