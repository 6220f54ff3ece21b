/*
 * Wraps parts of a job's XML so callers can read and edit them as typed properties.
 * AQuaJobErrorAction selects ErrorAction elements from a node, wraps each one in a
 * JobErrorActionItem, and stores them in a list. Each item re-reads its fields from its node by
 * XPath on every access. The JobPart subclasses (file, PAF and match) hold no values of their own:
 * each property goes through the shared AQuaJob, scoped to the XmlSection the subclass names.
 * Every JobPart setter writes the value into the job first and then marks both the part and the
 * job as changed.
 */
namespace SolleVo.AQua.Remote
{
  /// <summary>
  /// Typed list of JobErrorActionItem built from one XML node; it exposes only Add, Remove and an
  /// int indexer over CollectionBase's inner List.
  /// </summary>
  public class AQuaJobErrorAction : System.Collections.CollectionBase
  {
    // These variables represent the namespace expected by this component
    internal static string gsNsPrefix = "eans";
    internal static string gsNsURI = @"http://ws.sollevo.com/A-Qua/Schema/ErrorAction";

    public AQuaJobErrorAction(System.Xml.XmlNode xnJobErrorAction)
    {
      // A null node or a node with no children gives an empty collection without running the
      // query.
      if (xnJobErrorAction != null && xnJobErrorAction.ChildNodes.Count > 0)
      {
        // The XPath ".//eans:ErrorAction" looks for ErrorAction elements at any depth below the
        // node, with the prefix bound to gsNsURI, so matching elements in nested children are also
        // picked up.
        System.Xml.XmlNodeList oNodeList = SolleVo.Utility.Xml.XmlUtil.NodeLists(xnJobErrorAction, gsNsPrefix, gsNsURI, ".//" + gsNsPrefix + ":ErrorAction", true);
        for (int i = 0; i < oNodeList.Count; ++i)
        {
          // Items are added in the order the node list returns them, so index 0 is the first
          // ErrorAction found.
          this.Add(new JobErrorActionItem(oNodeList.Item(i)));
        }
      }
    }

    /// <summary>
    /// Add an Error to the Error collection
    /// </summary>
    public JobErrorActionItem Add(JobErrorActionItem oJobErrorActionItem)
    {
      // Returns the same instance it was given, so a caller can construct, add and keep a
      // reference in one expression.
      this.List.Add(oJobErrorActionItem);
      return oJobErrorActionItem;
    }

    /// <summary>
    /// Remove an error from the collection
    /// </summary>
    public void Remove(JobErrorActionItem oJobErrorActionItem)
    {
      this.List.Remove(oJobErrorActionItem);
    }

    /// <summary>
    /// Indexer provides access to items in the collection
    /// </summary>
    public JobErrorActionItem this[int index]
    {
      get
      {
        // The cast is needed because CollectionBase's List holds its items as object.
        return (JobErrorActionItem)this.List[index];
      }
      set
      {
        this.List[index] = value;
      }
    }
  }
}

namespace SolleVo.AQua.Remote
{
  using SolleVo.Utility.Xml;

  /// <summary>
  /// Read-only view over one ErrorAction element; it caches no values, so a change to the node
  /// shows up on the next property read.
  /// </summary>
  public class JobErrorActionItem
  {
    /// <summary>
    /// Only set in the constructor; every property below queries this node again each time it is
    /// read.
    /// </summary>
    private System.Xml.XmlNode mxnJobErrorAction = null;

    public JobErrorActionItem(System.Xml.XmlNode xnJobErrorActionItem)
    {
      mxnJobErrorAction = xnJobErrorActionItem;
    }

    public bool IsInError
    {
      // Each property runs a ".//eans:<name>" query under the same namespace as the collection and
      // converts the text with the XmlUtil helper for its type (bool, int or string).
      get { return XmlUtil.NodeBoolVal(mxnJobErrorAction, AQuaJobErrorAction.gsNsPrefix, AQuaJobErrorAction.gsNsURI, ".//" + AQuaJobErrorAction.gsNsPrefix + ":is_in_error", true); }
    }

