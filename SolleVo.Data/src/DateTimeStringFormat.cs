/*
 * Names the output forms that DataTypeConversion.ToString writes for dates. Values start at 1, so
 * default(DateTimeStringFormat) names no form and reaches the thrown exception in ToString, and
 * ISO8601 shares its value with ISO8601DateTime.
 */
namespace SolleVo.Data
{
  public enum DateTimeStringFormat
  {
    SystemShortDate = 1,
    SystemLongDate = 2,
    USSlashDate = 3,
    USDashDate = 4,
    RFC1123Date = 5,
    ISO8601Date = 6,
    SystemShortDateLongTime = 7,
    SystemLongDateLongTime = 8,
    USSlashDateLongTime = 9,
    USDashDateLongTime = 10,
    RFC1123DateTime = 11,
    ISO8601DateTime = 12,
    SystemShortDateShortTime = 13,
    SystemLongDateShortTime = 14,
    USSlashDateShortTime = 15,
    USDashDateShortTime = 16,
    yyyyMMdd = 17,
    FoxProTimestampStringDateInUTC = 18,
    RFC3339 = 19,
    yyyyMMdd_hhmmss_fff = 20,
    UTCAsLocalTimeISO = 21,
    ISO8601 = ISO8601DateTime,
  }
}
