/*
 * Exposes a Java camera-manager thread class to managed code. Static properties read and write the
 * Java class's public static fields through JNI, the constructors create the matching Java object,
 * and the virtual members either call into Java or let Java call back into managed overrides.
 * Every member resolves the Java class through class_ref and caches its JNI field or method ID in
 * a static IntPtr on first use, so later calls skip the lookup. Object and string values cross the
 * boundary as local references: getters hand them to a wrapper with TransferLocalRef, and setters
 * release them with DeleteLocalRef once Java holds the value.
 */
using System;
using Android.Runtime;

namespace Com.Allavia.SDK.Aofcameralib {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCamManager']"
	[global::Android.Runtime.Register ("com/allavia/SDK/aofcameralib/AllaviaCamManager", DoNotGenerateAcw=true)]
	public partial class AllaviaCamManager : global::Java.Lang.Thread {
		/// <summary>
		/// Field ID for the Java static AllaviaCams, resolved on the first get or set and reused
		/// afterwards; IntPtr.Zero means it has not been looked up yet.
		/// </summary>
		static IntPtr AllaviaCams_jfieldId;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCamManager']/field[@name='AllaviaCams']"
		[Register ("AllaviaCams")]
		public static global::Com.Allavia.SDK.Aofcameralib.AllaviaCamera AllaviaCams {
			get {
				if (AllaviaCams_jfieldId == IntPtr.Zero)
					AllaviaCams_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "AllaviaCams", "Lcom/allavia/SDK/aofcameralib/AllaviaCamera;");
				// The JNI call returns a local reference, and TransferLocalRef makes the returned
				// wrapper own it, so the getter itself never deletes it.
				IntPtr __ret = JNIEnv.GetStaticObjectField (class_ref, AllaviaCams_jfieldId);
				return global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCamera> (__ret, JniHandleOwnership.TransferLocalRef);
			}
			set {
				if (AllaviaCams_jfieldId == IntPtr.Zero)
					AllaviaCams_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "AllaviaCams", "Lcom/allavia/SDK/aofcameralib/AllaviaCamera;");
				// ToLocalJniHandle creates a local reference only for this call; deleting it after
				// SetStaticField is fine because the Java static field now keeps its own
				// reference, and leaving it would let local references pile up on this thread.
				IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
				JNIEnv.SetStaticField (class_ref, AllaviaCams_jfieldId, native_value);
				JNIEnv.DeleteLocalRef (native_value);
			}
		}

		/// <summary>
		/// DeviceCount is a primitive Java int, so its accessors move plain values and have no
		/// references to manage.
		/// </summary>
		static IntPtr DeviceCount_jfieldId;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCamManager']/field[@name='DeviceCount']"
		[Register ("DeviceCount")]
		public static int DeviceCount {
			get {
				if (DeviceCount_jfieldId == IntPtr.Zero)
					DeviceCount_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "DeviceCount", "I");
				return JNIEnv.GetStaticIntField (class_ref, DeviceCount_jfieldId);
			}
			set {
				if (DeviceCount_jfieldId == IntPtr.Zero)
					DeviceCount_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "DeviceCount", "I");
				// Ints are passed by value, so unlike the object setters there is nothing to
				// delete afterwards.
				JNIEnv.SetStaticField (class_ref, DeviceCount_jfieldId, value);
			}
		}

		static IntPtr DeviceDataList_jfieldId;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCamManager']/field[@name='DeviceDataList']"
		[Register ("DeviceDataList")]
		public static global::System.Collections.IList DeviceDataList {
			get {
				if (DeviceDataList_jfieldId == IntPtr.Zero)
					DeviceDataList_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "DeviceDataList", "Ljava/util/ArrayList;");
				IntPtr __ret = JNIEnv.GetStaticObjectField (class_ref, DeviceDataList_jfieldId);
				// The Java ArrayList comes back wrapped in a JavaList seen through IList, so
				// changes made through the result act on the list the Java field points to at the
				// time of the read.
				return JavaList.FromJniHandle (__ret, JniHandleOwnership.TransferLocalRef);
			}
			set {
				if (DeviceDataList_jfieldId == IntPtr.Zero)
					DeviceDataList_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "DeviceDataList", "Ljava/util/ArrayList;");
				// JavaList.ToLocalJniHandle turns the managed IList into a Java list handle, which
				// is released once the field has been set.
				IntPtr native_value = JavaList.ToLocalJniHandle (value);
				JNIEnv.SetStaticField (class_ref, DeviceDataList_jfieldId, native_value);
				JNIEnv.DeleteLocalRef (native_value);
			}
		}

		static IntPtr DeviceList_jfieldId;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCamManager']/field[@name='DeviceList']"
		[Register ("DeviceList")]
		public static global::System.Collections.IList DeviceList {
			get {
				if (DeviceList_jfieldId == IntPtr.Zero)
					DeviceList_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "DeviceList", "Ljava/util/ArrayList;");
				IntPtr __ret = JNIEnv.GetStaticObjectField (class_ref, DeviceList_jfieldId);
				// Same wrapping as DeviceDataList: the result is a live view of the Java list, not
				// a separate managed copy.
				return JavaList.FromJniHandle (__ret, JniHandleOwnership.TransferLocalRef);
			}
			set {
				if (DeviceList_jfieldId == IntPtr.Zero)
					DeviceList_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "DeviceList", "Ljava/util/ArrayList;");
				IntPtr native_value = JavaList.ToLocalJniHandle (value);
				JNIEnv.SetStaticField (class_ref, DeviceList_jfieldId, native_value);
				JNIEnv.DeleteLocalRef (native_value);
			}
		}

		static IntPtr allaviaReply_jfieldId;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCamManager']/field[@name='allaviaReply']"
		[Register ("allaviaReply")]
		public static string AllaviaReply {
			get {
				if (allaviaReply_jfieldId == IntPtr.Zero)
					allaviaReply_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "allaviaReply", "Ljava/lang/String;");
				IntPtr __ret = JNIEnv.GetStaticObjectField (class_ref, allaviaReply_jfieldId);
				// GetString copies the Java string into a managed string, and TransferLocalRef
				// releases the local reference in the same step.
				return JNIEnv.GetString (__ret, JniHandleOwnership.TransferLocalRef);
			}
			set {
				if (allaviaReply_jfieldId == IntPtr.Zero)
					allaviaReply_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "allaviaReply", "Ljava/lang/String;");
				// NewString builds a Java string from the managed value; its local reference is
				// dropped once the static field holds the string.
				IntPtr native_value = JNIEnv.NewString (value);
				JNIEnv.SetStaticField (class_ref, allaviaReply_jfieldId, native_value);
				JNIEnv.DeleteLocalRef (native_value);
			}
		}

		static IntPtr broadcastAddr_jfieldId;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCamManager']/field[@name='broadcastAddr']"
		[Register ("broadcastAddr")]
		public static global::Java.Net.InetAddress BroadcastAddr {
			get {
				if (broadcastAddr_jfieldId == IntPtr.Zero)
					broadcastAddr_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "broadcastAddr", "Ljava/net/InetAddress;");
				IntPtr __ret = JNIEnv.GetStaticObjectField (class_ref, broadcastAddr_jfieldId);
				// The InetAddress wrapper takes ownership of the local reference returned for the
				// static field.
				return global::Java.Lang.Object.GetObject<global::Java.Net.InetAddress> (__ret, JniHandleOwnership.TransferLocalRef);
			}
			set {
				if (broadcastAddr_jfieldId == IntPtr.Zero)
					broadcastAddr_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "broadcastAddr", "Ljava/net/InetAddress;");
				IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
				JNIEnv.SetStaticField (class_ref, broadcastAddr_jfieldId, native_value);
				JNIEnv.DeleteLocalRef (native_value);
			}
		}

		static IntPtr broadcastIp_jfieldId;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCamManager']/field[@name='broadcastIp']"
		[Register ("broadcastIp")]
		public static int BroadcastIp {
			get {
				if (broadcastIp_jfieldId == IntPtr.Zero)
					broadcastIp_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "broadcastIp", "I");
				return JNIEnv.GetStaticIntField (class_ref, broadcastIp_jfieldId);
			}
			set {
				if (broadcastIp_jfieldId == IntPtr.Zero)
					broadcastIp_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "broadcastIp", "I");
				JNIEnv.SetStaticField (class_ref, broadcastIp_jfieldId, value);
			}
		}

		/// <summary>
		/// Holds the Java class reference that FindClass fills in through ref on its first call and
		/// returns from then on, so all members share one class lookup.
		/// </summary>
		internal static IntPtr java_class_handle;
		internal static IntPtr class_ref {
			get {
				return JNIEnv.FindClass ("com/allavia/SDK/aofcameralib/AllaviaCamManager", ref java_class_handle);
			}
		}

		/// <summary>
		/// ThresholdClass and ThresholdType mark AllaviaCamManager as the dispatch boundary:
		/// members compare the runtime type with ThresholdType to choose between a virtual and a
		/// nonvirtual Java call.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return typeof (AllaviaCamManager); }
		}

		/// <summary>
		/// Wraps a Java object that already exists; transfer tells the wrapper whether it takes
		/// over the given reference.
		/// </summary>
		protected AllaviaCamManager (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		static IntPtr id_ctor_Landroid_content_Context_Landroid_os_Handler_;
		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCamManager']/constructor[@name='AllaviaCamManager' and count(parameter)=2 and parameter[1][@type='android.content.Context'] and parameter[2][@type='android.os.Handler']]"
		[Register (".ctor", "(Landroid/content/Context;Landroid/os/Handler;)V", "")]
		public unsafe AllaviaCamManager (global::Android.Content.Context p0, global::Android.OS.Handler p1) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A nonzero Handle means a Java object is already bound to this instance, so a second
			// one must not be created.
			if (Handle != IntPtr.Zero)
				return;

			// For a managed subclass, the Java object is created from the subclass's own type so
			// that Java can route overridden methods back to managed code; the AllaviaCamManager
			// constructor ID would produce a plain base object instead.
			if (GetType () != typeof (AllaviaCamManager)) {
				SetHandle (
						global::Android.Runtime.JNIEnv.StartCreateInstance (GetType (), "(Landroid/content/Context;Landroid/os/Handler;)V", new JValue (p0), new JValue (p1)),
						JniHandleOwnership.TransferLocalRef);
				// FinishCreateInstance runs the Java constructor on the object allocated by
				// StartCreateInstance, passing the same two arguments again.
				global::Android.Runtime.JNIEnv.FinishCreateInstance (Handle, "(Landroid/content/Context;Landroid/os/Handler;)V", new JValue (p0), new JValue (p1));
				return;
			}

			// The constructor ID is cached like the field IDs and is used only when the instance
			// is exactly AllaviaCamManager.
			if (id_ctor_Landroid_content_Context_Landroid_os_Handler_ == IntPtr.Zero)
				id_ctor_Landroid_content_Context_Landroid_os_Handler_ = JNIEnv.GetMethodID (class_ref, "<init>", "(Landroid/content/Context;Landroid/os/Handler;)V");
			SetHandle (
					global::Android.Runtime.JNIEnv.StartCreateInstance (class_ref, id_ctor_Landroid_content_Context_Landroid_os_Handler_, new JValue (p0), new JValue (p1)),
					JniHandleOwnership.TransferLocalRef);
			JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor_Landroid_content_Context_Landroid_os_Handler_, new JValue (p0), new JValue (p1));
		}

		static IntPtr id_ctor_Landroid_content_Context_;
		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCamManager']/constructor[@name='AllaviaCamManager' and count(parameter)=1 and parameter[1][@type='android.content.Context']]"
		[Register (".ctor", "(Landroid/content/Context;)V", "")]
		public unsafe AllaviaCamManager (global::Android.Content.Context p0) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// Same creation sequence as the two-argument constructor, with the Context as the only
			// argument.
			if (Handle != IntPtr.Zero)
				return;

			if (GetType () != typeof (AllaviaCamManager)) {
				SetHandle (
						global::Android.Runtime.JNIEnv.StartCreateInstance (GetType (), "(Landroid/content/Context;)V", new JValue (p0)),
						JniHandleOwnership.TransferLocalRef);
				global::Android.Runtime.JNIEnv.FinishCreateInstance (Handle, "(Landroid/content/Context;)V", new JValue (p0));
				return;
			}

			if (id_ctor_Landroid_content_Context_ == IntPtr.Zero)
				id_ctor_Landroid_content_Context_ = JNIEnv.GetMethodID (class_ref, "<init>", "(Landroid/content/Context;)V");
			SetHandle (
					global::Android.Runtime.JNIEnv.StartCreateInstance (class_ref, id_ctor_Landroid_content_Context_, new JValue (p0)),
					JniHandleOwnership.TransferLocalRef);
			JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor_Landroid_content_Context_, new JValue (p0));
		}

		/// <summary>
		/// Delegate given to Java when a managed subclass overrides AppProtocolVersion; it is built
		/// once by the handler below and then reused.
		/// </summary>
		static Delegate cb_GetAppProtocolVersion;
