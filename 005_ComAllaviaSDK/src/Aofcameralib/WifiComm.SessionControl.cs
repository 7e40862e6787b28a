/*
 * Lets .NET code call the Java camera-control methods of WifiComm through JNI, and lets Java call
 * back into .NET overrides of those methods. Most Java methods get a pair of members: a public
 * virtual .NET method that calls into Java, and a static n_ callback that Java reaches through a
 * delegate built by the handler named in the Register attribute. Method IDs and delegates are
 * looked up on first use and cached in static fields; the class keeps no other state. Calls from
 * .NET make a virtual JNI call when the runtime type is exactly ThresholdType, and a nonvirtual
 * call on ThresholdClass otherwise. Array arguments are copied into Java arrays before a call and
 * copied back afterwards, so that in-place edits are seen on both sides.
 */
using System;
using Android.Runtime;

namespace Com.Allavia.SDK.Aofcameralib {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComm']"
	public partial class WifiComm : global::Java.Lang.Thread, global::Com.Allavia.SDK.Aofcameralib.IAllaviaCameraInterface {



		/// <summary>
		/// Cached delegate for the Java-to-.NET callback of SetPrivateProfile(byte[]). It stays
		/// null until the runtime first asks for the handler.
		/// </summary>
		static Delegate cb_SetPrivateProfile_arrayB;
#pragma warning disable 0169
		/// <summary>
		/// Named as the third argument of the Register attribute on SetPrivateProfile(byte[]), so
		/// the runtime reaches it by name rather than through a C# call. The null check is not
		/// locked, so two threads may each create a delegate; the last assignment is the one kept.
		/// </summary>
		static Delegate GetSetPrivateProfile_arrayBHandler ()
		{
			if (cb_SetPrivateProfile_arrayB == null)
				cb_SetPrivateProfile_arrayB = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetPrivateProfile_arrayB);
			return cb_SetPrivateProfile_arrayB;
		}

		/// <summary>
		/// Entry point when Java invokes SetPrivateProfile(byte[]) on an object with a .NET peer.
		/// It finds the managed peer for the Java this handle and copies the Java array into a
		/// managed byte array. It then calls the virtual .NET method, so a subclass override runs.
		/// </summary>
		static void n_SetPrivateProfile_arrayB (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			// DoNotTransfer leaves the JNI reference owned by the Java caller, so this callback
			// must not delete it.
			global::Com.Allavia.SDK.Aofcameralib.WifiComm __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.WifiComm> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The managed array is a copy, not a view of the Java array. Writes the override makes
			// to it reach Java only through the copy-back below.
			byte[] p0 = (byte[]) global::Android.Runtime.JNIEnv.GetArray (native_p0, JniHandleOwnership.DoNotTransfer, typeof (byte));
			__this.SetPrivateProfile (p0);
			// Copies the managed contents back into the caller's Java array, so edits made in .NET
			// are visible in Java. A null p0 means there is nothing to copy.
			if (p0 != null)
				global::Android.Runtime.JNIEnv.CopyArray (p0, native_p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// JNI method ID for SetPrivateProfile with signature ([B)V. IntPtr.Zero means it has not
		/// been looked up yet.
		/// </summary>
		static IntPtr id_SetPrivateProfile_arrayB;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComm']/method[@name='SetPrivateProfile' and count(parameter)=1 and parameter[1][@type='byte[]']]"
		[Register ("SetPrivateProfile", "([B)V", "GetSetPrivateProfile_arrayBHandler")]
		public virtual unsafe void SetPrivateProfile (byte[] p0)
		{
			// Looks up the ID once against class_ref and reuses it on later calls; "([B)V" means
			// one byte array argument and a void return.
			if (id_SetPrivateProfile_arrayB == IntPtr.Zero)
				id_SetPrivateProfile_arrayB = JNIEnv.GetMethodID (class_ref, "SetPrivateProfile", "([B)V");
			// Creates a Java byte array holding a copy of p0 as a local reference; it is the value
			// passed in the JValue below.
			IntPtr native_p0 = JNIEnv.NewArray (p0);
			// The exact-type test picks the dispatch. For a plain WifiComm, a virtual JNI call
			// lets Java dispatch normally. For a .NET subclass that overrides this method and
			// calls base, a virtual call would dispatch back into that managed override. The
			// nonvirtual call on ThresholdClass runs the Java implementation directly instead.
			if (((object) this).GetType () == ThresholdType) {
				JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_SetPrivateProfile_arrayB, new JValue (native_p0));
			} else {
				// This branch does not cache its method ID; GetMethodID runs on every call made by
				// a subclass instance.
				JNIEnv.CallNonvirtualVoidMethod (((global::Java.Lang.Object) this).Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "SetPrivateProfile", "([B)V"), new JValue (native_p0));
			}
			// After the call, copies the Java array back into p0, so changes made by the Java side
			// are visible to the caller. It then deletes the local reference, which keeps the JNI
			// local reference table from growing over repeated calls. Both steps happen only for a
			// non-null p0.
			if (p0 != null) {
				JNIEnv.CopyArray (native_p0, p0);
				JNIEnv.DeleteLocalRef (native_p0);
			}
		}

