/*
 * Exposes the Java class com/allavia/SDK/aofcameralib/Allavia_ParaInfo and its nested class
 * Allavia_ZoomInfo to C# through JNI. Each property reads or writes one Java instance field, found
 * by its name and JNI type signature. The field id is resolved against the class handle from
 * class_ref on first use and cached in a static field that all instances share. Constructors pack
 * their arguments into a stack-allocated JValue array and create the Java object. For this exact
 * type they call a cached constructor id; for a managed subclass they go by signature, so the
 * subclass's own Java peer is built. Reference-typed values that cross the boundary become JNI
 * local references, and these are handed off or deleted once the call that needs them returns.
 */
using System;
using Android.Runtime;

namespace Com.Allavia.SDK.Aofcameralib {


	// Metadata.xml XPath class reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='Allavia_ParaInfo']"
	[global::Android.Runtime.Register ("com/allavia/SDK/aofcameralib/Allavia_ParaInfo", DoNotGenerateAcw=true)]
	public class Allavia_ParaInfo : global::Java.Lang.Object
	{

		/// <summary>
		/// Both constants are compile-time bool values, true and false, matching the two values the
		/// para_state field can hold through ParaState; Register ties each constant to its Java
		/// field name.
		/// </summary>
		[global::Android.Runtime.Register ("PARA_STATE_SELECT")]
		public const bool ParaStateSelect = (bool) true;

		[global::Android.Runtime.Register ("PARA_STATE_UNSELECT")]
		public const bool ParaStateUnselect = (bool) false;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='Allavia_ParaInfo']/field[@name='Current_Content']"
		[Register ("Current_Content")]
		public string CurrentContent {
			// The field id is looked up once, using the JNI signature of java.lang.String.
			// GetObjectField returns a local reference, and TransferLocalRef lets GetString take
			// that reference and release it after it builds the C# string.
			get {
				if (id_Current_Content == IntPtr.Zero)
					id_Current_Content = JNIEnv.GetFieldID (class_ref, "Current_Content", "Ljava/lang/String;");
				IntPtr __ret = JNIEnv.GetObjectField (Handle, id_Current_Content);
				return JNIEnv.GetString (__ret, JniHandleOwnership.TransferLocalRef);
			}
			// Each accessor repeats the zero check, so a set that comes before any get still
			// resolves the id first.
			set {
				if (id_Current_Content == IntPtr.Zero)
					id_Current_Content = JNIEnv.GetFieldID (class_ref, "Current_Content", "Ljava/lang/String;");
				// NewString creates a Java string as a local reference. The field keeps its own
				// reference to the string, so deleting the local one afterward only frees this
				// call's slot, and repeated assignments do not fill the local-reference table.
				IntPtr native_value = JNIEnv.NewString (value);
				JNIEnv.SetField (Handle, id_Current_Content, native_value);
				JNIEnv.DeleteLocalRef (native_value);
			}
		}

