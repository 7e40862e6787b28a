/*
 * Exposes a Java camera class's getters to C# through JNI, and lets Java call back into managed
 * overrides of them. Each getter looks up its JNI method ID on first use and keeps it in a static
 * id_ field. It then makes either a virtual JNI call or, when the instance is a managed subclass,
 * a nonvirtual call on ThresholdClass, and turns the returned string, int or Java object into a
 * managed value. The paired Get...Handler methods, named in each Register attribute, build a
 * delegate around an n_ callback and cache it in a cb_ field. Each n_ callback finds the managed
 * instance from the Java this reference, calls the virtual getter and returns the result as a JNI
 * value.
 */
using System;
using Android.Runtime;

namespace Com.Allavia.SDK.Aofcameralib
{
	public partial class AllaviaCamera : global::Java.Lang.Object
	{
		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCamera']/method[@name='CameraGetFtp_EncryptPwd' and count(parameter)=0]"
		[Register ("CameraGetFtp_EncryptPwd", "()Ljava/lang/String;", "GetCameraGetFtp_EncryptPwdHandler")]
		public virtual unsafe string CameraGetFtp_EncryptPwd ()
		{
			// The method ID is looked up only while the static field is still zero, so one lookup
			// serves every later call on any instance. The descriptor "()Ljava/lang/String;" means
			// no arguments and a java.lang.String result, and it must match the Java method
			// exactly for GetMethodID to find it.
			if (id_CameraGetFtp_EncryptPwd == IntPtr.Zero)
				id_CameraGetFtp_EncryptPwd = JNIEnv.GetMethodID (class_ref, "CameraGetFtp_EncryptPwd", "()Ljava/lang/String;");
			// When the runtime type is exactly ThresholdType, the call goes through Java's virtual
			// dispatch with the cached ID. Otherwise the object is a managed subclass, and a
			// nonvirtual call on ThresholdClass runs that class's own Java body rather than an
			// override that would route back into managed code. That branch resolves its method ID
			// again on every call instead of using the cached one. TransferLocalRef lets GetString
			// release the returned local reference once the characters are copied.
			if (GetType () == ThresholdType)
				return JNIEnv.GetString (JNIEnv.CallObjectMethod (Handle, id_CameraGetFtp_EncryptPwd), JniHandleOwnership.TransferLocalRef);
			else
				return JNIEnv.GetString (JNIEnv.CallNonvirtualObjectMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "CameraGetFtp_EncryptPwd", "()Ljava/lang/String;")), JniHandleOwnership.TransferLocalRef);
		}

#pragma warning disable 0169
		/// <summary>
		/// Only the Register attribute on CameraGetHttp_EncryptURL refers to this method, by name,
		/// which is why warning 0169 is silenced around it. It gives the runtime the delegate that
		/// Java calls.
		/// </summary>
		static Delegate GetCameraGetHttp_EncryptURLHandler ()
		{
			// The delegate is built once and cached in the static field. Func<IntPtr, IntPtr,
			// IntPtr> takes the JNIEnv pointer and the Java this reference and returns a jobject,
			// the shape JNI needs for a method that takes no arguments and returns a String.
			if (cb_CameraGetHttp_EncryptURL == null)
				cb_CameraGetHttp_EncryptURL = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_CameraGetHttp_EncryptURL);
			// The static field keeps this one delegate reachable, so it is not garbage collected
			// while Java still holds a pointer to it.
			return cb_CameraGetHttp_EncryptURL;
		}

		/// <summary>
		/// Entry point from Java into managed code: both parameters arrive as raw JNI pointers, and
		/// the string result leaves as a JNI handle.
		/// </summary>
		static IntPtr n_CameraGetHttp_EncryptURL (IntPtr jnienv, IntPtr native__this)
		{
			// DoNotTransfer is used because the this reference belongs to the Java caller's frame,
			// so the lookup maps it to the managed camera instance without taking ownership of it.
			global::Com.Allavia.SDK.Aofcameralib.AllaviaCamera __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCamera> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Calling the virtual method reaches any managed override. NewString copies the
			// managed string into a new Java string, and its local reference goes back to Java as
			// the return value.
			return JNIEnv.NewString (__this.CameraGetHttp_EncryptURL ());
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCamera']/method[@name='CameraGetHttp_EncryptURL' and count(parameter)=0]"
		[Register ("CameraGetHttp_EncryptURL", "()Ljava/lang/String;", "GetCameraGetHttp_EncryptURLHandler")]
		public virtual unsafe string CameraGetHttp_EncryptURL ()
		{
			// The field is checked against zero for the same one-time lookup as in the password
			// getter. The ID is tied to this name and descriptor only.
			if (id_CameraGetHttp_EncryptURL == IntPtr.Zero)
				id_CameraGetHttp_EncryptURL = JNIEnv.GetMethodID (class_ref, "CameraGetHttp_EncryptURL", "()Ljava/lang/String;");
			// The same choice between virtual and nonvirtual dispatch applies here. Either way the
			// Java string comes back as a local reference, which GetString copies and then
			// releases.
			if (GetType () == ThresholdType)
				return JNIEnv.GetString (JNIEnv.CallObjectMethod (Handle, id_CameraGetHttp_EncryptURL), JniHandleOwnership.TransferLocalRef);
			else
				return JNIEnv.GetString (JNIEnv.CallNonvirtualObjectMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "CameraGetHttp_EncryptURL", "()Ljava/lang/String;")), JniHandleOwnership.TransferLocalRef);
		}