    public int JobErrorId
    {
      get { return XmlUtil.NodeIntVal(mxnJobErrorAction, AQuaJobErrorAction.gsNsPrefix, AQuaJobErrorAction.gsNsURI, ".//" + AQuaJobErrorAction.gsNsPrefix + ":job_error_id", true); }
    }

    public int ErrorCode
    {
      get { return XmlUtil.NodeIntVal(mxnJobErrorAction, AQuaJobErrorAction.gsNsPrefix, AQuaJobErrorAction.gsNsURI, ".//" + AQuaJobErrorAction.gsNsPrefix + ":error_code", true); }
    }

    public string ErrorMessage
    {
      get { return XmlUtil.NodeStringVal(mxnJobErrorAction, AQuaJobErrorAction.gsNsPrefix, AQuaJobErrorAction.gsNsURI, ".//" + AQuaJobErrorAction.gsNsPrefix + ":error_message", true); }
    }

    public bool CanContinue
    {
      get { return XmlUtil.NodeBoolVal(mxnJobErrorAction, AQuaJobErrorAction.gsNsPrefix, AQuaJobErrorAction.gsNsURI, ".//" + AQuaJobErrorAction.gsNsPrefix + ":can_continue", true); }
    }

    public bool CanCancel
    {
      get { return XmlUtil.NodeBoolVal(mxnJobErrorAction, AQuaJobErrorAction.gsNsPrefix, AQuaJobErrorAction.gsNsURI, ".//" + AQuaJobErrorAction.gsNsPrefix + ":can_cancel", true); }
    }

    public bool CanAskForHelp
    {
      get { return XmlUtil.NodeBoolVal(mxnJobErrorAction, AQuaJobErrorAction.gsNsPrefix, AQuaJobErrorAction.gsNsURI, ".//" + AQuaJobErrorAction.gsNsPrefix + ":can_askforhelp", true); }
    }

    public bool CanReverseName
    {
      get { return XmlUtil.NodeBoolVal(mxnJobErrorAction, AQuaJobErrorAction.gsNsPrefix, AQuaJobErrorAction.gsNsURI, ".//" + AQuaJobErrorAction.gsNsPrefix + ":can_reverse_name", true); }
    }

    public bool InternalOnly
    {
      get { return XmlUtil.NodeBoolVal(mxnJobErrorAction, AQuaJobErrorAction.gsNsPrefix, AQuaJobErrorAction.gsNsURI, ".//" + AQuaJobErrorAction.gsNsPrefix + ":internal_only", true); }
    }
  }
}

namespace SolleVo.AQua.Remote
{
  /// <summary>
  /// Read-only view of the JobFile section of the owning job; it has no setters, so it never raises
  /// JobPartChanged.
  /// </summary>
  public class AQuaJobFile : JobPart
  {
    /// <summary>
    /// Routes every GetXml* call from this class to the JobFile section of the job XML.
    /// </summary>
    internal override XmlSection XmlSection => XmlSection.JobFile;

    public AQuaJobFile(AQuaJob CurrentJob) : base(CurrentJob)
    {
    }

    /// <summary>
    /// Passes -1 as the fallback through JobPart.GetXmlInt, so a missing file_id reads as -1 rather
    /// than 0.
    /// </summary>
    public int FileID => this.GetXmlInt("file_id");

    public string Description => this.GetXmlString("description", "");

    public string RemoteFilename => this.GetXmlString("remote_filename", "");

    public string RemoteFilePath => this.GetXmlString("remote_filepath", "");

    public int ActualQuantity => this.GetXmlInt("actual_quantity");

    public string FieldDefs => this.GetXmlString("field_defs", "");

    public string InputFormat => this.GetXmlString("input_format", "");

