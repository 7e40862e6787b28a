/*
 * Binds a Java class and its nested classes to C#, so managed code can read and write the Java
 * object's public fields and call its methods through JNI. Each field property looks up its Java
 * field ID once, keeps it in a static, and then reads or writes that field on the Java object
 * behind Handle. Object-valued fields come back as wrappers around instances of the nested
 * classes, which expose their own fields in the same way. Constructors either take over an
 * existing Java reference or create the Java instance in two steps: allocate it, then run the Java
 * constructor. Method members call Java virtually for this exact type and non-virtually for
 * managed subclasses, and the n_ callbacks let Java reach managed overrides.
 */
using System;
using Android.Runtime;

namespace Com.Allavia.SDK.Aofcameralib {

	// Metadata.xml XPath class reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaWiFiInfo']"
	[global::Android.Runtime.Register ("com/allavia/SDK/aofcameralib/AllaviaWiFiInfo", DoNotGenerateAcw=true)]
	public class AllaviaWiFiInfo : global::Java.Lang.Object {
		/// <summary>
		/// Field IDs belong to the Java class, not to one object, so a single static per field
		/// serves every instance. This one starts as IntPtr.Zero and is filled on the first
		/// AnimalCap access. The descriptor "I" says the Java field is an int. If the name or the
		/// descriptor does not match the Java class, the lookup fails instead of yielding an ID.
		/// </summary>
		static IntPtr animal_cap_jfieldId;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaWiFiInfo']/field[@name='animal_cap']"
		[Register ("animal_cap")]
		public int AnimalCap {
			get {
				// Only the first access pays for GetFieldID; later accesses reuse the cached ID.
				// Both accessors carry this check because either one may run first.
				if (animal_cap_jfieldId == IntPtr.Zero)
					animal_cap_jfieldId = JNIEnv.GetFieldID (class_ref, "animal_cap", "I");
				// Reads the int straight from the Java object behind Handle on every access.
				// Nothing is kept on the managed side, so a value that Java code changed shows up
				// on the next read.
				return JNIEnv.GetIntField (Handle, animal_cap_jfieldId);
			}
			set {
				if (animal_cap_jfieldId == IntPtr.Zero)
					animal_cap_jfieldId = JNIEnv.GetFieldID (class_ref, "animal_cap", "I");
				// Java int and C# int are both 32-bit signed, so every value, negatives and
				// int.MinValue included, is stored unchanged.
				JNIEnv.SetField (Handle, animal_cap_jfieldId, value);
			}
		}

		/// <summary>
		/// Caches the ID of the object field aperture. Its descriptor starts with L and ends with
		/// ;, and it names the nested class with $ between the outer and inner names, which is how
		/// JNI spells a nested class. The descriptor must match the declared Java type exactly.
		/// </summary>
		static IntPtr aperture_jfieldId;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaWiFiInfo']/field[@name='aperture']"
		[Register ("aperture")]
		public global::Com.Allavia.SDK.Aofcameralib.AllaviaWiFiInfo.CAperture Aperture {
			get {
				if (aperture_jfieldId == IntPtr.Zero)
					aperture_jfieldId = JNIEnv.GetFieldID (class_ref, "aperture", "Lcom/allavia/SDK/aofcameralib/AllaviaWiFiInfo$cAperture;");
				// GetObjectField yields a new local reference to the object the field holds; that
				// object itself is not copied.
				IntPtr __ret = JNIEnv.GetObjectField (Handle, aperture_jfieldId);
				// TransferLocalRef hands the local reference to GetObject, which takes it over, so
				// no stray local reference remains. The wrapper refers to the same Java object the
				// field holds, so changing its Value changes what later reads of Aperture see.
				return global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaWiFiInfo.CAperture> (__ret, JniHandleOwnership.TransferLocalRef);
			}
			set {
				if (aperture_jfieldId == IntPtr.Zero)
					aperture_jfieldId = JNIEnv.GetFieldID (class_ref, "aperture", "Lcom/allavia/SDK/aofcameralib/AllaviaWiFiInfo$cAperture;");
				// Gets a local JNI reference to the Java object behind the managed value so that
				// it can be handed to SetField.
				IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
				// Once stored, the Java field keeps the object reachable on its own, and the local
				// reference is no longer needed.
				JNIEnv.SetField (Handle, aperture_jfieldId, native_value);
				// Deleting the local reference at once keeps repeated sets, for example in a loop,
				// from filling the local reference table of the current native frame.
				JNIEnv.DeleteLocalRef (native_value);
			}
		}

		/// <summary>
		/// ID of the int field ascn. It has its own static, like every field here, because each
		/// field name gives its own ID.
		/// </summary>
		static IntPtr ascn_jfieldId;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaWiFiInfo']/field[@name='ascn']"
		[Register ("ascn")]
		public int Ascn {
			get {
				if (ascn_jfieldId == IntPtr.Zero)
					ascn_jfieldId = JNIEnv.GetFieldID (class_ref, "ascn", "I");
				// Each read is a JNI call, so code that reads Ascn in a tight loop pays one
				// crossing into Java per read.
				return JNIEnv.GetIntField (Handle, ascn_jfieldId);
			}
			set {
				if (ascn_jfieldId == IntPtr.Zero)
					ascn_jfieldId = JNIEnv.GetFieldID (class_ref, "ascn", "I");
				// Writes only this one field; the other fields of the Java object stay as they
				// are.
				JNIEnv.SetField (Handle, ascn_jfieldId, value);
			}
		}

		/// <summary>
		/// ID of the int field blink. The property is an int rather than a bool because the Java
		/// field is an int, so any int value passes through.
		/// </summary>
		static IntPtr blink_jfieldId;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaWiFiInfo']/field[@name='blink']"
		[Register ("blink")]
		public int Blink {
			get {
				if (blink_jfieldId == IntPtr.Zero)
					blink_jfieldId = JNIEnv.GetFieldID (class_ref, "blink", "I");
				// No range check is made: whatever int the Java object holds is returned as is.
				return JNIEnv.GetIntField (Handle, blink_jfieldId);
			}
			set {
				if (blink_jfieldId == IntPtr.Zero)
					blink_jfieldId = JNIEnv.GetFieldID (class_ref, "blink", "I");
				// No validation is done on the way in either; any int is written, and only the
				// Java side decides what it means.
				JNIEnv.SetField (Handle, blink_jfieldId, value);
			}
		}

		/// <summary>
		/// ID of the int field burst_cap. Its Java name uses an underscore, while the C# name
		/// BurstCap does not; only the string passed to GetFieldID has to match Java.
		/// </summary>
		static IntPtr burst_cap_jfieldId;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaWiFiInfo']/field[@name='burst_cap']"
		[Register ("burst_cap")]
		public int BurstCap {
			get {
				if (burst_cap_jfieldId == IntPtr.Zero)
					burst_cap_jfieldId = JNIEnv.GetFieldID (class_ref, "burst_cap", "I");
				// Reads the current value from the Java object each time, with no managed copy
				// that could go stale.
				return JNIEnv.GetIntField (Handle, burst_cap_jfieldId);
			}
			set {
				if (burst_cap_jfieldId == IntPtr.Zero)
					burst_cap_jfieldId = JNIEnv.GetFieldID (class_ref, "burst_cap", "I");
				// The write takes effect in the Java object immediately, so Java code reading
				// burst_cap afterwards sees the new value.
				JNIEnv.SetField (Handle, burst_cap_jfieldId, value);
			}
		}

		/// <summary>
		/// ID of cap_mode, whose Java type is the nested class cBitWise32. CapOpMode, CapSize,
		/// Flash, Fov, ImgQuality, SelfCapMode and Wb use the same descriptor, but each caches its
		/// own ID because each names a different field.
		/// </summary>
		static IntPtr cap_mode_jfieldId;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaWiFiInfo']/field[@name='cap_mode']"
		[Register ("cap_mode")]
		public global::Com.Allavia.SDK.Aofcameralib.AllaviaWiFiInfo.CBitWise32 CapMode {
			get {
				if (cap_mode_jfieldId == IntPtr.Zero)
					cap_mode_jfieldId = JNIEnv.GetFieldID (class_ref, "cap_mode", "Lcom/allavia/SDK/aofcameralib/AllaviaWiFiInfo$cBitWise32;");
				// Yields a local reference to whichever cBitWise32 object the field holds at this
				// moment.
				IntPtr __ret = JNIEnv.GetObjectField (Handle, cap_mode_jfieldId);
				// Each cBitWise32 property returns a wrapper for the object in its own field, so
				// the objects behind CapMode and CapSize differ unless the Java side stored one
				// object in both.
				return global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaWiFiInfo.CBitWise32> (__ret, JniHandleOwnership.TransferLocalRef);
			}
			set {
				if (cap_mode_jfieldId == IntPtr.Zero)
					cap_mode_jfieldId = JNIEnv.GetFieldID (class_ref, "cap_mode", "Lcom/allavia/SDK/aofcameralib/AllaviaWiFiInfo$cBitWise32;");
				// The value must be a wrapper around a Java cBitWise32 object; its Java reference
				// is what gets stored.
				IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
				// Assigning a wrapper taken from another property or instance stores that same
				// Java object here, so later writes through it are seen from both places.
				JNIEnv.SetField (Handle, cap_mode_jfieldId, native_value);
				// Freed right after the store; the field, not the local reference, now keeps the
				// object alive.
				JNIEnv.DeleteLocalRef (native_value);
			}
		}

		/// <summary>
		/// ID of cap_op_mode, looked up with the same cBitWise32 descriptor as cap_mode but cached
		/// separately because the field name differs.
		/// </summary>
		static IntPtr cap_op_mode_jfieldId;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaWiFiInfo']/field[@name='cap_op_mode']"
		[Register ("cap_op_mode")]
		public global::Com.Allavia.SDK.Aofcameralib.AllaviaWiFiInfo.CBitWise32 CapOpMode {
			get {
				if (cap_op_mode_jfieldId == IntPtr.Zero)
					cap_op_mode_jfieldId = JNIEnv.GetFieldID (class_ref, "cap_op_mode", "Lcom/allavia/SDK/aofcameralib/AllaviaWiFiInfo$cBitWise32;");
				IntPtr __ret = JNIEnv.GetObjectField (Handle, cap_op_mode_jfieldId);
				// Ownership of the local reference passes to the wrapper, just as in the other
				// object getters.
				return global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaWiFiInfo.CBitWise32> (__ret, JniHandleOwnership.TransferLocalRef);
			}
			set {
				if (cap_op_mode_jfieldId == IntPtr.Zero)
					cap_op_mode_jfieldId = JNIEnv.GetFieldID (class_ref, "cap_op_mode", "Lcom/allavia/SDK/aofcameralib/AllaviaWiFiInfo$cBitWise32;");
				IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
				// Replaces the object the Java field points to; the previous object is no longer
				// referenced from this field.
				JNIEnv.SetField (Handle, cap_op_mode_jfieldId, native_value);
				JNIEnv.DeleteLocalRef (native_value);
			}
		}

		/// <summary>
		/// ID of cap_size, another cBitWise32 field with its own cached ID.
		/// </summary>
		static IntPtr cap_size_jfieldId;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaWiFiInfo']/field[@name='cap_size']"
		[Register ("cap_size")]
		public global::Com.Allavia.SDK.Aofcameralib.AllaviaWiFiInfo.CBitWise32 CapSize {
			get {
				if (cap_size_jfieldId == IntPtr.Zero)
					cap_size_jfieldId = JNIEnv.GetFieldID (class_ref, "cap_size", "Lcom/allavia/SDK/aofcameralib/AllaviaWiFiInfo$cBitWise32;");
				IntPtr __ret = JNIEnv.GetObjectField (Handle, cap_size_jfieldId);
				// The wrapper's Available, Value and Visible properties read through to the same
				// Java object this field holds.
				return global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaWiFiInfo.CBitWise32> (__ret, JniHandleOwnership.TransferLocalRef);
			}
			set {
				if (cap_size_jfieldId == IntPtr.Zero)
					cap_size_jfieldId = JNIEnv.GetFieldID (class_ref, "cap_size", "Lcom/allavia/SDK/aofcameralib/AllaviaWiFiInfo$cBitWise32;");
				IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
				// Stores the reference to the given object; this object does not build or clone a
				// new cBitWise32 on its own.
				JNIEnv.SetField (Handle, cap_size_jfieldId, native_value);
				JNIEnv.DeleteLocalRef (native_value);
			}
		}

		/// <summary>
		/// ID of color_filter, whose descriptor names cBitWise64. Its fields are 64-bit longs
		/// rather than the ints of cBitWise32. MovSize and Scene use the same class.
		/// </summary>
		static IntPtr color_filter_jfieldId;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaWiFiInfo']/field[@name='color_filter']"
		[Register ("color_filter")]
		public global::Com.Allavia.SDK.Aofcameralib.AllaviaWiFiInfo.CBitWise64 ColorFilter {
			get {
				if (color_filter_jfieldId == IntPtr.Zero)
					color_filter_jfieldId = JNIEnv.GetFieldID (class_ref, "color_filter", "Lcom/allavia/SDK/aofcameralib/AllaviaWiFiInfo$cBitWise64;");
				IntPtr __ret = JNIEnv.GetObjectField (Handle, color_filter_jfieldId);
				// The result type must match the descriptor: asking for CBitWise32 here would wrap
				// an object of the wrong Java class.
				return global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaWiFiInfo.CBitWise64> (__ret, JniHandleOwnership.TransferLocalRef);
			}
			set {
				if (color_filter_jfieldId == IntPtr.Zero)
					color_filter_jfieldId = JNIEnv.GetFieldID (class_ref, "color_filter", "Lcom/allavia/SDK/aofcameralib/AllaviaWiFiInfo$cBitWise64;");
				IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
				// Stores a cBitWise64 object; field IDs from cBitWise32 cannot be used on it,
				// because each class has its own IDs.
				JNIEnv.SetField (Handle, color_filter_jfieldId, native_value);
				JNIEnv.DeleteLocalRef (native_value);
			}
		}

		/// <summary>
		/// ID of the int field cs_aspectratio, descriptor "I".
		/// </summary>
		static IntPtr cs_aspectratio_jfieldId;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaWiFiInfo']/field[@name='cs_aspectratio']"
		[Register ("cs_aspectratio")]
		public int CsAspectratio {
			get {
				if (cs_aspectratio_jfieldId == IntPtr.Zero)
					cs_aspectratio_jfieldId = JNIEnv.GetFieldID (class_ref, "cs_aspectratio", "I");
				// Returns the raw int; any mapping of numbers to aspect ratios is left to callers.
				return JNIEnv.GetIntField (Handle, cs_aspectratio_jfieldId);
			}
			set {
				if (cs_aspectratio_jfieldId == IntPtr.Zero)
					cs_aspectratio_jfieldId = JNIEnv.GetFieldID (class_ref, "cs_aspectratio", "I");
				// Writes the int unchanged into the Java field.
				JNIEnv.SetField (Handle, cs_aspectratio_jfieldId, value);
			}
		}

		/// <summary>
		/// ID of eis, whose descriptor names the nested class cEisMode. That class holds 64-bit On
		/// and Selectable fields.
		/// </summary>
		static IntPtr eis_jfieldId;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaWiFiInfo']/field[@name='eis']"
		[Register ("eis")]
		public global::Com.Allavia.SDK.Aofcameralib.AllaviaWiFiInfo.CEisMode Eis {
			get {
				if (eis_jfieldId == IntPtr.Zero)
					eis_jfieldId = JNIEnv.GetFieldID (class_ref, "eis", "Lcom/allavia/SDK/aofcameralib/AllaviaWiFiInfo$cEisMode;");
				IntPtr __ret = JNIEnv.GetObjectField (Handle, eis_jfieldId);
				// Wraps the cEisMode object currently held in eis; its On and Selectable read
				// through to that object.
				return global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaWiFiInfo.CEisMode> (__ret, JniHandleOwnership.TransferLocalRef);
			}
			set {
				if (eis_jfieldId == IntPtr.Zero)
					eis_jfieldId = JNIEnv.GetFieldID (class_ref, "eis", "Lcom/allavia/SDK/aofcameralib/AllaviaWiFiInfo$cEisMode;");
				IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
				// After this store, eis refers to the passed object, and reads of Eis return a
				// wrapper for it.
				JNIEnv.SetField (Handle, eis_jfieldId, native_value);
				JNIEnv.DeleteLocalRef (native_value);
			}
		}

