using Android.Runtime;

namespace Com.Github.Pelsanex.Libaums.Driver {
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.github.pelsanex.libaums.driver']/interface[@name='BlockDeviceDriver']"
	[Register ("com/github/pelsanex/libaums/driver/BlockDeviceDriver", "", "Com.Github.Pelsanex.Libaums.Driver.IBlockDeviceDriverInvoker")]
	public partial interface IBlockDeviceDriver : global::Android.Runtime.IJavaObject {
		// Metadata.xml XPath method reference: path="/api/package[@name='com.github.pelsanex.libaums.driver']/interface[@name='BlockDeviceDriver']/method[@name='getBlockSize' and count(parameter)=0]"
		int BlockSize {
			// The getter's Register attribute binds it to the Java method getBlockSize with JNI
			// signature ()I, so the value is a Java int; renaming the Java method or changing its
			// return type breaks the lookup at runtime, not at compile time.
			[Register ("getBlockSize", "()I", "GetGetBlockSizeHandler:Com.Github.Pelsanex.Libaums.Driver.IBlockDeviceDriverInvoker, USBStorage")]
			get;
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.github.pelsanex.libaums.driver']/interface[@name='BlockDeviceDriver']/method[@name='init' and count(parameter)=0]"
		[Register ("init", "()V", "GetInitHandler:Com.Github.Pelsanex.Libaums.Driver.IBlockDeviceDriverInvoker, USBStorage")]
		void Init ();

		// Metadata.xml XPath method reference: path="/api/package[@name='com.github.pelsanex.libaums.driver']/interface[@name='BlockDeviceDriver']/method[@name='read' and count(parameter)=2 and parameter[1][@type='long'] and parameter[2][@type='java.nio.ByteBuffer']]"
		[Register ("read", "(JLjava/nio/ByteBuffer;)V", "GetRead_JLjava_nio_ByteBuffer_Handler:Com.Github.Pelsanex.Libaums.Driver.IBlockDeviceDriverInvoker, USBStorage")]
		void Read (long p0, global::Java.Nio.ByteBuffer p1);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.github.pelsanex.libaums.driver']/interface[@name='BlockDeviceDriver']/method[@name='write' and count(parameter)=2 and parameter[1][@type='long'] and parameter[2][@type='java.nio.ByteBuffer']]"
		[Register ("write", "(JLjava/nio/ByteBuffer;)V", "GetWrite_JLjava_nio_ByteBuffer_Handler:Com.Github.Pelsanex.Libaums.Driver.IBlockDeviceDriverInvoker, USBStorage")]
		void Write (long p0, global::Java.Nio.ByteBuffer p1);

	}
}