#pragma warning disable 0169
		/// <summary>
		/// Builds the callback for the int-returning getter. Func&lt;IntPtr, IntPtr, int&gt;
		/// matches the "()I" descriptor, where the jint result maps straight to a C# int.
		/// </summary>
		static Delegate GetCameraGetMovieTimeHandler ()
		{
			if (cb_CameraGetMovieTime == null)
				cb_CameraGetMovieTime = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_CameraGetMovieTime);
			// Like the other handlers, this returns the same cached delegate on every call after
			// the first.
			return cb_CameraGetMovieTime;
		}

		/// <summary>
		/// An int is a primitive, so no handle conversion is needed: the managed result goes back
		/// to Java unchanged.
		/// </summary>
		static int n_CameraGetMovieTime (IntPtr jnienv, IntPtr native__this)
		{
			// DoNotTransfer again leaves the caller's this reference owned by Java.
			global::Com.Allavia.SDK.Aofcameralib.AllaviaCamera __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCamera> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.CameraGetMovieTime ();
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCamera']/method[@name='CameraGetMovieTime' and count(parameter)=0]"
		[Register ("CameraGetMovieTime", "()I", "GetCameraGetMovieTimeHandler")]
		public virtual unsafe int CameraGetMovieTime ()
		{
			// "()I" means no arguments and an int result. The primitive return is why
			// CallIntMethod is used instead of CallObjectMethod.
			if (id_CameraGetMovieTime == IntPtr.Zero)
				id_CameraGetMovieTime = JNIEnv.GetMethodID (class_ref, "CameraGetMovieTime", "()I");
			// The jint comes back by value, so neither branch has a reference to release or wrap.
			// The nonvirtual branch repeats the name and descriptor used in the lookup above.
			if (GetType () == ThresholdType)
				return JNIEnv.CallIntMethod (Handle, id_CameraGetMovieTime);
			else
				return JNIEnv.CallNonvirtualIntMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "CameraGetMovieTime", "()I"));
		}

