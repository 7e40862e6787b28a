/*
 * Registers Java-package-to-.NET-type lookups with TypeManager; both lists here are empty.
 */
using System;
using Android.Runtime;

namespace Java.Interop {
	partial class __TypeRegistrations {
		public static void RegisterPackages ()
		{
			global::Android.Runtime.TypeManager.RegisterPackages (
				new string[]{},
				new global::System.Converter<string, global::System.Type> [] {
				}
			);
		}
		static global::System.Type Lookup (string[] mappings, string javaType)
		{
			var typeName = global::Android.Runtime.TypeManager.LookupTypeMapping (mappings, javaType);
			// Returns null when no mapping exists, otherwise the named .NET type.
			return typeName == null ? null : System.Type.GetType (typeName);
		}
	}
}
