using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

namespace SolleVo.Data
{
  /// <summary>
  /// What a field name gets when it would begin with a digit.
  /// </summary>
  public enum LeadingDigitsBehavior
  {
    DoNotChange,
    Underscore,
    T,
  }

  /// <summary>
  /// What happens to the characters that are not valid in a field name: DoNotConvert drops them,
  /// Underscore puts an underscore in place of each, Collapse puts one underscore in place of each
  /// run of them inside the name and drops them at either end, and CollapseIfTooLong collapses only
  /// when the underscored name would be longer than allowed.
  /// </summary>
  public enum InvalidCharactersBehavior
  {
    DoNotConvert,
    Underscore,
    Collapse,
    CollapseIfTooLong,
  }

  /// <summary>
  /// Turns arbitrary text into field names, and mends blank and repeated names in a field list.
  /// Names are compared without regard to case, as FieldsCollectionBase does.
  /// </summary>
  public static class FieldExtensions
  {
    public static bool IsAlphanumUnderscore(char c)
    {
      return char.IsLetterOrDigit(c) || c == '_';
    }

    public static string CreateValidFieldname(this string name, int maxLength, LeadingDigitsBehavior leadingDigits,
      InvalidCharactersBehavior invalidCharacters, bool uppercase)
    {
      return name.CreateValidFieldname(maxLength, IsAlphanumUnderscore, leadingDigits, invalidCharacters, uppercase);
    }

    /// <summary>
    /// Trims the name, treats its invalid characters, prefixes a leading digit, cuts the name to
    /// maxLength and upper-cases it when asked. A null name gives null.
    /// </summary>
    public static string CreateValidFieldname(this string name, int maxLength, Func<char, bool> isValid,
      LeadingDigitsBehavior leadingDigits, InvalidCharactersBehavior invalidCharacters, bool uppercase)
    {
      if (name == null)
        return null;

      string result;
      if (invalidCharacters == InvalidCharactersBehavior.CollapseIfTooLong)
      {
        result = PrefixLeadingDigit(ReplaceInvalid(name.Trim(), isValid, InvalidCharactersBehavior.Underscore), leadingDigits);
        if (result.Length > maxLength)
          result = PrefixLeadingDigit(ReplaceInvalid(name.Trim(), isValid, InvalidCharactersBehavior.Collapse), leadingDigits);
      }
      else
      {
        result = PrefixLeadingDigit(ReplaceInvalid(name.Trim(), isValid, invalidCharacters), leadingDigits);
      }

      if (result.Length > maxLength)
        result = result.Substring(0, maxLength);

      return uppercase ? result.ToUpperInvariant() : result;
    }

    /// <summary>
    /// SQLite names keep their case and length; other characters become underscores and a leading
    /// digit gets an underscore in front.
    /// </summary>
    public static string CreateValidSQLiteFieldname(this string name)
    {
      return name.CreateValidFieldname(int.MaxValue, IsAlphanumUnderscore, LeadingDigitsBehavior.Underscore,
        InvalidCharactersBehavior.Underscore, false);
    }

    public static string RemoveAccents(this string s)
    {
      if (s == null)
        return null;

      var sb = new StringBuilder(s.Length);
      foreach (char c in s.Normalize(NormalizationForm.FormD))
        if (CharUnicodeInfo.GetUnicodeCategory(c) != UnicodeCategory.NonSpacingMark)
          sb.Append(c);

      return sb.ToString().Normalize(NormalizationForm.FormC);
    }

    /// <summary>
    /// Gives each blank field the name FIELD + its position, then makes repeated names unique.
    /// </summary>
    public static void ApplyDefaultFieldnames(this List<IField> fields)
    {
      fields.FixBlankFieldnames(false, true, "FIELD");
      fields.FixDuplicateFieldnames(false, false);
    }

    /// <summary>
    /// A name met again is either blanked (blankDupes) or given the lowest number that makes it
    /// unique. The numbered name is cut to keep within 10 characters for a DBF, and otherwise within
    /// the longer of 10 and the name's own length.
    /// </summary>
    public static void FixDuplicateFieldnames(this List<IField> fields, bool isDbf, bool blankDupes)
    {
      var seen = new HashSet<string>(StringComparer.InvariantCultureIgnoreCase);
      var all = new HashSet<string>(fields.Where(f => !string.IsNullOrWhiteSpace(f.FieldName)).Select(f => f.FieldName),
        StringComparer.InvariantCultureIgnoreCase);

      foreach (IField field in fields)
      {
        if (string.IsNullOrWhiteSpace(field.FieldName) || seen.Add(field.FieldName))
          continue;

        if (blankDupes)
        {
          field.FieldName = "";
          continue;
        }

        int maxLength = isDbf ? 10 : Math.Max(10, field.FieldName.Length);
        string name = field.FieldName;
        for (int n = 1; ; n++)
        {
          string suffix = n.ToString(CultureInfo.InvariantCulture);
          string candidate = name.Substring(0, Math.Min(name.Length, Math.Max(0, maxLength - suffix.Length))) + suffix;
          if (!all.Contains(candidate))
          {
            field.FieldName = candidate;
            break;
          }
        }

        seen.Add(field.FieldName);
        all.Add(field.FieldName);
      }
    }

    /// <summary>
    /// Names each blank field prefix + its position (1-based). With preventDupes the number is
    /// raised until the name is unused. A DBF name is cut to 10 characters.
    /// </summary>
    public static void FixBlankFieldnames(this List<IField> fields, bool isDbf, bool preventDupes, string prefix)
    {
      var all = new HashSet<string>(fields.Where(f => !string.IsNullOrWhiteSpace(f.FieldName)).Select(f => f.FieldName),
        StringComparer.InvariantCultureIgnoreCase);

      for (int i = 0; i < fields.Count; i++)
      {
        if (!string.IsNullOrWhiteSpace(fields[i].FieldName))
          continue;

        for (int n = i + 1; ; n++)
        {
          string candidate = prefix + n.ToString(CultureInfo.InvariantCulture);
          if (isDbf && candidate.Length > 10)
            candidate = candidate.Substring(candidate.Length - 10);
          if (!preventDupes || !all.Contains(candidate))
          {
            fields[i].FieldName = candidate;
            all.Add(candidate);
            break;
          }
        }
      }
    }

    private static string PrefixLeadingDigit(string name, LeadingDigitsBehavior behavior)
    {
      if (name.Length == 0 || !char.IsDigit(name[0]))
        return name;

      switch (behavior)
      {
        case LeadingDigitsBehavior.Underscore:
          return "_" + name;
        case LeadingDigitsBehavior.T:
          return "T" + name;
        default:
          return name;
      }
    }

    private static string ReplaceInvalid(string name, Func<char, bool> isValid, InvalidCharactersBehavior behavior)
    {
      var sb = new StringBuilder(name.Length);
      bool pending = false;
      foreach (char c in name)
      {
        if (isValid(c))
        {
          if (pending && sb.Length > 0)
            sb.Append('_');
          pending = false;
          sb.Append(c);
        }
        else if (behavior == InvalidCharactersBehavior.Underscore)
        {
          sb.Append('_');
        }
        else if (behavior == InvalidCharactersBehavior.Collapse)
        {
          pending = true;
        }
      }

      return sb.ToString();
    }
  }
}