    public string InputHasHeader => this.GetXmlString("input_has_header", "");

    public string InputLayout => this.GetXmlString("input_layout", "");

    /// <summary>
    /// Date fields fall back to Job.gcsNullDate when no value is stored.
    /// </summary>
    public System.DateTime Arrived => this.GetXmlDate("arrived", Job.gcsNullDate);

    public bool AwaitingCancel => this.GetXmlBool("awaiting_cancel");

    public int FileStatID => this.GetXmlInt("file_stat_id");

    public string FileStat => this.GetXmlString("file_stat", "");

    public System.DateTime Modified => this.GetXmlDate("modified", Job.gcsNullDate);
  }
}

namespace SolleVo.AQua.Remote
{
  /// <summary>
  /// Read-only view of the JobFilePAF section, built the same way as AQuaJobFile but with PAF and
  /// list fields.
  /// </summary>
  public class AQuaJobFilePAF : JobPart
  {
    internal override XmlSection XmlSection => XmlSection.JobFilePAF;

    public AQuaJobFilePAF(AQuaJob CurrentJob) : base(CurrentJob)
    {
    }

    public int FileID => this.GetXmlInt("file_id");

    public int PDocID => this.GetXmlInt("pdoc_id");

    public int ListID => this.GetXmlInt("list_id");

    public string PAFPurpose => this.GetXmlString("paf_purpose", "");

    public string ListName => this.GetXmlString("list_name", "");

    public string PAFCompany => this.GetXmlString("pafcompany", "");

    public string PAFLicensee => this.GetXmlString("paf_licensee", "");

    public System.DateTime Modified => this.GetXmlDate("modified", Job.gcsNullDate);
  }
}

namespace SolleVo.AQua.Remote
{
  /// <summary>
  /// Editable view of the JobMatch section. Most settings come as an integer id plus a string
  /// property, where the string getter maps known ids to fixed labels and the string setter maps
  /// labels back to ids.
  /// </summary>
  public class AQuaJobMatch : JobPart
  {
    internal override XmlSection XmlSection => XmlSection.JobMatch;

    public AQuaJobMatch(AQuaJob CurrentJob) : base(CurrentJob)
    {
    }

    public int MatchId
    {
      get { return this.GetXmlInt("match_id"); }
    }

    public bool ExactMatch
    {
      get { return this.GetXmlBool("exact_match"); }
      set { SetXmlValue("exact_match", value); }
    }

    /// <summary>
    /// These attributes are validation metadata (error 66315, 40-character limit); the setter
    /// itself stores strings of any length.
    /// </summary>
    [ValidationLocation(AQuaValidationLocation.JobMatch_ExactMatchField, AQuaValidationStatus.Error, ValidationPart.Match, ErrorNumber = 66315)]
    [System.ComponentModel.DataAnnotations.StringLength(40, ErrorMessage = "Match Exact match field can be no longer than 40 (ExactMatchField).")]
    public string ExactMatchField
    {
      get { return this.GetXmlString("exact_match_field"); }
      set { SetXmlValue("exact_match_field", value); }
    }

    public int ExactMatchActionId
    {
      get { return this.GetXmlInt("exact_match_action_id"); }
      set { SetXmlValue("exact_match_action_id", value); }
    }

    public string ExactMatchAction
    {
      get {
        // Known ids 1000 to 1005 map to fixed labels; for example, a stored exact_match_action_id
        // of 1002 reads back as "Delete matched records".
        switch (this.ExactMatchActionId)
        {
          case 1000: return "Flag Matched Records";
          case 1001: return "Flag non-matched records";
          case 1002: return "Delete matched records";
          case 1003: return "Delete non-matched records";
          case 1004: return "Append non-match records";
          case 1005: return "Append data from matched recs";
          // Any other id, including the -1 fallback when the id is missing, returns the text
          // stored in exact_match_action instead.
          default: return this.GetXmlString("exact_match_action");
        }
      }
      // Goes through the ExactMatchActionId setter, so the id node is written and the part is
      // marked changed even when the label maps to -1.
      set { this.ExactMatchActionId = ToExactMatchActionId(value); }
    }