#pragma warning disable 0169
		static Delegate GetCameraGet_ParaInfo_IHandler ()
		{
			// The delegate shape (env, this, int) -> jobject matches the
			// "(I)L...Allavia_ParaInfo;" descriptor.
			if (cb_CameraGet_ParaInfo_I == null)
				cb_CameraGet_ParaInfo_I = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int, IntPtr>) n_CameraGet_ParaInfo_I);
			// The cached delegate for the indexed overload is kept apart from those of the
			// zero-argument getters, because each cb_ field serves exactly one Register entry.
			return cb_CameraGet_ParaInfo_I;
		}

		/// <summary>
		/// p0 is the Java int argument, passed unchanged to the managed method.
		/// </summary>
		static IntPtr n_CameraGet_ParaInfo_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			global::Com.Allavia.SDK.Aofcameralib.AllaviaCamera __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCamera> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The returned Allavia_ParaInfo is given to Java as a new local reference, which the
			// Java caller then owns.
			return JNIEnv.ToLocalJniHandle (__this.CameraGet_ParaInfo (p0));
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCamera']/method[@name='CameraGet_ParaInfo' and count(parameter)=1 and parameter[1][@type='int']]"
		[Register ("CameraGet_ParaInfo", "(I)Lcom/allavia/SDK/aofcameralib/Allavia_ParaInfo;", "GetCameraGet_ParaInfo_IHandler")]
		public virtual unsafe global::Com.Allavia.SDK.Aofcameralib.Allavia_ParaInfo CameraGet_ParaInfo (int p0)
		{
			// Unlike the other getters, the descriptor "(I)..." takes one int argument, and this
			// cached ID belongs only to this overload.
			if (id_CameraGet_ParaInfo_I == IntPtr.Zero)
				id_CameraGet_ParaInfo_I = JNIEnv.GetMethodID (class_ref, "CameraGet_ParaInfo", "(I)Lcom/allavia/SDK/aofcameralib/Allavia_ParaInfo;");
			// new JValue(p0) packs the int as the single JNI argument. GetObject with
			// TransferLocalRef wraps the returned Java object in the declared managed return type
			// and takes over its local reference, so the caller has nothing to free.
			if (GetType () == ThresholdType)
				return global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.Allavia_ParaInfo> (JNIEnv.CallObjectMethod  (Handle, id_CameraGet_ParaInfo_I, new JValue (p0)), JniHandleOwnership.TransferLocalRef);
			else
				return global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.Allavia_ParaInfo> (JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "CameraGet_ParaInfo", "(I)Lcom/allavia/SDK/aofcameralib/Allavia_ParaInfo;"), new JValue (p0)), JniHandleOwnership.TransferLocalRef);
		}

#pragma warning disable 0169
		/// <summary>
		/// Every parameter getter from here on follows one pattern: a handler that caches its
		/// delegate in its own cb_ field, and an n_ callback that calls the managed getter and
		/// returns the object as a new local reference.
		/// </summary>
		static Delegate GetCameraGet_ParaInfo_APERTUREHandler ()
		{
			// This delegate has no int parameter, unlike the indexed CameraGet_ParaInfo callback,
			// because the descriptor of the APERTURE getter takes no arguments.
			if (cb_CameraGet_ParaInfo_APERTURE == null)
				cb_CameraGet_ParaInfo_APERTURE = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_CameraGet_ParaInfo_APERTURE);
			return cb_CameraGet_ParaInfo_APERTURE;
		}

		/// <summary>
		/// Reached when Java calls the APERTURE method through the registered delegate.
		/// </summary>
		static IntPtr n_CameraGet_ParaInfo_APERTURE (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Allavia.SDK.Aofcameralib.AllaviaCamera __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCamera> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// ToLocalJniHandle gives Java a new local reference to whatever object the managed
			// getter returns, which may come from an override, and leaves the managed object's own
			// reference as it is.
			return JNIEnv.ToLocalJniHandle (__this.CameraGet_ParaInfo_APERTURE ());
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCamera']/method[@name='CameraGet_ParaInfo_APERTURE' and count(parameter)=0]"
		[Register ("CameraGet_ParaInfo_APERTURE", "()Lcom/allavia/SDK/aofcameralib/Allavia_ParaInfo;", "GetCameraGet_ParaInfo_APERTUREHandler")]
		public virtual unsafe global::Com.Allavia.SDK.Aofcameralib.Allavia_ParaInfo CameraGet_ParaInfo_APERTURE ()
		{
			// Each method has its own ID field. A new getter copied from this block needs a new
			// field, and the same name and descriptor in both GetMethodID calls, or the two
			// dispatch branches would call different Java methods.
			if (id_CameraGet_ParaInfo_APERTURE == IntPtr.Zero)
				id_CameraGet_ParaInfo_APERTURE = JNIEnv.GetMethodID (class_ref, "CameraGet_ParaInfo_APERTURE", "()Lcom/allavia/SDK/aofcameralib/Allavia_ParaInfo;");
			// Both branches give ownership of the returned local reference to GetObject, which
			// produces the managed wrapper declared as the return type.
			if (GetType () == ThresholdType)
				return global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.Allavia_ParaInfo> (JNIEnv.CallObjectMethod (Handle, id_CameraGet_ParaInfo_APERTURE), JniHandleOwnership.TransferLocalRef);
			else
				return global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.Allavia_ParaInfo> (JNIEnv.CallNonvirtualObjectMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "CameraGet_ParaInfo_APERTURE", "()Lcom/allavia/SDK/aofcameralib/Allavia_ParaInfo;")), JniHandleOwnership.TransferLocalRef);
		}

