/*
 * Declares the library's exception hierarchy. XlsException derives from System.Exception, and four
 * subclasses derive from it. Each type adds only the three usual constructors and passes the
 * message and inner exception to its base. Callers can catch XlsException to handle every subclass
 * here at once, or catch one subclass to tell cases apart.
 */
using System;

namespace SolleVo.Data.Xls {
    public class XlsException : Exception {
        public XlsException() : base() { }
        public XlsException(string message) : base(message) { }
        public XlsException(string message, Exception innerException) : base(message, innerException) { }
    }

    public class XlsTypeException : XlsException {
        public XlsTypeException() : base() { }
        public XlsTypeException(string message) : base(message) { }
        public XlsTypeException(string message, Exception innerException) : base(message, innerException) { }
    }

    public class XlsMaxFieldsException : XlsException {
        public XlsMaxFieldsException() : base() { }
        public XlsMaxFieldsException(string message) : base(message) { }
        public XlsMaxFieldsException(string message, Exception innerException) : base(message, innerException) { }
    }

    public class XlsFieldNotFoundException : XlsException {
        public XlsFieldNotFoundException() : base() { }
        public XlsFieldNotFoundException(string message) : base(message) { }
        public XlsFieldNotFoundException(string message, Exception innerException) : base(message, innerException) { }
    }

    /// <summary>
    /// XlsReader raises this type when opening a workbook fails for a format reason, with the
    /// library's original exception as the inner exception.
    /// </summary>
    public class XlsFileFormatException : XlsException {
        public XlsFileFormatException() : base() { }
        public XlsFileFormatException(string message) : base(message) { }
        public XlsFileFormatException(string message, Exception innerException) : base(message, innerException) { }
    }
}