		/// <summary>
		/// Cached delegate for the two-array overload of SetPrivateProfile, filled lazily by the
		/// handler below.
		/// </summary>
		static Delegate cb_SetPrivateProfile_arrayBarrayB;
#pragma warning disable 0169
		/// <summary>
		/// Handler named in the Register attribute for the "([B[B)V" overload; the Action type has
		/// four parameters: the JNI environment, this, and the two array handles.
		/// </summary>
		static Delegate GetSetPrivateProfile_arrayBarrayBHandler ()
		{
			if (cb_SetPrivateProfile_arrayBarrayB == null)
				cb_SetPrivateProfile_arrayBarrayB = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, IntPtr>) n_SetPrivateProfile_arrayBarrayB);
			return cb_SetPrivateProfile_arrayBarrayB;
		}

		/// <summary>
		/// Java-side entry for SetPrivateProfile(byte[], byte[]). Each array is turned into its own
		/// managed copy before the override runs and is copied back after it.
		/// </summary>
		static void n_SetPrivateProfile_arrayBarrayB (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1)
		{
			global::Com.Allavia.SDK.Aofcameralib.WifiComm __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.WifiComm> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Each array handle is converted on its own, so one null array does not affect the
			// other.
			byte[] p0 = (byte[]) global::Android.Runtime.JNIEnv.GetArray (native_p0, JniHandleOwnership.DoNotTransfer, typeof (byte));
			byte[] p1 = (byte[]) global::Android.Runtime.JNIEnv.GetArray (native_p1, JniHandleOwnership.DoNotTransfer, typeof (byte));
			__this.SetPrivateProfile (p0, p1);
			// The copy-backs are independent of each other. For example, with p0 non-null and p1
			// null, only native_p0 receives the managed contents.
			if (p0 != null)
				global::Android.Runtime.JNIEnv.CopyArray (p0, native_p0);
			if (p1 != null)
				global::Android.Runtime.JNIEnv.CopyArray (p1, native_p1);
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached method ID for the "([B[B)V" signature, which takes two byte arrays and returns
		/// void.
		/// </summary>
		static IntPtr id_SetPrivateProfile_arrayBarrayB;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComm']/method[@name='SetPrivateProfile' and count(parameter)=2 and parameter[1][@type='byte[]'] and parameter[2][@type='byte[]']]"
		[Register ("SetPrivateProfile", "([B[B)V", "GetSetPrivateProfile_arrayBarrayBHandler")]
		public virtual unsafe void SetPrivateProfile (byte[] p0, byte[] p1)
		{
			if (id_SetPrivateProfile_arrayBarrayB == IntPtr.Zero)
				id_SetPrivateProfile_arrayBarrayB = JNIEnv.GetMethodID (class_ref, "SetPrivateProfile", "([B[B)V");
			// Both Java arrays are created before the call, so that both are live local references
			// while Java runs.
			IntPtr native_p0 = JNIEnv.NewArray (p0);
			IntPtr native_p1 = JNIEnv.NewArray (p1);
			// Same choice between virtual and nonvirtual dispatch as in the single-array overload,
			// with two JValue arguments in the order p0, p1.
			if (((object) this).GetType () == ThresholdType) {
				JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_SetPrivateProfile_arrayBarrayB, new JValue (native_p0), new JValue (native_p1));
			} else {
				JNIEnv.CallNonvirtualVoidMethod (((global::Java.Lang.Object) this).Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "SetPrivateProfile", "([B[B)V"), new JValue (native_p0), new JValue (native_p1));
			}
			// Each non-null argument is copied back and its local reference released. Null arrays
			// skip both steps.
			if (p0 != null) {
				JNIEnv.CopyArray (native_p0, p0);
				JNIEnv.DeleteLocalRef (native_p0);
			}
			if (p1 != null) {
				JNIEnv.CopyArray (native_p1, p1);
				JNIEnv.DeleteLocalRef (native_p1);
			}
		}

		/// <summary>
		/// Cached delegate for the overload taking a byte array and an int.
		/// </summary>
		static Delegate cb_SetPrivateProfile_arrayBI;
