/*
 * Adds DBF rules on top of FieldsCollectionBase: name lookups that either throw or return null, a
 * schema-only DataTable, and renames that apply the same name checks and upper-casing as DbfField.
 */
using System.Collections.Generic;
using System.Data;

namespace SolleVo.Data.Dbf;

public class DbfFieldsCollection : FieldsCollectionBase<DbfField>, IFieldsCollection
{
    public DbfFieldsCollection() { }

    public DbfFieldsCollection(IList<DbfField> list) : base(list) { }

    public int FieldIndexOf(string fieldname, bool exceptionIfNotFound)
    {
        int i = IndexOf(fieldname);
        // A missing name gives a negative index, or DbfFieldNotFoundException when
        // exceptionIfNotFound is true.
        if (i < 0 & exceptionIfNotFound)
        { throw new DbfFieldNotFoundException("Field (" + fieldname + ") not found."); }
        return i;
    }

    /// <summary>
    /// Gives null instead of throwing when no field has this name.
    /// </summary>
    public DbfField this[string fieldname] =>
        ContainsField(fieldname) ? this[FieldIndexOf(fieldname)] : null;

    public DataTable ToDataTable()
    {
        // Only columns are built, typed by DbfFieldTypeExtensions.ToType, and no rows are added;
        // an empty collection gives null rather than an empty table.
        if (Count == 0) { return null; }

        DataTable d = new DataTable();
        foreach (var f in this)
        { d.Columns.Add(f.FieldName, DbfFieldTypeExtensions.ToType(f.FieldType)); }

        return d;
    }

    public override void RenameField(int index, string newFieldName)
    {
        newFieldName = newFieldName.Trim();

        // Names over 11 characters get their own message, and validName then also rejects trimmed
        // names over 10. Non-system names are upper-cased with the invariant culture before the
        // base rename.
        if (newFieldName.Length > 11)
        { throw new DbfFieldException("Field name is too long " + newFieldName + "."); }
        if (!DbfField.validName(newFieldName))
        { throw new DbfFieldException("Invalid field name (" + newFieldName + ")"); }

        if (!this[index].FieldSystem)
        { newFieldName = newFieldName.ToUpperInvariant(); }

        base.RenameField(index, newFieldName);
    }

    public override void RenameField(string existingFieldName, string newFieldName)
    {
        newFieldName = newFieldName.Trim();

        if (newFieldName.Length > 11)
        { throw new DbfFieldException("Field name is too long " + newFieldName + "."); }
        if (!DbfField.validName(newFieldName))
        { throw new DbfFieldException("Invalid field name (" + newFieldName + ")"); }

        if (!this[existingFieldName].FieldSystem)
        { newFieldName = newFieldName.ToUpperInvariant(); }

        base.RenameField(existingFieldName, newFieldName);
    }
}