#pragma warning disable 0169
		/// <summary>
		/// Named in the Register attribute on AppProtocolVersion, this factory wraps
		/// n_GetAppProtocolVersion with JNINativeWrapper so that managed exceptions are handled at
		/// the native boundary.
		/// </summary>
		static Delegate GetGetAppProtocolVersionHandler ()
		{
			if (cb_GetAppProtocolVersion == null)
				cb_GetAppProtocolVersion = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetAppProtocolVersion);
			return cb_GetAppProtocolVersion;
		}

		/// <summary>
		/// Java calls this entry point for GetAppProtocolVersion. It looks up the existing managed
		/// instance without taking ownership of the handle and returns the property, so any
		/// override supplies the result.
		/// </summary>
		static int n_GetAppProtocolVersion (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Allavia.SDK.Aofcameralib.AllaviaCamManager __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCamManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.AppProtocolVersion;
		}
#pragma warning restore 0169

		static IntPtr id_GetAppProtocolVersion;
		public virtual int AppProtocolVersion {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCamManager']/method[@name='GetAppProtocolVersion' and count(parameter)=0]"
			[Register ("GetAppProtocolVersion", "()I", "GetGetAppProtocolVersionHandler")]
			get {
				if (id_GetAppProtocolVersion == IntPtr.Zero)
					id_GetAppProtocolVersion = JNIEnv.GetMethodID (class_ref, "GetAppProtocolVersion", "()I");

				// An exact AllaviaCamManager calls the Java method virtually. A subclass instead
				// calls the Java base implementation nonvirtually, because a virtual call would be
				// routed back into the managed override and recurse. The nonvirtual method ID is
				// looked up on every call rather than cached.
				if (GetType () == ThresholdType)
					return JNIEnv.CallIntMethod (Handle, id_GetAppProtocolVersion);
				else
					return JNIEnv.CallNonvirtualIntMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "GetAppProtocolVersion", "()I"));
			}
		}

		static Delegate cb_getBroadcastAddress;
