#if UNITY_WSA

using System;

namespace Unity.IL2CPP.CompilerServices
{
    [AttributeUsage(
        AttributeTargets.Class | AttributeTargets.Method | AttributeTargets.Property,
        Inherited = false,
        AllowMultiple = true)]
    public class Il2CppSetOptionAttribute : Attribute
    {
        public Il2CppSetOptionAttribute(Option option, object value)
        {
            Option = option;
            Value = value;
        }

        public Option Option { get; private set; }

        public object Value { get; private set; }
    }
}

#endif
