// Stand-in for the Boo runtime's Boo.Lang.Runtime.RuntimeServices, which scripts compiled from
// UnityScript call: conversion of a value to a type, and the truth of a value.
using System;
using System.Reflection;

namespace Boo.Lang.Runtime
{
    public static class RuntimeServices
    {
        /// <summary>The value as the type: itself when it already is one, else through the type's
        /// conversion operators or IConvertible; null stays null. Anything else is a cast error.</summary>
        public static object Coerce(object value, Type toType)
        {
            if (value == null || toType == null || toType == typeof(object)) return value;
            Type from = value.GetType();
            if (toType.IsAssignableFrom(from)) return value;
            MethodInfo op = FindConversion(from, from, toType) ?? FindConversion(toType, from, toType);
            if (op != null) return op.Invoke(null, new[] { value });
            if (value is IConvertible && (toType.IsPrimitive || toType == typeof(decimal) || toType == typeof(string)))
                return Convert.ChangeType(value, toType);
            if (toType.IsEnum && (value is IConvertible)) return Enum.ToObject(toType, value);
            throw new InvalidCastException("Cannot convert '" + from.FullName + "' to '" + toType.FullName + "'.");
        }

        static MethodInfo FindConversion(Type owner, Type from, Type to)
        {
            foreach (MethodInfo m in owner.GetMethods(BindingFlags.Public | BindingFlags.Static))
            {
                if (m.Name != "op_Implicit" && m.Name != "op_Explicit") continue;
                if (m.ReturnType != to) continue;
                ParameterInfo[] ps = m.GetParameters();
                if (ps.Length == 1 && ps[0].ParameterType.IsAssignableFrom(from)) return m;
            }
            return null;
        }

        /// <summary>The truth of a value: null is false; a bool is itself; a number is true when not
        /// zero; a string when not empty; an object with a conversion to bool (an engine object
        /// that was destroyed...) answers through it; anything else is true.</summary>
        public static bool ToBool(object value)
        {
            if (value == null) return false;
            if (value is bool b) return b;
            if (value is string s) return s.Length > 0;
            if (value is IConvertible c && value.GetType().IsPrimitive) return c.ToDouble(null) != 0d;
            if (value is decimal d) return d != 0m;
            MethodInfo op = FindConversion(value.GetType(), value.GetType(), typeof(bool));
            if (op != null) return (bool)op.Invoke(null, new[] { value });
            return true;
        }
    }
}