#pragma warning disable 0169
		/// <summary>
		/// Handler for the "([BI)V" signature. The int travels by value in the Action type, not as
		/// a handle.
		/// </summary>
		static Delegate GetSetPrivateProfile_arrayBIHandler ()
		{
			if (cb_SetPrivateProfile_arrayBI == null)
				cb_SetPrivateProfile_arrayBI = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, int>) n_SetPrivateProfile_arrayBI);
			return cb_SetPrivateProfile_arrayBI;
		}

		/// <summary>
		/// The int p1 arrives as a plain value and needs no conversion; only the byte array is
		/// copied in and out.
		/// </summary>
		static void n_SetPrivateProfile_arrayBI (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, int p1)
		{
			global::Com.Allavia.SDK.Aofcameralib.WifiComm __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.WifiComm> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			byte[] p0 = (byte[]) global::Android.Runtime.JNIEnv.GetArray (native_p0, JniHandleOwnership.DoNotTransfer, typeof (byte));
			__this.SetPrivateProfile (p0, p1);
			// Only the array can carry changes back to Java; the int is passed by value.
			if (p0 != null)
				global::Android.Runtime.JNIEnv.CopyArray (p0, native_p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached method ID for SetPrivateProfile with a byte array followed by an int.
		/// </summary>
		static IntPtr id_SetPrivateProfile_arrayBI;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComm']/method[@name='SetPrivateProfile' and count(parameter)=2 and parameter[1][@type='byte[]'] and parameter[2][@type='int']]"
		[Register ("SetPrivateProfile", "([BI)V", "GetSetPrivateProfile_arrayBIHandler")]
		public virtual unsafe void SetPrivateProfile (byte[] p0, int p1)
		{
			if (id_SetPrivateProfile_arrayBI == IntPtr.Zero)
				id_SetPrivateProfile_arrayBI = JNIEnv.GetMethodID (class_ref, "SetPrivateProfile", "([BI)V");
			// Only p0 needs a Java array; p1 is wrapped directly in a JValue.
			IntPtr native_p0 = JNIEnv.NewArray (p0);
			if (((object) this).GetType () == ThresholdType) {
				JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_SetPrivateProfile_arrayBI, new JValue (native_p0), new JValue (p1));
			} else {
				JNIEnv.CallNonvirtualVoidMethod (((global::Java.Lang.Object) this).Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "SetPrivateProfile", "([BI)V"), new JValue (native_p0), new JValue (p1));
			}
			// Copies Java's changes back into p0 and releases the Java array's local reference.
			if (p0 != null) {
				JNIEnv.CopyArray (native_p0, p0);
				JNIEnv.DeleteLocalRef (native_p0);
			}
		}

		/// <summary>
		/// Cached delegate for the int-only overload of SetPrivateProfile.
		/// </summary>
		static Delegate cb_SetPrivateProfile_I;
#pragma warning disable 0169
		/// <summary>
		/// Handler for the "(I)V" signature. The delegate type has no handle parameter beyond the
		/// environment and this.
		/// </summary>
		static Delegate GetSetPrivateProfile_IHandler ()
		{
			if (cb_SetPrivateProfile_I == null)
				cb_SetPrivateProfile_I = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int>) n_SetPrivateProfile_I);
			return cb_SetPrivateProfile_I;
		}

		/// <summary>
		/// With only an int argument there is nothing to copy back, so the callback only resolves
		/// the peer and forwards the value.
		/// </summary>
		static void n_SetPrivateProfile_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			global::Com.Allavia.SDK.Aofcameralib.WifiComm __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.WifiComm> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.SetPrivateProfile (p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached method ID for SetPrivateProfile(int).
		/// </summary>
		static IntPtr id_SetPrivateProfile_I;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComm']/method[@name='SetPrivateProfile' and count(parameter)=1 and parameter[1][@type='int']]"
		[Register ("SetPrivateProfile", "(I)V", "GetSetPrivateProfile_IHandler")]
		public virtual unsafe void SetPrivateProfile (int p0)
		{
			// Without arrays, there is no local reference to create or delete around the call.
			if (id_SetPrivateProfile_I == IntPtr.Zero)
				id_SetPrivateProfile_I = JNIEnv.GetMethodID (class_ref, "SetPrivateProfile", "(I)V");
			if (((object) this).GetType () == ThresholdType)
				JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_SetPrivateProfile_I, new JValue (p0));
			else
				JNIEnv.CallNonvirtualVoidMethod (((global::Java.Lang.Object) this).Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "SetPrivateProfile", "(I)V"), new JValue (p0));
		}

		/// <summary>
		/// Cached delegate for SetPrivateProfileWifi(int), built on first request.
		/// </summary>
		static Delegate cb_SetPrivateProfileWifi_I;