		/// <summary>
		/// ID of the int field face_detect. It is an int in Java, so the property is not narrowed
		/// to bool.
		/// </summary>
		static IntPtr face_detect_jfieldId;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaWiFiInfo']/field[@name='face_detect']"
		[Register ("face_detect")]
		public int FaceDetect {
			get {
				if (face_detect_jfieldId == IntPtr.Zero)
					face_detect_jfieldId = JNIEnv.GetFieldID (class_ref, "face_detect", "I");
				// Reads whatever int Java holds; the property makes no assumption about which
				// values are valid.
				return JNIEnv.GetIntField (Handle, face_detect_jfieldId);
			}
			set {
				if (face_detect_jfieldId == IntPtr.Zero)
					face_detect_jfieldId = JNIEnv.GetFieldID (class_ref, "face_detect", "I");
				// Writes the value straight through to the Java field.
				JNIEnv.SetField (Handle, face_detect_jfieldId, value);
			}
		}

		/// <summary>
		/// ID of flash, one of the fields typed as cBitWise32.
		/// </summary>
		static IntPtr flash_jfieldId;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaWiFiInfo']/field[@name='flash']"
		[Register ("flash")]
		public global::Com.Allavia.SDK.Aofcameralib.AllaviaWiFiInfo.CBitWise32 Flash {
			get {
				if (flash_jfieldId == IntPtr.Zero)
					flash_jfieldId = JNIEnv.GetFieldID (class_ref, "flash", "Lcom/allavia/SDK/aofcameralib/AllaviaWiFiInfo$cBitWise32;");
				IntPtr __ret = JNIEnv.GetObjectField (Handle, flash_jfieldId);
				// Returns a wrapper for the object in flash, distinct from the ones behind the
				// other cBitWise32 properties unless Java shares one object among them.
				return global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaWiFiInfo.CBitWise32> (__ret, JniHandleOwnership.TransferLocalRef);
			}
			set {
				if (flash_jfieldId == IntPtr.Zero)
					flash_jfieldId = JNIEnv.GetFieldID (class_ref, "flash", "Lcom/allavia/SDK/aofcameralib/AllaviaWiFiInfo$cBitWise32;");
				IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
				// Stores the passed object's Java reference in flash.
				JNIEnv.SetField (Handle, flash_jfieldId, native_value);
				JNIEnv.DeleteLocalRef (native_value);
			}
		}

		/// <summary>
		/// ID of fov, another cBitWise32 field with its own cached ID.
		/// </summary>
		static IntPtr fov_jfieldId;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaWiFiInfo']/field[@name='fov']"
		[Register ("fov")]
		public global::Com.Allavia.SDK.Aofcameralib.AllaviaWiFiInfo.CBitWise32 Fov {
			get {
				if (fov_jfieldId == IntPtr.Zero)
					fov_jfieldId = JNIEnv.GetFieldID (class_ref, "fov", "Lcom/allavia/SDK/aofcameralib/AllaviaWiFiInfo$cBitWise32;");
				IntPtr __ret = JNIEnv.GetObjectField (Handle, fov_jfieldId);
				// Hands the local reference to the new wrapper so that it is released under the
				// wrapper's ownership.
				return global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaWiFiInfo.CBitWise32> (__ret, JniHandleOwnership.TransferLocalRef);
			}
			set {
				if (fov_jfieldId == IntPtr.Zero)
					fov_jfieldId = JNIEnv.GetFieldID (class_ref, "fov", "Lcom/allavia/SDK/aofcameralib/AllaviaWiFiInfo$cBitWise32;");
				IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
				// Writes the reference into fov; the object itself is not duplicated.
				JNIEnv.SetField (Handle, fov_jfieldId, native_value);
				JNIEnv.DeleteLocalRef (native_value);
			}
		}

		/// <summary>
		/// ID of img_quality, typed as cBitWise32 in Java.
		/// </summary>
		static IntPtr img_quality_jfieldId;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaWiFiInfo']/field[@name='img_quality']"
		[Register ("img_quality")]
		public global::Com.Allavia.SDK.Aofcameralib.AllaviaWiFiInfo.CBitWise32 ImgQuality {
			get {
				if (img_quality_jfieldId == IntPtr.Zero)
					img_quality_jfieldId = JNIEnv.GetFieldID (class_ref, "img_quality", "Lcom/allavia/SDK/aofcameralib/AllaviaWiFiInfo$cBitWise32;");
				IntPtr __ret = JNIEnv.GetObjectField (Handle, img_quality_jfieldId);
				// The returned wrapper and this object share the same Java cBitWise32 instance for
				// as long as the field is not reassigned.
				return global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaWiFiInfo.CBitWise32> (__ret, JniHandleOwnership.TransferLocalRef);
			}
			set {
				if (img_quality_jfieldId == IntPtr.Zero)
					img_quality_jfieldId = JNIEnv.GetFieldID (class_ref, "img_quality", "Lcom/allavia/SDK/aofcameralib/AllaviaWiFiInfo$cBitWise32;");
				IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
				// Stores the new object; an earlier wrapper returned by ImgQuality still refers to
				// the old object, not the new one.
				JNIEnv.SetField (Handle, img_quality_jfieldId, native_value);
				JNIEnv.DeleteLocalRef (native_value);
			}
		}

		/// <summary>
		/// ID of the int field infoID. Its Java name is in mixed case, and GetFieldID matches case
		/// exactly.
		/// </summary>
		static IntPtr infoID_jfieldId;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaWiFiInfo']/field[@name='infoID']"
		[Register ("infoID")]
		public int InfoID {
			get {
				if (infoID_jfieldId == IntPtr.Zero)
					infoID_jfieldId = JNIEnv.GetFieldID (class_ref, "infoID", "I");
				// Reads the int from Java on each call.
				return JNIEnv.GetIntField (Handle, infoID_jfieldId);
			}
			set {
				if (infoID_jfieldId == IntPtr.Zero)
					infoID_jfieldId = JNIEnv.GetFieldID (class_ref, "infoID", "I");
				// Writes the int to Java immediately.
				JNIEnv.SetField (Handle, infoID_jfieldId, value);
			}
		}

		/// <summary>
		/// ID of iso, whose descriptor names the nested class cISO with its count, items, reserved
		/// and value fields.
		/// </summary>
		static IntPtr iso_jfieldId;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaWiFiInfo']/field[@name='iso']"
		[Register ("iso")]
		public global::Com.Allavia.SDK.Aofcameralib.AllaviaWiFiInfo.CISO Iso {
			get {
				if (iso_jfieldId == IntPtr.Zero)
					iso_jfieldId = JNIEnv.GetFieldID (class_ref, "iso", "Lcom/allavia/SDK/aofcameralib/AllaviaWiFiInfo$cISO;");
				IntPtr __ret = JNIEnv.GetObjectField (Handle, iso_jfieldId);
				// Returns a wrapper for the cISO object held in the field; its Items list comes
				// from that object's items array.
				return global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaWiFiInfo.CISO> (__ret, JniHandleOwnership.TransferLocalRef);
			}
			set {
				if (iso_jfieldId == IntPtr.Zero)
					iso_jfieldId = JNIEnv.GetFieldID (class_ref, "iso", "Lcom/allavia/SDK/aofcameralib/AllaviaWiFiInfo$cISO;");
				IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
				// Points the iso field at the passed object.
				JNIEnv.SetField (Handle, iso_jfieldId, native_value);
				JNIEnv.DeleteLocalRef (native_value);
			}
		}

		/// <summary>
		/// ID of mNightView_Enable. The Java name keeps its m prefix and underscore while the C#
		/// name MNightViewEnable drops them; only the string given to GetFieldID has to match Java.
		/// </summary>
		static IntPtr mNightView_Enable_jfieldId;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaWiFiInfo']/field[@name='mNightView_Enable']"
		[Register ("mNightView_Enable")]
		public int MNightViewEnable {
			get {
				if (mNightView_Enable_jfieldId == IntPtr.Zero)
					mNightView_Enable_jfieldId = JNIEnv.GetFieldID (class_ref, "mNightView_Enable", "I");
				// Returns the int exactly as the Java field holds it.
				return JNIEnv.GetIntField (Handle, mNightView_Enable_jfieldId);
			}
			set {
				if (mNightView_Enable_jfieldId == IntPtr.Zero)
					mNightView_Enable_jfieldId = JNIEnv.GetFieldID (class_ref, "mNightView_Enable", "I");
				// Stores any int value; nothing restricts it to particular values.
				JNIEnv.SetField (Handle, mNightView_Enable_jfieldId, value);
			}
		}

		/// <summary>
		/// ID of mSupportListInfo. The descriptor "J" marks a Java long, which maps to a 64-bit C#
		/// long.
		/// </summary>
		static IntPtr mSupportListInfo_jfieldId;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaWiFiInfo']/field[@name='mSupportListInfo']"
		[Register ("mSupportListInfo")]
		public long MSupportListInfo {
			get {
				if (mSupportListInfo_jfieldId == IntPtr.Zero)
					mSupportListInfo_jfieldId = JNIEnv.GetFieldID (class_ref, "mSupportListInfo", "J");
				// GetLongField returns all 64 bits, so a value such as 1L << 40 comes back intact,
				// which an int field could not hold.
				return JNIEnv.GetLongField (Handle, mSupportListInfo_jfieldId);
			}
			set {
				if (mSupportListInfo_jfieldId == IntPtr.Zero)
					mSupportListInfo_jfieldId = JNIEnv.GetFieldID (class_ref, "mSupportListInfo", "J");
				// The long value selects the 64-bit SetField overload, matching the "J"
				// descriptor; the int overload would not fit this field.
				JNIEnv.SetField (Handle, mSupportListInfo_jfieldId, value);
			}
		}

		/// <summary>
		/// ID of the int field motion_detect.
		/// </summary>
		static IntPtr motion_detect_jfieldId;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaWiFiInfo']/field[@name='motion_detect']"
		[Register ("motion_detect")]
		public int MotionDetect {
			get {
				if (motion_detect_jfieldId == IntPtr.Zero)
					motion_detect_jfieldId = JNIEnv.GetFieldID (class_ref, "motion_detect", "I");
				// One JNI read per access, with no managed caching of the value.
				return JNIEnv.GetIntField (Handle, motion_detect_jfieldId);
			}
			set {
				if (motion_detect_jfieldId == IntPtr.Zero)
					motion_detect_jfieldId = JNIEnv.GetFieldID (class_ref, "motion_detect", "I");
				// Writes the int into Java at once.
				JNIEnv.SetField (Handle, motion_detect_jfieldId, value);
			}
		}

		/// <summary>
		/// ID of mov_size, typed as cBitWise64 like color_filter and scene.
		/// </summary>
		static IntPtr mov_size_jfieldId;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaWiFiInfo']/field[@name='mov_size']"
		[Register ("mov_size")]
		public global::Com.Allavia.SDK.Aofcameralib.AllaviaWiFiInfo.CBitWise64 MovSize {
			get {
				if (mov_size_jfieldId == IntPtr.Zero)
					mov_size_jfieldId = JNIEnv.GetFieldID (class_ref, "mov_size", "Lcom/allavia/SDK/aofcameralib/AllaviaWiFiInfo$cBitWise64;");
				IntPtr __ret = JNIEnv.GetObjectField (Handle, mov_size_jfieldId);
				// Wraps the cBitWise64 object in mov_size, whose Available, Value and Visible are
				// 64-bit.
				return global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaWiFiInfo.CBitWise64> (__ret, JniHandleOwnership.TransferLocalRef);
			}
			set {
				if (mov_size_jfieldId == IntPtr.Zero)
					mov_size_jfieldId = JNIEnv.GetFieldID (class_ref, "mov_size", "Lcom/allavia/SDK/aofcameralib/AllaviaWiFiInfo$cBitWise64;");
				IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
				// Stores the passed cBitWise64 object's reference in mov_size.
				JNIEnv.SetField (Handle, mov_size_jfieldId, native_value);
				JNIEnv.DeleteLocalRef (native_value);
			}
		}

		/// <summary>
		/// ID of the int field notify_g_sensor.
		/// </summary>
		static IntPtr notify_g_sensor_jfieldId;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaWiFiInfo']/field[@name='notify_g_sensor']"
		[Register ("notify_g_sensor")]
		public int NotifyGSensor {
			get {
				if (notify_g_sensor_jfieldId == IntPtr.Zero)
					notify_g_sensor_jfieldId = JNIEnv.GetFieldID (class_ref, "notify_g_sensor", "I");
				// Reads the int from the Java object.
				return JNIEnv.GetIntField (Handle, notify_g_sensor_jfieldId);
			}
			set {
				if (notify_g_sensor_jfieldId == IntPtr.Zero)
					notify_g_sensor_jfieldId = JNIEnv.GetFieldID (class_ref, "notify_g_sensor", "I");
				// Writes the int to the Java object.
				JNIEnv.SetField (Handle, notify_g_sensor_jfieldId, value);
			}
		}

		/// <summary>
		/// ID of period_cap, whose descriptor names cPeriod_Cap. The underscore in the Java class
		/// name is kept in both the descriptor and the C# type name.
		/// </summary>
		static IntPtr period_cap_jfieldId;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaWiFiInfo']/field[@name='period_cap']"
		[Register ("period_cap")]
		public global::Com.Allavia.SDK.Aofcameralib.AllaviaWiFiInfo.CPeriod_Cap PeriodCap {
			get {
				if (period_cap_jfieldId == IntPtr.Zero)
					period_cap_jfieldId = JNIEnv.GetFieldID (class_ref, "period_cap", "Lcom/allavia/SDK/aofcameralib/AllaviaWiFiInfo$cPeriod_Cap;");
				IntPtr __ret = JNIEnv.GetObjectField (Handle, period_cap_jfieldId);
				// Returns a wrapper for the cPeriod_Cap object currently held in the field.
				return global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaWiFiInfo.CPeriod_Cap> (__ret, JniHandleOwnership.TransferLocalRef);
			}
			set {
				if (period_cap_jfieldId == IntPtr.Zero)
					period_cap_jfieldId = JNIEnv.GetFieldID (class_ref, "period_cap", "Lcom/allavia/SDK/aofcameralib/AllaviaWiFiInfo$cPeriod_Cap;");
				IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
				// Stores the passed object's reference in period_cap.
				JNIEnv.SetField (Handle, period_cap_jfieldId, native_value);
				JNIEnv.DeleteLocalRef (native_value);
			}
		}

		/// <summary>
		/// ID of the int field save_raw.
		/// </summary>
		static IntPtr save_raw_jfieldId;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaWiFiInfo']/field[@name='save_raw']"
		[Register ("save_raw")]
		public int SaveRaw {
			get {
				if (save_raw_jfieldId == IntPtr.Zero)
					save_raw_jfieldId = JNIEnv.GetFieldID (class_ref, "save_raw", "I");
				// Reads the int from Java each time.
				return JNIEnv.GetIntField (Handle, save_raw_jfieldId);
			}
			set {
				if (save_raw_jfieldId == IntPtr.Zero)
					save_raw_jfieldId = JNIEnv.GetFieldID (class_ref, "save_raw", "I");
				// Writes the int into the Java field.
				JNIEnv.SetField (Handle, save_raw_jfieldId, value);
			}
		}

		/// <summary>
		/// ID of scene, a field typed as cBitWise64.
		/// </summary>
		static IntPtr scene_jfieldId;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaWiFiInfo']/field[@name='scene']"
		[Register ("scene")]
		public global::Com.Allavia.SDK.Aofcameralib.AllaviaWiFiInfo.CBitWise64 Scene {
			get {
				if (scene_jfieldId == IntPtr.Zero)
					scene_jfieldId = JNIEnv.GetFieldID (class_ref, "scene", "Lcom/allavia/SDK/aofcameralib/AllaviaWiFiInfo$cBitWise64;");
				IntPtr __ret = JNIEnv.GetObjectField (Handle, scene_jfieldId);
				// Each read builds or finds the wrapper for the object currently in scene; it does
				// not keep one from an earlier read.
				return global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaWiFiInfo.CBitWise64> (__ret, JniHandleOwnership.TransferLocalRef);
			}
			set {
				if (scene_jfieldId == IntPtr.Zero)
					scene_jfieldId = JNIEnv.GetFieldID (class_ref, "scene", "Lcom/allavia/SDK/aofcameralib/AllaviaWiFiInfo$cBitWise64;");
				IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
				// Stores the reference; the caller's wrapper and the field then point at the same
				// Java object.
				JNIEnv.SetField (Handle, scene_jfieldId, native_value);
				JNIEnv.DeleteLocalRef (native_value);
			}
		}

