/*
 * Declares the managed side of a Java callback interface, so Java code can report camera events to
 * managed code: discovery, Wi-Fi parameter changes, status changes, system messages and command
 * responses. On each method, the Register attribute gives the Java method name, its JNI signature
 * and a static handler getter on the invoker type. The runtime uses that getter to route a Java
 * call into the managed implementation. Implementers must also be IJavaObject so the runtime can
 * pass them to Java.
 */
using System;
using Android;
using Android.Runtime;

namespace Com.Allavia.SDK.Aofcameralib {
	/// <summary>
	/// The empty signature binds this interface to the Java type path, and the third argument names
	/// the invoker class that wraps a Java instance as this interface.
	/// </summary>
	[Android.Runtime.Register("com/allavia/SDK/aofcameralib/AllaviaCameraInterface", "", "Com.Allavia.SDK.Aofcameralib.IAllaviaCameraInterfaceInvoker")]
	public interface IAllaviaCameraInterface : IJavaObject, IDisposable {
		/// <summary>
		/// The JNI signature must match the Java method, and the handler getter must exist on the
		/// invoker in the MeldeTia assembly.
		/// </summary>
		[Android.Runtime.Register("onCameraDiscovered", "(Lcom/allavia/SDK/aofcameralib/AllaviaCameraDevice;)V", "GetOnCameraDiscovered_Lcom_allavia_SDK_aofcameralib_AllaviaCameraDevice_Handler:Com.Allavia.SDK.Aofcameralib.IAllaviaCameraInterfaceInvoker, MeldeTia")]
		void OnCameraDiscovered(global::Com.Allavia.SDK.Aofcameralib.AllaviaCameraDevice p0);
		
		/// <summary>
		/// The signature takes a Wi-Fi info object and an int and returns void.
		/// </summary>
		[Android.Runtime.Register("onCameraParamChange", "(Lcom/allavia/SDK/aofcameralib/AllaviaWiFiInfo;I)V", "GetOnCameraParamChange_Lcom_allavia_SDK_aofcameralib_AllaviaWiFiInfo_IHandler:Com.Allavia.SDK.Aofcameralib.IAllaviaCameraInterfaceInvoker, MeldeTia")]
		void OnCameraParamChange(global::Com.Allavia.SDK.Aofcameralib.AllaviaWiFiInfo p0, int p1);
		
		[Android.Runtime.Register("onCameraStatusChange", "(Lcom/allavia/SDK/aofcameralib/AllaviaDSCStatus;I)V", "GetOnCameraStatusChange_Lcom_allavia_SDK_aofcameralib_AllaviaDSCStatus_IHandler:Com.Allavia.SDK.Aofcameralib.IAllaviaCameraInterfaceInvoker, MeldeTia")]
		void OnCameraStatusChange(global::Com.Allavia.SDK.Aofcameralib.AllaviaDSCStatus p0, int p1);
		
		[Android.Runtime.Register("onCameraSystemMessage", "(I)V", "GetOnCameraSystemMessage_IHandler:Com.Allavia.SDK.Aofcameralib.IAllaviaCameraInterfaceInvoker, MeldeTia")]
		void OnCameraSystemMessage(int p0);
		
		/// <summary>
		/// The signature takes two ints and then any Java object, so p2 arrives as
		/// Java.Lang.Object.
		/// </summary>
		[Android.Runtime.Register("onResponseFromCamera", "(IILjava/lang/Object;)V", "GetOnResponseFromCamera_IILjava_lang_Object_Handler:Com.Allavia.SDK.Aofcameralib.IAllaviaCameraInterfaceInvoker, MeldeTia")]
		void OnResponseFromCamera(int p0, int p1, global::Java.Lang.Object p2);
	}
}