#pragma warning disable 0169
		static Delegate GetGetBroadcastAddressHandler ()
		{
			if (cb_getBroadcastAddress == null)
				cb_getBroadcastAddress = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetBroadcastAddress);
			return cb_getBroadcastAddress;
		}

		static IntPtr n_GetBroadcastAddress (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Allavia.SDK.Aofcameralib.AllaviaCamManager __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCamManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The returned InetAddress becomes a new local reference, which Java receives as the
			// return value and which is freed when the native call returns.
			return JNIEnv.ToLocalJniHandle (__this.BroadcastAddress);
		}
#pragma warning restore 0169

		static IntPtr id_getBroadcastAddress;
		/// <summary>
		/// Protected and virtual, so a managed subclass can override the broadcast address that
		/// Java obtains through getBroadcastAddress.
		/// </summary>
		protected virtual unsafe global::Java.Net.InetAddress BroadcastAddress {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCamManager']/method[@name='getBroadcastAddress' and count(parameter)=0]"
			[Register ("getBroadcastAddress", "()Ljava/net/InetAddress;", "GetGetBroadcastAddressHandler")]
			get {
				if (id_getBroadcastAddress == IntPtr.Zero)
					id_getBroadcastAddress = JNIEnv.GetMethodID (class_ref, "getBroadcastAddress", "()Ljava/net/InetAddress;");

				// CallObjectMethod returns a local reference, and TransferLocalRef lets the
				// InetAddress wrapper take it over.
				if (GetType () == ThresholdType)
					return global::Java.Lang.Object.GetObject<global::Java.Net.InetAddress> (JNIEnv.CallObjectMethod (Handle, id_getBroadcastAddress), JniHandleOwnership.TransferLocalRef);
				else
					return global::Java.Lang.Object.GetObject<global::Java.Net.InetAddress> (JNIEnv.CallNonvirtualObjectMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getBroadcastAddress", "()Ljava/net/InetAddress;")), JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Cached delegate for the GetDSCProtocolVersion callback, following the same pattern as
		/// cb_GetAppProtocolVersion.
		/// </summary>
		static Delegate cb_GetDSCProtocolVersion;
#pragma warning disable 0169
		/// <summary>
		/// Builds the wrapped delegate on first request, so repeated registrations reuse a single
		/// instance.
		/// </summary>
		static Delegate GetGetDSCProtocolVersionHandler ()
		{
			if (cb_GetDSCProtocolVersion == null)
				cb_GetDSCProtocolVersion = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetDSCProtocolVersion);
			return cb_GetDSCProtocolVersion;
		}

		/// <summary>
		/// Java calls this entry point for GetDSCProtocolVersion on a managed peer; it resolves the
		/// instance without taking ownership of the handle.
		/// </summary>
		static int n_GetDSCProtocolVersion (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Allavia.SDK.Aofcameralib.AllaviaCamManager __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCamManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Reads DSCProtocolVersion on the managed instance, so an override of that property
			// supplies the int that Java receives.
			return __this.DSCProtocolVersion;
		}
#pragma warning restore 0169
	}
}
