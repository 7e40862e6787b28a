/*
 * Exposes a Java imagery-metadata object to C# through JNI: each property reads or writes a field
 * of the Java instance behind Handle, and each method calls its Java counterpart. Field and method
 * IDs are looked up against class_ref on first use and cached in static fields, so later accesses
 * skip the lookup. A wrapper either adopts an existing Java reference or creates a new Java object
 * in its constructor, while DefaultInstance and GetInstanceFromJSON wrap objects produced on the
 * Java side. SubDomain can also be invoked from Java through a registered handler that reaches
 * back into C#.
 */
using System;
using System.Collections.Generic;
using Android.Runtime;
using Java.Interop;

namespace Osmdroid.TileProvider.TileSource.Bing.ImageryMetaData {
	/// <summary>
	/// Binds this type to the named Java class; DoNotGenerateAcw tells the build not to emit a Java
	/// wrapper class for it, because the Java class already exists.
	/// </summary>
	[global::Android.Runtime.RegisterAttribute ("org/osmdroid/tileprovider/tilesource/bing/imagerymetadata/ImageryMetaDataResource", DoNotGenerateAcw=true)]
	public class ImageryMetaDataResource : global::Java.Lang.Object {
		/// <summary>
		/// Cached JNI field ID; IntPtr.Zero means it has not been resolved yet, which each accessor
		/// checks before use.
		/// </summary>
		static IntPtr m_imageHeight_jfieldId;

		[global::Android.Runtime.Register ("m_imageHeight")]
		public int MImageHeight {
			get {
				if (m_imageHeight_jfieldId == IntPtr.Zero)
					m_imageHeight_jfieldId = JNIEnv.GetFieldID (class_ref, "m_imageHeight", "I");
				// The "I" signature marks a Java int, read straight from the Java object that
				// Handle refers to.
				return JNIEnv.GetIntField (Handle, m_imageHeight_jfieldId);
			}
			set {
				if (m_imageHeight_jfieldId == IntPtr.Zero)
					m_imageHeight_jfieldId = JNIEnv.GetFieldID (class_ref, "m_imageHeight", "I");
				JNIEnv.SetField (Handle, m_imageHeight_jfieldId, value);
			}
		}

		static IntPtr m_imageUrl_jfieldId;

		[global::Android.Runtime.Register ("m_imageUrl")]
		public string MImageUrl {
			get {
				if (m_imageUrl_jfieldId == IntPtr.Zero)
					m_imageUrl_jfieldId = JNIEnv.GetFieldID (class_ref, "m_imageUrl", "Ljava/lang/String;");
				IntPtr __ret = JNIEnv.GetObjectField (Handle, m_imageUrl_jfieldId);
				// TransferLocalRef lets GetString take over and free the local reference returned
				// by GetObjectField after converting it to a C# string.
				return JNIEnv.GetString (__ret, JniHandleOwnership.TransferLocalRef);
			}
			set {
				if (m_imageUrl_jfieldId == IntPtr.Zero)
					m_imageUrl_jfieldId = JNIEnv.GetFieldID (class_ref, "m_imageUrl", "Ljava/lang/String;");
				// NewString makes a local Java string reference. Once SetField has stored it in
				// the field, the field holds its own reference, so the local one is deleted to
				// keep local references from piling up.
				IntPtr native_value = JNIEnv.NewString (value);
				JNIEnv.SetField (Handle, m_imageUrl_jfieldId, native_value);
				JNIEnv.DeleteLocalRef (native_value);
			}
		}

		static IntPtr m_imageUrlSubdomains_jfieldId;

		[global::Android.Runtime.Register ("m_imageUrlSubdomains")]
		public IList<string> MImageUrlSubdomains {
			get {
				if (m_imageUrlSubdomains_jfieldId == IntPtr.Zero)
					m_imageUrlSubdomains_jfieldId = JNIEnv.GetFieldID (class_ref, "m_imageUrlSubdomains", "[Ljava/lang/String;");
				// "[Ljava/lang/String;" is a Java String array. It is converted to an
				// IList<string>, and the wrapper takes ownership of the local array reference.
				return JavaArray<string>.FromJniHandle (JNIEnv.GetObjectField (Handle, m_imageUrlSubdomains_jfieldId), JniHandleOwnership.TransferLocalRef);
			}
			set {
				if (m_imageUrlSubdomains_jfieldId == IntPtr.Zero)
					m_imageUrlSubdomains_jfieldId = JNIEnv.GetFieldID (class_ref, "m_imageUrlSubdomains", "[Ljava/lang/String;");
				// ToLocalJniHandle builds a Java array from the list. It is freed after the store,
				// following the same pattern as the string setter.
				IntPtr native_value = JavaArray<string>.ToLocalJniHandle (value);
				JNIEnv.SetField (Handle, m_imageUrlSubdomains_jfieldId, native_value);
				JNIEnv.DeleteLocalRef (native_value);
			}
		}

		static IntPtr m_imageWidth_jfieldId;

