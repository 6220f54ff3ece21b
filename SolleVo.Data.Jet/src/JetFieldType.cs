using System;

namespace SolleVo.Data.Jet
{
    /// <summary>
    /// The JetFieldType enum is used in the various JetRecord functions to assist in detecting
    /// datatypes sotred in the JetRecord instance's mCell array.
    /// </summary>
    [Serializable]
    public enum JetFieldType
    {
        /// <summary>
        /// Undefined is generally not a very useful value to get back from
        /// the fields collection, if this is returned as part of a field, then
        /// it likely returned an error on the query such as using AVG() or
        /// SUM() on a set of data that yeilded zero results from a field.
        /// </summary>
        Undefined = 0,
        /// <summary>
        /// Character field, is the same type as JetFieldType.Text or JetFieldType.VarChar
        /// </summary>
        Character = 1,
        /// <summary>
        /// Character field, is the same type as JetFieldType.Character or JetFieldType.VarChar
        /// </summary>
        Text = 1,
        /// <summary>
        /// Character field, is the same type as JetFieldType.Charcter or JetFieldType.Text
        /// </summary>
        VarChar = 1,
        /// <summary>
        /// Numeric field, is the same type as JetFieldType.Decimal
        /// </summary>
        Numeric = 2,
        /// <summary>
        /// Numeric field, is the same type as JetFieldType.Numeric
        /// </summary>
        Decimal = 2,
        /// <summary>
        /// Boolean field, is the same type as JetFieldType.Bit
        /// </summary>
        Boolean = 3,
        /// <summary>
        /// Boolean field, is the same type as JetFieldType.Boolean
        /// </summary>
        Bit = 3,
        /// <summary>
        /// Integer (long) field, is the same type as JetFieldType.Long
        /// </summary>
        Integer = 5,
        /// <summary>
        /// Integer (long) field, is the same type as JetFieldType.Integer
        /// </summary>
        Long = 5,
        /// <summary>
        /// Currency field
        /// </summary>
        Currency = 6,
        /// <summary>
        /// Double field
        /// </summary>
        Double = 7,
        /// <summary>
        /// DateTime field
        /// </summary>
        DateTime = 8,
        /// <summary>
        /// Blob field, same type as JetFieldType.Memo
        /// </summary>
        Blob = 9,
        /// <summary>
        /// Blob field, same type as JetFieldType.Blob
        /// </summary>
        Memo = 9,
        /// <summary>
        /// Single byte field
        /// </summary>
        Byte = 10,
        /// <summary>
        /// 16-bit signed short type, is signed
        /// </summary>
        Short = 11,
        /// <summary>
        /// 32-bit single value, same type as System.Single
        /// </summary>
        Single = 12,
        /// <summary>
        /// 128-bit globally unique identifier, same type as System.Guid
        /// </summary>
        GUID = 13
    }
}
