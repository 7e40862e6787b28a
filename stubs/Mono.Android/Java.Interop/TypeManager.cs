// Stand-in for the Android platform: Java.Interop.TypeManager, the map from Java type names to managed
// types that each binding part's __TypeRegistrations fills.
using System;
using System.Collections.Generic;

namespace Java.Interop
{
    public static partial class TypeManager
    {
        static readonly Dictionary<string, Converter<string, Type>> packages = new Dictionary<string, Converter<string, Type>>();

        /// <summary>Registers, for each Java package name, the lookup that turns a Java type name in it into a managed type.</summary>
        public static void RegisterPackages(string[] packages, Converter<string, Type>[] lookups)
        {
            if (packages == null || lookups == null || packages.Length != lookups.Length)
                throw new ArgumentException("packages and lookups differ in length");
            lock (TypeManager.packages)
                for (int i = 0; i < packages.Length; i++)
                    TypeManager.packages[packages[i]] = lookups[i];
        }

        /// <summary>Finds "javaType:managedType" in the mappings and gives the managed type name; null if absent.</summary>
        public static string LookupTypeMapping(string[] mappings, string javaType)
        {
            string prefix = javaType + ":";
            foreach (string m in mappings)
                if (m.StartsWith(prefix, StringComparison.Ordinal))
                    return m.Substring(prefix.Length);
            return null;
        }
    }
}
