// Stand-in for Syncfusion.XlsIO, a paid package that can't be used here: only the types and members
// that SolleVo.Data.Xls calls, written from those callers. These are the errors its reader
// catches by name; NPOI's own errors reach the reader's other catches.
using System;

namespace Syncfusion.XlsIO.Implementation.Exceptions {
    public class InvalidRangeException : Exception { }
    public class LargeBiffRecordDataException : Exception { }
    public class ParseException : Exception { }
    public class ReadOnlyException : Exception { }
    public class SmallBiffRecordDataException : Exception { }
    public class UnexpectedRecordException : Exception { }
    public class WrongBiffRecordDataException : Exception { }
    public class WrongBiffStreamFormatException : Exception { }
    public class WrongBiffStreamPartException : Exception { }
    public class XmlReadingException : Exception { }
}
