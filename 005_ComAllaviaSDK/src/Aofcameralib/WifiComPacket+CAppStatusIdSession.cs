/*
 * Publishes five session constants, SessionIdle = 0 through SessionPause = 4, for a Java nested
 * class, and lets managed code wrap or create instances of it. Unlike the mode values, these are
 * consecutive integers, so they serve as distinct codes but not as separable bits. Creating an
 * instance needs the enclosing WifiComPacket, which is the Java constructor's only argument.
 */
using System;
using Android.Runtime;

namespace Com.Allavia.SDK.Aofcameralib {
	public partial class WifiComPacket {
		// Metadata.xml XPath class reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cAppStatusIdSession']"
		[global::Android.Runtime.Register ("com/allavia/SDK/aofcameralib/WifiComPacket$cAppStatusIdSession", DoNotGenerateAcw=true)]
		public partial class CAppStatusIdSession : global::Java.Lang.Object {
			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cAppStatusIdSession']/field[@name='SESSION_IDLE']"
			[Register ("SESSION_IDLE")]
			public const int SessionIdle = (int) 0;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cAppStatusIdSession']/field[@name='SESSION_START']"
			[Register ("SESSION_START")]
			public const int SessionStart = (int) 1;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cAppStatusIdSession']/field[@name='SESSION_STOP']"
			[Register ("SESSION_STOP")]
			public const int SessionStop = (int) 2;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cAppStatusIdSession']/field[@name='SESSION_KEEP']"
			[Register ("SESSION_KEEP")]
			public const int SessionKeep = (int) 3;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cAppStatusIdSession']/field[@name='SESSION_PAUSE']"
			[Register ("SESSION_PAUSE")]
			public const int SessionPause = (int) 4;

			/// <summary>
			/// A static cache for this nested class's Java class reference, filled by the first
			/// read of class_ref.
			/// </summary>
			internal static new IntPtr java_class_handle;
			internal static new IntPtr class_ref {
				get {
					return JNIEnv.FindClass ("com/allavia/SDK/aofcameralib/WifiComPacket$cAppStatusIdSession", ref java_class_handle);
				}
			}

			/// <summary>
			/// ThresholdClass and ThresholdType together let the base object decide whether a
			/// subclass instance needs nonvirtual dispatch to this Java class.
			/// </summary>
			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			protected override global::System.Type ThresholdType {
				get { return typeof (CAppStatusIdSession); }
			}

			protected CAppStatusIdSession (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

			static IntPtr id_ctor_Lcom_allavia_SDK_aofcameralib_WifiComPacket_;
			// Metadata.xml XPath constructor reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cAppStatusIdSession']/constructor[@name='WifiComPacket.cAppStatusIdSession' and count(parameter)=1 and parameter[1][@type='com.allavia.SDK.aofcameralib.WifiComPacket']]"
			[Register (".ctor", "(Lcom/allavia/SDK/aofcameralib/WifiComPacket;)V", "")]
			public unsafe CAppStatusIdSession (global::Com.Allavia.SDK.Aofcameralib.WifiComPacket __self) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
			{
				// The handle is nonzero when the runtime is attaching this object to a Java
				// instance that already exists; constructing again would leave two Java objects
				// behind one managed peer.
				if (Handle != IntPtr.Zero)
					return;

				try {
					// For a subclass, the JNI constructor signature is put together as "(L" +
					// declaring type's JNI name + ";)V", and the instance is created from the
					// subclass type.
					if (GetType () != typeof (CAppStatusIdSession)) {
						SetHandle (
								JNIEnv.StartCreateInstance (GetType (), "(L" + JNIEnv.GetJniName (GetType ().DeclaringType) + ";)V", new JValue (__self)),
								JniHandleOwnership.TransferLocalRef);
						JNIEnv.FinishCreateInstance (Handle, "(L" + JNIEnv.GetJniName (GetType ().DeclaringType) + ";)V", new JValue (__self));
						return;
					}

					// Exact instances share one constructor ID, looked up on first use.
					if (id_ctor_Lcom_allavia_SDK_aofcameralib_WifiComPacket_ == IntPtr.Zero)
						id_ctor_Lcom_allavia_SDK_aofcameralib_WifiComPacket_ = JNIEnv.GetMethodID (class_ref, "<init>", "(Lcom/allavia/SDK/aofcameralib/WifiComPacket;)V");
					SetHandle (
							JNIEnv.StartCreateInstance (class_ref, id_ctor_Lcom_allavia_SDK_aofcameralib_WifiComPacket_, new JValue (__self)),
							JniHandleOwnership.TransferLocalRef);
					// Runs the Java constructor on the handle that SetHandle has already attached,
					// passing the same outer-object argument.
					JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor_Lcom_allavia_SDK_aofcameralib_WifiComPacket_, new JValue (__self));
				} finally {
				}
			}
		}
	}
}
