/*
 * Holds one cell's text and whether that cell has a formula.
 */
namespace SolleVo.Data.Conversion
{
  internal struct ExcelCellInfo
  {
    public string Text;
    public bool HasFormula;
  }
}
