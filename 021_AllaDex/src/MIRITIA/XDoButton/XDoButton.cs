/*
 * Keeps a static registry of Telrivo touch buttons and turns their presses into application
 * events. Each button is wrapped in an XDoButton that holds a user name, a Bluetooth address and
 * four sets of action codes. Init does nothing below KitKat; otherwise it sets up the Telrivo
 * manager, loads saved buttons from MyInstruments.xml in the settings folder, adds scan handlers
 * that add and connect discovered buttons, and connects the active saved ones. One shared listener
 * passes click, double click and hold callbacks to DoAction, which raises OnClick, OnDoubleClick
 * or OnHoldClick, and SaveXDoButtons writes the list back to the same file.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.OS;
using Android.App;
using IO.Telrivo.Poiclib;
using System.Xml;
using System.IO;
using Android.Runtime;


namespace MIRITIA.XDoButton
{
//-------------------------------------------------------------------------------
//		XDoButtonManager
//-------------------------------------------------------------------------------
public class XDoButtonManager
    {
#region "private members"

        /// <summary>
        /// Passed with APP_KEY and the application context to TelrivoManager.Init on the first Init
        /// call.
        /// </summary>
        private const string APP_ID = "<TELRIVO_APP_ID>";
        private const string APP_KEY = "<TELRIVO_APP_SECRET>";
		/// <summary>
		/// Folder holding MyInstruments.xml; set by Init and read by both LoadXDoButtons and
		/// SaveXDoButtons, so those see no file until Init has run.
		/// </summary>
		private static string m_settingsPath;
        /// <summary>
        /// The single listener instance created in Init and attached to every active button by
        /// RegisterButtonsEvents, so all presses reach DoAction through it.
        /// </summary>
        private static TelrivoButtonEventListener m_Listener;
        /// <summary>
        /// Shared list of known buttons; entries come from the settings file and from
        /// DoConnectButton, and nothing here removes them.
        /// </summary>
        private static List<XDoButton> m_lstButtons = new List<XDoButton>();
        /// <summary>
        /// Raised from the Discover handler only for a button that was not among the manager's
        /// known buttons and was newly added to Buttons.
        /// </summary>
        public static event EventHandler_AddButton OnAddButton;

#endregion
//---------------------------------------------------------

#region "public properties"

    // module properties
    public static TelrivoManager TelrivoManager { get; private set; }

    // public events
    public static event EventHandler_XDoAction OnClick;              // raised to launch App Action for each click
    public static event EventHandler_XDoAction OnDoubleClick;        // raised to launch App Action for each double click
    public static event EventHandler_XDoAction OnHoldClick;          // raised to launch App Action for each hold
   
    /// <summary>
    /// Gates Init, RegisterButtonsEvents and UnregisterButtonsEvents, which return at once on older
    /// devices.
    /// </summary>
    public static bool Available 
    {
        get
        {
            return Build.VERSION.SdkInt >= BuildVersionCodes.Kitkat;
        } 
    } // 19 API VERSION

    /// <summary>
    /// Returns the live list itself, so callers that add or remove entries change what the manager
    /// connects, saves and matches.
    /// </summary>
    public static List<XDoButton> Buttons { get { return m_lstButtons; } }

#endregion

#region "public methods"

        /// <summary>
        /// Setup runs only while TelrivoManager is still null, so repeated calls keep the first
        /// settings path's loaded buttons and add no second set of scan handlers.
        /// </summary>
        public static void Init(string settingsPath)
            {
            if (!Available)
                return;

            m_settingsPath = settingsPath;

    	    if (TelrivoManager == null)
		        {		
                // The manager must exist before LoadXDoButtons, because loading resolves each
                // saved address through it.
                TelrivoManager.Init(global::Android.App.Application.Context, APP_ID, APP_KEY);
                TelrivoManager = TelrivoManager.Manager;
				m_Listener = new TelrivoButtonEventListener();

				// load xdo buttons from settings file
                LoadXDoButtons();	

                // Declared outside the lambdas, so the Discover handler and the startup connect
                // loop below write to the same captured variable.
                bool bAdd = false;

                    TelrivoManager.Discover += (s, e) =>
                        {
                            // Only discoveries whose P2 flag is false are handled; the scan stops
                            // on the first one so its button can be connected.
                            if (!e.P2) // button IsReady is false			
                            {
                            TelrivoManager.StopScan();

                            bool b_new = false;
                            // P0 is compared with BdAddr, so it serves as the address; a button
                            // the manager already knows is reused, otherwise one is fetched by
                            // address and marked new.
                            TelrivoButton button = TelrivoManager.KnownButtons.Where(b => b.BdAddr == e.P0).FirstOrDefault();                                   
                            if (button == null)
                                {
                                button = TelrivoManager.GetButtonByBdAddr(e.P0);
                                b_new = true;
                                }

                            // connect the button OnAddButton() will then create a new XDoButton and save it in the XDo file
                                DoConnectButton(button, out bAdd);
                                // Both conditions are needed: bAdd says the address was not yet in
                                // Buttons, b_new says the manager did not already know it.
                                if (bAdd)
                                    if (b_new && OnAddButton != null) OnAddButton(button);
                            }
                        };

                    // A failed scan start is simply retried.
                    TelrivoManager.StartScanFailed += (s, e) =>
                        {
                        TelrivoManager.StartScan();
                        };

                    // After a failed address range sync the scan is restarted by stopping it and
                    // starting it again.
                    TelrivoManager.BdAddrRangeSyncFailed += (s, e) =>
                        {
                        TelrivoManager.StopScan();
                        TelrivoManager.StartScan();
                        };



                // even buttons not connected at startup, try lauch an event handling to te position searching controls 
                foreach (XDoButton tag in Buttons)
                    {
                    // Saved buttons are already in Buttons, so this call adds nothing and only
                    // connects those whose state is StateDisconnected.
                    if (tag.Active)
                        DoConnectButton(tag.Button, out bAdd); // try connect and initialize callbacks to event handlers
                    }
                }
            }

    // dispose resources releasing some attached resources (all buttons connected)
    public static void Dispose()
        {
        // Listeners are cleared on every button before DisconnectAll; Buttons and TelrivoManager
        // are left set, so a later Init skips setup.
        if (TelrivoManager != null)
            {
            foreach (XDoButton tag in Buttons)
                {
                if (tag.Button != null)
                    {
                    DisconnectButton(tag.Button);
                    }
                }

            TelrivoManager.DisconnectAll();
            }
        }

        // for button management we need both a HEX address (tag.aDDRESS) 
        // or a TELRIVO item (tag.Button)
        // full management - each tag has properties and associated devices user assigned nicknames
        public static void ConnectButton(TelrivoButton button)
		{		
            // Null is ignored; the bAdd result is discarded, so connecting here never raises
            // OnAddButton.
            if (button != null)
			    {
                bool b = false;
                DoConnectButton(button, out b);
			    }
		}

        // remove one of connected buttons - called from Scan dialog
        public static void DisconnectButton(TelrivoButton button)
        {		
            if (button != null)
                {
                // Detaching the listener only stops events from reaching DoAction; the entry stays
                // in Buttons.
                button.SetEventListener(null);
                }
        }

        /// <summary>
        /// Adds the button to Buttons when no entry shares its BdAddr, reporting that through bAdd,
        /// then connects it if disconnected; for example a second call with the same address leaves
        /// the list size unchanged and bAdd false.
        /// </summary>
        private static void DoConnectButton(TelrivoButton button, out bool bAdd)
        {
            bAdd = false;

            // Duplicates are judged by address, not by object, so a new instance for an already
            // listed address is not added.
            if (Buttons.Where(b => b.Button.BdAddr == button.BdAddr).Count() == 0) // new button - could be stored
                {
                Buttons.Add(new XDoButton(button)); // add a new connected button
                bAdd = true;
                }

            // Already connected or connecting buttons are left alone, so repeated calls do not
            // start a second connect.
            if (button.ConnectionState == TelrivoButton.StateDisconnected) 
                button.Connect();
        }

        // forget xdo button
        public static void ForgetButton(TelrivoButton button)
            {
            // The listener is detached before the manager forgets the button; the XDoButton entry
            // in Buttons is not removed.
            if (button != null)
                {
                button.SetEventListener(null);
                TelrivoManager.ForgetButton(button);
                }
            }

   
    // methods for connecting/disconnecting to Telrivo touch buttons. Called from DoConnectButton
    // or during activity def Resume/OnPause events assuring only one scan page is selectrf
        public static void RegisterButtonsEvents()
        {
        // Only active entries with a device get the shared listener, so inactive ones raise no
        // events until this runs after they are activated.
        if (!Available)
            return;

        foreach (XDoButton tag in Buttons)
            {
            if (tag.Active)
                { 
                if (tag.Button != null)
                    tag.Button.SetEventListener(m_Listener);
                }
            }
        }

        public static void UnregisterButtonsEvents()
        {
        if (!Available)
            return;

        foreach (XDoButton tag in Buttons)
            {
                { // even for not active we should unregister event listeners
                // Unlike registration, inactive entries are cleared too, so no listener is left
                // attached whatever the Active flags are.
                if (tag.Button != null)
                    tag.Button.SetEventListener(null);
                }
            }
        }

        /// <summary>
        /// Compares upper-cased names, so "Left" and "LEFT" count as the same name.
        /// </summary>
        public static bool ButtonExists(string name)
            {
            bool b = false;
            foreach (XDoButton tag in Buttons)
                {
                if (tag.Name.ToUpper() == name.ToUpper()) 
                    { b = true; break; }
                }

            return b;
            }

        // the event listener calls XDoButtonManager.DoAction which scans buttons tag, find
        // the tag related to the event button and raises the right App event
        internal static void DoAction(TelrivoButton telrivoButton, bool click, bool doubleClick, bool hold)
        {
        // A press from a device not present in Buttons, or from an inactive entry, raises nothing.
        XDoButton tag = GetXDoButton(telrivoButton);

        if (tag != null && tag.Active)
            {       
            // The three flags are checked separately, so one callback with several flags set
            // raises each matching event in the order click, double click, hold.
            if (click) 
                {
                if (OnClick != null)
                    OnClick(tag); // raised click event for related tag and intercepted from App
                }

            if (doubleClick)
                {
                if (OnDoubleClick != null)
                    OnDoubleClick(tag);
                }

            if (hold)
                {
                if (OnHoldClick != null)
                    OnHoldClick(tag);
                }
            }
        }

        // retrieve TELRIVO DEVICE and return an XDoButton class
        private static XDoButton GetXDoButton(TelrivoButton button)
            {
            XDoButton tag = null;
            foreach (XDoButton b in Buttons)
                {
                // The match is by object reference, so it depends on the same TelrivoButton instance
                // being kept in Buttons and passed back by the listener.
                if (b.Button == button)
                    {
                    tag = b;
                    break;
                    }
                }

            return tag;
            }

        // read xml settings file
        public static void LoadXDoButtons()
        {
        // Reads only an existing file; with no file, or on any exception during parsing, Buttons
        // keeps whatever was added up to that point.
        string path = m_settingsPath;

        string file = Path.Combine(path, "MyInstruments.xml");

        if (File.Exists(file))
            {
            XmlDocument xmlDoc = new XmlDocument();

            try
                {
                xmlDoc.Load(file);

                XmlNodeList nl = xmlDoc.GetElementsByTagName("XDO_BUTTON");

                if (nl != null)
                    {
                    XDoButton button;

                    for (int i = 0; i < nl.Count; i++)
                        {
                         XmlNode node = nl.Item(i);

                        // A fresh XDoButton starts Active with empty name and address, and Active
                        // is not read from the file, so every loaded entry is active.
                        button = new XDoButton();

                    // find NAME and ADDRESS attrubutes
                    XmlNode attr = node.Attributes.GetNamedItem("Name");
                    if (attr != null) button.Name = attr.Value;

                    attr = node.Attributes.GetNamedItem("Address");
                    if (attr != null)
                        button.Address = attr.Value;

                            // The address is resolved to a device through the manager, which is
                            // why Init must have run first.
                            TelrivoButton telrivoButton = TelrivoManager.GetButtonByBdAddr(button.Address);

                            button.Button = telrivoButton;

                            // if button already exists 
                            if (button.Address.Length > 0 && button.Button != null)
                                {
                                // An empty saved name falls back to the device's own name.
                                if (button.Name.Length == 0)
                                    button.Name = button.Button.Name;

                                Buttons.Add(button);
                                }

                    // process subnodes
                            for (int j = 0; j < node.ChildNodes.Count; j++) // subnodes of different actions
                                {
                                // Child elements are matched by exact name; any other child is
                                // ignored and its action set keeps the default zeros.
                                if (node.ChildNodes[j].Name == "GPS_SURVEY_SETTINGS")
                                    LoadActions(node.ChildNodes[j], ref button.GPS_SurveyActions);
                                else if (node.ChildNodes[j].Name == "GPS_STAKEOUT_SETTINGS")
                                    LoadActions(node.ChildNodes[j], ref button.GPS_StakeoutActions);
                                else if (node.ChildNodes[j].Name == "TPS_SURVEY_SETTINGS")
                                    LoadActions(node.ChildNodes[j], ref button.TPS_SurveyActions);
                                else if (node.ChildNodes[j].Name == "TPS_STAKEOUT_SETTINGS")
                                    LoadActions(node.ChildNodes[j], ref button.TPS_StakeoutActions);
                                }

                        } // for nl
                    } // if nl
                }
            catch (Exception) { }
            } // file exists
        }

        // load xdoactions members
        private static void LoadActions(XmlNode node, ref XDoActions actions)
            {
            // Each of the three attributes is required; a missing one throws, which the caller's
            // catch turns into an end of loading for the remaining buttons.
            XmlNode attr = node.Attributes.GetNamedItem("CLICK");
            // Convert.ToInt32 parses the text, so "3" gives 3 and non-numeric text throws, with
            // the same effect.
            actions.Click = Convert.ToInt32(attr.Value);

            attr = node.Attributes.GetNamedItem("DOUBLE_CLICK");
            actions.DoubleClick = Convert.ToInt32(attr.Value);

            attr = node.Attributes.GetNamedItem("HOLD");
            actions.Hold = Convert.ToInt32(attr.Value);
        }

        /// <summary>
        /// Rewrites the list only into an existing file; if it is absent nothing is written, and
        /// any exception leaves the file as it was.
        /// </summary>
        public static void SaveXDoButtons()
        {
        string path = m_settingsPath;

        string file = Path.Combine(path, "MyInstruments.xml");

        if (File.Exists(file))
            {
            XmlDocument xmlDoc = new XmlDocument();

            try
                {
                xmlDoc.Load(file);

                // The document is loaded first so other content of the settings file survives;
                // only XDO_BUTTONS contents are rebuilt.
                XmlNodeList nl = xmlDoc.GetElementsByTagName("XDO_BUTTONS");

                if (nl != null)
                    {
                    XmlNode root;

                    // clean old nodes here !!!
                    for (int i = 0; i < nl.Count; i++)
                        {
                        root = nl.Item(i);
 
                        // RemoveAll drops all children and attributes of every XDO_BUTTONS
                        // element, so old entries do not pile up with the new ones.
                        root.RemoveAll();
                        }

                    // New entries all go into the first XDO_BUTTONS element; any others remain as
                    // empty elements.
                    root = nl.Item(0);
                    if (root == null)
                        {
                        root = xmlDoc.CreateElement("XDO_BUTTONS");
                        // ChildNodes[1] is the second top-level node of the document, which is the
                        // root element when the file opens with an XML declaration.
                        xmlDoc.ChildNodes[1].AppendChild(root);
                        }

                    XDoButton button;

                    XmlElement child; // child
                    XmlAttribute att;

                    // save one node for button
                    for (int i = 0; i < Buttons.Count; i++)
                        {                                           
                        button = Buttons[i];
                        child = xmlDoc.CreateElement("XDO_BUTTON");

                    // name
                    att = xmlDoc.CreateAttribute("Name");
                    
                        // Writes the user nickname when set, otherwise the device name; loading
                        // applies the same fallback, so an unnamed button comes back under the
                        // device name.
                        if (button.Name.Length > 0) // nick name given by user
                            att.Value = button.Name;
                        else
                            att.Value = button.Button.Name;

                    child.Attributes.Append(att);

                    // address
                    att = xmlDoc.CreateAttribute("Address");
                    // Saved as given; this is the value LoadXDoButtons resolves back to a device
                    // on the next start.
                    att.Value = button.Address;

                    child.Attributes.Append(att);

                    // subnodes
                    SaveActions(xmlDoc, child, "GPS_SURVEY_SETTINGS", button.GPS_SurveyActions);
                    SaveActions(xmlDoc, child, "GPS_STAKEOUT_SETTINGS", button.GPS_StakeoutActions);
                    SaveActions(xmlDoc, child, "TPS_SURVEY_SETTINGS", button.TPS_SurveyActions);
                    SaveActions(xmlDoc, child, "TPS_STAKEOUT_SETTINGS", button.TPS_StakeoutActions);

                    root.AppendChild(child);
                    }
                    } // nl

                // Active is not among the saved attributes, so deactivation does not survive a
                // reload.
                xmlDoc.Save(file);
                }
            catch (Exception) { }
            }
        }

        // save xdoactions members
        private static void SaveActions(XmlDocument doc, XmlElement parent, string section, XDoActions actions)
            {
            // Writes one section element holding CLICK, DOUBLE_CLICK and HOLD as decimal text, the
            // exact names LoadActions reads back.
            XmlElement child = doc.CreateElement(section);

            XmlAttribute att = doc.CreateAttribute("CLICK");
            att.Value = actions.Click.ToString();
            child.Attributes.Append(att);

            att = doc.CreateAttribute("DOUBLE_CLICK");
            att.Value = actions.DoubleClick.ToString();
            child.Attributes.Append(att);

            att = doc.CreateAttribute("HOLD");
            att.Value = actions.Hold.ToString();
            child.Attributes.Append(att);

            parent.AppendChild(child);
            }

#endregion

    }


#region "support classes"
    /// <summary>
    /// Handler for OnAddButton, receiving the raw device before or without any user naming.
    /// </summary>
    public delegate void EventHandler_AddButton(TelrivoButton button);
    /// <summary>
    /// Handler for the click, double click and hold events, receiving the matched registry entry so
    /// the app can read its action codes.
    /// </summary>
    public delegate void EventHandler_XDoAction(XDoButton button);

//-------------------------------------------------------------------------------
//		XDoActions
//-------------------------------------------------------------------------------
    public class XDoActions
        {
        /// <summary>
        /// Action codes for one context; all start at 0 and are read from and written to the CLICK,
        /// DOUBLE_CLICK and HOLD attributes.
        /// </summary>
        public int Click;
        public int DoubleClick;
        public int Hold;

        public XDoActions()
            {
            Click       = 0; 
            DoubleClick = 0; 
            Hold        = 0; 
            }
        }

//-------------------------------------------------------------------------------
//		XDoButton
//-------------------------------------------------------------------------------
     // which is saved user selection of button (appAction)
    public class XDoButton
        {
    // public members
        public bool   Active;
        /// <summary>
        /// User nickname; empty means the device name is used when saving and after loading.
        /// </summary>
        public string Name;
        /// <summary>
        /// Bluetooth address text used to find the device again through GetButtonByBdAddr when
        /// loading.
        /// </summary>
        public string Address;
        /// <summary>
        /// Device handle; GetXDoButton matches presses against this reference, and register and
        /// unregister skip entries where it is null.
        /// </summary>
        public TelrivoButton Button;
        /// <summary>
        /// Four separate action sets, stored under the GPS_SURVEY, GPS_STAKEOUT, TPS_SURVEY and
        /// TPS_STAKEOUT section names.
        /// </summary>
        public XDoActions GPS_SurveyActions;
        public XDoActions GPS_StakeoutActions;
        public XDoActions TPS_SurveyActions;
        public XDoActions TPS_StakeoutActions;

        /// <summary>
        /// Used when loading from XML; address, name and device are filled in afterwards from
        /// attributes and the manager.
        /// </summary>
        public XDoButton()
            {
            Active                  = true;
            Button                  = null;
            Address                 = "";
            Name                    = "";
            GPS_SurveyActions       = new XDoActions();
            GPS_StakeoutActions     = new XDoActions();
            TPS_SurveyActions       = new XDoActions();
            TPS_StakeoutActions     = new XDoActions();
            }

        /// <summary>
        /// Used for a newly connected device; the address and name are copied from it and all
        /// action sets start at zero.
        /// </summary>
        public XDoButton(TelrivoButton button)
            {
            Active                  = true;
            Button                  = button;
            Address                 = button.BdAddr;
            Name                    = button.Name;
            GPS_SurveyActions       = new XDoActions();
            GPS_StakeoutActions     = new XDoActions();
            TPS_SurveyActions       = new XDoActions();
            TPS_StakeoutActions     = new XDoActions();
            }
        }

 //---------------------------------------------------------

//-------------------------------------------------------------------------------
//		TelrivoButtonEventListener
//-------------------------------------------------------------------------------
public class TelrivoButtonEventListener : Java.Lang.Object, ITelrivoButtonListener
{
    public void OnBootCounterUpdated(TelrivoButton p0, int p1, int p2) { }

    /// <summary>
    /// Left empty: only the combined callback below feeds DoAction, so these callbacks have no
    /// effect.
    /// </summary>
    public void OnButtonClickOrHold(TelrivoButton p0, bool p1, int p2, bool p3, bool p4) { }

    public void OnButtonSingleOrDoubleClick(TelrivoButton p0, bool p1, int p2, bool p3, bool p4) { }

    public void OnButtonSingleOrDoubleClickOrHold(TelrivoButton telrivoButton, bool wasQueued, int timeDiff, bool click, bool doubleClick, bool hold)
        {
        // Queued presses are dropped, so only presses delivered while connected raise events; the
        // event flags are passed unchanged.
        if (!wasQueued) // we do not consider button's action queued and executed when we are not here 
            XDoButtonManager.DoAction(telrivoButton, click, doubleClick, hold);
        }

    public void OnButtonUpOrDown(TelrivoButton p0, bool p1, int p2, bool p3, bool p4) { }

    /// <summary>
    /// Connection state callbacks are ignored; DoConnectButton checks ConnectionState directly
    /// instead.
    /// </summary>
    public void OnConnect(TelrivoButton p0) { }

    public void OnConnectionFailed(TelrivoButton p0, int p1) { }

    public void OnDisconnect(TelrivoButton p0, int p1, bool p2) { }

    public void OnGotRevision(TelrivoButton p0, int p1) { }

    public void OnReadRemoteRssi(TelrivoButton p0, int p1, int p2) { }

    public void OnReady(TelrivoButton p0) { }
}

//---------------------------------------------------------

    #endregion
    }
