/*
 * Exposes camera parameter queries, handler registration and removal, connection-state checks and
 * a session restart from a Java camera object to managed code through JNI. Each managed method
 * looks up its Java method ID on first use and keeps it in a static field. It then calls the Java
 * method virtually, or nonvirtually against ThresholdClass when the instance is a managed
 * subclass. The static n_ functions carry calls the other way: when Java calls a method that a
 * managed subclass overrides, they wrap the raw JNI pointers and forward to the managed virtual
 * method. The Get...Handler functions build and cache the delegates for those n_ functions, and
 * each Register attribute names its Java method, JNI signature and handler.
 */
using System;
using Android.Runtime;

namespace Com.Allavia.SDK.Aofcameralib {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCamera']"
	public partial class AllaviaCamera : global::Java.Lang.Object {
		
		/// <summary>
		/// JNI method ID for the Java CameraGet_ParaInfo_MOVIESIZE. IntPtr.Zero means it has not
		/// been looked up yet; the first call resolves it against class_ref.
		/// </summary>
		static IntPtr id_CameraGet_ParaInfo_MOVIESIZE;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCamera']/method[@name='CameraGet_ParaInfo_MOVIESIZE' and count(parameter)=0]"
		[Register ("CameraGet_ParaInfo_MOVIESIZE", "()Lcom/allavia/SDK/aofcameralib/Allavia_ParaInfo;", "GetCameraGet_ParaInfo_MOVIESIZEHandler")]
		public virtual global::Com.Allavia.SDK.Aofcameralib.Allavia_ParaInfo? CameraGet_ParaInfo_MOVIESIZE ()
		{
			// The lookup runs only while the field is still zero, so later calls skip GetMethodID.
			// If two threads make the first call together, each stores an ID for the same class,
			// name and signature.
			if (id_CameraGet_ParaInfo_MOVIESIZE == IntPtr.Zero)
				id_CameraGet_ParaInfo_MOVIESIZE = JNIEnv.GetMethodID (class_ref, "CameraGet_ParaInfo_MOVIESIZE", "()Lcom/allavia/SDK/aofcameralib/Allavia_ParaInfo;");
			// When the runtime type is exactly the bound type, a normal virtual JNI call lets any
			// Java override run. For a managed subclass, the call goes nonvirtually to
			// ThresholdClass's implementation. A virtual call there would route back into the
			// managed override and recurse if that override calls base. This branch does not cache
			// its ID and looks it up on every call. TransferLocalRef hands the returned local
			// reference to the wrapper, and a null Java result gives null.
			if (GetType () == ThresholdType)
				return global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.Allavia_ParaInfo> (JNIEnv.CallObjectMethod  (Handle, id_CameraGet_ParaInfo_MOVIESIZE), JniHandleOwnership.TransferLocalRef);
			else
				return global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.Allavia_ParaInfo> (JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "CameraGet_ParaInfo_MOVIESIZE", "()Lcom/allavia/SDK/aofcameralib/Allavia_ParaInfo;")), JniHandleOwnership.TransferLocalRef);
		}

		/// <summary>
		/// Connector delegate for CameraGet_ParaInfo_MOVIE_NUGHT_VIEW. The static field keeps the
		/// delegate alive while native code may still call through the function pointer made from
		/// it.
		/// </summary>
		static Delegate? cb_CameraGet_ParaInfo_MOVIE_NUGHT_VIEW;
#pragma warning disable 0169
		/// <summary>
		/// This connector is reached only through the handler name in the Register attribute, not
		/// by any direct call, so warning 0169 is silenced around it. It builds the delegate once
		/// and returns the same instance after that. The Func shape of environment, this and
		/// returned handle matches a Java method with no arguments and an object result.
		/// </summary>
		static Delegate GetCameraGet_ParaInfo_MOVIE_NUGHT_VIEWHandler ()
		{
			// JNINativeWrapper.CreateDelegate wraps the n_ function so that a managed exception is
			// passed back to Java instead of crossing the native boundary unhandled.
			if (cb_CameraGet_ParaInfo_MOVIE_NUGHT_VIEW == null)
				cb_CameraGet_ParaInfo_MOVIE_NUGHT_VIEW = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_CameraGet_ParaInfo_MOVIE_NUGHT_VIEW);
			return cb_CameraGet_ParaInfo_MOVIE_NUGHT_VIEW;
		}

		/// <summary>
		/// Java calls this when it invokes the method on an object whose managed type overrides it.
		/// jnienv is the JNI environment and native__this is the Java receiver.
		/// </summary>
		static IntPtr n_CameraGet_ParaInfo_MOVIE_NUGHT_VIEW (IntPtr jnienv, IntPtr native__this)
		{
			// DoNotTransfer maps native__this to its managed object without taking ownership,
			// because the reference still belongs to the JNI caller.
			global::Com.Allavia.SDK.Aofcameralib.AllaviaCamera __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCamera> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// Calls the virtual managed method so a subclass override runs, then turns the result
			// into a new local reference for Java; a null result becomes a zero handle.
			return JNIEnv.ToLocalJniHandle ( __this.CameraGet_ParaInfo_MOVIE_NUGHT_VIEW ());
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached ID for CameraGet_ParaInfo_MOVIE_NUGHT_VIEW. It stays zero until the first call of
		/// the managed method below.
		/// </summary>
		static IntPtr id_CameraGet_ParaInfo_MOVIE_NUGHT_VIEW;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCamera']/method[@name='CameraGet_ParaInfo_MOVIE_NUGHT_VIEW' and count(parameter)=0]"
		[Register ("CameraGet_ParaInfo_MOVIE_NUGHT_VIEW", "()Lcom/allavia/SDK/aofcameralib/Allavia_ParaInfo;", "GetCameraGet_ParaInfo_MOVIE_NUGHT_VIEWHandler")]
		public virtual global::Com.Allavia.SDK.Aofcameralib.Allavia_ParaInfo? CameraGet_ParaInfo_MOVIE_NUGHT_VIEW ()
		{
			// Resolved against class_ref, the bound Java class, so a managed subclass still finds
			// the Java method by its declared name and signature.
			if (id_CameraGet_ParaInfo_MOVIE_NUGHT_VIEW == IntPtr.Zero)
				id_CameraGet_ParaInfo_MOVIE_NUGHT_VIEW = JNIEnv.GetMethodID (class_ref, "CameraGet_ParaInfo_MOVIE_NUGHT_VIEW", "()Lcom/allavia/SDK/aofcameralib/Allavia_ParaInfo;");
			// Same dispatch rule as the other getters: a virtual call for the exact bound type,
			// and a nonvirtual call through ThresholdClass for managed subclasses, which keeps the
			// n_ callback above from re-entering itself.
			if (GetType () == ThresholdType)
				return global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.Allavia_ParaInfo> (JNIEnv.CallObjectMethod  (Handle, id_CameraGet_ParaInfo_MOVIE_NUGHT_VIEW), JniHandleOwnership.TransferLocalRef);
			else
				return global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.Allavia_ParaInfo> (JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "CameraGet_ParaInfo_MOVIE_NUGHT_VIEW", "()Lcom/allavia/SDK/aofcameralib/Allavia_ParaInfo;")), JniHandleOwnership.TransferLocalRef);
		}

		/// <summary>
		/// Connector delegate for CameraGet_ParaInfo_OPMODE, built once by the handler below and
		/// kept so it is not collected while Java holds it.
		/// </summary>
		static Delegate? cb_CameraGet_ParaInfo_OPMODE;
