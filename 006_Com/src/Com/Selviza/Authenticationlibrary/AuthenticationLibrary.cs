/*
 * Exposes a Java authentication class and its nested enum to .NET through JNI. Each member looks
 * up a Java class, method or field ID on first use, keeps it in a static IntPtr, then calls across
 * with arguments packed into JValue arrays. GetAuthenticationData passes the Java handles of a
 * SoftwarePackage constant, an int and a SequenceNumberGenerator to the static Java method, and
 * turns the returned Java string into a .NET string. SoftwarePackage reads its constants from
 * static fields and offers the Values and ValueOf lookups. The local JNI references created for
 * arguments are deleted after each call.
 */
using System;
using Android.Runtime;

namespace Com.Selviza.Authenticationlibrary
{
	// Metadata.xml XPath class reference: path="/api/package[@name='com.selviza.authenticationlibrary']/class[@name='AuthenticationLibrary']"
	[global::Android.Runtime.Register ("com/selviza/authenticationlibrary/AuthenticationLibrary", DoNotGenerateAcw=true)]
	public partial class AuthenticationLibrary : global::Java.Lang.Object {
		/// <summary>
		/// Cache slot that JNIEnv.FindClass fills through the ref argument on the first class_ref
		/// read, so later reads skip the class lookup.
		/// </summary>
		internal  static IntPtr java_class_handle;
		/// <summary>
		/// Every JNI lookup in the outer class resolves against this class reference.
		/// </summary>
		internal static IntPtr class_ref {
			get {
				return JNIEnv.FindClass ("com/selviza/authenticationlibrary/AuthenticationLibrary", ref java_class_handle);
			}
		}

		/// <summary>
		/// Tells the Java.Lang.Object base which Java class this wrapper level binds, paired with
		/// ThresholdType below.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}
		
		protected override global::System.Type ThresholdType {
			get { return typeof (AuthenticationLibrary); }
		}
		
