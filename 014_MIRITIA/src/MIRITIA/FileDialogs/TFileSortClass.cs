/*
 * Orders FileInfo objects newest first by LastWriteTime, for sorting APIs that take an
 * IComparer<FileInfo>.
 */
using System.IO;
using System.Collections.Generic;

using Android.OS;
using Android.App;
using Android.Widget;

using MIRITIA.Core;
using MIRITIA.Components.UI;

using Com.Github.Pelsanex.Libaums;
using Com.Github.Pelsanex.Libaums.FS;
using Com.Github.Pelsanex.Libaums.FS.Fat32;
using Com.Github.Pelsanex.Libaums.Partition;

using File = System.IO.File;
using Android.Views;
using Android.Content;
using Android.Graphics;

namespace MIRITIA.FileDialogs
{
	public class TFileSortClass : IComparer<FileInfo>
	{
		/// <summary>
		/// Returns -1 when x was written later than y, so x sorts first, and 0 for equal times.
		/// Being explicit, it is reachable only through the interface.
		/// </summary>
		int IComparer<FileInfo>.Compare(FileInfo x, FileInfo y)
		{
			FileInfo f1 = (FileInfo)x;
			FileInfo f2 = (FileInfo)y;

			if (f1.LastWriteTime < f2.LastWriteTime ) return 1;
			if (f1.LastWriteTime > f2.LastWriteTime ) return -1;
			
			return 0;
		}
	}
}
