/*
 * Declares a sink that takes records shaped by an IHeader, with flushing, closing and error
 * reporting.
 */
using System;

namespace SolleVo.Data
{
  public interface IDataWriter : IDisposable
  {
    Int32 ErrNo { get; }

    string ErrMsg { get; }

    Boolean ThrowExceptions { get; set; }

    IHeader Header { get; }

    void AddRecord(IRecord record);
    void Flush();
    Int64 RecordCount { get; }
    void Close();
  }
}
