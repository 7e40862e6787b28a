/*
 * Gives access to a Java object's int time field and its reserved byte array, and binds the Java
 * method jni_set_reserved in both directions. A managed byte[] and a Java byte[] are separate
 * arrays. Each crossing therefore copies the contents over before the call and copies them back
 * after it, so changes made on the far side reach the caller's array.
 */
using System;
using System.Collections.Generic;
using Android.Runtime;

namespace Com.Allavia.SDK.Aofcameralib {
	public partial class WifiComPacket {
		// Metadata.xml XPath class reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cAppTime']"
		[global::Android.Runtime.Register ("com/allavia/SDK/aofcameralib/WifiComPacket$cAppTime", DoNotGenerateAcw=true)]
		public partial class CAppTime : global::Java.Lang.Object {

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cAppTime']/field[@name='reserved']"
			[Register ("reserved")]
			public unsafe IList<byte> Reserved {
				get {
					if (id_reserved == IntPtr.Zero)
						id_reserved = JNIEnv.GetFieldID (class_ref, "reserved", "[B");
					IntPtr __ret = JNIEnv.GetObjectField (Handle, id_reserved);
					// FromJniHandle takes over the local reference from GetObjectField and returns
					// the Java array as an IList<byte>.
					return JavaArray<byte>.FromJniHandle (__ret, JniHandleOwnership.TransferLocalRef);
				}
				set  {
					if (id_reserved == IntPtr.Zero)
						id_reserved = JNIEnv.GetFieldID (class_ref, "reserved", "[B");
					// The list becomes a temporary Java array reference for SetField and is
					// released right afterwards, while the Java field keeps the array.
					IntPtr native_value = JavaArray<byte>.ToLocalJniHandle (value);
					JNIEnv.SetField (Handle, id_reserved, native_value);
					JNIEnv.DeleteLocalRef (native_value);
				}
			}

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cAppTime']/field[@name='time']"
			[Register ("time")]
			public int Time {
				get {
					if (id_time == IntPtr.Zero)
						id_time = JNIEnv.GetFieldID (class_ref, "time", "I");
					return JNIEnv.GetIntField (Handle, id_time);
				}
				set  {
					if (id_time == IntPtr.Zero)
						id_time = JNIEnv.GetFieldID (class_ref, "time", "I");
					JNIEnv.SetField (Handle, id_time, value);
				}
			}

			static IntPtr id_reserved;
			static IntPtr id_time;
			internal static new IntPtr java_class_handle;
			internal static new IntPtr class_ref {
				get {
					return JNIEnv.FindClass ("com/allavia/SDK/aofcameralib/WifiComPacket$cAppTime", ref java_class_handle);
				}
			}

			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			protected override global::System.Type ThresholdType {
				get { return typeof (CAppTime); }
			}

			protected CAppTime (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

			/// <summary>
			/// The cached delegate registered for jni_set_reserved, created once by the handler
			/// below.
			/// </summary>
			static Delegate cb_jni_set_reserved_arrayB;
#pragma warning disable 0169
			static Delegate GetJni_set_reserved_arrayBHandler ()
			{
				if (cb_jni_set_reserved_arrayB == null)
					cb_jni_set_reserved_arrayB = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_Jni_set_reserved_arrayB);
				return cb_jni_set_reserved_arrayB;
			}

			static void n_Jni_set_reserved_arrayB (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
			{
				global::Com.Allavia.SDK.Aofcameralib.WifiComPacket.CAppTime __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.WifiComPacket.CAppTime> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				// The incoming Java array is read into a managed byte[] before the override runs.
				byte[] p0 = (byte[]) JNIEnv.GetArray (native_p0, JniHandleOwnership.DoNotTransfer, typeof (byte));
				__this.Jni_set_reserved (p0);
				// Copies the override's changes back into the Java array so the Java caller sees
				// them; a null array has nothing to copy.
				if (p0 != null)
					JNIEnv.CopyArray (p0, native_p0);
			}
#pragma warning restore 0169

			static IntPtr id_jni_set_reserved_arrayB;
			// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cAppTime']/method[@name='jni_set_reserved' and count(parameter)=1 and parameter[1][@type='byte[]']]"
			[Register ("jni_set_reserved", "([B)V", "GetJni_set_reserved_arrayBHandler")]
			public unsafe virtual void Jni_set_reserved (byte[] p0)
			{
				if (id_jni_set_reserved_arrayB == IntPtr.Zero)
					id_jni_set_reserved_arrayB = JNIEnv.GetMethodID (class_ref, "jni_set_reserved", "([B)V");
				// Creates a Java array holding the bytes of p0 for the duration of the call.
				IntPtr native_p0 = JNIEnv.NewArray (p0);
				try {

					if (GetType () == ThresholdType)
						JNIEnv.CallVoidMethod (Handle, id_jni_set_reserved_arrayB, new JValue (native_p0));
					else
						JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "jni_set_reserved", "([B)V"), new JValue (native_p0));
				} finally {
					// Only a non-null p0 gets the Java array's contents copied back and its local
					// reference freed. For example, if the Java method writes 5 into element 0,
					// p0[0] is 5 when this method returns.
					if (p0 != null) {
						JNIEnv.CopyArray (native_p0, p0);
						JNIEnv.DeleteLocalRef (native_p0);
					}
				}
			}

		}
	}
}
