using System;

namespace LANVEVEX.Attributes
{
    /// <summary>
    /// Marks a method whose implementation is written by hand rather than generated. A marker only.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class GeneratorCustomImplAttribute : Attribute
    {
        /// <summary>
        /// Why the method is written by hand.
        /// </summary>
        public string CustomImplReason { get; set; }

        /// <summary>
        /// The parameters the hand-written method takes.
        /// </summary>
        public string CustomParameters { get; set; }
    }
}
