/*
 * Keeps the UsbFileConsts name as an obsolete abstract subclass of UsbFile, so Separator can still
 * be reached through it. Its private constructor means no instance or outside subclass of it can
 * be created.
 */
using System;
using Android.Runtime;

namespace Com.Github.Pelsanex.Libaums.FS
{
	// Metadata.xml XPath class reference: path="/api/package[@name='com.github.pelsanex.libaums.fs']/interface[@name='UsbFile']"
	[global::System.Obsolete ("Use the 'UsbFile' type. This type will be removed in a future release.")]
	[global::Android.Runtime.Register ("com/github/pelsanex/libaums/fs/UsbFile", DoNotGenerateAcw=true)]
	public abstract class UsbFileConsts : global::Com.Github.Pelsanex.Libaums.FS.UsbFile {

		private UsbFileConsts ()
		{
		}
	}
}