    private static int ToExactMatchActionId(string value)
    {
      // A null label maps to -1 rather than throwing.
      if (value == null) {
        return -1;
      }
      // Matching ignores case and surrounding spaces, so " flag matched records " gives 1000.
      // Unlike MatchType and MatchAction, an unknown label here gives -1 instead of an exception.
      switch (value.Trim().ToUpperInvariant())
      {
        case "FLAG MATCHED RECORDS": return 1000;
        case "FLAG NON-MATCHED RECORDS": return 1001;
        case "DELETE MATCHED RECORDS": return 1002;
        case "DELETE NON-MATCHED RECORDS": return 1003;
        case "APPEND NON-MATCH RECORDS": return 1004;
        case "APPEND DATA FROM MATCHED RECS": return 1005;
        default: return -1;
      }
    }

    [ValidationLocation(AQuaValidationLocation.JobMatch_Match, AQuaValidationStatus.Error, ValidationPart.Match, ErrorNumber = 66316)]
    [ValidationList("C", "N", "L", "", null, ErrorMessage = "Input must match one of given values for \"Match\": ")]
    public string Match
    {
      // Reads with a null fallback and asks for the value in upper case.
      get { return this.GetXmlString("match", null, true); }
      set {
        // "N" in any case, with or without spaces, is stored as "L" before the write; for example,
        // " n " ends up as "L".
        if ((value ?? "").Trim().Equals("N", System.StringComparison.InvariantCultureIgnoreCase))
        {
          value = "L";
        }
        // The trim and uppercase flags make the stored value, for example, "C" when given " c ".
        SetXmlValue("match", value, true, true); }
    }

    public int MatchTypeId
    {
      get { return this.GetXmlInt("match_type_id"); }
      set { SetXmlValue("match_type_id", value); }
    }

    public string MatchType
    {
      get {
        // Ids 1000 to 1007 map to labels; any other id falls back to the stored match_type text.
        switch (this.MatchTypeId)
        {
          case 1000: return "Per Person";
          case 1001: return "Per Last Name and Address";
          case 1002: return "Per Address";
          case 1003: return "Per Company";
          case 1004: return "Per Company and Contact";
          case 1005: return "Name only";
          case 1006: return "Foreign";
          case 1007: return "Custom";
          default: return this.GetXmlString("match_type");
        }
      }
      // An unknown label throws from ToMatchTypeId before anything is written, so the id and the
      // change flags stay as they were.
      set { this.MatchTypeId = ToMatchTypeId(value); }
    }

    internal static int ToMatchTypeId(string value)
    {
      if (value == null)
      {
        return -1;
      }
      switch (value.Trim().ToUpperInvariant())
      {
        case "PER PERSON": return 1000;
        case "PER LAST NAME AND ADDRESS": return 1001;
        case "PER ADDRESS": return 1002;
        case "PER COMPANY": return 1003;
        case "PER COMPANY AND CONTACT": return 1004;
        case "NAME ONLY": return 1005;
        case "FOREIGN": return 1006;
        case "CUSTOM": return 1007;
        // Unknown labels throw ArgumentException with the value quoted; only null is turned into
        // -1.
        default: throw new System.ArgumentException("\"" + value + "\" is an unknown value for MatchType");
      }
    }
    public int MatchActionId
    {
      get { return this.GetXmlInt("match_action_id"); }
      set { this.SetXmlValue("match_action_id", value); }
    }

    public string MatchAction
    {
      get {
        // Ids 1000 to 1005 map to labels; any other id falls back to the stored match_action text.
        switch (this.MatchActionId)
        {
          case 1000: return "Drop";
          case 1001: return "Flag";
          case 1002: return "Drop and Group Post";
          case 1003: return "Flag and Group Post";
          case 1004: return "Group Post only";
          case 1005: return "Custom";
          default: return this.GetXmlString("match_action");
        }
      }
      set { this.MatchActionId = ToMatchActionId(value); }
    }

