/*
 * Works out what kind of input a file holds and builds the matching converter. DetermineFileType
 * reads the file extension and runs a format check: xBase validation, opening an Excel workbook,
 * Jet validation, or delimiter detection for any other extension. It records the chosen type and
 * path in Options and reports problems through Stats.ErrNo and Stats.ErrMsg alongside a numeric
 * return code, where 0 marks a recognised file. GetConverter, or the lazy Converter property, then
 * turns Options.InputFileType into a converter that shares the same Options and Stats objects, so
 * detection must run, or InputFileType must be set, before a converter is requested. The
 * constructor also hooks assembly resolution so that assemblies the runtime cannot find are loaded
 * from an x64 or x86 subfolder next to this assembly.
 */
using System;
using System.IO;
using System.Linq;


namespace SolleVo.Data.Conversion
{
  public class FileConvert
  {
    /// <summary>
    /// Cached converter. GetConverter fills it, and it is reset to null when the input type has no
    /// converter.
    /// </summary>
    private IFileConverter _converter = null;
    /// <summary>
    /// Each converter receives this same instance, so settings made here and by DetermineFileType
    /// reach the converter.
    /// </summary>
    public ConvertOptions Options { get; set; } = new ConvertOptions();

    /// <summary>
    /// Shared with every converter built here and with the validators, so error text and counts
    /// collect in one place.
    /// </summary>
    public OutputStats Stats { get; set; } = new OutputStats();

    public FileConvert()
    {
      // Every new instance adds its own subscription to the process-wide AssemblyResolve event;
      // the handler is static, so it keeps no instance alive.
      AppDomain.CurrentDomain.AssemblyResolve +=
        new ResolveEventHandler(PlatformSpecificAssemblyResolve);
    }

    /// <summary>
    /// Called by the runtime only after normal probing fails. The process bitness picks the folder,
    /// and the requested simple name plus '.dll' gives the file name; e.g. a 64-bit process asking
    /// for assembly Foo probes '&lt;this assembly's dir&gt;\x64\Foo.dll'. Returning null leaves the
    /// request to other handlers or to the normal load failure.
    /// </summary>
    private static System.Reflection.Assembly PlatformSpecificAssemblyResolve(object sender, ResolveEventArgs args)
    {
      // determine the correct string to use for the platform-specific directory name
      string platformDirName = Environment.Is64BitProcess ? "x64" : "x86";
      // parse the requested assembly name and append '.dll' to get the filename
      string assemblyFileName = new System.Reflection.AssemblyName(args.Name).Name + ".dll";

      //  combine everything to get the full expected path
      string fullPath = Path.Combine(Path.Combine(Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location), platformDirName), assemblyFileName);
      if (File.Exists(fullPath))
      {
        return System.Reflection.Assembly.LoadFrom(fullPath);
      }

      // unable to find the requested assembly
      return null;
    }

    /// <summary>
    /// Builds the converter on first read from the current Options.InputFileType; later changes to
    /// InputFileType are not picked up until GetConverter is called again.
    /// </summary>
    public IFileConverter Converter
    {
      get
      {
        if (_converter == null)
        {
          GetConverter();
        }
        return _converter;
      }
    }

    /// <summary>
    /// Creates a new converter on every call and replaces the cached one; DBF and VFP share
    /// DbfConvert. For Undetermined or any unlisted type it clears the cache and throws
    /// NotImplementedException.
    /// </summary>
    public IFileConverter GetConverter()
    {
      switch (Options.InputFileType)
      {
        case FileType.FileTypeCodes.Delimited:
          _converter = new DelimConvert(Options, Stats);
          return _converter;

        case FileType.FileTypeCodes.DBF:
        case FileType.FileTypeCodes.VFP:
          _converter = new DbfConvert(Options, Stats);
          return _converter;

        case FileType.FileTypeCodes.Excel:
          _converter = new XlsConvert(Options, Stats);
          return _converter;

        case FileType.FileTypeCodes.Fixed:
          _converter = new FixedConvert(Options, Stats);
          return _converter;

        case FileType.FileTypeCodes.Jet:
          _converter = new JetConvert(Options, Stats);
          return _converter;

        case FileType.FileTypeCodes.SQLite:
          _converter = new SQLiteConvert(Options, Stats);
          return _converter;

        case FileType.FileTypeCodes.Undetermined:
          _converter = null;
          throw new NotImplementedException();

        default:
          _converter = null;
          throw new NotImplementedException();
      }
    }

