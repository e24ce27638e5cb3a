/*
 * Extension methods on Type that expose reflection properties as method calls; each one returns
 * the Type property of the same name unchanged, so callers can write type.IsClass() or
 * type.BaseType().
 */
using System;
using System.Collections.Concurrent;
using System.Reflection;
using static System.Linq.Expressions.Expression;

namespace TinyIoC
{
    /// <summary>
    /// Internal, so these methods are usable only inside this assembly.
    /// </summary>
    internal static class ReverseTypeExtender
    {
        public static bool IsClass(this Type type) => type.IsClass;

        public static bool IsAbstract(this Type type) => type.IsAbstract;

        public static bool IsInterface(this Type type) => type.IsInterface;

        public static bool IsPrimitive(this Type type) => type.IsPrimitive;

        public static bool IsValueType(this Type type) => type.IsValueType;

        public static bool IsGenericType(this Type type) => type.IsGenericType;

        public static bool IsGenericParameter(this Type type) => type.IsGenericParameter;

        public static bool IsGenericTypeDefinition(this Type type) => type.IsGenericTypeDefinition;

        public static Type BaseType(this Type type) => type.BaseType;

        public static Assembly Assembly(this Type type) => type.Assembly;
    }
}