#pragma warning disable 0169
		/// <summary>
		/// Named in the Register attribute of CameraGet_ParaInfo_OPMODE; the binding finds it
		/// through that string.
		/// </summary>
		static Delegate GetCameraGet_ParaInfo_OPMODEHandler ()
		{
			if (cb_CameraGet_ParaInfo_OPMODE == null)
				cb_CameraGet_ParaInfo_OPMODE = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_CameraGet_ParaInfo_OPMODE);
			return cb_CameraGet_ParaInfo_OPMODE;
		}

		/// <summary>
		/// Receives a call from Java when a managed subclass overrides CameraGet_ParaInfo_OPMODE,
		/// and returns a JNI object handle.
		/// </summary>
		static IntPtr n_CameraGet_ParaInfo_OPMODE (IntPtr jnienv, IntPtr native__this)
		{
			// The null-forgiving operator takes for granted that native__this maps to a managed
			// object.
			global::Com.Allavia.SDK.Aofcameralib.AllaviaCamera __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCamera> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// The returned Allavia_ParaInfo wrapper is turned into a fresh local handle; Java
			// takes over that handle.
			return JNIEnv.ToLocalJniHandle ( __this.CameraGet_ParaInfo_OPMODE ());
		}
#pragma warning restore 0169

		/// <summary>
		/// Method ID cache for CameraGet_ParaInfo_OPMODE, zero until first use.
		/// </summary>
		static IntPtr id_CameraGet_ParaInfo_OPMODE;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCamera']/method[@name='CameraGet_ParaInfo_OPMODE' and count(parameter)=0]"
		[Register ("CameraGet_ParaInfo_OPMODE", "()Lcom/allavia/SDK/aofcameralib/Allavia_ParaInfo;", "GetCameraGet_ParaInfo_OPMODEHandler")]
		public virtual global::Com.Allavia.SDK.Aofcameralib.Allavia_ParaInfo? CameraGet_ParaInfo_OPMODE ()
		{
			// The signature string must match the Java declaration exactly: no arguments and an
			// Allavia_ParaInfo result. A mismatch makes GetMethodID fail instead of returning an
			// ID.
			if (id_CameraGet_ParaInfo_OPMODE == IntPtr.Zero)
				id_CameraGet_ParaInfo_OPMODE = JNIEnv.GetMethodID (class_ref, "CameraGet_ParaInfo_OPMODE", "()Lcom/allavia/SDK/aofcameralib/Allavia_ParaInfo;");
			// TransferLocalRef lets the wrapper take over and release the local reference from the
			// call, so local references do not pile up when the method is called many times.
			if (GetType () == ThresholdType)
				return global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.Allavia_ParaInfo> (JNIEnv.CallObjectMethod  (Handle, id_CameraGet_ParaInfo_OPMODE), JniHandleOwnership.TransferLocalRef);
			else
				return global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.Allavia_ParaInfo> (JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "CameraGet_ParaInfo_OPMODE", "()Lcom/allavia/SDK/aofcameralib/Allavia_ParaInfo;")), JniHandleOwnership.TransferLocalRef);
		}

		/// <summary>
		/// Delegate cache for the CameraGet_ParaInfo_SELFTIMER connector.
		/// </summary>
		static Delegate? cb_CameraGet_ParaInfo_SELFTIMER;
