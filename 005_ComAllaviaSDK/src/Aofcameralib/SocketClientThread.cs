/*
 * Wraps the Java thread class SocketClientThread and its two inner classes so .NET code can create
 * and drive them through JNI. Each wrapper method looks up its Java method ID once, caches it in a
 * static field, and then calls into Java on this object's Handle. Static n_ handlers run the other
 * way: when Java calls one of these methods on an object whose managed type overrides it, the
 * handler finds the managed peer and calls the override. A SocketClientThread must be built from a
 * WifiComm122 before any method or the clientThreadHandler field is used, because every call
 * depends on Handle.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Allavia.SDK.Aofcameralib
{
    /// <summary>
    /// Binds the managed type to the existing Java class named in the attribute; DoNotGenerateAcw
    /// keeps the build from emitting a second Java class of the same name.
    /// </summary>
    [global::Android.Runtime.Register("com/allavia/SDK/aofcameralib/SocketClientThread", DoNotGenerateAcw = true)]
    public class SocketClientThread : global::Java.Lang.Thread
    {
        /// <summary>
        /// Holds the cached JNI reference to the Java class, filled on first use by FindClass
        /// through the ref argument.
        /// </summary>
        internal new static IntPtr java_class_handle;
        /// <summary>
        /// Resolves the Java class lazily; every method ID and field ID lookup in this type goes
        /// through it, so the first access pays the FindClass cost and later accesses reuse
        /// java_class_handle.
        /// </summary>
        internal new static IntPtr class_ref
        {
            get
            {
                return JNIEnv.FindClass("com/allavia/SDK/aofcameralib/SocketClientThread", ref java_class_handle);
            }
        }

        /// <summary>
        /// Gives the Java class that the nonvirtual call paths target when a managed subclass is in
        /// play.
        /// </summary>
        protected override IntPtr ThresholdClass
        {
            get { return class_ref; }
        }

        /// <summary>
        /// Compared against GetType() in every wrapper method: equal means the object is exactly
        /// this binding type, so an ordinary virtual Java call is made.
        /// </summary>
        protected override global::System.Type ThresholdType
        {
            get { return typeof(SocketClientThread); }
        }

        /// <summary>
        /// Used when the runtime wraps an existing Java object, for example one passed into a
        /// handler, instead of creating a new one; transfer says who owns the incoming reference.
        /// </summary>
        protected SocketClientThread(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        /// <summary>
        /// Cached constructor method ID for the "(WifiComm122)V" signature, looked up only on the
        /// first non-subclass construction.
        /// </summary>
        static IntPtr id_ctor_Lcom_allavia_SDK_aofcameralib_WifiComm122_;
        // Metadata.xml XPath constructor reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='SocketClientThread']/constructor[@name='SocketClientThread' and count(parameter)=1 and parameter[1][@type='com.allavia.SDK.aofcameralib.WifiComm122']]"
        [Register(".ctor", "(Lcom/allavia/SDK/aofcameralib/WifiComm122;)V", "")]
        public unsafe SocketClientThread(global::Com.Allavia.SDK.Aofcameralib.WifiComm122 p0)
            : base(IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
        {
            // If a Java peer is already bound to this object, nothing more is created, so the
            // constructor never makes two Java objects for one managed object.
            if (Handle != IntPtr.Zero)
                return;

            // A managed subclass needs a Java object of its own generated Java type, not the bound
            // class, so Java-side virtual calls can reach its overrides; the signature string is
            // used because no cached ID fits that other class.
            if (GetType() != typeof(SocketClientThread))
            {
                // StartCreateInstance returns a local reference, and TransferLocalRef hands it to
                // SetHandle, which takes ownership of it.
                SetHandle(
                        JNIEnv.StartCreateInstance(GetType(), "(Lcom/allavia/SDK/aofcameralib/WifiComm122;)V", new JValue(p0)),
                        JniHandleOwnership.TransferLocalRef);
                // Runs the Java constructor only after Handle is set, so any callback the
                // constructor triggers can already find this managed peer.
                JNIEnv.FinishCreateInstance(Handle, "(Lcom/allavia/SDK/aofcameralib/WifiComm122;)V", new JValue(p0));
                return;
            }

            // The method ID lookup is skipped once it has been cached, so later constructions only
            // pay for the allocation.
            if (id_ctor_Lcom_allavia_SDK_aofcameralib_WifiComm122_ == IntPtr.Zero)
                id_ctor_Lcom_allavia_SDK_aofcameralib_WifiComm122_ = JNIEnv.GetMethodID(class_ref, "<init>", "(Lcom/allavia/SDK/aofcameralib/WifiComm122;)V");
            // Same two-step create-then-initialise sequence as the subclass path, but against
            // class_ref and the cached constructor ID.
            SetHandle(
                    JNIEnv.StartCreateInstance(class_ref, id_ctor_Lcom_allavia_SDK_aofcameralib_WifiComm122_, new JValue(p0)),
                    JniHandleOwnership.TransferLocalRef);
            JNIEnv.FinishCreateInstance(Handle, class_ref, id_ctor_Lcom_allavia_SDK_aofcameralib_WifiComm122_, new JValue(p0));
        }

        /// <summary>
        /// Caches the delegate that Java uses to reach n_ClientCloseSocket, so it is built at most
        /// once.
        /// </summary>
        static Delegate cb_ClientCloseSocket;
#pragma warning disable 0169
        /// <summary>
        /// Named in the Register attribute on ClientCloseSocket and reached through that name
        /// rather than through a direct call, which is why the unused-member warning is switched
        /// off around it.
        /// </summary>
        static Delegate GetClientCloseSocketHandler()
        {
            if (cb_ClientCloseSocket == null)
                cb_ClientCloseSocket = JNINativeWrapper.CreateDelegate((Func<IntPtr, IntPtr, bool>)n_ClientCloseSocket);
            return cb_ClientCloseSocket;
        }

        /// <summary>
        /// Entry point when Java calls ClientCloseSocket on an object with a managed override:
        /// jnienv and native__this arrive from Java, and the bool result goes back as the Java
        /// boolean.
        /// </summary>
        static bool n_ClientCloseSocket(IntPtr jnienv, IntPtr native__this)
        {
            // DoNotTransfer because the reference belongs to the Java caller; GetObject only finds
            // or wraps the managed peer.
            global::Com.Allavia.SDK.Aofcameralib.SocketClientThread __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.SocketClientThread>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return __this.ClientCloseSocket();
        }
#pragma warning restore 0169

        /// <summary>
        /// Cached method ID for ClientCloseSocket with descriptor "()Z", meaning no arguments and a
        /// boolean result.
        /// </summary>
        static IntPtr id_ClientCloseSocket;
        // Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='SocketClientThread']/method[@name='ClientCloseSocket' and count(parameter)=0]"
        [Register("ClientCloseSocket", "()Z", "GetClientCloseSocketHandler")]
        public virtual unsafe bool ClientCloseSocket()
        {
            if (id_ClientCloseSocket == IntPtr.Zero)
                id_ClientCloseSocket = JNIEnv.GetMethodID(class_ref, "ClientCloseSocket", "()Z");
            // A managed subclass that overrides this method and calls base would loop back into
            // itself through a virtual Java call, so for subclasses the Java implementation is
            // called nonvirtually on ThresholdClass; that method ID is not cached.
            if (GetType() == ThresholdType)
                return JNIEnv.CallBooleanMethod(Handle, id_ClientCloseSocket);
            else
                return JNIEnv.CallNonvirtualBooleanMethod(Handle, ThresholdClass, JNIEnv.GetMethodID(ThresholdClass, "ClientCloseSocket", "()Z"));
        }

        /// <summary>
        /// Delegate cache for the Java-to-managed path of ClientSendMessage, whose descriptor
        /// "([BI)V" takes a byte array and an int.
        /// </summary>
        static Delegate cb_ClientSendMessage_arrayBI;
#pragma warning disable 0169
        static Delegate GetClientSendMessage_arrayBIHandler()
        {
            if (cb_ClientSendMessage_arrayBI == null)
                cb_ClientSendMessage_arrayBI = JNINativeWrapper.CreateDelegate((Action<IntPtr, IntPtr, IntPtr, Int32>)n_ClientSendMessage_arrayBI);
            return cb_ClientSendMessage_arrayBI;
        }

        /// <summary>
        /// Java passes the array as a JNI reference; it is copied into a managed byte[] before the
        /// override runs.
        /// </summary>
        static void n_ClientSendMessage_arrayBI(IntPtr jnienv, IntPtr native__this, IntPtr native_p0, int p1)
        {
            global::Com.Allavia.SDK.Aofcameralib.SocketClientThread __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.SocketClientThread>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            // GetArray builds a managed copy of the Java array's contents, so changes the override
            // makes are not yet visible to Java.
            byte[] p0 = (byte[])JNIEnv.GetArray(native_p0, JniHandleOwnership.DoNotTransfer, typeof(byte));
            __this.ClientSendMessage(p0, p1);
            // Copies the managed array back so the Java caller sees any bytes the override wrote;
            // skipped when Java passed no array.
            if (p0 != null)
                JNIEnv.CopyArray(p0, native_p0);
        }
#pragma warning restore 0169

        /// <summary>
        /// Cached method ID for ClientSendMessage; p0 is the byte array and p1 the int argument.
        /// </summary>
        static IntPtr id_ClientSendMessage_arrayBI;
        // Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='SocketClientThread']/method[@name='ClientSendMessage' and count(parameter)=2 and parameter[1][@type='byte[]'] and parameter[2][@type='int']]"
        [Register("ClientSendMessage", "([BI)V", "GetClientSendMessage_arrayBIHandler")]
        public virtual unsafe void ClientSendMessage(byte[] p0, int p1)
        {
            if (id_ClientSendMessage_arrayBI == IntPtr.Zero)
                id_ClientSendMessage_arrayBI = JNIEnv.GetMethodID(class_ref, "ClientSendMessage", "([BI)V");
            // Makes a Java array holding a copy of p0, since Java cannot read the managed array
            // directly.
            IntPtr native_p0 = JNIEnv.NewArray(p0);
            // Same virtual-or-nonvirtual choice as ClientCloseSocket, with the array reference and
            // the int passed as JValues.
            if (GetType() == ThresholdType)
                JNIEnv.CallVoidMethod(Handle, id_ClientSendMessage_arrayBI, new JValue(native_p0), new JValue(p1));
            else
                JNIEnv.CallNonvirtualVoidMethod(Handle, ThresholdClass, JNIEnv.GetMethodID(ThresholdClass, "ClientSendMessage", "([BI)V"), new JValue(native_p0), new JValue(p1));
            // Copies the Java array back into p0 so any writes the Java side made are visible to
            // the caller, then frees the local reference made by NewArray; both steps depend on p0
            // being non-null.
            if (p0 != null)
            {
                JNIEnv.CopyArray(native_p0, p0);
                // Deleting the local reference right away keeps repeated sends from filling the
                // JNI local reference table.
                JNIEnv.DeleteLocalRef(native_p0);
            }
        }

        /// <summary>
        /// Delegate cache for CreateWatchDogTimer, built at most once on first request.
        /// </summary>
        static Delegate cb_CreateWatchDogTimer;
#pragma warning disable 0169
        static Delegate GetCreateWatchDogTimerHandler()
        {
            if (cb_CreateWatchDogTimer == null)
                cb_CreateWatchDogTimer = JNINativeWrapper.CreateDelegate((Action<IntPtr, IntPtr>)n_CreateWatchDogTimer);
            return cb_CreateWatchDogTimer;
        }

        /// <summary>
        /// Routes a Java call to CreateWatchDogTimer to the managed override on the object found
        /// from native__this.
        /// </summary>
        static void n_CreateWatchDogTimer(IntPtr jnienv, IntPtr native__this)
        {
            global::Com.Allavia.SDK.Aofcameralib.SocketClientThread __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.SocketClientThread>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            __this.CreateWatchDogTimer();
        }
#pragma warning restore 0169

        /// <summary>
        /// Cached ID for CreateWatchDogTimer, descriptor "()V": no arguments and no result.
        /// </summary>
        static IntPtr id_CreateWatchDogTimer;
        // Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='SocketClientThread']/method[@name='CreateWatchDogTimer' and count(parameter)=0]"
        [Register("CreateWatchDogTimer", "()V", "GetCreateWatchDogTimerHandler")]
        public virtual unsafe void CreateWatchDogTimer()
        {
            // Lookup is done once; the following virtual-or-nonvirtual branch matches
            // ClientCloseSocket.
            if (id_CreateWatchDogTimer == IntPtr.Zero)
                id_CreateWatchDogTimer = JNIEnv.GetMethodID(class_ref, "CreateWatchDogTimer", "()V");
            if (GetType() == ThresholdType)
                JNIEnv.CallVoidMethod(Handle, id_CreateWatchDogTimer);
            else
                JNIEnv.CallNonvirtualVoidMethod(Handle, ThresholdClass, JNIEnv.GetMethodID(ThresholdClass, "CreateWatchDogTimer", "()V"));
        }

        /// <summary>
        /// Delegate cache for EnableTCP; the handler and wrapper below use the same pattern as
        /// CreateWatchDogTimer.
        /// </summary>
        static Delegate cb_EnableTCP;
#pragma warning disable 0169
        static Delegate GetEnableTCPHandler()
        {
            if (cb_EnableTCP == null)
                cb_EnableTCP = JNINativeWrapper.CreateDelegate((Action<IntPtr, IntPtr>)n_EnableTCP);
            return cb_EnableTCP;
        }

        static void n_EnableTCP(IntPtr jnienv, IntPtr native__this)
        {
            global::Com.Allavia.SDK.Aofcameralib.SocketClientThread __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.SocketClientThread>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            __this.EnableTCP();
        }
#pragma warning restore 0169

        /// <summary>
        /// Cached ID for EnableTCP, descriptor "()V".
        /// </summary>
        static IntPtr id_EnableTCP;
        // Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='SocketClientThread']/method[@name='EnableTCP' and count(parameter)=0]"
        [Register("EnableTCP", "()V", "GetEnableTCPHandler")]
        public virtual unsafe void EnableTCP()
        {
            if (id_EnableTCP == IntPtr.Zero)
                id_EnableTCP = JNIEnv.GetMethodID(class_ref, "EnableTCP", "()V");
            if (GetType() == ThresholdType)
                JNIEnv.CallVoidMethod(Handle, id_EnableTCP);
            else
                JNIEnv.CallNonvirtualVoidMethod(Handle, ThresholdClass, JNIEnv.GetMethodID(ThresholdClass, "EnableTCP", "()V"));
        }

        /// <summary>
        /// Delegate cache for TcpStop, used by the Java-to-managed handler below.
        /// </summary>
        static Delegate cb_TcpStop;
#pragma warning disable 0169
        static Delegate GetTcpStopHandler()
        {
            if (cb_TcpStop == null)
                cb_TcpStop = JNINativeWrapper.CreateDelegate((Action<IntPtr, IntPtr>)n_TcpStop);
            return cb_TcpStop;
        }

        static void n_TcpStop(IntPtr jnienv, IntPtr native__this)
        {
            global::Com.Allavia.SDK.Aofcameralib.SocketClientThread __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.SocketClientThread>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            __this.TcpStop();
        }
#pragma warning restore 0169
        /// <summary>
        /// Cached ID for TcpStop, descriptor "()V".
        /// </summary>
        static IntPtr id_TcpStop;
        // Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='SocketClientThread']/method[@name='TcpStop' and count(parameter)=0]"
        [Register("TcpStop", "()V", "GetTcpStopHandler")]
        public virtual unsafe void TcpStop()
        {
            // Looked up once; subclasses again get a nonvirtual call on ThresholdClass so a base
            // call from an override reaches Java.
            if (id_TcpStop == IntPtr.Zero)
                id_TcpStop = JNIEnv.GetMethodID(class_ref, "TcpStop", "()V");
            if (GetType() == ThresholdType)
                JNIEnv.CallVoidMethod(Handle, id_TcpStop);
            else
                JNIEnv.CallNonvirtualVoidMethod(Handle, ThresholdClass, JNIEnv.GetMethodID(ThresholdClass, "TcpStop", "()V"));
        }

        // Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='SocketClientThread']/field[@name='clientThreadHandler' and count(parameter)=0]"
        static IntPtr clientThreadHandler_jfieldId;

        /// <summary>
        /// Reads and writes the Java instance field clientThreadHandler directly, and it is typed
        /// as the nested CClientThreadHandler wrapper.
        /// </summary>
        [Register("clientThreadHandler")]
        public SocketClientThread.CClientThreadHandler ClientThreadHandler
        {
            // Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='SocketClientThread']/field[@name='clientThreadHandler' and count(parameter)=0]"
            get
            {
                // The field ID is cached in a static and shared by the getter and setter, so
                // whichever runs first does the lookup.
                if (clientThreadHandler_jfieldId == IntPtr.Zero)
                    clientThreadHandler_jfieldId = JNIEnv.GetFieldID(class_ref, "clientThreadHandler", "Lcom/allavia/SDK/aofcameralib/SocketClientThread$cClientThreadHandler;");
                // GetObjectField returns a new local reference, or zero if the Java field is null.
                IntPtr __ret = JNIEnv.GetObjectField(Handle, clientThreadHandler_jfieldId);
                // TransferLocalRef lets the returned wrapper own, and later release, the local
                // reference from GetObjectField.
                return Java.Lang.Object.GetObject<Com.Allavia.SDK.Aofcameralib.SocketClientThread.CClientThreadHandler>(__ret, JniHandleOwnership.TransferLocalRef);
            }
            // Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='SocketClientThread']/field[@name='clientThreadHandler' and count(parameter)=0]"
            set
            {
                if (clientThreadHandler_jfieldId == IntPtr.Zero)
                    clientThreadHandler_jfieldId = JNIEnv.GetFieldID(class_ref, "clientThreadHandler", "Lcom/allavia/SDK/aofcameralib/SocketClientThread$cClientThreadHandler;");
                // Makes a local reference for value so it can be stored in the Java field.
                IntPtr native_value = JNIEnv.ToLocalJniHandle(value);
                JNIEnv.SetField(Handle, clientThreadHandler_jfieldId, native_value);
                // The field now holds its own reference to the object, so the temporary local
                // reference is deleted to avoid leaking it.
                JNIEnv.DeleteLocalRef(native_value);
            }
        }

        /// <summary>
        /// Wraps the Java inner thread class SocketClientRxThread; its constructor needs the
        /// enclosing SocketClientThread.
        /// </summary>
        [global::Android.Runtime.Register("com/allavia/SDK/aofcameralib/SocketClientThread$SocketClientRxThread", DoNotGenerateAcw = true)]
        public class SocketClientRxThread : global::Java.Lang.Thread
        {
            /// <summary>
            /// Separate class reference cache for the inner class, so it does not share the outer
            /// type's java_class_handle.
            /// </summary>
            internal new static IntPtr java_class_handle;
            internal new static IntPtr class_ref
            {
                get
                {
                    return JNIEnv.FindClass("com/allavia/SDK/aofcameralib/SocketClientThread$SocketClientRxThread", ref java_class_handle);
                }
            }

            protected override IntPtr ThresholdClass
            {
                get { return class_ref; }
            }

            protected override global::System.Type ThresholdType
            {
                get { return typeof(SocketClientRxThread); }
            }

            /// <summary>
            /// Used when the runtime wraps an existing Java SocketClientRxThread instead of
            /// constructing one.
            /// </summary>
            protected SocketClientRxThread(IntPtr javaReference, JniHandleOwnership transfer)
                : base(javaReference, transfer)
            {
            }

            /// <summary>
            /// Cached constructor ID whose one parameter is the outer SocketClientThread instance.
            /// </summary>
            static IntPtr id_ctor_Lcom_allavia_SDK_aofcameralib_SocketClientThread_;
            // Metadata.xml XPath constructor reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='SocketClientThread.SocketClientRxThread']/constructor[@name='SocketClientThread.SocketClientRxThread' and count(parameter)=1 and parameter[1][@type='com.allavia.SDK.aofcameralib.SocketClientThread']]"
            [Register(".ctor", "(Lcom/allavia/SDK/aofcameralib/SocketClientThread;)V", "")]
            public unsafe SocketClientRxThread(global::Com.Allavia.SDK.Aofcameralib.SocketClientThread __self)
                : base(IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
            {
                // Returns early if a Java peer is already bound, as in the outer constructor.
                if (Handle != IntPtr.Zero)
                    return;

                // For a managed subclass the Java object is created from its own type, with the
                // signature built at run time from the JNI name of that type's declaring type.
                if (GetType() != typeof(SocketClientRxThread))
                {
                    // __self is passed as the one constructor argument, tying the new Java object
                    // to that outer SocketClientThread.
                    SetHandle(
                            JNIEnv.StartCreateInstance(GetType(), "(L" + JNIEnv.GetJniName(GetType().DeclaringType) + ";)V", new JValue(__self)),
                            JniHandleOwnership.TransferLocalRef);
                    JNIEnv.FinishCreateInstance(Handle, "(L" + JNIEnv.GetJniName(GetType().DeclaringType) + ";)V", new JValue(__self));
                    return;
                }

                // Looks up and caches the constructor ID once, then creates and initialises the
                // object in the same two steps as the outer class.
                if (id_ctor_Lcom_allavia_SDK_aofcameralib_SocketClientThread_ == IntPtr.Zero)
                    id_ctor_Lcom_allavia_SDK_aofcameralib_SocketClientThread_ = JNIEnv.GetMethodID(class_ref, "<init>", "(Lcom/allavia/SDK/aofcameralib/SocketClientThread;)V");
                SetHandle(
                        JNIEnv.StartCreateInstance(class_ref, id_ctor_Lcom_allavia_SDK_aofcameralib_SocketClientThread_, new JValue(__self)),
                        JniHandleOwnership.TransferLocalRef);
                JNIEnv.FinishCreateInstance(Handle, class_ref, id_ctor_Lcom_allavia_SDK_aofcameralib_SocketClientThread_, new JValue(__self));
            }
        }

        /// <summary>
        /// Wraps the Java inner class cClientThreadHandler, an Android Handler, which is the type
        /// held in the clientThreadHandler field.
        /// </summary>
        [global::Android.Runtime.Register("com/allavia/SDK/aofcameralib/SocketClientThread$cClientThreadHandler", DoNotGenerateAcw = true)]
        public class CClientThreadHandler : global::Android.OS.Handler
        {
            /// <summary>
            /// Class reference cache for this inner class only.
            /// </summary>
            internal new static IntPtr java_class_handle;
            internal new static IntPtr class_ref
            {
                get
                {
                    return JNIEnv.FindClass("com/allavia/SDK/aofcameralib/SocketClientThread$cClientThreadHandler", ref java_class_handle);
                }
            }

            protected override IntPtr ThresholdClass
            {
                get { return class_ref; }
            }

            protected override global::System.Type ThresholdType
            {
                get { return typeof(CClientThreadHandler); }
            }

            /// <summary>
            /// Used when an existing Java handler is wrapped, for example by the
            /// ClientThreadHandler getter.
            /// </summary>
            protected CClientThreadHandler(IntPtr javaReference, JniHandleOwnership transfer)
                : base(javaReference, transfer)
            {
            }

            /// <summary>
            /// Cached constructor ID taking the outer SocketClientThread.
            /// </summary>
            static IntPtr id_ctor_Lcom_allavia_SDK_aofcameralib_SocketClientThread_;
            // Metadata.xml XPath constructor reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='SocketClientThread.cClientThreadHandler']/constructor[@name='SocketClientThread.cClientThreadHandler' and count(parameter)=1 and parameter[1][@type='com.allavia.SDK.aofcameralib.SocketClientThread']]"
            [Register(".ctor", "(Lcom/allavia/SDK/aofcameralib/SocketClientThread;)V", "")]
            public unsafe CClientThreadHandler(global::Com.Allavia.SDK.Aofcameralib.SocketClientThread __self)
                : base(IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
            {
                if (Handle != IntPtr.Zero)
                    return;

                // Subclass construction uses a signature built at run time from the declaring
                // type's JNI name, as in SocketClientRxThread.
                if (GetType() != typeof(CClientThreadHandler))
                {
                    SetHandle(
                            JNIEnv.StartCreateInstance(GetType(), "(L" + JNIEnv.GetJniName(GetType().DeclaringType) + ";)V", new JValue(__self)),
                            JniHandleOwnership.TransferLocalRef);
                    JNIEnv.FinishCreateInstance(Handle, "(L" + JNIEnv.GetJniName(GetType().DeclaringType) + ";)V", new JValue(__self));
                    return;
                }

                // Plain construction: caches the constructor ID, then creates the object and runs
                // its constructor with __self.
                if (id_ctor_Lcom_allavia_SDK_aofcameralib_SocketClientThread_ == IntPtr.Zero)
                    id_ctor_Lcom_allavia_SDK_aofcameralib_SocketClientThread_ = JNIEnv.GetMethodID(class_ref, "<init>", "(Lcom/allavia/SDK/aofcameralib/SocketClientThread;)V");
                SetHandle(
                        JNIEnv.StartCreateInstance(class_ref, id_ctor_Lcom_allavia_SDK_aofcameralib_SocketClientThread_, new JValue(__self)),
                        JniHandleOwnership.TransferLocalRef);
                JNIEnv.FinishCreateInstance(Handle, class_ref, id_ctor_Lcom_allavia_SDK_aofcameralib_SocketClientThread_, new JValue(__self));
            }
        }
    }
}
