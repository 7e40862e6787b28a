/*
 * Passes Java package mappings to the runtime TypeManager, and both arrays are empty here. Lookup
 * resolves a Java type name to a .NET Type, or to null when no mapping matches.
 */
using System;
using Android.Runtime;

namespace Java.Interop {
	[global::System.Runtime.CompilerServices.CompilerGenerated]
	class __TypeRegistrations {
		public static void RegisterPackages () {
			TypeManager.RegisterPackages (
					new string[] {
					},
					new Converter<string, Type>[] {
					}
			);
		}

		static Type Lookup (string[] mappings, string javaType)
		{
			var type = TypeManager.LookupTypeMapping (mappings, javaType);
			return type == null ? null : Type.GetType (type);
		}
	}
}
