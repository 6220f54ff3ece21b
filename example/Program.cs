using System;
using System.IO;
using SolleVo.Data.Conversion;

namespace ConvertExample
{
  /// <summary>
  /// Converts the input file named on the command line into the output file named, as a caller of
  /// SolleVo.Data.Conversion does: detect the input's kind, then validate, analyse and convert
  /// through the converter FileConvert picks. The output type follows the output's extension:
  /// .dbf, .txt (fixed-width text with a .fmt layout beside it), .sqlite or .db (a table named
  /// after the output file, with its structure table).
  /// </summary>
  public static class Program
  {
    public static int Main(string[] args)
    {
      if (args.Length != 2)
      {
        Console.Error.WriteLine("usage: ConvertExample.exe <input file> <output .dbf | .txt | .sqlite | .db>");
        return 2;
      }

      FileConvert convert = new FileConvert();
      convert.Options.OutputFile = Path.GetFullPath(args[1]);
      switch (Path.GetExtension(args[1]).ToLowerInvariant())
      {
        case ".dbf":
          convert.Options.OutputFileType = FileType.FileTypeCodes.DBF;
          break;
        case ".txt":
          convert.Options.OutputFileType = FileType.FileTypeCodes.Fixed;
          break;
        case ".sqlite":
        case ".db":
          convert.Options.OutputFileType = FileType.FileTypeCodes.SQLite;
          convert.Options.SQLiteOptions.TableName = Path.GetFileNameWithoutExtension(args[1]);
          break;
        default:
          Console.Error.WriteLine("The output must end in .dbf, .txt, .sqlite or .db.");
          return 2;
      }

      int rc = convert.DetermineFileType(Path.GetFullPath(args[0]));
      if (rc == 0)
      {
        IFileConverter converter = convert.Converter;
        rc = converter.ValidateBasicStructure();
        if (rc == 0) rc = converter.DetermineParameters();
        if (rc == 0) rc = converter.AnalyzeContents();
        if (rc == 0) rc = converter.ConvertFile();
      }

      if (rc != 0)
      {
        Console.Error.WriteLine("Conversion failed ({0}): {1}", rc, convert.Stats.ErrMsg);
        return 1;
      }

      Console.WriteLine("{0} ({1}) -> {2} ({3})", args[0], convert.Options.InputFileType, args[1], convert.Options.OutputFileType);
      Console.WriteLine(convert.Stats.Report);
      return 0;
    }
  }
}
