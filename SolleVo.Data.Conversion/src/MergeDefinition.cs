/*
 * Describes how one output field is built from the columns of an input record, and computes it.
 * For a DataRow the paths are tried in order. First, three fixed MergeName values (spaces replaced
 * by non-breaking spaces) run hard-coded assembly rules keyed on MergeArgs.ArgID. Next, a
 * non-blank Expression is compiled once into a cached DataExpr and evaluated against the row.
 * Otherwise the MergeArgs list is concatenated piece by piece, with an optional fallback list used
 * when that result is blank. The DbfRecord overload only concatenates. Members marked DataMember
 * are what gets serialized.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Text;
using SolleVo.Data.Expressions;

namespace SolleVo.Data.Conversion
{
  [Serializable]
  [DataContract]
  public class MergeDefinition
  {
    /// <summary>
    /// Cached compiled expression and the kinds dictionary last handed to it; both are replaced
    /// when the Expression text changes.
    /// </summary>
    private DataExpr _expr;
    private Dictionary<string, int> _kinds;

    /// <summary>
    /// Default definition: ID -1, empty name, empty argument lists and no fallback.
    /// </summary>
    public MergeDefinition()
    {
      this.MergeID = -1;
      this.MergeName = "";
      this.MergeDefinitionArgs = new System.Collections.ObjectModel.Collection<MergeArgs>();
      this.UseIfStatement = false;
      this.ElseMergeDefinitionArgs = new System.Collections.ObjectModel.Collection<MergeArgs>();
    }

    /// <summary>
    /// Builds a plain concatenation of the given fields, each trimmed and, after the first,
    /// prefixed with one space. E.g. fields First and Last holding 'Ann' and 'Lee' give 'Ann Lee'.
    /// If First is empty it adds nothing, but Last keeps its prefix, giving ' Lee'.
    /// </summary>
    public MergeDefinition(string MergeName, System.Collections.ObjectModel.Collection<string> FieldNames)
    {
      this.MergeID = -3;
      this.MergeName = MergeName;
      this.UseIfStatement = false;
      this.ElseMergeDefinitionArgs = new System.Collections.ObjectModel.Collection<MergeArgs>();

      this.MergeDefinitionArgs = new System.Collections.ObjectModel.Collection<MergeArgs>();
      bool bNotFirst = false;
      foreach (string sFldName in FieldNames)
      {
        MergeArgs args = new MergeArgs();
        // Every generated argument gets ArgID 1; ArgID is read only by the hard-coded names.
        args.ArgID = 1;
        args.AddIfBlank = false;
        args.FieldKind = "";
        args.FieldName = sFldName;
        // The prefix depends on position in the list, not on whether an earlier field produced
        // text.
        if (bNotFirst)
          args.Prefix = " ";
        else
          args.Prefix = "";
        args.Suffix = "";
        args.Trim = true;
        this.MergeDefinitionArgs.Add(args);
        bNotFirst = true;
      }
    }

    [DataMember]
    public int MergeID { get; set; }

    [DataMember]
    public string MergeName { get; set; }

    [DataMember]
    public string Expression { get; set; }

    [DataMember]
    public System.Collections.ObjectModel.Collection<MergeArgs> MergeDefinitionArgs { get; set; }

    [DataMember(IsRequired = false)]
    public bool UseIfStatement { get; set; }

    [DataMember(IsRequired = false)]
    public System.Collections.ObjectModel.Collection<MergeArgs> ElseMergeDefinitionArgs { get; set; }


    /// <summary>
    /// Computes the field for one DataRow. kinds is only passed on to the expression evaluator and
    /// is ignored on the other paths. On the hard-coded and concatenation paths, a column named in
    /// an argument but absent from the row's table adds nothing rather than throwing.
    /// </summary>
    public string CalculateMergeField(System.Data.DataRow row, Dictionary<string, int> kinds)
    {
      // The name match is exact and uses non-breaking spaces, so a name typed with ordinary spaces
      // falls through to the normal paths. Once an ArgID 0 column holds non-blank text, the first
      // ArgID 1 column that exists and is not DBNull is returned as is, even if empty. Otherwise
      // the next ArgID 0 argument is tried, and '' is returned when none qualifies.
      if (this.MergeName == "Internal Merge Def ENDORSE_FL".Replace(' ', '\u00a0'))  // use non-breaking space character
      {
        foreach (MergeArgs Prefix in MergeDefinitionArgs)
        {
          if (Prefix.ArgID == 0)
          {
            if (Prefix.FieldName.Trim().Length > 0)
              if (row.Table.Columns.Contains(Prefix.FieldName))
                if (!Convert.IsDBNull(row[Prefix.FieldName]))
                  if (row[Prefix.FieldName].ToString().Trim().Length > 0)
                  {
                    foreach (MergeArgs Suffix in MergeDefinitionArgs)
                      if (Suffix.ArgID == 1)
                        if (Suffix.FieldName.Trim().Length > 0)
                          if (row.Table.Columns.Contains(Suffix.FieldName))
                            if (!Convert.IsDBNull(row[Suffix.FieldName]))
                              return Convert.ToString(row[Suffix.FieldName]);
                  }
          }
        }
        return "";
      }
      else if (this.MergeName == "Internal Merge Def BRK_FL4".Replace(' ', '\u00a0'))  // use non-breaking space character
      {
        // Once an ArgID 0 column holds non-blank text, the result is a leading letter plus the
        // tail of the ArgID 2 value, followed by 'P' and the ArgID 1 value. The first qualifying
        // ArgID 0 argument returns, and '' is returned when none qualifies.
        foreach (MergeArgs Prefix in MergeDefinitionArgs)
        {
          if (Prefix.ArgID == 0)
          {
            if (Prefix.FieldName.Trim().Length > 0)
              if (row.Table.Columns.Contains(Prefix.FieldName))
                if (!Convert.IsDBNull(row[Prefix.FieldName]))
                  if (row[Prefix.FieldName].ToString().Trim().Length > 0)
                  {
                    string sTemp = "";
                    foreach (MergeArgs Suffix in MergeDefinitionArgs)
                    {
                      if (Suffix.ArgID == 2)
                      {
                        if (Suffix.FieldName.Trim().Length > 0)
                          if (row.Table.Columns.Contains(Suffix.FieldName))
                            if (!Convert.IsDBNull(row[Suffix.FieldName]))
                            {
                              // The letter defaults to 'T' and is replaced by the first character
                              // of the untrimmed ArgID 3 value when that value has non-blank text.
                              // If several ArgID 2 arguments qualify, the last one wins because
                              // sTemp restarts each time.
                              sTemp = "T";
                              foreach (MergeArgs Suffix2 in MergeDefinitionArgs)
                                if (Suffix2.ArgID == 3)
                                  if (Suffix2.FieldName.Trim().Length > 0)
                                    if (row.Table.Columns.Contains(Suffix2.FieldName))
                                      if (!Convert.IsDBNull(row[Suffix2.FieldName]))
                                        if (row[Suffix2.FieldName].ToString().Trim().Length > 0)
                                          sTemp = Convert.ToString(row[Suffix2.FieldName]).Substring(0, 1);
                              // Padding left to 9 before taking the tail makes short values work.
                              // '12345' becomes '    12345'; its last 3 characters '345' are
                              // trimmed and padded to 4, giving 'T345 '. A value that only passes
                              // the DBNull test, such as '', yields 'T' followed by four spaces.
                              string sTemp2 = Convert.ToString(row[Suffix.FieldName]).Trim().PadLeft(9);
                              sTemp = sTemp + sTemp2.Substring(sTemp2.Length - 3).Trim().PadRight(4);
                            }
                      }
                    }
                    // The ArgID 1 part comes last, so an ArgID 1 value of '7' turns the example
                    // into 'T345 P7'. Each qualifying ArgID 1 argument adds its own 'P' part, and
                    // when no ArgID 2 column qualified the result starts directly with 'P'.
                    foreach (MergeArgs Suffix in MergeDefinitionArgs)
                    {
                      if (Suffix.ArgID == 1)
                      {
                        if (Suffix.FieldName.Trim().Length > 0)
                          if (row.Table.Columns.Contains(Suffix.FieldName))
                            if (!Convert.IsDBNull(row[Suffix.FieldName]))
                              if (row[Suffix.FieldName].ToString().Trim().Length > 0)
                                sTemp = sTemp + "P" + Convert.ToString(row[Suffix.FieldName]).Trim();
                      }
                    }
                    return sTemp;
                  }
          }
        }
        return "";
      }
      else if (this.MergeName == "Internal Merge Def BRK_FL7".Replace(' ', '\u00a0'))  // use non-breaking space character
      {
        foreach (MergeArgs Prefix in MergeDefinitionArgs)
        {
          if (Prefix.ArgID == 0)
          {
            if (Prefix.FieldName.Trim().Length > 0)
              if (row.Table.Columns.Contains(Prefix.FieldName))
                if (!Convert.IsDBNull(row[Prefix.FieldName]))
                  if (row[Prefix.FieldName].ToString().Trim().Length > 0)
                  {
                    string sTemp = "";
                    foreach (MergeArgs Suffix in MergeDefinitionArgs)
                    {
                      if (Suffix.ArgID == 2)
                      {
                        if (Suffix.FieldName.Trim().Length > 0)
                          if (row.Table.Columns.Contains(Suffix.FieldName))
                            if (!Convert.IsDBNull(row[Suffix.FieldName]))
                            {
                              sTemp = "T";
                              foreach (MergeArgs Suffix2 in MergeDefinitionArgs)
                                if (Suffix2.ArgID == 3)
                                  if (Suffix2.FieldName.Trim().Length > 0)
                                    if (row.Table.Columns.Contains(Suffix2.FieldName))
                                      if (!Convert.IsDBNull(row[Suffix2.FieldName]))
                                        if (row[Suffix2.FieldName].ToString().Trim().Length > 0)
                                          sTemp = Convert.ToString(row[Suffix2.FieldName]).Substring(0, 1);
                              string sTemp2 = Convert.ToString(row[Suffix.FieldName]).Trim().PadLeft(9);
                              // Same as the four-character variant but keeps the last 6
                              // characters, padded to 7. '12345' padded to '    12345' yields '
                              // 12345', trimmed to '12345', giving 'T12345  ' and, with ArgID 1
                              // value '7', 'T12345  P7'. PadLeft does not cut values longer than 9
                              // characters, so only their tail is used.
                              sTemp = sTemp + sTemp2.Substring(sTemp2.Length - 6).Trim().PadRight(7);
                            }
                      }
                    }
                    foreach (MergeArgs Suffix in MergeDefinitionArgs)
                    {
                      if (Suffix.ArgID == 1)
                      {
                        if (Suffix.FieldName.Trim().Length > 0)
                          if (row.Table.Columns.Contains(Suffix.FieldName))
                            if (!Convert.IsDBNull(row[Suffix.FieldName]))
                              if (row[Suffix.FieldName].ToString().Trim().Length > 0)
                                sTemp = sTemp + "P" + Convert.ToString(row[Suffix.FieldName]).Trim();
                      }
                    }
                    return sTemp;
                  }
          }
        }
        return "";
      }

      if (!string.IsNullOrWhiteSpace(this.Expression))
      {
        try
        {
          // The DataExpr is rebuilt only when the expression text differs from the cached one.
          // Clearing _kinds makes sure the new evaluator receives kinds again.
          if (_expr == null || _expr.Expr != this.Expression)
          {
            _expr = new DataExpr(this.Expression);
            _expr.AnsiNull = true;
            _kinds = null;
          }
          if (kinds != null)
          {
            // kinds is reapplied only when none is cached or its entry count differs, so a
            // different dictionary with the same count leaves the cached one in use. A null kinds
            // leaves the evaluator's current kinds untouched.
            if (_kinds == null || _kinds.Count != kinds.Count)
            {
              _kinds = kinds;
              _expr.Kinds = _kinds;
            }
          }
          // The evaluator is reused across rows; only Row changes between calls.
          _expr.Row = row;
          // A null result from Eval throws here and is reported through the generic catch below.
          return _expr.Eval().ToString();
        }
        catch (SolleVo.Data.Expressions.DataExprKindException ex)
        {
          // Every evaluator error is rethrown as a MergeExpressionException whose message names
          // the definition and its expression, with the original kept as the inner exception.
          throw new MergeExpressionException(string.Format("Expression Kind error in expression\r\nName: {0}\r\nExpression: {1}\r\nError: {2}",
            this.MergeName, this.Expression, ex.Message), ex);
        }
        catch (SolleVo.Data.Expressions.ExprSyntaxException ex)
        {
          string sError = ex.Message;
          // Parser messages of these two forms are cut just before ' expecting'; e.g. "mismatched
          // input 'x' expecting ')'" becomes "mismatched input 'x'".
          if (sError.StartsWith("mismatched input '") || sError.StartsWith("extraneous input '"))
            sError = sError.Substring(0, sError.IndexOf(" expecting"));
          sError = "Expression syntax error: " + sError;
          // The 'Expression syntax error: ' prefix added above ends up after 'Error: ' in the
          // final text.
          sError = string.Format("Expression syntax error in expression\r\nName: {0}\r\nExpression: {1}\r\nError: {2}",
            this.MergeName, this.Expression, sError);
          throw new MergeExpressionException(sError, ex);
        }
        catch (SolleVo.Data.Expressions.ExprInvalidOperator ex)
        {
          throw new MergeExpressionException(string.Format("Expression operator error in expression\r\nName: {0}\r\nExpression: {1}\r\nError: {2}",
            this.MergeName, this.Expression, ex.Message), ex);
        }
        catch (Exception ex)
        {
          throw new MergeExpressionException(string.Format("Expression error in expression\r\nName: {0}\r\nExpression: {1}\r\nError: {2}",
            this.MergeName, this.Expression, ex.Message), ex);
        }
      }
      else
      {
        StringBuilder sb = new StringBuilder("");
        foreach (MergeArgs arg in MergeDefinitionArgs)
        {
          // A blank FieldName marks a literal: Prefix and then Suffix are always appended,
          // whatever the row holds.
          if (string.IsNullOrWhiteSpace(arg.FieldName))  // a literal string
          {
            if (arg.Prefix.Length > 0)
              sb.Append(arg.Prefix);
            if (arg.Suffix.Length > 0)
              sb.Append(arg.Suffix);
          }
          else if (row.Table.Columns.Contains(arg.FieldName))
          {
            // The length test uses the untrimmed text, so a whitespace-only value with Trim set
            // still adds Prefix and Suffix around an empty string.
            if (!Convert.IsDBNull(row[arg.FieldName]) && row[arg.FieldName].ToString().Length > 0)
            {
              if (arg.Prefix.Length > 0)
                sb.Append(arg.Prefix);
              if (arg.Trim)
                sb.Append(Convert.ToString(row[arg.FieldName]).Trim());
              else
                sb.Append(Convert.ToString(row[arg.FieldName]));
              if (arg.Suffix.Length > 0)
                sb.Append(arg.Suffix);
            }
            else
            {
              // A DBNull or empty value adds Prefix and Suffix only when AddIfBlank is set.
              if (arg.AddIfBlank)
              {
                if (arg.Prefix.Length > 0)
                  sb.Append(arg.Prefix);
                if (arg.Suffix.Length > 0)
                  sb.Append(arg.Suffix);
              }
            }
          }
        }
        // When UseIfStatement is set and the main list produced only whitespace, that text is
        // discarded and ElseMergeDefinitionArgs is processed by the same rules.
        if (UseIfStatement && string.IsNullOrEmpty(sb.ToString().Trim()))
        {
          sb.Clear();
          foreach (MergeArgs arg in ElseMergeDefinitionArgs)
          {
            if (string.IsNullOrWhiteSpace(arg.FieldName))  // a literal string
            {
              if (arg.Prefix.Length > 0)
                sb.Append(arg.Prefix);
              if (arg.Suffix.Length > 0)
                sb.Append(arg.Suffix);
            }
            else if (row.Table.Columns.Contains(arg.FieldName))
            {
              if (!Convert.IsDBNull(row[arg.FieldName]) && row[arg.FieldName].ToString().Length > 0)
              {
                if (arg.Prefix.Length > 0)
                  sb.Append(arg.Prefix);
                if (arg.Trim)
                  sb.Append(Convert.ToString(row[arg.FieldName]).Trim());
                else
                  sb.Append(Convert.ToString(row[arg.FieldName]));
                if (arg.Suffix.Length > 0)
                  sb.Append(arg.Suffix);
              }
              else
              {
                if (arg.AddIfBlank)
                {
                  if (arg.Prefix.Length > 0)
                    sb.Append(arg.Prefix);
                  if (arg.Suffix.Length > 0)
                    sb.Append(arg.Suffix);
                }
              }
            }
          }
        }
        return sb.ToString();
      }
    }

    /// <summary>
    /// Applies the same concatenation and fallback rules to an xBase record, reading values through
    /// StringValue. There is no column-existence check here, and special names and Expression are
    /// not consulted.
    /// </summary>
    public string CalculateMergeField(Data.Dbf.DbfRecord oRec)
    {
      StringBuilder sb = new StringBuilder("");
      foreach (MergeArgs arg in MergeDefinitionArgs)
      {
        if (string.IsNullOrWhiteSpace(arg.FieldName))  // a literal string
        {
          if (arg.Prefix.Length > 0)
            sb.Append(arg.Prefix);
          if (arg.Suffix.Length > 0)
            sb.Append(arg.Suffix);
        }
        else if (!Convert.IsDBNull(oRec.StringValue(arg.FieldName)) && oRec.StringValue(arg.FieldName).ToString().Length > 0)
        {
          if (arg.Prefix.Length > 0)
            sb.Append(arg.Prefix);
          if (arg.Trim)
            sb.Append(Convert.ToString(oRec.StringValue(arg.FieldName)).Trim());
          else
            sb.Append(Convert.ToString(oRec.StringValue(arg.FieldName)));
          if (arg.Suffix.Length > 0)
            sb.Append(arg.Suffix);
        }
        else
        {
          if (arg.AddIfBlank)
          {
            if (arg.Prefix.Length > 0)
              sb.Append(arg.Prefix);
            if (arg.Suffix.Length > 0)
              sb.Append(arg.Suffix);
          }
        }
      }
      if (UseIfStatement && string.IsNullOrEmpty(sb.ToString().Trim()))
      {
        sb.Clear();
        foreach (MergeArgs arg in ElseMergeDefinitionArgs)
        {
          if (string.IsNullOrWhiteSpace(arg.FieldName))  // a literal string
          {
            if (arg.Prefix.Length > 0)
              sb.Append(arg.Prefix);
            if (arg.Suffix.Length > 0)
              sb.Append(arg.Suffix);
          }
          else if (!Convert.IsDBNull(oRec.StringValue(arg.FieldName)) && oRec.StringValue(arg.FieldName).ToString().Length > 0)
          {
            if (arg.Prefix.Length > 0)
              sb.Append(arg.Prefix);
            if (arg.Trim)
              sb.Append(Convert.ToString(oRec.StringValue(arg.FieldName)).Trim());
            else
              sb.Append(Convert.ToString(oRec.StringValue(arg.FieldName)));
            if (arg.Suffix.Length > 0)
              sb.Append(arg.Suffix);
          }
          else
          {
            if (arg.AddIfBlank)
            {
              if (arg.Prefix.Length > 0)
                sb.Append(arg.Prefix);
              if (arg.Suffix.Length > 0)
                sb.Append(arg.Suffix);
            }
          }
        }
      }
      return sb.ToString();
    }
  }

  /// <summary>
  /// One piece of a concatenated merge field: a column name (blank for a literal), text placed
  /// before and after the value, whether to trim the value, and whether to emit the surrounding
  /// text for an empty value. ArgID is read only by the hard-coded merge names.
  /// </summary>
  [Serializable]
  [DataContract]
  public class MergeArgs
  {
    [DataMember]
    public int ArgID;
    [DataMember]
    public string Prefix;
    [DataMember]
    public string FieldName;
    [DataMember(IsRequired = false)]
    public string FieldKind;
    [DataMember]
    public string Suffix;
    [DataMember]
    public bool Trim;
    [DataMember]
    public bool AddIfBlank;

    /// <summary>
    /// Defaults are empty strings rather than null, because CalculateMergeField reads Prefix.Length
    /// and Suffix.Length and calls FieldName.Trim directly.
    /// </summary>
    public MergeArgs()
    {
      this.ArgID = -1;
      this.Prefix = "";
      this.FieldName = "";
      this.FieldKind = "";
      this.Suffix = "";
      this.Trim = false;
      this.AddIfBlank = false;
    }
  }
}