    private static int ToMatchActionId(string value)
    {
      if (value == null) return -1;
      // A null label gives -1, any listed label gives its id after trimming and upper-casing, and
      // any other label throws.
      switch (value.Trim().ToUpperInvariant())
      {
        case "DROP": return 1000;
        case "FLAG": return 1001;
        case "DROP AND GROUP POST": return 1002;
        case "FLAG AND GROUP POST": return 1003;
        case "GROUP POST ONLY": return 1004;
        case "CUSTOM": return 1005;
        default: throw new System.ArgumentException("\"" + value + "\" is an unknown value for MatchAction");
      }
    }

    public bool UseNicknames
    {
      get { return this.GetXmlBool("use_nicknames"); }
      set { this.SetXmlValue("use_nicknames", value); }
    }

    public int MatchLevelId
    {
      get { return this.GetXmlInt("match_level_id"); }
      set { this.SetXmlValue("match_level_id", value); }
    }

    public string MatchLevel
    {
      get {
        // Levels use ids 1 to 3 instead of the 1000-based ids used by the other lookups.
        switch (this.MatchLevelId)
        {
          case 1: return "EXACT";
          case 2: return "VERYCLOSE";
          case 3: return "CLOSE";
          default: return this.GetXmlString("match_level");
        }
      }
      set { this.MatchLevelId = ToMatchLevelId(value); }
    }

    internal static int ToMatchLevelId(string value)
    {
      if (value == null) {
        return -1;
      }
      switch (value.Trim().ToUpperInvariant())
      {
        case "EXACT": return 1;
        // Both spellings map to 2, and the getter returns "VERYCLOSE", so setting "Very Close"
        // reads back as "VERYCLOSE".
        case "VERYCLOSE":
        case "VERY CLOSE": return 2;
        case "CLOSE": return 3;
        default: throw new System.ArgumentException("\"" + value + "\" is an unknown value for MatchLevel");
      }
    }

    public bool MultibuyerFlag
    {
      get { return this.GetXmlBool("multibuyer_flag"); }
      set { this.SetXmlValue("multibuyer_flag", value); }
    }

    public bool MultibuyerReport
    {
      get { return this.GetXmlBool("multibuyer_report"); }
      set { this.SetXmlValue("multibuyer_report", value);  }
    }

    public bool MultibuyerFile
    {
      get { return this.GetXmlBool("multibuyer_file"); }
      set { this.SetXmlValue("multibuyer_file", value); }
    }

    public bool DupeDrop
    {
      get { return this.GetXmlBool("dupe_drop"); }
      set { this.SetXmlValue("dupe_drop", value); }
    }

    public bool DupeSet
    {
      get { return this.GetXmlBool("dupe_set"); }
      set { this.SetXmlValue("dupe_set", value); }
    }

    public bool PriorityList
    {
      get { return this.GetXmlBool("priority_list"); }
      set { this.SetXmlValue("priority_list", value); }
    }

    public bool PriorityField
    {
      get { return this.GetXmlBool("priority_field"); }
      set { this.SetXmlValue("priority_field", value); }
    }

    public int SuppressQuantity
    {
      get { return this.GetXmlInt("suppress_quantity"); }
      set { this.SetXmlValue("suppress_quantity", value); }
    }

    /// <summary>
    /// Read-only; when no value is stored it falls back to Job.gcsNullDate.
    /// </summary>
    public System.DateTime Modified => this.GetXmlDate("modified", Job.gcsNullDate);
  }
}

