/*
 * Supports validation for remote jobs. A small delimited text file is kept as a keyed dictionary
 * of rows. Validation parts are mapped to the sub-parts they cover. A result collector merges
 * findings by status, error number and message, and keeps the most severe status seen.
 * Data-annotation failures come from Validator and become result items: the
 * ValidationLocationAttribute on the failing member supplies the status, error number and
 * locations, and a generic 60000 error is used when no such attribute is found. Mail facility
 * findings travel beside the items in their own collection and are merged by comparing their
 * fields.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.DataAnnotations;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Resources;
using SolleVo.Utility;
using System.Text;
using SolleVo.Presort.Imb;
using System.Xml.Linq;
using System.Xml.Serialization;
using System.IO;
namespace SolleVo.AQua.Remote
{
    /// <summary>
    /// Holds one row per line of a delimited file. The first field is the key, and the whole field
    /// array, key included, is the value, so writing the rows back reproduces each line.
    /// </summary>
    internal class SimpleDictionaryFile
    {
        /// <summary>
        /// Maps the first field to the complete field array, with the key itself at index 0.
        /// </summary>
        private Dictionary<string, string[]> aDict = new Dictionary<string, string[]>();
        string Path;
        /// <summary>
        /// The tab default is always replaced by the constructor argument. When writing, the whole
        /// string is inserted between fields.
        /// </summary>
        string Delim = "\t";

        public SimpleDictionaryFile(string path, string delim)
        {
            this.Delim = delim;
            this.Path = path;
            // A missing file leaves the dictionary empty and throws nothing; WriteDictionary can
            // create the file later.
            if (File.Exists(path))
            {
                using (StreamReader sr = new StreamReader(path))
                {
                    // Split treats each character of the delimiter as a separator on its own,
                    // while writing inserts the delimiter string whole. For a one-character
                    // delimiter such as a tab, the two match.
                    char[] splitter = delim.ToCharArray();
                    string line = sr.ReadLine();
                    while (line != null)
                    {
                        string[] values = line.Split(splitter);
                        Add(values);
                        line = sr.ReadLine();
                    }
                }
            }
        }
        /// <summary>
        /// KeyNotFoundException for an absent key, and ArgumentNullException for a null key, are
        /// both caught, so callers get null instead of an exception.
        /// </summary>
        public string[] Item(string key)
        {
            try { return aDict[key]; }
            catch { return null; }
        }
        /// <summary>
        /// Returns the dictionary's live key collection, so later Add or Remove calls show through
        /// it, and changing the dictionary while enumerating it throws.
        /// </summary>
        public ICollection<string> Keys()
        {
            return aDict.Keys;
        }
        /// <summary>
        /// Dictionary.Add throws ArgumentException when the first field is already a key, so a
        /// repeated key is never silently overwritten, whether it comes from code or from two file
        /// lines.
        /// </summary>
        public void Add(string[] values)
        {
            if (values.Length > 0)
                aDict.Add(values[0], values);
        }
        /// <summary>
        /// Removing a key that is not present is a no-op.
        /// </summary>
        public void Remove(string key)
        {
            if (aDict.Keys.Contains(key))
                aDict.Remove(key);
        }
        /// <summary>
        /// Removes by the row's first field, the same key Add used; an empty array does nothing.
        /// </summary>
        public void Remove(string[] values)
        {
            if (values.Length > 0)
            {
                if (aDict.Keys.Contains(values[0]))
                    aDict.Remove(values[0]);
            }
        }
        public void WriteDictionary()
        {
            WriteDictionary(Path);
        }
        /// <summary>
        /// Creates the parent directory when needed and overwrites any existing file. Rows come out
        /// in dictionary enumeration order, which is not guaranteed to match the order they were
        /// read or added.
        /// </summary>
        public void WriteDictionary(string path)
        {
            string directory = System.IO.Path.GetDirectoryName(path);
            if (!string.IsNullOrEmpty(directory) && !Directory.Exists(directory))
                Directory.CreateDirectory(directory);

            using (StreamWriter sw = new StreamWriter(path))
            {
                foreach (string[] values in aDict.Values)
                {
                    // The first field is written bare and each later one gets the delimiter in
                    // front, so ["A","B","C"] with a tab becomes "A\tB\tC".
                    bool start = true;
                    foreach (string value in values)
                    {
                        if (start)
                        {
                            start = false;
                            sw.Write(value);
                        }
                        else
                            sw.Write(Delim + value);
                    }
                    // Each row ends with a line terminator, including the last one.
                    sw.WriteLine();
                }
                sw.Flush();
                sw.Close();
            }
        }
    }

    public static class ValidationPartExtensions
    {
        /// <summary>
        /// True when part equals t or t covers it. All covers every part. COA covers COA_Spec and
        /// COA_PAF, while COA_Disconnected covers only COA_Spec. DSF covers DSF_Spec and DSF_PAF.
        /// Presort covers seven presort sub-parts. Every other case covers only itself.
        /// </summary>
        public static bool Includes(this ValidationPart t,
            ValidationPart part)
        {
            // Checked before the switch, so even the cases that return false still include
            // themselves.
            if (t.Equals(part))
                return true;
            switch (t)
            {
                case ValidationPart.All:
                    return true;
                case ValidationPart.Spec:
                    return false;
                case ValidationPart.File:
                    return false;
                case ValidationPart.CASS:
                    return false;
                case ValidationPart.COA:
                    if (part.Equals(ValidationPart.COA_Spec) || part.Equals(ValidationPart.COA_PAF))
                        return true;
                    return false;
                case ValidationPart.COA_Disconnected:
                    if (part.Equals(ValidationPart.COA_Spec))
                        return true;
                    return false;
                case ValidationPart.DSF:
                    if (part.Equals(ValidationPart.DSF_Spec) || part.Equals(ValidationPart.DSF_PAF))
                        return true;
                    return false;
                case ValidationPart.Match:
                    return false;
                case ValidationPart.Suppress:
                    return false;
                case ValidationPart.CertifiedMail:
                    return false;
                case ValidationPart.Presort:
                    if (part.Equals(ValidationPart.Presort_General) || 
                        part.Equals(ValidationPart.Presort_Mailpiece) || 
                        part.Equals(ValidationPart.Presort_SortOptions) || 
                        part.Equals(ValidationPart.Presort_Periodicals) || 
                        part.Equals(ValidationPart.Presort_MailDat) || 
                        part.Equals(ValidationPart.Presort_IMB) || 
                        part.Equals(ValidationPart.Presort_MailFacility))
                    {
                        return true;
                    }
                    return false;
                // Same list as Presort except that Presort_MailFacility is left out.
                case ValidationPart.Presort_Disconnected:
                    if (part.Equals(ValidationPart.Presort_General) || 
                        part.Equals(ValidationPart.Presort_Mailpiece) || 
                        part.Equals(ValidationPart.Presort_SortOptions) || 
                        part.Equals(ValidationPart.Presort_Periodicals) || 
                        part.Equals(ValidationPart.Presort_MailDat) || 
                        part.Equals(ValidationPart.Presort_IMB))
                    {
                        return true;
                    }
                    return false;
                default:
                    return false;
            }
        }
        /// <summary>
        /// True if any entry of parts covers t, and false for an empty array. For example,
        /// COA_PAF.IncludedIn(new[] { DSF, COA }) is true through COA.
        /// </summary>
        public static bool IncludedIn(this ValidationPart t,
            ValidationPart[] parts)
        {
            foreach (ValidationPart part in parts)
            {
                if (part.Includes(t))
                    return true;
            }
            return false;
        }
    }

    public class AQuaValidationResult
    {
        /// <summary>
        /// The key is (status as int, error number, message). Sort order and locations are not part
        /// of it, so the same error reported at several locations collapses into one item.
        /// </summary>
        Dictionary<Tuple<int, int, string>, AQuaValidationItem> mValidationItems =
            new Dictionary<Tuple<int, int, string>, AQuaValidationItem>();
        /// <summary>
        /// Starts at Valid and is only raised, through numeric comparison of the enum, until
        /// RemoveValidation recomputes it.
        /// </summary>
        AQuaValidationStatus mValidationStatus = AQuaValidationStatus.Valid;
        AQuaMailfacilityValidation mMailFacilityItems = new AQuaMailfacilityValidation(null);

        public List<AQuaValidationItem> ValidationItems
        {
            get
            {
                // Sorts by SortOrder ascending, then by status descending through the negated int.
                // A new list is built on every access.
                return (from k in mValidationItems.Values
                        orderby k.SortOrder, -(int)k.Status
                        select k).ToList();
            }
        }
        /// <summary>
        /// Messages come in ValidationItems order, one per line; the result is an empty string when
        /// there are no items.
        /// </summary>
        public string ValidationItemList()
        {
            StringBuilder sb = new StringBuilder();
            foreach (AQuaValidationItem s in this.ValidationItems)
            {
                if (sb.Length > 0)
                    sb.AppendLine();
                sb.Append(s.Message);
            }
            return sb.ToString();

        }
        public AQuaValidationStatus ValidationStatus
        {
            get { return mValidationStatus; }
        }
        public int Count
        {
            get { return mValidationItems.Count; }
        }

        public AQuaMailfacilityValidation MailFacilityItems
        {
            get { return mMailFacilityItems; }
            set { mMailFacilityItems = value; }
        }
        /// <summary>
        /// Lists the mail facility error messages one per line, in collection order.
        /// </summary>
        public string MailFacilityItemList()
        {
            StringBuilder sb = new StringBuilder();
            foreach (MailfacilityValidationItem s in this.MailFacilityItems)
            {
                if (sb.Length > 0)
                    sb.AppendLine();
                sb.Append(s.ErrorMessage);
            }
            return sb.ToString();

        }

        /// <summary>
        /// Example: adding (Error, 5, 100, "X", L1) and then (Error, 3, 100, "X", L2) gives one
        /// item with sort order 5 and locations L1 and L2. If the second call had sort order 7
        /// instead, the item would be resorted to 7.
        /// </summary>
        public void AddValidation(AQuaValidationStatus status,
            int sortorder, int errno, string message, params AQuaValidationLocation[] locations)
        {

            //first check if there is already an item with that status and message
            var key = new Tuple<int, int, string>((int)status, errno, message);
            if (!mValidationItems.ContainsKey(key))
                mValidationItems[key] = new AQuaValidationItem(status, sortorder, errno, message, locations);
            else
            {
                //error already exists, check if it should be sorted differently
                if (mValidationItems[key].SortOrder < sortorder)
                    mValidationItems[key].Resort(sortorder);

                // Locations already on the item are skipped, so repeated reports do not duplicate
                // them.
                mValidationItems[key].AddLocation(locations);
            }
            // The overall status becomes the most severe one added so far.
            if (mValidationStatus < status)
                mValidationStatus = status;
        }
        public void AddValidation(AQuaValidationItem item)
        {
            // Goes back through the keyed path, so an item from another result merges with a
            // matching item here instead of being stored next to it.
            AddValidation(item.Status, item.SortOrder, item.ErrNo, item.Message, item.Locations.ToArray());
        }
        public void AddValidation(AQuaValidationResult result)
        {
            // Each item of the other result is merged by key, so the higher sort order wins and
            // locations are combined.
            foreach (AQuaValidationItem k in result.ValidationItems)
            {
                AddValidation(k);
            }
            if (result.ValidationStatus > mValidationStatus)
                mValidationStatus = result.ValidationStatus;
            // Add Mailfacility validation items
            if (result.MailFacilityItems != null && result.MailFacilityItems.Count > 0)
            {
                // The other result's items are copied into this side's own collection, so the
                // two results never share one collection object.
                if (mMailFacilityItems == null)
                   mMailFacilityItems = new AQuaMailfacilityValidation(null);
                // An incoming item counts as a duplicate when Blockorder, ErrorCode, ErrorMessage,
                // MailfacilitydiscountId and MailfacilityId all match an existing one. The search
                // is linear and does not stop at the first match.
                foreach (MailfacilityValidationItem k in result.MailFacilityItems)
                {
                    var found = false;
                    foreach (MailfacilityValidationItem item in mMailFacilityItems)
                    {
                       if (k.Blockorder == item.Blockorder && k.ErrorCode == item.ErrorCode && k.ErrorMessage == item.ErrorMessage && k.MailfacilitydiscountId == item.MailfacilitydiscountId && k.MailfacilityId == item.MailfacilityId)
                       {
                          found = true;
                       }
                    }
                    if (!found)
                    {
                       mMailFacilityItems.Add(k);
                    }
                }
            }
        }
       /// <summary>
       /// Maps a mailer ID check to errors at sort order 0. Missing IDs, bad lengths and unknown
       /// statuses give 62471, non-digits give 62472, a six-digit ID starting with 9 gives 62473,
       /// and a nine-digit ID not starting with 9 gives 62474. For example, "Mailer ID" with
       /// NonDigits adds 62472 with the message "Mailer ID for Certified Mail must be 6 or 9
       /// digits."
       /// </summary>
       public void AddCertifiedMailMailerIdValidation(MailerId mailerId, string description, AQuaValidationLocation validationLocation, bool requireNonblank = true)
        {
            switch (mailerId.ValidationStatus)
            {
                case MailerIdValidationStatus.IsNull:
                case MailerIdValidationStatus.IsBlank:
                    // With requireNonblank false, a null or blank ID adds nothing.
                    if (!requireNonblank)
                        break;
                    AddValidation(AQuaValidationStatus.Error, 0, 62471, 
                        description + " is required for Certified Mail, 6 or 9 digits.", validationLocation);
                    break;
                case MailerIdValidationStatus.LengthInvalid:
                    AddValidation(AQuaValidationStatus.Error, 0, 62471, 
                        description + " for Certified Mail must be 6 or 9 digits.", validationLocation);
                    break;
                case MailerIdValidationStatus.NonDigits:
                    AddValidation(AQuaValidationStatus.Error, 0, 62472, 
                        description + " for Certified Mail must be 6 or 9 digits.", validationLocation);
                    break;
                case MailerIdValidationStatus.SixDigitInvalidStartingDigit:
                    AddValidation(AQuaValidationStatus.Error, 0, 62473, 
                        "Six-digit " + description + " must not start with 9.", validationLocation);
                    break;
                case MailerIdValidationStatus.NineDigitInvalidStartingDigit:
                    AddValidation(AQuaValidationStatus.Error, 0, 62474, 
                        "Nine-digit " + description + " must start with 9.", validationLocation);
                    break;
                case MailerIdValidationStatus.ValidForm:
                    break;
                // Any status not listed above is reported like a missing ID.
                default:
                    AddValidation(AQuaValidationStatus.Error, 0, 62471, 
                        description + " is required for Certified Mail, 6 or 9 digits.", validationLocation);
                    break;
            }
        }
        /// <summary>
        /// The new result starts from this one's items and then takes in the second's, so shared
        /// keys merge and the higher sort order and status win. Its mail facility collection is its
        /// own, so neither input is changed.
        /// </summary>
        public AQuaValidationResult Combine(AQuaValidationResult second)
        {
            AQuaValidationResult result = new AQuaValidationResult();

            result.AddValidation(this);
            result.AddValidation(second);

            return result;
        }

        /// <summary>
        /// Only an exact match on status, error number and message removes an item. The status is
        /// then recomputed from the remaining items, so an empty result returns to Valid; mail
        /// facility items play no part in it.
        /// </summary>
        public void RemoveValidation(AQuaValidationStatus status, int errno, string message)
        {
            mValidationItems.Remove(new Tuple<int, int, string>((int)status, errno, message));
            mValidationStatus = AQuaValidationStatus.Valid;
            foreach (AQuaValidationItem item in mValidationItems.Values)
            {
                if (item.Status > mValidationStatus)
                    mValidationStatus = item.Status;
            }
        }
    }
    /// <summary>
    /// One reported finding. Status, error number and message are fixed at construction; only the
    /// sort order and the location list can change afterwards.
    /// </summary>
    public class AQuaValidationItem
    {
        AQuaValidationStatus mStatus = AQuaValidationStatus.Error;
        int mSortOrder = 0;
        int mErrNo = 0;
        string mMessage = "";
        List<AQuaValidationLocation> mLocations = new List<AQuaValidationLocation>();

        public AQuaValidationStatus Status
        {
            get { return mStatus; }
        }
        public int SortOrder
        {
            get { return mSortOrder; }
        }

        public int ErrNo
        {
            get { return mErrNo; }
        }

        public string Message
        {
            get { return mMessage; }
        }

        /// <summary>
        /// Wraps the live list, so locations added later are visible through a wrapper obtained
        /// earlier.
        /// </summary>
        public ReadOnlyCollection<AQuaValidationLocation> Locations
        {
            get { return mLocations.AsReadOnly(); }
        }
        /// <summary>
        /// Both collection constructors go through AddLocation, so duplicate locations in the input
        /// are stored once.
        /// </summary>
        public AQuaValidationItem(AQuaValidationStatus status,
            int sortorder, int errno, string message,
            IEnumerable<AQuaValidationLocation> locations)
        {
            mStatus = status;
            mSortOrder = sortorder;
            mErrNo = errno;
            mMessage = message;
            this.AddLocation(locations);
        }

        public AQuaValidationItem(AQuaValidationStatus status,
            int sortorder, int errno, string message,
            AQuaValidationLocation[] locations)
        {
            mStatus = status;
            mSortOrder = sortorder;
            mErrNo = errno;
            mMessage = message;
            this.AddLocation(locations);
        }

        /// <summary>
        /// Adds the single location directly, with no duplicate check needed on an empty list.
        /// </summary>
        public AQuaValidationItem(AQuaValidationStatus status,
            int sortorder, int errno, string message,
            AQuaValidationLocation location)
        {
            mStatus = status;
            mSortOrder = sortorder;
            mErrNo = errno;
            mMessage = message;
            mLocations.Add(location);
        }
        /// <summary>
        /// Sets the sort order unconditionally; AddValidation only calls it when the new value is
        /// higher.
        /// </summary>
        public void Resort(int sortorder)
        {
            mSortOrder = sortorder;
        }
        /// <summary>
        /// Contains uses the type's equality, so an equal location already in the list is not added
        /// again.
        /// </summary>
        public void AddLocation(AQuaValidationLocation location)
        {
            if (!mLocations.Contains(location))
                mLocations.Add(location);
        }
        public void AddLocation(IEnumerable<AQuaValidationLocation> locations)
        {
            foreach (AQuaValidationLocation l in locations)
            {
                if (!mLocations.Contains(l))
                    mLocations.Add(l);
            }
        }
    }
    /// <summary>
    /// A data annotation that accepts a value only when its ToString text equals one of the listed
    /// strings exactly, with a case-sensitive ordinal comparison. A null value matches only a null
    /// entry in the list. For example, with "Y" and "N" listed, "y" fails.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Parameter,
        AllowMultiple = true),
    ]
    class ValidationListAttribute : ValidationAttribute
    {
        const string SPACE = " ";
        const string BLANK = "";

        public string[] ValidString { get; private set; }

        public ValidationListAttribute(params string[] validString)
        {
            this.ValidString = validString;
        }

        public override string FormatErrorMessage(string name)
        {
            // Works on a copy so the placeholder substitutions never change ValidString.
            string[] list = new string[ValidString.Length];
            Array.Copy(ValidString, list, ValidString.Length);
            string message = string.Format(CultureInfo.CurrentCulture, this.ErrorMessageString, name);
            // Shows null, a single space and the empty string as readable placeholders. For
            // example, the entries "A", " " and "" appear as "A, [space], [blank]".
            for (int x = 0; x < list.Length; x++)
            {
                if (list[x] == null)
                    list[x] = "[null]";
                if (list[x] == SPACE)
                    list[x] = "[space]";
                if (list[x] == BLANK)
                    list[x] = "[blank]";
            }

            message += string.Join(", ", list);

            // The message is formatted with the field name before the listed values are appended.
            return message;
        }

        protected override ValidationResult IsValid(object value, ValidationContext validationContext)
        {
            // An attribute with no listed values throws here instead of rejecting every value.
            if (ValidString.Length == 0)
            {
                throw new ArgumentException("Annotation should contain parameters");
            }
            var result = ValidationResult.Success;
            if (!IsValidInput(value))
            {
                // The member name is passed on so ValidationItems can find that member's
                // ValidationLocationAttribute. Without it, the failure falls back to the generic
                // 60000 item.
                var members = validationContext.MemberName != null ? new[] { validationContext.MemberName } : null;
                result = new ValidationResult(
                    FormatErrorMessage(validationContext.DisplayName),
                    members);
            }
            return result;
        }

        bool IsValidInput(object value)
        {
            foreach (string str in this.ValidString)
            {
                if (str == value?.ToString())
                    return true;
            }
            return false;
        }

    }

    /// <summary>
    /// The array constructor fills only Locations, and the error mapping below uses Locations when
    /// set, else Location. ErrorNumber stays 0 unless it is set in the attribute usage.
    /// </summary>
    class ValidationLocationAttribute : Attribute
    {
        public AQuaValidationLocation[] Locations { get; private set; }
        public AQuaValidationLocation Location { get; private set; }
        public AQuaValidationStatus Status { get; private set; }
        public ValidationPart Part { get; private set; }
        /// <summary>
        /// Settable only as a named argument in the attribute usage, because neither constructor
        /// takes it.
        /// </summary>
        public int ErrorNumber { get; set; }

        public ValidationLocationAttribute(AQuaValidationLocation[] locations,
            AQuaValidationStatus status, ValidationPart part)
        {
            this.Locations = locations;
            this.Status = status;
            this.Part = part;
        }
        public ValidationLocationAttribute(AQuaValidationLocation location,
            AQuaValidationStatus status, ValidationPart part)
        {
            this.Location = location;
            this.Status = status;
            this.Part = part;
        }
    }

    public static class ValidationResultExtensions
    {
        /// <summary>
        /// Turns each data-annotation failure into an item with sort order 0. The status, error
        /// number and locations come from the failing member's ValidationLocationAttribute when one
        /// is found.
        /// </summary>
        public static IEnumerable<AQuaValidationItem> ValidationItems(this List<ValidationResult> results, Type type)
        {
            var errors = new List<AQuaValidationItem>();

            foreach (ValidationResult result in results)
            {
                // Only the first member name of each result is used to find the attribute.
                ValidationLocationAttribute location = GetValidationLocation(type, result.MemberNames.FirstOrDefault());

                if (location != null)
                    errors.Add(new AQuaValidationItem(location.Status, 0, location.ErrorNumber, result.ErrorMessage, location.Locations ?? new[] { location.Location }));
                else
                    errors.Add(new AQuaValidationItem(AQuaValidationStatus.Error, 0, 60000, result.ErrorMessage, AQuaValidationLocation.Job_UnknownValidation));
            }
            return errors;
        }

        static ValidationLocationAttribute GetValidationLocation(Type type, string memberName)
        {
            if (memberName == null)
                return null;
            // Looks up public members of the given type and takes the first match when a name is
            // overloaded.
            var mi = type.GetMember(memberName).FirstOrDefault();
            if (mi != null)
            {
                return (ValidationLocationAttribute)Attribute.GetCustomAttribute(mi, typeof(ValidationLocationAttribute));
            }
            return null;
        }
        /// <summary>
        /// The attributes are looked up on typeof(T), the static type, so members declared only on
        /// a derived runtime type are not found and map to error 60000.
        /// </summary>
        public static IEnumerable<AQuaValidationItem> ValidateDataAnnotations<T>(this T aquaJobPart) where T : IValidatableJobPart
        {
            //data annotations are defined in the AQuaJobPart object
            ValidationContext context = new ValidationContext(aquaJobPart, null, null);
            List<ValidationResult> results = new List<ValidationResult>();
            // Passing true checks every validation attribute on the properties, not only Required;
            // the failures are collected into results instead of being thrown.
            Validator.TryValidateObject(aquaJobPart, context, results, true);

            return results.ValidationItems(typeof(T));
        }
    }

}
