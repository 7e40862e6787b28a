/*
 * Exposes two int fields of a Java object, msg and para, as read-write properties. No managed copy
 * is kept, so each get reads the Java field and each set writes it straight away. Field IDs are
 * resolved lazily against the cached class reference.
 */
using System;
using Android.Runtime;

namespace Com.Allavia.SDK.Aofcameralib {
	public partial class WifiComPacket {
		// Metadata.xml XPath class reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cAppNotify']"
		[global::Android.Runtime.Register ("com/allavia/SDK/aofcameralib/WifiComPacket$cAppNotify", DoNotGenerateAcw=true)]
		public partial class CAppNotify : global::Java.Lang.Object {

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cAppNotify']/field[@name='msg']"
			[Register ("msg")]
			public int Msg {
				get {
					// The field ID is looked up on the first get or set and reused afterwards; "I"
					// is the JNI type code for a Java int.
					if (id_msg == IntPtr.Zero)
						id_msg = JNIEnv.GetFieldID (class_ref, "msg", "I");
					return JNIEnv.GetIntField (Handle, id_msg);
				}
				set  {
					if (id_msg == IntPtr.Zero)
						id_msg = JNIEnv.GetFieldID (class_ref, "msg", "I");
					// Writes directly into the Java object, so any Java code holding the same
					// object sees the new value at once.
					JNIEnv.SetField (Handle, id_msg, value);
				}
			}

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cAppNotify']/field[@name='para']"
			[Register ("para")]
			public int Para {
				get {
					if (id_para == IntPtr.Zero)
						id_para = JNIEnv.GetFieldID (class_ref, "para", "I");
					return JNIEnv.GetIntField (Handle, id_para);
				}
				set  {
					if (id_para == IntPtr.Zero)
						id_para = JNIEnv.GetFieldID (class_ref, "para", "I");
					JNIEnv.SetField (Handle, id_para, value);
				}
			}

			/// <summary>
			/// These slots are static, so each field ID is resolved once and then shared by every
			/// CAppNotify.
			/// </summary>
			static IntPtr id_msg;
			static IntPtr id_para;
			internal static new IntPtr java_class_handle;
			internal static new IntPtr class_ref {
				get {
					return JNIEnv.FindClass ("com/allavia/SDK/aofcameralib/WifiComPacket$cAppNotify", ref java_class_handle);
				}
			}

			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			protected override global::System.Type ThresholdType {
				get { return typeof (CAppNotify); }
			}

			/// <summary>
			/// The runtime uses this to wrap a Java object it hands over, taking or leaving the
			/// reference as the ownership flag says.
			/// </summary>
			protected CAppNotify (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
		}
	}
}
