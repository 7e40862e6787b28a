using System;
using System.Collections.Generic;
using Android.Runtime;
using Java.IO;
using Java.Nio;

namespace Com.Github.Pelsanex.Libaums.FS {
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.github.pelsanex.libaums.fs']/interface[@name='UsbFile']"
	[Register ("com/github/pelsanex/libaums/fs/UsbFile", "", "Com.Github.Pelsanex.Libaums.FS.IUsbFileInvoker")]
	public partial interface IUsbFile : global::Java.IO.ICloseable {
		// Metadata.xml XPath method reference: path="/api/package[@name='com.github.pelsanex.libaums.fs']/interface[@name='UsbFile']/method[@name='isDirectory' and count(parameter)=0]"
		bool IsDirectory {
			// Bound to isDirectory with signature ()Z, a Java boolean mapped to C# bool; the Java
			// name keeps its "is" prefix rather than "get", so the handler is
			// GetIsDirectoryHandler.
			[Register ("isDirectory", "()Z", "GetIsDirectoryHandler:Com.Github.Pelsanex.Libaums.FS.IUsbFileInvoker, USBStorage")]
			get;
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.github.pelsanex.libaums.fs']/interface[@name='UsbFile']/method[@name='isRoot' and count(parameter)=0]"
		bool IsRoot {
			// Also an "is"-prefixed Java accessor, so its handler name GetIsRootHandler carries no
			// extra "Get" as the "get"-prefixed accessors do.
			[Register ("isRoot", "()Z", "GetIsRootHandler:Com.Github.Pelsanex.Libaums.FS.IUsbFileInvoker, USBStorage")]
			get;
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.github.pelsanex.libaums.fs']/interface[@name='UsbFile']/method[@name='getLength' and count(parameter)=0]"
		long Length {
			// Signature ()J makes the file length a 64-bit long, so offsets past 2 GiB remain
			// representable.
			[Register ("getLength", "()J", "GetGetLengthHandler:Com.Github.Pelsanex.Libaums.FS.IUsbFileInvoker, USBStorage")]
			get;
			// The setter binds to setLength with signature (J)V, so one C# property covers both
			// the getLength and setLength Java methods; their handler names must stay paired with
			// this property.
			[Register ("setLength", "(J)V", "GetSetLength_JHandler:Com.Github.Pelsanex.Libaums.FS.IUsbFileInvoker, USBStorage")]
			set;
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.github.pelsanex.libaums.fs']/interface[@name='UsbFile']/method[@name='getName' and count(parameter)=0]"
		string Name {
			// Name maps to a Java String through getName with signature ()Ljava/lang/String;.
			[Register ("getName", "()Ljava/lang/String;", "GetGetNameHandler:Com.Github.Pelsanex.Libaums.FS.IUsbFileInvoker, USBStorage")]
			get;
			// The setter binds to setName with signature (Ljava/lang/String;)V; getter and setter
			// are two distinct Java methods joined into one C# property by these two attributes.
			[Register ("setName", "(Ljava/lang/String;)V", "GetSetName_Ljava_lang_String_Handler:Com.Github.Pelsanex.Libaums.FS.IUsbFileInvoker, USBStorage")]
			set;
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.github.pelsanex.libaums.fs']/interface[@name='UsbFile']/method[@name='getParent' and count(parameter)=0]"
		global::Com.Github.Pelsanex.Libaums.FS.IUsbFile Parent {
			// The parent is returned as another IUsbFile, with the same members as any other
			// entry.
			[Register ("getParent", "()Lcom/github/pelsanex/libaums/fs/UsbFile;", "GetGetParentHandler:Com.Github.Pelsanex.Libaums.FS.IUsbFileInvoker, USBStorage")]
			get;
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.github.pelsanex.libaums.fs']/interface[@name='UsbFile']/method[@name='close' and count(parameter)=0]"
		[Register ("close", "()V", "GetCloseHandler:Com.Github.Pelsanex.Libaums.FS.IUsbFileInvoker, USBStorage")]
		void Close ();

		// Metadata.xml XPath method reference: path="/api/package[@name='com.github.pelsanex.libaums.fs']/interface[@name='UsbFile']/method[@name='createDirectory' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("createDirectory", "(Ljava/lang/String;)Lcom/github/pelsanex/libaums/fs/UsbFile;", "GetCreateDirectory_Ljava_lang_String_Handler:Com.Github.Pelsanex.Libaums.FS.IUsbFileInvoker, USBStorage")]
		global::Com.Github.Pelsanex.Libaums.FS.IUsbFile CreateDirectory (string p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.github.pelsanex.libaums.fs']/interface[@name='UsbFile']/method[@name='createFile' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("createFile", "(Ljava/lang/String;)Lcom/github/pelsanex/libaums/fs/UsbFile;", "GetCreateFile_Ljava_lang_String_Handler:Com.Github.Pelsanex.Libaums.FS.IUsbFileInvoker, USBStorage")]
		global::Com.Github.Pelsanex.Libaums.FS.IUsbFile CreateFile (string p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.github.pelsanex.libaums.fs']/interface[@name='UsbFile']/method[@name='createdAt' and count(parameter)=0]"
		[Register ("createdAt", "()J", "GetCreatedAtHandler:Com.Github.Pelsanex.Libaums.FS.IUsbFileInvoker, USBStorage")]
		long CreatedAt ();

		// Metadata.xml XPath method reference: path="/api/package[@name='com.github.pelsanex.libaums.fs']/interface[@name='UsbFile']/method[@name='delete' and count(parameter)=0]"
		[Register ("delete", "()V", "GetDeleteHandler:Com.Github.Pelsanex.Libaums.FS.IUsbFileInvoker, USBStorage")]
		void Delete ();

		// Metadata.xml XPath method reference: path="/api/package[@name='com.github.pelsanex.libaums.fs']/interface[@name='UsbFile']/method[@name='flush' and count(parameter)=0]"
		[Register ("flush", "()V", "GetFlushHandler:Com.Github.Pelsanex.Libaums.FS.IUsbFileInvoker, USBStorage")]
		void Flush ();

		// Metadata.xml XPath method reference: path="/api/package[@name='com.github.pelsanex.libaums.fs']/interface[@name='UsbFile']/method[@name='lastAccessed' and count(parameter)=0]"
		[Register ("lastAccessed", "()J", "GetLastAccessedHandler:Com.Github.Pelsanex.Libaums.FS.IUsbFileInvoker, USBStorage")]
		long LastAccessed ();

		// Metadata.xml XPath method reference: path="/api/package[@name='com.github.pelsanex.libaums.fs']/interface[@name='UsbFile']/method[@name='lastModified' and count(parameter)=0]"
		[Register ("lastModified", "()J", "GetLastModifiedHandler:Com.Github.Pelsanex.Libaums.FS.IUsbFileInvoker, USBStorage")]
		long LastModified ();

		// Metadata.xml XPath method reference: path="/api/package[@name='com.github.pelsanex.libaums.fs']/interface[@name='UsbFile']/method[@name='list' and count(parameter)=0]"
		[Register ("list", "()[Ljava/lang/String;", "GetListHandler:Com.Github.Pelsanex.Libaums.FS.IUsbFileInvoker, USBStorage")]
		string [] List ();

		// Metadata.xml XPath method reference: path="/api/package[@name='com.github.pelsanex.libaums.fs']/interface[@name='UsbFile']/method[@name='listFiles' and count(parameter)=0]"
		[Register ("listFiles", "()[Lcom/github/pelsanex/libaums/fs/UsbFile;", "GetListFilesHandler:Com.Github.Pelsanex.Libaums.FS.IUsbFileInvoker, USBStorage")]
		global::Com.Github.Pelsanex.Libaums.FS.IUsbFile [] ListFiles ();

		// Metadata.xml XPath method reference: path="/api/package[@name='com.github.pelsanex.libaums.fs']/interface[@name='UsbFile']/method[@name='moveTo' and count(parameter)=1 and parameter[1][@type='com.github.pelsanex.libaums.fs.UsbFile']]"
		[Register ("moveTo", "(Lcom/github/pelsanex/libaums/fs/UsbFile;)V", "GetMoveTo_Lcom_github_pelsanex_libaums_fs_UsbFile_Handler:Com.Github.Pelsanex.Libaums.FS.IUsbFileInvoker, USBStorage")]
		void MoveTo (global::Com.Github.Pelsanex.Libaums.FS.IUsbFile p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.github.pelsanex.libaums.fs']/interface[@name='UsbFile']/method[@name='read' and count(parameter)=2 and parameter[1][@type='long'] and parameter[2][@type='java.nio.ByteBuffer']]"
		[Register ("read", "(JLjava/nio/ByteBuffer;)V", "GetRead_JLjava_nio_ByteBuffer_Handler:Com.Github.Pelsanex.Libaums.FS.IUsbFileInvoker, USBStorage")]
		void Read (long p0, global::Java.Nio.ByteBuffer p1);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.github.pelsanex.libaums.fs']/interface[@name='UsbFile']/method[@name='search' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("search", "(Ljava/lang/String;)Lcom/github/pelsanex/libaums/fs/UsbFile;", "GetSearch_Ljava_lang_String_Handler:Com.Github.Pelsanex.Libaums.FS.IUsbFileInvoker, USBStorage")]
		global::Com.Github.Pelsanex.Libaums.FS.IUsbFile Search (string p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.github.pelsanex.libaums.fs']/interface[@name='UsbFile']/method[@name='write' and count(parameter)=2 and parameter[1][@type='long'] and parameter[2][@type='java.nio.ByteBuffer']]"
		[Register ("write", "(JLjava/nio/ByteBuffer;)V", "GetWrite_JLjava_nio_ByteBuffer_Handler:Com.Github.Pelsanex.Libaums.FS.IUsbFileInvoker, USBStorage")]
		void Write (long p0, global::Java.Nio.ByteBuffer p1);

	}
}