#pragma warning disable 0169
		/// <summary>
		/// Handler registered for SetPrivateProfileWifi with signature "(I)V".
		/// </summary>
		static Delegate GetSetPrivateProfileWifi_IHandler ()
		{
			if (cb_SetPrivateProfileWifi_I == null)
				cb_SetPrivateProfileWifi_I = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int>) n_SetPrivateProfileWifi_I);
			return cb_SetPrivateProfileWifi_I;
		}

		/// <summary>
		/// Forwards Java's int argument unchanged to the virtual .NET method, so an override
		/// receives the same value.
		/// </summary>
		static void n_SetPrivateProfileWifi_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			global::Com.Allavia.SDK.Aofcameralib.WifiComm __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.WifiComm> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.SetPrivateProfileWifi (p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached method ID for SetPrivateProfileWifi.
		/// </summary>
		static IntPtr id_SetPrivateProfileWifi_I;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComm']/method[@name='SetPrivateProfileWifi' and count(parameter)=1 and parameter[1][@type='int']]"
		[Register ("SetPrivateProfileWifi", "(I)V", "GetSetPrivateProfileWifi_IHandler")]
		public virtual unsafe void SetPrivateProfileWifi (int p0)
		{
			// The ID is looked up once and then reused; the call goes through the same dispatch
			// test as the other wrappers.
			if (id_SetPrivateProfileWifi_I == IntPtr.Zero)
				id_SetPrivateProfileWifi_I = JNIEnv.GetMethodID (class_ref, "SetPrivateProfileWifi", "(I)V");
			if (((object) this).GetType () == ThresholdType)
				JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_SetPrivateProfileWifi_I, new JValue (p0));
			else
				JNIEnv.CallNonvirtualVoidMethod (((global::Java.Lang.Object) this).Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "SetPrivateProfileWifi", "(I)V"), new JValue (p0));
		}

		/// <summary>
		/// Cached delegate for the two-int overload of SetRegenThmScnFle.
		/// </summary>
		static Delegate cb_SetRegenThmScnFle_II;
#pragma warning disable 0169
		/// <summary>
		/// Handler for the "(II)V" signature.
		/// </summary>
		static Delegate GetSetRegenThmScnFle_IIHandler ()
		{
			if (cb_SetRegenThmScnFle_II == null)
				cb_SetRegenThmScnFle_II = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int, int>) n_SetRegenThmScnFle_II);
			return cb_SetRegenThmScnFle_II;
		}

		/// <summary>
		/// Both ints are passed to the managed method in the order Java supplied them.
		/// </summary>
		static void n_SetRegenThmScnFle_II (IntPtr jnienv, IntPtr native__this, int p0, int p1)
		{
			global::Com.Allavia.SDK.Aofcameralib.WifiComm __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.WifiComm> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.SetRegenThmScnFle (p0, p1);
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached method ID for SetRegenThmScnFle(int, int).
		/// </summary>
		static IntPtr id_SetRegenThmScnFle_II;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComm']/method[@name='SetRegenThmScnFle' and count(parameter)=2 and parameter[1][@type='int'] and parameter[2][@type='int']]"
		[Register ("SetRegenThmScnFle", "(II)V", "GetSetRegenThmScnFle_IIHandler")]
		public virtual unsafe void SetRegenThmScnFle (int p0, int p1)
		{
			// The arguments are wrapped as two JValues in the order p0, p1, matching "(II)V".
			if (id_SetRegenThmScnFle_II == IntPtr.Zero)
				id_SetRegenThmScnFle_II = JNIEnv.GetMethodID (class_ref, "SetRegenThmScnFle", "(II)V");
			if (((object) this).GetType () == ThresholdType)
				JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_SetRegenThmScnFle_II, new JValue (p0), new JValue (p1));
			else
				JNIEnv.CallNonvirtualVoidMethod (((global::Java.Lang.Object) this).Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "SetRegenThmScnFle", "(II)V"), new JValue (p0), new JValue (p1));
		}

		/// <summary>
		/// Cached delegate for the overload of SetRegenThmScnFle that takes an int array and an
		/// int.
		/// </summary>
		static Delegate cb_SetRegenThmScnFle_arrayII;
