/*
 * Declares the layout contract that HeaderBase implements: fields, encoding, a structure lock,
 * record creation, and reading and writing the layout in fmt text form.
 */
using System;
namespace SolleVo.Data
{
  public interface IHeader
  {
    bool StructureLocked { get; set; }
    System.Text.Encoding Encoding { get; set; }
    IFieldsCollection Fields { get; }

    void AddField(string name, FieldType fieldType, Int32 length, Int32 precision);
    void AddField(IField item);
    void RemoveField(string name);
    void RemoveField(IField item);
    IRecord NewRecord();
    void ReadFmtFromFile(String path);
    void ReadFmt(string fmt);
    string GetFmt();
    void WriteFmtToFile(String path);
  }
}