#pragma warning disable 0169
		/// <summary>
		/// Returns the same delegate on every call after the first, matching the handler name given
		/// in the Register attribute below.
		/// </summary>
		static Delegate GetCameraGet_ParaInfo_SELFTIMERHandler ()
		{
			if (cb_CameraGet_ParaInfo_SELFTIMER == null)
				cb_CameraGet_ParaInfo_SELFTIMER = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_CameraGet_ParaInfo_SELFTIMER);
			return cb_CameraGet_ParaInfo_SELFTIMER;
		}

		/// <summary>
		/// Forwards a Java-side call to the managed CameraGet_ParaInfo_SELFTIMER of the object
		/// wrapping native__this.
		/// </summary>
		static IntPtr n_CameraGet_ParaInfo_SELFTIMER (IntPtr jnienv, IntPtr native__this)
		{
			// The receiver is looked up without taking over the incoming reference.
			global::Com.Allavia.SDK.Aofcameralib.AllaviaCamera __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCamera> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// The managed result goes back to Java as a new local handle, or zero for null.
			return JNIEnv.ToLocalJniHandle ( __this.CameraGet_ParaInfo_SELFTIMER ());
		}
#pragma warning restore 0169

		/// <summary>
		/// Method ID cache for CameraGet_ParaInfo_SELFTIMER.
		/// </summary>
		static IntPtr id_CameraGet_ParaInfo_SELFTIMER;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCamera']/method[@name='CameraGet_ParaInfo_SELFTIMER' and count(parameter)=0]"
		[Register ("CameraGet_ParaInfo_SELFTIMER", "()Lcom/allavia/SDK/aofcameralib/Allavia_ParaInfo;", "GetCameraGet_ParaInfo_SELFTIMERHandler")]
		public virtual global::Com.Allavia.SDK.Aofcameralib.Allavia_ParaInfo? CameraGet_ParaInfo_SELFTIMER ()
		{
			// First-call lookup; every later call reuses the stored ID.
			if (id_CameraGet_ParaInfo_SELFTIMER == IntPtr.Zero)
				id_CameraGet_ParaInfo_SELFTIMER = JNIEnv.GetMethodID (class_ref, "CameraGet_ParaInfo_SELFTIMER", "()Lcom/allavia/SDK/aofcameralib/Allavia_ParaInfo;");
			// GetType is compared with ThresholdType to choose virtual or nonvirtual dispatch, as
			// in the other getters.
			if (GetType () == ThresholdType)
				return global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.Allavia_ParaInfo> (JNIEnv.CallObjectMethod  (Handle, id_CameraGet_ParaInfo_SELFTIMER), JniHandleOwnership.TransferLocalRef);
			else
				return global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.Allavia_ParaInfo> (JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "CameraGet_ParaInfo_SELFTIMER", "()Lcom/allavia/SDK/aofcameralib/Allavia_ParaInfo;")), JniHandleOwnership.TransferLocalRef);
		}

		/// <summary>
		/// Delegate cache for the CameraGet_ParaInfo_SHUTTER connector.
		/// </summary>
		static Delegate? cb_CameraGet_ParaInfo_SHUTTER;
#pragma warning disable 0169
		/// <summary>
		/// Lazily creates the Func delegate with environment and this pointers and an object handle
		/// result.
		/// </summary>
		static Delegate GetCameraGet_ParaInfo_SHUTTERHandler ()
		{
			if (cb_CameraGet_ParaInfo_SHUTTER == null)
				cb_CameraGet_ParaInfo_SHUTTER = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_CameraGet_ParaInfo_SHUTTER);
			return cb_CameraGet_ParaInfo_SHUTTER;
		}

		/// <summary>
		/// Runs when Java calls CameraGet_ParaInfo_SHUTTER on an instance whose managed type
		/// overrides it.
		/// </summary>
		static IntPtr n_CameraGet_ParaInfo_SHUTTER (IntPtr jnienv, IntPtr native__this)
		{
			// Maps native__this to its managed object without taking ownership.
			global::Com.Allavia.SDK.Aofcameralib.AllaviaCamera __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCamera> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// Calls the managed method virtually so the override runs, then hands its result to
			// Java as a local handle.
			return JNIEnv.ToLocalJniHandle ( __this.CameraGet_ParaInfo_SHUTTER ());
		}
#pragma warning restore 0169

		/// <summary>
		/// Method ID cache for CameraGet_ParaInfo_SHUTTER.
		/// </summary>
		static IntPtr id_CameraGet_ParaInfo_SHUTTER;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCamera']/method[@name='CameraGet_ParaInfo_SHUTTER' and count(parameter)=0]"
		[Register ("CameraGet_ParaInfo_SHUTTER", "()Lcom/allavia/SDK/aofcameralib/Allavia_ParaInfo;", "GetCameraGet_ParaInfo_SHUTTERHandler")]
		public virtual global::Com.Allavia.SDK.Aofcameralib.Allavia_ParaInfo? CameraGet_ParaInfo_SHUTTER ()
		{
			// The lookup against class_ref happens once, and the ID is stored for reuse.
			if (id_CameraGet_ParaInfo_SHUTTER == IntPtr.Zero)
				id_CameraGet_ParaInfo_SHUTTER = JNIEnv.GetMethodID (class_ref, "CameraGet_ParaInfo_SHUTTER", "()Lcom/allavia/SDK/aofcameralib/Allavia_ParaInfo;");
			// Managed subclasses take the nonvirtual branch, which looks up the ID against
			// ThresholdClass again on each call.
			if (GetType () == ThresholdType)
				return global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.Allavia_ParaInfo> (JNIEnv.CallObjectMethod  (Handle, id_CameraGet_ParaInfo_SHUTTER), JniHandleOwnership.TransferLocalRef);
			else
				return global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.Allavia_ParaInfo> (JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "CameraGet_ParaInfo_SHUTTER", "()Lcom/allavia/SDK/aofcameralib/Allavia_ParaInfo;")), JniHandleOwnership.TransferLocalRef);
		}

		/// <summary>
		/// Delegate cache for the CameraGet_ParaInfo_TIMELAPSEREC connector.
		/// </summary>
		static Delegate? cb_CameraGet_ParaInfo_TIMELAPSEREC;
