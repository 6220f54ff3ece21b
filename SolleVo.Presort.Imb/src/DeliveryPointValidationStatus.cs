/*
 * Enumerates the outcomes of checking a delivery point's form.
 */
namespace SolleVo.Presort.Imb
{
    public enum DeliveryPointValidationStatus
    {
        ValidForm,
        IsNull,
        IsBlank,
        NonDigits,
        LengthInvalid
    }
}
