namespace SolleVo.Name
{
    /// <summary>
    /// A class that represents a person's name
    /// </summary>
    public class NameParts
    {
        /// <summary>
        /// Every field starts as an empty string rather than null, so a part that was never set
        /// still reads as empty text.
        /// </summary>
        public string NameCode = "";
        /// <summary>
        /// The primary person's prefix
        /// </summary>
        public string Prefix = "";
        /// <summary>
        /// The primary person's first name
        /// </summary>
        public string FirstName = "";
        /// <summary>
        /// The primary person's middle initial
        /// </summary>
        public string MiddleInitial = "";
        /// <summary>
        /// The primary person's last name
        /// </summary>
        public string LastName = "";
        /// <summary>
        /// The primary person's suffix
        /// </summary>
        public string Suffix = "";
        /// <summary>
        /// These names hold a second person and mirror the primary fields, but the second person
        /// has no prefix or suffix field.
        /// </summary>
        public string FirstName2 = "";
        public string MiddleInitial2 = "";
        public string LastName2 = "";
        /// <summary>
        /// The firm that the primary person works for
        /// </summary>
        public string Firm = "";
        /// <summary>
        /// The primary person's professional title
        /// </summary>
        public string ProfessionalTitle = "";
        /// <summary>
        /// Leftover text that fits none of the other parts.
        /// </summary>
        public string Extraneous = "";
        /// <summary>
        /// Whether the primary name is a company
        /// </summary>
        public string IsCompany = "";
        /// <summary>
        /// These flags are strings, not booleans, and stay empty until set.
        /// </summary>
        public string BadName = "";
        public string Funny = "";
        public string FN_Flag = "";
        public string LN_Flag = "";
    }
}
