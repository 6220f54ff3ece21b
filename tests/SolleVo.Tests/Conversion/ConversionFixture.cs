/*
 * Helpers shared by the conversion tests: a per-test temp folder, a small CSV sample, a builder
 * for a FileConvert aimed at one output file, a driver that runs a converter's steps in order, and
 * a SQLite query helper.
 */
using System;
using System.Data;
using System.Data.SQLite;
using System.IO;
using SolleVo.Data.Conversion;

namespace SolleVo.Tests.Conversion
{
  /// <summary>
  /// A temp folder for one test, and the steps a caller of FileConvert runs.
  /// </summary>
  public sealed class ConversionFolder : IDisposable
  {
    public string Dir { get; } = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "conv-" + Guid.NewGuid().ToString("N"));

    public ConversionFolder() => Directory.CreateDirectory(Dir);

    public string Path(string name) => System.IO.Path.Combine(Dir, name);

    public string Write(string name, string text)
    {
      File.WriteAllText(Path(name), text);
      return Path(name);
    }

    public void Dispose()
    {
      // Pooled SQLite connections can keep a database file open and block the delete; any
      // IOException still left is swallowed.
      SQLiteConnection.ClearAllPools();
      try { Directory.Delete(Dir, true); } catch (IOException) { }
    }

    /// <summary>
    /// A header row and three records with CRLF line ends. The widest values, 'Bob Stone' (9) and
    /// 'Springfield' (11), set the column widths the tests expect.
    /// </summary>
    public const string PeopleCsv = "NAME,CITY,STATE,ZIP\r\nAnn Lee,Springfield,IL,62701\r\nBob Stone,Dayton,OH,45402\r\nCara Diaz,Reno,NV,89501\r\n";

    /// <summary>
    /// Detects the input's kind, then validates, analyses and converts (or appends) as a caller
    /// does; returns the first nonzero code.
    /// </summary>
    public static int Run(FileConvert fc, string input, bool append = false)
    {
      // Each step runs only if the one before returned 0. fc.Converter is read only after
      // DetermineFileType succeeded.
      int rc = fc.DetermineFileType(input);
      if (rc != 0) return rc;
      IFileConverter c = fc.Converter;
      rc = c.ValidateBasicStructure();
      if (rc == 0) rc = c.DetermineParameters();
      if (rc == 0) rc = c.AnalyzeContents();
      if (rc == 0) rc = append ? c.AppendData() : c.ConvertFile();
      return rc;
    }

    /// <summary>
    /// A failing assert shows the return code and the converter's error text.
    /// </summary>
    public static void Ok(FileConvert fc, int rc) => Xunit.Assert.True(rc == 0, rc + ": " + fc.Stats.ErrMsg);

    public static FileConvert To(string output, FileType.FileTypeCodes type, string table = null)
    {
      var fc = new FileConvert();
      fc.Options.Verbose = false;
      fc.Options.OutputFile = output;
      fc.Options.OutputFileType = type;
      // The table name is only set for SQLite outputs; other tests pass null.
      fc.Options.SQLiteOptions.TableName = table;
      return fc;
    }

    public static DataTable Query(string db, string sql)
    {
      using (var cn = new SQLiteConnection("Data Source=" + db))
      using (var da = new SQLiteDataAdapter(sql, cn))
      {
        var dt = new DataTable();
        da.Fill(dt);
        return dt;
      }
    }
  }
}
