/*
 * Enumerates the outcomes of checking a barcode ID's form.
 */
namespace SolleVo.Presort.Imb
{
    public enum BarcodeIdValidationStatus
    {
        ValidForm,
        IsNull,
        IsBlank,
        NonDigits,
        LengthInvalid
    }
}