#pragma warning disable 0169
		/// <summary>
		/// Handler for the ASPECT getter, using the same lazy cache. The Register attribute below
		/// names it as a string, so renaming this method means changing that string too.
		/// </summary>
		static Delegate GetCameraGet_ParaInfo_ASPECTHandler ()
		{
			if (cb_CameraGet_ParaInfo_ASPECT == null)
				cb_CameraGet_ParaInfo_ASPECT = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_CameraGet_ParaInfo_ASPECT);
			return cb_CameraGet_ParaInfo_ASPECT;
		}

		/// <summary>
		/// Converts the Java this pointer to its managed instance and calls the ASPECT getter,
		/// which may be overridden.
		/// </summary>
		static IntPtr n_CameraGet_ParaInfo_ASPECT (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Allavia.SDK.Aofcameralib.AllaviaCamera __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCamera> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.CameraGet_ParaInfo_ASPECT ());
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCamera']/method[@name='CameraGet_ParaInfo_ASPECT' and count(parameter)=0]"
		[Register ("CameraGet_ParaInfo_ASPECT", "()Lcom/allavia/SDK/aofcameralib/Allavia_ParaInfo;", "GetCameraGet_ParaInfo_ASPECTHandler")]
		public virtual unsafe global::Com.Allavia.SDK.Aofcameralib.Allavia_ParaInfo CameraGet_ParaInfo_ASPECT ()
		{
			// The ASPECT method ID is looked up on first use and reused afterwards.
			if (id_CameraGet_ParaInfo_ASPECT == IntPtr.Zero)
				id_CameraGet_ParaInfo_ASPECT = JNIEnv.GetMethodID (class_ref, "CameraGet_ParaInfo_ASPECT", "()Lcom/allavia/SDK/aofcameralib/Allavia_ParaInfo;");
			// The result is wrapped in the managed type whichever branch runs. Only the nonvirtual
			// branch resolves its ID again each time.
			if (GetType () == ThresholdType)
				return global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.Allavia_ParaInfo> (JNIEnv.CallObjectMethod (Handle, id_CameraGet_ParaInfo_ASPECT), JniHandleOwnership.TransferLocalRef);
			else
				return global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.Allavia_ParaInfo> (JNIEnv.CallNonvirtualObjectMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "CameraGet_ParaInfo_ASPECT", "()Lcom/allavia/SDK/aofcameralib/Allavia_ParaInfo;")), JniHandleOwnership.TransferLocalRef);
		}

#pragma warning disable 0169
		/// <summary>
		/// COLORFILTER handler. Its delegate shape is the same as for the other object getters that
		/// take no arguments.
		/// </summary>
		static Delegate GetCameraGet_ParaInfo_COLORFILTERHandler ()
		{
			if (cb_CameraGet_ParaInfo_COLORFILTER == null)
				cb_CameraGet_ParaInfo_COLORFILTER = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_CameraGet_ParaInfo_COLORFILTER);
			return cb_CameraGet_ParaInfo_COLORFILTER;
		}

		/// <summary>
		/// The Java caller's reference is borrowed, not owned, for the length of this call.
		/// </summary>
		static IntPtr n_CameraGet_ParaInfo_COLORFILTER (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Allavia.SDK.Aofcameralib.AllaviaCamera __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCamera> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.CameraGet_ParaInfo_COLORFILTER ());
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCamera']/method[@name='CameraGet_ParaInfo_COLORFILTER' and count(parameter)=0]"
		[Register ("CameraGet_ParaInfo_COLORFILTER", "()Lcom/allavia/SDK/aofcameralib/Allavia_ParaInfo;", "GetCameraGet_ParaInfo_COLORFILTERHandler")]
		public virtual unsafe global::Com.Allavia.SDK.Aofcameralib.Allavia_ParaInfo CameraGet_ParaInfo_COLORFILTER ()
		{
			// The method name and descriptor here must match the Register attribute above, which
			// gives the same pair for this getter.
			if (id_CameraGet_ParaInfo_COLORFILTER == IntPtr.Zero)
				id_CameraGet_ParaInfo_COLORFILTER = JNIEnv.GetMethodID (class_ref, "CameraGet_ParaInfo_COLORFILTER", "()Lcom/allavia/SDK/aofcameralib/Allavia_ParaInfo;");
			// Virtual call for the binding type itself, nonvirtual call through ThresholdClass for
			// managed subclasses.
			if (GetType () == ThresholdType)
				return global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.Allavia_ParaInfo> (JNIEnv.CallObjectMethod (Handle, id_CameraGet_ParaInfo_COLORFILTER), JniHandleOwnership.TransferLocalRef);
			else
				return global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.Allavia_ParaInfo> (JNIEnv.CallNonvirtualObjectMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "CameraGet_ParaInfo_COLORFILTER", "()Lcom/allavia/SDK/aofcameralib/Allavia_ParaInfo;")), JniHandleOwnership.TransferLocalRef);
		}

