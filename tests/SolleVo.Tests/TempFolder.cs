/*
 * Gives each test its own uniquely named folder under the system temp path, and deletes it on
 * dispose.
 */
using System;
using System.IO;

namespace SolleVo.Tests
{
  /// <summary>A fresh folder under the system temp folder, deleted on dispose.</summary>
  public sealed class TempFolder : IDisposable
  {
    public string Path { get; } = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "sollevo-" + Guid.NewGuid().ToString("N"));

    public TempFolder() { Directory.CreateDirectory(Path); }

    public string File(string name, string text = null)
    {
      var p = System.IO.Path.Combine(Path, name);
      // With no text, only the path is returned; with text, missing parent folders are made first,
      // so names may include subfolders.
      if (text != null)
      {
        Directory.CreateDirectory(System.IO.Path.GetDirectoryName(p));
        System.IO.File.WriteAllText(p, text);
      }
      return p;
    }

    public void Dispose()
    {
      try { Directory.Delete(Path, true); } catch (IOException) { } catch (UnauthorizedAccessException) { }
    }
  }
}