    /// <summary>
    /// Returns 0 when the file is recognised, otherwise an error code: 1 for general failures, 113
    /// for unreadable Excel input, or whatever a validator returned. InputFileType is reset to
    /// Undetermined first, but the Excel branch sets it to Excel before opening the workbook and
    /// leaves it set when the open fails.
    /// </summary>
    public int DetermineFileType(string sInFile)
    {
      Options.InputFileType = FileType.FileTypeCodes.Undetermined;
      int iRetCode = 0;
      try
      {
        // Matching is case-insensitive, and a file with no extension falls to the delimited
        // branch. A null path makes ToLower throw, which the outer catch turns into a return of 1.
        switch (Path.GetExtension(sInFile).ToLower())
        {
          case ".dbf":
            Options.InputFile = sInFile;
            // The standard xBase check runs first. Only a return of 122 leads on to the VFP check,
            // and any other nonzero code is returned unchanged.
            iRetCode = DbfConvert.XBase3Validate(Options, Stats);
            if (iRetCode == 0)
            {
              Options.InputFileType = FileType.FileTypeCodes.DBF;
            }
            else if (iRetCode == 122)
            {
              iRetCode = DbfConvert.XBaseVFPValidate(Options, Stats);
              if (iRetCode == 0)
              {
                Options.InputFileType = FileType.FileTypeCodes.VFP;
                // Clears any error number and text the earlier check left in Stats, since the file
                // has now been accepted as VFP.
                Stats.ErrMsg = "";
                Stats.ErrNo = 0;
              }
              else
              {
                Options.InputFileType = FileType.FileTypeCodes.Undetermined;
              }
            }
            else
            {
              Options.InputFileType = FileType.FileTypeCodes.Undetermined;
            }
            return iRetCode;

          case ".xls":
          case ".xlt":
          case ".xlsx":
            Options.InputFileType = FileType.FileTypeCodes.Excel;
            Options.InputFile = sInFile;
            Data.Xls.XlsReader rd = null;
            try
            {
              // Opening the workbook is the format test; the catches below sort any exception into
              // code 1 or 113.
              rd = new Data.Xls.XlsReader(sInFile, true, true);
              Stats.XlsStats.SheetCount = rd.WorksheetInfo.Count;
              Stats.XlsStats.HasMacros = rd.HasMacros;
              Stats.XlsStats.SheetsUsedCount = 0;
              // Both arrays are sized by the total sheet count, but only the first SheetsUsedCount
              // slots are filled from ValidSheets. E.g. 3 sheets with 2 valid leaves slot 2
              // holding 0 and null.
              Stats.XlsStats.SheetsUsed = new int[Stats.XlsStats.SheetCount];
              Stats.XlsStats.SheetNames = new string[Stats.XlsStats.SheetCount];
              for (int i = 0; i < rd.WorksheetInfo.ValidSheets.Count; i++)
              {
                Stats.XlsStats.SheetsUsedCount++;
                Stats.XlsStats.SheetsUsed[Stats.XlsStats.SheetsUsedCount - 1] = rd.WorksheetInfo.ValidSheets[i].Index;
                Stats.XlsStats.SheetNames[Stats.XlsStats.SheetsUsedCount - 1] = rd.WorksheetInfo.ValidSheets[i].Name;
              }
            }
            catch (FormatException ex)
            {
              Stats.ErrMsg = "Not a supported Excel format.\r\n" + ex.Message;
              Stats.ErrNo = 1;
              return 1;
            }
            catch (Exception ex)
            {
              // These reader messages map to 113, and the file's first line is then read to add a
              // hint when it begins with an XML or HTML tag.
              if (ex.Message.Contains("Can't open storage on LockBytes.") ||
                  ex.Message.Contains("Value cannot be null.\r\nParameter name: root") ||
                  ex.Message.Contains("Specified argument was out of the range of valid values."))
              {
                // The prefix is added only when the reader's message does not already start with
                // it.
                if (!ex.Message.StartsWith("Not a supported Excel format"))
                  Stats.ErrMsg = "Not a supported Excel format. ";
                else
                  Stats.ErrMsg = "";
                FileStream fs = null;
                try
                {
                  // FileShare.ReadWrite lets this read succeed even while another process has the
                  // file open for writing.
                  fs = new FileStream(sInFile, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                  StreamReader sr = new StreamReader(fs);
                  // An empty file gives a null first line, so StartsWith throws and the outer
                  // catch returns 1 instead of 113.
                  string sFirstLine = sr.ReadLine();
                  if (sFirstLine.StartsWith("<?xml"))
                    Stats.ErrMsg += "Cannot open file, appears to be an XML file.\r\n";
                  if (sFirstLine.StartsWith("<html"))
                    Stats.ErrMsg += "Cannot open file, appears to be an HTML file.\r\n";
                }
                finally
                {
                  if (fs != null) fs.Close();
                }

                Stats.ErrMsg += ex.Message;
                Stats.ErrNo = 113;
                return 113;
              }
              if (ex.Message.Contains("File does not contain workbook stream") ||
                  ex.Message.StartsWith("Not a supported Excel format"))
              {
                Stats.ErrMsg = ex.Message;
                Stats.ErrNo = 113;
                return 113;
              }
              // XlsFileFormatException is matched by exact type, so a subclass of it would fall
              // through to code 1.
              if (ex.Message.ToLower().Contains("cannot recognize current file type") || ex.GetType() == typeof(Data.Xls.XlsFileFormatException))
              {
                Stats.ErrMsg = "Not a supported Excel format. " + ex.Message;
                Stats.ErrNo = 113;
                return 113;
              }
              // Any other failure becomes code 1, with the stack trace appended in verbose mode.
              Stats.ErrMsg = ex.Message;
              if (Options.Verbose)
                Stats.ErrMsg = Stats.ErrMsg + "\r\n" + ex.StackTrace;
              Stats.ErrNo = 1;
              return 1;
            }
            finally
            {
              // Runs on every exit from the Excel block, including the early returns, so the
              // reader is closed each time.
              if (rd != null)
              {
                rd.Close();
                rd.Dispose();
              }
            }
            // On success InputFileType stays Excel and the sheet details are left in
            // Stats.XlsStats.
            return 0;

          case ".mdb":
          case ".apl":
          case ".bmf":
            Options.InputFile = sInFile;
            // The Jet check is given only Options, and its return code is passed straight back.
            iRetCode = JetConvert.JetValidate(Options);
            if (iRetCode == 0)
            {
              Options.InputFileType = FileType.FileTypeCodes.Jet;
            }
            else
            {
              Options.InputFileType = FileType.FileTypeCodes.Undetermined;
            }
            return iRetCode;

          default:
            Options.InputFile = sInFile;
            // Any unlisted extension is treated as possible delimited text; a return of 0 from
            // delimiter detection marks the file as Delimited.
            iRetCode = DelimConvert.DetermineDelim(Options, Stats, sInFile);
            if (iRetCode == 0)
              Options.InputFileType = FileType.FileTypeCodes.Delimited;
            else
              Options.InputFileType = FileType.FileTypeCodes.Undetermined;
            return iRetCode;

        }
      }
      catch (Exception ex)
      {
        // Catch-all for the method: the message, plus the stack trace in verbose mode, goes to
        // Stats, and 1 is returned.
        Stats.ErrMsg = ex.Message;
        if (Options.Verbose)
          Stats.ErrMsg = Stats.ErrMsg + "\r\n" + ex.StackTrace;
        Stats.ErrNo = 1;
        return 1;
      }
    }
  }
}