#pragma warning disable 0169
		/// <summary>
		/// Named by the Register attribute of CameraGet_ParaInfo_TIMELAPSEREC and found through
		/// that name, not by a direct call.
		/// </summary>
		static Delegate GetCameraGet_ParaInfo_TIMELAPSERECHandler ()
		{
			if (cb_CameraGet_ParaInfo_TIMELAPSEREC == null)
				cb_CameraGet_ParaInfo_TIMELAPSEREC = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_CameraGet_ParaInfo_TIMELAPSEREC);
			return cb_CameraGet_ParaInfo_TIMELAPSEREC;
		}

		/// <summary>
		/// Forwards a call from Java to the managed CameraGet_ParaInfo_TIMELAPSEREC.
		/// </summary>
		static IntPtr n_CameraGet_ParaInfo_TIMELAPSEREC (IntPtr jnienv, IntPtr native__this)
		{
			// The incoming receiver reference stays with the JNI caller.
			global::Com.Allavia.SDK.Aofcameralib.AllaviaCamera __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCamera> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// Returns the managed result as a new local reference, or a zero handle when it is
			// null.
			return JNIEnv.ToLocalJniHandle ( __this.CameraGet_ParaInfo_TIMELAPSEREC ());
		}
#pragma warning restore 0169

		/// <summary>
		/// Method ID cache for CameraGet_ParaInfo_TIMELAPSEREC.
		/// </summary>
		static IntPtr id_CameraGet_ParaInfo_TIMELAPSEREC;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCamera']/method[@name='CameraGet_ParaInfo_TIMELAPSEREC' and count(parameter)=0]"
		[Register ("CameraGet_ParaInfo_TIMELAPSEREC", "()Lcom/allavia/SDK/aofcameralib/Allavia_ParaInfo;", "GetCameraGet_ParaInfo_TIMELAPSERECHandler")]
		public virtual global::Com.Allavia.SDK.Aofcameralib.Allavia_ParaInfo? CameraGet_ParaInfo_TIMELAPSEREC ()
		{
			// Resolved once against class_ref with the no-argument, Allavia_ParaInfo-returning
			// signature.
			if (id_CameraGet_ParaInfo_TIMELAPSEREC == IntPtr.Zero)
				id_CameraGet_ParaInfo_TIMELAPSEREC = JNIEnv.GetMethodID (class_ref, "CameraGet_ParaInfo_TIMELAPSEREC", "()Lcom/allavia/SDK/aofcameralib/Allavia_ParaInfo;");
			// The virtual call is used only for the exact bound type; any managed subclass gets
			// the nonvirtual call so its override is not called again from Java.
			if (GetType () == ThresholdType)
				return global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.Allavia_ParaInfo> (JNIEnv.CallObjectMethod  (Handle, id_CameraGet_ParaInfo_TIMELAPSEREC), JniHandleOwnership.TransferLocalRef);
			else
				return global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.Allavia_ParaInfo> (JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "CameraGet_ParaInfo_TIMELAPSEREC", "()Lcom/allavia/SDK/aofcameralib/Allavia_ParaInfo;")), JniHandleOwnership.TransferLocalRef);
		}

		/// <summary>
		/// Delegate cache for the CameraGet_ParaInfo_WB connector.
		/// </summary>
		static Delegate? cb_CameraGet_ParaInfo_WB;
#pragma warning disable 0169
		/// <summary>
		/// Creates the connector delegate on first request and keeps it for reuse.
		/// </summary>
		static Delegate GetCameraGet_ParaInfo_WBHandler ()
		{
			if (cb_CameraGet_ParaInfo_WB == null)
				cb_CameraGet_ParaInfo_WB = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_CameraGet_ParaInfo_WB);
			return cb_CameraGet_ParaInfo_WB;
		}

		/// <summary>
		/// Java-to-managed entry for CameraGet_ParaInfo_WB on overriding subclasses.
		/// </summary>
		static IntPtr n_CameraGet_ParaInfo_WB (IntPtr jnienv, IntPtr native__this)
		{
			// Looks up the managed receiver for native__this without taking over the reference.
			global::Com.Allavia.SDK.Aofcameralib.AllaviaCamera __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCamera> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// The managed Allavia_ParaInfo goes back as a local JNI handle.
			return JNIEnv.ToLocalJniHandle ( __this.CameraGet_ParaInfo_WB ());
		}
