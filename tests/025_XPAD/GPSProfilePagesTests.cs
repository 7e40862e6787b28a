/*
 * Puts the GPS profile editor's RTK device, GPRS, radio and parameter pages, each made through its
 * empty constructor, onto an editor set up by reflection, and checks that each page shows the
 * profile's values. Editor loads a fresh job and the app host, then sets the editor's strings,
 * seven tab titles, current profile and instrument id. Show adds a page to the editor's fragment
 * manager under its type name and returns it. The RTK page is stored in the editor's RtkPage field
 * before the other pages are added.
 */
using System.IO;
using System.Linq;
using System.Reflection;
using MIRITIA.Instruments.GPS;
using XPAD.Settings;
using Xunit;

namespace Surveying.Tests.App
{
    /// <summary>The GPS profile editor's pages (RTK device, radio, parameters), each put on the editor as its pager puts it.</summary>
    [Collection("AppHost")]
    public class GPSProfilePagesTests
    {
        const BindingFlags Members = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;

        /// <summary>The editor as its start leaves it for this profile (its start stops on its first page, whose brand list is empty here).</summary>
        static NewInstrumentProfile Editor(InstrumentProfileGPS profile)
        {
            var doc = JobDocumentSetup.NewDocument();
            XPAD.MainActivity.AppActivity.Document = doc;
            new Launcher.AppHost(TextWriter.Null).Load(typeof(XPAD.MainActivity).Assembly.Location);
            var editor = new NewInstrumentProfile();
            var strings = Enumerable.Repeat("x", 64).ToArray();
            // Strings has its own type, so its implicit conversion from string[] is invoked by
            // reflection to build it from 64 copies of "x".
            Set(editor, "Strings", typeof(NewInstrumentProfile).GetField("Strings", Members).FieldType.GetMethod("op_Implicit").Invoke(null, new object[] { strings }));
            Set(editor, "TabTitles", strings.Take(7).ToArray());
            Set(editor, "CurrentProfile", profile);
            Set(editor, "InstrumentId", profile.IDInstrument);
            return editor;
        }

        static T Show<T>(NewInstrumentProfile editor, T page) where T : Android.Support.V4.App.Fragment
        {
            editor.SupportFragmentManager.BeginTransaction().Add(page, typeof(T).Name).Commit();
            return page;
        }

        /// <summary>
        /// Includes static members, since Members is shared with the Strings lookup; an unknown
        /// name makes SetValue throw.
        /// </summary>
        static void Set(object o, string name, object value) => o.GetType().GetField(name, Members).SetValue(o, value);

        [Fact]
        public void PagesMadeAgainByTheSystem_ShowTheProfilesValues()
        {
            var profile = new InstrumentProfileGPS(true);
            profile.RTKSettings.RTKDevice = RTKDevice.rtkRadioInternal;
            profile.RTKSettings.MessageType = RTKMessageType.DOP_Code;
            profile.RTKSettings.BaseID = "7";
            profile.GPSSettings.Latitude = 0.5;
            var editor = Editor(profile);

            var rtk = Show(editor, new NewProfile_PageRTKFragment());
            Set(editor, "RtkPage", rtk);
            var gprs = Show(editor, new NewProfile_PageRTKGPRSFragment());
            var radio = Show(editor, new NewProfile_PageRTKRadioFragment());
            var param = Show(editor, new NewProfile_PageParamFragment());

            // These are combo positions: rtkRadioInternal is expected at index 2 and DOP_Code at
            // index 3.
            Assert.Equal(2, rtk.cbRTKDevice.ComboComponent.SelectedItemPosition);
            Assert.Equal(3, gprs.cbDataFormat.ComboComponent.SelectedItemPosition);
            Assert.Equal("7", ((Android.Widget.TextView)radio.edtBaseIDText.EditComponent).Text);
            Assert.Equal(0.5, param.edtLat.EditComponent.Value);
        }
    }
}
