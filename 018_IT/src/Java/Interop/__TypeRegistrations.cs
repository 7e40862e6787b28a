/*
 * Registers Java package-to-type mappings with TypeManager, though both arrays passed here are
 * empty, so no packages are registered.
 */
using System;
using System.Linq;
using Java.Interop;

namespace Java.Interop
{
    class __TypeRegistrations
    {

        public static void RegisterPackages()
        {
            TypeManager.RegisterPackages(new string[]{
            }, new global::System.Converter<string, global::System.Type>[]{
            });
        }

        static global::System.Type Lookup(string[] mappings, string javaType)
        {
            // A Java type with no mapping yields null; otherwise the mapped name is resolved with
            // Type.GetType.
            var type = TypeManager.LookupTypeMapping(mappings, javaType);
            if (type == null)
                return null;
            return global::System.Type.GetType(type);
        }
    }
}
