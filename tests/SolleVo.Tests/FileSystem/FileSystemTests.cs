/*
 * Tests the FileSystem helpers: lock files beside a data file, copying, moving and clearing
 * folders, moving a single file with checks and a hash, and listing files oldest first. Each test
 * works inside a TempFolder that is disposed at the end. tmp.File creates a file holding the given
 * text, creating any subfolders it needs.
 */
using System;
using System.IO;
using SolleVo.Utility.FileSystem;
using Xunit;
using FS = SolleVo.Utility.FileSystem.FileSystem;

namespace SolleVo.Tests.FileSystem
{
  public class FileSystemTests
  {
    [Fact]
    public void LockCopyMoveClearAndListOldestFirst()
    {
      using (var tmp = new TempFolder())
      {
        var data = tmp.File(Path.Combine("in", "a.txt"), "alpha");
        Assert.True(FS.CreateLockFile(data, "job 7"));
        Assert.True(FS.FileHasLockFile(data));
        Assert.Equal("job 7", FS.ReadLockFile(data));
        // GetLockFileAge returns -1 when no lock exists, so any greater value shows the lock was
        // found.
        Assert.True(FS.GetLockFileAge(data) > -1);
        Assert.True(FS.DeleteLockFile(data));

        tmp.File(Path.Combine("in", "sub", "b.txt"), "beta");
        var copy = Path.Combine(tmp.Path, "copy");
        Assert.True(FS.CopyDirectory(Path.Combine(tmp.Path, "in"), copy));
        Assert.Equal("beta", File.ReadAllText(Path.Combine(copy, "sub", "b.txt")));
        var moved = Path.Combine(tmp.Path, "moved");
        Assert.True(FS.MoveDirectory(copy, moved));
        Assert.False(Directory.Exists(copy));
        // ClearDirectory empties the folder but keeps the folder itself.
        Assert.True(FS.ClearDirectory(moved).Success);
        Assert.Empty(Directory.GetFileSystemEntries(moved));

        // The GUID in the name guarantees that the destination does not exist yet.
        var dest = Path.Combine(moved, "a-" + Guid.NewGuid().ToString("N") + ".txt");
        // A successful move reports the byte length (5 for 'alpha') and a base64 hash of the
        // source, and leaves no lock behind.
        var info = FS.MoveFile(data, dest, "host-1", "run-9");
        Assert.True(info.Success, info.ErrorMessage);
        Assert.Equal(5, info.Length);
        Assert.NotNull(info.SourceFileHashBase64);
        Assert.False(File.Exists(data));
        Assert.False(FS.FileHasLockFile(data));
        Assert.Equal("alpha", File.ReadAllText(dest));

        var list = Path.Combine(tmp.Path, "queue");
        var now = DateTime.Now;
        foreach (var n in new[] { "x", "y", "z" })
          tmp.File(Path.Combine("queue", n + ".txt"), n);
        File.SetLastWriteTime(Path.Combine(list, "x.txt"), now.AddMinutes(-1));
        File.SetLastWriteTime(Path.Combine(list, "y.txt"), now.AddMinutes(-3));
        File.SetLastWriteTime(Path.Combine(list, "z.txt"), now.AddMinutes(-2));
        FS.CreateLockFile(Path.Combine(list, "z.txt"), "busy");
        // Files come oldest first by last write time: y at -3 min, z at -2, x at -1. With true, z
        // is left out because it has a lock file.
        Assert.Equal(new[] { "y.txt", "x.txt" }, Array.ConvertAll(FS.GetFileListFIFO(list, "*.txt", true), Path.GetFileName));
        Assert.Equal(new[] { "y.txt", "z.txt", "x.txt" }, Array.ConvertAll(FS.GetFileListFIFO(list, "*.txt", false), Path.GetFileName));
      }
    }

    [Fact]
    public void LockFilesRefuseASecondLockAndMissingLocksReadAsAbsent()
    {
      using (var tmp = new TempFolder())
      {
        var f = tmp.File("a.txt", "a");
        Assert.True(FS.CreateLockFile(f, false, "mine", 10));
        // A second CreateLockFile fails while the first lock exists.
        Assert.False(FS.CreateLockFile(f, "theirs"));
        // Passing true makes these calls take the lock file's own path, which is the data path
        // plus '.lock'.
        Assert.Equal("mine", FS.ReadLockFile(f + ".lock", true));
        Assert.True(FS.DeleteLockFile(f + ".lock", true));
        Assert.False(FS.DeleteLockFile(f));
        Assert.Null(FS.ReadLockFile(f));
        Assert.Equal(-1, FS.GetLockFileAge(f));
        // Missing files and folders give false, null or a successful clear, not an exception.
        Assert.False(FS.IsFileOpen(Path.Combine(tmp.Path, "none.txt")));
        Assert.Null(FS.GetFileListFIFO(Path.Combine(tmp.Path, "none"), "*", false));
        Assert.True(FS.ClearDirectory(Path.Combine(tmp.Path, "none")).Success);
      }
    }

    [Fact]
    public void MoveFileRefusesBadInputAndForeignLocks()
    {
      using (var tmp = new TempFolder())
      {
        var src = tmp.File("src.txt", "data");
        var dst = tmp.File("dst.txt", "old");

        // MoveFile reports failures through ErrorMessage, and a blank instance identifier is
        // refused before anything else is checked.
        Assert.Equal("Instance Identifier is blank or missing.", FS.MoveFile(src, dst, " ", null).ErrorMessage);
        Assert.StartsWith("File does not exist.", FS.MoveFile(src + ".no", dst, "me", null).ErrorMessage);
        Assert.StartsWith("Invalid path. Destination path is a directory", FS.MoveFile(src, tmp.Path, "me", null).ErrorMessage);
        // With the flag false, the existing dst.txt stops the move.
        var kept = FS.MoveFile(src, dst, "me", null, false, 1, 1);
        Assert.False(kept.Success);
        Assert.StartsWith("File already exists.", kept.ErrorMessage);

        // The lock text is an owner id, a blank line and a UTC timestamp. A fresh lock owned by
        // 'other' blocks the move and leaves the source in place.
        FS.CreateLockFile(src, "other\r\n\r\n" + DateTime.UtcNow.ToString("o"));
        var blocked = FS.MoveFile(src, dst, "me", null, true, 2, 1);
        Assert.False(blocked.Success);
        Assert.Equal("File was not moved. File has a lock file that cannot be removed.", blocked.ErrorMessage);
        Assert.True(File.Exists(src));

        // A stale lock left by this same instance is cleared and the move goes ahead.
        FS.DeleteLockFile(src);
        // The owner is matched without regard to case, so 'ME' counts as instance 'me'.
        FS.CreateLockFile(src, "ME\r\n\r\n" + DateTime.UtcNow.ToString("o"));
        Assert.True(FS.MoveFile(src, dst, "me", null, true, 2, 1).Success);
        Assert.Equal("data", File.ReadAllText(dst));
        Assert.False(FS.FileHasLockFile(src));
      }
    }
  }
}