#pragma warning disable 0169
		/// <summary>
		/// CSSIZE handler, cached in its own cb_ field on first request.
		/// </summary>
		static Delegate GetCameraGet_ParaInfo_CSSIZEHandler ()
		{
			if (cb_CameraGet_ParaInfo_CSSIZE == null)
				cb_CameraGet_ParaInfo_CSSIZE = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_CameraGet_ParaInfo_CSSIZE);
			return cb_CameraGet_ParaInfo_CSSIZE;
		}

		/// <summary>
		/// Returns the CSSIZE object to Java as a new local reference.
		/// </summary>
		static IntPtr n_CameraGet_ParaInfo_CSSIZE (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Allavia.SDK.Aofcameralib.AllaviaCamera __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCamera> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.CameraGet_ParaInfo_CSSIZE ());
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCamera']/method[@name='CameraGet_ParaInfo_CSSIZE' and count(parameter)=0]"
		[Register ("CameraGet_ParaInfo_CSSIZE", "()Lcom/allavia/SDK/aofcameralib/Allavia_ParaInfo;", "GetCameraGet_ParaInfo_CSSIZEHandler")]
		public virtual unsafe global::Com.Allavia.SDK.Aofcameralib.Allavia_ParaInfo CameraGet_ParaInfo_CSSIZE ()
		{
			// The ID is cached after the first lookup. A wrong descriptor here would make
			// GetMethodID fail on that first call.
			if (id_CameraGet_ParaInfo_CSSIZE == IntPtr.Zero)
				id_CameraGet_ParaInfo_CSSIZE = JNIEnv.GetMethodID (class_ref, "CameraGet_ParaInfo_CSSIZE", "()Lcom/allavia/SDK/aofcameralib/Allavia_ParaInfo;");
			if (GetType () == ThresholdType)
				return global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.Allavia_ParaInfo> (JNIEnv.CallObjectMethod (Handle, id_CameraGet_ParaInfo_CSSIZE), JniHandleOwnership.TransferLocalRef);
			else
				return global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.Allavia_ParaInfo> (JNIEnv.CallNonvirtualObjectMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "CameraGet_ParaInfo_CSSIZE", "()Lcom/allavia/SDK/aofcameralib/Allavia_ParaInfo;")), JniHandleOwnership.TransferLocalRef);
		}

#pragma warning disable 0169
		/// <summary>
		/// EIS handler. It builds its delegate once and returns the same instance afterwards.
		/// </summary>
		static Delegate GetCameraGet_ParaInfo_EISHandler ()
		{
			if (cb_CameraGet_ParaInfo_EIS == null)
				cb_CameraGet_ParaInfo_EIS = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_CameraGet_ParaInfo_EIS);
			return cb_CameraGet_ParaInfo_EIS;
		}

		/// <summary>
		/// Callback that resolves the managed instance and hands the EIS result to Java.
		/// </summary>
		static IntPtr n_CameraGet_ParaInfo_EIS (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Allavia.SDK.Aofcameralib.AllaviaCamera __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCamera> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.CameraGet_ParaInfo_EIS ());
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCamera']/method[@name='CameraGet_ParaInfo_EIS' and count(parameter)=0]"
		[Register ("CameraGet_ParaInfo_EIS", "()Lcom/allavia/SDK/aofcameralib/Allavia_ParaInfo;", "GetCameraGet_ParaInfo_EISHandler")]
		public virtual unsafe global::Com.Allavia.SDK.Aofcameralib.Allavia_ParaInfo CameraGet_ParaInfo_EIS ()
		{
			// The EIS method ID is cached in its own static field.
			if (id_CameraGet_ParaInfo_EIS == IntPtr.Zero)
				id_CameraGet_ParaInfo_EIS = JNIEnv.GetMethodID (class_ref, "CameraGet_ParaInfo_EIS", "()Lcom/allavia/SDK/aofcameralib/Allavia_ParaInfo;");
			if (GetType () == ThresholdType)
				return global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.Allavia_ParaInfo> (JNIEnv.CallObjectMethod (Handle, id_CameraGet_ParaInfo_EIS), JniHandleOwnership.TransferLocalRef);
			else
				return global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.Allavia_ParaInfo> (JNIEnv.CallNonvirtualObjectMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "CameraGet_ParaInfo_EIS", "()Lcom/allavia/SDK/aofcameralib/Allavia_ParaInfo;")), JniHandleOwnership.TransferLocalRef);
		}

