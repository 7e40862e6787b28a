/*
 * Checks the Messages dialog helpers and WaitingDialogTask by finding the dialogs they show in
 * Dialog.Showing and pressing their buttons. Each test uses its own title, so Shown finds the
 * right dialog, and the list is locked while it is searched.
 */
using System.Collections.Generic;
using Android.App;
using MIRITIA;
using MIRITIA.Dialogs;
using Xunit;

namespace Surveying.Tests.Core
{
    public class MessagesTests
    {
        // The last shown dialog of this title (tests of other parts may show dialogs meanwhile).
        static AlertDialog Shown(string title) { lock (Dialog.Showing) return (AlertDialog)Dialog.Showing.FindLast(d => d.Title == title); }

        [Fact]
        public void YesNo_ReportsThePressedButton()
        {
            var pressed = new List<Messages.DialogButton>();
            Messages.MessageInformationYesNo(Application.Context, "MessagesTests.Delete", "Delete the point?", b => pressed.Add(b));
            AlertDialog dialog = Shown("MessagesTests.Delete");
            Assert.Equal("Delete the point?", dialog.Message);
            Assert.Equal("Yes", dialog.Buttons[DialogButtonType.Positive].text);
            // The positive button is captioned Yes; pressing the negative one reports No and
            // closes the dialog.
            dialog.Press(DialogButtonType.Negative);
            Assert.Equal(new[] { Messages.DialogButton.No }, pressed);
            Assert.False(dialog.IsShowing);
        }

        [Fact]
        public void PromptList_OkGivesTheTappedItemCancelTheStartingOne()
        {
            var got = new List<(Messages.DialogButton, int)>();
            string[] values = { "a", "b", "c" };
            Messages.MessagePrompt_List(Application.Context, Messages.DialogButton.Ok | Messages.DialogButton.Cancel, "MessagesTests.Pick", values, 1, (b, i) => got.Add((b, i)));
            AlertDialog dialog = Shown("MessagesTests.Pick");
            Assert.Equal(values, dialog.Items);
            // After item 2 is tapped, OK reports index 2. In the second dialog Cancel reports the
            // starting index 1 and ignores the tapped 0.
            dialog.PickItem(2);
            dialog.Press(DialogButtonType.Positive);
            Messages.MessagePrompt_List(Application.Context, Messages.DialogButton.Ok | Messages.DialogButton.Cancel, "MessagesTests.Pick", values, 1, (b, i) => got.Add((b, i)));
            dialog = Shown("MessagesTests.Pick");
            dialog.PickItem(0);
            dialog.Press(DialogButtonType.Negative);
            Assert.Equal(new[] { (Messages.DialogButton.Ok, 2), (Messages.DialogButton.Cancel, 1) }, got);
        }

        [Fact]
        public void WaitingTask_RunsInBackgroundThenCompletes()
        {
            bool? result = null;
            string seen = null;
            // The work delegate gets an update callback and the Execute parameters, and its return
            // value reaches the completion callback as ok.
            var task = new WaitingDialogTask(Application.Context, "Wait", "Working", (update, p) => { update("half"); seen = p[0].ToString(); return true; }, ok => result = ok);
            task.Execute(new Java.Lang.String("job"));
            // Polls up to 500 times at 10 ms, running pending looper work each time so the
            // completion callback can be delivered.
            for (int i = 0; i < 500 && result == null; i++)
            {
                System.Threading.Thread.Sleep(10);
                Android.OS.Looper.RunPending();
            }
            Assert.True(result);
            Assert.Equal("job", seen);
        }
    }
}
