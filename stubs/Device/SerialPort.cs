// Stand-in for the "Device" library: a serial port opened on its device node (e.g. /dev/ttyS1)
// at a baud rate. The node is opened as a file for reading and writing; where it does not exist or
// cannot be opened, the constructor throws, as the library does.
using System.IO;

namespace Device.Utils.Serial
{
    public class SerialPort : Java.Lang.Object
    {
        readonly FileStream input, output;

        public SerialPort(Java.IO.File device, int baudrate, int flags)
        {
            if (!System.IO.File.Exists(device.AbsolutePath))
                throw new Java.Lang.SecurityException("cannot open " + device.AbsolutePath);
            input = new FileStream(device.AbsolutePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
            output = new FileStream(device.AbsolutePath, FileMode.Open, FileAccess.Write, FileShare.ReadWrite);
            Baudrate = baudrate;
        }

        public int Baudrate { get; }
        public Stream InputStream => input;
        public Stream OutputStream => output;

        public void ClosePort()
        {
            input.Close();
            output.Close();
        }

        public void Close() => ClosePort();
    }
}