		/// <summary>
		/// Wraps an existing Java reference; transfer says whether this wrapper takes over that
		/// reference or leaves it with the caller.
		/// </summary>
		protected AuthenticationLibrary (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		/// <summary>
		/// Method ID of getAuthenticationData; zero means it has not been resolved yet.
		/// </summary>
		static IntPtr id_getAuthenticationData_Lcom_selviza_authenticationlibrary_AuthenticationLibrary_SoftwarePackage_ILcom_selviza_authenticationlibrary_SequenceNumberGenerator_;

		// Metadata.xml XPath method reference: path="/api/package[@name='com.selviza.authenticationlibrary']/class[@name='AuthenticationLibrary']/method[@name='getAuthenticationData' and count(parameter)=3 and parameter[1][@type='com.selviza.authenticationlibrary.AuthenticationLibrary.SoftwarePackage'] and parameter[2][@type='int'] and parameter[3][@type='com.selviza.authenticationlibrary.SequenceNumberGenerator']]"
		[Register ("getAuthenticationData", "(Lcom/selviza/authenticationlibrary/AuthenticationLibrary$SoftwarePackage;ILcom/selviza/authenticationlibrary/SequenceNumberGenerator;)Ljava/lang/String;", "")]
		public static unsafe string GetAuthenticationData (global::Com.Selviza.Authenticationlibrary.AuthenticationLibrary.SoftwarePackage p0, int p1, global::Com.Selviza.Authenticationlibrary.SequenceNumberGenerator p2)
		{
			// The first call resolves the ID by name and JNI signature, which must match the Java
			// method exactly: enum, int and generator in, String out.
			if (id_getAuthenticationData_Lcom_selviza_authenticationlibrary_AuthenticationLibrary_SoftwarePackage_ILcom_selviza_authenticationlibrary_SequenceNumberGenerator_ == IntPtr.Zero)
				id_getAuthenticationData_Lcom_selviza_authenticationlibrary_AuthenticationLibrary_SoftwarePackage_ILcom_selviza_authenticationlibrary_SequenceNumberGenerator_ = JNIEnv.GetStaticMethodID (class_ref, "getAuthenticationData", "(Lcom/selviza/authenticationlibrary/AuthenticationLibrary$SoftwarePackage;ILcom/selviza/authenticationlibrary/SequenceNumberGenerator;)Ljava/lang/String;");
			// Each object argument becomes a local JNI reference that this method owns and must
			// delete after the call.
			IntPtr native_p0 = global::Java.Lang.Object.ToLocalJniHandle (p0);
			IntPtr native_p2 = global::Java.Lang.Object.ToLocalJniHandle (p2);
			// Three stack slots in the Java parameter order: package, int, generator.
			JValue* __args = stackalloc JValue [3];
			__args [0] = new JValue (native_p0);
			__args [1] = new JValue (p1);
			__args [2] = new JValue (native_p2);
			  // TransferLocalRef hands the result's local reference to GetString, which takes it
			  // over, so only the two argument references are left to free.
			  string __ret = JNIEnv.GetString (JNIEnv.CallStaticObjectMethod  (class_ref, id_getAuthenticationData_Lcom_selviza_authenticationlibrary_AuthenticationLibrary_SoftwarePackage_ILcom_selviza_authenticationlibrary_SequenceNumberGenerator_, __args), JniHandleOwnership.TransferLocalRef);
			// Freed only after the call has returned and the result has been read, since Java uses
			// them during the call.
			JNIEnv.DeleteLocalRef (native_p0);
			JNIEnv.DeleteLocalRef (native_p2);
			return __ret;
		}


		// Metadata.xml XPath class reference: path="/api/package[@name='com.selviza.authenticationlibrary']/class[@name='AuthenticationLibrary.SoftwarePackage']"
		[global::Android.Runtime.Register ("com/selviza/authenticationlibrary/AuthenticationLibrary$SoftwarePackage", DoNotGenerateAcw=true)]
		public sealed partial class SoftwarePackage : global::Java.Lang.Enum {
			/// <summary>
			/// Field ID of the Java constant, resolved on first access to the getter or setter.
			/// </summary>
			static IntPtr SWP_MIRITIA_Zoom80_jfieldId;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.selviza.authenticationlibrary']/class[@name='AuthenticationLibrary.SoftwarePackage']/field[@name='SWP_MIRITIA_Zoom80']"
			[Register ("SWP_MIRITIA_Zoom80")]
			public static global::Com.Selviza.Authenticationlibrary.AuthenticationLibrary.SoftwarePackage SWPLSEZoom80 {
				// Reads the static Java field SWP_MIRITIA_Zoom80 and wraps the returned local
				// reference; GetObject takes over that reference.
				get {
					if (SWP_MIRITIA_Zoom80_jfieldId == IntPtr.Zero)
						SWP_MIRITIA_Zoom80_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "SWP_MIRITIA_Zoom80", "Lcom/selviza/authenticationlibrary/AuthenticationLibrary$SoftwarePackage;");
					IntPtr __ret = JNIEnv.GetStaticObjectField (class_ref, SWP_MIRITIA_Zoom80_jfieldId);
					return global::Java.Lang.Object.GetObject<global::Com.Selviza.Authenticationlibrary.AuthenticationLibrary.SoftwarePackage> (__ret, JniHandleOwnership.TransferLocalRef);
				}
				// Writes into the same static Java field through a temporary local reference that
				// is deleted right after the write.
				set {
					if (SWP_MIRITIA_Zoom80_jfieldId == IntPtr.Zero)
						SWP_MIRITIA_Zoom80_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "SWP_MIRITIA_Zoom80", "Lcom/selviza/authenticationlibrary/AuthenticationLibrary$SoftwarePackage;");
					IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
					JNIEnv.SetStaticField (class_ref, SWP_MIRITIA_Zoom80_jfieldId, native_value);
					JNIEnv.DeleteLocalRef (native_value);
				}
			}