		[global::Android.Runtime.Register ("m_imageWidth")]
		public int MImageWidth {
			get {
				if (m_imageWidth_jfieldId == IntPtr.Zero)
					m_imageWidth_jfieldId = JNIEnv.GetFieldID (class_ref, "m_imageWidth", "I");
				return JNIEnv.GetIntField (Handle, m_imageWidth_jfieldId);
			}
			set {
				if (m_imageWidth_jfieldId == IntPtr.Zero)
					m_imageWidth_jfieldId = JNIEnv.GetFieldID (class_ref, "m_imageWidth", "I");
				JNIEnv.SetField (Handle, m_imageWidth_jfieldId, value);
			}
		}

		static IntPtr m_isInitialised_jfieldId;

		[global::Android.Runtime.Register ("m_isInitialised")]
		public bool MIsInitialised {
			get {
				if (m_isInitialised_jfieldId == IntPtr.Zero)
					m_isInitialised_jfieldId = JNIEnv.GetFieldID (class_ref, "m_isInitialised", "Z");
				// "Z" is the JNI signature for a Java boolean.
				return JNIEnv.GetBooleanField (Handle, m_isInitialised_jfieldId);
			}
			set {
				if (m_isInitialised_jfieldId == IntPtr.Zero)
					m_isInitialised_jfieldId = JNIEnv.GetFieldID (class_ref, "m_isInitialised", "Z");
				JNIEnv.SetField (Handle, m_isInitialised_jfieldId, value);
			}
		}

		static IntPtr m_zoomMax_jfieldId;

		[global::Android.Runtime.Register ("m_zoomMax")]
		public int MZoomMax {
			get {
				if (m_zoomMax_jfieldId == IntPtr.Zero)
					m_zoomMax_jfieldId = JNIEnv.GetFieldID (class_ref, "m_zoomMax", "I");
				return JNIEnv.GetIntField (Handle, m_zoomMax_jfieldId);
			}
			set {
				if (m_zoomMax_jfieldId == IntPtr.Zero)
					m_zoomMax_jfieldId = JNIEnv.GetFieldID (class_ref, "m_zoomMax", "I");
				JNIEnv.SetField (Handle, m_zoomMax_jfieldId, value);
			}
		}

		static IntPtr m_zoomMin_jfieldId;

		[global::Android.Runtime.Register ("m_zoomMin")]
		public int MZoomMin {
			get {
				if (m_zoomMin_jfieldId == IntPtr.Zero)
					m_zoomMin_jfieldId = JNIEnv.GetFieldID (class_ref, "m_zoomMin", "I");
				return JNIEnv.GetIntField (Handle, m_zoomMin_jfieldId);
			}
			set {
				if (m_zoomMin_jfieldId == IntPtr.Zero)
					m_zoomMin_jfieldId = JNIEnv.GetFieldID (class_ref, "m_zoomMin", "I");
				JNIEnv.SetField (Handle, m_zoomMin_jfieldId, value);
			}
		}

		/// <summary>
		/// Holds the resolved Java class reference. FindClass fills it through the ref argument on
		/// the first call and returns it on later calls.
		/// </summary>
		internal static IntPtr java_class_handle;
		internal static IntPtr class_ref {
			get {
				return JNIEnv.FindClass ("org/osmdroid/tileprovider/tilesource/bing/imagerymetadata/ImageryMetaDataResource", ref java_class_handle);
			}
		}

		/// <summary>
		/// ThresholdClass and ThresholdType let SubDomain tell whether the instance is exactly this
		/// class or a C# subclass.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return typeof (ImageryMetaDataResource); }
		}

		/// <summary>
		/// Wraps an existing Java reference; transfer states whether the wrapper takes ownership of
		/// it.
		/// </summary>
		protected ImageryMetaDataResource (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		static IntPtr id_ctor;
		[global::Android.Runtime.Register (".ctor", "()V", "")]
		public ImageryMetaDataResource () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// If base construction already attached a Java object, no new one is created.
			if (Handle != IntPtr.Zero)
				return;

			// For a C# subclass, the Java instance is created from the subclass's own type with
			// the no-argument "()V" constructor, so the Java side matches the managed type.
			if (GetType () != typeof (ImageryMetaDataResource)) {
				SetHandle (
						JNIEnv.StartCreateInstance (GetType (), "()V"),
						JniHandleOwnership.TransferLocalRef);
				JNIEnv.FinishCreateInstance (Handle, "()V");
				return;
			}

			// For this exact type, the Java no-argument constructor "<init>" is resolved once and
			// invoked on class_ref.
			if (id_ctor == IntPtr.Zero)
				id_ctor = JNIEnv.GetMethodID (class_ref, "<init>", "()V");
			SetHandle (
					JNIEnv.StartCreateInstance (class_ref, id_ctor),
					JniHandleOwnership.TransferLocalRef);
			JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor);
		}


		static IntPtr id_getDefaultInstance;
		public static unsafe global::Osmdroid.TileProvider.TileSource.Bing.ImageryMetaData.ImageryMetaDataResource DefaultInstance {
			// Metadata.xml XPath method reference: path="/api/package[@name='org.osmdroid.tileprovider.tilesource.bing.imagerymetadata']/class[@name='ImageryMetaDataResource']/method[@name='getDefaultInstance' and count(parameter)=0]"
			[Register ("getDefaultInstance", "()Lorg/osmdroid/tileprovider/tilesource/bing/imagerymetadata/ImageryMetaDataResource;", "GetGetDefaultInstanceHandler")]
			get {
				if (id_getDefaultInstance == IntPtr.Zero)
					id_getDefaultInstance = JNIEnv.GetStaticMethodID (class_ref, "getDefaultInstance", "()Lorg/osmdroid/tileprovider/tilesource/bing/imagerymetadata/ImageryMetaDataResource;");
				// The static call returns a local reference, which GetObject wraps and takes
				// ownership of.
				return global::Java.Lang.Object.GetObject<global::Osmdroid.TileProvider.TileSource.Bing.ImageryMetaData.ImageryMetaDataResource> (JNIEnv.CallStaticObjectMethod  (class_ref, id_getDefaultInstance), JniHandleOwnership.TransferLocalRef);
			}
		}

		static Delegate cb_getSubDomain;
