/*
 * Tells whether a type is one of the eleven built-in numeric types listed below, with nullable
 * forms included.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dordenor.Sdk.Portable.Extensions
{
    public static class TypeExtensions
    {
        private static HashSet<Type> numericTypes = new HashSet<Type>
        { typeof(int), typeof(double), typeof(decimal),
                typeof(long), typeof(short), typeof(sbyte),
                typeof(byte), typeof(ulong), typeof(ushort),
                typeof(uint), typeof(float)
        };

        public static bool IsNumeric(this Type type)
        {
            // Nullable is unwrapped first, so int? counts as numeric. char, bool and all other
            // types return false.
            return numericTypes.Contains(Nullable.GetUnderlyingType(type) ?? type);
        }

    }
}
