/*
 * Describes table structure for the Jet layer. JetField holds one column's name, type, length,
 * precision and scale, and validates each value as it is set. JetFieldsCollection keeps the fields
 * in order, along with an index from name to position. JetHeader owns a field collection plus
 * table metadata and enforces the rules for adding columns, and JetTableInfo pairs a table name
 * with its header and key column names. Field names are trimmed and upper-cased on entry, which
 * makes the index lookups and the duplicate check case-insensitive.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.Serialization;

namespace SolleVo.Data.Jet
{
    [Serializable]
    [CollectionDataContract]
    public class JetFieldsCollection :Collection<JetField>
    {
        /// <summary>
        /// Maps each trimmed, upper-cased field name to its position in the collection. The
        /// dictionary's comparer also ignores case.
        /// </summary>
        [DataMember]
        private Dictionary<String, int> FieldIndex = new Dictionary<String, int>( StringComparer.CurrentCultureIgnoreCase);

        /// <summary>
        /// Hides Collection&lt;T&gt;.Add rather than overriding it. Fields added through a
        /// Collection&lt;JetField&gt; reference, through Insert, or through the int indexer setter
        /// never reach FieldIndex. A repeated name points the index at the newest position; for
        /// example, adding ID, NAME and then ID again maps ID to 2.
        /// </summary>
        public void Add(JetField value)
        {
            base.Add(value);
            FieldIndex[value.FieldName.Trim().ToUpper()] = base.Count - 1;
        }

        /// <summary>
        /// Returns the zero-based position, or -1 for a blank or unknown name. Surrounding spaces
        /// and case are ignored.
        /// </summary>
        public int Index(String FieldName)
        {
            if (String.IsNullOrWhiteSpace(FieldName))
                return -1;

            FieldName = FieldName.Trim().ToUpper();

            if (FieldIndex.ContainsKey(FieldName))
            {
                return FieldIndex[FieldName];
            }
            else
            {
                return -1;
            }
        }

        private JetField getItem(String FieldName)
        {
            if (String.IsNullOrWhiteSpace(FieldName))
                return null;

            FieldName = FieldName.Trim().ToUpper();

            if (FieldIndex.ContainsKey(FieldName))
            {
                return base[FieldIndex[FieldName]];
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Looks up by field name through getItem and returns null for a blank or unknown name.
        /// </summary>
        public JetField this[String TableName]
        {
            get
            {
                return getItem(TableName);
            }
        }


        /// <summary>
        /// Returns false for a null or empty list or for an empty collection; otherwise it is true
        /// only if every name is in the index. Names are matched without regard to case but are not
        /// trimmed, so id finds ID while id with a leading space does not.
        /// </summary>
        public bool ContainsFieldList(string[] FieldList)
        {
            if (FieldList == null)
                return false;

            if (FieldList.Length < 1)
                return false;
            
            if( FieldIndex.Count <1)
                return false;

            foreach( var v in FieldList)
            {
                if( !FieldIndex.ContainsKey(v))
                    return false;
            }

            return true;
        }



    }



    [Serializable]
    [DataContract]
    public class JetField 
    {
        [DataMember]
        private string msFieldName= "";
        [DataMember]
        private JetFieldType moFieldType = JetFieldType.Character;
        [DataMember]
        private int miFieldLength;
        [DataMember]
        private int miDecimalPrecision;
        [DataMember]
        private int miDecimalScale;

        /// <summary>
        /// Strips one pair of enclosing double quotes when at least one character lies between
        /// them, then applies per-type defaults. FieldType must be set before the lengths, because
        /// their setters validate against it. Example: Price wrapped in quotes with Currency gives
        /// name PRICE, length 20 and precision 4. Types without a case here get length 0.
        /// </summary>
        public JetField(String fieldName, JetFieldType fieldType)
        {
            if (fieldName.StartsWith("\"") && fieldName.EndsWith("\"") && fieldName.Length > 2)
                FieldName = fieldName.Substring(1, fieldName.Length -2);
            else
                FieldName = fieldName;
            FieldType = fieldType;
            switch (FieldType)
            {
                case JetFieldType.Character:
                    FieldLength = JetFieldType.Character.MaxSize();
                    break;
                case JetFieldType.Numeric:
                    // This scale is assigned under Numeric validation, so MaxSize() must lie
                    // within 0 to JetLimits.MaxDecimalScale or the constructor throws.
                    DecimalScale = JetFieldType.Numeric.MaxSize();
                    FieldLength = 20;
                    DecimalPrecision = 4;
                    break;
                case JetFieldType.Boolean:
                    FieldLength = 1;
                    break;
                case JetFieldType.Double:
                case JetFieldType.Single:
                    FieldLength = 20;
                    DecimalPrecision = 4;
                    break;
                case JetFieldType.Currency:
                    FieldLength = 20;
                    DecimalPrecision = 4;
                    break;
                case JetFieldType.Integer:
                    FieldLength = 11;
                    break;
                case JetFieldType.GUID:
                    FieldLength = 16;
                    break;
                case JetFieldType.DateTime:
                    FieldLength = 29;
                    break;
                default:
                    FieldLength = 0;
                    break;
            }
        }

        /// <summary>
        /// Converts the other FieldType enum first. Only Character and Numeric get defaults here,
        /// so a Double built this way has length 0, unlike the 20 set by the JetFieldType
        /// constructor.
        /// </summary>
        public JetField(String fieldName, FieldType fieldType)
        {
            if (fieldName.StartsWith("\"") && fieldName.EndsWith("\"") && fieldName.Length > 2)
                FieldName = fieldName.Substring(1, fieldName.Length - 2);
            else
                FieldName = fieldName;
            FieldType = FieldTypeExtensionsToJet.toJetFieldType(fieldType);
            switch (FieldType)
            {
                case JetFieldType.Character:
                    FieldLength = JetFieldType.Character.MaxSize();
                    break;
                case JetFieldType.Numeric:
                    DecimalScale = JetFieldType.Numeric.MaxSize();
                    break;
                default:
                    FieldLength = 0;
                    break;
            }
        }


        /// <summary>
        /// For Numeric, the third argument is taken as the precision (1 to 28) and FieldLength
        /// stays 0. For other types it is the length, which is range-checked only for Character (1
        /// to JetLimits.MaxFieldLength).
        /// </summary>
        public JetField(String fieldName, JetFieldType fieldType, int fieldLength)
        {
            if (fieldName.StartsWith("\"") && fieldName.EndsWith("\"") && fieldName.Length > 2)
                FieldName = fieldName.Substring(1, fieldName.Length - 2);
            else
                FieldName = fieldName;
            FieldType = fieldType;
            if (FieldType == JetFieldType.Numeric)
                DecimalPrecision = fieldLength;
            else
                FieldLength = fieldLength;
        }

        public JetField(String fieldName, FieldType fieldType, int fieldLength)
        {
            if (fieldName.StartsWith("\"") && fieldName.EndsWith("\"") && fieldName.Length > 2)
                FieldName = fieldName.Substring(1, fieldName.Length - 2);
            else
                FieldName = fieldName;
            FieldType = FieldTypeExtensionsToJet.toJetFieldType(fieldType);
            if (FieldType == JetFieldType.Numeric)
                DecimalPrecision = fieldLength;
            else
                FieldLength = fieldLength;
        }

        /// <summary>
        /// For Character, the precision argument also becomes the length. Precision and scale are
        /// stored for every type but are checked only when the type is Numeric.
        /// </summary>
        public JetField(String fieldName, JetFieldType fieldType, int decimalPrecision, int decimalScale)
        {
            if (fieldName.StartsWith("\"") && fieldName.EndsWith("\"") && fieldName.Length > 2)
                FieldName = fieldName.Substring(1, fieldName.Length - 2);
            else
                FieldName = fieldName;
            FieldType = fieldType;
            if (FieldType == JetFieldType.Character)
                FieldLength = decimalPrecision;
            DecimalPrecision = decimalPrecision;
            DecimalScale = decimalScale;
        }

        /// <summary>
        /// Behaves like the JetFieldType overload once the type has been converted.
        /// </summary>
        public JetField(String fieldName, FieldType fieldType, int decimalPrecision, int decimalScale)
        {
            if (fieldName.StartsWith("\"") && fieldName.EndsWith("\"") && fieldName.Length > 2)
                FieldName = fieldName.Substring(1, fieldName.Length - 2);
            else
                FieldName = fieldName;
            FieldType = FieldTypeExtensionsToJet.toJetFieldType(fieldType);
            if (FieldType == JetFieldType.Character)
                FieldLength = decimalPrecision;
            DecimalPrecision = decimalPrecision;
            DecimalScale = decimalScale;
        }

        public String FieldName
        {
            get { return msFieldName; }
            // Rejects blank names and names longer than JetLimits.MaxFieldName after trimming, and
            // stores the trimmed, upper-cased form. Every constructor goes through this setter, so
            // a bad name throws JetFieldException at construction.
            set
            {
                if (String.IsNullOrWhiteSpace(value))
                    throw new JetFieldException("Invalid field name.");
                else if (value.Trim().Length > (int)JetLimits.MaxFieldName)
                    throw new JetFieldException("Field name is too long.");
                else
                    msFieldName = value.Trim().ToUpper();
            }
        }
        public JetFieldType FieldType
        {
            get { return moFieldType; }
            // Reassigning a positive FieldLength reruns its validation under the new type. For
            // example, switching to Character throws when the existing length exceeds
            // JetLimits.MaxFieldLength.
            set 
            { 
                moFieldType = value;
                if (FieldLength > 0)
                    FieldLength = FieldLength;
            }
        }
        public int FieldLength
        {
            get { return miFieldLength; }
            // Only Character lengths are range-checked; other types accept any value, including 0
            // or a negative number.
            set
            {
                if (moFieldType == JetFieldType.Character)
                {
                    if (value <= 0 || value > (int)JetLimits.MaxFieldLength)
                        throw new JetFieldException("Invalid character field length.");
                }
                miFieldLength = value;
            }
        }
        public int DecimalPrecision
        {
            get { return miDecimalPrecision; }
            // A Numeric precision must be between 1 and 28; other types are not checked.
            set
            {
                if (moFieldType == JetFieldType.Numeric)
                {
                    if (value <= 0 || value > 28)
                        throw new JetFieldException("Invalid decimal field precision.");
                }
                miDecimalPrecision = value;
            }
        }

        public int DecimalScale
        {
            get { return miDecimalScale; }
            // A Numeric scale must be between 0 and JetLimits.MaxDecimalScale; other types are not
            // checked.
            set
            {
                if (moFieldType == JetFieldType.Numeric)
                {
                    if (value < 0 || value > (int)JetLimits.MaxDecimalScale)
                        throw new JetFieldException("Invalid decimal field scale.");
                }
                miDecimalScale = value;
            }
        }
    }


    /// <summary>
    /// Carries the field layout together with the table name, record count, version, lock flag, and
    /// an error number and message.
    /// </summary>
    [Serializable]
    [DataContract]
    public class JetHeader
    {
        [DataMember]
        private int miErrNo = 0;
        [DataMember]
        private String msErrMsg = "";
        [DataMember]
        private JetVersion miVersion = JetVersion.Jet4;
        [DataMember]
        private String msTable;
        /// <summary>
        /// Row has no setter, so it stays 0 unless it is filled in by deserialization.
        /// </summary>
        [DataMember]
        private int miRow;
        [DataMember]
        private int miRecordCount;
        [DataMember]
        private JetFieldsCollection mFields;
        /// <summary>
        /// When true, AddField refuses new fields. The Fields property can still replace or change
        /// the collection.
        /// </summary>
        [DataMember]
        private bool mbStructureLocked = false;

        public int ErrNo
        {
            get { return miErrNo; }
            set { miErrNo = value; }
        }

        public String ErrMsg
        {
            get { return msErrMsg; }
            set { msErrMsg = value; }
        }

        public JetVersion Version
        {
            get { return miVersion; }
        }
        public String Table
        {
            get { return msTable; }
            set { msTable = value; }
        }
        public int Row
        {
            get { return miRow; }
        }
        public int RecordCount
        {
            get { return miRecordCount; }
            set { miRecordCount = value; }
        }
        public JetFieldsCollection Fields
        {
            get { return mFields; }
            set { mFields = value; }
        }
        public bool StructureLocked
        {
            get { return mbStructureLocked; }
            set { mbStructureLocked = value; }
        }

        public JetHeader()
        {
            miVersion = JetVersion.Jet4;
            mFields = new JetFieldsCollection();
        }

        public JetHeader(JetVersion version)
        {
            miVersion = version;
            mFields = new JetFieldsCollection();
        }

        /// <summary>
        /// Keeps the passed collection itself, not a copy, so changes made through either reference
        /// are shared.
        /// </summary>
        public JetHeader(JetFieldsCollection fields)
        {
            miVersion = JetVersion.Jet4;
            mFields = fields;
        }

        public JetHeader(JetVersion version, JetFieldsCollection fields)
        {
            miVersion = version;
            mFields = fields;
        }

        /// <summary>
        /// Takes over only the version and the field collection reference, so both headers share
        /// one JetFieldsCollection. Table, RecordCount, Row, the error state and StructureLocked
        /// start at their defaults.
        /// </summary>
        public JetHeader(JetHeader header)
        {
            miVersion = header.Version;
            mFields = header.Fields;
        }

        /// <summary>
        /// Checks run in this order: the lock, the JetLimits.MaxFieldsPerRecord count, 4.0-only
        /// types against Version, the accepted type list, and finally duplicate names. The first
        /// rule that fails throws, and nothing is added.
        /// </summary>
        public void AddField(JetField item)
        {
            if (StructureLocked)
                throw new JetException("Header structure is locked, cannot add a new field.");

            if (mFields.Count >= (int)JetLimits.MaxFieldsPerRecord)
                throw new JetMaxFieldsException("Maximum fields per record met, no more fields can be added.");

            if (item.FieldType.is40Only() && Version != JetVersion.Jet4)
                throw new JetHeaderException(item.FieldType.GetName() + " fields are not allowed in a non-4.0 table.");

            switch (item.FieldType)
            {
                case JetFieldType.Undefined:
                    throw new JetHeaderException("Undefined field type.");
                case JetFieldType.Character:
                case JetFieldType.Numeric:
                case JetFieldType.Boolean:
                case JetFieldType.Integer:
                case JetFieldType.Currency:
                case JetFieldType.Double:
                case JetFieldType.DateTime:
                case JetFieldType.Blob:
                case JetFieldType.Byte:
                case JetFieldType.Short:
                case JetFieldType.Single:
                case JetFieldType.GUID:
                    break;
                default:
                    throw new JetHeaderException("Undefined field type.");
            }

            // Names are already trimmed and upper-cased by JetField, so this exact comparison
            // treats Name and NAME as duplicates.
            foreach (JetField f in Fields)
            {
                if (f.FieldName == item.FieldName)
                {
                    throw new JetHeaderException("Duplicate fieldname " + item.FieldName + " detected.");
                }
            }
            // mFields is typed as JetFieldsCollection, so this calls its Add and keeps the name
            // index in step.
            mFields.Add(item);
        }


        public void AddField(string fieldName)
        {
            // A bare name becomes a Character field of the largest allowed length.
            AddField(new JetField(fieldName, JetFieldType.Character, (int)JetLimits.MaxFieldLength));
        }

        public void AddField(string fieldName, FieldType fieldType, int fieldLength)
        {
            AddField(fieldName, FieldTypeExtensionsToJet.toJetFieldType(fieldType), fieldLength);
        }

        /// <summary>
        /// Numeric goes through the four-argument constructor, with fieldLength as the precision
        /// and 0 as the scale. For example, AMT as Numeric with 10 gives precision 10, scale 0 and
        /// length 0.
        /// </summary>
        public void AddField(string fieldName, JetFieldType fieldType, int fieldLength)
        {
            if (fieldType == JetFieldType.Numeric)
            {
                AddField(new JetField(fieldName, fieldType, fieldLength, 0));
            }
            else
            {
                AddField(new JetField(fieldName, fieldType, fieldLength));
            }
        }

        public void AddField(string fieldName, FieldType fieldType, int fieldLength, int fieldPrecision)
        {
            AddField(new JetField(fieldName, FieldTypeExtensionsToJet.toJetFieldType(fieldType), fieldLength, fieldPrecision));
        }

        /// <summary>
        /// fieldLength is passed as the precision and fieldPrecision as the scale. For Character,
        /// the first value also becomes the length.
        /// </summary>
        public void AddField(string fieldName, JetFieldType fieldType, int fieldLength, int fieldPrecision)
        {
            AddField(new JetField(fieldName, fieldType, fieldLength, fieldPrecision));
        }

    }


    /// <summary>
    /// Names a table and holds its header and the names of its key columns.
    /// </summary>
    [Serializable]
    [DataContract]
    public class JetTableInfo
    {
        [DataMember]
        private String msName = "";
        [DataMember]
        private JetHeader moHeader;
        [DataMember]
        private System.Collections.ObjectModel.Collection<String> msKey = new System.Collections.ObjectModel.Collection<string>();

        public String Name
        {
            get { return msName; }
        }

        public JetHeader Header
        {
            get { return moHeader; }
        }

        public System.Collections.ObjectModel.Collection<String> Key
        {
            get { return msKey; }
        }

        public JetTableInfo(String name)
        {
            msName = name;
            // A name alone gets an empty Jet4 header and an empty key list.
            moHeader = new JetHeader(JetVersion.Jet4);
        }

        public JetTableInfo(String name, JetHeader header)
        {
            msName = name;
            moHeader = header;
        }

        public JetTableInfo(String name, JetHeader header, System.Collections.ObjectModel.Collection<String> key)
        {
            msName = name;
            moHeader = header;
            // The key names are copied into a new collection, so later changes to the passed
            // collection do not affect this one. A null key throws when it is enumerated.
            msKey = new System.Collections.ObjectModel.Collection<string>();
            foreach (String s in key)
            {
                msKey.Add(s);
            }
        }


    }




}
