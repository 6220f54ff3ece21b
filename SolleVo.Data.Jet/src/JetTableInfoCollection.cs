using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Runtime.Serialization;
using OleDb = System.Data.OleDb;

namespace SolleVo.Data.Jet
{
  /// <summary>
  /// Provides a list of Jet Table Information and a Dictionary lookup of table name for the list index
  /// </summary>
  [Serializable]
  [CollectionDataContract]
  public class JetTableInfoCollection : System.Collections.ObjectModel.Collection<JetTableInfo>
  {
    /// <summary>
    /// Gets or sets table names and the index linking to the list
    /// </summary>
    [DataMember]
    private Dictionary<string, int> TableIndex = new Dictionary<string, int>(StringComparer.CurrentCultureIgnoreCase);

    /// <summary>
    /// Creates a collection from an existing collection
    /// </summary>
    /// <param name="tables">The collection</param>
    public JetTableInfoCollection(IList<JetTableInfo> tables) : base(tables)
    {
    }

    /// <summary>
    /// Creates an empty collection
    /// </summary>
    public JetTableInfoCollection()
    {
    }

    /// <summary>
    /// Add a new table to the table information list
    /// </summary>
    /// <param name="value">The item to add to the list</param>
    public new void Add(JetTableInfo value)
    {
      base.Add(value);
      // The key is stored upper-cased and the dictionary also ignores case, so lookups match
      // regardless of case. Count - 1 is the list index of the item just added.
      TableIndex[value.Name.ToUpper()] = Count - 1;
    }

    /// <summary>
    /// Retrieves a table information item from the list
    /// </summary>
    /// <param name="TableName">The name of the table</param>
    /// <returns>The table information</returns>
    private JetTableInfo getItem(string TableName)
    {
      if (String.IsNullOrWhiteSpace(TableName))
        return null;

      // The dictionary only knows items added through Add. Items passed to the list constructor
      // are found by the scans below instead.
      if (TableIndex.ContainsKey(TableName.ToUpper()))
        return base[TableIndex[TableName.ToUpper()]];

      // The fallback scans run in order of looseness: an exact match, then a match ignoring
      // surrounding spaces, then one that also ignores case.
      foreach (JetTableInfo tabInfo in this)
        if (tabInfo.Name == TableName)
          return tabInfo;

      foreach (JetTableInfo tabInfo in this)
        if (tabInfo.Name.Trim() == TableName.Trim())
          return tabInfo;

      foreach (JetTableInfo tabInfo in this)
        if (tabInfo.Name.Trim().ToUpper() == TableName.Trim().ToUpper())
          return tabInfo;

      // An unknown name gives null rather than an exception, and callers test for null.
      return null;
    }

    /// <summary>
    /// Indexer for the Table Information List
    /// </summary>
    /// <param name="TableName">The the name of the table</param>
    /// <returns>The table information</returns>
    public JetTableInfo this[string TableName]
    {
      get
      {
        return getItem(TableName);
      }
    }

    /// <summary>
    /// Provides a list of table names
    /// </summary>
    public List<String> Names
    {
      get
      {
        List<String> list = new List<String>();
        foreach (JetTableInfo tabInfo in this) list.Add(tabInfo.Name);
        return list;
      }
    }
  }

  /// <summary>
  /// Provides access to a JET database
  /// </summary>
  public class JetReader : IDisposable
  {
    /// <summary>
    /// Stores the last error number
    /// </summary>
    private int miErrNo;

    /// <summary>
    /// Stores whether exceptions are thrown
    /// </summary>
    private bool mbThrowExceptions;

    /// <summary>
    /// Stores the header for the currently selected table
    /// </summary>
    private JetHeader mHeader;

    /// <summary>
    /// Stores the database connection
    /// </summary>
    private OleDb.OleDbConnection moConnection;

    /// <summary>
    /// Stores the current command
    /// </summary>
    private OleDb.OleDbCommand moCommand;

    /// <summary>
    /// Stores the current data reader
    /// </summary>
    private OleDb.OleDbDataReader moReader;

    /// <summary>
    /// Stores the last error message
    /// </summary>
    private string msErrMsg = String.Empty;

