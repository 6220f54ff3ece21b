namespace SolleVo.Data.Xls
{
    using System.Collections.ObjectModel;

    /// <summary>
    /// Represents a collection of fields that can be accessed by a zero-based index.
    /// </summary>
    public class XlsFieldsCollection : System.Collections.ObjectModel.Collection<XlsField>
    {
        /// <summary>
        /// The collection starts empty, and XlsHeader.AddField is where the column limit for the
        /// file version is checked.
        /// </summary>
        public XlsFieldsCollection()
        {
        }
    }
}
