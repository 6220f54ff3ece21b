/*
 * Tests FileSystemPath, which checks file names and paths against a PathRestrictionLevel, cleans
 * disallowed characters by a cleanup rule, and quotes or unquotes paths. It also tests
 * FileSystem.FullPath folding of '..' and '.' steps and StandardizeDirectoryName.
 */
using System;
using System.IO;
using SolleVo.Utility.FileSystem;
using Xunit;

namespace SolleVo.Tests.FileSystem
{
  public class FileSystemPathTests
  {
    [Fact]
    public void NamesAreCheckedCleanedAndQuoted()
    {
      var path = Path.Combine("out dir", "list*1.txt");
      // '*' is not allowed under Strict, so the path fails. CleanPath drops the surrounding quotes
      // and turns '*' into '_'. The space in 'out dir' survives, and that is why the result must
      // be quoted.
      Assert.False(FileSystemPath.PathIsValid(path, PathRestrictionLevel.Strict));
      var clean = FileSystemPath.CleanPath("\"" + path + "\"", PathRestrictionLevel.Strict, PathCleanupRule.ReplaceUnderscore);
      Assert.Equal(Path.Combine("out dir", "list_1.txt"), clean);
      Assert.True(FileSystemPath.PathMustBeQuoted(clean));
      Assert.Equal("\"" + clean + "\"", FileSystemPath.QuotedPath(clean, PathRestrictionLevel.Strict));
    }

    /// <summary>
    /// Strict accepts spaces and parentheses while PosixPortable rejects the space. A slash fails
    /// even under Loose, as does a name made of one space.
    /// </summary>
    [Theory]
    [InlineData("a b(1).txt", PathRestrictionLevel.Strict, true)]
    [InlineData("a b.txt", PathRestrictionLevel.PosixPortable, false)]
    [InlineData("a/b", PathRestrictionLevel.Loose, false)]
    [InlineData("a:b|c", (PathRestrictionLevel)1, false)]
    [InlineData(" ", PathRestrictionLevel.Loose, false)]
    public void FileNameRules(string name, PathRestrictionLevel level, bool valid)
    {
      Assert.Equal(valid, FileSystemPath.FileNameIsValid(name, level));
    }

    [Fact]
    public void LongNamesAndEmptyPathComponents()
    {
      // 255 characters pass and 256 fail even under Loose. One over-long component makes a whole
      // path fail, but empty components from doubled separators do not.
      Assert.True(FileSystemPath.FileNameIsValid(new string('a', 255), PathRestrictionLevel.PosixPortable));
      Assert.False(FileSystemPath.FileNameIsValid(new string('a', 256), PathRestrictionLevel.Loose));
      var sep = Path.DirectorySeparatorChar.ToString();
      Assert.True(FileSystemPath.PathIsValid(sep + "a" + sep + sep + "b" + sep, PathRestrictionLevel.PosixPortable));
      Assert.False(FileSystemPath.PathIsValid(sep + new string('a', 256) + sep + "b", PathRestrictionLevel.Strict));
    }

    [Fact]
    public void CleanupRulesAndFailures()
    {
      // Under PosixPortable both the space and the '*' are replaced: ReplaceDash uses dashes and
      // ReplaceBlank removes them. ReplaceSpace throws a plain Exception even for 'a*c'.
      Assert.Equal("a-b-c", FileSystemPath.CleanPath("a b*c", PathRestrictionLevel.PosixPortable, PathCleanupRule.ReplaceDash));
      Assert.Equal("abc", FileSystemPath.CleanPath("a b*c", PathRestrictionLevel.PosixPortable, PathCleanupRule.ReplaceBlank));
      Assert.Throws<Exception>(() => FileSystemPath.CleanPath("a*c", PathRestrictionLevel.PosixPortable, PathCleanupRule.ReplaceSpace));
      Assert.Throws<Exception>(() => FileSystemPath.QuotedPath("a*b", PathRestrictionLevel.Strict));
      // With true, only the outer quotes and spaces go and the inner quote stays. With false,
      // every quote is removed.
      Assert.Equal("a\"b", FileSystemPath.RemoveQuotesFromPath(" \"a\"b\" ", true));
      Assert.Equal("ab", FileSystemPath.RemoveQuotesFromPath(" \"a\"b\" ", false));
      Assert.False(FileSystemPath.PathMustBeQuoted("plain.txt"));
    }

    [Fact]
    public void FullPathFoldsParentAndCurrentFolderSteps()
    {
      // Both drive and UNC paths fold '..' and '.'. Here the result is the same whether the second
      // argument is null or '.'.
      Assert.Equal(@"C:\c\d.txt", SolleVo.Utility.FileSystem.FileSystem.FullPath(@"C:\a\b\..\..\c\.\d.txt", null));
      Assert.Equal(@"\\srv\share\x.txt", SolleVo.Utility.FileSystem.FileSystem.FullPath(@"\\srv\share\q\..\x.txt", "."));

      using (var tmp = new TempFolder())
      {
        // A trailing separator is dropped and blank text gives an empty string, but a root keeps
        // its separator.
        Assert.Equal(tmp.Path, FileSystemPath.StandardizeDirectoryName(tmp.Path + Path.DirectorySeparatorChar));
        Assert.Equal("", FileSystemPath.StandardizeDirectoryName(" "));
        string root = Path.GetPathRoot(tmp.Path);
        Assert.Equal(root, FileSystemPath.StandardizeDirectoryName(root));
      }
    }
  }
}
