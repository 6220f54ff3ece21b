/*
 * Enumerates the outcomes of checking a customer registration ID's form.
 */
namespace SolleVo.Presort.Imb
{
    public enum CustomerRegistrationIdValidationStatus
    {
        ValidForm,
        IsNull,
        IsBlank,
        NonDigits,
        LengthInvalid
    }
}
