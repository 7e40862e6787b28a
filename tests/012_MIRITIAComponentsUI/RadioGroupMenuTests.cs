/*
 * Selects a row of a RadioGroupMenu by clicking it, clears the selection by setting
 * SelectedItemIndex to -1, and checks both the index and the row's icon. The row's icon must be a
 * different Drawable object afterwards, which shows the deselect redrew it.
 */
using Android.App;
using Android.Graphics;
using MIRITIA.Components.UI;
using Xunit;

namespace Surveying.Tests.ComponentsUI
{
    public class RadioGroupMenuTests
    {
        [Fact]
        public void DeselectingRedrawsTheSelectedRowsIcon()
        {
            var menu = new RadioGroupMenu(Application.Context);
            menu.AddItem("A", false, Color.Black, 0);
            // Row "B" is the second item, at index 1.
            MenuItem row = menu.AddItem("B", false, Color.Black, 0);
            row.PerformClick();
            // The icon shown while the row is selected; it is compared by reference later.
            Android.Graphics.Drawables.Drawable selectedIcon = row.MenuIcon.Drawable;

            menu.SelectedItemIndex = -1;

            Assert.Equal(-1, menu.SelectedItemIndex);
            Assert.NotSame(selectedIcon, row.MenuIcon.Drawable);
        }
    }
}
