/*
 * Wraps a Java class that extends java.lang.Thread, plus four of its inner Thread classes, so
 * managed code can construct them and call the Java methods BroadcastStop, CreateUDPsocket,
 * DisableBraodcast and EnableBraodcast through JNI. Each wrapper finds its Java class through
 * class_ref, caches constructor and method IDs in static fields on first use, and keeps the Java
 * object in its Handle. Calls from C# reach Java either virtually or, when the runtime type is a
 * managed subclass, nonvirtually against ThresholdClass. Calls from Java into an overriding
 * managed subclass come back through the n_* methods, whose delegates the Get*Handler methods
 * create once and cache; they find the managed peer and call its virtual method.
 */
using System;
using Android.Runtime;

// Metadata.xml XPath class reference: 
//path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='Broadcast']"
namespace Com.Allavia.SDK.Aofcameralib
{
    /// <summary>
    /// Managed peer of the Java Broadcast class. DoNotGenerateAcw means no Java callable wrapper is
    /// emitted for this type itself, because the Java class already exists.
    /// </summary>
    [global::Android.Runtime.RegisterAttribute ("com/allavia/SDK/aofcameralib/Broadcast", DoNotGenerateAcw=true)]
    public class Broadcast : global::Java.Lang.Thread
    {
        /// <summary>
        /// Global reference to the Java class, filled in by the first read of class_ref; zero until
        /// then.
        /// </summary>
        internal static IntPtr java_class_handle;

        /// <summary>
        /// FindClass with a ref argument does the lookup only while java_class_handle is zero and
        /// returns the stored handle after that, so every member of Broadcast shares one lookup.
        /// </summary>
        internal static IntPtr class_ref {
            get {
                return JNIEnv.FindClass ("com/allavia/SDK/aofcameralib/Broadcast", ref java_class_handle);
            }
        }

        /// <summary>
        /// ThresholdClass and ThresholdType mark where this binding ends. The instance methods
        /// compare GetType() with ThresholdType to choose between a virtual and a nonvirtual Java
        /// call.
        /// </summary>
        protected override IntPtr ThresholdClass {
            get { return class_ref; }
        }

        protected override global::System.Type ThresholdType {
            get { return typeof (Broadcast); }
        }

		/// <summary>
		/// Used by the runtime to wrap a Java object that already exists; transfer says whether
		/// this wrapper takes over the passed reference.
		/// </summary>
		protected Broadcast(IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
		
		/// <summary>
		/// JNI ID of the Java constructor taking a Handler and a boolean, looked up only on the
		/// first exact-type construction.
		/// </summary>
		static IntPtr id_ctor_Landroid_os_Handler_Z;
		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='Broadcast']/constructor[@name='Broadcast' and count(parameter)=2 and parameter[1][@type='android.os.Handler'] and parameter[2][@type='boolean']]"
		[global::Android.Runtime.RegisterAttribute (".ctor", "(Landroid/os/Handler;Z)V", "")]
		public unsafe Broadcast (global::Android.OS.Handler p0, bool p1) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// Chaining to base(IntPtr.Zero, ...) leaves Handle at zero. A nonzero value here means
			// the peer is already bound to a Java object, so no second Java object may be created.
			if (((global::Java.Lang.Object) this).Handle != IntPtr.Zero)
				return;

            // For a managed subclass the Java object must be of the subclass's own Java type, so
            // the constructor is resolved by signature on GetType() instead of through the cached
            // ID on Broadcast.
            if (GetType() != typeof(Broadcast))
            {
                // StartCreateInstance allocates the Java object and SetHandle binds it with
                // TransferLocalRef. The Java constructor only runs in FinishCreateInstance, so
                // callbacks made during construction can already find this managed peer.
                SetHandle(global::Android.Runtime.JNIEnv.StartCreateInstance(GetType(), "(Landroid/os/Handler;Z)V", new JValue(p0), new JValue(p1)), JniHandleOwnership.TransferLocalRef);
                global::Android.Runtime.JNIEnv.FinishCreateInstance(((global::Java.Lang.Object) this).Handle, "(Landroid/os/Handler;Z)V", new JValue(p0), new JValue(p1));
                return;
            }