    /// <summary>
    /// Stores the JET database location
    /// </summary>
    private string mDatabase = "";

    /// <summary>
    /// Stores the JET database structure information
    /// </summary>
    private JetTableInfoCollection mTableInfo = new JetTableInfoCollection();

    /// <summary>
    /// Returns the error number of the last operation
    /// </summary>
    public int ErrNo
    {
      get { return miErrNo; }
      set { miErrNo = value; }
    }

    /// <summary>
    /// Returns the error message of the last operation
    /// </summary>
    public string ErrMsg
    {
      get { return msErrMsg; }
      set { msErrMsg = value; }
    }

    /// <summary>
    /// Returns or sets whether exceptions are thrown
    /// </summary>
    public bool ThrowExceptions
    {
      get { return mbThrowExceptions; }
      set { mbThrowExceptions = value; }
    }

    /// <summary>
    /// Returns the header for the currently selected table
    /// </summary>
    public JetHeader Header
    {
      get { return mHeader; }
      set { mHeader = value; }
    }

    /// <summary>
    /// Returns the structure information for the database
    /// </summary>
    public JetTableInfoCollection TableInfo
    {
      get { return mTableInfo; }
    }

    /// <summary>
    /// Creates a new instance of the class
    /// </summary>
    public JetReader()
    {
    }

    /// <summary>
    /// Creates a new instance of the class and opens the specified JET database
    /// </summary>
    /// <param name="JetDatabasePath">Path to the JET database file</param>
    public JetReader(String JetDatabasePath)
    {
      Open(JetDatabasePath, "");
    } // End New

    /// <summary>
    /// Opens a JET database for reading
    /// </summary>
    /// <param name="Database">Path to the JET database file</param>
    /// <param name="Table">The table or query to open</param>
    /// <returns>True if opened; False if failed</returns>
    public bool Open(String Database = "", String Table = "")
    {
      int iWait;
      String sConnectString;

      // Any earlier reader, command, connection and table list is released before reconnecting, so
      // a failed Open leaves nothing from the previous file.
      Close();
      Dispose();

      // Calling Open with no path reopens the first database remembered by this instance.
      if (String.IsNullOrWhiteSpace(Database))
        Database = mDatabase;

      if (String.IsNullOrWhiteSpace(Database))
      {
        ErrNo = (int)ConvertReturnCodes.FileIO;
        ErrMsg = "Failed to open file: Database not specified";
        return false;
      }

      Database = Database.Trim();
      if (!System.IO.File.Exists(Database))
      {
        ErrNo = (int)ConvertReturnCodes.FileIO;
        ErrMsg = "Failed to open file: Database does not exist";
        return false;
      }

      // Only the first database opened is remembered. Opening another file later does not replace
      // it.
      if (String.IsNullOrWhiteSpace(mDatabase))
        mDatabase = Database;

      try
      {
        sConnectString = String.Concat("Provider=Microsoft.Jet.OLEDB.4.0;Data Source=\"", Database, "\";User Id=admin;Password=;");
        moConnection = new OleDb.OleDbConnection(sConnectString);
        moConnection.Open();

        // While the connection still reports Connecting, the wait grows by 100 ms each pass: 100,
        // 200, up to 1000 ms. That is at most 5.5 seconds in total before it is treated as a
        // timeout.
        for (iWait = 1; iWait <= 10; iWait++)
          if (moConnection != null && moConnection.State == System.Data.ConnectionState.Connecting)
            System.Threading.Thread.Sleep(100 * iWait);
          else break;
      }

      catch (Exception ex)
      {
        ErrNo = (int)ConvertReturnCodes.FileIO;
        ErrMsg = "Failed to open file: " + ex.Message;
        Close();
        Dispose();
        return false;
      }

      if (moConnection == null)
      {
        ErrNo = (int)ConvertReturnCodes.FileIO;
        ErrMsg = "Failed to open file";
        return false;
      }

      switch (moConnection.State)
      {
        case System.Data.ConnectionState.Open:
          ErrNo = 0;
          ErrMsg = "";
          loadTableInfo(Table);
          // With no table requested, a file holding exactly one table has that table selected
          // automatically. Otherwise the caller must call SelectTable or SelectQuery.
          if (!String.IsNullOrWhiteSpace(Table))
            SelectTable(Table);
          else if (TableInfo.Count == 1)
            SelectTable(TableInfo[0].Name);
          break;
        case System.Data.ConnectionState.Connecting:
          ErrNo = (int)ConvertReturnCodes.FileIO;
          ErrMsg = "Failed to open file: Connection timeout";
          Close();
          Dispose();
          break;
        default:
          ErrNo = (int)ConvertReturnCodes.FileIO;
          ErrMsg = "Failed to open file";
          Close();
          Dispose();
          break;
      }

      // Success is judged only by ErrNo. SelectTable failures called from here also set ErrNo, so
      // they make Open return false.
      return (ErrNo == 0);
    } // End Open