		/// <summary>
		/// ID of self_cap_mode, the last of the cBitWise32 fields in this class alongside wb.
		/// </summary>
		static IntPtr self_cap_mode_jfieldId;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaWiFiInfo']/field[@name='self_cap_mode']"
		[Register ("self_cap_mode")]
		public global::Com.Allavia.SDK.Aofcameralib.AllaviaWiFiInfo.CBitWise32 SelfCapMode {
			get {
				if (self_cap_mode_jfieldId == IntPtr.Zero)
					self_cap_mode_jfieldId = JNIEnv.GetFieldID (class_ref, "self_cap_mode", "Lcom/allavia/SDK/aofcameralib/AllaviaWiFiInfo$cBitWise32;");
				IntPtr __ret = JNIEnv.GetObjectField (Handle, self_cap_mode_jfieldId);
				// Returns a wrapper for the object held in self_cap_mode.
				return global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaWiFiInfo.CBitWise32> (__ret, JniHandleOwnership.TransferLocalRef);
			}
			set {
				if (self_cap_mode_jfieldId == IntPtr.Zero)
					self_cap_mode_jfieldId = JNIEnv.GetFieldID (class_ref, "self_cap_mode", "Lcom/allavia/SDK/aofcameralib/AllaviaWiFiInfo$cBitWise32;");
				IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
				// Stores the passed object in self_cap_mode.
				JNIEnv.SetField (Handle, self_cap_mode_jfieldId, native_value);
				JNIEnv.DeleteLocalRef (native_value);
			}
		}

		/// <summary>
		/// ID of setfocus, whose descriptor names cSetFocus. Unlike the other nested classes,
		/// cSetFocus has a public constructor that takes the outer object, so a caller can build
		/// one and store it here.
		/// </summary>
		static IntPtr setfocus_jfieldId;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaWiFiInfo']/field[@name='setfocus']"
		[Register ("setfocus")]
		public global::Com.Allavia.SDK.Aofcameralib.AllaviaWiFiInfo.CSetFocus Setfocus {
			get {
				if (setfocus_jfieldId == IntPtr.Zero)
					setfocus_jfieldId = JNIEnv.GetFieldID (class_ref, "setfocus", "Lcom/allavia/SDK/aofcameralib/AllaviaWiFiInfo$cSetFocus;");
				IntPtr __ret = JNIEnv.GetObjectField (Handle, setfocus_jfieldId);
				// Returns a wrapper whose SetFocusIdX, SetFocusIdY and SetFocusResult read from
				// the object held in setfocus.
				return global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaWiFiInfo.CSetFocus> (__ret, JniHandleOwnership.TransferLocalRef);
			}
			set {
				if (setfocus_jfieldId == IntPtr.Zero)
					setfocus_jfieldId = JNIEnv.GetFieldID (class_ref, "setfocus", "Lcom/allavia/SDK/aofcameralib/AllaviaWiFiInfo$cSetFocus;");
				IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
				// Stores the given cSetFocus object, for example one built with new
				// CSetFocus(this).
				JNIEnv.SetField (Handle, setfocus_jfieldId, native_value);
				JNIEnv.DeleteLocalRef (native_value);
			}
		}

		/// <summary>
		/// ID of shutter, whose descriptor names cShutter.
		/// </summary>
		static IntPtr shutter_jfieldId;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaWiFiInfo']/field[@name='shutter']"
		[Register ("shutter")]
		public global::Com.Allavia.SDK.Aofcameralib.AllaviaWiFiInfo.CShutter Shutter {
			get {
				if (shutter_jfieldId == IntPtr.Zero)
					shutter_jfieldId = JNIEnv.GetFieldID (class_ref, "shutter", "Lcom/allavia/SDK/aofcameralib/AllaviaWiFiInfo$cShutter;");
				IntPtr __ret = JNIEnv.GetObjectField (Handle, shutter_jfieldId);
				// Wraps the cShutter object held in the field; its Count, Items and Value come
				// from that object.
				return global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaWiFiInfo.CShutter> (__ret, JniHandleOwnership.TransferLocalRef);
			}
			set {
				if (shutter_jfieldId == IntPtr.Zero)
					shutter_jfieldId = JNIEnv.GetFieldID (class_ref, "shutter", "Lcom/allavia/SDK/aofcameralib/AllaviaWiFiInfo$cShutter;");
				IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
				// Stores the reference to the given cShutter object.
				JNIEnv.SetField (Handle, shutter_jfieldId, native_value);
				JNIEnv.DeleteLocalRef (native_value);
			}
		}

		/// <summary>
		/// ID of time_lapse. The field name is time_lapse while its class is cTimeElapse: the
		/// descriptor uses the class name, and the GetFieldID name uses the field name.
		/// </summary>
		static IntPtr time_lapse_jfieldId;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaWiFiInfo']/field[@name='time_lapse']"
		[Register ("time_lapse")]
		public global::Com.Allavia.SDK.Aofcameralib.AllaviaWiFiInfo.CTimeElapse TimeLapse {
			get {
				if (time_lapse_jfieldId == IntPtr.Zero)
					time_lapse_jfieldId = JNIEnv.GetFieldID (class_ref, "time_lapse", "Lcom/allavia/SDK/aofcameralib/AllaviaWiFiInfo$cTimeElapse;");
				IntPtr __ret = JNIEnv.GetObjectField (Handle, time_lapse_jfieldId);
				// Returns a wrapper typed as CTimeElapse, matching the class in the descriptor.
				return global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaWiFiInfo.CTimeElapse> (__ret, JniHandleOwnership.TransferLocalRef);
			}
			set {
				if (time_lapse_jfieldId == IntPtr.Zero)
					time_lapse_jfieldId = JNIEnv.GetFieldID (class_ref, "time_lapse", "Lcom/allavia/SDK/aofcameralib/AllaviaWiFiInfo$cTimeElapse;");
				IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
				// Stores the given cTimeElapse object in time_lapse.
				JNIEnv.SetField (Handle, time_lapse_jfieldId, native_value);
				JNIEnv.DeleteLocalRef (native_value);
			}
		}

		/// <summary>
		/// ID of the int field unfold_mode.
		/// </summary>
		static IntPtr unfold_mode_jfieldId;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaWiFiInfo']/field[@name='unfold_mode']"
		[Register ("unfold_mode")]
		public int UnfoldMode {
			get {
				if (unfold_mode_jfieldId == IntPtr.Zero)
					unfold_mode_jfieldId = JNIEnv.GetFieldID (class_ref, "unfold_mode", "I");
				// Reads the int from Java on each access.
				return JNIEnv.GetIntField (Handle, unfold_mode_jfieldId);
			}
			set {
				if (unfold_mode_jfieldId == IntPtr.Zero)
					unfold_mode_jfieldId = JNIEnv.GetFieldID (class_ref, "unfold_mode", "I");
				// Writes the int into Java.
				JNIEnv.SetField (Handle, unfold_mode_jfieldId, value);
			}
		}

		/// <summary>
		/// ID of wb, a field typed as cBitWise32.
		/// </summary>
		static IntPtr wb_jfieldId;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaWiFiInfo']/field[@name='wb']"
		[Register ("wb")]
		public global::Com.Allavia.SDK.Aofcameralib.AllaviaWiFiInfo.CBitWise32 Wb {
			get {
				if (wb_jfieldId == IntPtr.Zero)
					wb_jfieldId = JNIEnv.GetFieldID (class_ref, "wb", "Lcom/allavia/SDK/aofcameralib/AllaviaWiFiInfo$cBitWise32;");
				IntPtr __ret = JNIEnv.GetObjectField (Handle, wb_jfieldId);
				// Returns a wrapper for the cBitWise32 object held in wb.
				return global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaWiFiInfo.CBitWise32> (__ret, JniHandleOwnership.TransferLocalRef);
			}
			set {
				if (wb_jfieldId == IntPtr.Zero)
					wb_jfieldId = JNIEnv.GetFieldID (class_ref, "wb", "Lcom/allavia/SDK/aofcameralib/AllaviaWiFiInfo$cBitWise32;");
				IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
				// Stores the passed cBitWise32 object in wb.
				JNIEnv.SetField (Handle, wb_jfieldId, native_value);
				JNIEnv.DeleteLocalRef (native_value);
			}
		}

		/// <summary>
		/// ID of zoom, whose descriptor names cZoom. That class holds only int fields plus a
		/// reserved byte array.
		/// </summary>
		static IntPtr zoom_jfieldId;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaWiFiInfo']/field[@name='zoom']"
		[Register ("zoom")]
		public global::Com.Allavia.SDK.Aofcameralib.AllaviaWiFiInfo.CZoom Zoom {
			get {
				if (zoom_jfieldId == IntPtr.Zero)
					zoom_jfieldId = JNIEnv.GetFieldID (class_ref, "zoom", "Lcom/allavia/SDK/aofcameralib/AllaviaWiFiInfo$cZoom;");
				IntPtr __ret = JNIEnv.GetObjectField (Handle, zoom_jfieldId);
				// Wraps the cZoom object in the field; its step and current-value properties read
				// through to it.
				return global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaWiFiInfo.CZoom> (__ret, JniHandleOwnership.TransferLocalRef);
			}
			set {
				if (zoom_jfieldId == IntPtr.Zero)
					zoom_jfieldId = JNIEnv.GetFieldID (class_ref, "zoom", "Lcom/allavia/SDK/aofcameralib/AllaviaWiFiInfo$cZoom;");
				IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
				// Stores the reference to the given cZoom object.
				JNIEnv.SetField (Handle, zoom_jfieldId, native_value);
				JNIEnv.DeleteLocalRef (native_value);
			}
		}
		/// <summary>
		/// FindClass fills this through its ref parameter on the first class_ref access and
		/// receives it back on later calls.
		/// </summary>
		internal static IntPtr java_class_handle;
		/// <summary>
		/// Every field and method ID lookup in the outer class goes through this property. The
		/// slash-separated name is the JNI form of the Java class name, and passing
		/// java_class_handle by ref lets FindClass keep the handle it found instead of searching by
		/// name each time.
		/// </summary>
		internal static IntPtr class_ref {
			get {
				return JNIEnv.FindClass ("com/allavia/SDK/aofcameralib/AllaviaWiFiInfo", ref java_class_handle);
			}
		}

		/// <summary>
		/// Tells the Java.Lang.Object base which Java class this binding corresponds to. The method
		/// members use it as the target of their non-virtual calls.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		/// <summary>
		/// The method members compare this with GetType(). If they are equal, the object is exactly
		/// this bound type and a virtual Java call is correct; any managed subclass fails the
		/// comparison.
		/// </summary>
		protected override global::System.Type ThresholdType {
			get { return typeof (AllaviaWiFiInfo); }
		}

		/// <summary>
		/// Wraps an existing Java reference instead of creating a new object; GetObject uses it
		/// when it needs a new wrapper. The transfer argument says whether the wrapper takes over
		/// the reference, as with TransferLocalRef in the getters, or leaves it with the caller, as
		/// with DoNotTransfer in the n_ callbacks.
		/// </summary>
		protected AllaviaWiFiInfo (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		static IntPtr id_ctor_IIIIIIIIIII;
		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaWiFiInfo']/constructor[@name='AllaviaWiFiInfo' and count(parameter)=11 and parameter[1][@type='int'] and parameter[2][@type='int'] and parameter[3][@type='int'] and parameter[4][@type='int'] and parameter[5][@type='int'] and parameter[6][@type='int'] and parameter[7][@type='int'] and parameter[8][@type='int'] and parameter[9][@type='int'] and parameter[10][@type='int'] and parameter[11][@type='int']]"
		[Register (".ctor", "(IIIIIIIIIII)V", "")]
		public unsafe AllaviaWiFiInfo (int p0, int p1, int p2, int p3, int p4, int p5, int p6, int p7, int p8, int p9, int p10) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// Handle can already be set when the runtime builds this managed peer for a Java
			// object that already exists; returning here keeps a second Java object from being
			// created.
			if (Handle != IntPtr.Zero)
				return;

			// For a managed subclass, the Java object must belong to that subclass's own Java
			// class, so creation goes by GetType() and a signature string instead of by this
			// class's cached constructor ID.
			if (GetType () != typeof (AllaviaWiFiInfo)) {
				// StartCreateInstance allocates the object, and SetHandle attaches it before any
				// Java constructor code runs, so calls the Java constructor makes back into
				// overridden members already find this managed peer.
				SetHandle (
						JNIEnv.StartCreateInstance (GetType (), "(IIIIIIIIIII)V", new JValue (p0), new JValue (p1), new JValue (p2), new JValue (p3), new JValue (p4), new JValue (p5), new JValue (p6), new JValue (p7), new JValue (p8), new JValue (p9), new JValue (p10)),
						JniHandleOwnership.TransferLocalRef);
				JNIEnv.FinishCreateInstance (Handle, "(IIIIIIIIIII)V", new JValue (p0), new JValue (p1), new JValue (p2), new JValue (p3), new JValue (p4), new JValue (p5), new JValue (p6), new JValue (p7), new JValue (p8), new JValue (p9), new JValue (p10));
				// Leaving here keeps the exact-type path below from creating a second Java
				// instance.
				return;
			}

			// Exact-type path: the constructor is looked up by the special name <init> once and
			// reused for every later instance.
			if (id_ctor_IIIIIIIIIII == IntPtr.Zero)
				id_ctor_IIIIIIIIIII = JNIEnv.GetMethodID (class_ref, "<init>", "(IIIIIIIIIII)V");
			// Same two-step creation as for subclasses, but through the cached constructor ID on
			// class_ref.
			SetHandle (
					JNIEnv.StartCreateInstance (class_ref, id_ctor_IIIIIIIIIII, new JValue (p0), new JValue (p1), new JValue (p2), new JValue (p3), new JValue (p4), new JValue (p5), new JValue (p6), new JValue (p7), new JValue (p8), new JValue (p9), new JValue (p10)),
					JniHandleOwnership.TransferLocalRef);
			// After this call, properties such as AnimalCap return whatever the Java constructor
			// stored.
			JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor_IIIIIIIIIII, new JValue (p0), new JValue (p1), new JValue (p2), new JValue (p3), new JValue (p4), new JValue (p5), new JValue (p6), new JValue (p7), new JValue (p8), new JValue (p9), new JValue (p10));
		}

		/// <summary>
		/// Holds the delegate through which Java reaches a managed override of Ev. It is built on
		/// first need and then reused.
		/// </summary>
		static Delegate cb_getEv;
#pragma warning disable 0169
		/// <summary>
		/// Connector named by the third argument of the Register attribute on Ev. It is found by
		/// that name when native methods are registered for a managed subclass, so renaming it
		/// without changing the attribute string breaks the link.
		/// </summary>
		static Delegate GetGetEvHandler ()
		{
			// Building the delegate once and keeping it in a static keeps it reachable while Java
			// may still call it, and every registration gets the same instance.
			if (cb_getEv == null)
				cb_getEv = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetEv);
			return cb_getEv;
		}

		/// <summary>
		/// Entry point Java calls for getEv on a managed subclass instance: jnienv is the calling
		/// thread's JNI environment and native__this is the Java object the call is made on.
		/// </summary>
		static int n_GetEv (IntPtr jnienv, IntPtr native__this)
		{
			// DoNotTransfer because native__this belongs to the Java caller's frame; the wrapper
			// must not delete that reference.
			global::Com.Allavia.SDK.Aofcameralib.AllaviaWiFiInfo __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaWiFiInfo> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Reading the virtual Ev dispatches to the managed override, and the int it returns
			// becomes the Java method's result.
			return __this.Ev;
		}