#pragma warning disable 0169
		/// <summary>
		/// EV handler, following the same caching rule as its neighbours.
		/// </summary>
		static Delegate GetCameraGet_ParaInfo_EVHandler ()
		{
			if (cb_CameraGet_ParaInfo_EV == null)
				cb_CameraGet_ParaInfo_EV = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_CameraGet_ParaInfo_EV);
			return cb_CameraGet_ParaInfo_EV;
		}

		/// <summary>
		/// Routes a Java call on EV to the managed getter, and through it to any override.
		/// </summary>
		static IntPtr n_CameraGet_ParaInfo_EV (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Allavia.SDK.Aofcameralib.AllaviaCamera __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCamera> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.CameraGet_ParaInfo_EV ());
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCamera']/method[@name='CameraGet_ParaInfo_EV' and count(parameter)=0]"
		[Register ("CameraGet_ParaInfo_EV", "()Lcom/allavia/SDK/aofcameralib/Allavia_ParaInfo;", "GetCameraGet_ParaInfo_EVHandler")]
		public virtual unsafe global::Com.Allavia.SDK.Aofcameralib.Allavia_ParaInfo CameraGet_ParaInfo_EV ()
		{
			// The lookup runs only while the EV ID field is still zero.
			if (id_CameraGet_ParaInfo_EV == IntPtr.Zero)
				id_CameraGet_ParaInfo_EV = JNIEnv.GetMethodID (class_ref, "CameraGet_ParaInfo_EV", "()Lcom/allavia/SDK/aofcameralib/Allavia_ParaInfo;");
			// The local reference from either branch is handed over to GetObject, so none is left
			// behind.
			if (GetType () == ThresholdType)
				return global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.Allavia_ParaInfo> (JNIEnv.CallObjectMethod (Handle, id_CameraGet_ParaInfo_EV), JniHandleOwnership.TransferLocalRef);
			else
				return global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.Allavia_ParaInfo> (JNIEnv.CallNonvirtualObjectMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "CameraGet_ParaInfo_EV", "()Lcom/allavia/SDK/aofcameralib/Allavia_ParaInfo;")), JniHandleOwnership.TransferLocalRef);
		}

#pragma warning disable 0169
		/// <summary>
		/// FLASH handler, named by the Register attribute on CameraGet_ParaInfo_FLASH.
		/// </summary>
		static Delegate GetCameraGet_ParaInfo_FLASHHandler ()
		{
			if (cb_CameraGet_ParaInfo_FLASH == null)
				cb_CameraGet_ParaInfo_FLASH = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_CameraGet_ParaInfo_FLASH);
			return cb_CameraGet_ParaInfo_FLASH;
		}

		/// <summary>
		/// Borrowed this reference, new local reference for the returned FLASH object.
		/// </summary>
		static IntPtr n_CameraGet_ParaInfo_FLASH (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Allavia.SDK.Aofcameralib.AllaviaCamera __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCamera> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.CameraGet_ParaInfo_FLASH ());
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCamera']/method[@name='CameraGet_ParaInfo_FLASH' and count(parameter)=0]"
		[Register ("CameraGet_ParaInfo_FLASH", "()Lcom/allavia/SDK/aofcameralib/Allavia_ParaInfo;", "GetCameraGet_ParaInfo_FLASHHandler")]
		public virtual unsafe global::Com.Allavia.SDK.Aofcameralib.Allavia_ParaInfo CameraGet_ParaInfo_FLASH ()
		{
			// The FLASH ID is cached here, while the nonvirtual path below looks it up on each
			// call.
			if (id_CameraGet_ParaInfo_FLASH == IntPtr.Zero)
				id_CameraGet_ParaInfo_FLASH = JNIEnv.GetMethodID (class_ref, "CameraGet_ParaInfo_FLASH", "()Lcom/allavia/SDK/aofcameralib/Allavia_ParaInfo;");
			if (GetType () == ThresholdType)
				return global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.Allavia_ParaInfo> (JNIEnv.CallObjectMethod (Handle, id_CameraGet_ParaInfo_FLASH), JniHandleOwnership.TransferLocalRef);
			else
				return global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.Allavia_ParaInfo> (JNIEnv.CallNonvirtualObjectMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "CameraGet_ParaInfo_FLASH", "()Lcom/allavia/SDK/aofcameralib/Allavia_ParaInfo;")), JniHandleOwnership.TransferLocalRef);
		}

