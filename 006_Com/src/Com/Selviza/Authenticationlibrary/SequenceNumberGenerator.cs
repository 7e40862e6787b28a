/*
 * Binds a Java sequence-number source so that .NET code can both create it and subclass it. The
 * constructor creates either the plain Java object or, for a .NET subclass, an instance of that
 * subclass's Java peer. NextSequenceNumber calls Java's getNextSequenceNumber. The registered
 * handler routes Java calls back to a .NET override through n_GetNextSequenceNumber.
 */
using System;
using Android.Runtime;

namespace Com.Selviza.Authenticationlibrary
{
	// Metadata.xml XPath class reference: path="/api/package[@name='com.selviza.authenticationlibrary']/class[@name='SequenceNumberGenerator']"
	[global::Android.Runtime.Register ("com/selviza/authenticationlibrary/SequenceNumberGenerator", DoNotGenerateAcw=true)]
	public partial class SequenceNumberGenerator : global::Java.Lang.Object {
		internal  static IntPtr java_class_handle;
		internal static IntPtr class_ref {
			get {
				return JNIEnv.FindClass ("com/selviza/authenticationlibrary/SequenceNumberGenerator", ref java_class_handle);
			}
		}

		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}
		
		protected override global::System.Type ThresholdType {
			get { return typeof (SequenceNumberGenerator); }
		}
		
		protected SequenceNumberGenerator (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		static IntPtr id_ctor;
		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.selviza.authenticationlibrary']/class[@name='SequenceNumberGenerator']/constructor[@name='SequenceNumberGenerator' and count(parameter)=0]"
		[Register (".ctor", "()V", "")]
		public SequenceNumberGenerator () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// Returns early when a Java object is already attached, so a second one is never
			// created.
			if (Handle != IntPtr.Zero)
				return;
			try {

				// A .NET subclass needs its own Java peer class, created from its .NET type and
				// the constructor signature instead of the bound class's cached ID.
				if (GetType () != typeof (SequenceNumberGenerator)) {
					SetHandle (
							JNIEnv.StartCreateInstance (GetType (), "()V"),
							JniHandleOwnership.TransferLocalRef);
					JNIEnv.FinishCreateInstance (Handle, "()V");
					return;
				}

				// The plain class uses the cached no-argument <init> ID, resolved on first
				// construction.
				if (id_ctor == IntPtr.Zero)
					id_ctor = JNIEnv.GetMethodID (class_ref, "<init>", "()V");
				SetHandle (
						JNIEnv.StartCreateInstance (class_ref, id_ctor),
						JniHandleOwnership.TransferLocalRef);
				JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor);
			} finally {
			}
		}

		/// <summary>
		/// Callback that Java's getNextSequenceNumber is routed to for .NET subclasses; built once
		/// on the first request.
		/// </summary>
		static Delegate cb_getNextSequenceNumber;
		static Delegate GetGetNextSequenceNumberHandler ()
		{
			if (cb_getNextSequenceNumber == null)
				cb_getNextSequenceNumber = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetNextSequenceNumber);
			return cb_getNextSequenceNumber;
		}

		/// <summary>
		/// Gets the .NET wrapper for the Java object without taking over the reference, then reads
		/// the virtual property so a subclass override supplies the value.
		/// </summary>
		static int n_GetNextSequenceNumber (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Selviza.Authenticationlibrary.SequenceNumberGenerator __this = global::Java.Lang.Object.GetObject<global::Com.Selviza.Authenticationlibrary.SequenceNumberGenerator> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.NextSequenceNumber;
		}

		static IntPtr id_getNextSequenceNumber;
		public virtual unsafe int NextSequenceNumber {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.selviza.authenticationlibrary']/class[@name='SequenceNumberGenerator']/method[@name='getNextSequenceNumber' and count(parameter)=0]"
			[Register ("getNextSequenceNumber", "()I", "GetGetNextSequenceNumberHandler")]
			get {
				if (id_getNextSequenceNumber == IntPtr.Zero)
					id_getNextSequenceNumber = JNIEnv.GetMethodID (class_ref, "getNextSequenceNumber", "()I");
				// An instance of exactly this type makes a normal virtual Java call. A subclass
				// calls the bound Java method non-virtually, so a base call from an override does
				// not loop back through the callback.
				if (GetType () == ThresholdType)
					return JNIEnv.CallIntMethod (Handle, id_getNextSequenceNumber);
				else
					return JNIEnv.CallNonvirtualIntMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getNextSequenceNumber", "()I"));
			}
		}

	}
}
