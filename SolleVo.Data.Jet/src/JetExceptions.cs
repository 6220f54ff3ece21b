using System;

namespace SolleVo.Data.Jet
{
    /// <summary>
    /// This is the base of every exception this library raises, so callers can catch all of them
    /// with one handler.
    /// </summary>
    public class JetException:Exception
    {
        public JetException() { }

        public JetException(string message) : base(message) { }

        // Creates a new JetException with its Message property
        // initialized to message and its InnerException property
        // initialized to innerException.
        public JetException(string message, Exception innerException) : base(message, innerException) { }
    }

    /// <summary>
    /// JetRecord raises this when a value does not match the field's declared JetFieldType.
    /// </summary>
    public class JetTypeException : JetException
    {
        public JetTypeException() { }

        public JetTypeException(string message) : base(message) { }

        // Creates a new JetTypeException with its Message property
        // initialized to message and its InnerException property
        // initialized to innerException.
        public JetTypeException(string message, Exception innerException) : base(message, innerException) { }
    }

    /// <summary>
    /// JetRecord raises this when more initial cells are supplied than the header defines.
    /// </summary>
    public class JetHeaderException : JetException
    {
        public JetHeaderException() { }

        public JetHeaderException(string message) : base(message) { }

        // Creates a new JetHeaderException with its Message property
        // initialized to message and its InnerException property
        // initialized to innerException.
        public JetHeaderException(string message, Exception innerException) : base(message, innerException) { }
    }

    /// <summary>
    /// This is the base exception for field definition problems.
    /// </summary>
    public class JetFieldException : JetException
    {
        public JetFieldException() { }

        public JetFieldException(string message) : base(message) { }

        // Creates a new JetFieldException with its Message property
        // initialized to message and its InnerException property
        // initialized to innerException.
        public JetFieldException(string message, Exception innerException) : base(message, innerException) { }
    }

    /// <summary>
    /// This exception covers field lengths outside the JetLimits bounds.
    /// </summary>
    public class JetFieldLengthException : JetException
    {
        public JetFieldLengthException() { }

        public JetFieldLengthException(string message) : base(message) { }

        // Creates a new JetFieldLengthException with its Message property
        // initialized to message and its InnerException property
        // initialized to innerException.
        public JetFieldLengthException(string message, Exception innerException) : base(message, innerException) { }
    }

    /// <summary>
    /// Generally speaking, this type of exception is raised when the number of objects in a JetRecord
    /// exceeds the allowable number of fields permitted for a Jet 4.0 datasource or when working with
    /// certain overloaded functions within the SolleVo.Data.Jet.
    /// </summary>
    public class JetMaxFieldsException : JetException
    {
        /// <summary>
        /// JetRecord also uses this exception for index arguments outside 0 to ColumnCount - 1, not
        /// only for headers with too many columns.
        /// </summary>
        public JetMaxFieldsException() { }

        public JetMaxFieldsException(string message) : base(message) { }

        // Creates a new JetMaxFieldsException with its Message property
        // initialized to message and its InnerException property
        // initialized to innerException.
        public JetMaxFieldsException(string message, Exception innerException) : base(message, innerException) { }
    }

    /// <summary>
    /// The name-based JetRecord members raise this when the field collection returns no index for a
    /// name.
    /// </summary>
    public class JetFieldNotFoundException : JetException
    {
        public JetFieldNotFoundException() { }

        public JetFieldNotFoundException(string message) : base(message) { }

        // Creates a new JetFieldNotFoundException with its Message property
        // initialized to message and its InnerException property
        // initialized to innerException.
        public JetFieldNotFoundException(string message, Exception innerException) : base(message, innerException) { }
    }
}