#pragma warning restore 0169

		/// <summary>
		/// Method ID cache for CameraGet_ParaInfo_WB.
		/// </summary>
		static IntPtr id_CameraGet_ParaInfo_WB;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCamera']/method[@name='CameraGet_ParaInfo_WB' and count(parameter)=0]"
		[Register ("CameraGet_ParaInfo_WB", "()Lcom/allavia/SDK/aofcameralib/Allavia_ParaInfo;", "GetCameraGet_ParaInfo_WBHandler")]
		public virtual global::Com.Allavia.SDK.Aofcameralib.Allavia_ParaInfo? CameraGet_ParaInfo_WB ()
		{
			// Filled on first use; it stays zero until then.
			if (id_CameraGet_ParaInfo_WB == IntPtr.Zero)
				id_CameraGet_ParaInfo_WB = JNIEnv.GetMethodID (class_ref, "CameraGet_ParaInfo_WB", "()Lcom/allavia/SDK/aofcameralib/Allavia_ParaInfo;");
			// Chooses virtual or nonvirtual JNI dispatch by comparing the runtime type with
			// ThresholdType.
			if (GetType () == ThresholdType)
				return global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.Allavia_ParaInfo> (JNIEnv.CallObjectMethod  (Handle, id_CameraGet_ParaInfo_WB), JniHandleOwnership.TransferLocalRef);
			else
				return global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.Allavia_ParaInfo> (JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "CameraGet_ParaInfo_WB", "()Lcom/allavia/SDK/aofcameralib/Allavia_ParaInfo;")), JniHandleOwnership.TransferLocalRef);
		}

		/// <summary>
		/// Delegate cache for the CameraGet_ParaInfo_ZOOM connector.
		/// </summary>
		static Delegate? cb_CameraGet_ParaInfo_ZOOM;
#pragma warning disable 0169
		/// <summary>
		/// Builds the connector delegate once; the attribute string below refers to this method by
		/// name.
		/// </summary>
		static Delegate GetCameraGet_ParaInfo_ZOOMHandler ()
		{
			if (cb_CameraGet_ParaInfo_ZOOM == null)
				cb_CameraGet_ParaInfo_ZOOM = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_CameraGet_ParaInfo_ZOOM);
			return cb_CameraGet_ParaInfo_ZOOM;
		}

		/// <summary>
		/// Runs when Java calls CameraGet_ParaInfo_ZOOM on an object whose managed subclass
		/// overrides it.
		/// </summary>
		static IntPtr n_CameraGet_ParaInfo_ZOOM (IntPtr jnienv, IntPtr native__this)
		{
			// Gets the managed receiver; ownership of native__this is not transferred.
			global::Com.Allavia.SDK.Aofcameralib.AllaviaCamera __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCamera> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// Converts the managed return value into a local handle that Java owns after the call.
			return JNIEnv.ToLocalJniHandle ( __this.CameraGet_ParaInfo_ZOOM ());
		}
#pragma warning restore 0169

		/// <summary>
		/// Method ID cache for CameraGet_ParaInfo_ZOOM.
		/// </summary>
		static IntPtr id_CameraGet_ParaInfo_ZOOM;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCamera']/method[@name='CameraGet_ParaInfo_ZOOM' and count(parameter)=0]"
		[Register ("CameraGet_ParaInfo_ZOOM", "()Lcom/allavia/SDK/aofcameralib/Allavia_ParaInfo;", "GetCameraGet_ParaInfo_ZOOMHandler")]
		public virtual global::Com.Allavia.SDK.Aofcameralib.Allavia_ParaInfo? CameraGet_ParaInfo_ZOOM ()
		{
			// A single lookup against class_ref with the shared getter signature.
			if (id_CameraGet_ParaInfo_ZOOM == IntPtr.Zero)
				id_CameraGet_ParaInfo_ZOOM = JNIEnv.GetMethodID (class_ref, "CameraGet_ParaInfo_ZOOM", "()Lcom/allavia/SDK/aofcameralib/Allavia_ParaInfo;");
			// For the exact type the call is virtual; for a managed subclass it is nonvirtual
			// through ThresholdClass, with a fresh ID lookup.
			if (GetType () == ThresholdType)
				return global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.Allavia_ParaInfo> (JNIEnv.CallObjectMethod  (Handle, id_CameraGet_ParaInfo_ZOOM), JniHandleOwnership.TransferLocalRef);
			else
				return global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.Allavia_ParaInfo> (JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "CameraGet_ParaInfo_ZOOM", "()Lcom/allavia/SDK/aofcameralib/Allavia_ParaInfo;")), JniHandleOwnership.TransferLocalRef);
		}

		/// <summary>
		/// Delegate cache for the CameraHandler_Register connector. The field name encodes the
		/// single android.os.Handler parameter from the JNI signature.
		/// </summary>
		static Delegate? cb_CameraHandler_Register_Landroid_os_Handler_;
