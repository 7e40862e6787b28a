// The event-argument classes of TelrivoButtonListener's callbacks that the part did not ship, in the
// generated form of GotRevisionEventArgs (Callbacks.cs): each carries the callback's arguments unchanged.
using System;

namespace IO.Telrivo.Poiclib {
	/// <summary>Carries the button and the other arguments of onBootCounterUpdated, in their order.</summary>
	public class BootCounterUpdatedEventArgs : System.EventArgs {
		public BootCounterUpdatedEventArgs (global::IO.Telrivo.Poiclib.TelrivoButton p0, int p1, int p2)
		{
			this.p0 = p0;
			this.p1 = p1;
			this.p2 = p2;
		}

		global::IO.Telrivo.Poiclib.TelrivoButton p0;
		public global::IO.Telrivo.Poiclib.TelrivoButton P0 {
			get { return p0; }
		}

		int p1;
		public int P1 {
			get { return p1; }
		}

		int p2;
		public int P2 {
			get { return p2; }
		}
	}

	/// <summary>Carries the button and the other arguments of onButtonClickOrHold, in their order.</summary>
	public class ButtonClickOrHoldEventArgs : System.EventArgs {
		public ButtonClickOrHoldEventArgs (global::IO.Telrivo.Poiclib.TelrivoButton p0, bool p1, int p2, bool p3, bool p4)
		{
			this.p0 = p0;
			this.p1 = p1;
			this.p2 = p2;
			this.p3 = p3;
			this.p4 = p4;
		}

		global::IO.Telrivo.Poiclib.TelrivoButton p0;
		public global::IO.Telrivo.Poiclib.TelrivoButton P0 {
			get { return p0; }
		}

		bool p1;
		public bool P1 {
			get { return p1; }
		}

		int p2;
		public int P2 {
			get { return p2; }
		}

		bool p3;
		public bool P3 {
			get { return p3; }
		}

		bool p4;
		public bool P4 {
			get { return p4; }
		}
	}

	/// <summary>Carries the button and the other arguments of onButtonSingleOrDoubleClick, in their order.</summary>
	public class ButtonSingleOrDoubleClickEventArgs : System.EventArgs {
		public ButtonSingleOrDoubleClickEventArgs (global::IO.Telrivo.Poiclib.TelrivoButton p0, bool p1, int p2, bool p3, bool p4)
		{
			this.p0 = p0;
			this.p1 = p1;
			this.p2 = p2;
			this.p3 = p3;
			this.p4 = p4;
		}

		global::IO.Telrivo.Poiclib.TelrivoButton p0;
		public global::IO.Telrivo.Poiclib.TelrivoButton P0 {
			get { return p0; }
		}

		bool p1;
		public bool P1 {
			get { return p1; }
		}

		int p2;
		public int P2 {
			get { return p2; }
		}

		bool p3;
		public bool P3 {
			get { return p3; }
		}

		bool p4;
		public bool P4 {
			get { return p4; }
		}
	}

	/// <summary>Carries the button and the other arguments of onButtonSingleOrDoubleClickOrHold, in their order.</summary>
	public class ButtonSingleOrDoubleClickOrHoldEventArgs : System.EventArgs {
		public ButtonSingleOrDoubleClickOrHoldEventArgs (global::IO.Telrivo.Poiclib.TelrivoButton p0, bool p1, int p2, bool p3, bool p4, bool p5)
		{
			this.p0 = p0;
			this.p1 = p1;
			this.p2 = p2;
			this.p3 = p3;
			this.p4 = p4;
			this.p5 = p5;
		}

		global::IO.Telrivo.Poiclib.TelrivoButton p0;
		public global::IO.Telrivo.Poiclib.TelrivoButton P0 {
			get { return p0; }
		}

		bool p1;
		public bool P1 {
			get { return p1; }
		}

		int p2;
		public int P2 {
			get { return p2; }
		}

		bool p3;
		public bool P3 {
			get { return p3; }
		}

		bool p4;
		public bool P4 {
			get { return p4; }
		}

		bool p5;
		public bool P5 {
			get { return p5; }
		}
	}

	/// <summary>Carries the button and the other arguments of onButtonUpOrDown, in their order.</summary>
	public class ButtonUpOrDownEventArgs : System.EventArgs {
		public ButtonUpOrDownEventArgs (global::IO.Telrivo.Poiclib.TelrivoButton p0, bool p1, int p2, bool p3, bool p4)
		{
			this.p0 = p0;
			this.p1 = p1;
			this.p2 = p2;
			this.p3 = p3;
			this.p4 = p4;
		}

		global::IO.Telrivo.Poiclib.TelrivoButton p0;
		public global::IO.Telrivo.Poiclib.TelrivoButton P0 {
			get { return p0; }
		}

		bool p1;
		public bool P1 {
			get { return p1; }
		}

		int p2;
		public int P2 {
			get { return p2; }
		}

		bool p3;
		public bool P3 {
			get { return p3; }
		}

		bool p4;
		public bool P4 {
			get { return p4; }
		}
	}

	/// <summary>Carries the button and the other arguments of onConnect, in their order.</summary>
	public class ConnectEventArgs : System.EventArgs {
		public ConnectEventArgs (global::IO.Telrivo.Poiclib.TelrivoButton p0)
		{
			this.p0 = p0;
		}

		global::IO.Telrivo.Poiclib.TelrivoButton p0;
		public global::IO.Telrivo.Poiclib.TelrivoButton P0 {
			get { return p0; }
		}
	}

	/// <summary>Carries the button and the other arguments of onConnectionFailed, in their order.</summary>
	public class ConnectionFailedEventArgs : System.EventArgs {
		public ConnectionFailedEventArgs (global::IO.Telrivo.Poiclib.TelrivoButton p0, int p1)
		{
			this.p0 = p0;
			this.p1 = p1;
		}

		global::IO.Telrivo.Poiclib.TelrivoButton p0;
		public global::IO.Telrivo.Poiclib.TelrivoButton P0 {
			get { return p0; }
		}

		int p1;
		public int P1 {
			get { return p1; }
		}
	}

	/// <summary>Carries the button and the other arguments of onDisconnect, in their order.</summary>
	public class DisconnectEventArgs : System.EventArgs {
		public DisconnectEventArgs (global::IO.Telrivo.Poiclib.TelrivoButton p0, int p1, bool p2)
		{
			this.p0 = p0;
			this.p1 = p1;
			this.p2 = p2;
		}

		global::IO.Telrivo.Poiclib.TelrivoButton p0;
		public global::IO.Telrivo.Poiclib.TelrivoButton P0 {
			get { return p0; }
		}

		int p1;
		public int P1 {
			get { return p1; }
		}

		bool p2;
		public bool P2 {
			get { return p2; }
		}
	}
}
