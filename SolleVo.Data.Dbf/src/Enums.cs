namespace SolleVo.Data.Dbf
{
    /// <summary>
    /// Enum Return codes, retained as informational only because
    /// this simple application can only throw the FileIO exception.
    /// </summary>
    public enum ConvertReturnCodes
    {
        //We can't throw all these Exceptions in this simple app, we use a 
        //subset of them that are explicitly laid out in the interface
        Success = 0,
        GenericFailure = 1,
        /// <summary>
        /// FileIO is the only code the writer sets on failure.
        /// </summary>
        FileIO = 100,
        MaxFields = 101,
        DBFMaxRecords = 103,
        DBFMaxRecordLength = 104,
        DBFFileSize = 105,
        DBFMaxFieldLength = 106,
        DBFIncompleteHeader = 109,
        DBFNotLimitedFeatures3 = 110,
        DBFNotValid = 111,
        DBFNoRecords = 500
    }


    public enum DbfCodePage
    {
        Undefined = 0,
        DosUsa = 1,
        DosMultilingual = 2,
        WindowsAnsi = 3,
        MacintoshStandard = 4,
        /// <summary>
        /// -1 is outside the range of header bytes and is never produced by a valid header byte.
        /// </summary>
        Unsupported = -1
    }
}
