/*
 * Exposes a Java command block wrapper class and its nested Direction enum to C# through JNI. Each
 * member looks up its JNI class, field or method ID on first use, keeps it in a static field, and
 * then forwards to the Java object behind Handle. Each virtual method has a matching n_ callback
 * and Get...Handler pair named in its Register attribute, so Java calls on a C# subclass come back
 * into the C# override. Methods compare GetType() with ThresholdType to choose between normal Java
 * dispatch and a non-virtual call to this class's own Java method.
 */
using System;
using Android.Runtime;

namespace Com.Github.Pelsanex.Libaums.Driver.Scsi.Commands {
	[Register ("com/github/pelsanex/libaums/driver/scsi/commands/CommandBlockWrapper", DoNotGenerateAcw = true)]
	public abstract class CommandBlockWrapper : Java.Lang.Object {

		/// <summary>
		/// Stays zero until the first get or set looks up the Java int field. Both accessors fill
		/// it the same way, so either one may run first.
		/// </summary>
		static IntPtr dCbwDataTransferLength_jfieldId;

		[Register ("dCbwDataTransferLength")]
		protected int DCbwDataTransferLength {
			get {
				if (dCbwDataTransferLength_jfieldId == IntPtr.Zero)
					dCbwDataTransferLength_jfieldId = JNIEnv.GetFieldID (class_ref, "dCbwDataTransferLength", "I");
				// Reads the field straight from the Java object, so no Java getter runs.
				// GetdCbwDataTransferLength is a separate virtual method call, and a subclass can
				// override it.
				return JNIEnv.GetIntField (Handle, dCbwDataTransferLength_jfieldId);
			}
			set {
				if (dCbwDataTransferLength_jfieldId == IntPtr.Zero)
					dCbwDataTransferLength_jfieldId = JNIEnv.GetFieldID (class_ref, "dCbwDataTransferLength", "I");
				// Writes the Java field directly, so no Java setter runs and no override is
				// consulted.
				JNIEnv.SetField (Handle, dCbwDataTransferLength_jfieldId, value);
			}
		}

		/// <summary>
		/// Wraps the Java enum nested in the wrapper class. It exposes In, None and Out along with
		/// valueOf and values, and keeps a class handle separate from the outer class.
		/// </summary>
		[Register ("com/github/pelsanex/libaums/driver/scsi/commands/CommandBlockWrapper$Direction", DoNotGenerateAcw = true)]
		public sealed class Direction : Java.Lang.Enum {

			static IntPtr IN_jfieldId;

			[Register ("IN")]
			public static CommandBlockWrapper.Direction In {
				get {
					if (IN_jfieldId == IntPtr.Zero)
						IN_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "IN", "Lcom/github/pelsanex/libaums/driver/scsi/commands/CommandBlockWrapper$Direction;");
					IntPtr __ret = JNIEnv.GetStaticObjectField (class_ref, IN_jfieldId);
					// Each read fetches the static field again and wraps it. TransferLocalRef
					// hands the returned local reference over to the wrapper to release.
					return Java.Lang.Object.GetObject<CommandBlockWrapper.Direction> (__ret, JniHandleOwnership.TransferLocalRef);
				}
			}

			static IntPtr NONE_jfieldId;

			[Register ("NONE")]
			public static CommandBlockWrapper.Direction None {
				get {
					if (NONE_jfieldId == IntPtr.Zero)
						NONE_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "NONE", "Lcom/github/pelsanex/libaums/driver/scsi/commands/CommandBlockWrapper$Direction;");
					IntPtr __ret = JNIEnv.GetStaticObjectField (class_ref, NONE_jfieldId);
					return Java.Lang.Object.GetObject<CommandBlockWrapper.Direction> (__ret, JniHandleOwnership.TransferLocalRef);
				}
			}

			static IntPtr OUT_jfieldId;

