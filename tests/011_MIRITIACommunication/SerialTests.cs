/*
 * Checks that Serial.SendCommand keeps a reply that arrives while the command is still being
 * written. QuickDevice overrides the port members so that nothing is opened. Its WriteData calls
 * ProcessDataReceived synchronously, so the reply is processed before SendCommand's write returns.
 */
using System.Text;
using MIRITIA.Communication;
using Xunit;

namespace Surveying.Tests.Communication
{
    public class SerialTests
    {
        /// <summary>A device that answers each command before the write returns.</summary>
        class QuickDevice : Serial
        {
            /// <summary>
            /// Connected is set in the constructor; Open does nothing and IsOpen is always true.
            /// </summary>
            public QuickDevice() : base(Android.App.Application.Context) { Connected = true; }
            public override bool Open(CommSettings comm) => true;
            public override void Close() { }
            public override PortType Port => PortType.File;
            public override bool IsOpen => true;
            public override void WriteData(byte[] sendData, bool bWaitResponse)
            {
                byte[] reply = Encoding.ASCII.GetBytes("OK\r");
                // The reply is delivered on the caller's thread, inside WriteData itself.
                ProcessDataReceived(reply, reply.Length);
            }
        }

        [Fact]
        public void AnAnswerThatComesBeforeTheWriteReturnsIsKept()
        {
            var port = new QuickDevice();

            Assert.True(port.SendCommand("GET\r", out string answer));
            // The answer keeps its trailing carriage return.
            Assert.Equal("OK\r", answer);
        }
    }
}
