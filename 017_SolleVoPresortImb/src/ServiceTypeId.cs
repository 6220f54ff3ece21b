using System;

namespace SolleVo.Presort.Imb
{
    public enum ServiceTypeIdValidationStatus
    {
        ValidForm,
        IsNull,
        IsBlank,
        NonDigits,
        LengthInvalid
    }

    public static class ServiceTypeIdValidationStatusExtensions
    {
        /// <summary>
        /// Enum.ToString takes priority for instance-style calls, so this text is returned only
        /// when the method is called statically.
        /// </summary>
        public static string ToString(this ServiceTypeIdValidationStatus t)
        {
            switch (t)
            {
                case ServiceTypeIdValidationStatus.IsNull:
                    return "Service Type Identifier cannot be null.";

                case ServiceTypeIdValidationStatus.IsBlank:
                    return "Service Type Identifier cannot be blank.";

                case ServiceTypeIdValidationStatus.NonDigits:
                    return "Service Type Identifier can contain only digits.";

                case ServiceTypeIdValidationStatus.LengthInvalid:
                    // The length is fixed at 3 and is not derived from any other value.
                    return $"Service Type Identifier must have length {3}.";

                default:
                    return "";
            }
        }
    }
}