    /// <summary>
    /// Closes the JET database connection
    /// </summary>
    public void Close()
    {
      if (moReader != null)
        if (!(moReader.IsClosed))
          moReader.Close();

      if (moConnection != null)
        if (moConnection.State != System.Data.ConnectionState.Closed)
          moConnection.Close();

      // The table list is cleared here, so TableInfo is empty after Close until the next Open.
      mTableInfo = new JetTableInfoCollection();
    }

    /// <summary>
    /// Cleans up open resources
    /// </summary>
    public void Dispose()
    {
      if (moReader != null)
        moReader.Dispose();

      if (moCommand != null)
        moCommand.Dispose();

      if (moConnection != null)
        moConnection.Dispose();

      moReader = null;
      moCommand = null;
      moConnection = null;
      mTableInfo = new JetTableInfoCollection();
    }

    /// <summary>
    /// Returns the next record from the database
    /// </summary>
    /// <returns>A JET Record Object with the data for the next record</returns>
    public JetRecord NextRecord()
    {
      // A table or query must have been selected first so that a reader exists. Null marks the end
      // of the rows.
      if (!moReader.Read())
        return null;

      JetRecord newRec = new JetRecord(mHeader, false);
      // Values are copied in column order. This relies on the header fields being in the same
      // order as the reader's columns.
      moReader.GetValues(newRec.mCell);

      return newRec;
    } // End NextRecord

