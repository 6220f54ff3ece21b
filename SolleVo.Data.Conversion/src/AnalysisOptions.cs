namespace SolleVo.Data.Conversion
{
    /// <summary>
    /// The class AnalysisOptions sets up controls how the conversion program behaves when it first opens
    /// a file and makes a sample evaluation to determine characteristics.
    /// </summary>
    public class AnalysisOptions
    {
        /// <summary>
        /// Defaults to false; when true, the analysis is meant to read only a sample of the file.
        /// </summary>
        private bool _sampleOnly;

        /// <summary>
        /// Gets or sets whether to analyze sample only.
        /// </summary>
        public bool SampleOnly
        {
            get => _sampleOnly;
            set => _sampleOnly = value;
        }

        /// <summary>
        /// <see cref="HeaderNVal"/> is the factor, expressed as the amount out of 1.0, used to identify headers
        /// in a linear format, based on proportion of letters in nonnumeric headers.
        /// </summary>
        public double HeaderNVal { get; set; } = 0.45;

        /// <summary>
        /// <see cref="HeaderLVal"/> is the factor, expressed as the amount out of 1.0, used to identify headers
        /// in a linear format, based on the proportion of length of fields in headers.
        /// </summary>
        public double HeaderLVal { get; set; } = 0.15;

        /// <summary>
        /// <see cref="HeaderXVal"/> is the factor, expressed as the amount out of 1.0, used to identify headers
        /// in a linear format, based on the similarity of nonnumeric headers.
        /// </summary>
        public double HeaderXVal { get; set; } = 0.3;

        /// <summary>
        /// <see cref="HeaderYVal"/> is the factor, expressed as the amount out of 1.0, used to identify headers
        /// in a linear format, based on the similarity of lengths between headers.
        /// </summary>
        public double HeaderYVal { get; set; } = 0.15;

        /// <summary>
        /// <see cref="HeaderMVal"/> is an integer factor, 1 or greater, that is multiplied times
        /// the previous values to emphasize the given factor.
        /// </summary>
        public int HeaderMVal { get; set; } = 3;

        /// <summary>
        /// <see cref="HeaderM2Val"/> is an integer factor, 1 or greater, that is multiplied times
        /// the maximum output value as an added normalization factor.
        /// </summary>
        public int HeaderM2Val { get; set; } = 1;
    }
}
