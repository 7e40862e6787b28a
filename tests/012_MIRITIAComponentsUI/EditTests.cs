/*
 * Checks the numeric and date edit controls. For each it checks how the value is displayed, what
 * form the text takes while focused, and how typed text becomes a value when focus leaves. Most
 * tests turn ShowDlgKeyboard off so focus changes edit the text directly. StationEdit keeps its
 * keyboard screen, whose instance is caught through ActivityHost.Shown and driven by its OK
 * button. Angle values are in radians whatever the display unit.
 */
using System;
using Android.App;
using Android.Content;
using Android.Widget;
using MIRITIA.Components.UI;
using MIRITIA.Core;
using Xunit;

namespace Surveying.Tests.ComponentsUI
{
    public class EditTests
    {
        static Context Ctx => Application.Context;

        [Fact]
        public void AngleEdit_EditsDmsInPackedFormAndShowsDms()
        {
            var edit = new AngleEdit(Ctx) { ShowDlgKeyboard = false };
            // 12.5 degrees is 12°30', shown with four decimals of seconds.
            edit.Value = Maths.DegreesToRadians(12.5);
            Assert.Equal("12°30'00.0000\"", edit.Text);

            edit.RequestFocus();                       // editing shows the packed input form
            Assert.Equal("12.30000000", edit.Text);
            // In the packed form, the digits after the point are two of minutes and then seconds,
            // so 45.1530 means 45°15'30".
            edit.Text = "45.1530";
            edit.ClearFocus();                         // leaving parses it and shows DMS again
            Assert.Equal(Maths.DegreesToRadians(45.0 + 15.0 / 60 + 30.0 / 3600), edit.Value, 9);
            Assert.Equal("45°15'30.0000\"", edit.Text);
        }

        [Fact]
        public void AngleEdit_GradsKeepTheTypedValue()
        {
            var edit = new AngleEdit(Ctx) { ShowDlgKeyboard = false, AngleType = AngleType.atGrades, DecDigits = 3 };
            edit.RequestFocus();
            edit.Text = "100";
            edit.ClearFocus();
            // In grads, 100 is a right angle, π/2 radians, and DecDigits 3 gives the three
            // decimals of the text.
            Assert.Equal(Math.PI / 2, edit.Value, 12);
            Assert.StartsWith("100.000", edit.Text);
        }

        [Fact]
        public void AngleEdit_BadTextKeepsFocusAndValue()
        {
            var edit = new AngleEdit(Ctx) { ShowDlgKeyboard = false, AngleType = AngleType.atDegree };
            edit.Value = 1.0;
            edit.RequestFocus();
            edit.Text = "abc";
            // Text that does not parse keeps focus and leaves the typed text in place; a valid
            // entry then lets focus go.
            edit.ClearFocus();
            Assert.True(edit.IsFocused);
            Assert.Equal("abc", edit.Text);
            edit.Text = "90";
            edit.ClearFocus();
            Assert.False(edit.IsFocused);
            Assert.Equal(Math.PI / 2, edit.Value, 12);
        }

        [Fact]
        public void DoubleEdit_ClampsToItsRange()
        {
            var edit = new DoubleEdit(Ctx) { ShowDlgKeyboard = false, DecDigits = 2, MinValue = 0, MaxValue = 10, CheckMinValue = true, CheckMaxValue = true };
            edit.RequestFocus();
            // 12.345 is above MaxValue 10, so the value is clamped to 10 and redrawn with two
            // decimals.
            edit.Text = "12.345";
            edit.ClearFocus();
            Assert.Equal(10.0, edit.Value);
            Assert.Equal("10.00", edit.Text);
            // Setting Value in code is clamped as well: -3 becomes MinValue 0.
            edit.Value = -3;
            Assert.Equal(0.0, edit.Value);
        }

        [Fact]
        public void DateEdit_PickerMonthsAreZeroBased()
        {
            var edit = new DateEdit(Ctx) { Date = new DateTime(2024, 3, 9) };
            edit.PerformClick();
            var dialog = System.Linq.Enumerable.Last(System.Linq.Enumerable.OfType<DatePickerDialog>(Dialog.Showing.ToArray()));
            // The picker uses zero-based months: the third month shows as 2, and picking 11 sets
            // the twelfth month.
            Assert.Equal(2, dialog.DatePicker.Month);
            dialog.Pick(2025, 11, 31);
            Assert.Equal(new DateTime(2025, 12, 31), edit.Date);
            Assert.Equal(new DateTime(2025, 12, 31).ToShortDateString(), edit.Text);
        }

        [Fact]
        public void StationEdit_KeyboardScreenOkSetsTheStation()
        {
            var edit = new StationEdit(Ctx);
            BaseDlgKeyboardActivity screen = null;
            Action<Activity> shown = a => screen = a as BaseDlgKeyboardActivity ?? screen;
            ActivityHost.Shown += shown;
            try
            {
                edit.PerformClick();                   // a tap opens the keyboard screen
                Assert.NotNull(screen);
                // The first child of panelEdit is the input field of the keyboard screen.
                var input = (EditText)screen.FindViewById<LinearLayout>(TalnoNo.Resource.Id.panelEdit).GetChildAt(0);
                // 1+250.000 reads as 1 × 1000 + 250 = 1250.
                input.Text = "1+250.000";
                // Bottom bar item 3 is OK; the new value reaches the edit only after
                // Looper.RunPending runs the queued work.
                screen.BottomBar.GetButtonView(3).PerformClick();   // OK
                Android.OS.Looper.RunPending();
                Assert.Equal(1250.0, edit.Value, 6);
            }
            finally
            {
                ActivityHost.Shown -= shown;
                // The handler is detached and the screen finished even when an assertion fails, so
                // later tests do not see it.
                if (screen != null && !screen.IsFinishing)
                    screen.Finish();
                Android.OS.Looper.RunPending();
            }
        }

        [Fact]
        public void AzimuthEdit_KeepsAzimuthsInOneTurn()
        {
            var edit = new AzimuthEdit(Ctx) { ShowDlgKeyboard = false, AngleType = AngleType.atDegree };
            // A negative azimuth wraps into one turn: -π/2 becomes 3π/2.
            edit.Value = -Math.PI / 2;
            Assert.Equal(3 * Math.PI / 2, edit.Value, 12);
            edit.AngleDirection = AngleDirection.adEastCounterclockwise;
            edit.Value = Math.PI / 6;                  // 30 from the east, counterclockwise: azimuth 60
            Assert.StartsWith("60.0", edit.Text);
            // Value is given and read back in the east-counterclockwise convention, so it returns
            // π/6 even though the text differs.
            Assert.Equal(Math.PI / 6, edit.Value, 12);
        }
    }
}