		/// <summary>
		/// Cached JNI field id that stays zero until the first get or set of CurrentContent. It is
		/// static because field ids belong to the class, not to one object.
		/// </summary>
		static IntPtr id_Current_Content;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='Allavia_ParaInfo']/field[@name='Current_Value']"
		[Register ("Current_Value")]
		public long CurrentValue {
			// "J" is the JNI signature for a Java long, which maps straight to C# long. The value
			// is read as a primitive, so there is no reference to release.
			get {
				if (id_Current_Value == IntPtr.Zero)
					id_Current_Value = JNIEnv.GetFieldID (class_ref, "Current_Value", "J");
				return JNIEnv.GetLongField (Handle, id_Current_Value);
			}
			set {
				if (id_Current_Value == IntPtr.Zero)
					id_Current_Value = JNIEnv.GetFieldID (class_ref, "Current_Value", "J");
				JNIEnv.SetField (Handle, id_Current_Value, value);
			}
		}

		/// <summary>
		/// Cached id for Current_Value, resolved lazily in the same way as the string field ids.
		/// </summary>
		static IntPtr id_Current_Value;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='Allavia_ParaInfo']/field[@name='Para_Content']"
		[Register ("Para_Content")]
		public string ParaContent {
			// Uses the same pattern as CurrentContent, but against the Para_Content field. Each
			// field has its own cached id, because an id resolved for one field name cannot be
			// used for another.
			get {
				if (id_Para_Content == IntPtr.Zero)
					id_Para_Content = JNIEnv.GetFieldID (class_ref, "Para_Content", "Ljava/lang/String;");
				IntPtr __ret = JNIEnv.GetObjectField (Handle, id_Para_Content);
				return JNIEnv.GetString (__ret, JniHandleOwnership.TransferLocalRef);
			}
			set {
				if (id_Para_Content == IntPtr.Zero)
					id_Para_Content = JNIEnv.GetFieldID (class_ref, "Para_Content", "Ljava/lang/String;");
				// The string set here is released after SetField in the same way as in
				// CurrentContent's setter.
				IntPtr native_value = JNIEnv.NewString (value);
				JNIEnv.SetField (Handle, id_Para_Content, native_value);
				JNIEnv.DeleteLocalRef (native_value);
			}
		}

		static IntPtr id_Para_Content;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='Allavia_ParaInfo']/field[@name='Para_ID']"
		[Register ("Para_ID")]
		public int ParaID {
			// "I" is the JNI signature for a Java int, read and written as a primitive with no
			// conversion.
			get {
				if (id_Para_ID == IntPtr.Zero)
					id_Para_ID = JNIEnv.GetFieldID (class_ref, "Para_ID", "I");
				return JNIEnv.GetIntField (Handle, id_Para_ID);
			}
			set {
				if (id_Para_ID == IntPtr.Zero)
					id_Para_ID = JNIEnv.GetFieldID (class_ref, "Para_ID", "I");
				JNIEnv.SetField (Handle, id_Para_ID, value);
			}
		}

		static IntPtr id_Para_ID;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='Allavia_ParaInfo']/field[@name='Para_Support_Content_List']"
		[Register ("Para_Support_Content_List")]
		public global::System.Collections.Generic.IList<string> ParaSupportContentList {
			// "[Ljava/lang/String;" is a Java String array. FromJniHandle takes ownership of the
			// local reference and presents the array to C# as IList<string>.
			get {
				if (id_Para_Support_Content_List == IntPtr.Zero)
					id_Para_Support_Content_List = JNIEnv.GetFieldID (class_ref, "Para_Support_Content_List", "[Ljava/lang/String;");
				IntPtr __ret = JNIEnv.GetObjectField (Handle, id_Para_Support_Content_List);
				return global::Android.Runtime.JavaArray<string>.FromJniHandle (__ret, JniHandleOwnership.TransferLocalRef);
			}
			set {
				if (id_Para_Support_Content_List == IntPtr.Zero)
					id_Para_Support_Content_List = JNIEnv.GetFieldID (class_ref, "Para_Support_Content_List", "[Ljava/lang/String;");
				// ToLocalJniHandle builds a Java array from the C# list as a local reference.
				// SetField stores the array in the object, and the local reference is then
				// released because the field now holds the array.
				IntPtr native_value = global::Android.Runtime.JavaArray<string>.ToLocalJniHandle (value);
				JNIEnv.SetField (Handle, id_Para_Support_Content_List, native_value);
				JNIEnv.DeleteLocalRef (native_value);
			}
		}

		static IntPtr id_Para_Support_Content_List;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='Allavia_ParaInfo']/field[@name='Para_Support_List']"
		[Register ("Para_Support_List")]
		public global::System.Collections.Generic.IList<long> ParaSupportList {
			// "[J" is a Java long[]. It is handled like the string list, but through
			// JavaArray<long>.
			get {
				if (id_Para_Support_List == IntPtr.Zero)
					id_Para_Support_List = JNIEnv.GetFieldID (class_ref, "Para_Support_List", "[J");
				IntPtr __ret = JNIEnv.GetObjectField (Handle, id_Para_Support_List);
				return global::Android.Runtime.JavaArray<long>.FromJniHandle (__ret, JniHandleOwnership.TransferLocalRef);
			}
			set {
				if (id_Para_Support_List == IntPtr.Zero)
					id_Para_Support_List = JNIEnv.GetFieldID (class_ref, "Para_Support_List", "[J");
				// Converts the C# list into a Java long array, stores it in the field, then frees
				// the temporary local reference.
				IntPtr native_value = global::Android.Runtime.JavaArray<long>.ToLocalJniHandle (value);
				JNIEnv.SetField (Handle, id_Para_Support_List, native_value);
				JNIEnv.DeleteLocalRef (native_value);
			}
		}

		static IntPtr id_Para_Support_List;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='Allavia_ParaInfo']/field[@name='Para_Value_Content_List']"
		[Register ("Para_Value_Content_List")]
		public global::System.Collections.Generic.IList<string> ParaValueContentList {
			// Another String[] field, read and written exactly as ParaSupportContentList, but
			// through its own field id.
			get {
				if (id_Para_Value_Content_List == IntPtr.Zero)
					id_Para_Value_Content_List = JNIEnv.GetFieldID (class_ref, "Para_Value_Content_List", "[Ljava/lang/String;");
				IntPtr __ret = JNIEnv.GetObjectField (Handle, id_Para_Value_Content_List);
				return global::Android.Runtime.JavaArray<string>.FromJniHandle (__ret, JniHandleOwnership.TransferLocalRef);
			}
			set {
				if (id_Para_Value_Content_List == IntPtr.Zero)
					id_Para_Value_Content_List = JNIEnv.GetFieldID (class_ref, "Para_Value_Content_List", "[Ljava/lang/String;");
				IntPtr native_value = global::Android.Runtime.JavaArray<string>.ToLocalJniHandle (value);
				JNIEnv.SetField (Handle, id_Para_Value_Content_List, native_value);
				JNIEnv.DeleteLocalRef (native_value);
			}
		}

		static IntPtr id_Para_Value_Content_List;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='Allavia_ParaInfo']/field[@name='Para_Value_List']"
		[Register ("Para_Value_List")]
		public global::System.Collections.Generic.IList<long> ParaValueList {
			// Another long[] field, handled like ParaSupportList but through its own cached id.
			get {
				if (id_Para_Value_List == IntPtr.Zero)
					id_Para_Value_List = JNIEnv.GetFieldID (class_ref, "Para_Value_List", "[J");
				IntPtr __ret = JNIEnv.GetObjectField (Handle, id_Para_Value_List);
				return global::Android.Runtime.JavaArray<long>.FromJniHandle (__ret, JniHandleOwnership.TransferLocalRef);
			}
			set {
				if (id_Para_Value_List == IntPtr.Zero)
					id_Para_Value_List = JNIEnv.GetFieldID (class_ref, "Para_Value_List", "[J");
				IntPtr native_value = global::Android.Runtime.JavaArray<long>.ToLocalJniHandle (value);
				JNIEnv.SetField (Handle, id_Para_Value_List, native_value);
				JNIEnv.DeleteLocalRef (native_value);
			}
		}

		static IntPtr id_Para_Value_List;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='Allavia_ParaInfo']/field[@name='item_count']"
		[Register ("item_count")]
		public int ItemCount {
			// item_count is a plain Java int. Nothing here ties it to the length of any of the
			// list properties; it is read and written on its own.
			get {
				if (id_item_count == IntPtr.Zero)
					id_item_count = JNIEnv.GetFieldID (class_ref, "item_count", "I");
				return JNIEnv.GetIntField (Handle, id_item_count);
			}
			set {
				if (id_item_count == IntPtr.Zero)
					id_item_count = JNIEnv.GetFieldID (class_ref, "item_count", "I");
				JNIEnv.SetField (Handle, id_item_count, value);
			}
		}

		static IntPtr id_item_count;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='Allavia_ParaInfo']/field[@name='para_state']"
		[Register ("para_state")]
		public bool ParaState {
			// "Z" is the JNI signature for a Java boolean. The values it holds line up with
			// ParaStateSelect (true) and ParaStateUnselect (false).
			get {
				if (id_para_state == IntPtr.Zero)
					id_para_state = JNIEnv.GetFieldID (class_ref, "para_state", "Z");
				return JNIEnv.GetBooleanField (Handle, id_para_state);
			}
			set {
				if (id_para_state == IntPtr.Zero)
					id_para_state = JNIEnv.GetFieldID (class_ref, "para_state", "Z");
				JNIEnv.SetField (Handle, id_para_state, value);
			}
		}

		static IntPtr id_para_state;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='Allavia_ParaInfo']/field[@name='support_item_count']"
		[Register ("support_item_count")]
		public int SupportItemCount {
			// support_item_count is a plain int field, read and written like ItemCount and not
			// checked against any list length here.
			get {
				if (id_support_item_count == IntPtr.Zero)
					id_support_item_count = JNIEnv.GetFieldID (class_ref, "support_item_count", "I");
				return JNIEnv.GetIntField (Handle, id_support_item_count);
			}
			set {
				if (id_support_item_count == IntPtr.Zero)
					id_support_item_count = JNIEnv.GetFieldID (class_ref, "support_item_count", "I");
				JNIEnv.SetField (Handle, id_support_item_count, value);
			}
		}

		static IntPtr id_support_item_count;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='Allavia_ParaInfo']/field[@name='zoomInfo']"
		[Register ("zoomInfo")]
		public global::Com.Allavia.SDK.Aofcameralib.Allavia_ParaInfo.Allavia_ZoomInfo ZoomInfo {
			// The field's type is the nested Java class, which the JNI signature names with a $
			// separator. GetObject wraps the returned local reference in an Allavia_ZoomInfo peer
			// and takes ownership of that reference.
			get {
				if (id_zoomInfo == IntPtr.Zero)
					id_zoomInfo = JNIEnv.GetFieldID (class_ref, "zoomInfo", "Lcom/allavia/SDK/aofcameralib/Allavia_ParaInfo$Allavia_ZoomInfo;");
				IntPtr __ret = JNIEnv.GetObjectField (Handle, id_zoomInfo);
				return global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.Allavia_ParaInfo.Allavia_ZoomInfo> (__ret, JniHandleOwnership.TransferLocalRef);
			}
			set {
				if (id_zoomInfo == IntPtr.Zero)
					id_zoomInfo = JNIEnv.GetFieldID (class_ref, "zoomInfo", "Lcom/allavia/SDK/aofcameralib/Allavia_ParaInfo$Allavia_ZoomInfo;");
				// ToLocalJniHandle gives a new local reference to the peer's Java object. SetField
				// stores it, and the local reference is deleted afterward.
				IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
				JNIEnv.SetField (Handle, id_zoomInfo, native_value);
				JNIEnv.DeleteLocalRef (native_value);
			}
		}

		static IntPtr id_zoomInfo;

		/// <summary>
		/// Holds the class reference once FindClass has looked it up. class_ref passes it by ref,
		/// so later calls reuse the stored handle instead of searching again.
		/// </summary>
		internal static IntPtr java_class_handle;
		/// <summary>
		/// Every field id and constructor id in the outer class is resolved against this handle.
		/// </summary>
		internal static IntPtr class_ref {
			get {
				return JNIEnv.FindClass ("com/allavia/SDK/aofcameralib/Allavia_ParaInfo", ref java_class_handle);
			}
		}

		/// <summary>
		/// Both overrides report this exact class to the Java.Lang.Object base. This is how the
		/// base can tell an instance of this type apart from one of a managed subclass.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return typeof (Allavia_ParaInfo); }
		}

		/// <summary>
		/// Wraps an existing Java object instead of creating one. transfer tells the base what to
		/// do with javaReference: take it over, copy it, or leave it alone.
		/// </summary>
		protected Allavia_ParaInfo (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='Allavia_ParaInfo']/constructor[@name='Allavia_ParaInfo' and count(parameter)=7 and parameter[1][@type='int'] and parameter[2][@type='int'] and parameter[3][@type='int'] and parameter[4][@type='int'] and parameter[5][@type='int'] and parameter[6][@type='int'] and parameter[7][@type='int']]"
		[Register (".ctor", "(IIIIIII)V", "")]
		public Allavia_ParaInfo (int p0, int p1, int p2, int p3, int p4, int p5, int p6) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A handle that is already set means the Java object exists, so returning here keeps a
			// second object from being created.
			if (Handle != IntPtr.Zero)
				return;

			unsafe {
				// The argument array lives on the stack only for this call. It must be fully used
				// by both create calls before the unsafe block ends.
				JValue* __args = stackalloc JValue [7];
				__args [0] = new JValue (p0);
				__args [1] = new JValue (p1);
				__args [2] = new JValue (p2);
				__args [3] = new JValue (p3);
				__args [4] = new JValue (p4);
				__args [5] = new JValue (p5);
				__args [6] = new JValue (p6);
				// For a managed subclass, the instance is created by type and signature so that
				// the subclass's Java peer is built, not a plain Allavia_ParaInfo.
				if (GetType () != typeof (Allavia_ParaInfo)) {
					SetHandle (
							global::Android.Runtime.JNIEnv.StartCreateInstance (GetType (), "(IIIIIII)V", __args),
							JniHandleOwnership.TransferLocalRef);
					global::Android.Runtime.JNIEnv.FinishCreateInstance (Handle, "(IIIIIII)V", __args);
					return;
				}

				// The constructor id is resolved once per signature and reused by every later
				// construction.
				if (id_ctor_IIIIIII == IntPtr.Zero)
					id_ctor_IIIIIII = JNIEnv.GetMethodID (class_ref, "<init>", "(IIIIIII)V");
				// StartCreateInstance allocates the object and SetHandle adopts the local
				// reference. FinishCreateInstance then runs the Java constructor with the same
				// arguments. Handle must be set before that second call, because the call targets
				// it.
				SetHandle (
						global::Android.Runtime.JNIEnv.StartCreateInstance (class_ref, id_ctor_IIIIIII, __args),
						JniHandleOwnership.TransferLocalRef);
				JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor_IIIIIII, __args);
			}
		}

		/// <summary>
		/// Cached id of the seven-int constructor, zero until the first direct construction.
		/// </summary>
		static IntPtr id_ctor_IIIIIII;
		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='Allavia_ParaInfo']/constructor[@name='Allavia_ParaInfo' and count(parameter)=5 and parameter[1][@type='int'] and parameter[2][@type='java.lang.String'] and (parameter[3][@type='long'] or parameter[3][@type='int'] or parameter[3][@type='short'] or parameter[3][@type='byte'] or parameter[3][@type='char']) and (parameter[4][@type='long'] or parameter[4][@type='int'] or parameter[4][@type='short'] or parameter[4][@type='byte'] or parameter[4][@type='char']) and (parameter[5][@type='long'] or parameter[5][@type='int'] or parameter[5][@type='short'] or parameter[5][@type='byte'] or parameter[5][@type='char'])]"
		[Register (".ctor", "(ILjava/lang/String;JJJ)V", "")]
		public Allavia_ParaInfo (int p0, string? p1, long p2, long p3, long p4) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			if (Handle != IntPtr.Zero)
				return;

			// The string is converted before the argument array is built, because the array stores
			// its JNI handle, not the C# string.
			IntPtr native_p1 = JNIEnv.NewString (p1);
			unsafe {
				JValue* __args = stackalloc JValue [5];
				__args [0] = new JValue (p0);
				__args [1] = new JValue (native_p1);
				__args [2] = new JValue (p2);
				__args [3] = new JValue (p3);
				__args [4] = new JValue (p4);
				if (GetType () != typeof (Allavia_ParaInfo)) {
					SetHandle (
							global::Android.Runtime.JNIEnv.StartCreateInstance (GetType (), "(ILjava/lang/String;JJJ)V", __args),
							JniHandleOwnership.TransferLocalRef);
					global::Android.Runtime.JNIEnv.FinishCreateInstance (Handle, "(ILjava/lang/String;JJJ)V", __args);
					// The early return skips the release at the end of the constructor, so the
					// subclass path frees the string here.
					JNIEnv.DeleteLocalRef (native_p1);
					return;
				}

				// Signature "(ILjava/lang/String;JJJ)V" means int, String and three longs,
				// returning void. It has to match the C# parameter order exactly.
				if (id_ctor_ILjava_lang_String_JJJ == IntPtr.Zero)
					id_ctor_ILjava_lang_String_JJJ = JNIEnv.GetMethodID (class_ref, "<init>", "(ILjava/lang/String;JJJ)V");
				SetHandle (
						global::Android.Runtime.JNIEnv.StartCreateInstance (class_ref, id_ctor_ILjava_lang_String_JJJ, __args),
						JniHandleOwnership.TransferLocalRef);
				JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor_ILjava_lang_String_JJJ, __args);
			}
			// Runs only on the direct path, after FinishCreateInstance no longer needs the string.
			JNIEnv.DeleteLocalRef (native_p1);
		}

		static IntPtr id_ctor_ILjava_lang_String_JJJ;
		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='Allavia_ParaInfo']/constructor[@name='Allavia_ParaInfo' and count(parameter)=5 and parameter[1][@type='int'] and parameter[2][@type='java.lang.String'] and (parameter[3][@type='int'] or parameter[3][@type='short'] or parameter[3][@type='byte'] or parameter[3][@type='char']) and parameter[4][@type='int[]'] and (parameter[5][@type='int'] or parameter[5][@type='short'] or parameter[5][@type='byte'] or parameter[5][@type='char'])]"
		[Register (".ctor", "(ILjava/lang/String;I[II)V", "")]
		public Allavia_ParaInfo (int p0, string? p1, int p2, int[]? p3, int p4) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			if (Handle != IntPtr.Zero)
				return;

			IntPtr native_p1 = JNIEnv.NewString (p1);
			// NewArray creates a Java int[] from p3 as a local reference, so the argument array
			// can hold a JNI handle for it.
			IntPtr native_p3 = JNIEnv.NewArray (p3);
			unsafe {
				JValue* __args = stackalloc JValue [5];
				__args [0] = new JValue (p0);
				__args [1] = new JValue (native_p1);
				__args [2] = new JValue (p2);
				__args [3] = new JValue (native_p3);
				__args [4] = new JValue (p4);
				if (GetType () != typeof (Allavia_ParaInfo)) {
					SetHandle (
							global::Android.Runtime.JNIEnv.StartCreateInstance (GetType (), "(ILjava/lang/String;I[II)V", __args),
							JniHandleOwnership.TransferLocalRef);
					global::Android.Runtime.JNIEnv.FinishCreateInstance (Handle, "(ILjava/lang/String;I[II)V", __args);
					JNIEnv.DeleteLocalRef (native_p1);
					// CopyArray copies the Java array's contents back into p3 after construction,
					// so the caller's array matches whatever the Java side holds. The copy and the
					// release are both skipped when p3 is null.
					if (p3 != null) {
						JNIEnv.CopyArray (native_p3, p3);
						JNIEnv.DeleteLocalRef (native_p3);
					}
					return;
				}

				// The id name spells "[I" as "Iarray", since brackets cannot appear in an
				// identifier.
				if (id_ctor_ILjava_lang_String_IarrayII == IntPtr.Zero)
					id_ctor_ILjava_lang_String_IarrayII = JNIEnv.GetMethodID (class_ref, "<init>", "(ILjava/lang/String;I[II)V");
				SetHandle (
						global::Android.Runtime.JNIEnv.StartCreateInstance (class_ref, id_ctor_ILjava_lang_String_IarrayII, __args),
						JniHandleOwnership.TransferLocalRef);
				JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor_ILjava_lang_String_IarrayII, __args);
			}
			JNIEnv.DeleteLocalRef (native_p1);
			// Same copy-back and release as the subclass path, done once the direct construction
			// has finished.
			if (p3 != null) {
				JNIEnv.CopyArray (native_p3, p3);
				JNIEnv.DeleteLocalRef (native_p3);
			}
		}

		static IntPtr id_ctor_ILjava_lang_String_IarrayII;
		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='Allavia_ParaInfo']/constructor[@name='Allavia_ParaInfo' and count(parameter)=3 and parameter[1][@type='int'] and parameter[2][@type='java.lang.String'] and (parameter[3][@type='long'] or parameter[3][@type='int'] or parameter[3][@type='short'] or parameter[3][@type='byte'] or parameter[3][@type='char'])]"
		[Register (".ctor", "(ILjava/lang/String;J)V", "")]
		public Allavia_ParaInfo (int p0, string? p1, long p2) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			if (Handle != IntPtr.Zero)
				return;

			// The three-argument form follows the five-argument string constructor, with one long
			// instead of three.
			IntPtr native_p1 = JNIEnv.NewString (p1);
			unsafe {
				JValue* __args = stackalloc JValue [3];
				__args [0] = new JValue (p0);
				__args [1] = new JValue (native_p1);
				__args [2] = new JValue (p2);
				if (GetType () != typeof (Allavia_ParaInfo)) {
					SetHandle (
							global::Android.Runtime.JNIEnv.StartCreateInstance (GetType (), "(ILjava/lang/String;J)V", __args),
							JniHandleOwnership.TransferLocalRef);
					global::Android.Runtime.JNIEnv.FinishCreateInstance (Handle, "(ILjava/lang/String;J)V", __args);
					// Freed here because this path returns before the release at the end of the
					// constructor.
					JNIEnv.DeleteLocalRef (native_p1);
					return;
				}

				if (id_ctor_ILjava_lang_String_J == IntPtr.Zero)
					id_ctor_ILjava_lang_String_J = JNIEnv.GetMethodID (class_ref, "<init>", "(ILjava/lang/String;J)V");
				SetHandle (
						global::Android.Runtime.JNIEnv.StartCreateInstance (class_ref, id_ctor_ILjava_lang_String_J, __args),
						JniHandleOwnership.TransferLocalRef);
				JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor_ILjava_lang_String_J, __args);
			}
			// Releases the string's local reference after the direct construction.
			JNIEnv.DeleteLocalRef (native_p1);
		}

		static IntPtr id_ctor_ILjava_lang_String_J;

		// Metadata.xml XPath class reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='Allavia_ParaInfo.Allavia_ZoomInfo']"
		[global::Android.Runtime.Register ("com/allavia/SDK/aofcameralib/Allavia_ParaInfo$Allavia_ZoomInfo", DoNotGenerateAcw=true)]
		public class Allavia_ZoomInfo : global::Java.Lang.Object
		{
			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='Allavia_ParaInfo.Allavia_ZoomInfo']/field[@name='dig_cur_value']"
			[Register ("dig_cur_value")]
			public int DigCurValue {
				// These field ids resolve against the nested class's own class_ref. The outer
				// class_ref would not find these fields.
				get {
					if (id_dig_cur_value == IntPtr.Zero)
						id_dig_cur_value = JNIEnv.GetFieldID (class_ref, "dig_cur_value", "I");
					return JNIEnv.GetIntField (Handle, id_dig_cur_value);
				}
				set {
					if (id_dig_cur_value == IntPtr.Zero)
						id_dig_cur_value = JNIEnv.GetFieldID (class_ref, "dig_cur_value", "I");
					JNIEnv.SetField (Handle, id_dig_cur_value, value);
				}
			}

			static IntPtr id_dig_cur_value;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='Allavia_ParaInfo.Allavia_ZoomInfo']/field[@name='dig_step']"
			[Register ("dig_step")]
			public int DigStep {
				// dig_step is a plain int field, read and written with the same lazy id lookup as
				// the other ZoomInfo properties.
				get {
					if (id_dig_step == IntPtr.Zero)
						id_dig_step = JNIEnv.GetFieldID (class_ref, "dig_step", "I");
					return JNIEnv.GetIntField (Handle, id_dig_step);
				}
				set {
					if (id_dig_step == IntPtr.Zero)
						id_dig_step = JNIEnv.GetFieldID (class_ref, "dig_step", "I");
					JNIEnv.SetField (Handle, id_dig_step, value);
				}
			}

			static IntPtr id_dig_step;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='Allavia_ParaInfo.Allavia_ZoomInfo']/field[@name='opt_cur_value']"
			[Register ("opt_cur_value")]
			public int OptCurValue {
				get {
					if (id_opt_cur_value == IntPtr.Zero)
						id_opt_cur_value = JNIEnv.GetFieldID (class_ref, "opt_cur_value", "I");
					return JNIEnv.GetIntField (Handle, id_opt_cur_value);
				}
				set {
					if (id_opt_cur_value == IntPtr.Zero)
						id_opt_cur_value = JNIEnv.GetFieldID (class_ref, "opt_cur_value", "I");
					JNIEnv.SetField (Handle, id_opt_cur_value, value);
				}
			}

			static IntPtr id_opt_cur_value;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='Allavia_ParaInfo.Allavia_ZoomInfo']/field[@name='opt_step']"
			[Register ("opt_step")]
			public int OptStep {
				// opt_step is handled exactly like dig_step, but through its own cached id.
				get {
					if (id_opt_step == IntPtr.Zero)
						id_opt_step = JNIEnv.GetFieldID (class_ref, "opt_step", "I");
					return JNIEnv.GetIntField (Handle, id_opt_step);
				}
				set {
					if (id_opt_step == IntPtr.Zero)
						id_opt_step = JNIEnv.GetFieldID (class_ref, "opt_step", "I");
					JNIEnv.SetField (Handle, id_opt_step, value);
				}
			}

			static IntPtr id_opt_step;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='Allavia_ParaInfo.Allavia_ZoomInfo']/field[@name='type']"
			[Register ("type")]
			public int Type {
				// The Java field type is an int, even though the C# property is named Type. The
				// name is only the mapped field name.
				get {
					if (id_type == IntPtr.Zero)
						id_type = JNIEnv.GetFieldID (class_ref, "type", "I");
					return JNIEnv.GetIntField (Handle, id_type);
				}
				set {
					if (id_type == IntPtr.Zero)
						id_type = JNIEnv.GetFieldID (class_ref, "type", "I");
					JNIEnv.SetField (Handle, id_type, value);
				}
			}

			static IntPtr id_type;

			/// <summary>
			/// The nested class has its own static handle, separate from the outer class's
			/// java_class_handle.
			/// </summary>
			internal static IntPtr java_class_handle;
			internal static IntPtr class_ref {
				get {
					// The nested Java class needs its own class handle, so its field ids are
					// resolved against this class and not against Allavia_ParaInfo.
					return JNIEnv.FindClass ("com/allavia/SDK/aofcameralib/Allavia_ParaInfo$Allavia_ZoomInfo", ref java_class_handle);
				}
			}

			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			protected override global::System.Type ThresholdType {
				get { return typeof (Allavia_ZoomInfo); }
			}

			/// <summary>
			/// Wraps an existing Java ZoomInfo object, and the transfer argument decides who owns
			/// javaReference.
			/// </summary>
			protected Allavia_ZoomInfo (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

			// Metadata.xml XPath constructor reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='Allavia_ParaInfo.Allavia_ZoomInfo']/constructor[@name='Allavia_ParaInfo.Allavia_ZoomInfo' and count(parameter)=1 and parameter[1][@type='com.allavia.SDK.aofcameralib.Allavia_ParaInfo']]"
			[Register (".ctor", "(Lcom/allavia/SDK/aofcameralib/Allavia_ParaInfo;)V", "")]
			public Allavia_ZoomInfo (global::Com.Allavia.SDK.Aofcameralib.Allavia_ParaInfo __self) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
			{
				// Skips creation when a Java object is already attached to this instance.
				if (Handle != IntPtr.Zero)
					return;

				unsafe {
					JValue* __args = stackalloc JValue [1];
					// The outer Allavia_ParaInfo is passed as the only argument, matching the
					// constructor signature, which takes one Allavia_ParaInfo.
					__args [0] = new JValue (__self);
					if (GetType () != typeof (Allavia_ZoomInfo)) {
						// For a subclass, the parameter type in the signature is the JNI name of
						// the type that declares the subclass, taken from GetType().DeclaringType.
						SetHandle (
								global::Android.Runtime.JNIEnv.StartCreateInstance (GetType (), "(L" + global::Android.Runtime.JNIEnv.GetJniName (((global::System.Reflection.MemberInfo) this.GetType ()).DeclaringType!) + ";)V", __args),
								JniHandleOwnership.TransferLocalRef);
						global::Android.Runtime.JNIEnv.FinishCreateInstance (Handle, "(L" + global::Android.Runtime.JNIEnv.GetJniName (((global::System.Reflection.MemberInfo) this.GetType ()).DeclaringType!) + ";)V", __args);
						return;
					}

					// The direct path uses the fixed signature naming Allavia_ParaInfo and caches
					// the resolved constructor id.
					if (id_ctor_Lcom_allavia_SDK_aofcameralib_Allavia_ParaInfo_ == IntPtr.Zero)
						id_ctor_Lcom_allavia_SDK_aofcameralib_Allavia_ParaInfo_ = JNIEnv.GetMethodID (class_ref, "<init>", "(Lcom/allavia/SDK/aofcameralib/Allavia_ParaInfo;)V");
					SetHandle (
							global::Android.Runtime.JNIEnv.StartCreateInstance (class_ref, id_ctor_Lcom_allavia_SDK_aofcameralib_Allavia_ParaInfo_, __args),
							JniHandleOwnership.TransferLocalRef);
					JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor_Lcom_allavia_SDK_aofcameralib_Allavia_ParaInfo_, __args);
				}
			}

			/// <summary>
			/// Cached id of the one-argument ZoomInfo constructor, resolved on the first direct
			/// construction.
			/// </summary>
			static IntPtr id_ctor_Lcom_allavia_SDK_aofcameralib_Allavia_ParaInfo_;
		}
	}
}
