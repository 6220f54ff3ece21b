/*
 * Holds flags for splitting CSZ and Zip fields, plus output field indexes for CSZ, city, Zip,
 * Zip4, postal code and state. Every index starts at -1 and every flag starts false.
 */
namespace SolleVo.Data.Conversion
{
  public class LastLineOptions
  {
    public bool ParseCSZFields { get; set; } = false;
    public bool ParseZipFields { get; set; } = false;
    public bool PostalCodeUsed { get; set; } = false;
    public int CSZOutputField { get; set; } = -1;
    public int CityOutputField { get; set; } = -1;
    public int ZipOutputField { get; set; } = -1;
    public int Zip4OutputField { get; set; } = -1;
    public int PostalCodeOutputField { get; set; } = -1;
    public int StateOutputField { get; set; } = -1;
  }
}