#pragma warning disable 0169
		/// <summary>
		/// Handler for the "([II)V" signature. The first argument is an int array handle, not a
		/// byte array.
		/// </summary>
		static Delegate GetSetRegenThmScnFle_arrayIIHandler ()
		{
			if (cb_SetRegenThmScnFle_arrayII == null)
				cb_SetRegenThmScnFle_arrayII = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, int>) n_SetRegenThmScnFle_arrayII);
			return cb_SetRegenThmScnFle_arrayII;
		}

		/// <summary>
		/// Same copy-in, call, copy-back flow as the byte-array callbacks, but with int elements.
		/// </summary>
		static void n_SetRegenThmScnFle_arrayII (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, int p1)
		{
			global::Com.Allavia.SDK.Aofcameralib.WifiComm __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.WifiComm> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// typeof(int) makes GetArray produce an int[]. Passing a different element type here
			// would not match the Java "[I" array.
			int[] p0 = (int[]) global::Android.Runtime.JNIEnv.GetArray (native_p0, JniHandleOwnership.DoNotTransfer, typeof (int));
			__this.SetRegenThmScnFle (p0, p1);
			if (p0 != null)
				global::Android.Runtime.JNIEnv.CopyArray (p0, native_p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached method ID for SetRegenThmScnFle(int[], int).
		/// </summary>
		static IntPtr id_SetRegenThmScnFle_arrayII;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComm']/method[@name='SetRegenThmScnFle' and count(parameter)=2 and parameter[1][@type='int[]'] and parameter[2][@type='int']]"
		[Register ("SetRegenThmScnFle", "([II)V", "GetSetRegenThmScnFle_arrayIIHandler")]
		public virtual unsafe void SetRegenThmScnFle (int[] p0, int p1)
		{
			if (id_SetRegenThmScnFle_arrayII == IntPtr.Zero)
				id_SetRegenThmScnFle_arrayII = JNIEnv.GetMethodID (class_ref, "SetRegenThmScnFle", "([II)V");
			// NewArray builds a Java int array from p0 for the call.
			IntPtr native_p0 = JNIEnv.NewArray (p0);
			if (((object) this).GetType () == ThresholdType) {
				JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_SetRegenThmScnFle_arrayII, new JValue (native_p0), new JValue (p1));
			} else {
				JNIEnv.CallNonvirtualVoidMethod (((global::Java.Lang.Object) this).Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "SetRegenThmScnFle", "([II)V"), new JValue (native_p0), new JValue (p1));
			}
			// Java-side changes to the int array are copied back into p0 before the local
			// reference is released.
			if (p0 != null) {
				JNIEnv.CopyArray (native_p0, p0);
				JNIEnv.DeleteLocalRef (native_p0);
			}
		}

		/// <summary>
		/// Cached delegate for the parameterless SetResetWifi.
		/// </summary>
		static Delegate cb_SetResetWifi;
#pragma warning disable 0169
		/// <summary>
		/// Handler for "()V"; the delegate takes only the JNI environment and the this handle.
		/// </summary>
		static Delegate GetSetResetWifiHandler ()
		{
			if (cb_SetResetWifi == null)
				cb_SetResetWifi = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_SetResetWifi);
			return cb_SetResetWifi;
		}

		/// <summary>
		/// Java entry for SetResetWifi; it resolves the peer and calls the virtual method with no
		/// arguments.
		/// </summary>
		static void n_SetResetWifi (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Allavia.SDK.Aofcameralib.WifiComm __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.WifiComm> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.SetResetWifi ();
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached method ID for SetResetWifi.
		/// </summary>
		static IntPtr id_SetResetWifi;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComm']/method[@name='SetResetWifi' and count(parameter)=0]"
		[Register ("SetResetWifi", "()V", "GetSetResetWifiHandler")]
		public virtual unsafe void SetResetWifi ()
		{
			// With no arguments, the call carries no JValues.
			if (id_SetResetWifi == IntPtr.Zero)
				id_SetResetWifi = JNIEnv.GetMethodID (class_ref, "SetResetWifi", "()V");
			if (((object) this).GetType () == ThresholdType)
				JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_SetResetWifi);
			else
				JNIEnv.CallNonvirtualVoidMethod (((global::Java.Lang.Object) this).Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "SetResetWifi", "()V"));
		}

		/// <summary>
		/// Cached delegate for the parameterless SetStartCapture.
		/// </summary>
		static Delegate cb_SetStartCapture;
#pragma warning disable 0169
		/// <summary>
		/// Handler for the SetStartCapture callback, created once and then reused.
		/// </summary>
		static Delegate GetSetStartCaptureHandler ()
		{
			if (cb_SetStartCapture == null)
				cb_SetStartCapture = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_SetStartCapture);
			return cb_SetStartCapture;
		}

		/// <summary>
		/// Runs the .NET SetStartCapture, or its override, when Java invokes it.
		/// </summary>
		static void n_SetStartCapture (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Allavia.SDK.Aofcameralib.WifiComm __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.WifiComm> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.SetStartCapture ();
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached method ID for SetStartCapture.
		/// </summary>
		static IntPtr id_SetStartCapture;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComm']/method[@name='SetStartCapture' and count(parameter)=0]"
		[Register ("SetStartCapture", "()V", "GetSetStartCaptureHandler")]
		public virtual unsafe void SetStartCapture ()
		{
			// Same lazy lookup and exact-type dispatch as the other no-argument wrappers.
			if (id_SetStartCapture == IntPtr.Zero)
				id_SetStartCapture = JNIEnv.GetMethodID (class_ref, "SetStartCapture", "()V");
			if (((object) this).GetType () == ThresholdType)
				JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_SetStartCapture);
			else
				JNIEnv.CallNonvirtualVoidMethod (((global::Java.Lang.Object) this).Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "SetStartCapture", "()V"));
		}

		/// <summary>
		/// Cached delegate for SetStartRecord.
		/// </summary>
		static Delegate cb_SetStartRecord;
