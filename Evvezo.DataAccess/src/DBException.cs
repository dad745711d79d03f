/*
 * Exception type for database-layer failures. It can be built from a message alone, a message with
 * an inner exception, or a message with an inner message. Static strings hold shared message
 * texts.
 */
using System;

namespace Evvezo.DataAccess
{
    public class DBException : Exception
    {
        #region Constructor

        public DBException(string errorMessage)
            : base(errorMessage)
        { }
        /// <summary>
        /// The second string becomes the message of a new plain Exception set as InnerException, so
        /// it carries no stack trace of its own.
        /// </summary>
        public DBException(string errorMessage, string innerExceptionMessage)
            : base(errorMessage, new Exception(innerExceptionMessage))
        { }
        public DBException(string errorMessage, Exception innerException)
            : base(errorMessage, innerException)
        { }

        #endregion

        #region Public Property

        /// <summary>
        /// These are static fields, not constants, so assigning one changes the text for every
        /// later reader.
        /// </summary>
        public static string DBError = "Database Error";
        public static string InsertError = "Insert Error";
        public static string UpdateError = "Update Error";
        public static string ParameterError = "Parameter Error";
        public static string DataError = "Data Error";

        #endregion
    }
}