			[Register ("OUT")]
			public static CommandBlockWrapper.Direction Out {
				get {
					if (OUT_jfieldId == IntPtr.Zero)
						OUT_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "OUT", "Lcom/github/pelsanex/libaums/driver/scsi/commands/CommandBlockWrapper$Direction;");
					IntPtr __ret = JNIEnv.GetStaticObjectField (class_ref, OUT_jfieldId);
					return Java.Lang.Object.GetObject<CommandBlockWrapper.Direction> (__ret, JniHandleOwnership.TransferLocalRef);
				}
			}

			internal static IntPtr java_class_handle;
			/// <summary>
			/// Looks up the nested enum class on the first read and returns the cached handle after
			/// that.
			/// </summary>
			internal static IntPtr class_ref {
				get {
					return JNIEnv.FindClass ("com/github/pelsanex/libaums/driver/scsi/commands/CommandBlockWrapper$Direction", ref java_class_handle);
				}
			}

			/// <summary>
			/// These overrides tell the runtime which Java class and which C# type this wrapper
			/// maps to.
			/// </summary>
			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			protected override Type ThresholdType {
				get { return typeof (CommandBlockWrapper.Direction); }
			}

			/// <summary>
			/// Wraps an existing Java enum reference. The transfer argument says whether the
			/// wrapper takes over that reference.
			/// </summary>
			internal Direction (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

			static IntPtr id_valueOf_Ljava_lang_String_;
			[Register ("valueOf", "(Ljava/lang/String;)Lcom/github/pelsanex/libaums/driver/scsi/commands/CommandBlockWrapper$Direction;", "")]
			public static unsafe CommandBlockWrapper.Direction ValueOf (string p0)
			{
				if (id_valueOf_Ljava_lang_String_ == IntPtr.Zero)
					id_valueOf_Ljava_lang_String_ = JNIEnv.GetStaticMethodID (class_ref, "valueOf", "(Ljava/lang/String;)Lcom/github/pelsanex/libaums/driver/scsi/commands/CommandBlockWrapper$Direction;");
				// The Java string is a JNI local reference made here, so the finally block deletes
				// it even when valueOf throws, for example on a name that matches no constant.
				IntPtr native_p0 = JNIEnv.NewString (p0);
				try {
					JValue* __args = stackalloc JValue [1];
					__args [0] = new JValue (native_p0);
					return Java.Lang.Object.GetObject<CommandBlockWrapper.Direction> (JNIEnv.CallStaticObjectMethod (class_ref, id_valueOf_Ljava_lang_String_, __args), JniHandleOwnership.TransferLocalRef);
				} finally {
					JNIEnv.DeleteLocalRef (native_p0);
				}
			}

			static IntPtr id_values;
			[Register ("values", "()[Lcom/github/pelsanex/libaums/driver/scsi/commands/CommandBlockWrapper$Direction;", "")]
			public static CommandBlockWrapper.Direction[] Values ()
			{
				if (id_values == IntPtr.Zero)
					id_values = JNIEnv.GetStaticMethodID (class_ref, "values", "()[Lcom/github/pelsanex/libaums/driver/scsi/commands/CommandBlockWrapper$Direction;");
				// The Java values method returns a Java array. GetArray turns it into a managed
				// array of Direction wrappers and takes ownership of the local array reference.
				return (CommandBlockWrapper.Direction[]) JNIEnv.GetArray (JNIEnv.CallStaticObjectMethod (class_ref, id_values), JniHandleOwnership.TransferLocalRef, typeof (CommandBlockWrapper.Direction));
			}
		}

		/// <summary>
		/// Cached handle for the outer Java class. FindClass fills it on the first class_ref read
		/// and returns it on later reads.
		/// </summary>
		internal static IntPtr java_class_handle;
		internal static IntPtr class_ref {
			get {
				return JNIEnv.FindClass ("com/github/pelsanex/libaums/driver/scsi/commands/CommandBlockWrapper", ref java_class_handle);
			}
		}

		/// <summary>
		/// Methods compare GetType() with ThresholdType. For C# subclasses they call the Java
		/// method of ThresholdClass non-virtually.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override Type ThresholdType {
			get { return typeof (CommandBlockWrapper); }
		}

		/// <summary>
		/// Wraps an existing Java object. The class is abstract, so wrapping goes through
		/// CommandBlockWrapperInvoker or a concrete subclass such as ScsiInquiry.
		/// </summary>
		protected CommandBlockWrapper (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		static IntPtr id_ctor_ILcom_github_pelsanex_libaums_driver_scsi_commands_CommandBlockWrapper_Direction_BB;
		[Register (".ctor", "(ILcom/github/pelsanex/libaums/driver/scsi/commands/CommandBlockWrapper$Direction;BB)V", "")]
		protected unsafe CommandBlockWrapper (int p0, CommandBlockWrapper.Direction p1, sbyte p2, sbyte p3)
			: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A nonzero Handle means a Java peer already exists, for instance when Java created
			// the object and its C# side is being activated. Returning here stops a second Java
			// object from being made.
			if (Handle != IntPtr.Zero)
				return;

			// The four arguments map in order to the Java signature of int, Direction, byte and
			// byte. The sbyte parameters match Java's signed byte.
			JValue* __args = stackalloc JValue [4];
			__args [0] = new JValue (p0);
			__args [1] = new JValue (p1);
			__args [2] = new JValue (p2);
			__args [3] = new JValue (p3);
			// A C# subclass needs an instance of its own Java peer class. Creation therefore goes
			// by the runtime type and the signature instead of this class's cached constructor ID.
			if (GetType () != typeof (CommandBlockWrapper)) {
				SetHandle (
						JNIEnv.StartCreateInstance (GetType (), "(ILcom/github/pelsanex/libaums/driver/scsi/commands/CommandBlockWrapper$Direction;BB)V", __args),
						JniHandleOwnership.TransferLocalRef);
				JNIEnv.FinishCreateInstance (Handle, "(ILcom/github/pelsanex/libaums/driver/scsi/commands/CommandBlockWrapper$Direction;BB)V", __args);
				return;
			}

			if (id_ctor_ILcom_github_pelsanex_libaums_driver_scsi_commands_CommandBlockWrapper_Direction_BB == IntPtr.Zero)
				id_ctor_ILcom_github_pelsanex_libaums_driver_scsi_commands_CommandBlockWrapper_Direction_BB = JNIEnv.GetMethodID (class_ref, "<init>", "(ILcom/github/pelsanex/libaums/driver/scsi/commands/CommandBlockWrapper$Direction;BB)V");
			SetHandle (
					JNIEnv.StartCreateInstance (class_ref, id_ctor_ILcom_github_pelsanex_libaums_driver_scsi_commands_CommandBlockWrapper_Direction_BB, __args),
					JniHandleOwnership.TransferLocalRef);
			JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor_ILcom_github_pelsanex_libaums_driver_scsi_commands_CommandBlockWrapper_Direction_BB, __args);
		}

		static Delegate cb_getDirection;
		/// <summary>
		/// Creates the native callback delegate once and reuses it after that. The runtime finds
		/// this method through the name given in the Register attribute of GetDirection.
		/// </summary>
		static Delegate GetGetDirectionHandler ()
		{
			if (cb_getDirection == null)
				cb_getDirection = JNINativeWrapper.CreateDelegate (new Func<IntPtr, IntPtr, IntPtr> (n_GetDirection));
			return cb_getDirection;
		}

		static IntPtr n_GetDirection (IntPtr jnienv, IntPtr native__this)
		{
			// This is the entry point for Java calls to getDirection on an object with a C# peer.
			// The borrowed this reference is not taken over, and the virtual call lets a C#
			// override answer.
			CommandBlockWrapper __this = Java.Lang.Object.GetObject<CommandBlockWrapper> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The managed result becomes a JNI local reference that is handed back to Java.
			return JNIEnv.ToLocalJniHandle (__this.GetDirection ());
		}

		static IntPtr id_getDirection;
		[Register ("getDirection", "()Lcom/github/pelsanex/libaums/driver/scsi/commands/CommandBlockWrapper$Direction;", "GetGetDirectionHandler")]
		public virtual CommandBlockWrapper.Direction GetDirection ()
		{
			if (id_getDirection == IntPtr.Zero)
				id_getDirection = JNIEnv.GetMethodID (class_ref, "getDirection", "()Lcom/github/pelsanex/libaums/driver/scsi/commands/CommandBlockWrapper$Direction;");

			// If the runtime type is the binding type itself, normal Java dispatch runs. Otherwise
			// the call is non-virtual on ThresholdClass, so a C# override that calls
			// base.GetDirection reaches Java's own method instead of looping back through
			// n_GetDirection.
			if (GetType () == ThresholdType)
				return Java.Lang.Object.GetObject<CommandBlockWrapper.Direction> (JNIEnv.CallObjectMethod (Handle, id_getDirection), JniHandleOwnership.TransferLocalRef);
			else
				return Java.Lang.Object.GetObject<CommandBlockWrapper.Direction> (JNIEnv.CallNonvirtualObjectMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getDirection", "()Lcom/github/pelsanex/libaums/driver/scsi/commands/CommandBlockWrapper$Direction;")), JniHandleOwnership.TransferLocalRef);
		}

		static Delegate cb_getdCbwDataTransferLength;
		static Delegate GetGetdCbwDataTransferLengthHandler ()
		{
			if (cb_getdCbwDataTransferLength == null)
				cb_getdCbwDataTransferLength = JNINativeWrapper.CreateDelegate (new Func<IntPtr, IntPtr, int> (n_GetdCbwDataTransferLength));
			return cb_getdCbwDataTransferLength;
		}

		static int n_GetdCbwDataTransferLength (IntPtr jnienv, IntPtr native__this)
		{
			CommandBlockWrapper __this = Java.Lang.Object.GetObject<CommandBlockWrapper> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.GetdCbwDataTransferLength ();
		}

		static IntPtr id_getdCbwDataTransferLength;
		[Register ("getdCbwDataTransferLength", "()I", "GetGetdCbwDataTransferLengthHandler")]
		public virtual int GetdCbwDataTransferLength ()
		{
			if (id_getdCbwDataTransferLength == IntPtr.Zero)
				id_getdCbwDataTransferLength = JNIEnv.GetMethodID (class_ref, "getdCbwDataTransferLength", "()I");

			// Uses the same dispatch choice as GetDirection. The non-virtual branch looks up the
			// method ID on every call, and only the virtual branch's ID is cached.
			if (GetType () == ThresholdType)
				return JNIEnv.CallIntMethod (Handle, id_getdCbwDataTransferLength);
			else
				return JNIEnv.CallNonvirtualIntMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getdCbwDataTransferLength", "()I"));
		}

		static Delegate cb_getdCbwTag;
		static Delegate GetGetdCbwTagHandler ()
		{
			if (cb_getdCbwTag == null)
				cb_getdCbwTag = JNINativeWrapper.CreateDelegate (new Func<IntPtr, IntPtr, int> (n_GetdCbwTag));
			return cb_getdCbwTag;
		}

		static int n_GetdCbwTag (IntPtr jnienv, IntPtr native__this)
		{
			CommandBlockWrapper __this = Java.Lang.Object.GetObject<CommandBlockWrapper> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.GetdCbwTag ();
		}

		static IntPtr id_getdCbwTag;
		[Register ("getdCbwTag", "()I", "GetGetdCbwTagHandler")]
		public virtual int GetdCbwTag ()
		{
			if (id_getdCbwTag == IntPtr.Zero)
				id_getdCbwTag = JNIEnv.GetMethodID (class_ref, "getdCbwTag", "()I");

			if (GetType () == ThresholdType)
				return JNIEnv.CallIntMethod (Handle, id_getdCbwTag);
			else
				return JNIEnv.CallNonvirtualIntMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getdCbwTag", "()I"));
		}

		static Delegate cb_serialize_Ljava_nio_ByteBuffer_;
		static Delegate GetSerialize_Ljava_nio_ByteBuffer_Handler ()
		{
			if (cb_serialize_Ljava_nio_ByteBuffer_ == null)
				cb_serialize_Ljava_nio_ByteBuffer_ = JNINativeWrapper.CreateDelegate (new Action<IntPtr, IntPtr, IntPtr> (n_Serialize_Ljava_nio_ByteBuffer_));
			return cb_serialize_Ljava_nio_ByteBuffer_;
		}

		static void n_Serialize_Ljava_nio_ByteBuffer_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			CommandBlockWrapper __this = Java.Lang.Object.GetObject<CommandBlockWrapper> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The buffer argument is also borrowed from the Java caller, so DoNotTransfer leaves
			// its reference with the caller.
			Java.Nio.ByteBuffer p0 = Java.Lang.Object.GetObject<Java.Nio.ByteBuffer> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.Serialize (p0);
		}

		static IntPtr id_serialize_Ljava_nio_ByteBuffer_;
		[Register ("serialize", "(Ljava/nio/ByteBuffer;)V", "GetSerialize_Ljava_nio_ByteBuffer_Handler")]
		public virtual unsafe void Serialize (Java.Nio.ByteBuffer p0)
		{
			if (id_serialize_Ljava_nio_ByteBuffer_ == IntPtr.Zero)
				id_serialize_Ljava_nio_ByteBuffer_ = JNIEnv.GetMethodID (class_ref, "serialize", "(Ljava/nio/ByteBuffer;)V");
			JValue* __args = stackalloc JValue [1];
			// The buffer goes in by its Java handle, so the Java method works on the caller's own
			// buffer object rather than a copy.
			__args [0] = new JValue (p0);

			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod (Handle, id_serialize_Ljava_nio_ByteBuffer_, __args);
			else
				JNIEnv.CallNonvirtualVoidMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "serialize", "(Ljava/nio/ByteBuffer;)V"), __args);
		}

		static Delegate cb_setdCbwTag_I;
		static Delegate GetSetdCbwTag_IHandler ()
		{
			if (cb_setdCbwTag_I == null)
				cb_setdCbwTag_I = JNINativeWrapper.CreateDelegate (new Action<IntPtr, IntPtr, int> (n_SetdCbwTag_I));
			return cb_setdCbwTag_I;
		}

		static void n_SetdCbwTag_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			CommandBlockWrapper __this = Java.Lang.Object.GetObject<CommandBlockWrapper> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.SetdCbwTag (p0);
		}

		static IntPtr id_setdCbwTag_I;
		[Register ("setdCbwTag", "(I)V", "GetSetdCbwTag_IHandler")]
		public virtual unsafe void SetdCbwTag (int p0)
		{
			if (id_setdCbwTag_I == IntPtr.Zero)
				id_setdCbwTag_I = JNIEnv.GetMethodID (class_ref, "setdCbwTag", "(I)V");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);

			// Sets the tag through the Java setter, which a Java or C# override can intercept.
			// This differs from the direct field access used by DCbwDataTransferLength.
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod (Handle, id_setdCbwTag_I, __args);
			else
				JNIEnv.CallNonvirtualVoidMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setdCbwTag", "(I)V"), __args);
		}
	}
}
