using Android.Runtime;

namespace Com.Github.Pelsanex.Libaums.Usb {
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.github.pelsanex.libaums.usb']/interface[@name='UsbCommunication']"
	[Register ("com/github/pelsanex/libaums/usb/UsbCommunication", "", "Com.Github.Pelsanex.Libaums.Usb.IUsbCommunicationInvoker")]
	public partial interface IUsbCommunication : global::Android.Runtime.IJavaObject {

		// Metadata.xml XPath method reference: path="/api/package[@name='com.github.pelsanex.libaums.usb']/interface[@name='UsbCommunication']/method[@name='bulkInTransfer' and count(parameter)=1 and parameter[1][@type='java.nio.ByteBuffer']]"
		[Register ("bulkInTransfer", "(Ljava/nio/ByteBuffer;)I", "GetBulkInTransfer_Ljava_nio_ByteBuffer_Handler:Com.Github.Pelsanex.Libaums.Usb.IUsbCommunicationInvoker, USBStorage")]
		int BulkInTransfer (global::Java.Nio.ByteBuffer p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.github.pelsanex.libaums.usb']/interface[@name='UsbCommunication']/method[@name='bulkOutTransfer' and count(parameter)=1 and parameter[1][@type='java.nio.ByteBuffer']]"
		[Register ("bulkOutTransfer", "(Ljava/nio/ByteBuffer;)I", "GetBulkOutTransfer_Ljava_nio_ByteBuffer_Handler:Com.Github.Pelsanex.Libaums.Usb.IUsbCommunicationInvoker, USBStorage")]
		int BulkOutTransfer (global::Java.Nio.ByteBuffer p0);

	}
}