			/// <summary>
			/// Field ID for SWP_MIRITIA_Zoom90, used the same way as the one above.
			/// </summary>
			static IntPtr SWP_MIRITIA_Zoom90_jfieldId;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.selviza.authenticationlibrary']/class[@name='AuthenticationLibrary.SoftwarePackage']/field[@name='SWP_MIRITIA_Zoom90']"
			[Register ("SWP_MIRITIA_Zoom90")]
			public static global::Com.Selviza.Authenticationlibrary.AuthenticationLibrary.SoftwarePackage SWPLSEZoom90 {
				// Same read path as SWPLSEZoom80, but for the Zoom90 constant.
				get {
					if (SWP_MIRITIA_Zoom90_jfieldId == IntPtr.Zero)
						SWP_MIRITIA_Zoom90_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "SWP_MIRITIA_Zoom90", "Lcom/selviza/authenticationlibrary/AuthenticationLibrary$SoftwarePackage;");
					IntPtr __ret = JNIEnv.GetStaticObjectField (class_ref, SWP_MIRITIA_Zoom90_jfieldId);
					return global::Java.Lang.Object.GetObject<global::Com.Selviza.Authenticationlibrary.AuthenticationLibrary.SoftwarePackage> (__ret, JniHandleOwnership.TransferLocalRef);
				}
				set {
					if (SWP_MIRITIA_Zoom90_jfieldId == IntPtr.Zero)
						SWP_MIRITIA_Zoom90_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "SWP_MIRITIA_Zoom90", "Lcom/selviza/authenticationlibrary/AuthenticationLibrary$SoftwarePackage;");
					IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
					JNIEnv.SetStaticField (class_ref, SWP_MIRITIA_Zoom90_jfieldId, native_value);
					JNIEnv.DeleteLocalRef (native_value);
				}
			}

			/// <summary>
			/// The new modifier hides the outer class's java_class_handle and class_ref. Members
			/// inside SoftwarePackage therefore resolve against the nested Java class
			/// AuthenticationLibrary$SoftwarePackage and not against the outer class.
			/// </summary>
			internal  static new IntPtr java_class_handle;
			internal static new IntPtr class_ref {
				get {
					return JNIEnv.FindClass ("com/selviza/authenticationlibrary/AuthenticationLibrary$SoftwarePackage", ref java_class_handle);
				}
			}

			/// <summary>
			/// Points the base at the nested enum class, not the outer class.
			/// </summary>
			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			protected override global::System.Type ThresholdType {
				get { return typeof (SoftwarePackage); }
			}

			/// <summary>
			/// Used when Java hands back a constant, as in the getters, ValueOf and Values.
			/// </summary>
			internal SoftwarePackage (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

			/// <summary>
			/// Method ID of the enum's static valueOf, resolved on first use.
			/// </summary>
			static IntPtr id_valueOf_Ljava_lang_String_;
			// Metadata.xml XPath method reference: path="/api/package[@name='com.selviza.authenticationlibrary']/class[@name='AuthenticationLibrary.SoftwarePackage']/method[@name='valueOf' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
			[Register ("valueOf", "(Ljava/lang/String;)Lcom/selviza/authenticationlibrary/AuthenticationLibrary$SoftwarePackage;", "")]
			public static unsafe global::Com.Selviza.Authenticationlibrary.AuthenticationLibrary.SoftwarePackage ValueOf (string p0)
			{
				if (id_valueOf_Ljava_lang_String_ == IntPtr.Zero)
					id_valueOf_Ljava_lang_String_ = JNIEnv.GetStaticMethodID (class_ref, "valueOf", "(Ljava/lang/String;)Lcom/selviza/authenticationlibrary/AuthenticationLibrary$SoftwarePackage;");
				// The name becomes a new Java string local reference, deleted once the call
				// returns.
				IntPtr native_p0 = JNIEnv.NewString (p0);
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (native_p0);
				// Java's enum valueOf matches the constant name exactly, for example
				// "SWP_MIRITIA_Zoom80". A name the enum does not declare makes Java throw.
				global::Com.Selviza.Authenticationlibrary.AuthenticationLibrary.SoftwarePackage __ret = global::Java.Lang.Object.GetObject<global::Com.Selviza.Authenticationlibrary.AuthenticationLibrary.SoftwarePackage> (JNIEnv.CallStaticObjectMethod (class_ref, id_valueOf_Ljava_lang_String_, __args), JniHandleOwnership.TransferLocalRef);
				JNIEnv.DeleteLocalRef (native_p0);
				return __ret;
			}

			/// <summary>
			/// Method ID of the enum's static values, resolved on first use.
			/// </summary>
			static IntPtr id_values;
			// Metadata.xml XPath method reference: path="/api/package[@name='com.selviza.authenticationlibrary']/class[@name='AuthenticationLibrary.SoftwarePackage']/method[@name='values' and count(parameter)=0]"
			[Register ("values", "()[Lcom/selviza/authenticationlibrary/AuthenticationLibrary$SoftwarePackage;", "")]
			public static unsafe global::Com.Selviza.Authenticationlibrary.AuthenticationLibrary.SoftwarePackage[] Values ()
			{
				if (id_values == IntPtr.Zero)
					id_values = JNIEnv.GetStaticMethodID (class_ref, "values", "()[Lcom/selviza/authenticationlibrary/AuthenticationLibrary$SoftwarePackage;");
				// Java returns all constants in declaration order. GetArray takes over that local
				// reference and converts it into a .NET SoftwarePackage array.
				return (global::Com.Selviza.Authenticationlibrary.AuthenticationLibrary.SoftwarePackage[]) JNIEnv.GetArray (JNIEnv.CallStaticObjectMethod  (class_ref, id_values), JniHandleOwnership.TransferLocalRef, typeof (global::Com.Selviza.Authenticationlibrary.AuthenticationLibrary.SoftwarePackage));
			}

		}

	}
}