#pragma warning disable 0169
		/// <summary>
		/// FOV handler. Its delegate is created on first request and kept in the static field.
		/// </summary>
		static Delegate GetCameraGet_ParaInfo_FOVHandler ()
		{
			if (cb_CameraGet_ParaInfo_FOV == null)
				cb_CameraGet_ParaInfo_FOV = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_CameraGet_ParaInfo_FOV);
			return cb_CameraGet_ParaInfo_FOV;
		}

		/// <summary>
		/// Callback from Java for the FOV getter.
		/// </summary>
		static IntPtr n_CameraGet_ParaInfo_FOV (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Allavia.SDK.Aofcameralib.AllaviaCamera __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCamera> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.CameraGet_ParaInfo_FOV ());
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCamera']/method[@name='CameraGet_ParaInfo_FOV' and count(parameter)=0]"
		[Register ("CameraGet_ParaInfo_FOV", "()Lcom/allavia/SDK/aofcameralib/Allavia_ParaInfo;", "GetCameraGet_ParaInfo_FOVHandler")]
		public virtual unsafe global::Com.Allavia.SDK.Aofcameralib.Allavia_ParaInfo CameraGet_ParaInfo_FOV ()
		{
			// The FOV ID field is shared by all instances, so the lookup happens at most once on
			// this branch.
			if (id_CameraGet_ParaInfo_FOV == IntPtr.Zero)
				id_CameraGet_ParaInfo_FOV = JNIEnv.GetMethodID (class_ref, "CameraGet_ParaInfo_FOV", "()Lcom/allavia/SDK/aofcameralib/Allavia_ParaInfo;");
			if (GetType () == ThresholdType)
				return global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.Allavia_ParaInfo> (JNIEnv.CallObjectMethod (Handle, id_CameraGet_ParaInfo_FOV), JniHandleOwnership.TransferLocalRef);
			else
				return global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.Allavia_ParaInfo> (JNIEnv.CallNonvirtualObjectMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "CameraGet_ParaInfo_FOV", "()Lcom/allavia/SDK/aofcameralib/Allavia_ParaInfo;")), JniHandleOwnership.TransferLocalRef);
		}

#pragma warning disable 0169
		/// <summary>
		/// ISO handler, cached the same way as the others.
		/// </summary>
		static Delegate GetCameraGet_ParaInfo_ISOHandler ()
		{
			if (cb_CameraGet_ParaInfo_ISO == null)
				cb_CameraGet_ParaInfo_ISO = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_CameraGet_ParaInfo_ISO);
			return cb_CameraGet_ParaInfo_ISO;
		}

		/// <summary>
		/// Calls the possibly overridden ISO getter for Java.
		/// </summary>
		static IntPtr n_CameraGet_ParaInfo_ISO (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Allavia.SDK.Aofcameralib.AllaviaCamera __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCamera> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.CameraGet_ParaInfo_ISO ());
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCamera']/method[@name='CameraGet_ParaInfo_ISO' and count(parameter)=0]"
		[Register ("CameraGet_ParaInfo_ISO", "()Lcom/allavia/SDK/aofcameralib/Allavia_ParaInfo;", "GetCameraGet_ParaInfo_ISOHandler")]
		public virtual unsafe global::Com.Allavia.SDK.Aofcameralib.Allavia_ParaInfo CameraGet_ParaInfo_ISO ()
		{
			// The ISO method ID is kept in its own static field.
			if (id_CameraGet_ParaInfo_ISO == IntPtr.Zero)
				id_CameraGet_ParaInfo_ISO = JNIEnv.GetMethodID (class_ref, "CameraGet_ParaInfo_ISO", "()Lcom/allavia/SDK/aofcameralib/Allavia_ParaInfo;");
			// Same dispatch choice, decided by whether the runtime type is exactly ThresholdType.
			if (GetType () == ThresholdType)
				return global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.Allavia_ParaInfo> (JNIEnv.CallObjectMethod (Handle, id_CameraGet_ParaInfo_ISO), JniHandleOwnership.TransferLocalRef);
			else
				return global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.Allavia_ParaInfo> (JNIEnv.CallNonvirtualObjectMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "CameraGet_ParaInfo_ISO", "()Lcom/allavia/SDK/aofcameralib/Allavia_ParaInfo;")), JniHandleOwnership.TransferLocalRef);
		}