#pragma warning disable 0169
		/// <summary>
		/// Supplies the delegate that Java uses to call getSubDomain. It is created once and kept
		/// in a static field so later requests reuse it.
		/// </summary>
		static Delegate GetGetSubDomainHandler ()
		{
			if (cb_getSubDomain == null)
				cb_getSubDomain = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetSubDomain);
			return cb_getSubDomain;
		}

		/// <summary>
		/// Entry point from Java. It finds the C# wrapper for native__this without taking
		/// ownership, reads SubDomain (possibly overridden), and returns the value as a new Java
		/// string.
		/// </summary>
		static IntPtr n_GetSubDomain (IntPtr jnienv, IntPtr native__this)
		{
			global::Osmdroid.TileProvider.TileSource.Bing.ImageryMetaData.ImageryMetaDataResource __this = global::Java.Lang.Object.GetObject<global::Osmdroid.TileProvider.TileSource.Bing.ImageryMetaData.ImageryMetaDataResource> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.NewString (__this.SubDomain);
		}
#pragma warning restore 0169

		static IntPtr id_getSubDomain;
		public virtual unsafe string SubDomain {
			// Metadata.xml XPath method reference: path="/api/package[@name='org.osmdroid.tileprovider.tilesource.bing.imagerymetadata']/class[@name='ImageryMetaDataResource']/method[@name='getSubDomain' and count(parameter)=0]"
			[Register ("getSubDomain", "()Ljava/lang/String;", "GetGetSubDomainHandler")]
			get {
				if (id_getSubDomain == IntPtr.Zero)
					id_getSubDomain = JNIEnv.GetMethodID (class_ref, "getSubDomain", "()Ljava/lang/String;");
				// An exact-type instance uses a normal virtual Java call. For a subclass, a
				// nonvirtual call to this class's Java method is used, because a virtual call
				// would dispatch back into the overriding C# code, and a base call from that
				// override would loop.
				if (GetType () == ThresholdType)
					return JNIEnv.GetString (JNIEnv.CallObjectMethod  (Handle, id_getSubDomain), JniHandleOwnership.TransferLocalRef);
				else
					return JNIEnv.GetString (JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getSubDomain", "()Ljava/lang/String;")), JniHandleOwnership.TransferLocalRef);
			}
		}

		static IntPtr id_getInstanceFromJSON_Lorg_json_JSONObject_;
		[Register ("getInstanceFromJSON", "(Lorg/json/JSONObject;)Lorg/osmdroid/tileprovider/tilesource/bing/imagerymetadata/ImageryMetaDataResource;", "")]
		public static unsafe global::Osmdroid.TileProvider.TileSource.Bing.ImageryMetaData.ImageryMetaDataResource GetInstanceFromJSON (global::Org.Json.JSONObject p0)
		{
			if (id_getInstanceFromJSON_Lorg_json_JSONObject_ == IntPtr.Zero)
				id_getInstanceFromJSON_Lorg_json_JSONObject_ = JNIEnv.GetStaticMethodID (class_ref, "getInstanceFromJSON", "(Lorg/json/JSONObject;)Lorg/osmdroid/tileprovider/tilesource/bing/imagerymetadata/ImageryMetaDataResource;");
			// p0 is passed as a JValue. The returned local reference is wrapped, with ownership
			// handed to the new wrapper.
			global::Osmdroid.TileProvider.TileSource.Bing.ImageryMetaData.ImageryMetaDataResource __ret = global::Java.Lang.Object.GetObject<global::Osmdroid.TileProvider.TileSource.Bing.ImageryMetaData.ImageryMetaDataResource> (JNIEnv.CallStaticObjectMethod  (class_ref, id_getInstanceFromJSON_Lorg_json_JSONObject_, new JValue (p0)), JniHandleOwnership.TransferLocalRef);
			return __ret;
		}

	}
}