namespace SolleVo.AQua.Remote
{
  /// <summary>
  /// Base for typed views over one XML section of an AQuaJob. Subclasses choose the section, and
  /// every read and write is delegated to the job with that section.
  /// </summary>
  public abstract class JobPart : IValidatableJobPart
  {
    internal AQuaJob Job;
    // Format dates in a consistent fashion
    internal const string _stripTimeAndOffset = "yyyy-MM-dd\\T00:00:00";
    /// <summary>
    /// Minutes are kept and seconds are forced to 00, so 14:37:52 becomes 14:37:00; the T is copied
    /// into the output as a literal.
    /// </summary>
    internal const string _stripSecondsAndOffset = "yyyy-MM-ddTHH:mm:00";

    /// <summary>
    /// Subclasses override this to name their section; the base getter returns the enum's default
    /// value.
    /// </summary>
    internal virtual XmlSection XmlSection { get; }
    /// <summary>
    /// Becomes true after the first setter call and is not reset anywhere in this class.
    /// </summary>
    internal bool HasChanges { get; private set; }

    public JobPart(AQuaJob CurrentJob)
    {
      Job = CurrentJob;
    }

    /// <summary>
    /// Called after every successful write. It tags the section with hasChanges="modified", sets
    /// the part flag and then tells the job, so the XML, the part and the job all show the change.
    /// </summary>
    internal void JobPartChanged()
    {
      Job.SetXmlAttrib(this.XmlSection, "hasChanges", "modified");
      this.HasChanges = true;
      Job.JobChanged();
    }

    /// <summary>
    /// All readers pass the subclass's XmlSection, so identical child names in different sections
    /// do not clash.
    /// </summary>
    internal string GetXmlString(string childNodeName, string defaultVal = null, bool uppercase = false) =>
      Job.GetXmlString(XmlSection, childNodeName, defaultVal, uppercase);
    internal bool GetXmlBool(string childNodeName, bool defaultVal = false) =>
      Job.GetXmlBool(XmlSection, childNodeName, defaultVal);
    /// <summary>
    /// Integers fall back to -1 by default, which is why the match lookups treat -1 as "no known
    /// id".
    /// </summary>
    internal int GetXmlInt(string childNodeName, int defaultVal = -1) =>
      Job.GetXmlInt(XmlSection, childNodeName, defaultVal);
    internal decimal GetXmlDecimal(string childNodeName, decimal defaultVal = 0) =>
      Job.GetXmlDecimal(XmlSection, childNodeName, defaultVal);
    /// <summary>
    /// A null default is passed through to the job; the subclasses in this file pass
    /// Job.gcsNullDate instead.
    /// </summary>
    internal System.DateTime GetXmlDate(string childNodeName, System.DateTime? defaultVal = null) =>
      Job.GetXmlDate(XmlSection, childNodeName, defaultVal);

    /// <summary>
    /// Each overload writes through the job first and only then raises JobPartChanged, so if the
    /// write throws, nothing is marked as changed.
    /// </summary>
    internal void SetXmlValue(string childNodeName, string value, bool trim = false, bool uppercase = false)
    {
      Job.SetXmlValue(XmlSection, childNodeName, value, trim, uppercase);
      JobPartChanged();
    }
    internal void SetXmlValue(string childNodeName, bool value)
    {
      Job.SetXmlValue(XmlSection, childNodeName, value);
      JobPartChanged();
    }
    internal void SetXmlValue(string childNodeName, int value)
    {
      Job.SetXmlValue(XmlSection, childNodeName, value);
      JobPartChanged();
    }
    internal void SetXmlValue(string childNodeName, decimal value)
    {
      Job.SetXmlValue(XmlSection, childNodeName, value);
      JobPartChanged();
    }
    internal void SetXmlValue(string childNodeName, System.DateTime value, string dateFormat = null)
    {
      // The date goes through Job.DatabaseValidDate before it is stored, and dateFormat is passed
      // on to the job (for example, one of the formats above).
      Job.SetXmlValue(XmlSection, childNodeName, Job.DatabaseValidDate(value), dateFormat);
      JobPartChanged();
    }
  }

}
