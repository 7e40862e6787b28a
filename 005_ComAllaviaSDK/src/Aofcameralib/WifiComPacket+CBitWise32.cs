/*
 * Wraps a Java object that holds the int fields available, value and visible plus a reserved byte
 * array, each read or written through JNI on every access. It also binds jni_set_reserved both
 * ways. Managed calls create a Java copy of the byte array and copy the result back. Java calls
 * into a managed override arrive through the static n_ callback that the handler registers. The
 * class handle, field IDs, method ID and delegate live in static slots shared by every instance.
 */
using System;
using System.Collections.Generic;
using Android.Runtime;

namespace Com.Allavia.SDK.Aofcameralib {
	public partial class WifiComPacket {
		// Metadata.xml XPath class reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cBitWise32']"
		[global::Android.Runtime.Register ("com/allavia/SDK/aofcameralib/WifiComPacket$cBitWise32", DoNotGenerateAcw=true)]
		public partial class CBitWise32 : global::Java.Lang.Object {

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cBitWise32']/field[@name='available']"
			[Register ("available")]
			public int Available {
				get {
					if (id_available == IntPtr.Zero)
						id_available = JNIEnv.GetFieldID (class_ref, "available", "I");
					// Returns the current Java field value each time; nothing is held on the
					// managed side between calls.
					return JNIEnv.GetIntField (Handle, id_available);
				}
				set  {
					if (id_available == IntPtr.Zero)
						id_available = JNIEnv.GetFieldID (class_ref, "available", "I");
					JNIEnv.SetField (Handle, id_available, value);
				}
			}

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cBitWise32']/field[@name='reserved']"
			[Register ("reserved")]
			public unsafe IList<byte> Reserved {
				get {
					if (id_reserved == IntPtr.Zero)
						id_reserved = JNIEnv.GetFieldID (class_ref, "reserved", "[B");
					IntPtr __ret = JNIEnv.GetObjectField (Handle, id_reserved);
					// The local reference from GetObjectField is handed to the returned list,
					// which becomes responsible for releasing it.
					return JavaArray<byte>.FromJniHandle (__ret, JniHandleOwnership.TransferLocalRef);
				}
				set  {
					if (id_reserved == IntPtr.Zero)
						id_reserved = JNIEnv.GetFieldID (class_ref, "reserved", "[B");
					// The temporary reference is needed only for SetField. Deleting it afterwards
					// keeps repeated sets from exhausting the JNI local reference table, and the
					// Java field keeps the array.
					IntPtr native_value = JavaArray<byte>.ToLocalJniHandle (value);
					JNIEnv.SetField (Handle, id_reserved, native_value);
					JNIEnv.DeleteLocalRef (native_value);
				}
			}

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cBitWise32']/field[@name='value']"
			[Register ("value")]
			public int Value {
				get {
					if (id_value == IntPtr.Zero)
						id_value = JNIEnv.GetFieldID (class_ref, "value", "I");
					return JNIEnv.GetIntField (Handle, id_value);
				}
				set  {
					if (id_value == IntPtr.Zero)
						id_value = JNIEnv.GetFieldID (class_ref, "value", "I");
					JNIEnv.SetField (Handle, id_value, value);
				}
			}

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cBitWise32']/field[@name='visible']"
			[Register ("visible")]
			public int Visible {
				get {
					if (id_visible == IntPtr.Zero)
						id_visible = JNIEnv.GetFieldID (class_ref, "visible", "I");
					return JNIEnv.GetIntField (Handle, id_visible);
				}
				set  {
					if (id_visible == IntPtr.Zero)
						id_visible = JNIEnv.GetFieldID (class_ref, "visible", "I");
					JNIEnv.SetField (Handle, id_visible, value);
				}
			}

			/// <summary>
			/// Each slot is zero until its property is first used, then reused by every instance.
			/// </summary>
			static IntPtr id_available;
			static IntPtr id_reserved;
			static IntPtr id_value;
			static IntPtr id_visible;
			internal static new IntPtr java_class_handle;
			/// <summary>
			/// All field and method lookups resolve against the reference returned here, which
			/// FindClass resolves once and caches in java_class_handle.
			/// </summary>
			internal static new IntPtr class_ref {
				get {
					return JNIEnv.FindClass ("com/allavia/SDK/aofcameralib/WifiComPacket$cBitWise32", ref java_class_handle);
				}
			}

			/// <summary>
			/// Together with ThresholdType, this chooses between a virtual call and a nonvirtual
			/// call to this Java class when jni_set_reserved is invoked on a subclass.
			/// </summary>
			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			protected override global::System.Type ThresholdType {
				get { return typeof (CBitWise32); }
			}

			protected CBitWise32 (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

			static Delegate cb_jni_set_reserved_arrayB;
#pragma warning disable 0169
			/// <summary>
			/// Code finds this handler by name through the Register attribute on Jni_set_reserved;
			/// it builds the delegate once and reuses it.
			/// </summary>
			static Delegate GetJni_set_reserved_arrayBHandler ()
			{
				if (cb_jni_set_reserved_arrayB == null)
					cb_jni_set_reserved_arrayB = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_Jni_set_reserved_arrayB);
				return cb_jni_set_reserved_arrayB;
			}

			static void n_Jni_set_reserved_arrayB (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
			{
				global::Com.Allavia.SDK.Aofcameralib.WifiComPacket.CBitWise32 __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.WifiComPacket.CBitWise32> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				// The Java array is copied into a fresh managed byte[] that the override may
				// change.
				byte[] p0 = (byte[]) JNIEnv.GetArray (native_p0, JniHandleOwnership.DoNotTransfer, typeof (byte));
				__this.Jni_set_reserved (p0);
				// Writes the override's changes back into the original Java array.
				if (p0 != null)
					JNIEnv.CopyArray (p0, native_p0);
			}
#pragma warning restore 0169

			static IntPtr id_jni_set_reserved_arrayB;
			// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cBitWise32']/method[@name='jni_set_reserved' and count(parameter)=1 and parameter[1][@type='byte[]']]"
			[Register ("jni_set_reserved", "([B)V", "GetJni_set_reserved_arrayBHandler")]
			public unsafe virtual void Jni_set_reserved (byte[] p0)
			{
				if (id_jni_set_reserved_arrayB == IntPtr.Zero)
					id_jni_set_reserved_arrayB = JNIEnv.GetMethodID (class_ref, "jni_set_reserved", "([B)V");
				IntPtr native_p0 = JNIEnv.NewArray (p0);
				try {

					// A managed subclass gets a nonvirtual Java call, so the Java implementation
					// runs instead of being routed back to the managed override.
					if (GetType () == ThresholdType)
						JNIEnv.CallVoidMethod (Handle, id_jni_set_reserved_arrayB, new JValue (native_p0));
					else
						JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "jni_set_reserved", "([B)V"), new JValue (native_p0));
				} finally {
					// Copy-back and release happen only for non-null input, so the caller's byte[]
					// reflects any change the Java method made.
					if (p0 != null) {
						JNIEnv.CopyArray (native_p0, p0);
						JNIEnv.DeleteLocalRef (native_p0);
					}
				}
			}
		}
	}
}