    /// <summary>
    /// Loads information about the JET Database
    /// </summary>
    /// <param name="TableName">Name of table or query to load</param>
    private void loadTableInfo(String TableName = "")
    {
      // When a single table name is given on an open connection, the existing list is kept and
      // only that table is added to it. Otherwise the list starts empty.
      if (String.IsNullOrWhiteSpace(TableName) || mTableInfo == null || moConnection == null || moConnection.State != System.Data.ConnectionState.Open)
        mTableInfo = new JetTableInfoCollection();

      if (moConnection == null) return;
      if (moConnection.State != System.Data.ConnectionState.Open) return;

      // The fourth restriction filters on TABLE_TYPE, limiting the schema to user tables and
      // excluding views and system tables.
      DataTable oTables = moConnection.GetOleDbSchemaTable(OleDb.OleDbSchemaGuid.Tables, new object[] { null, null, null, "TABLE" });
      foreach (DataRow tabRow in oTables.Rows)
        if (tabRow["TABLE_TYPE"].ToString() == "TABLE")
        {
          String sTableName = (tabRow["TABLE_NAME"].ToString());
          if (String.IsNullOrWhiteSpace(TableName) || TableName.ToUpper() == sTableName.ToUpper())
          {
            // This check prevents a duplicate entry when a table is loaded again.
            if (mTableInfo[sTableName] == null)
              mTableInfo.Add(new JetTableInfo(sTableName));

            using (OleDb.OleDbCommand countCommand = new OleDb.OleDbCommand("SELECT * FROM [" + sTableName + "]", moConnection))
            {
              // SchemaOnly with KeyInfo returns column metadata, including the IsKey flag, without
              // reading any rows.
              using (OleDb.OleDbDataReader keyReader = countCommand.ExecuteReader(System.Data.CommandBehavior.SchemaOnly | System.Data.CommandBehavior.KeyInfo))
              {
                foreach (DataRow tabCol in keyReader.GetSchemaTable().Rows)
                  if ((bool)tabCol["IsKey"])
                    mTableInfo[sTableName].Key.Add(tabCol["ColumnName"].ToString());
                keyReader.Dispose();
              }
              countCommand.CommandText = "SELECT COUNT(*) FROM [" + sTableName + "]";
              // COUNT(*) comes back from the provider as a 32-bit integer, which the cast expects.
              mTableInfo[sTableName].Header.RecordCount = (int)countCommand.ExecuteScalar();
              countCommand.Dispose();
            }
          }
        }

      // Columns are sorted by ORDINAL_POSITION, so fields are added in the table's column order.
      // NextRecord depends on that order.
      DataRow[] oColumns = moConnection.GetOleDbSchemaTable(System.Data.OleDb.OleDbSchemaGuid.Columns, new object[] { null }).Select("", "ORDINAL_POSITION");
      foreach (DataRow tableCol in oColumns)
      {
        JetTableInfo tableInfo = null;
        String sTableName = tableCol["TABLE_NAME"].ToString();
        // Columns of tables that are not in the list, or not requested, are skipped because
        // tableInfo stays null.
        if (String.IsNullOrWhiteSpace(TableName) || TableName.ToUpper() == sTableName.ToUpper())
          tableInfo = mTableInfo[sTableName];
        if (tableInfo != null)
        {
          JetField newField = new JetField(tableCol["COLUMN_NAME"].ToString(), ((DBTYPEENUM)tableCol["DATA_TYPE"]).toJetFieldType());
          switch (newField.FieldType)
          {
            case JetFieldType.Character:
              // A character column with no maximum length, or a length of zero or less, is
              // recorded as a Blob instead.
              if (tableCol.IsNull("CHARACTER_MAXIMUM_LENGTH") || (long)tableCol["CHARACTER_MAXIMUM_LENGTH"] <= 0)
                newField.FieldType = JetFieldType.Blob;
              else
                newField.FieldLength = (int)(long)tableCol["CHARACTER_MAXIMUM_LENGTH"];
              break;
            case JetFieldType.Numeric:
              if (!tableCol.IsNull("NUMERIC_PRECISION"))
                newField.DecimalPrecision = Convert.ToInt32(tableCol["NUMERIC_PRECISION"]);
              if (!tableCol.IsNull("NUMERIC_SCALE"))
                newField.DecimalScale = Convert.ToInt32(tableCol["NUMERIC_SCALE"]);
              break;
          }
          tableInfo.Header.AddField(newField);
        } // End If Table Info
      } // End For Each
    } // End loadTableInfo

    /// <summary>
    /// Selects a JET database table to open
    /// </summary>
    /// <param name="TableName">The name of the table</param>
    /// <returns>True if the table exists; False otherwise</returns>
    public bool SelectTable(String TableName)
    {
      // Table information is loaded on demand when the name is not already known, for example
      // after a partial load.
      if (mTableInfo[TableName] == null)
        loadTableInfo(TableName);
      return selectTable(mTableInfo[TableName]);
    }

