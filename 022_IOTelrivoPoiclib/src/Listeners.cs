/*
 * Declares the Java library's two listener contracts as .NET interfaces. Register attributes tie
 * each method to its Java name, its JNI signature and the static getter that supplies the delegate
 * Java calls through. Both interfaces extend IJavaObject and IDisposable, so implementers must be
 * Java peers, such as the Implementor classes that raise events.
 */
using System;
using Java.Interop;
using Java.Lang;

namespace IO.Telrivo.Poiclib {
	/// <summary>
	/// The third argument names the type the runtime uses to wrap a Java object of this interface
	/// when it crosses into .NET. Signatures use JNI descriptors:
	/// (Lio/telrivo/poiclib/TelrivoButton;ZIZZ)V reads as TelrivoButton, boolean, int, boolean,
	/// boolean, returning void, which lines up with p0 to p4 in C#.
	/// </summary>
	[global::Android.Runtime.Register ("io/telrivo/poiclib/TelrivoButtonListener", "", "IO.Telrivo.Poiclib.ITelrivoButtonListenerInvoker")]
	public interface ITelrivoButtonListener : global::Android.Runtime.IJavaObject, IDisposable {
		/// <summary>
		/// A change to a parameter's type or order has to change the signature string with it, or
		/// the Java method will no longer be matched.
		/// </summary>
		[global::Android.Runtime.Register ("onBootCounterUpdated", "(Lio/telrivo/poiclib/TelrivoButton;II)V", "GetOnBootCounterUpdated_Lio_telrivo_poiclib_TelrivoButton_IIHandler:IO.Telrivo.Poiclib.ITelrivoButtonListenerInvoker, PbfLibBinding")]
		void OnBootCounterUpdated (global::IO.Telrivo.Poiclib.TelrivoButton p0, int p1, int p2);
		[global::Android.Runtime.Register ("onButtonClickOrHold", "(Lio/telrivo/poiclib/TelrivoButton;ZIZZ)V", "GetOnButtonClickOrHold_Lio_telrivo_poiclib_TelrivoButton_ZIZZHandler:IO.Telrivo.Poiclib.ITelrivoButtonListenerInvoker, PbfLibBinding")]
		void OnButtonClickOrHold (global::IO.Telrivo.Poiclib.TelrivoButton p0, bool p1, int p2, bool p3, bool p4);
		[global::Android.Runtime.Register ("onButtonSingleOrDoubleClick", "(Lio/telrivo/poiclib/TelrivoButton;ZIZZ)V", "GetOnButtonSingleOrDoubleClick_Lio_telrivo_poiclib_TelrivoButton_ZIZZHandler:IO.Telrivo.Poiclib.ITelrivoButtonListenerInvoker, PbfLibBinding")]
		void OnButtonSingleOrDoubleClick (global::IO.Telrivo.Poiclib.TelrivoButton p0, bool p1, int p2, bool p3, bool p4);
		/// <summary>
		/// The only button callback with three trailing booleans: ZIZZZ after the button maps to p1
		/// to p5.
		/// </summary>
		[global::Android.Runtime.Register ("onButtonSingleOrDoubleClickOrHold", "(Lio/telrivo/poiclib/TelrivoButton;ZIZZZ)V", "GetOnButtonSingleOrDoubleClickOrHold_Lio_telrivo_poiclib_TelrivoButton_ZIZZZHandler:IO.Telrivo.Poiclib.ITelrivoButtonListenerInvoker, PbfLibBinding")]
		void OnButtonSingleOrDoubleClickOrHold (global::IO.Telrivo.Poiclib.TelrivoButton p0, bool p1, int p2, bool p3, bool p4, bool p5);
		[global::Android.Runtime.Register ("onButtonUpOrDown", "(Lio/telrivo/poiclib/TelrivoButton;ZIZZ)V", "GetOnButtonUpOrDown_Lio_telrivo_poiclib_TelrivoButton_ZIZZHandler:IO.Telrivo.Poiclib.ITelrivoButtonListenerInvoker, PbfLibBinding")]
		void OnButtonUpOrDown (global::IO.Telrivo.Poiclib.TelrivoButton p0, bool p1, int p2, bool p3, bool p4);
		[global::Android.Runtime.Register ("onConnect", "(Lio/telrivo/poiclib/TelrivoButton;)V", "GetOnConnect_Lio_telrivo_poiclib_TelrivoButton_Handler:IO.Telrivo.Poiclib.ITelrivoButtonListenerInvoker, PbfLibBinding")]
		void OnConnect (global::IO.Telrivo.Poiclib.TelrivoButton p0);
		[global::Android.Runtime.Register ("onConnectionFailed", "(Lio/telrivo/poiclib/TelrivoButton;I)V", "GetOnConnectionFailed_Lio_telrivo_poiclib_TelrivoButton_IHandler:IO.Telrivo.Poiclib.ITelrivoButtonListenerInvoker, PbfLibBinding")]
		void OnConnectionFailed (global::IO.Telrivo.Poiclib.TelrivoButton p0, int p1);
		/// <summary>
		/// IZ after the button is an int then a boolean, matching p1 and p2.
		/// </summary>
		[global::Android.Runtime.Register ("onDisconnect", "(Lio/telrivo/poiclib/TelrivoButton;IZ)V", "GetOnDisconnect_Lio_telrivo_poiclib_TelrivoButton_IZHandler:IO.Telrivo.Poiclib.ITelrivoButtonListenerInvoker, PbfLibBinding")]
		void OnDisconnect (global::IO.Telrivo.Poiclib.TelrivoButton p0, int p1, bool p2);
		[global::Android.Runtime.Register ("onGotRevision", "(Lio/telrivo/poiclib/TelrivoButton;I)V", "GetOnGotRevision_Lio_telrivo_poiclib_TelrivoButton_IHandler:IO.Telrivo.Poiclib.ITelrivoButtonListenerInvoker, PbfLibBinding")]
		void OnGotRevision (global::IO.Telrivo.Poiclib.TelrivoButton p0, int p1);
		[global::Android.Runtime.Register ("onReadRemoteRssi", "(Lio/telrivo/poiclib/TelrivoButton;II)V", "GetOnReadRemoteRssi_Lio_telrivo_poiclib_TelrivoButton_IIHandler:IO.Telrivo.Poiclib.ITelrivoButtonListenerInvoker, PbfLibBinding")]
		void OnReadRemoteRssi (global::IO.Telrivo.Poiclib.TelrivoButton p0, int p1, int p2);
		[global::Android.Runtime.Register ("onReady", "(Lio/telrivo/poiclib/TelrivoButton;)V", "GetOnReady_Lio_telrivo_poiclib_TelrivoButton_Handler:IO.Telrivo.Poiclib.ITelrivoButtonListenerInvoker, PbfLibBinding")]
		void OnReady (global::IO.Telrivo.Poiclib.TelrivoButton p0);
	}

