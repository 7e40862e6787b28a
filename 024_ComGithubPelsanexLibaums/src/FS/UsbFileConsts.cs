/*
 * Managed UsbFile for the Java type of the same name, carrying the path separator "/". Its
 * internal constructor keeps subclassing within this assembly.
 */
using System;
using Android.Runtime;

namespace Com.Github.Pelsanex.Libaums.FS
{
	// Metadata.xml XPath class reference: path="/api/package[@name='com.github.pelsanex.libaums.fs']/class[@name='UsbFile']"
	[global::Android.Runtime.Register ("com/github/pelsanex/libaums/fs/UsbFile", DoNotGenerateAcw=true)]
	public abstract class UsbFile : global::Java.Lang.Object {
		[Register ("separator")]
		public const string Separator = "/";
		internal UsbFile ()
		{
		}
	}
}