#pragma warning disable 0169
		/// <summary>
		/// Handler registered for SetStartRecord with signature "()V".
		/// </summary>
		static Delegate GetSetStartRecordHandler ()
		{
			if (cb_SetStartRecord == null)
				cb_SetStartRecord = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_SetStartRecord);
			return cb_SetStartRecord;
		}

		/// <summary>
		/// Java-to-.NET entry for SetStartRecord.
		/// </summary>
		static void n_SetStartRecord (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Allavia.SDK.Aofcameralib.WifiComm __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.WifiComm> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.SetStartRecord ();
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached method ID for SetStartRecord.
		/// </summary>
		static IntPtr id_SetStartRecord;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComm']/method[@name='SetStartRecord' and count(parameter)=0]"
		[Register ("SetStartRecord", "()V", "GetSetStartRecordHandler")]
		public virtual unsafe void SetStartRecord ()
		{
			// A subclass instance takes the nonvirtual path, so calling base here runs the Java
			// implementation rather than the managed override.
			if (id_SetStartRecord == IntPtr.Zero)
				id_SetStartRecord = JNIEnv.GetMethodID (class_ref, "SetStartRecord", "()V");
			if (((object) this).GetType () == ThresholdType)
				JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_SetStartRecord);
			else
				JNIEnv.CallNonvirtualVoidMethod (((global::Java.Lang.Object) this).Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "SetStartRecord", "()V"));
		}

		/// <summary>
		/// Cached delegate for SetStartSession.
		/// </summary>
		static Delegate cb_SetStartSession;
#pragma warning disable 0169
		/// <summary>
		/// Handler for the SetStartSession callback.
		/// </summary>
		static Delegate GetSetStartSessionHandler ()
		{
			if (cb_SetStartSession == null)
				cb_SetStartSession = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_SetStartSession);
			return cb_SetStartSession;
		}

		/// <summary>
		/// Forwards a Java call of SetStartSession to the managed peer.
		/// </summary>
		static void n_SetStartSession (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Allavia.SDK.Aofcameralib.WifiComm __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.WifiComm> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.SetStartSession ();
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached method ID for SetStartSession.
		/// </summary>
		static IntPtr id_SetStartSession;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComm']/method[@name='SetStartSession' and count(parameter)=0]"
		[Register ("SetStartSession", "()V", "GetSetStartSessionHandler")]
		public virtual unsafe void SetStartSession ()
		{
			// Lookup and dispatch follow the same pattern as the other parameterless wrappers.
			if (id_SetStartSession == IntPtr.Zero)
				id_SetStartSession = JNIEnv.GetMethodID (class_ref, "SetStartSession", "()V");
			if (((object) this).GetType () == ThresholdType)
				JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_SetStartSession);
			else
				JNIEnv.CallNonvirtualVoidMethod (((global::Java.Lang.Object) this).Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "SetStartSession", "()V"));
		}

		/// <summary>
		/// Cached delegate for SetStopCapture.
		/// </summary>
		static Delegate cb_SetStopCapture;
#pragma warning disable 0169
		/// <summary>
		/// Handler registered for SetStopCapture.
		/// </summary>
		static Delegate GetSetStopCaptureHandler ()
		{
			if (cb_SetStopCapture == null)
				cb_SetStopCapture = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_SetStopCapture);
			return cb_SetStopCapture;
		}

		/// <summary>
		/// Java entry point for SetStopCapture.
		/// </summary>
		static void n_SetStopCapture (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Allavia.SDK.Aofcameralib.WifiComm __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.WifiComm> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.SetStopCapture ();
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached method ID for SetStopCapture.
		/// </summary>
		static IntPtr id_SetStopCapture;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComm']/method[@name='SetStopCapture' and count(parameter)=0]"
		[Register ("SetStopCapture", "()V", "GetSetStopCaptureHandler")]
		public virtual unsafe void SetStopCapture ()
		{
			// One lookup per process for the plain-type path; a subclass instance looks the ID up
			// again on each call.
			if (id_SetStopCapture == IntPtr.Zero)
				id_SetStopCapture = JNIEnv.GetMethodID (class_ref, "SetStopCapture", "()V");
			if (((object) this).GetType () == ThresholdType)
				JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_SetStopCapture);
			else
				JNIEnv.CallNonvirtualVoidMethod (((global::Java.Lang.Object) this).Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "SetStopCapture", "()V"));
		}

		/// <summary>
		/// Cached delegate for SetStopDscProcedure.
		/// </summary>
		static Delegate cb_SetStopDscProcedure;
