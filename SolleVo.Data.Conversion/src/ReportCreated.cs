/*
 * Callback type that receives a finished report as one string.
 */
namespace SolleVo.Data.Conversion
{
  public delegate void ReportCreatedHandler(string sReport);
}