#pragma warning restore 0169

		/// <summary>
		/// Caches the method ID of getEv; "()I" means no parameters and an int result.
		/// </summary>
		static IntPtr id_getEv;
		public virtual unsafe int Ev {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaWiFiInfo']/method[@name='getEv' and count(parameter)=0]"
			[Register ("getEv", "()I", "GetGetEvHandler")]
			get {
				// One lookup on class_ref, reused on every later read.
				if (id_getEv == IntPtr.Zero)
					id_getEv = JNIEnv.GetMethodID (class_ref, "getEv", "()I");
				// Only an object of exactly this type makes a virtual call. For a subclass, Java's
				// getEv is overridden by the subclass's Java class, which calls back through
				// n_GetEv, so a base.Ev call from the override would loop forever if made
				// virtually. The else branch therefore calls the Java implementation on
				// ThresholdClass non-virtually, looking the ID up on each such call.
				if (GetType () == ThresholdType)
					return JNIEnv.CallIntMethod (Handle, id_getEv);
				else
					return JNIEnv.CallNonvirtualIntMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getEv", "()I"));
			}
		}

		/// <summary>
		/// Holds the delegate for getLoopRecord. Its Func type takes the two JNI pointers and
		/// returns long, matching the "()J" descriptor.
		/// </summary>
		static Delegate cb_getLoopRecord;
#pragma warning disable 0169
		/// <summary>
		/// Connector named in the Register attribute on LoopRecord and found by that name during
		/// registration for managed subclasses.
		/// </summary>
		static Delegate GetGetLoopRecordHandler ()
		{
			// Built once and kept, so that the same delegate stays reachable while Java may call
			// it.
			if (cb_getLoopRecord == null)
				cb_getLoopRecord = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, long>) n_GetLoopRecord);
			return cb_getLoopRecord;
		}

		/// <summary>
		/// Called from Java for getLoopRecord on a subclass instance; it returns the 64-bit value
		/// of the managed override.
		/// </summary>
		static long n_GetLoopRecord (IntPtr jnienv, IntPtr native__this)
		{
			// The caller keeps the reference to native__this, so the wrapper is made without
			// taking it over.
			global::Com.Allavia.SDK.Aofcameralib.AllaviaWiFiInfo __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaWiFiInfo> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The virtual property dispatch reaches the managed override.
			return __this.LoopRecord;
		}
#pragma warning restore 0169

		/// <summary>
		/// Caches the method ID of getLoopRecord; "()J" means no parameters and a long result.
		/// </summary>
		static IntPtr id_getLoopRecord;
		public virtual unsafe long LoopRecord {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaWiFiInfo']/method[@name='getLoopRecord' and count(parameter)=0]"
			[Register ("getLoopRecord", "()J", "GetGetLoopRecordHandler")]
			get {
				// The lookup happens once, on the first read of LoopRecord.
				if (id_getLoopRecord == IntPtr.Zero)
					id_getLoopRecord = JNIEnv.GetMethodID (class_ref, "getLoopRecord", "()J");
				// Same split as in Ev: a virtual call for the exact type, and a non-virtual call
				// on ThresholdClass for subclasses so that base calls do not come back through
				// n_GetLoopRecord. CallLongMethod returns all 64 bits of the Java long.
				if (GetType () == ThresholdType)
					return JNIEnv.CallLongMethod (Handle, id_getLoopRecord);
				else
					return JNIEnv.CallNonvirtualLongMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getLoopRecord", "()J"));
			}
		}

		/// <summary>
		/// This delegate lets Java code reach a managed override of InitAllaviaWifiInfo.
		/// </summary>
		static Delegate cb_InitAllaviaWifiInfo;
#pragma warning disable 0169
		/// <summary>
		/// Connector named in the Register attribute on the Init method; the runtime finds it by
		/// this name when it registers a managed subclass.
		/// </summary>
		static Delegate GetInitAllaviaWifiInfoHandler ()
		{
			// The Action type takes only the two JNI pointers because the Java method has no
			// parameters and returns void.
			if (cb_InitAllaviaWifiInfo == null)
				cb_InitAllaviaWifiInfo = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_InitAllaviaWifiInfo);
			return cb_InitAllaviaWifiInfo;
		}

		/// <summary>
		/// Java calls this for the Init method on a managed subclass instance and expects no
		/// result.
		/// </summary>
		static void n_InitAllaviaWifiInfo (IntPtr jnienv, IntPtr native__this)
		{
			// The Java caller keeps its reference, so the wrapper does not take it over.
			global::Com.Allavia.SDK.Aofcameralib.AllaviaWiFiInfo __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaWiFiInfo> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The virtual call reaches the managed override, if there is one.
			__this.InitAllaviaWifiInfo ();
		}
#pragma warning restore 0169

		/// <summary>
		/// Caches the method ID of the Init method; "()V" means no parameters and no result.
		/// </summary>
		static IntPtr id_InitAllaviaWifiInfo;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaWiFiInfo']/method[@name='InitAllaviaWifiInfo' and count(parameter)=0]"
		[Register ("InitAllaviaWifiInfo", "()V", "GetInitAllaviaWifiInfoHandler")]
		public virtual unsafe void InitAllaviaWifiInfo ()
		{
			// The method name keeps the Java spelling, InitAllaviaWifiInfo, with a lowercase
			// "ifi". It differs from the class name and must stay as it is for the lookup to
			// succeed.
			if (id_InitAllaviaWifiInfo == IntPtr.Zero)
				id_InitAllaviaWifiInfo = JNIEnv.GetMethodID (class_ref, "InitAllaviaWifiInfo", "()V");
			// For the exact type, Java dispatches normally; a subclass gets a non-virtual call on
			// ThresholdClass, so that a base call from its override runs the Java body instead of
			// coming back through n_InitAllaviaWifiInfo.
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_InitAllaviaWifiInfo);
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "InitAllaviaWifiInfo", "()V"));
		}

		/// <summary>
		/// Holds the delegate for setAvailableValues. The IIIJIJIIJIIJ suffix repeats the Java
		/// parameter descriptors, which keeps the names distinct if another overload is ever bound.
		/// </summary>
		static Delegate cb_setAvailableValues_IIIJIJIIJIIJ;
#pragma warning disable 0169
		static Delegate GetSetAvailableValues_IIIJIJIIJIIJHandler ()
		{
			// After the two JNI pointers, the Action type lists int, int, int, long, int, long,
			// int, int, long, int, int, long in the same order as the descriptor letters; any
			// other order would not match the native signature being registered.
			if (cb_setAvailableValues_IIIJIJIIJIIJ == null)
				cb_setAvailableValues_IIIJIJIIJIIJ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int, int, int, long, int, long, int, int, long, int, int, long>) n_SetAvailableValues_IIIJIJIIJIIJ);
			return cb_setAvailableValues_IIIJIJIIJIIJ;
		}

		/// <summary>
		/// Java passes the twelve arguments in descriptor order, with the long ones at the J
		/// positions.
		/// </summary>
		static void n_SetAvailableValues_IIIJIJIIJIIJ (IntPtr jnienv, IntPtr native__this, int p0, int p1, int p2, long p3, int p4, long p5, int p6, int p7, long p8, int p9, int p10, long p11)
		{
			// The wrapper for native__this is made without taking over the caller's reference.
			global::Com.Allavia.SDK.Aofcameralib.AllaviaWiFiInfo __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaWiFiInfo> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Forwards all twelve values unchanged to the virtual method, and so to the managed
			// override.
			__this.SetAvailableValues (p0, p1, p2, p3, p4, p5, p6, p7, p8, p9, p10, p11);
		}