#pragma warning disable 0169
		/// <summary>
		/// Unlike the getters, the delegate is an Action with a third pointer for the Handler
		/// argument and no return value, matching (Landroid/os/Handler;)V.
		/// </summary>
		static Delegate GetCameraHandler_Register_Landroid_os_Handler_Handler ()
		{
			if (cb_CameraHandler_Register_Landroid_os_Handler_ == null)
				cb_CameraHandler_Register_Landroid_os_Handler_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_CameraHandler_Register_Landroid_os_Handler_);
			return cb_CameraHandler_Register_Landroid_os_Handler_;
		}

		/// <summary>
		/// Called from Java when a managed subclass overrides CameraHandler_Register. native_p0 is
		/// the Java Handler reference passed in.
		/// </summary>
		static void n_CameraHandler_Register_Landroid_os_Handler_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			// The receiver is looked up with the JNI environment pointer and DoNotTransfer.
			global::Com.Allavia.SDK.Aofcameralib.AllaviaCamera __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCamera> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// The argument is also wrapped with DoNotTransfer, because the reference belongs to
			// the Java caller for the length of the call.
			global::Android.OS.Handler p0 = global::Java.Lang.Object.GetObject<global::Android.OS.Handler> (native_p0, JniHandleOwnership.DoNotTransfer)!;
			// Forwards to the virtual managed method so the subclass override receives the wrapped
			// Handler.
			__this.CameraHandler_Register (p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// Method ID cache for CameraHandler_Register.
		/// </summary>
		static IntPtr id_CameraHandler_Register_Landroid_os_Handler_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCamera']/method[@name='CameraHandler_Register' and count(parameter)=1 and parameter[1][@type='android.os.Handler']]"
		[Register ("CameraHandler_Register", "(Landroid/os/Handler;)V", "GetCameraHandler_Register_Landroid_os_Handler_Handler")]
		public virtual void CameraHandler_Register (global::Android.OS.Handler? p0)
		{
			// The signature string takes one android.os.Handler and returns void, so it must stay
			// the same as the Register attribute above.
			if (id_CameraHandler_Register_Landroid_os_Handler_ == IntPtr.Zero)
				id_CameraHandler_Register_Landroid_os_Handler_ = JNIEnv.GetMethodID (class_ref, "CameraHandler_Register", "(Landroid/os/Handler;)V");
			// JValue wraps p0's Java reference as the single JNI argument in both branches; the
			// nonvirtual branch serves managed subclasses.
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_CameraHandler_Register_Landroid_os_Handler_, new JValue (p0));
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "CameraHandler_Register", "(Landroid/os/Handler;)V"), new JValue (p0));
		}

		/// <summary>
		/// Delegate cache for the CameraHandler_RemoveAll connector, which takes no arguments and
		/// returns nothing.
		/// </summary>
		static Delegate? cb_CameraHandler_RemoveAll;
#pragma warning disable 0169
		/// <summary>
		/// The Action&lt;IntPtr, IntPtr&gt; shape carries only the environment and this pointers,
		/// matching ()V.
		/// </summary>
		static Delegate GetCameraHandler_RemoveAllHandler ()
		{
			if (cb_CameraHandler_RemoveAll == null)
				cb_CameraHandler_RemoveAll = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_CameraHandler_RemoveAll);
			return cb_CameraHandler_RemoveAll;
		}

		/// <summary>
		/// Forwards a Java call of CameraHandler_RemoveAll to a managed override.
		/// </summary>
		static void n_CameraHandler_RemoveAll (IntPtr jnienv, IntPtr native__this)
		{
			// Gets the managed receiver without taking ownership of native__this.
			global::Com.Allavia.SDK.Aofcameralib.AllaviaCamera __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCamera> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// No value comes back to Java, so nothing is converted after the call.
			__this.CameraHandler_RemoveAll ();
		}
#pragma warning restore 0169

		/// <summary>
		/// Method ID cache for CameraHandler_RemoveAll.
		/// </summary>
		static IntPtr id_CameraHandler_RemoveAll;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCamera']/method[@name='CameraHandler_RemoveAll' and count(parameter)=0]"
		[Register ("CameraHandler_RemoveAll", "()V", "GetCameraHandler_RemoveAllHandler")]
		public virtual void CameraHandler_RemoveAll ()
		{
			// Looked up once with signature ()V.
			if (id_CameraHandler_RemoveAll == IntPtr.Zero)
				id_CameraHandler_RemoveAll = JNIEnv.GetMethodID (class_ref, "CameraHandler_RemoveAll", "()V");
			// Void calls use CallVoidMethod or CallNonvirtualVoidMethod, chosen by the same
			// ThresholdType rule as the getters.
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_CameraHandler_RemoveAll);
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "CameraHandler_RemoveAll", "()V"));
		}

		static Delegate? cb_CameraHandler_RemoveIndx_I;
#pragma warning disable 0169
		/// <summary>
		/// Here the delegate's third parameter is a plain int, not a pointer, because a Java int
		/// passes through JNI by value.
		/// </summary>
		static Delegate GetCameraHandler_RemoveIndx_IHandler ()
		{
			if (cb_CameraHandler_RemoveIndx_I == null)
				cb_CameraHandler_RemoveIndx_I = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int>) n_CameraHandler_RemoveIndx_I);
			return cb_CameraHandler_RemoveIndx_I;
		}

		/// <summary>
		/// p0 arrives as a managed int directly, so unlike the Handler connectors no object lookup
		/// is needed for it.
		/// </summary>
		static void n_CameraHandler_RemoveIndx_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			// Gets the managed receiver for native__this, leaving the reference with the caller.
			global::Com.Allavia.SDK.Aofcameralib.AllaviaCamera __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCamera> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// Passes the index straight to the virtual managed method.
			__this.CameraHandler_RemoveIndx (p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// Method ID cache for CameraHandler_RemoveIndx.
		/// </summary>
		static IntPtr id_CameraHandler_RemoveIndx_I;
		/// <summary>
		/// Signature (I)V means one int argument and no return value. The int goes through JNI
		/// unchanged in both directions.
		/// </summary>
		[Register ("CameraHandler_RemoveIndx", "(I)V", "GetCameraHandler_RemoveIndx_IHandler")]
		public virtual void CameraHandler_RemoveIndx (int p0)
		{
			// Resolved on first use against class_ref.
			if (id_CameraHandler_RemoveIndx_I == IntPtr.Zero)
				id_CameraHandler_RemoveIndx_I = JNIEnv.GetMethodID (class_ref, "CameraHandler_RemoveIndx", "(I)V");
			// The int is wrapped in a JValue for the call in both branches.
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_CameraHandler_RemoveIndx_I, new JValue (p0));
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "CameraHandler_RemoveIndx", "(I)V"), new JValue (p0));
		}

		/// <summary>
		/// Delegate cache for the CameraHandler_RemoveObj connector.
		/// </summary>
		static Delegate? cb_CameraHandler_RemoveObj_Landroid_os_Handler_;
