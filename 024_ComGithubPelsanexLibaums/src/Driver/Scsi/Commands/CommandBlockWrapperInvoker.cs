/*
 * Concrete wrapper for Java objects of the abstract command block wrapper type. Returning its own
 * type as ThresholdType makes inherited calls on an Invoker instance use normal Java dispatch.
 */
using System;
using Android.Runtime;

namespace Com.Github.Pelsanex.Libaums.Driver.Scsi.Commands {

	[Register ("com/github/pelsanex/libaums/driver/scsi/commands/CommandBlockWrapper", DoNotGenerateAcw = true)]
	internal class CommandBlockWrapperInvoker : CommandBlockWrapper {

		public CommandBlockWrapperInvoker (IntPtr handle, JniHandleOwnership transfer) : base (handle, transfer) {}

		protected override Type ThresholdType {
			get { return typeof (CommandBlockWrapperInvoker); }
		}
	}
}
