namespace SolleVo.Data.Conversion
{
  /// <summary>
  /// Steps are meant to run in declared order; each returns a ConvertReturnCodes value, Success
  /// being 0.
  /// </summary>
  public interface IFileConverter
  {
    // progress communication events
    event ConvertBase.ProgressHandler AnalyzeProgress;
    event ConvertBase.ProgressHandler WriteProgress;
    // Determine if the file exists and is in the correct format
    int ValidateBasicStructure();
    // when we have a valide candidate, we now try to find the correct parameters
    // based on the file format.
    int DetermineParameters();
    // analyze the contents of the file for issues like data size, etc
    int AnalyzeContents();
    // write the data to the destination file using the prescribed format
    int ConvertFile();
    // append data to existing file
    int AppendData();
  }
}