#pragma warning disable 0169
		/// <summary>
		/// Same Action shape as the CameraHandler_Register connector, because both take one
		/// android.os.Handler and return void.
		/// </summary>
		static Delegate GetCameraHandler_RemoveObj_Landroid_os_Handler_Handler ()
		{
			if (cb_CameraHandler_RemoveObj_Landroid_os_Handler_ == null)
				cb_CameraHandler_RemoveObj_Landroid_os_Handler_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_CameraHandler_RemoveObj_Landroid_os_Handler_);
			return cb_CameraHandler_RemoveObj_Landroid_os_Handler_;
		}

		/// <summary>
		/// Java-to-managed entry for CameraHandler_RemoveObj.
		/// </summary>
		static void n_CameraHandler_RemoveObj_Landroid_os_Handler_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			// Looks up the managed receiver without taking over the reference.
			global::Com.Allavia.SDK.Aofcameralib.AllaviaCamera __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCamera> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// Wraps the incoming Handler reference without taking ownership, as
			// CameraHandler_Register's connector does.
			global::Android.OS.Handler p0 = global::Java.Lang.Object.GetObject<global::Android.OS.Handler> (native_p0, JniHandleOwnership.DoNotTransfer)!;
			// Calls the virtual managed CameraHandler_RemoveObj with the wrapped Handler.
			__this.CameraHandler_RemoveObj (p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// Method ID cache for CameraHandler_RemoveObj.
		/// </summary>
		static IntPtr id_CameraHandler_RemoveObj_Landroid_os_Handler_;
		/// <summary>
		/// Same JNI signature as CameraHandler_Register, but bound to the Java method
		/// CameraHandler_RemoveObj.
		/// </summary>
		[Register ("CameraHandler_RemoveObj", "(Landroid/os/Handler;)V", "GetCameraHandler_RemoveObj_Landroid_os_Handler_Handler")]
		public virtual void CameraHandler_RemoveObj (global::Android.OS.Handler? p0)
		{
			// Lookup by name and signature; the Java name must match exactly, including case.
			if (id_CameraHandler_RemoveObj_Landroid_os_Handler_ == IntPtr.Zero)
				id_CameraHandler_RemoveObj_Landroid_os_Handler_ = JNIEnv.GetMethodID (class_ref, "CameraHandler_RemoveObj", "(Landroid/os/Handler;)V");
			// Passes the Handler as the only argument, with virtual or nonvirtual dispatch chosen
			// by runtime type.
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_CameraHandler_RemoveObj_Landroid_os_Handler_, new JValue (p0));
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "CameraHandler_RemoveObj", "(Landroid/os/Handler;)V"), new JValue (p0));
		}

		/// <summary>
		/// Delegate cache for the CameraIsDSCReachable connector, whose Func returns bool.
		/// </summary>
		static Delegate? cb_CameraIsDSCReachable;
#pragma warning disable 0169
		/// <summary>
		/// The Func&lt;IntPtr, IntPtr, bool&gt; shape matches signature ()Z: no arguments and a
		/// Java boolean result.
		/// </summary>
		static Delegate GetCameraIsDSCReachableHandler ()
		{
			if (cb_CameraIsDSCReachable == null)
				cb_CameraIsDSCReachable = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool>) n_CameraIsDSCReachable);
			return cb_CameraIsDSCReachable;
		}

		/// <summary>
		/// Returns the managed bool directly; no handle conversion is needed for a primitive
		/// result.
		/// </summary>
		static bool n_CameraIsDSCReachable (IntPtr jnienv, IntPtr native__this)
		{
			// Maps native__this to its managed object without taking over the reference.
			global::Com.Allavia.SDK.Aofcameralib.AllaviaCamera __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCamera> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// Calls the virtual method so a subclass override supplies the answer Java sees.
			return __this.CameraIsDSCReachable ();
		}
#pragma warning restore 0169

		/// <summary>
		/// Method ID cache for CameraIsDSCReachable.
		/// </summary>
		static IntPtr id_CameraIsDSCReachable;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCamera']/method[@name='CameraIsDSCReachable' and count(parameter)=0]"
		[Register ("CameraIsDSCReachable", "()Z", "GetCameraIsDSCReachableHandler")]
		public virtual bool CameraIsDSCReachable ()
		{
			// Looked up once with signature ()Z.
			if (id_CameraIsDSCReachable == IntPtr.Zero)
				id_CameraIsDSCReachable = JNIEnv.GetMethodID (class_ref, "CameraIsDSCReachable", "()Z");
			// Boolean results come back through CallBooleanMethod or CallNonvirtualBooleanMethod,
			// chosen by the ThresholdType check.
			if (GetType () == ThresholdType)
				return JNIEnv.CallBooleanMethod  (Handle, id_CameraIsDSCReachable);
			else
				return JNIEnv.CallNonvirtualBooleanMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "CameraIsDSCReachable", "()Z"));
		}

		/// <summary>
		/// Delegate cache for the CameraIsDscPhoneConnected connector. The Java name's mixed case
		/// differs from CameraIsDSCReachable and must be kept exactly.
		/// </summary>
		static Delegate? cb_CameraIsDscPhoneConnected;