#pragma warning disable 0169
		/// <summary>
		/// LOOPRECORD handler. Its delegate is built once and reused.
		/// </summary>
		static Delegate GetCameraGet_ParaInfo_LOOPRECORDHandler ()
		{
			if (cb_CameraGet_ParaInfo_LOOPRECORD == null)
				cb_CameraGet_ParaInfo_LOOPRECORD = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_CameraGet_ParaInfo_LOOPRECORD);
			return cb_CameraGet_ParaInfo_LOOPRECORD;
		}

		/// <summary>
		/// Hands the LOOPRECORD object back to Java as a new local reference.
		/// </summary>
		static IntPtr n_CameraGet_ParaInfo_LOOPRECORD (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Allavia.SDK.Aofcameralib.AllaviaCamera __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCamera> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.CameraGet_ParaInfo_LOOPRECORD ());
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCamera']/method[@name='CameraGet_ParaInfo_LOOPRECORD' and count(parameter)=0]"
		[Register ("CameraGet_ParaInfo_LOOPRECORD", "()Lcom/allavia/SDK/aofcameralib/Allavia_ParaInfo;", "GetCameraGet_ParaInfo_LOOPRECORDHandler")]
		public virtual unsafe global::Com.Allavia.SDK.Aofcameralib.Allavia_ParaInfo CameraGet_ParaInfo_LOOPRECORD ()
		{
			// Looks up and caches the LOOPRECORD method ID on first use.
			if (id_CameraGet_ParaInfo_LOOPRECORD == IntPtr.Zero)
				id_CameraGet_ParaInfo_LOOPRECORD = JNIEnv.GetMethodID (class_ref, "CameraGet_ParaInfo_LOOPRECORD", "()Lcom/allavia/SDK/aofcameralib/Allavia_ParaInfo;");
			// Both branches wrap the returned object and take over its local reference.
			if (GetType () == ThresholdType)
				return global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.Allavia_ParaInfo> (JNIEnv.CallObjectMethod (Handle, id_CameraGet_ParaInfo_LOOPRECORD), JniHandleOwnership.TransferLocalRef);
			else
				return global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.Allavia_ParaInfo> (JNIEnv.CallNonvirtualObjectMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "CameraGet_ParaInfo_LOOPRECORD", "()Lcom/allavia/SDK/aofcameralib/Allavia_ParaInfo;")), JniHandleOwnership.TransferLocalRef);
		}

#pragma warning disable 0169
		/// <summary>
		/// MOVIESIZE handler. Its Register entry and the managed getter that its callback calls are
		/// not in this file.
		/// </summary>
		static Delegate GetCameraGet_ParaInfo_MOVIESIZEHandler ()
		{
			if (cb_CameraGet_ParaInfo_MOVIESIZE == null)
				cb_CameraGet_ParaInfo_MOVIESIZE = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_CameraGet_ParaInfo_MOVIESIZE);
			return cb_CameraGet_ParaInfo_MOVIESIZE;
		}

		/// <summary>
		/// Resolves the managed instance from the borrowed this reference and calls the MOVIESIZE
		/// getter.
		/// </summary>
		static IntPtr n_CameraGet_ParaInfo_MOVIESIZE (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Allavia.SDK.Aofcameralib.AllaviaCamera __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCamera> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// ToLocalJniHandle returns a new local reference that the Java caller then owns, as
			// for the other object getters.
			return JNIEnv.ToLocalJniHandle (__this.CameraGet_ParaInfo_MOVIESIZE ());
		}
#pragma warning restore 0169
	}
}
