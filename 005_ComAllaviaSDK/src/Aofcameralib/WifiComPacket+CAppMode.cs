/*
 * Mirrors a Java nested class as a managed type. It republishes that class's integer mode
 * constants and lets managed code either wrap an existing Java instance or create a new one
 * through JNI. Each mode value is a distinct single bit, from 1 (bit 0) up to 2048 (bit 11), so no
 * two of them overlap if combined. The class handle is looked up once and cached in a static slot,
 * which both the threshold properties and the public constructor read. Creating a new instance
 * needs a live enclosing WifiComPacket, because the Java constructor's only parameter is that
 * outer object.
 */
using System;
using Android.Runtime;

namespace Com.Allavia.SDK.Aofcameralib {
	public partial class WifiComPacket {
		// Metadata.xml XPath class reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cAppMode']"
		[global::Android.Runtime.Register ("com/allavia/SDK/aofcameralib/WifiComPacket$cAppMode", DoNotGenerateAcw=true)]
		public partial class CAppMode : global::Java.Lang.Object {
			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cAppMode']/field[@name='OP_MODE_IDLE']"
			[Register ("OP_MODE_IDLE")]
			public const int OpModeIdle = (int) 1;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cAppMode']/field[@name='OP_MODE_INIT']"
			[Register ("OP_MODE_INIT")]
			public const int OpModeInit = (int) 2;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cAppMode']/field[@name='OP_MODE_LIVE_CAPTURE']"
			[Register ("OP_MODE_LIVE_CAPTURE")]
			public const int OpModeLiveCapture = (int) 8;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cAppMode']/field[@name='OP_MODE_LIVE_RECORD']"
			[Register ("OP_MODE_LIVE_RECORD")]
			public const int OpModeLiveRecord = (int) 16;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cAppMode']/field[@name='OP_MODE_PB_DSC']"
			[Register ("OP_MODE_PB_DSC")]
			public const int OpModePbDsc = (int) 256;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cAppMode']/field[@name='OP_MODE_PB_MOBILE']"
			[Register ("OP_MODE_PB_MOBILE")]
			public const int OpModePbMobile = (int) 512;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cAppMode']/field[@name='OP_MODE_TERMINATE']"
			[Register ("OP_MODE_TERMINATE")]
			public const int OpModeTerminate = (int) 2048;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cAppMode']/field[@name='OP_MODE_DOWNLOAD']"
			[Register ("OP_MODE_DOWNLOAD")]
			public const int OpModeDownload = (int) 1024;

			/// <summary>
			/// Holds the JNI class reference once FindClass has resolved it, and stays zero until
			/// class_ref is first read.
			/// </summary>
			internal static new IntPtr java_class_handle;
			/// <summary>
			/// Resolves the Java class by its JNI name on first use and returns the cached handle
			/// after that, so every lookup in this type shares one class reference.
			/// </summary>
			internal static new IntPtr class_ref {
				get {
					return JNIEnv.FindClass ("com/allavia/SDK/aofcameralib/WifiComPacket$cAppMode", ref java_class_handle);
				}
			}

			/// <summary>
			/// Tells the base object which Java class owns the members bound here; together with
			/// ThresholdType it decides whether calls are dispatched virtually or sent straight to
			/// this class's own implementation.
			/// </summary>
			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			protected override global::System.Type ThresholdType {
				get { return typeof (CAppMode); }
			}

			/// <summary>
			/// The runtime uses this to wrap a Java instance that already exists; the ownership
			/// flag says whether this object takes over the JNI reference it receives.
			/// </summary>
			protected CAppMode (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

			/// <summary>
			/// Caches the Java constructor's method ID after the first construction of an exact
			/// CAppMode.
			/// </summary>
			static IntPtr id_ctor_Lcom_allavia_SDK_aofcameralib_WifiComPacket_;
			// Metadata.xml XPath constructor reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cAppMode']/constructor[@name='WifiComPacket.cAppMode' and count(parameter)=1 and parameter[1][@type='com.allavia.SDK.aofcameralib.WifiComPacket']]"
			[Register (".ctor", "(Lcom/allavia/SDK/aofcameralib/WifiComPacket;)V", "")]
			public unsafe CAppMode (global::Com.Allavia.SDK.Aofcameralib.WifiComPacket __self) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
			{
				// A handle is already present when the Java side created the object first and this
				// managed peer is only being attached, so a second Java instance must not be
				// created.
				if (Handle != IntPtr.Zero)
					return;

				try {
					// A managed subclass needs its own Java counterpart, so the signature is built
					// from the JNI name of the subclass's declaring type instead of using the
					// cached ID.
					if (GetType () != typeof (CAppMode)) {
						SetHandle (
								JNIEnv.StartCreateInstance (GetType (), "(L" + JNIEnv.GetJniName (GetType ().DeclaringType) + ";)V", new JValue (__self)),
								JniHandleOwnership.TransferLocalRef);
						// The handle is attached to this object between the two creation calls,
						// and the finishing call runs the constructor on that handle with the same
						// argument and signature.
						JNIEnv.FinishCreateInstance (Handle, "(L" + JNIEnv.GetJniName (GetType ().DeclaringType) + ";)V", new JValue (__self));
						return;
					}

					// The method ID is looked up only once, and later constructions reuse it.
					if (id_ctor_Lcom_allavia_SDK_aofcameralib_WifiComPacket_ == IntPtr.Zero)
						id_ctor_Lcom_allavia_SDK_aofcameralib_WifiComPacket_ = JNIEnv.GetMethodID (class_ref, "<init>", "(Lcom/allavia/SDK/aofcameralib/WifiComPacket;)V");
					SetHandle (
							JNIEnv.StartCreateInstance (class_ref, id_ctor_Lcom_allavia_SDK_aofcameralib_WifiComPacket_, new JValue (__self)),
							JniHandleOwnership.TransferLocalRef);
					JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor_Lcom_allavia_SDK_aofcameralib_WifiComPacket_, new JValue (__self));
				} finally {
				}
			}

		}
	}
}
