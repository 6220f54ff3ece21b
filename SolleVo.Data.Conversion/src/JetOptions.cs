/*
 * Holds the Jet data server path and source table name as settings.
 */
namespace SolleVo.Data.Conversion
{
  public class JetOptions
  {
    public string JetDataServerPath { get; set; }
    public string JetReaderSourceTable { get; set; }
  }
}
