using System;
using System.Runtime.InteropServices;

namespace SolleVo.Data.Conversion
{
    /// <summary>
    /// File Conversion Events Interface
    /// </summary>
    [Guid("A12775FD-6EA2-4cda-BCB7-5F5C6081507E")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IFileConvertEvents
    {
        /// <summary>
        /// Announce analyze progress
        /// </summary>
        /// <param name="iProgress">The amount of progress as an integer percentage.</param>
        void AnalyzeProgress(int iProgress);

        /// <summary>
        /// Announce write progress
        /// </summary>
        /// <param name="iProgress">The amount of progress as an integer percentage.</param>
        void WriteProgress(int iProgress);

        /// <summary>
        /// Announce report created
        /// </summary>
        /// <param name="sReport">The report text.</param>
        void ReportCreated(string sReport);

    }

}