    /// <summary>
    /// Opens a JET database Table
    /// </summary>
    /// <param name="Table">the table information to open</param>
    /// <returns>True if successful; False if failed</returns>
    private bool selectTable(JetTableInfo Table)
    {
      if (moConnection == null || moConnection.State != System.Data.ConnectionState.Open)
      {
        ErrNo = 1;
        ErrMsg = "Failed to open table: Not connected";
        return false;
      }

      if (Table == null)
      {
        ErrNo = 1;
        ErrMsg = "Failed to open table: Table does not exist";
        return false;
      }

      // The header is switched to the table before any query runs, so it changes even if the query
      // below fails.
      mHeader = Table.Header;

      try
      {
        String sSQL;

        sSQL = "SELECT COUNT(*) FROM [" + Table.Name.Trim() + "]";

        if (moReader != null)
          moReader.Dispose();
        if (moCommand != null)
          moCommand.Dispose();
        moReader = null;

        moCommand = new OleDb.OleDbCommand(sSQL, moConnection);
        moCommand.Prepare();

        // The record count is taken before the reader is opened and stored in the table's own
        // header.
        mHeader.RecordCount = (int)moCommand.ExecuteScalar();

        // Open the Table
        sSQL = "";
        // The rows are ordered by the key columns. With key columns A and B the loop builds ",
        // [A], [B]", and Substring(1) drops the leading comma to give " ORDER BY [A], [B]". A
        // table with no key is read unordered.
        if (Table.Key.Count > 0)
        {
          foreach (String sCol in Table.Key)
            sSQL += ", [" + sCol + "]";
          sSQL = " ORDER BY" + sSQL.Substring(1);
        }
        sSQL = "SELECT * FROM [" + Table.Name.Trim() + "]" + sSQL;

        moCommand.CommandText = sSQL;
        moCommand.Prepare();

        moReader = moCommand.ExecuteReader();

        ErrNo = 0;
        ErrMsg = "";
      } // End Try
      catch (Exception ex)
      {
        ErrNo = 1;
        ErrMsg = "Failed to get table: " + ex.Message;

        if (moReader != null)
        {
          moReader.Close();
          moReader.Dispose();
        }
        if (moCommand != null)
          moCommand.Dispose();
        moReader = null;
      } // End Catch

      return (ErrNo == 0);
    } // End selectTable

    /// <summary>
    /// Opens a Query Statement
    /// </summary>
    /// <param name="QueryString">The SQL Query Statement</param>
    /// <returns>True if successful; False if failed</returns>
    public bool SelectQuery(String QueryString)
    {
      if (moConnection == null || moConnection.State != System.Data.ConnectionState.Open)
      {
        ErrNo = 1;
        ErrMsg = "Failed to open query: Not connected";
        return false;
      }

      if (String.IsNullOrEmpty(QueryString))
      {
        ErrNo = 1;
        ErrMsg = "Failed to open query: Query was not specified";
        return false;
      }

      try
      {
        JetHeader newHeader = new JetHeader();

        if (moReader != null)
          moReader.Dispose();
        if (moCommand != null)
          moCommand.Dispose();
        moReader = null;

        moCommand = new OleDb.OleDbCommand("", moConnection);
        // The count wraps the query as a derived table, so the query text must also be valid as a
        // subquery.
        moCommand.CommandText = "SELECT COUNT(*) FROM (" + QueryString.Trim() + ")";
        moCommand.Prepare();

        newHeader.RecordCount = (int)moCommand.ExecuteScalar();

        moCommand.CommandText = QueryString.Trim();
        moCommand.Prepare();

        moReader = moCommand.ExecuteReader();

        ErrNo = 0;
        ErrMsg = "";

        // The header is built from the reader's own schema, so its field order matches the values
        // that GetValues returns.
        foreach (DataRow oCol in moReader.GetSchemaTable().Rows)
        {
          // ProviderType holds an ADO type code, which is mapped to a field type here. Table
          // loading maps DATA_TYPE instead.
          JetField newField = new JetField(oCol["ColumnName"].ToString(), ((ADOTYPEENUM)oCol["ProviderType"]).toJetFieldType());
          switch (newField.FieldType)
          {
            case JetFieldType.Character:
              if (!oCol.IsNull("ColumnSize"))
                newField.FieldLength = (int)oCol["ColumnSize"];
              break;
            case JetFieldType.Numeric:
              if (!oCol.IsNull("NumericPrecision"))
                newField.DecimalPrecision = Convert.ToInt32(oCol["NumericPrecision"]);
              if (!oCol.IsNull("NumericScale"))
                newField.DecimalScale = Convert.ToInt32(oCol["NumericScale"]);
              break;
          }
          newHeader.AddField(newField);
        } // End For Each

        // The current header is replaced only after every column has been read, so a failure keeps
        // the previous header.
        mHeader = newHeader;
      } // End Try
      catch (Exception ex)
      {
        ErrNo = 1;
        ErrMsg = "Failed to get query: " + ex.Message;

        if (moReader != null)
        {
          moReader.Close();
          moReader.Dispose();
        }
        if (moCommand != null)
          moCommand.Dispose();
        moReader = null;
      } // End Catch

      return (ErrNo == 0);
    } // End SelectQuery
  }
}