#pragma warning disable 0169
		/// <summary>
		/// Handler registered for SetStopDscProcedure with signature "()V".
		/// </summary>
		static Delegate GetSetStopDscProcedureHandler ()
		{
			if (cb_SetStopDscProcedure == null)
				cb_SetStopDscProcedure = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_SetStopDscProcedure);
			return cb_SetStopDscProcedure;
		}

		/// <summary>
		/// Java entry point for SetStopDscProcedure.
		/// </summary>
		static void n_SetStopDscProcedure (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Allavia.SDK.Aofcameralib.WifiComm __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.WifiComm> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.SetStopDscProcedure ();
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached method ID for SetStopDscProcedure.
		/// </summary>
		static IntPtr id_SetStopDscProcedure;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComm']/method[@name='SetStopDscProcedure' and count(parameter)=0]"
		[Register ("SetStopDscProcedure", "()V", "GetSetStopDscProcedureHandler")]
		public virtual unsafe void SetStopDscProcedure ()
		{
			// Same dispatch rule: a virtual call for exact ThresholdType instances, a nonvirtual
			// call otherwise.
			if (id_SetStopDscProcedure == IntPtr.Zero)
				id_SetStopDscProcedure = JNIEnv.GetMethodID (class_ref, "SetStopDscProcedure", "()V");
			if (((object) this).GetType () == ThresholdType)
				JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_SetStopDscProcedure);
			else
				JNIEnv.CallNonvirtualVoidMethod (((global::Java.Lang.Object) this).Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "SetStopDscProcedure", "()V"));
		}

		/// <summary>
		/// Cached delegate for SetStopRecord.
		/// </summary>
		static Delegate cb_SetStopRecord;
#pragma warning disable 0169
		/// <summary>
		/// Handler registered for SetStopRecord.
		/// </summary>
		static Delegate GetSetStopRecordHandler ()
		{
			if (cb_SetStopRecord == null)
				cb_SetStopRecord = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_SetStopRecord);
			return cb_SetStopRecord;
		}

		/// <summary>
		/// Java entry point for SetStopRecord.
		/// </summary>
		static void n_SetStopRecord (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Allavia.SDK.Aofcameralib.WifiComm __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.WifiComm> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.SetStopRecord ();
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached method ID for SetStopRecord.
		/// </summary>
		static IntPtr id_SetStopRecord;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComm']/method[@name='SetStopRecord' and count(parameter)=0]"
		[Register ("SetStopRecord", "()V", "GetSetStopRecordHandler")]
		public virtual unsafe void SetStopRecord ()
		{
			// Lazy ID lookup, then a call with no arguments.
			if (id_SetStopRecord == IntPtr.Zero)
				id_SetStopRecord = JNIEnv.GetMethodID (class_ref, "SetStopRecord", "()V");
			if (((object) this).GetType () == ThresholdType)
				JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_SetStopRecord);
			else
				JNIEnv.CallNonvirtualVoidMethod (((global::Java.Lang.Object) this).Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "SetStopRecord", "()V"));
		}

		/// <summary>
		/// Cached delegate for SetStopSession.
		/// </summary>
		static Delegate cb_SetStopSession;
#pragma warning disable 0169
		/// <summary>
		/// Handler registered for SetStopSession.
		/// </summary>
		static Delegate GetSetStopSessionHandler ()
		{
			if (cb_SetStopSession == null)
				cb_SetStopSession = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_SetStopSession);
			return cb_SetStopSession;
		}

		/// <summary>
		/// Java entry point for SetStopSession.
		/// </summary>
		static void n_SetStopSession (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Allavia.SDK.Aofcameralib.WifiComm __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.WifiComm> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.SetStopSession ();
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached method ID for SetStopSession.
		/// </summary>
		static IntPtr id_SetStopSession;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComm']/method[@name='SetStopSession' and count(parameter)=0]"
		[Register ("SetStopSession", "()V", "GetSetStopSessionHandler")]
		public virtual unsafe void SetStopSession ()
		{
			// Same lookup and dispatch as the other session and recording wrappers.
			if (id_SetStopSession == IntPtr.Zero)
				id_SetStopSession = JNIEnv.GetMethodID (class_ref, "SetStopSession", "()V");
			if (((object) this).GetType () == ThresholdType)
				JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_SetStopSession);
			else
				JNIEnv.CallNonvirtualVoidMethod (((global::Java.Lang.Object) this).Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "SetStopSession", "()V"));
		}

		/// <summary>
		/// Cached delegate for SetTouchFocus(int, int).
		/// </summary>
		static Delegate cb_SetTouchFocus_II;
