/*
 * Exposes the disconnect reason codes of a Java class as integer constants for managed code. The
 * values run from 0 for NoError to 12 for Unknown but skip 3, 5 and 9, so a code outside the
 * listed values matches none of these names. The class is sealed and its only constructor is
 * internal, so managed callers do not create instances. That constructor exists so the runtime can
 * wrap an existing Java object.
 */
using System;
using Android.Runtime;

namespace IO.Telrivo.Poiclib {

	// Metadata.xml XPath class reference: path="/api/package[@name='io.telrivo.poiclib']/class[@name='TelrivoDisconnectError']"
	[global::Android.Runtime.Register ("io/telrivo/poiclib/TelrivoDisconnectError", DoNotGenerateAcw=true)]
	public sealed partial class TelrivoDisconnectError : global::Java.Lang.Object {


		// Metadata.xml XPath field reference: path="/api/package[@name='io.telrivo.poiclib']/class[@name='TelrivoDisconnectError']/field[@name='BACKEND_UNREACHABLE']"
		[Register ("BACKEND_UNREACHABLE")]
		public const int BackendUnreachable = (int) 4;

		// Metadata.xml XPath field reference: path="/api/package[@name='io.telrivo.poiclib']/class[@name='TelrivoDisconnectError']/field[@name='BUTTON_IS_PRIVATE']"
		[Register ("BUTTON_IS_PRIVATE")]
		public const int ButtonIsPrivate = (int) 7;

		// Metadata.xml XPath field reference: path="/api/package[@name='io.telrivo.poiclib']/class[@name='TelrivoDisconnectError']/field[@name='CONNECTION_FAILED']"
		[Register ("CONNECTION_FAILED")]
		public const int ConnectionFailed = (int) 1;

		// Metadata.xml XPath field reference: path="/api/package[@name='io.telrivo.poiclib']/class[@name='TelrivoDisconnectError']/field[@name='CRYPTOGRAPHIC_FAILURE']"
		[Register ("CRYPTOGRAPHIC_FAILURE")]
		public const int CryptographicFailure = (int) 8;

		// Metadata.xml XPath field reference: path="/api/package[@name='io.telrivo.poiclib']/class[@name='TelrivoDisconnectError']/field[@name='INVALID_BUTTON']"
		[Register ("INVALID_BUTTON")]
		public const int InvalidButton = (int) 11;

		// Metadata.xml XPath field reference: path="/api/package[@name='io.telrivo.poiclib']/class[@name='TelrivoDisconnectError']/field[@name='INVALID_CREDENTIALS']"
		[Register ("INVALID_CREDENTIALS")]
		public const int InvalidCredentials = (int) 6;

		// Metadata.xml XPath field reference: path="/api/package[@name='io.telrivo.poiclib']/class[@name='TelrivoDisconnectError']/field[@name='NO_ERROR']"
		[Register ("NO_ERROR")]
		public const int NoError = (int) 0;

		// Metadata.xml XPath field reference: path="/api/package[@name='io.telrivo.poiclib']/class[@name='TelrivoDisconnectError']/field[@name='REBONDING']"
		[Register ("REBONDING")]
		public const int Rebonding = (int) 10;

		// Metadata.xml XPath field reference: path="/api/package[@name='io.telrivo.poiclib']/class[@name='TelrivoDisconnectError']/field[@name='UNKNOWN']"
		[Register ("UNKNOWN")]
		public const int Unknown = (int) 12;

		// Metadata.xml XPath field reference: path="/api/package[@name='io.telrivo.poiclib']/class[@name='TelrivoDisconnectError']/field[@name='UNKNOWN_DATA_RECEIVED']"
		[Register ("UNKNOWN_DATA_RECEIVED")]
		public const int UnknownDataReceived = (int) 2;
		/// <summary>
		/// Cached class handle. JNIEnv.FindClass fills it on the first class_ref read and hands
		/// back the same value afterwards.
		/// </summary>
		static IntPtr java_class_handle;

		internal static IntPtr class_ref {
			get {
				return JNIEnv.FindClass ("io/telrivo/poiclib/TelrivoDisconnectError", ref java_class_handle);
			}
		}

		/// <summary>
		/// ThresholdClass and ThresholdType tell the Java.Lang.Object base which Java class and
		/// which managed type this wrapper stands for.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return typeof (TelrivoDisconnectError); }
		}

		/// <summary>
		/// Adopts an existing Java reference. The ownership flag decides whether the wrapper takes
		/// over a local reference or leaves it to the caller.
		/// </summary>
		internal TelrivoDisconnectError (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
	}
}
