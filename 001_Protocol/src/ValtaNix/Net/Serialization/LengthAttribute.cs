using System;

namespace ValtaNix.Net.Serialization
{
    /// <summary>
    /// Marks a string or array field of a packet with its fixed encoded size, for the serializer
    /// to read.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property, AllowMultiple = false)]
    public sealed class LengthAttribute : Attribute
    {
        public LengthAttribute(int length)
        {
            Length = length;
        }

        public int Length { get; private set; }
    }
}