#pragma warning disable 0169
		/// <summary>
		/// Handler for the "(II)V" SetTouchFocus callback.
		/// </summary>
		static Delegate GetSetTouchFocus_IIHandler ()
		{
			if (cb_SetTouchFocus_II == null)
				cb_SetTouchFocus_II = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int, int>) n_SetTouchFocus_II);
			return cb_SetTouchFocus_II;
		}

		/// <summary>
		/// Passes Java's two ints to the managed SetTouchFocus unchanged and in order; p0 is first
		/// and p1 second.
		/// </summary>
		static void n_SetTouchFocus_II (IntPtr jnienv, IntPtr native__this, int p0, int p1)
		{
			global::Com.Allavia.SDK.Aofcameralib.WifiComm __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.WifiComm> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.SetTouchFocus (p0, p1);
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached method ID for SetTouchFocus.
		/// </summary>
		static IntPtr id_SetTouchFocus_II;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComm']/method[@name='SetTouchFocus' and count(parameter)=2 and parameter[1][@type='int'] and parameter[2][@type='int']]"
		[Register ("SetTouchFocus", "(II)V", "GetSetTouchFocus_IIHandler")]
		public virtual unsafe void SetTouchFocus (int p0, int p1)
		{
			// The two ints go to Java as JValues in the same order they were received.
			if (id_SetTouchFocus_II == IntPtr.Zero)
				id_SetTouchFocus_II = JNIEnv.GetMethodID (class_ref, "SetTouchFocus", "(II)V");
			if (((object) this).GetType () == ThresholdType)
				JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_SetTouchFocus_II, new JValue (p0), new JValue (p1));
			else
				JNIEnv.CallNonvirtualVoidMethod (((global::Java.Lang.Object) this).Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "SetTouchFocus", "(II)V"), new JValue (p0), new JValue (p1));
		}

		/// <summary>
		/// Cached delegate for SetVideo_ENC_Attr(int).
		/// </summary>
		static Delegate cb_SetVideo_ENC_Attr_I;
#pragma warning disable 0169
		/// <summary>
		/// Handler for the "(I)V" SetVideo_ENC_Attr callback.
		/// </summary>
		static Delegate GetSetVideo_ENC_Attr_IHandler ()
		{
			if (cb_SetVideo_ENC_Attr_I == null)
				cb_SetVideo_ENC_Attr_I = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int>) n_SetVideo_ENC_Attr_I);
			return cb_SetVideo_ENC_Attr_I;
		}

		/// <summary>
		/// Forwards Java's int argument to the managed SetVideo_ENC_Attr.
		/// </summary>
		static void n_SetVideo_ENC_Attr_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			global::Com.Allavia.SDK.Aofcameralib.WifiComm __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.WifiComm> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.SetVideo_ENC_Attr (p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached method ID for SetVideo_ENC_Attr.
		/// </summary>
		static IntPtr id_SetVideo_ENC_Attr_I;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComm']/method[@name='SetVideo_ENC_Attr' and count(parameter)=1 and parameter[1][@type='int']]"
		[Register ("SetVideo_ENC_Attr", "(I)V", "GetSetVideo_ENC_Attr_IHandler")]
		public virtual unsafe void SetVideo_ENC_Attr (int p0)
		{
			// A single int argument, so no array marshalling or local-reference cleanup is needed.
			if (id_SetVideo_ENC_Attr_I == IntPtr.Zero)
				id_SetVideo_ENC_Attr_I = JNIEnv.GetMethodID (class_ref, "SetVideo_ENC_Attr", "(I)V");
			if (((object) this).GetType () == ThresholdType)
				JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_SetVideo_ENC_Attr_I, new JValue (p0));
			else
				JNIEnv.CallNonvirtualVoidMethod (((global::Java.Lang.Object) this).Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "SetVideo_ENC_Attr", "(I)V"), new JValue (p0));
		}

		/// <summary>
		/// Cached delegate for the Set_FW_Upload_Finish callback, null until first requested.
		/// </summary>
		static Delegate cb_Set_FW_Upload_Finish;
#pragma warning disable 0169
		/// <summary>
		/// Builds the delegate once with JNINativeWrapper.CreateDelegate and then returns the
		/// cached instance on later requests, like the other handlers.
		/// </summary>
		static Delegate GetSet_FW_Upload_FinishHandler ()
		{
			if (cb_Set_FW_Upload_Finish == null)
				cb_Set_FW_Upload_Finish = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_Set_FW_Upload_Finish);
			return cb_Set_FW_Upload_Finish;
		}
#pragma warning restore 0169
	}
}
