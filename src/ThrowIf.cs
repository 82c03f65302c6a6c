using System;
using System.Collections.Generic;

namespace LANVEVEX.Utility
{
    /// <summary>
    /// Argument guards. A null value throws ArgumentNullException and an empty one throws
    /// ArgumentException, both naming the parameter.
    /// </summary>
    public static class ThrowIf
    {
        /// <summary>
        /// Guards for string arguments.
        /// </summary>
        public static class String
        {
            /// <summary>
            /// Throws when the value is null or empty.
            /// </summary>
            public static void IsNullOrEmpty(string value, string paramName)
            {
                Argument.IsNull(value, paramName);
                if (value.Length == 0)
                {
                    throw new ArgumentException("The value must not be empty.", paramName);
                }
            }
        }

        /// <summary>
        /// Guards for collection arguments.
        /// </summary>
        public static class Collection
        {
            /// <summary>
            /// Throws when the collection is null or holds no element.
            /// </summary>
            public static void IsNullOrEmpty<T>(ICollection<T> collection, string paramName)
            {
                Argument.IsNull(collection, paramName);
                if (collection.Count == 0)
                {
                    throw new ArgumentException("The collection must not be empty.", paramName);
                }
            }
        }

        /// <summary>
        /// Guards for any argument.
        /// </summary>
        public static class Argument
        {
            /// <summary>
            /// Throws when the value is null.
            /// </summary>
            public static void IsNull(object value, string paramName)
            {
                if (value == null)
                {
                    throw new ArgumentNullException(paramName);
                }
            }
        }
    }
}
