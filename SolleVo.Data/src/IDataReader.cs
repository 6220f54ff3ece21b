/*
 * Declares a source of records described by an IHeader. Records can be enumerated, stepped through
 * with GoTop and NextRecord, read by position, searched through indexes with CreateIndex and
 * GetIndexMatches, and narrowed with ApplyFilter, with errors reported as a number and message.
 */
using System;
using System.Collections.Generic;

namespace SolleVo.Data
{
  public interface IDataReader : IDisposable, IEnumerable<IRecord>
  {
    Int32 ErrNo { get; }
    string ErrMsg { get; }
    Boolean ThrowExceptions { get; set; }
    IHeader Header { get; }

    void GoTop();
    int PreviousRecordPosition { get; }
    int NextRecordPosition { get; }
    IRecord NextRecord();
    IRecord Records(Int32 index);
    int RecordCount { get; }

    IEnumerable<IRecord> GetIndexMatches(string fieldName, object value);
    IEnumerable<IRecord> GetIndexMatches(int fieldIndex, object value);
    void CreateIndex(string fieldName, Boolean caseSensitive);
    void CreateIndex(int fieldIndex, Boolean caseSensitive);
    void ApplyFilter(Func<IRecord, bool> filter);
    void Close();
  }
}
