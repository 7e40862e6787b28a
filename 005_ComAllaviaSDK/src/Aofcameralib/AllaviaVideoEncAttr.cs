/*
 * Wraps an existing Java object of this class for C#. Its only constructor is protected and takes
 * a JNI reference and an ownership flag, so nothing here creates new Java instances.
 */
using System;
using Android.Runtime;

namespace Com.Allavia.SDK.Aofcameralib {

	// Metadata.xml XPath class reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaVideoEncAttr']"
	[global::Android.Runtime.Register ("com/allavia/SDK/aofcameralib/AllaviaVideoEncAttr", DoNotGenerateAcw=true)]
	public class AllaviaVideoEncAttr : global::Java.Lang.Object {

		protected AllaviaVideoEncAttr (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

	}
}
