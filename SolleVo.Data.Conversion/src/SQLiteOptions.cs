using System;

namespace SolleVo.Data.Conversion
{
    /// <summary>
    /// Provides functionality and options associated with output to SQLite database files.
    /// </summary>
    public class SQLiteOptions
    {
        #region Automatic Properties 

        /// <summary>
        /// Used to determine whether an auto-incrementing key is appended as a primary key.     
        /// </summary>
       public Boolean SQLiteAutoIncrementPrimaryKey { get; set; } = true;
            

        /// <summary>
        /// The name of the output table in a SQLite database we are writing out to
        /// </summary>
        /// 
        /// <remarks> Only used if the conversion output type is SQLite.
        /// </remarks>
        public string TableName { get; set; }

        /// <summary>
        /// Used to determine whether SQLite data type is specified from data truncation conversion parameter.     
        /// </summary>
        public Boolean CreateSQLiteStructureTable { get; set; } = true;

        /// <summary>
        /// The DateTime format is used to execute date time operations in SQLite where the file output is SQLite
        /// </summary>
        public DateTimeStringFormat DateTimeFormat { get; set; } = DateTimeStringFormat.ISO8601DateTime;

        public Boolean FixedOutputFmt { get; set; } = true;
        #endregion
    }
}