#pragma warning restore 0169

		/// <summary>
		/// Caches the method ID for the descriptor "(IIIJIJIIJIIJ)V": twelve parameters and a void
		/// result.
		/// </summary>
		static IntPtr id_setAvailableValues_IIIJIJIIJIIJ;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaWiFiInfo']/method[@name='setAvailableValues' and count(parameter)=12 and parameter[1][@type='int'] and parameter[2][@type='int'] and parameter[3][@type='int'] and parameter[4][@type='long'] and parameter[5][@type='int'] and parameter[6][@type='long'] and parameter[7][@type='int'] and parameter[8][@type='int'] and parameter[9][@type='long'] and parameter[10][@type='int'] and parameter[11][@type='int'] and parameter[12][@type='long']]"
		[Register ("setAvailableValues", "(IIIJIJIIJIIJ)V", "GetSetAvailableValues_IIIJIJIIJIIJHandler")]
		public virtual unsafe void SetAvailableValues (int p0, int p1, int p2, long p3, int p4, long p5, int p6, int p7, long p8, int p9, int p10, long p11)
		{
			// The lookup uses the full descriptor, so a Java method with the same name but
			// different parameter types is not picked.
			if (id_setAvailableValues_IIIJIJIIJIIJ == IntPtr.Zero)
				id_setAvailableValues_IIIJIJIIJIIJ = JNIEnv.GetMethodID (class_ref, "setAvailableValues", "(IIIJIJIIJIIJ)V");
			// For example, calling SetAvailableValues with p3 = 4L: each argument goes into its
			// own JValue, and because p3, p5, p8 and p11 are C# longs, their JValues hold 64-bit
			// values that land at J positions 4, 6, 9 and 12 of the descriptor. Subclasses take
			// the non-virtual branch for the same reason as in Ev.
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_setAvailableValues_IIIJIJIIJIIJ, new JValue (p0), new JValue (p1), new JValue (p2), new JValue (p3), new JValue (p4), new JValue (p5), new JValue (p6), new JValue (p7), new JValue (p8), new JValue (p9), new JValue (p10), new JValue (p11));
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setAvailableValues", "(IIIJIJIIJIIJ)V"), new JValue (p0), new JValue (p1), new JValue (p2), new JValue (p3), new JValue (p4), new JValue (p5), new JValue (p6), new JValue (p7), new JValue (p8), new JValue (p9), new JValue (p10), new JValue (p11));
		}

		// Metadata.xml XPath class reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaWiFiInfo.cAperture']"
		[global::Android.Runtime.Register ("com/allavia/SDK/aofcameralib/AllaviaWiFiInfo$cAperture", DoNotGenerateAcw=true)]
		public class CAperture : global::Java.Lang.Object {

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaWiFiInfo.cAperture']/field[@name='MAX_APERTURE_ITEM_NUM']"
			[Register ("MAX_APERTURE_ITEM_NUM")]
			public const int MaxApertureItemNum = (int) 66;
			/// <summary>
			/// MaxApertureItemNum above is a C# const, so its value is built into any code that
			/// uses it and is never read from the Java class at run time. This static caches the ID
			/// of cAperture's int field count, looked up on this nested class's own class_ref.
			/// </summary>
			static IntPtr count_jfieldId;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaWiFiInfo.cAperture']/field[@name='count']"
			[Register ("count")]
			public int Count {
				// Reads count from the cAperture object this wrapper stands for, not from the
				// outer object.
				get {
					if (count_jfieldId == IntPtr.Zero)
						count_jfieldId = JNIEnv.GetFieldID (class_ref, "count", "I");
					// The value is returned as is; nothing here checks it against Items or
					// MaxApertureItemNum.
					return JNIEnv.GetIntField (Handle, count_jfieldId);
				}
				set {
					if (count_jfieldId == IntPtr.Zero)
						count_jfieldId = JNIEnv.GetFieldID (class_ref, "count", "I");
					// Writing count does not resize or change the items array; the two fields are
					// set separately.
					JNIEnv.SetField (Handle, count_jfieldId, value);
				}
			}

			/// <summary>
			/// ID of items; "[I" is the JNI descriptor for a Java int array.
			/// </summary>
			static IntPtr items_jfieldId;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaWiFiInfo.cAperture']/field[@name='items']"
			[Register ("items")]
			public global::System.Collections.Generic.IList<int> Items {
				get {
					if (items_jfieldId == IntPtr.Zero)
						items_jfieldId = JNIEnv.GetFieldID (class_ref, "items", "[I");
					// GetObjectField yields the array reference, and FromJniHandle turns it into
					// an IList<int>, taking over that local reference through TransferLocalRef.
					return global::Android.Runtime.JavaArray<int>.FromJniHandle (JNIEnv.GetObjectField (Handle, items_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
				set {
					if (items_jfieldId == IntPtr.Zero)
						items_jfieldId = JNIEnv.GetFieldID (class_ref, "items", "[I");
					// Gets a local JNI handle for a Java int array built from the given list, to
					// be stored as the field's new array.
					IntPtr native_value = global::Android.Runtime.JavaArray<int>.ToLocalJniHandle (value);
					// The field then refers to the new array; a list returned by an earlier read
					// of Items is not the stored one.
					JNIEnv.SetField (Handle, items_jfieldId, native_value);
					// Frees the local handle after the store, since the field now holds the array.
					JNIEnv.DeleteLocalRef (native_value);
				}
			}

			/// <summary>
			/// ID of reserved; "[B" is a Java byte array. A Java byte is signed, from -128 to 127,
			/// while C# byte is 0 to 255, so the same 8 bits read as -1 in Java appear as 255 here.
			/// </summary>
			static IntPtr reserved_jfieldId;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaWiFiInfo.cAperture']/field[@name='reserved']"
			[Register ("reserved")]
			public global::System.Collections.Generic.IList<byte> Reserved {
				get {
					if (reserved_jfieldId == IntPtr.Zero)
						reserved_jfieldId = JNIEnv.GetFieldID (class_ref, "reserved", "[B");
					// Returns the reserved bytes through an IList<byte>, taking over the local
					// reference to the array.
					return global::Android.Runtime.JavaArray<byte>.FromJniHandle (JNIEnv.GetObjectField (Handle, reserved_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
				set {
					if (reserved_jfieldId == IntPtr.Zero)
						reserved_jfieldId = JNIEnv.GetFieldID (class_ref, "reserved", "[B");
					// Gets a local handle to a Java byte array holding the list's bytes; 255
					// written here reads as -1 in Java.
					IntPtr native_value = global::Android.Runtime.JavaArray<byte>.ToLocalJniHandle (value);
					JNIEnv.SetField (Handle, reserved_jfieldId, native_value);
					// Releases the local handle once the field holds the array.
					JNIEnv.DeleteLocalRef (native_value);
				}
			}

			/// <summary>
			/// ID of cAperture's int field value, looked up on the nested class, not on the outer
			/// one.
			/// </summary>
			static IntPtr value_jfieldId;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaWiFiInfo.cAperture']/field[@name='value']"
			[Register ("value")]
			public int Value {
				get {
					if (value_jfieldId == IntPtr.Zero)
						value_jfieldId = JNIEnv.GetFieldID (class_ref, "value", "I");
					// Reads value from the cAperture object.
					return JNIEnv.GetIntField (Handle, value_jfieldId);
				}
				set {
					if (value_jfieldId == IntPtr.Zero)
						value_jfieldId = JNIEnv.GetFieldID (class_ref, "value", "I");
					// Writes value into the cAperture object; the outer object sees the change
					// through its Aperture field, which refers to the same object.
					JNIEnv.SetField (Handle, value_jfieldId, value);
				}
			}
			/// <summary>
			/// cAperture's own class handle, filled by FindClass on first use.
			/// </summary>
			internal static new IntPtr java_class_handle;
			/// <summary>
			/// Declaring class_ref again here makes every unqualified class_ref inside cAperture
			/// resolve to this nested Java class; otherwise it would resolve to the enclosing
			/// class's property and look IDs up on the wrong Java class.
			/// </summary>
			internal static new IntPtr class_ref {
				get {
					return JNIEnv.FindClass ("com/allavia/SDK/aofcameralib/AllaviaWiFiInfo$cAperture", ref java_class_handle);
				}
			}

			/// <summary>
			/// Marks cAperture as the Java class whose implementation non-virtual calls would
			/// target.
			/// </summary>
			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			/// <summary>
			/// The exact managed type this binding stands for.
			/// </summary>
			protected override global::System.Type ThresholdType {
				get { return typeof (global::Com.Allavia.SDK.Aofcameralib.AllaviaWiFiInfo.CAperture); }
			}

			/// <summary>
			/// The only constructor, and it is protected, so managed code gets cAperture wrappers
			/// only by reading fields such as Aperture, which call GetObject.
			/// </summary>
			protected CAperture (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
		}


		// Metadata.xml XPath class reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaWiFiInfo.cBitWise32']"
		[global::Android.Runtime.Register ("com/allavia/SDK/aofcameralib/AllaviaWiFiInfo$cBitWise32", DoNotGenerateAcw=true)]
		public class CBitWise32 : global::Java.Lang.Object {

			/// <summary>
			/// ID of cBitWise32's int field available, looked up on the cBitWise32 class.
			/// </summary>
			static IntPtr available_jfieldId;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaWiFiInfo.cBitWise32']/field[@name='available']"
			[Register ("available")]
			public int Available {
				get {
					if (available_jfieldId == IntPtr.Zero)
						available_jfieldId = JNIEnv.GetFieldID (class_ref, "available", "I");
					// Reads available from the cBitWise32 object; the same wrapper class serves
					// CapMode, Flash, Wb and the other properties typed this way.
					return JNIEnv.GetIntField (Handle, available_jfieldId);
				}
				set {
					if (available_jfieldId == IntPtr.Zero)
						available_jfieldId = JNIEnv.GetFieldID (class_ref, "available", "I");
					// Writes into the specific object this wrapper refers to, and so into
					// whichever outer field holds that object.
					JNIEnv.SetField (Handle, available_jfieldId, value);
				}
			}

			/// <summary>
			/// ID of cBitWise32's reserved byte array, descriptor "[B".
			/// </summary>
			static IntPtr reserved_jfieldId;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaWiFiInfo.cBitWise32']/field[@name='reserved']"
			[Register ("reserved")]
			public global::System.Collections.Generic.IList<byte> Reserved {
				get {
					if (reserved_jfieldId == IntPtr.Zero)
						reserved_jfieldId = JNIEnv.GetFieldID (class_ref, "reserved", "[B");
					// The reserved bytes come back as an IList<byte>; Java's negative byte values
					// appear as 128 to 255.
					return global::Android.Runtime.JavaArray<byte>.FromJniHandle (JNIEnv.GetObjectField (Handle, reserved_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
				set {
					if (reserved_jfieldId == IntPtr.Zero)
						reserved_jfieldId = JNIEnv.GetFieldID (class_ref, "reserved", "[B");
					// Gets a local handle for a new Java byte array to store as reserved.
					IntPtr native_value = global::Android.Runtime.JavaArray<byte>.ToLocalJniHandle (value);
					JNIEnv.SetField (Handle, reserved_jfieldId, native_value);
					// The field keeps the array, so the local handle can go.
					JNIEnv.DeleteLocalRef (native_value);
				}
			}

			/// <summary>
			/// ID of cBitWise32's int field value.
			/// </summary>
			static IntPtr value_jfieldId;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaWiFiInfo.cBitWise32']/field[@name='value']"
			[Register ("value")]
			public int Value {
				get {
					if (value_jfieldId == IntPtr.Zero)
						value_jfieldId = JNIEnv.GetFieldID (class_ref, "value", "I");
					// A 32-bit read; cBitWise64 has a field of the same name that is 64-bit.
					return JNIEnv.GetIntField (Handle, value_jfieldId);
				}
				set {
					if (value_jfieldId == IntPtr.Zero)
						value_jfieldId = JNIEnv.GetFieldID (class_ref, "value", "I");
					// Stores the int into the value field of this cBitWise32 object.
					JNIEnv.SetField (Handle, value_jfieldId, value);
				}
			}

			/// <summary>
			/// ID of cBitWise32's int field visible.
			/// </summary>
			static IntPtr visible_jfieldId;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaWiFiInfo.cBitWise32']/field[@name='visible']"
			[Register ("visible")]
			public int Visible {
				get {
					if (visible_jfieldId == IntPtr.Zero)
						visible_jfieldId = JNIEnv.GetFieldID (class_ref, "visible", "I");
					// Reads visible from the Java object each time.
					return JNIEnv.GetIntField (Handle, visible_jfieldId);
				}
				set {
					if (visible_jfieldId == IntPtr.Zero)
						visible_jfieldId = JNIEnv.GetFieldID (class_ref, "visible", "I");
					// Writes visible into the Java object.
					JNIEnv.SetField (Handle, visible_jfieldId, value);
				}
			}
			/// <summary>
			/// Handle for the cBitWise32 Java class, filled on first use.
			/// </summary>
			internal static new IntPtr java_class_handle;
			/// <summary>
			/// Resolves cBitWise32 by its JNI name with $; all four field IDs above are looked up
			/// on this class.
			/// </summary>
			internal static new IntPtr class_ref {
				get {
					return JNIEnv.FindClass ("com/allavia/SDK/aofcameralib/AllaviaWiFiInfo$cBitWise32", ref java_class_handle);
				}
			}

			/// <summary>
			/// Non-virtual calls would target cBitWise32.
			/// </summary>
			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			/// <summary>
			/// This type is the managed counterpart of cBitWise32.
			/// </summary>
			protected override global::System.Type ThresholdType {
				get { return typeof (global::Com.Allavia.SDK.Aofcameralib.AllaviaWiFiInfo.CBitWise32); }
			}

			/// <summary>
			/// No public constructor, so instances come only from outer-class properties such as
			/// CapMode.
			/// </summary>
			protected CBitWise32 (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
		}


		// Metadata.xml XPath class reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaWiFiInfo.cBitWise64']"
		[global::Android.Runtime.Register ("com/allavia/SDK/aofcameralib/AllaviaWiFiInfo$cBitWise64", DoNotGenerateAcw=true)]
		public class CBitWise64 : global::Java.Lang.Object {

			/// <summary>
			/// ID of cBitWise64's available field, descriptor "J" for a 64-bit long, unlike the int
			/// field of the same name in cBitWise32.
			/// </summary>
			static IntPtr available_jfieldId;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaWiFiInfo.cBitWise64']/field[@name='available']"
			[Register ("available")]
			public long Available {
				get {
					if (available_jfieldId == IntPtr.Zero)
						available_jfieldId = JNIEnv.GetFieldID (class_ref, "available", "J");
					// GetLongField returns all 64 bits; for example 1L << 40 comes back unchanged,
					// which a 32-bit field could not hold.
					return JNIEnv.GetLongField (Handle, available_jfieldId);
				}
				set {
					if (available_jfieldId == IntPtr.Zero)
						available_jfieldId = JNIEnv.GetFieldID (class_ref, "available", "J");
					// The long value selects the 64-bit SetField overload, matching the "J"
					// descriptor.
					JNIEnv.SetField (Handle, available_jfieldId, value);
				}
			}

			/// <summary>
			/// ID of cBitWise64's reserved byte array. IDs are per class, so this cannot be shared
			/// with the reserved field of cBitWise32.
			/// </summary>
			static IntPtr reserved_jfieldId;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaWiFiInfo.cBitWise64']/field[@name='reserved']"
			[Register ("reserved")]
			public global::System.Collections.Generic.IList<byte> Reserved {
				get {
					if (reserved_jfieldId == IntPtr.Zero)
						reserved_jfieldId = JNIEnv.GetFieldID (class_ref, "reserved", "[B");
					// Returns the reserved bytes of this cBitWise64 object as an IList<byte>.
					return global::Android.Runtime.JavaArray<byte>.FromJniHandle (JNIEnv.GetObjectField (Handle, reserved_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
				set {
					if (reserved_jfieldId == IntPtr.Zero)
						reserved_jfieldId = JNIEnv.GetFieldID (class_ref, "reserved", "[B");
					// Gets a local handle for a Java byte array built from the list.
					IntPtr native_value = global::Android.Runtime.JavaArray<byte>.ToLocalJniHandle (value);
					JNIEnv.SetField (Handle, reserved_jfieldId, native_value);
					// Releases the local handle once the field holds the array.
					JNIEnv.DeleteLocalRef (native_value);
				}
			}

			/// <summary>
			/// ID of cBitWise64's long field value.
			/// </summary>
			static IntPtr value_jfieldId;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaWiFiInfo.cBitWise64']/field[@name='value']"
			[Register ("value")]
			public long Value {
				get {
					if (value_jfieldId == IntPtr.Zero)
						value_jfieldId = JNIEnv.GetFieldID (class_ref, "value", "J");
					// Reads the 64-bit value.
					return JNIEnv.GetLongField (Handle, value_jfieldId);
				}
				set {
					if (value_jfieldId == IntPtr.Zero)
						value_jfieldId = JNIEnv.GetFieldID (class_ref, "value", "J");
					// Writes the 64-bit value.
					JNIEnv.SetField (Handle, value_jfieldId, value);
				}
			}

			/// <summary>
			/// ID of cBitWise64's long field visible.
			/// </summary>
			static IntPtr visible_jfieldId;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaWiFiInfo.cBitWise64']/field[@name='visible']"
			[Register ("visible")]
			public long Visible {
				get {
					if (visible_jfieldId == IntPtr.Zero)
						visible_jfieldId = JNIEnv.GetFieldID (class_ref, "visible", "J");
					// Reads visible as a long.
					return JNIEnv.GetLongField (Handle, visible_jfieldId);
				}
				set {
					if (visible_jfieldId == IntPtr.Zero)
						visible_jfieldId = JNIEnv.GetFieldID (class_ref, "visible", "J");
					// Writes visible as a long.
					JNIEnv.SetField (Handle, visible_jfieldId, value);
				}
			}
			/// <summary>
			/// Handle for the cBitWise64 Java class.
			/// </summary>
			internal static new IntPtr java_class_handle;
			/// <summary>
			/// Field IDs in this class are looked up on cBitWise64 through this property, never on
			/// cBitWise32.
			/// </summary>
			internal static new IntPtr class_ref {
				get {
					return JNIEnv.FindClass ("com/allavia/SDK/aofcameralib/AllaviaWiFiInfo$cBitWise64", ref java_class_handle);
				}
			}

			/// <summary>
			/// Non-virtual calls would target cBitWise64.
			/// </summary>
			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			/// <summary>
			/// Managed counterpart of cBitWise64.
			/// </summary>
			protected override global::System.Type ThresholdType {
				get { return typeof (global::Com.Allavia.SDK.Aofcameralib.AllaviaWiFiInfo.CBitWise64); }
			}

			/// <summary>
			/// Only this protected constructor exists; wrappers come from properties such as
			/// ColorFilter, MovSize and Scene.
			/// </summary>
			protected CBitWise64 (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
		}


		// Metadata.xml XPath class reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaWiFiInfo.cEV']"
		[global::Android.Runtime.Register ("com/allavia/SDK/aofcameralib/AllaviaWiFiInfo$cEV", DoNotGenerateAcw=true)]
		public class CEV : global::Java.Lang.Object {

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaWiFiInfo.cEV']/field[@name='MAX_EV_ITEM_NUM']"
			[Register ("MAX_EV_ITEM_NUM")]
			public const int MaxEvItemNum = (int) 30;
			/// <summary>
			/// MaxEvItemNum is a C# const, fixed when this code is built rather than read from
			/// Java. This static caches cEV's int field count.
			/// </summary>
			static IntPtr count_jfieldId;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaWiFiInfo.cEV']/field[@name='count']"
			[Register ("count")]
			public int Count {
				get {
					if (count_jfieldId == IntPtr.Zero)
						count_jfieldId = JNIEnv.GetFieldID (class_ref, "count", "I");
					// Reads count from the cEV object.
					return JNIEnv.GetIntField (Handle, count_jfieldId);
				}
				set {
					if (count_jfieldId == IntPtr.Zero)
						count_jfieldId = JNIEnv.GetFieldID (class_ref, "count", "I");
					// Writes count into the cEV object.
					JNIEnv.SetField (Handle, count_jfieldId, value);
				}
			}

			/// <summary>
			/// ID of cEV's int array field items, descriptor "[I".
			/// </summary>
			static IntPtr items_jfieldId;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaWiFiInfo.cEV']/field[@name='items']"
			[Register ("items")]
			public global::System.Collections.Generic.IList<int> Items {
				get {
					if (items_jfieldId == IntPtr.Zero)
						items_jfieldId = JNIEnv.GetFieldID (class_ref, "items", "[I");
					// Returns the items array as an IList<int>, taking over the local reference.
					return global::Android.Runtime.JavaArray<int>.FromJniHandle (JNIEnv.GetObjectField (Handle, items_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
				set {
					if (items_jfieldId == IntPtr.Zero)
						items_jfieldId = JNIEnv.GetFieldID (class_ref, "items", "[I");
					// Gets a local handle for a Java int array built from the list.
					IntPtr native_value = global::Android.Runtime.JavaArray<int>.ToLocalJniHandle (value);
					JNIEnv.SetField (Handle, items_jfieldId, native_value);
					// Frees the local handle after the store.
					JNIEnv.DeleteLocalRef (native_value);
				}
			}

			/// <summary>
			/// ID of cEV's reserved byte array.
			/// </summary>
			static IntPtr reserved_jfieldId;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaWiFiInfo.cEV']/field[@name='reserved']"
			[Register ("reserved")]
			public global::System.Collections.Generic.IList<byte> Reserved {
				get {
					if (reserved_jfieldId == IntPtr.Zero)
						reserved_jfieldId = JNIEnv.GetFieldID (class_ref, "reserved", "[B");
					// Returns reserved as an IList<byte>.
					return global::Android.Runtime.JavaArray<byte>.FromJniHandle (JNIEnv.GetObjectField (Handle, reserved_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
				set {
					if (reserved_jfieldId == IntPtr.Zero)
						reserved_jfieldId = JNIEnv.GetFieldID (class_ref, "reserved", "[B");
					// Gets a local handle for the new byte array.
					IntPtr native_value = global::Android.Runtime.JavaArray<byte>.ToLocalJniHandle (value);
					JNIEnv.SetField (Handle, reserved_jfieldId, native_value);
					// Releases the local handle.
					JNIEnv.DeleteLocalRef (native_value);
				}
			}

			/// <summary>
			/// ID of cEV's int field value.
			/// </summary>
			static IntPtr value_jfieldId;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaWiFiInfo.cEV']/field[@name='value']"
			[Register ("value")]
			public int Value {
				get {
					if (value_jfieldId == IntPtr.Zero)
						value_jfieldId = JNIEnv.GetFieldID (class_ref, "value", "I");
					// Reads value from the cEV object.
					return JNIEnv.GetIntField (Handle, value_jfieldId);
				}
				set {
					if (value_jfieldId == IntPtr.Zero)
						value_jfieldId = JNIEnv.GetFieldID (class_ref, "value", "I");
					// Writes value into the cEV object.
					JNIEnv.SetField (Handle, value_jfieldId, value);
				}
			}
			/// <summary>
			/// Handle for the cEV Java class.
			/// </summary>
			internal static new IntPtr java_class_handle;
			/// <summary>
			/// Resolves the nested class cEV for the field lookups above.
			/// </summary>
			internal static new IntPtr class_ref {
				get {
					return JNIEnv.FindClass ("com/allavia/SDK/aofcameralib/AllaviaWiFiInfo$cEV", ref java_class_handle);
				}
			}

			/// <summary>
			/// Non-virtual calls would target cEV.
			/// </summary>
			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			/// <summary>
			/// Managed counterpart of cEV.
			/// </summary>
			protected override global::System.Type ThresholdType {
				get { return typeof (global::Com.Allavia.SDK.Aofcameralib.AllaviaWiFiInfo.CEV); }
			}

			/// <summary>
			/// The protected constructor is used by GetObject to wrap existing cEV references.
			/// </summary>
			protected CEV (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
		}


		// Metadata.xml XPath class reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaWiFiInfo.cEisMode']"
		[global::Android.Runtime.Register ("com/allavia/SDK/aofcameralib/AllaviaWiFiInfo$cEisMode", DoNotGenerateAcw=true)]
		public class CEisMode : global::Java.Lang.Object {

			/// <summary>
			/// ID of cEisMode's field on, descriptor "J", so it is 64-bit; cOisMode's field on is a
			/// 32-bit int.
			/// </summary>
			static IntPtr on_jfieldId;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaWiFiInfo.cEisMode']/field[@name='on']"
			[Register ("on")]
			public long On {
				get {
					if (on_jfieldId == IntPtr.Zero)
						on_jfieldId = JNIEnv.GetFieldID (class_ref, "on", "J");
					// Reads on as a long.
					return JNIEnv.GetLongField (Handle, on_jfieldId);
				}
				set {
					if (on_jfieldId == IntPtr.Zero)
						on_jfieldId = JNIEnv.GetFieldID (class_ref, "on", "J");
					// Writes on as a long.
					JNIEnv.SetField (Handle, on_jfieldId, value);
				}
			}

			/// <summary>
			/// ID of cEisMode's reserved byte array.
			/// </summary>
			static IntPtr reserved_jfieldId;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaWiFiInfo.cEisMode']/field[@name='reserved']"
			[Register ("reserved")]
			public global::System.Collections.Generic.IList<byte> Reserved {
				get {
					if (reserved_jfieldId == IntPtr.Zero)
						reserved_jfieldId = JNIEnv.GetFieldID (class_ref, "reserved", "[B");
					// Returns reserved as an IList<byte>.
					return global::Android.Runtime.JavaArray<byte>.FromJniHandle (JNIEnv.GetObjectField (Handle, reserved_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
				set {
					if (reserved_jfieldId == IntPtr.Zero)
						reserved_jfieldId = JNIEnv.GetFieldID (class_ref, "reserved", "[B");
					// Gets a local handle for the new byte array.
					IntPtr native_value = global::Android.Runtime.JavaArray<byte>.ToLocalJniHandle (value);
					JNIEnv.SetField (Handle, reserved_jfieldId, native_value);
					// Releases the local handle.
					JNIEnv.DeleteLocalRef (native_value);
				}
			}

			/// <summary>
			/// ID of cEisMode's long field selectable.
			/// </summary>
			static IntPtr selectable_jfieldId;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaWiFiInfo.cEisMode']/field[@name='selectable']"
			[Register ("selectable")]
			public long Selectable {
				get {
					if (selectable_jfieldId == IntPtr.Zero)
						selectable_jfieldId = JNIEnv.GetFieldID (class_ref, "selectable", "J");
					// Reads selectable as a 64-bit long.
					return JNIEnv.GetLongField (Handle, selectable_jfieldId);
				}
				set {
					if (selectable_jfieldId == IntPtr.Zero)
						selectable_jfieldId = JNIEnv.GetFieldID (class_ref, "selectable", "J");
					// Writes selectable as a 64-bit long.
					JNIEnv.SetField (Handle, selectable_jfieldId, value);
				}
			}
			/// <summary>
			/// Handle for the cEisMode Java class.
			/// </summary>
			internal static new IntPtr java_class_handle;
			/// <summary>
			/// Resolves cEisMode so that on, reserved and selectable are looked up on it.
			/// </summary>
			internal static new IntPtr class_ref {
				get {
					return JNIEnv.FindClass ("com/allavia/SDK/aofcameralib/AllaviaWiFiInfo$cEisMode", ref java_class_handle);
				}
			}

			/// <summary>
			/// Non-virtual calls would target cEisMode.
			/// </summary>
			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			/// <summary>
			/// Managed counterpart of cEisMode.
			/// </summary>
			protected override global::System.Type ThresholdType {
				get { return typeof (global::Com.Allavia.SDK.Aofcameralib.AllaviaWiFiInfo.CEisMode); }
			}

			/// <summary>
			/// Wrappers come from the Eis property through GetObject, which uses this constructor.
			/// </summary>
			protected CEisMode (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
		}


		// Metadata.xml XPath class reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaWiFiInfo.cISO']"
		[global::Android.Runtime.Register ("com/allavia/SDK/aofcameralib/AllaviaWiFiInfo$cISO", DoNotGenerateAcw=true)]
		public class CISO : global::Java.Lang.Object {

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaWiFiInfo.cISO']/field[@name='MAX_ISO_ITEM_NUM']"
			[Register ("MAX_ISO_ITEM_NUM")]
			public const int MaxIsoItemNum = (int) 16;
			/// <summary>
			/// MaxIsoItemNum is a build-time C# const. This static caches cISO's int field count.
			/// </summary>
			static IntPtr count_jfieldId;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaWiFiInfo.cISO']/field[@name='count']"
			[Register ("count")]
			public int Count {
				get {
					if (count_jfieldId == IntPtr.Zero)
						count_jfieldId = JNIEnv.GetFieldID (class_ref, "count", "I");
					// Reads count from the cISO object behind Iso.
					return JNIEnv.GetIntField (Handle, count_jfieldId);
				}
				set {
					if (count_jfieldId == IntPtr.Zero)
						count_jfieldId = JNIEnv.GetFieldID (class_ref, "count", "I");
					// Writes count; the items array is left as is.
					JNIEnv.SetField (Handle, count_jfieldId, value);
				}
			}

			/// <summary>
			/// ID of cISO's int array items.
			/// </summary>
			static IntPtr items_jfieldId;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaWiFiInfo.cISO']/field[@name='items']"
			[Register ("items")]
			public global::System.Collections.Generic.IList<int> Items {
				get {
					if (items_jfieldId == IntPtr.Zero)
						items_jfieldId = JNIEnv.GetFieldID (class_ref, "items", "[I");
					// Returns items as an IList<int>.
					return global::Android.Runtime.JavaArray<int>.FromJniHandle (JNIEnv.GetObjectField (Handle, items_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
				set {
					if (items_jfieldId == IntPtr.Zero)
						items_jfieldId = JNIEnv.GetFieldID (class_ref, "items", "[I");
					// Gets a local handle for the new int array.
					IntPtr native_value = global::Android.Runtime.JavaArray<int>.ToLocalJniHandle (value);
					JNIEnv.SetField (Handle, items_jfieldId, native_value);
					// Frees the local handle.
					JNIEnv.DeleteLocalRef (native_value);
				}
			}

			/// <summary>
			/// ID of cISO's reserved byte array.
			/// </summary>
			static IntPtr reserved_jfieldId;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaWiFiInfo.cISO']/field[@name='reserved']"
			[Register ("reserved")]
			public global::System.Collections.Generic.IList<byte> Reserved {
				get {
					if (reserved_jfieldId == IntPtr.Zero)
						reserved_jfieldId = JNIEnv.GetFieldID (class_ref, "reserved", "[B");
					// Returns reserved as an IList<byte>.
					return global::Android.Runtime.JavaArray<byte>.FromJniHandle (JNIEnv.GetObjectField (Handle, reserved_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
				set {
					if (reserved_jfieldId == IntPtr.Zero)
						reserved_jfieldId = JNIEnv.GetFieldID (class_ref, "reserved", "[B");
					// Gets a local handle for the new byte array.
					IntPtr native_value = global::Android.Runtime.JavaArray<byte>.ToLocalJniHandle (value);
					JNIEnv.SetField (Handle, reserved_jfieldId, native_value);
					// Releases the local handle.
					JNIEnv.DeleteLocalRef (native_value);
				}
			}

			/// <summary>
			/// ID of cISO's int field value.
			/// </summary>
			static IntPtr value_jfieldId;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaWiFiInfo.cISO']/field[@name='value']"
			[Register ("value")]
			public int Value {
				get {
					if (value_jfieldId == IntPtr.Zero)
						value_jfieldId = JNIEnv.GetFieldID (class_ref, "value", "I");
					// Reads value from the cISO object.
					return JNIEnv.GetIntField (Handle, value_jfieldId);
				}
				set {
					if (value_jfieldId == IntPtr.Zero)
						value_jfieldId = JNIEnv.GetFieldID (class_ref, "value", "I");
					// Writes value into the cISO object.
					JNIEnv.SetField (Handle, value_jfieldId, value);
				}
			}
			/// <summary>
			/// Handle for the cISO Java class.
			/// </summary>
			internal static new IntPtr java_class_handle;
			/// <summary>
			/// Resolves cISO for its own field lookups.
			/// </summary>
			internal static new IntPtr class_ref {
				get {
					return JNIEnv.FindClass ("com/allavia/SDK/aofcameralib/AllaviaWiFiInfo$cISO", ref java_class_handle);
				}
			}

			/// <summary>
			/// Non-virtual calls would target cISO.
			/// </summary>
			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			/// <summary>
			/// Managed counterpart of cISO.
			/// </summary>
			protected override global::System.Type ThresholdType {
				get { return typeof (global::Com.Allavia.SDK.Aofcameralib.AllaviaWiFiInfo.CISO); }
			}

			/// <summary>
			/// Instances come from the Iso property through GetObject.
			/// </summary>
			protected CISO (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
		}


		// Metadata.xml XPath class reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaWiFiInfo.cOisMode']"
		[global::Android.Runtime.Register ("com/allavia/SDK/aofcameralib/AllaviaWiFiInfo$cOisMode", DoNotGenerateAcw=true)]
		public class COisMode : global::Java.Lang.Object {

			/// <summary>
			/// ID of cOisMode's field on. Here the descriptor is "I", a 32-bit int, while
			/// cEisMode's field of the same name is a long.
			/// </summary>
			static IntPtr on_jfieldId;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaWiFiInfo.cOisMode']/field[@name='on']"
			[Register ("on")]
			public int On {
				get {
					if (on_jfieldId == IntPtr.Zero)
						on_jfieldId = JNIEnv.GetFieldID (class_ref, "on", "I");
					// Reads on as an int.
					return JNIEnv.GetIntField (Handle, on_jfieldId);
				}
				set {
					if (on_jfieldId == IntPtr.Zero)
						on_jfieldId = JNIEnv.GetFieldID (class_ref, "on", "I");
					// Writes on as an int.
					JNIEnv.SetField (Handle, on_jfieldId, value);
				}
			}

			/// <summary>
			/// ID of cOisMode's reserved byte array.
			/// </summary>
			static IntPtr reserved_jfieldId;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaWiFiInfo.cOisMode']/field[@name='reserved']"
			[Register ("reserved")]
			public global::System.Collections.Generic.IList<byte> Reserved {
				get {
					if (reserved_jfieldId == IntPtr.Zero)
						reserved_jfieldId = JNIEnv.GetFieldID (class_ref, "reserved", "[B");
					// Returns reserved as an IList<byte>.
					return global::Android.Runtime.JavaArray<byte>.FromJniHandle (JNIEnv.GetObjectField (Handle, reserved_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
				set {
					if (reserved_jfieldId == IntPtr.Zero)
						reserved_jfieldId = JNIEnv.GetFieldID (class_ref, "reserved", "[B");
					// Gets a local handle for the new byte array.
					IntPtr native_value = global::Android.Runtime.JavaArray<byte>.ToLocalJniHandle (value);
					JNIEnv.SetField (Handle, reserved_jfieldId, native_value);
					// Releases the local handle.
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
			/// <summary>
			/// Handle for the cOisMode Java class.
			/// </summary>
			internal static new IntPtr java_class_handle;
			/// <summary>
			/// Resolves cOisMode for the two field lookups above.
			/// </summary>
			internal static new IntPtr class_ref {
				get {
					return JNIEnv.FindClass ("com/allavia/SDK/aofcameralib/AllaviaWiFiInfo$cOisMode", ref java_class_handle);
				}
			}

			/// <summary>
			/// Non-virtual calls would target cOisMode.
			/// </summary>
			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			/// <summary>
			/// Managed counterpart of cOisMode.
			/// </summary>
			protected override global::System.Type ThresholdType {
				get { return typeof (global::Com.Allavia.SDK.Aofcameralib.AllaviaWiFiInfo.COisMode); }
			}

			/// <summary>
			/// The protected constructor wraps an existing cOisMode reference.
			/// </summary>
			protected COisMode (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
		}


		// Metadata.xml XPath class reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaWiFiInfo.cPeriod_Cap']"
		[global::Android.Runtime.Register ("com/allavia/SDK/aofcameralib/AllaviaWiFiInfo$cPeriod_Cap", DoNotGenerateAcw=true)]
		public class CPeriod_Cap : global::Java.Lang.Object {

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaWiFiInfo.cPeriod_Cap']/field[@name='MAX_PERIOD_CAP_ITEM_NUM']"
			[Register ("MAX_PERIOD_CAP_ITEM_NUM")]
			public const int MaxPeriodCapItemNum = (int) 16;
			/// <summary>
			/// MaxPeriodCapItemNum is a build-time C# const. This static caches cPeriod_Cap's int
			/// field count.
			/// </summary>
			static IntPtr count_jfieldId;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaWiFiInfo.cPeriod_Cap']/field[@name='count']"
			[Register ("count")]
			public int Count {
				get {
					if (count_jfieldId == IntPtr.Zero)
						count_jfieldId = JNIEnv.GetFieldID (class_ref, "count", "I");
					// Reads count from the object behind PeriodCap.
					return JNIEnv.GetIntField (Handle, count_jfieldId);
				}
				set {
					if (count_jfieldId == IntPtr.Zero)
						count_jfieldId = JNIEnv.GetFieldID (class_ref, "count", "I");
					// Writes count, independently of items.
					JNIEnv.SetField (Handle, count_jfieldId, value);
				}
			}

			/// <summary>
			/// ID of cPeriod_Cap's int array items.
			/// </summary>
			static IntPtr items_jfieldId;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaWiFiInfo.cPeriod_Cap']/field[@name='items']"
			[Register ("items")]
			public global::System.Collections.Generic.IList<int> Items {
				get {
					if (items_jfieldId == IntPtr.Zero)
						items_jfieldId = JNIEnv.GetFieldID (class_ref, "items", "[I");
					// Returns items as an IList<int>.
					return global::Android.Runtime.JavaArray<int>.FromJniHandle (JNIEnv.GetObjectField (Handle, items_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
				set {
					if (items_jfieldId == IntPtr.Zero)
						items_jfieldId = JNIEnv.GetFieldID (class_ref, "items", "[I");
					// Gets a local handle for the new int array.
					IntPtr native_value = global::Android.Runtime.JavaArray<int>.ToLocalJniHandle (value);
					JNIEnv.SetField (Handle, items_jfieldId, native_value);
					// Frees the local handle.
					JNIEnv.DeleteLocalRef (native_value);
				}
			}

			/// <summary>
			/// ID of cPeriod_Cap's reserved byte array.
			/// </summary>
			static IntPtr reserved_jfieldId;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaWiFiInfo.cPeriod_Cap']/field[@name='reserved']"
			[Register ("reserved")]
			public global::System.Collections.Generic.IList<byte> Reserved {
				get {
					if (reserved_jfieldId == IntPtr.Zero)
						reserved_jfieldId = JNIEnv.GetFieldID (class_ref, "reserved", "[B");
					// Returns reserved as an IList<byte>.
					return global::Android.Runtime.JavaArray<byte>.FromJniHandle (JNIEnv.GetObjectField (Handle, reserved_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
				set {
					if (reserved_jfieldId == IntPtr.Zero)
						reserved_jfieldId = JNIEnv.GetFieldID (class_ref, "reserved", "[B");
					// Gets a local handle for the new byte array.
					IntPtr native_value = global::Android.Runtime.JavaArray<byte>.ToLocalJniHandle (value);
					JNIEnv.SetField (Handle, reserved_jfieldId, native_value);
					// Releases the local handle.
					JNIEnv.DeleteLocalRef (native_value);
				}
			}

			/// <summary>
			/// ID of cPeriod_Cap's int field value.
			/// </summary>
			static IntPtr value_jfieldId;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaWiFiInfo.cPeriod_Cap']/field[@name='value']"
			[Register ("value")]
			public int Value {
				get {
					if (value_jfieldId == IntPtr.Zero)
						value_jfieldId = JNIEnv.GetFieldID (class_ref, "value", "I");
					// Reads value from the cPeriod_Cap object.
					return JNIEnv.GetIntField (Handle, value_jfieldId);
				}
				set {
					if (value_jfieldId == IntPtr.Zero)
						value_jfieldId = JNIEnv.GetFieldID (class_ref, "value", "I");
					// Writes value into the cPeriod_Cap object.
					JNIEnv.SetField (Handle, value_jfieldId, value);
				}
			}
			/// <summary>
			/// Handle for the cPeriod_Cap Java class.
			/// </summary>
			internal static new IntPtr java_class_handle;
			/// <summary>
			/// Resolves cPeriod_Cap, with its underscore kept in the JNI name.
			/// </summary>
			internal static new IntPtr class_ref {
				get {
					return JNIEnv.FindClass ("com/allavia/SDK/aofcameralib/AllaviaWiFiInfo$cPeriod_Cap", ref java_class_handle);
				}
			}

			/// <summary>
			/// Non-virtual calls would target cPeriod_Cap.
			/// </summary>
			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			/// <summary>
			/// Managed counterpart of cPeriod_Cap.
			/// </summary>
			protected override global::System.Type ThresholdType {
				get { return typeof (global::Com.Allavia.SDK.Aofcameralib.AllaviaWiFiInfo.CPeriod_Cap); }
			}

			/// <summary>
			/// Instances come from the PeriodCap property through GetObject.
			/// </summary>
			protected CPeriod_Cap (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
		}


		// Metadata.xml XPath class reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaWiFiInfo.cRes_Aspect_Ratio']"
		[global::Android.Runtime.Register ("com/allavia/SDK/aofcameralib/AllaviaWiFiInfo$cRes_Aspect_Ratio", DoNotGenerateAcw=true)]
		public class CRes_Aspect_Ratio : global::Java.Lang.Object {

			/// <summary>
			/// Unlike its sibling classes with count and items, this class declares no item-limit
			/// constant. This static caches its int field count.
			/// </summary>
			static IntPtr count_jfieldId;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaWiFiInfo.cRes_Aspect_Ratio']/field[@name='count']"
			[Register ("count")]
			public int Count {
				get {
					if (count_jfieldId == IntPtr.Zero)
						count_jfieldId = JNIEnv.GetFieldID (class_ref, "count", "I");
					// Reads count from the Java object.
					return JNIEnv.GetIntField (Handle, count_jfieldId);
				}
				set {
					if (count_jfieldId == IntPtr.Zero)
						count_jfieldId = JNIEnv.GetFieldID (class_ref, "count", "I");
					// Writes count into the Java object.
					JNIEnv.SetField (Handle, count_jfieldId, value);
				}
			}

			/// <summary>
			/// ID of the int array items.
			/// </summary>
			static IntPtr items_jfieldId;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaWiFiInfo.cRes_Aspect_Ratio']/field[@name='items']"
			[Register ("items")]
			public global::System.Collections.Generic.IList<int> Items {
				get {
					if (items_jfieldId == IntPtr.Zero)
						items_jfieldId = JNIEnv.GetFieldID (class_ref, "items", "[I");
					// Returns items as an IList<int>.
					return global::Android.Runtime.JavaArray<int>.FromJniHandle (JNIEnv.GetObjectField (Handle, items_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
				set {
					if (items_jfieldId == IntPtr.Zero)
						items_jfieldId = JNIEnv.GetFieldID (class_ref, "items", "[I");
					// Gets a local handle for the new int array.
					IntPtr native_value = global::Android.Runtime.JavaArray<int>.ToLocalJniHandle (value);
					JNIEnv.SetField (Handle, items_jfieldId, native_value);
					// Frees the local handle.
					JNIEnv.DeleteLocalRef (native_value);
				}
			}

			/// <summary>
			/// ID of the reserved byte array.
			/// </summary>
			static IntPtr reserved_jfieldId;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaWiFiInfo.cRes_Aspect_Ratio']/field[@name='reserved']"
			[Register ("reserved")]
			public global::System.Collections.Generic.IList<byte> Reserved {
				get {
					if (reserved_jfieldId == IntPtr.Zero)
						reserved_jfieldId = JNIEnv.GetFieldID (class_ref, "reserved", "[B");
					// Returns reserved as an IList<byte>.
					return global::Android.Runtime.JavaArray<byte>.FromJniHandle (JNIEnv.GetObjectField (Handle, reserved_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
				set {
					if (reserved_jfieldId == IntPtr.Zero)
						reserved_jfieldId = JNIEnv.GetFieldID (class_ref, "reserved", "[B");
					// Gets a local handle for the new byte array.
					IntPtr native_value = global::Android.Runtime.JavaArray<byte>.ToLocalJniHandle (value);
					JNIEnv.SetField (Handle, reserved_jfieldId, native_value);
					// Releases the local handle.
					JNIEnv.DeleteLocalRef (native_value);
				}
			}

			/// <summary>
			/// ID of the int field value.
			/// </summary>
			static IntPtr value_jfieldId;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaWiFiInfo.cRes_Aspect_Ratio']/field[@name='value']"
			[Register ("value")]
			public int Value {
				get {
					if (value_jfieldId == IntPtr.Zero)
						value_jfieldId = JNIEnv.GetFieldID (class_ref, "value", "I");
					// Reads value from the Java object.
					return JNIEnv.GetIntField (Handle, value_jfieldId);
				}
				set {
					if (value_jfieldId == IntPtr.Zero)
						value_jfieldId = JNIEnv.GetFieldID (class_ref, "value", "I");
					// Writes value into the Java object.
					JNIEnv.SetField (Handle, value_jfieldId, value);
				}
			}
			/// <summary>
			/// Handle for the cRes_Aspect_Ratio Java class.
			/// </summary>
			internal static new IntPtr java_class_handle;
			/// <summary>
			/// Resolves cRes_Aspect_Ratio for the field lookups above.
			/// </summary>
			internal static new IntPtr class_ref {
				get {
					return JNIEnv.FindClass ("com/allavia/SDK/aofcameralib/AllaviaWiFiInfo$cRes_Aspect_Ratio", ref java_class_handle);
				}
			}

			/// <summary>
			/// Non-virtual calls would target cRes_Aspect_Ratio.
			/// </summary>
			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			/// <summary>
			/// Managed counterpart of cRes_Aspect_Ratio.
			/// </summary>
			protected override global::System.Type ThresholdType {
				get { return typeof (global::Com.Allavia.SDK.Aofcameralib.AllaviaWiFiInfo.CRes_Aspect_Ratio); }
			}

			/// <summary>
			/// The protected constructor wraps an existing reference to this class.
			/// </summary>
			protected CRes_Aspect_Ratio (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
		}


		// Metadata.xml XPath class reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaWiFiInfo.cSetFocus']"
		[global::Android.Runtime.Register ("com/allavia/SDK/aofcameralib/AllaviaWiFiInfo$cSetFocus", DoNotGenerateAcw=true)]
		public class CSetFocus : global::Java.Lang.Object {

			/// <summary>
			/// ID of cSetFocus's int field set_focus_id_x.
			/// </summary>
			static IntPtr set_focus_id_x_jfieldId;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaWiFiInfo.cSetFocus']/field[@name='set_focus_id_x']"
			[Register ("set_focus_id_x")]
			public int SetFocusIdX {
				get {
					if (set_focus_id_x_jfieldId == IntPtr.Zero)
						set_focus_id_x_jfieldId = JNIEnv.GetFieldID (class_ref, "set_focus_id_x", "I");
					// Reads set_focus_id_x from the cSetFocus object.
					return JNIEnv.GetIntField (Handle, set_focus_id_x_jfieldId);
				}
				set {
					if (set_focus_id_x_jfieldId == IntPtr.Zero)
						set_focus_id_x_jfieldId = JNIEnv.GetFieldID (class_ref, "set_focus_id_x", "I");
					// Writes set_focus_id_x into the cSetFocus object.
					JNIEnv.SetField (Handle, set_focus_id_x_jfieldId, value);
				}
			}

			/// <summary>
			/// ID of cSetFocus's int field set_focus_id_y.
			/// </summary>
			static IntPtr set_focus_id_y_jfieldId;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaWiFiInfo.cSetFocus']/field[@name='set_focus_id_y']"
			[Register ("set_focus_id_y")]
			public int SetFocusIdY {
				get {
					if (set_focus_id_y_jfieldId == IntPtr.Zero)
						set_focus_id_y_jfieldId = JNIEnv.GetFieldID (class_ref, "set_focus_id_y", "I");
					// Reads set_focus_id_y.
					return JNIEnv.GetIntField (Handle, set_focus_id_y_jfieldId);
				}
				set {
					if (set_focus_id_y_jfieldId == IntPtr.Zero)
						set_focus_id_y_jfieldId = JNIEnv.GetFieldID (class_ref, "set_focus_id_y", "I");
					// Writes set_focus_id_y.
					JNIEnv.SetField (Handle, set_focus_id_y_jfieldId, value);
				}
			}

			/// <summary>
			/// ID of cSetFocus's int field set_focus_result.
			/// </summary>
			static IntPtr set_focus_result_jfieldId;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaWiFiInfo.cSetFocus']/field[@name='set_focus_result']"
			[Register ("set_focus_result")]
			public int SetFocusResult {
				get {
					if (set_focus_result_jfieldId == IntPtr.Zero)
						set_focus_result_jfieldId = JNIEnv.GetFieldID (class_ref, "set_focus_result", "I");
					// Reads set_focus_result as the Java object holds it.
					return JNIEnv.GetIntField (Handle, set_focus_result_jfieldId);
				}
				set {
					if (set_focus_result_jfieldId == IntPtr.Zero)
						set_focus_result_jfieldId = JNIEnv.GetFieldID (class_ref, "set_focus_result", "I");
					// Writes set_focus_result into the Java object.
					JNIEnv.SetField (Handle, set_focus_result_jfieldId, value);
				}
			}
			/// <summary>
			/// Handle for the cSetFocus Java class.
			/// </summary>
			internal static new IntPtr java_class_handle;
			/// <summary>
			/// Resolves cSetFocus for the field lookups and for the constructor ID below.
			/// </summary>
			internal static new IntPtr class_ref {
				get {
					return JNIEnv.FindClass ("com/allavia/SDK/aofcameralib/AllaviaWiFiInfo$cSetFocus", ref java_class_handle);
				}
			}

			/// <summary>
			/// Non-virtual calls would target cSetFocus.
			/// </summary>
			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			/// <summary>
			/// Compared with GetType() in the public constructor to choose between the subclass and
			/// exact-type paths.
			/// </summary>
			protected override global::System.Type ThresholdType {
				get { return typeof (global::Com.Allavia.SDK.Aofcameralib.AllaviaWiFiInfo.CSetFocus); }
			}

			/// <summary>
			/// Wraps an existing cSetFocus reference, for example the one read through the Setfocus
			/// property.
			/// </summary>
			protected CSetFocus (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

			/// <summary>
			/// This caches the ID of the only bound constructor, which takes the parent
			/// AllaviaWiFiInfo. That means cSetFocus is a non-static inner class in Java.
			/// </summary>
			static IntPtr id_ctor_Lcom_allavia_SDK_aofcameralib_AllaviaWiFiInfo_;
			// Metadata.xml XPath constructor reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaWiFiInfo.cSetFocus']/constructor[@name='AllaviaWiFiInfo.cSetFocus' and count(parameter)=1 and parameter[1][@type='AllaviaWiFiInfo']]"
			[Register (".ctor", "(Lcom/allavia/SDK/aofcameralib/AllaviaWiFiInfo;)V", "")]
			public unsafe CSetFocus (global::Com.Allavia.SDK.Aofcameralib.AllaviaWiFiInfo __self) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
			{
				// When Handle is already set, the Java object exists and this peer is being
				// attached to it, so no second object is made.
				if (Handle != IntPtr.Zero)
					return;

				// A managed subclass needs a Java object of its own Java class, so creation goes
				// by GetType() instead of the cached constructor ID.
				if (GetType () != typeof (CSetFocus)) {
					// The descriptor is built from GetType().DeclaringType: for a subclass
					// declared inside a class Outer, it becomes "(L" + Outer's JNI name + ";)V",
					// one object parameter and a void result. The handle is attached before the
					// Java constructor runs.
					SetHandle (
							JNIEnv.StartCreateInstance (GetType (), "(L" + JNIEnv.GetJniName (((global::System.Reflection.MemberInfo) GetType ()).DeclaringType) + ";)V", new JValue (__self)),
							JniHandleOwnership.TransferLocalRef);
					// Runs the Java constructor with the outer object as its single argument,
					// using the same built descriptor.
					JNIEnv.FinishCreateInstance (Handle, "(L" + JNIEnv.GetJniName (((global::System.Reflection.MemberInfo) GetType ()).DeclaringType) + ";)V", new JValue (__self));
					// Leaving here keeps the exact-type path from creating a second instance.
					return;
				}

				// Exact-type path: the <init> ID taking the outer class is looked up once on
				// class_ref.
				if (id_ctor_Lcom_allavia_SDK_aofcameralib_AllaviaWiFiInfo_ == IntPtr.Zero)
					id_ctor_Lcom_allavia_SDK_aofcameralib_AllaviaWiFiInfo_ = JNIEnv.GetMethodID (class_ref, "<init>", "(Lcom/allavia/SDK/aofcameralib/AllaviaWiFiInfo;)V");
				// Allocates the cSetFocus object and attaches it before its Java constructor runs.
				SetHandle (
						JNIEnv.StartCreateInstance (class_ref, id_ctor_Lcom_allavia_SDK_aofcameralib_AllaviaWiFiInfo_, new JValue (__self)),
						JniHandleOwnership.TransferLocalRef);
				// Runs the constructor with __self, so the new object is tied to that outer
				// instance; storing it in that instance's Setfocus is a separate step.
				JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor_Lcom_allavia_SDK_aofcameralib_AllaviaWiFiInfo_, new JValue (__self));
			}
		}


		// Metadata.xml XPath class reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaWiFiInfo.cShutter']"
		[global::Android.Runtime.Register ("com/allavia/SDK/aofcameralib/AllaviaWiFiInfo$cShutter", DoNotGenerateAcw=true)]
		public class CShutter : global::Java.Lang.Object {

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaWiFiInfo.cShutter']/field[@name='MAX_SHUTTER_ITEM_NUM']"
			[Register ("MAX_SHUTTER_ITEM_NUM")]
			public const int MaxShutterItemNum = (int) 66;
			/// <summary>
			/// MaxShutterItemNum is a build-time C# const. This static caches cShutter's int field
			/// count.
			/// </summary>
			static IntPtr count_jfieldId;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaWiFiInfo.cShutter']/field[@name='count']"
			[Register ("count")]
			public int Count {
				get {
					if (count_jfieldId == IntPtr.Zero)
						count_jfieldId = JNIEnv.GetFieldID (class_ref, "count", "I");
					// Reads count from the object behind Shutter.
					return JNIEnv.GetIntField (Handle, count_jfieldId);
				}
				set {
					if (count_jfieldId == IntPtr.Zero)
						count_jfieldId = JNIEnv.GetFieldID (class_ref, "count", "I");
					// Writes count; items is left unchanged.
					JNIEnv.SetField (Handle, count_jfieldId, value);
				}
			}

			/// <summary>
			/// ID of cShutter's int array items.
			/// </summary>
			static IntPtr items_jfieldId;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaWiFiInfo.cShutter']/field[@name='items']"
			[Register ("items")]
			public global::System.Collections.Generic.IList<int> Items {
				get {
					if (items_jfieldId == IntPtr.Zero)
						items_jfieldId = JNIEnv.GetFieldID (class_ref, "items", "[I");
					// Returns items as an IList<int>.
					return global::Android.Runtime.JavaArray<int>.FromJniHandle (JNIEnv.GetObjectField (Handle, items_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
				set {
					if (items_jfieldId == IntPtr.Zero)
						items_jfieldId = JNIEnv.GetFieldID (class_ref, "items", "[I");
					// Gets a local handle for the new int array.
					IntPtr native_value = global::Android.Runtime.JavaArray<int>.ToLocalJniHandle (value);
					JNIEnv.SetField (Handle, items_jfieldId, native_value);
					// Frees the local handle.
					JNIEnv.DeleteLocalRef (native_value);
				}
			}

			/// <summary>
			/// ID of cShutter's reserved byte array.
			/// </summary>
			static IntPtr reserved_jfieldId;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaWiFiInfo.cShutter']/field[@name='reserved']"
			[Register ("reserved")]
			public global::System.Collections.Generic.IList<byte> Reserved {
				get {
					if (reserved_jfieldId == IntPtr.Zero)
						reserved_jfieldId = JNIEnv.GetFieldID (class_ref, "reserved", "[B");
					// Returns reserved as an IList<byte>.
					return global::Android.Runtime.JavaArray<byte>.FromJniHandle (JNIEnv.GetObjectField (Handle, reserved_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
				set {
					if (reserved_jfieldId == IntPtr.Zero)
						reserved_jfieldId = JNIEnv.GetFieldID (class_ref, "reserved", "[B");
					// Gets a local handle for the new byte array.
					IntPtr native_value = global::Android.Runtime.JavaArray<byte>.ToLocalJniHandle (value);
					JNIEnv.SetField (Handle, reserved_jfieldId, native_value);
					// Releases the local handle.
					JNIEnv.DeleteLocalRef (native_value);
				}
			}

			/// <summary>
			/// ID of cShutter's int field value.
			/// </summary>
			static IntPtr value_jfieldId;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaWiFiInfo.cShutter']/field[@name='value']"
			[Register ("value")]
			public int Value {
				get {
					if (value_jfieldId == IntPtr.Zero)
						value_jfieldId = JNIEnv.GetFieldID (class_ref, "value", "I");
					// Reads value from the cShutter object.
					return JNIEnv.GetIntField (Handle, value_jfieldId);
				}
				set {
					if (value_jfieldId == IntPtr.Zero)
						value_jfieldId = JNIEnv.GetFieldID (class_ref, "value", "I");
					// Writes value into the cShutter object.
					JNIEnv.SetField (Handle, value_jfieldId, value);
				}
			}
			/// <summary>
			/// Handle for the cShutter Java class.
			/// </summary>
			internal static new IntPtr java_class_handle;
			/// <summary>
			/// Resolves cShutter for its field lookups.
			/// </summary>
			internal static new IntPtr class_ref {
				get {
					return JNIEnv.FindClass ("com/allavia/SDK/aofcameralib/AllaviaWiFiInfo$cShutter", ref java_class_handle);
				}
			}

			/// <summary>
			/// Non-virtual calls would target cShutter.
			/// </summary>
			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			/// <summary>
			/// Managed counterpart of cShutter.
			/// </summary>
			protected override global::System.Type ThresholdType {
				get { return typeof (global::Com.Allavia.SDK.Aofcameralib.AllaviaWiFiInfo.CShutter); }
			}

			/// <summary>
			/// Instances come from the Shutter property through GetObject.
			/// </summary>
			protected CShutter (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
		}


		// Metadata.xml XPath class reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaWiFiInfo.cTimeElapse']"
		[global::Android.Runtime.Register ("com/allavia/SDK/aofcameralib/AllaviaWiFiInfo$cTimeElapse", DoNotGenerateAcw=true)]
		public class CTimeElapse : global::Java.Lang.Object {

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaWiFiInfo.cTimeElapse']/field[@name='MAX_TIME_LAPSE_ITEM_NUM']"
			[Register ("MAX_TIME_LAPSE_ITEM_NUM")]
			public const int MaxTimeLapseItemNum = (int) 16;
			/// <summary>
			/// MaxTimeLapseItemNum is a build-time C# const. This static caches cTimeElapse's int
			/// field count.
			/// </summary>
			static IntPtr count_jfieldId;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaWiFiInfo.cTimeElapse']/field[@name='count']"
			[Register ("count")]
			public int Count {
				get {
					if (count_jfieldId == IntPtr.Zero)
						count_jfieldId = JNIEnv.GetFieldID (class_ref, "count", "I");
					// Reads count from the object behind TimeLapse.
					return JNIEnv.GetIntField (Handle, count_jfieldId);
				}
				set {
					if (count_jfieldId == IntPtr.Zero)
						count_jfieldId = JNIEnv.GetFieldID (class_ref, "count", "I");
					// Writes count into the Java object.
					JNIEnv.SetField (Handle, count_jfieldId, value);
				}
			}

			/// <summary>
			/// ID of cTimeElapse's int array items.
			/// </summary>
			static IntPtr items_jfieldId;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaWiFiInfo.cTimeElapse']/field[@name='items']"
			[Register ("items")]
			public global::System.Collections.Generic.IList<int> Items {
				get {
					if (items_jfieldId == IntPtr.Zero)
						items_jfieldId = JNIEnv.GetFieldID (class_ref, "items", "[I");
					// Returns items as an IList<int>.
					return global::Android.Runtime.JavaArray<int>.FromJniHandle (JNIEnv.GetObjectField (Handle, items_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
				set {
					if (items_jfieldId == IntPtr.Zero)
						items_jfieldId = JNIEnv.GetFieldID (class_ref, "items", "[I");
					// Gets a local handle for the new int array.
					IntPtr native_value = global::Android.Runtime.JavaArray<int>.ToLocalJniHandle (value);
					JNIEnv.SetField (Handle, items_jfieldId, native_value);
					// Frees the local handle.
					JNIEnv.DeleteLocalRef (native_value);
				}
			}

			/// <summary>
			/// ID of cTimeElapse's reserved byte array.
			/// </summary>
			static IntPtr reserved_jfieldId;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaWiFiInfo.cTimeElapse']/field[@name='reserved']"
			[Register ("reserved")]
			public global::System.Collections.Generic.IList<byte> Reserved {
				get {
					if (reserved_jfieldId == IntPtr.Zero)
						reserved_jfieldId = JNIEnv.GetFieldID (class_ref, "reserved", "[B");
					// Returns reserved as an IList<byte>.
					return global::Android.Runtime.JavaArray<byte>.FromJniHandle (JNIEnv.GetObjectField (Handle, reserved_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
				set {
					if (reserved_jfieldId == IntPtr.Zero)
						reserved_jfieldId = JNIEnv.GetFieldID (class_ref, "reserved", "[B");
					// Gets a local handle for the new byte array.
					IntPtr native_value = global::Android.Runtime.JavaArray<byte>.ToLocalJniHandle (value);
					JNIEnv.SetField (Handle, reserved_jfieldId, native_value);
					// Releases the local handle.
					JNIEnv.DeleteLocalRef (native_value);
				}
			}

			/// <summary>
			/// ID of cTimeElapse's int field value.
			/// </summary>
			static IntPtr value_jfieldId;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaWiFiInfo.cTimeElapse']/field[@name='value']"
			[Register ("value")]
			public int Value {
				get {
					if (value_jfieldId == IntPtr.Zero)
						value_jfieldId = JNIEnv.GetFieldID (class_ref, "value", "I");
					// Reads value from the cTimeElapse object.
					return JNIEnv.GetIntField (Handle, value_jfieldId);
				}
				set {
					if (value_jfieldId == IntPtr.Zero)
						value_jfieldId = JNIEnv.GetFieldID (class_ref, "value", "I");
					// Writes value into the cTimeElapse object.
					JNIEnv.SetField (Handle, value_jfieldId, value);
				}
			}
			/// <summary>
			/// Handle for the cTimeElapse Java class.
			/// </summary>
			internal static new IntPtr java_class_handle;
			/// <summary>
			/// Resolves cTimeElapse; the Java class name, not the outer field name time_lapse, is
			/// used here.
			/// </summary>
			internal static new IntPtr class_ref {
				get {
					return JNIEnv.FindClass ("com/allavia/SDK/aofcameralib/AllaviaWiFiInfo$cTimeElapse", ref java_class_handle);
				}
			}

			/// <summary>
			/// Non-virtual calls would target cTimeElapse.
			/// </summary>
			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			/// <summary>
			/// Managed counterpart of cTimeElapse.
			/// </summary>
			protected override global::System.Type ThresholdType {
				get { return typeof (global::Com.Allavia.SDK.Aofcameralib.AllaviaWiFiInfo.CTimeElapse); }
			}

			/// <summary>
			/// Instances come from the TimeLapse property through GetObject.
			/// </summary>
			protected CTimeElapse (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
		}


		// Metadata.xml XPath class reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaWiFiInfo.cZoom']"
		[global::Android.Runtime.Register ("com/allavia/SDK/aofcameralib/AllaviaWiFiInfo$cZoom", DoNotGenerateAcw=true)]
		public class CZoom : global::Java.Lang.Object {

			/// <summary>
			/// ID of cZoom's int field dig_curr_value; every cZoom field except reserved is a
			/// 32-bit int.
			/// </summary>
			static IntPtr dig_curr_value_jfieldId;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaWiFiInfo.cZoom']/field[@name='dig_curr_value']"
			[Register ("dig_curr_value")]
			public int DigCurrValue {
				get {
					if (dig_curr_value_jfieldId == IntPtr.Zero)
						dig_curr_value_jfieldId = JNIEnv.GetFieldID (class_ref, "dig_curr_value", "I");
					// Reads dig_curr_value from the cZoom object behind Zoom.
					return JNIEnv.GetIntField (Handle, dig_curr_value_jfieldId);
				}
				set {
					if (dig_curr_value_jfieldId == IntPtr.Zero)
						dig_curr_value_jfieldId = JNIEnv.GetFieldID (class_ref, "dig_curr_value", "I");
					// Writes dig_curr_value; dig_step is not changed with it.
					JNIEnv.SetField (Handle, dig_curr_value_jfieldId, value);
				}
			}

			/// <summary>
			/// ID of cZoom's int field dig_step.
			/// </summary>
			static IntPtr dig_step_jfieldId;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaWiFiInfo.cZoom']/field[@name='dig_step']"
			[Register ("dig_step")]
			public int DigStep {
				get {
					if (dig_step_jfieldId == IntPtr.Zero)
						dig_step_jfieldId = JNIEnv.GetFieldID (class_ref, "dig_step", "I");
					// Reads dig_step.
					return JNIEnv.GetIntField (Handle, dig_step_jfieldId);
				}
				set {
					if (dig_step_jfieldId == IntPtr.Zero)
						dig_step_jfieldId = JNIEnv.GetFieldID (class_ref, "dig_step", "I");
					// Writes dig_step.
					JNIEnv.SetField (Handle, dig_step_jfieldId, value);
				}
			}

			/// <summary>
			/// ID of cZoom's int field magnification_decimal, kept apart from
			/// magnification_integer.
			/// </summary>
			static IntPtr magnification_decimal_jfieldId;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaWiFiInfo.cZoom']/field[@name='magnification_decimal']"
			[Register ("magnification_decimal")]
			public int MagnificationDecimal {
				get {
					if (magnification_decimal_jfieldId == IntPtr.Zero)
						magnification_decimal_jfieldId = JNIEnv.GetFieldID (class_ref, "magnification_decimal", "I");
					// Returns only this part; callers that want both parts read
					// MagnificationInteger as well, as two separate JNI calls.
					return JNIEnv.GetIntField (Handle, magnification_decimal_jfieldId);
				}
				set {
					if (magnification_decimal_jfieldId == IntPtr.Zero)
						magnification_decimal_jfieldId = JNIEnv.GetFieldID (class_ref, "magnification_decimal", "I");
					// Writes magnification_decimal alone.
					JNIEnv.SetField (Handle, magnification_decimal_jfieldId, value);
				}
			}

			/// <summary>
			/// ID of cZoom's int field magnification_integer.
			/// </summary>
			static IntPtr magnification_integer_jfieldId;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaWiFiInfo.cZoom']/field[@name='magnification_integer']"
			[Register ("magnification_integer")]
			public int MagnificationInteger {
				get {
					if (magnification_integer_jfieldId == IntPtr.Zero)
						magnification_integer_jfieldId = JNIEnv.GetFieldID (class_ref, "magnification_integer", "I");
					// Reads magnification_integer.
					return JNIEnv.GetIntField (Handle, magnification_integer_jfieldId);
				}
				set {
					if (magnification_integer_jfieldId == IntPtr.Zero)
						magnification_integer_jfieldId = JNIEnv.GetFieldID (class_ref, "magnification_integer", "I");
					// Writes magnification_integer.
					JNIEnv.SetField (Handle, magnification_integer_jfieldId, value);
				}
			}

			/// <summary>
			/// ID of cZoom's int field opt_curr_value.
			/// </summary>
			static IntPtr opt_curr_value_jfieldId;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaWiFiInfo.cZoom']/field[@name='opt_curr_value']"
			[Register ("opt_curr_value")]
			public int OptCurrValue {
				get {
					if (opt_curr_value_jfieldId == IntPtr.Zero)
						opt_curr_value_jfieldId = JNIEnv.GetFieldID (class_ref, "opt_curr_value", "I");
					// Reads opt_curr_value.
					return JNIEnv.GetIntField (Handle, opt_curr_value_jfieldId);
				}
				set {
					if (opt_curr_value_jfieldId == IntPtr.Zero)
						opt_curr_value_jfieldId = JNIEnv.GetFieldID (class_ref, "opt_curr_value", "I");
					// Writes opt_curr_value.
					JNIEnv.SetField (Handle, opt_curr_value_jfieldId, value);
				}
			}

			/// <summary>
			/// ID of cZoom's int field opt_step.
			/// </summary>
			static IntPtr opt_step_jfieldId;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaWiFiInfo.cZoom']/field[@name='opt_step']"
			[Register ("opt_step")]
			public int OptStep {
				get {
					if (opt_step_jfieldId == IntPtr.Zero)
						opt_step_jfieldId = JNIEnv.GetFieldID (class_ref, "opt_step", "I");
					// Reads opt_step.
					return JNIEnv.GetIntField (Handle, opt_step_jfieldId);
				}
				set {
					if (opt_step_jfieldId == IntPtr.Zero)
						opt_step_jfieldId = JNIEnv.GetFieldID (class_ref, "opt_step", "I");
					// Writes opt_step.
					JNIEnv.SetField (Handle, opt_step_jfieldId, value);
				}
			}

			/// <summary>
			/// ID of cZoom's reserved byte array.
			/// </summary>
			static IntPtr reserved_jfieldId;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaWiFiInfo.cZoom']/field[@name='reserved']"
			[Register ("reserved")]
			public global::System.Collections.Generic.IList<byte> Reserved {
				get {
					if (reserved_jfieldId == IntPtr.Zero)
						reserved_jfieldId = JNIEnv.GetFieldID (class_ref, "reserved", "[B");
					// Returns reserved as an IList<byte>.
					return global::Android.Runtime.JavaArray<byte>.FromJniHandle (JNIEnv.GetObjectField (Handle, reserved_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
				set {
					if (reserved_jfieldId == IntPtr.Zero)
						reserved_jfieldId = JNIEnv.GetFieldID (class_ref, "reserved", "[B");
					// Gets a local handle for the new byte array.
					IntPtr native_value = global::Android.Runtime.JavaArray<byte>.ToLocalJniHandle (value);
					JNIEnv.SetField (Handle, reserved_jfieldId, native_value);
					// Releases the local handle.
					JNIEnv.DeleteLocalRef (native_value);
				}
			}

			/// <summary>
			/// ID of cZoom's int field type. The C# property named Type is just this int and has
			/// nothing to do with System.Type.
			/// </summary>
			static IntPtr type_jfieldId;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaWiFiInfo.cZoom']/field[@name='type']"
			[Register ("type")]
			public int Type {
				get {
					if (type_jfieldId == IntPtr.Zero)
						type_jfieldId = JNIEnv.GetFieldID (class_ref, "type", "I");
					// Reads type from the cZoom object.
					return JNIEnv.GetIntField (Handle, type_jfieldId);
				}
				set {
					if (type_jfieldId == IntPtr.Zero)
						type_jfieldId = JNIEnv.GetFieldID (class_ref, "type", "I");
					// Writes type into the cZoom object.
					JNIEnv.SetField (Handle, type_jfieldId, value);
				}
			}
			/// <summary>
			/// Handle for the cZoom Java class.
			/// </summary>
			internal static new IntPtr java_class_handle;
			/// <summary>
			/// Resolves cZoom for the seven field lookups above.
			/// </summary>
			internal static new IntPtr class_ref {
				get {
					return JNIEnv.FindClass ("com/allavia/SDK/aofcameralib/AllaviaWiFiInfo$cZoom", ref java_class_handle);
				}
			}

			/// <summary>
			/// Non-virtual calls would target cZoom.
			/// </summary>
			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			/// <summary>
			/// Managed counterpart of cZoom.
			/// </summary>
			protected override global::System.Type ThresholdType {
				get { return typeof (global::Com.Allavia.SDK.Aofcameralib.AllaviaWiFiInfo.CZoom); }
			}

			/// <summary>
			/// Instances come from the Zoom property through GetObject, which uses this protected
			/// constructor.
			/// </summary>
			protected CZoom (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
		}
	}
}