            // Exact Broadcast type: the constructor ID is looked up once and reused for every
            // later instance.
            if (id_ctor_Landroid_os_Handler_Z == IntPtr.Zero)
                id_ctor_Landroid_os_Handler_Z = JNIEnv.GetMethodID(class_ref, "<init>", "(Landroid/os/Handler;Z)V");
			SetHandle(global::Android.Runtime.JNIEnv.StartCreateInstance(class_ref, id_ctor_Landroid_os_Handler_Z, new JValue(p0), new JValue(p1)), JniHandleOwnership.TransferLocalRef);
            global::Android.Runtime.JNIEnv.FinishCreateInstance(((global::Java.Lang.Object) this).Handle, class_ref, id_ctor_Landroid_os_Handler_Z, new JValue(p0), new JValue(p1));
		}

		/// <summary>
		/// Delegate for n_BroadcastStop, created on first request. The RegisterAttribute on
		/// BroadcastStop names GetBroadcastStopHandler, which supplies this delegate when a managed
		/// subclass overrides the method.
		/// </summary>
		static Delegate cb_BroadcastStop;
		static Delegate GetBroadcastStopHandler ()
		{
			if (cb_BroadcastStop == null)
				cb_BroadcastStop = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_BroadcastStop);
			return cb_BroadcastStop;
		}

		/// <summary>
		/// Entry point from Java. It resolves the managed object for native__this with
		/// DoNotTransfer, so the reference Java passed is not taken over, then calls the virtual
		/// BroadcastStop so that a managed override runs.
		/// </summary>
		static void n_BroadcastStop (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Allavia.SDK.Aofcameralib.Broadcast __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.Broadcast> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.BroadcastStop ();
		}

		/// <summary>
		/// Method ID of BroadcastStop on Broadcast; zero until the first call.
		/// </summary>
		static IntPtr id_BroadcastStop;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='Broadcast']/method[@name='BroadcastStop' and count(parameter)=0]"
		[global::Android.Runtime.RegisterAttribute ("BroadcastStop", "()V", "GetBroadcastStopHandler")]
		public virtual unsafe void BroadcastStop ()
		{
			if (id_BroadcastStop == IntPtr.Zero)
				id_BroadcastStop = JNIEnv.GetMethodID (class_ref, "BroadcastStop", "()V");
			// When the runtime type is exactly Broadcast, a plain virtual call is used. For a
			// subclass, a virtual call would dispatch to the subclass's Java override, which calls
			// back into the managed override; if that override calls base, this would recurse
			// without end. The nonvirtual call therefore runs Broadcast's own Java implementation,
			// and its method ID is looked up on every such call rather than cached.
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_BroadcastStop);
			else
				JNIEnv.CallNonvirtualVoidMethod (((global::Java.Lang.Object) this).Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "BroadcastStop", "()V"));
		}

        /// <summary>
        /// Callback delegate for CreateUDPsocket, built the same way as for BroadcastStop, except
        /// that it has a boolean return type.
        /// </summary>
        static Delegate cb_CreateUDPsocket;
        static Delegate GetCreateUDPsocketHandler()
        {
            if (cb_CreateUDPsocket == null)
                cb_CreateUDPsocket = JNINativeWrapper.CreateDelegate((Func<IntPtr, IntPtr, bool>)n_CreateUDPsocket);
            return cb_CreateUDPsocket;
        }

        /// <summary>
        /// Hands the managed override's boolean result back to Java unchanged.
        /// </summary>
        static bool n_CreateUDPsocket(IntPtr jnienv, IntPtr native__this)
        {
            global::Com.Allavia.SDK.Aofcameralib.Broadcast __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.Broadcast>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return __this.CreateUDPsocket();
        }

        static IntPtr id_CreateUDPsocket;
        // Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='Broadcast']/method[@name='CreateUDPsocket' and count(parameter)=0]"
        [global::Android.Runtime.RegisterAttribute("CreateUDPsocket", "()Z", "GetCreateUDPsocketHandler")]
        public virtual unsafe bool CreateUDPsocket()
        {
            // Method ID cached on first use, as in BroadcastStop; the signature ()Z means no
            // arguments and a boolean result.
            if (id_CreateUDPsocket == IntPtr.Zero)
                id_CreateUDPsocket = JNIEnv.GetMethodID(class_ref, "CreateUDPsocket", "()Z");
            // Same dispatch rule as BroadcastStop; either branch returns the Java boolean as is.
            if (GetType() == ThresholdType)
                return JNIEnv.CallBooleanMethod(((global::Java.Lang.Object)this).Handle, id_CreateUDPsocket);
            else
                return JNIEnv.CallNonvirtualBooleanMethod(((global::Java.Lang.Object)this).Handle, ThresholdClass, JNIEnv.GetMethodID(ThresholdClass, "CreateUDPsocket", "()Z"));
        }

        /// <summary>
        /// Callback delegate for DisableBraodcast, created once, as for BroadcastStop.
        /// </summary>
        static Delegate cb_DisableBraodcast;
        static Delegate GetDisableBraodcastHandler()
        {
            if (cb_DisableBraodcast == null)
                cb_DisableBraodcast = JNINativeWrapper.CreateDelegate((Action<IntPtr, IntPtr>) n_DisableBraodcast);
			return cb_DisableBraodcast;
        }

        /// <summary>
        /// Finds the managed peer without taking ownership of the reference, then calls the
        /// possibly overridden DisableBraodcast.
        /// </summary>
        static void n_DisableBraodcast(IntPtr jnienv, IntPtr native__this)
        {
            global::Com.Allavia.SDK.Aofcameralib.Broadcast __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.Broadcast>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            __this.DisableBraodcast();
        }

        static IntPtr id_DisableBraodcast;
        // Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='Broadcast']/method[@name='DisableBraodcast' and count(parameter)=0]"
		[global::Android.Runtime.RegisterAttribute ("DisableBraodcast", "()V", "GetDisableBraodcastHandler")]
		public virtual unsafe void DisableBraodcast ()
		{
            // Cached after the first lookup; the name string must match the Java method exactly,
            // spelling included, or GetMethodID fails.
            if (id_DisableBraodcast == IntPtr.Zero)
                id_DisableBraodcast = JNIEnv.GetMethodID (class_ref, "DisableBraodcast", "()V");
			// Virtual call only when the runtime type is exactly Broadcast, otherwise a nonvirtual
			// call to Broadcast's implementation, as in BroadcastStop.
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_DisableBraodcast);
			else
				JNIEnv.CallNonvirtualVoidMethod (((global::Java.Lang.Object) this).Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "DisableBraodcast", "()V"));
		}

		/// <summary>
		/// Callback delegate for EnableBraodcast, created on first request and then reused.
		/// </summary>
		static Delegate cb_EnableBraodcast;
		static Delegate GetEnableBraodcastHandler ()
		{
			if (cb_EnableBraodcast == null)
				cb_EnableBraodcast = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_EnableBraodcast);
			return cb_EnableBraodcast;
		}

		/// <summary>
		/// Java-to-managed entry for EnableBraodcast; it resolves the peer and calls the virtual
		/// method.
		/// </summary>
		static void n_EnableBraodcast (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Allavia.SDK.Aofcameralib.Broadcast __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.Broadcast> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.EnableBraodcast ();
		}

		static IntPtr id_EnableBraodcast;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='Broadcast']/method[@name='EnableBraodcast' and count(parameter)=0]"
		[global::Android.Runtime.RegisterAttribute ("EnableBraodcast", "()V", "GetEnableBraodcastHandler")]
		public virtual unsafe void EnableBraodcast ()
		{
			// Method ID cached on first use and shared by all Broadcast instances.
			if (id_EnableBraodcast == IntPtr.Zero)
				id_EnableBraodcast = JNIEnv.GetMethodID (class_ref, "EnableBraodcast", "()V");
			// Same virtual or nonvirtual choice as the other instance methods, for the same
			// reason.
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_EnableBraodcast);
			else
				JNIEnv.CallNonvirtualVoidMethod (((global::Java.Lang.Object) this).Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "EnableBraodcast", "()V"));
		}
		
        /// <summary>
        /// Wraps the Java inner class UDPClientRxThread; the $ in the JNI name marks it as nested
        /// in Broadcast. It also extends Thread.
        /// </summary>
        [global::Android.Runtime.RegisterAttribute ("com/allavia/SDK/aofcameralib/Broadcast$UDPClientRxThread", DoNotGenerateAcw=true)]
        public class UDPClientRxThread : global::Java.Lang.Thread
        {
			/// <summary>
			/// Class handle of its own, separate from Broadcast's, so that its constructor lookups
			/// target the inner class.
			/// </summary>
			internal static IntPtr java_class_handle;

			/// <summary>
			/// Same caching lookup as Broadcast.class_ref, keyed to this inner class's own handle
			/// field.
			/// </summary>
			internal static IntPtr class_ref {
				get {
					return JNIEnv.FindClass ("com/allavia/SDK/aofcameralib/Broadcast$UDPClientRxThread", ref java_class_handle);
				}
			}

			/// <summary>
			/// Threshold values for this inner class; the class declares no bound methods of its
			/// own to use them.
			/// </summary>
			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			protected override global::System.Type ThresholdType {
				get { return typeof (UDPClientRxThread); }
			}

			/// <summary>
			/// Wraps an existing Java object, as the Broadcast protected constructor does.
			/// </summary>
			protected UDPClientRxThread(IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

			/// <summary>
			/// Constructor ID for the form whose only argument is a Broadcast, the outer instance
			/// passed in as __self.
			/// </summary>
			static IntPtr id_ctor_Lcom_allavia_SDK_aofcameralib_Broadcast_;
			// Metadata.xml XPath constructor reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='Broadcast.UDPClientRxThread']/constructor[@name='Broadcast.UDPClientRxThread' and count(parameter)=1 and parameter[1][@type='com.allavia.SDK.aofcameralib.Broadcast']]"
			[global::Android.Runtime.RegisterAttribute (".ctor", "(Lcom/allavia/SDK/aofcameralib/Broadcast;)V", "")]
			public unsafe UDPClientRxThread (global::Com.Allavia.SDK.Aofcameralib.Broadcast __self) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
			{
				// Nonzero Handle means the peer is already bound, so construction stops here.
				if (((global::Java.Lang.Object) this).Handle != IntPtr.Zero)
					return;

                // A subclass builds its signature from the JNI name of GetType().DeclaringType.
                // For example, a subclass declared inside Broadcast gives DeclaringType Broadcast,
                // which yields the same (L...Broadcast;)V form as the cached path.
                if (GetType() != typeof(UDPClientRxThread))
                {
                    // Allocate and bind first, then run the Java constructor with __self, in that
                    // order, as in Broadcast's constructor.
                    SetHandle(global::Android.Runtime.JNIEnv.StartCreateInstance(GetType(), "(L" + global::Android.Runtime.JNIEnv.GetJniName(GetType().DeclaringType) + ";)V", new JValue(__self)), JniHandleOwnership.TransferLocalRef);
                    global::Android.Runtime.JNIEnv.FinishCreateInstance(((global::Java.Lang.Object) this).Handle, "(L" + global::Android.Runtime.JNIEnv.GetJniName(GetType().DeclaringType) + ";)V", new JValue(__self));
                    return;
                }

                // Exact type: the constructor ID is looked up once on this inner class and reused.
                if (id_ctor_Lcom_allavia_SDK_aofcameralib_Broadcast_ == IntPtr.Zero)
                    id_ctor_Lcom_allavia_SDK_aofcameralib_Broadcast_ = JNIEnv.GetMethodID (class_ref, "<init>", "(Lcom/allavia/SDK/aofcameralib/Broadcast;)V");
				// TransferLocalRef hands the new local reference to this wrapper before
				// FinishCreateInstance runs the Java constructor.
				SetHandle(global::Android.Runtime.JNIEnv.StartCreateInstance (class_ref, id_ctor_Lcom_allavia_SDK_aofcameralib_Broadcast_, new JValue (__self)), JniHandleOwnership.TransferLocalRef);
				global::Android.Runtime.JNIEnv.FinishCreateInstance (((global::Java.Lang.Object) this).Handle, class_ref, id_ctor_Lcom_allavia_SDK_aofcameralib_Broadcast_, new JValue (__self));
			}
        }

        /// <summary>
        /// Wraps UDPClientRxThread122, another inner Thread class of Broadcast, using the same
        /// pattern with its own class handle and constructor ID.
        /// </summary>
        [global::Android.Runtime.RegisterAttribute ("com/allavia/SDK/aofcameralib/Broadcast$UDPClientRxThread122", DoNotGenerateAcw=true)]
        public class UDPClientRxThread122 : global::Java.Lang.Thread
        {
			/// <summary>
			/// Independent of the other inner classes' handles, even though the field has the same
			/// name.
			/// </summary>
			internal static IntPtr java_class_handle;

			internal static IntPtr class_ref {
				get {
					// Lookup string must match the Java inner class name exactly.
					return JNIEnv.FindClass ("com/allavia/SDK/aofcameralib/Broadcast$UDPClientRxThread122", ref java_class_handle);
				}
			}

			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			protected override global::System.Type ThresholdType {
				get { return typeof (UDPClientRxThread122); }
			}

			/// <summary>
			/// Runtime constructor for wrapping an existing Java object.
			/// </summary>
			protected UDPClientRxThread122(IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

			/// <summary>
			/// Constructor ID for the single-Broadcast-argument form, cached separately from
			/// UDPClientRxThread's.
			/// </summary>
			static IntPtr id_ctor_Lcom_allavia_SDK_aofcameralib_Broadcast_;
			// Metadata.xml XPath constructor reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='Broadcast.UDPClientRxThread122']/constructor[@name='Broadcast.UDPClientRxThread122' and count(parameter)=1 and parameter[1][@type='com.allavia.SDK.aofcameralib.Broadcast']]"
            [global::Android.Runtime.RegisterAttribute (".ctor", "(Lcom/allavia/SDK/aofcameralib/Broadcast;)V", "")]
            public unsafe UDPClientRxThread122 (global::Com.Allavia.SDK.Aofcameralib.Broadcast __self) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
			{
                // Stops if the peer already has a Java object.
                if (((global::Java.Lang.Object) this).Handle != IntPtr.Zero)
					return;

                // Subclass path: the signature is built from the declaring type and the
                // constructor is resolved on the subclass's Java type.
                if (GetType() != typeof(UDPClientRxThread122))
                {
                    SetHandle(global::Android.Runtime.JNIEnv.StartCreateInstance(GetType(), "(L" + global::Android.Runtime.JNIEnv.GetJniName(GetType().DeclaringType) + ";)V", new JValue(__self)), JniHandleOwnership.TransferLocalRef);
                    global::Android.Runtime.JNIEnv.FinishCreateInstance(((global::Java.Lang.Object) this).Handle, "(L" + global::Android.Runtime.JNIEnv.GetJniName(GetType().DeclaringType) + ";)V", new JValue(__self));
                    return;
                }

                // Exact type: the ID is resolved once and reused.
                if (id_ctor_Lcom_allavia_SDK_aofcameralib_Broadcast_ == IntPtr.Zero)
                    id_ctor_Lcom_allavia_SDK_aofcameralib_Broadcast_ = JNIEnv.GetMethodID (class_ref, "<init>", "(Lcom/allavia/SDK/aofcameralib/Broadcast;)V");
				// Binds the allocated object before the Java constructor runs with __self.
				SetHandle(global::Android.Runtime.JNIEnv.StartCreateInstance (class_ref, id_ctor_Lcom_allavia_SDK_aofcameralib_Broadcast_, new JValue (__self)), JniHandleOwnership.TransferLocalRef);
				global::Android.Runtime.JNIEnv.FinishCreateInstance (((global::Java.Lang.Object) this).Handle, class_ref, id_ctor_Lcom_allavia_SDK_aofcameralib_Broadcast_, new JValue (__self));
			}
        }

        /// <summary>
        /// Wraps the inner Thread class UDPClientTxThread with the same construction pattern as
        /// UDPClientRxThread.
        /// </summary>
        [global::Android.Runtime.RegisterAttribute ("com/allavia/SDK/aofcameralib/Broadcast$UDPClientTxThread", DoNotGenerateAcw=true)]
        public class UDPClientTxThread : global::Java.Lang.Thread
        {
			/// <summary>
			/// This class's own cached class reference.
			/// </summary>
			internal static IntPtr java_class_handle;

			internal static IntPtr class_ref {
				get {
					return JNIEnv.FindClass ("com/allavia/SDK/aofcameralib/Broadcast$UDPClientTxThread", ref java_class_handle);
				}
			}

			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			protected override global::System.Type ThresholdType {
				get { return typeof (UDPClientTxThread); }
			}

			/// <summary>
			/// Wraps an existing Java object.
			/// </summary>
			protected UDPClientTxThread(IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

			/// <summary>
			/// Constructor ID taking the outer Broadcast, cached after its first lookup.
			/// </summary>
			static IntPtr id_ctor_Lcom_allavia_SDK_aofcameralib_Broadcast_;
			// Metadata.xml XPath constructor reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='Broadcast.UDPClientTxThread']/constructor[@name='Broadcast.UDPClientTxThread' and count(parameter)=1 and parameter[1][@type='com.allavia.SDK.aofcameralib.Broadcast']]"
			[global::Android.Runtime.RegisterAttribute (".ctor", "(Lcom/allavia/SDK/aofcameralib/Broadcast;)V", "")]
			public unsafe UDPClientTxThread (global::Com.Allavia.SDK.Aofcameralib.Broadcast __self) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
			{
				// Already bound: no new Java object.
				if (((global::Java.Lang.Object) this).Handle != IntPtr.Zero)
					return;

                // Subclass path, with the signature derived from the declaring type.
                if (GetType() != typeof(UDPClientTxThread))
                {
                    SetHandle(global::Android.Runtime.JNIEnv.StartCreateInstance(GetType(), "(L" + global::Android.Runtime.JNIEnv.GetJniName(GetType().DeclaringType) + ";)V", new JValue(__self)), JniHandleOwnership.TransferLocalRef);
                    global::Android.Runtime.JNIEnv.FinishCreateInstance(((global::Java.Lang.Object) this).Handle, "(L" + global::Android.Runtime.JNIEnv.GetJniName(GetType().DeclaringType) + ";)V", new JValue(__self));
                    return;
                }

                // Exact-type path with the cached ID.
                if (id_ctor_Lcom_allavia_SDK_aofcameralib_Broadcast_ == IntPtr.Zero)
                    id_ctor_Lcom_allavia_SDK_aofcameralib_Broadcast_ = JNIEnv.GetMethodID (class_ref, "<init>", "(Lcom/allavia/SDK/aofcameralib/Broadcast;)V");
				// Allocate, bind, then construct, as in the other constructors.
				SetHandle(global::Android.Runtime.JNIEnv.StartCreateInstance (class_ref, id_ctor_Lcom_allavia_SDK_aofcameralib_Broadcast_, new JValue (__self)), JniHandleOwnership.TransferLocalRef);
				global::Android.Runtime.JNIEnv.FinishCreateInstance (((global::Java.Lang.Object) this).Handle, class_ref, id_ctor_Lcom_allavia_SDK_aofcameralib_Broadcast_, new JValue (__self));
			}
        }

        /// <summary>
        /// Wraps the inner Thread class UDPClientTxThread122 with the same pattern and its own
        /// class handle.
        /// </summary>
        [global::Android.Runtime.RegisterAttribute ("com/allavia/SDK/aofcameralib/Broadcast$UDPClientTxThread122", DoNotGenerateAcw=true)]
        public class UDPClientTxThread122 : global::Java.Lang.Thread
        {
			/// <summary>
			/// Cached class reference for this inner class only.
			/// </summary>
			internal static IntPtr java_class_handle;

			internal static IntPtr class_ref {
				get {
					return JNIEnv.FindClass ("com/allavia/SDK/aofcameralib/Broadcast$UDPClientTxThread122", ref java_class_handle);
				}
			}

			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			protected override global::System.Type ThresholdType {
				get { return typeof (UDPClientTxThread122); }
			}

			/// <summary>
			/// Wraps an existing Java object.
			/// </summary>
			protected UDPClientTxThread122(IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

			/// <summary>
			/// Constructor ID taking the outer Broadcast, cached separately from the other inner
			/// classes.
			/// </summary>
			static IntPtr id_ctor_Lcom_allavia_SDK_aofcameralib_Broadcast_;
			// Metadata.xml XPath constructor reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='Broadcast.UDPClientTxThread122']/constructor[@name='Broadcast.UDPClientTxThread122' and count(parameter)=1 and parameter[1][@type='com.allavia.SDK.aofcameralib.Broadcast']]"
            [global::Android.Runtime.RegisterAttribute (".ctor", "(Lcom/allavia/SDK/aofcameralib/Broadcast;)V", "")]
            public unsafe UDPClientTxThread122 (global::Com.Allavia.SDK.Aofcameralib.Broadcast __self) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
			{
                // Already bound: construction ends.
                if (((global::Java.Lang.Object) this).Handle != IntPtr.Zero)
					return;

                // Subclass path, with the signature derived from the declaring type.
                if (GetType() != typeof(UDPClientTxThread122))
                {
                    SetHandle(global::Android.Runtime.JNIEnv.StartCreateInstance(GetType(), "(L" + global::Android.Runtime.JNIEnv.GetJniName(GetType().DeclaringType) + ";)V", new JValue(__self)), JniHandleOwnership.TransferLocalRef);
                    global::Android.Runtime.JNIEnv.FinishCreateInstance(((global::Java.Lang.Object) this).Handle, "(L" + global::Android.Runtime.JNIEnv.GetJniName(GetType().DeclaringType) + ";)V", new JValue(__self));
                    return;
                }

                // Exact-type path: look up once, then reuse.
                if (id_ctor_Lcom_allavia_SDK_aofcameralib_Broadcast_ == IntPtr.Zero)
                    id_ctor_Lcom_allavia_SDK_aofcameralib_Broadcast_ = JNIEnv.GetMethodID (class_ref, "<init>", "(Lcom/allavia/SDK/aofcameralib/Broadcast;)V");
				// Binds the new local reference, after which FinishCreateInstance runs the Java
				// constructor with __self.
				SetHandle(global::Android.Runtime.JNIEnv.StartCreateInstance (class_ref, id_ctor_Lcom_allavia_SDK_aofcameralib_Broadcast_, new JValue (__self)), JniHandleOwnership.TransferLocalRef);
				global::Android.Runtime.JNIEnv.FinishCreateInstance (((global::Java.Lang.Object) this).Handle, class_ref, id_ctor_Lcom_allavia_SDK_aofcameralib_Broadcast_, new JValue (__self));
			}
        }
    }
}
