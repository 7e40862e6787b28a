using MIRITIA.Components.UI;

namespace XPAD.GIS
{
    public partial class dlgGISAttributeValues : BaseActivity, ToolBar.IOnBarListener, PopupWindows.IActionItemClickListener, PopupWindows.IPopupDismissListener
    {
        /// <summary>
        /// This function is called when an item of the list has been pressed.
        /// </summary>
        /// <param name="sender">The layout view of item.</param>
        /// <param name="item">The item position.</param>
        private void OnItemClick(object sender, int item)
        {
            // Rows holding null get no popup, so they can never be edited or deleted from this
            // screen.
            if (_attribute.ListValues[item] != null)
            {
                // The Tag is the only link between the clicked row and the later edit or delete,
                // and it is replaced on each click.
                _popupListAttributeValues.Tag = item;

                _popupListAttributeValues.Show(sender as Android.Views.View);
            }
        }

        #region IActionItemClickListener implementation
        /// <summary>
        /// This method is called when the user clicks on an popup menu's row.
        /// </summary>
        /// <param name="source">The container object (PopupMenu)</param>
        /// <param name="pos">The position in the list</param>
        /// <param name="actionId">The action identifier.</param>
        public void OnPopUpMenuItemClick(PopupWindows source, int pos, int actionId)
        {
            // The pos argument is ignored; the row comes from the Tag set in OnItemClick.
            switch (actionId)
            {
                case PopupValuesMenu_Edit: // Edit the item
                    int ccc1 = (int)_popupListAttributeValues.Tag;
                    __EditAttributeValue(ccc1);

                    break;

                case PopupValuesMenu_Delete: // Delete the item
                    int ccc2 = (int)_popupListAttributeValues.Tag;
                    __DeleteAttributeValue(ccc2);

                    break;
            }
        }
        #endregion

        #region IPopupDismissListener implementation
        /// <summary>
        /// This method is called when the PopupMenu is closed.
        /// </summary>
        public void OnPopupDismiss()
        {
            // Runs on every close, including after a menu item is chosen, so the highlight is gone
            // before the keyboard or confirm dialog shows.
            GISListValmuesAdapter.ClearSelection();
        }
        #endregion
    }

}
