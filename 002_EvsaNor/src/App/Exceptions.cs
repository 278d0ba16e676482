/*
 * Declares five exception types that add nothing to System.Exception; each has only a
 * parameterless constructor, so it carries the default message.
 */
using System;

namespace App {
    class ParseException : Exception {
        public ParseException() : base() { }
    }
    class ValidationException : Exception {
        public ValidationException() : base() { }
    }
    class StorageException : Exception {
        public StorageException() : base() { }
    }
    class NetworkException : Exception {
        public NetworkException() : base() { }
    }
    /// <summary>
    /// Inside namespace App, an unqualified TimeoutException resolves to this class rather than
    /// System.TimeoutException, because types in the enclosing namespace take precedence over using
    /// imports.
    /// </summary>
    class TimeoutException : Exception {
        public TimeoutException() : base() { }
    }
}