#pragma warning disable 0169
		/// <summary>
		/// Builds the bool-returning connector delegate once and reuses it.
		/// </summary>
		static Delegate GetCameraIsDscPhoneConnectedHandler ()
		{
			if (cb_CameraIsDscPhoneConnected == null)
				cb_CameraIsDscPhoneConnected = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool>) n_CameraIsDscPhoneConnected);
			return cb_CameraIsDscPhoneConnected;
		}

		/// <summary>
		/// Forwards Java's call to the managed CameraIsDscPhoneConnected override.
		/// </summary>
		static bool n_CameraIsDscPhoneConnected (IntPtr jnienv, IntPtr native__this)
		{
			// Gets the managed receiver without taking ownership.
			global::Com.Allavia.SDK.Aofcameralib.AllaviaCamera __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCamera> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// The bool result goes back to Java as a JNI boolean.
			return __this.CameraIsDscPhoneConnected ();
		}
#pragma warning restore 0169

		/// <summary>
		/// Method ID cache for CameraIsDscPhoneConnected.
		/// </summary>
		static IntPtr id_CameraIsDscPhoneConnected;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCamera']/method[@name='CameraIsDscPhoneConnected' and count(parameter)=0]"
		[Register ("CameraIsDscPhoneConnected", "()Z", "GetCameraIsDscPhoneConnectedHandler")]
		public virtual bool CameraIsDscPhoneConnected ()
		{
			// Resolved on first call against class_ref.
			if (id_CameraIsDscPhoneConnected == IntPtr.Zero)
				id_CameraIsDscPhoneConnected = JNIEnv.GetMethodID (class_ref, "CameraIsDscPhoneConnected", "()Z");
			// Virtual dispatch for the exact type, nonvirtual through ThresholdClass for managed
			// subclasses.
			if (GetType () == ThresholdType)
				return JNIEnv.CallBooleanMethod  (Handle, id_CameraIsDscPhoneConnected);
			else
				return JNIEnv.CallNonvirtualBooleanMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "CameraIsDscPhoneConnected", "()Z"));
		}

		/// <summary>
		/// Delegate cache for the CameraIsTCP_Idle connector.
		/// </summary>
		static Delegate? cb_CameraIsTCP_Idle;
#pragma warning disable 0169
		/// <summary>
		/// Same bool-returning, no-argument shape as the other Is queries.
		/// </summary>
		static Delegate GetCameraIsTCP_IdleHandler ()
		{
			if (cb_CameraIsTCP_Idle == null)
				cb_CameraIsTCP_Idle = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool>) n_CameraIsTCP_Idle);
			return cb_CameraIsTCP_Idle;
		}

		/// <summary>
		/// Java-to-managed entry for CameraIsTCP_Idle.
		/// </summary>
		static bool n_CameraIsTCP_Idle (IntPtr jnienv, IntPtr native__this)
		{
			// Gets the managed receiver for native__this.
			global::Com.Allavia.SDK.Aofcameralib.AllaviaCamera __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCamera> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// Returns whatever the managed override reports, with no conversion step.
			return __this.CameraIsTCP_Idle ();
		}
#pragma warning restore 0169

		/// <summary>
		/// Method ID cache for CameraIsTCP_Idle.
		/// </summary>
		static IntPtr id_CameraIsTCP_Idle;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCamera']/method[@name='CameraIsTCP_Idle' and count(parameter)=0]"
		[Register ("CameraIsTCP_Idle", "()Z", "GetCameraIsTCP_IdleHandler")]
		public virtual bool CameraIsTCP_Idle ()
		{
			// Looked up once with signature ()Z.
			if (id_CameraIsTCP_Idle == IntPtr.Zero)
				id_CameraIsTCP_Idle = JNIEnv.GetMethodID (class_ref, "CameraIsTCP_Idle", "()Z");
			// The nonvirtual branch looks up the method ID again on every call, so the ID cached
			// above serves only the exact bound type.
			if (GetType () == ThresholdType)
				return JNIEnv.CallBooleanMethod  (Handle, id_CameraIsTCP_Idle);
			else
				return JNIEnv.CallNonvirtualBooleanMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "CameraIsTCP_Idle", "()Z"));
		}

		/// <summary>
		/// Delegate cache for the CameraReStartSession connector, which takes no arguments and
		/// returns nothing.
		/// </summary>
		static Delegate? cb_CameraReStartSession;
#pragma warning disable 0169
		/// <summary>
		/// Creates the Action&lt;IntPtr, IntPtr&gt; connector once and keeps it alive in the static
		/// field.
		/// </summary>
		static Delegate GetCameraReStartSessionHandler ()
		{
			if (cb_CameraReStartSession == null)
				cb_CameraReStartSession = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_CameraReStartSession);
			return cb_CameraReStartSession;
		}

		/// <summary>
		/// Called from Java when a managed subclass overrides CameraReStartSession; only the
		/// environment and receiver pointers arrive.
		/// </summary>
		static void n_CameraReStartSession (IntPtr jnienv, IntPtr native__this)
		{
			// Looks up the managed receiver without taking over the reference.
			global::Com.Allavia.SDK.Aofcameralib.AllaviaCamera __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCamera> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// Calls the virtual managed CameraReStartSession, so a subclass override runs; nothing
			// is returned to Java.
			__this.CameraReStartSession ();
		}
#pragma warning restore 0169
	}
}