	/// <summary>
	/// The handler strings name static getters on ITelrivoManagerListenerInvoker in the
	/// PbfLibBinding assembly. Renaming a getter or the assembly breaks dispatch from Java.
	/// </summary>
	[global::Android.Runtime.Register ("io/telrivo/poiclib/TelrivoManagerListener", "", "IO.Telrivo.Poiclib.ITelrivoManagerListenerInvoker")]
	public interface ITelrivoManagerListener : global::Android.Runtime.IJavaObject, IDisposable {

		/// <summary>
		/// ()V means no arguments and no result; the invoker's GetMethodID call uses the same
		/// string.
		/// </summary>
		[global::Android.Runtime.Register ("onBdAddrRangeSyncFailed", "()V", "GetOnBdAddrRangeSyncFailedHandler:IO.Telrivo.Poiclib.ITelrivoManagerListenerInvoker, PbfLibBinding")]
		void OnBdAddrRangeSyncFailed ();

		[global::Android.Runtime.Register ("onBluetoothStateChange", "(I)V", "GetOnBluetoothStateChange_IHandler:IO.Telrivo.Poiclib.ITelrivoManagerListenerInvoker, PbfLibBinding")]
		void OnBluetoothStateChange (int p0);

		/// <summary>
		/// The one object parameter in this interface; the jstring is turned into a .NET string by
		/// JNIEnv.GetString on its way in.
		/// </summary>
		[global::Android.Runtime.Register ("onDiscover", "(Ljava/lang/String;IZI)V", "GetOnDiscover_Ljava_lang_String_IZIHandler:IO.Telrivo.Poiclib.ITelrivoManagerListenerInvoker, PbfLibBinding")]
		void OnDiscover (string p0, int p1, bool p2, int p3);

		/// <summary>
		/// ()Z returns a Java boolean, so each implementer decides what the Java caller receives;
		/// the event-based implementor returns false when nobody listens.
		/// </summary>
		[global::Android.Runtime.Register ("onStartScanFailed", "()Z", "GetOnStartScanFailedHandler:IO.Telrivo.Poiclib.ITelrivoManagerListenerInvoker, PbfLibBinding")]
		bool OnStartScanFailed ();
	}
}
