/*
 * Lists the numeric outcomes of a conversion step: zero for success, one for a generic failure,
 * and specific failures numbered from 100 upward.
 */
namespace SolleVo.Data.Conversion
{
  public static class ReturnCodes
  {
    public enum ConvertReturnCodes
    {
      Success = 0,
      GenericFailure,
      /// <summary>
      /// Later members count up from 100, so inserting one here shifts every value after it.
      /// </summary>
      FileIO = 100,
      MaxFields,
      FieldCountNotEqual,
      DBFMaxRecords,
      DBFMaxRecordLength,
      DBFFileSize,
      DBFMaxFieldLength,
      DetermineDelimFail,
      DetermineDelimBinary,
      DBFIncompleteHeader,
      DBFNotLimitedFeatures3,
      DBFNotValid,
      XLSCannotDetermineWorkSheet,
      XLSUnsupportedFileFormat,
      DelimMaxFields,
      DBFFieldLengthExceeded,
      UnicodeFileBOMEncountered,
      SQLiteNotValid,
      DBFInvalidFieldName,
      DBFDuplicateFieldName,
      DBFNotLimitedFeaturesVFP,
      DBFNotSupportedFieldType,
      DBFNotVersion3,
      XLSUnsupportedSize
    }
  }
}
