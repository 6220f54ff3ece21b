/*
 * Tests the weighted mod-10 check digit; DropDateSubversion, which picks a resource file's copy
 * from the newest eight-digit folder beside it that is not after the given date; and
 * DefaultDictionary, which answers a missing key with a default without adding it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using SolleVo.Presort.Utility;
using PresortUtility = SolleVo.Presort.Utility.Utility;
using Xunit;

namespace SolleVo.Tests.Presort
{
  public class PresortUtilityTests
  {
    [Fact]
    public void CheckDigitDatedResourceAndDefaultDictionary()
    {
      Assert.Equal('2', PresortUtility.Mod10WeightedCheckDigit("03600029145"));

      using (var tmp = new TempFolder())
      {
        var baseFile = tmp.File("zone.txt", "base");
        tmp.File(Path.Combine("20240101", "zone.txt"), "jan");
        // A later date picks the folder's copy; an earlier one keeps the base file.
        Assert.Equal(Path.Combine(tmp.Path, "20240101", "zone.txt"), PresortUtility.DropDateSubversion(baseFile, new DateTime(2024, 3, 15)));
        Assert.Equal(baseFile, PresortUtility.DropDateSubversion(baseFile, new DateTime(2023, 12, 31)));
      }

      var counts = new DefaultDictionary<string, int>(-1) { ["a"] = 3 };
      Assert.Equal(3, counts["a"]);
      // Reading a missing key returns -1 and does not add the key.
      Assert.Equal(-1, counts["b"]);
      Assert.False(counts.ContainsKey("b"));
    }

    [Fact]
    public void CheckDigitOfARoundSumIsZero()
    {
      // A sum divisible by ten gives 0, not 10.
      Assert.Equal('0', PresortUtility.Mod10WeightedCheckDigit("0"));
    }

    [Fact]
    public void DropDatePicksTheNewestEightDigitFolderOnOrBeforeTheDate()
    {
      using (var tmp = new TempFolder())
      {
        var baseFile = tmp.File("zone.txt", "base");
        // Folders whose names are not eight digits are ignored; the last dated folder is then
        // recreated empty.
        foreach (var d in new[] { "20240101", "20240401", "20240501", "2024010", "2024abcd" })
          tmp.File(Path.Combine(d, "zone.txt"), d);
        Directory.Delete(Path.Combine(tmp.Path, "20240501"), true);
        Directory.CreateDirectory(Path.Combine(tmp.Path, "20240501"));

        Assert.Equal(Path.Combine(tmp.Path, "20240401", "zone.txt"), PresortUtility.DropDateSubversion(baseFile, new DateTime(2024, 4, 1, 23, 0, 0)));
        Assert.Equal(Path.Combine(tmp.Path, "20240101", "zone.txt"), PresortUtility.DropDateSubversion(baseFile, new DateTime(2024, 3, 31)));
        // The newest eligible folder lacks the file: the base file is used, older folders are not searched.
        Assert.Equal(baseFile, PresortUtility.DropDateSubversion(baseFile, new DateTime(2024, 6, 1)));
        Assert.Equal("", PresortUtility.DropDateSubversion(" ", DateTime.Today));
      }
    }

    /// <summary>
    /// Box's field initializer tells a newly built default from the one passed in; NoDefault has no
    /// parameterless constructor.
    /// </summary>
    class Box { public int N = 5; }
    class NoDefault { public NoDefault(int n) { } }

    [Fact]
    public void MissingKeysGiveTheDefaultByReferenceModeAndNeverAdd()
    {
      var shared = new Box();
      // By default every missing key returns the very object passed in.
      var same = new DefaultDictionary<string, Box>(shared);
      Assert.Same(shared, same["x"]);

      var fresh = new DefaultDictionary<string, Box>(shared, DefaultDictionary<string, Box>.DefaultValueReferenceMode.ReturnNewDefaultObject);
      shared.N = 9;
      // In this mode each read builds a new object: N is 5 though the passed default was changed
      // to 9, and nothing is added.
      var made = fresh["x"];
      Assert.NotSame(shared, made);
      Assert.NotSame(made, fresh["x"]);
      Assert.Equal(5, made.N);
      Assert.Empty(fresh);

      var none = new DefaultDictionary<int, NoDefault>(new NoDefault(1), DefaultDictionary<int, NoDefault>.DefaultValueReferenceMode.ReturnNewDefaultObject);
      // When no new default can be built, the read throws KeyNotFoundException.
      Assert.Throws<KeyNotFoundException>(() => none[1]);
    }
  }
}
