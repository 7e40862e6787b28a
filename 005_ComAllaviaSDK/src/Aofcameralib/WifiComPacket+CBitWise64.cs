/*
 * Exposes a Java object's 64-bit available field and its reserved byte array as properties that
 * read and write the Java fields directly on every access. Field IDs are resolved on first use and
 * kept in the static slots declared at the top, shared by all instances.
 */
using System;
using System.Collections.Generic;
using Android.Runtime;

namespace Com.Allavia.SDK.Aofcameralib {
	public partial class WifiComPacket {
		// Metadata.xml XPath class reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cBitWise64']"
		[global::Android.Runtime.Register ("com/allavia/SDK/aofcameralib/WifiComPacket$cBitWise64", DoNotGenerateAcw=true)]
		public partial class CBitWise64 : global::Java.Lang.Object {

			static IntPtr id_available;
			static IntPtr id_reserved;
			static IntPtr id_value;
			static IntPtr id_visible;
			internal static new IntPtr java_class_handle;
			static Delegate cb_jni_set_reserved_arrayB;
			static IntPtr id_jni_set_reserved_arrayB;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cBitWise64']/field[@name='available']"
			[Register ("available")]
			public long Available {
				get {
					// "J" is the JNI type code for a Java long, which matches the long property
					// type; a mismatched code would make the field lookup fail.
					if (id_available == IntPtr.Zero)
						id_available = JNIEnv.GetFieldID (class_ref, "available", "J");
					return JNIEnv.GetLongField (Handle, id_available);
				}
				set  {
					if (id_available == IntPtr.Zero)
						id_available = JNIEnv.GetFieldID (class_ref, "available", "J");
					JNIEnv.SetField (Handle, id_available, value);
				}
			}

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cBitWise64']/field[@name='reserved']"
			[Register ("reserved")]
			public unsafe IList<byte> Reserved {
				get {
					if (id_reserved == IntPtr.Zero)
						id_reserved = JNIEnv.GetFieldID (class_ref, "reserved", "[B");
					IntPtr __ret = JNIEnv.GetObjectField (Handle, id_reserved);
					// The array reference from GetObjectField is handed to the returned list,
					// which takes over releasing it.
					return JavaArray<byte>.FromJniHandle (__ret, JniHandleOwnership.TransferLocalRef);
				}
				set  {
					if (id_reserved == IntPtr.Zero)
						id_reserved = JNIEnv.GetFieldID (class_ref, "reserved", "[B");
					IntPtr native_value = JavaArray<byte>.ToLocalJniHandle (value);
					JNIEnv.SetField (Handle, id_reserved, native_value);
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}
	}
}
