/*
 * Runs the add, edit and delete flow for the values of the edited GIS attribute. InitControls
 * builds an invisible edit control for the attribute type, binds the adapter to
 * _attribute.ListValues and creates the popup menu. A row click stores the row index in the
 * popup's Tag, and the Edit and Delete actions read it from there. Adding and editing load the
 * edit control into BaseDlgKeyboardActivity and start it with different request codes.
 * OnActivityResult uses those codes to call onAddAttributeValue or onEditAttributeValue, which
 * read the value back from the same control.
 */
using System;
using System.Linq;
using MIRITIA;
using MIRITIA.Components.UI;

namespace XPAD.GIS
{
    public partial class dlgGISAttributeValues : BaseActivity, ToolBar.IOnBarListener, PopupWindows.IActionItemClickListener, PopupWindows.IPopupDismissListener
    {
        /// <summary>
        /// It initializes the sctivity controls.
        /// </summary>
        private void InitControls()
        {
            // Cleared here so the OK button returns Canceled unless an add or edit completes
            // later.
            _dataChanged = false;

            // CellLabels is indexed by GISAttributesValuesStrings constants and must already be
            // loaded by OnCreate before this runs.
            this.AppBar.Title = CellLabels[GISAttributesValuesStrings._title];

            // it adds the bottombar buttons
            this.BottomBar.AddButton(Resource.Drawable.ic_checkfilled);
            // The order of the buttons sets their positions: OnBarItemClicked treats 0 as OK and 1
            // as add, and has no branch for the close button at position 2.
            this.BottomBar.AddButton(Resource.Drawable.ic_add);
            this.BottomBar.AddButton(Resource.Drawable.ic_close);
            this.BottomBar.RegisterBarListener(this);

            // it initializes the edition controls
            if (_typeAttribute == GISAttributeType.String)
            {
                // Only the control for _typeAttribute is created and the other two stay null;
                // every later method branches on the same type, so it only touches the control
                // that exists.
                _valueString = new TextEdit(this);
                _valueString.Visibility = Android.Views.ViewStates.Invisible;
            }
            else if (_typeAttribute == GISAttributeType.Integer)
            {
                _valueInt = new IntegerEdit(this);
                // Limits and check flags come from intent extras read in OnCreate, where the
                // defaults are 0, check min true and check max false.
                _valueInt.MinValue = _minIntValue;
                _valueInt.MaxValue = _maxIntValue;
                _valueInt.CheckMinValue = _checkMinValue;
                _valueInt.CheckMaxValue = _checkMaxValue;
                _valueInt.Visibility = Android.Views.ViewStates.Invisible;
            }
            else if (_typeAttribute == GISAttributeType.Double)
            {
                _valueDbl = new DoubleEdit(this);
                _valueDbl.MinValue = _minDblValue;
                _valueDbl.MaxValue = _maxDblValue;
                _valueDbl.CheckMinValue = _checkMinValue;
                _valueDbl.CheckMaxValue = _checkMaxValue;
                _valueDbl.Visibility = Android.Views.ViewStates.Invisible;
            }
            _labelDlgTitle = FindViewById<Android.Widget.TextView>(Resource.Id.AttrValuesTitle);
            _labelDlgTitle.Text = CellLabels[GISAttributesValuesStrings._listValues];

            // it initializes the list view control
            _listView = FindViewById<Android.Widget.ListView>(Resource.Id.AttrValuesList);
            // The adapter holds the same ArrayList as _attribute.ListValues, so Add, assignment
            // and RemoveAt on ListValues change what the adapter's Count and GetView see.
            GISListValmuesAdapter = new GISValuesAdapter(this, _typeAttribute, _attribute.ListValues, _listView);
            _listView.Adapter = GISListValmuesAdapter;
            // A click opens the Edit/Delete popup for that row through OnItemClick.
            GISListValmuesAdapter.OnItemClick += __listViewAttributeValues_OnItemClick;

            // it creates the popup list
            _popupListAttributeValues = new PopupMenu(this, PopupMenu.PopupAnchor.Bottom);
            // These action ids must match the cases in OnPopUpMenuItemClick.
            _popupListAttributeValues.AddPopupItem(new PopupItem(PopupValuesMenu_Edit, CellLabels[GISAttributesValuesStrings._menuPopupEdit], Resources.GetDrawable(Resource.Drawable.xodo_edit_menu)));
            _popupListAttributeValues.AddPopupItem(new PopupItem(PopupValuesMenu_Delete, CellLabels[GISAttributesValuesStrings._menuPopupDelete], Resources.GetDrawable(Resource.Drawable.xodo_delete_menu)));
            // This activity gets both callbacks, and closing the popup clears the list selection.
            _popupListAttributeValues.SetOnActionItemClickListener(this);
            _popupListAttributeValues.SetOnDismissListener(this);

            // it enables the help label
            EnableEmptyList();
        }

        /// <summary>
        /// Enables the help label if the list is empty.
        /// </summary>
        private void EnableEmptyList()
        {
            // The label shows only when there is at least one value. With zero values it is Gone,
            // so it also takes no layout space.
            if (GISListValmuesAdapter.Count > 0)
            {
                _labelDlgTitle.Visibility = Android.Views.ViewStates.Visible;
            }
            else
            {
                _labelDlgTitle.Visibility = Android.Views.ViewStates.Gone;
            }
        }

        private void __listViewAttributeValues_OnItemClick(object sender, Android.Widget.AdapterView.ItemClickEventArgs item_e)
        {
            // OnItemClick stores this position in the popup Tag, and later steps read the index
            // from there.
            OnItemClick(item_e.View, item_e.Position);
        }


        /// <summary>
        /// This function is called when the popup item "Edit" is clicked.
        /// </summary>
        /// <param name="item">The position in the list.</param>
        private void __EditAttributeValue(int item)
        {
            // Checked against the adapter's Count, which is the size of ListValues. An index out
            // of range does nothing.
            if (item >= 0)
            {
                if (item < GISListValmuesAdapter.Count)
                {
                    // it initializes the keyboard control
                    if (_typeAttribute == GISAttributeType.String)
                    {
                        (_valueString as TextEdit).Text = (string)_attribute.ListValues[item];
                        // The control is given the current value of the row, for example 42 for an
                        // Integer row. onEditAttributeValue later reads the edited value back from
                        // this same control.
                        BaseDlgKeyboardActivity.SetDlgKeyboard(CellLabels[GISAttributesValuesStrings._labelKeyboard], _valueString);
                    }
                    else if (_typeAttribute == GISAttributeType.Integer)
                    {
                        (_valueInt as IntegerEdit).Value = (int)_attribute.ListValues[item];
                        BaseDlgKeyboardActivity.SetDlgKeyboard(CellLabels[GISAttributesValuesStrings._labelKeyboard], _valueInt);
                    }
                    else if (_typeAttribute == GISAttributeType.Double)
                    {
                        (_valueDbl as DoubleEdit).Value = (double)_attribute.ListValues[item];
                        BaseDlgKeyboardActivity.SetDlgKeyboard(CellLabels[GISAttributesValuesStrings._labelKeyboard], _valueDbl);
                    }

                    // it shows the Keyboard activity
                    Android.Content.Intent intent = new Android.Content.Intent(this, typeof(BaseDlgKeyboardActivity));
                    // This request code makes OnActivityResult route an OK result to
                    // onEditAttributeValue. A Cancel result stores nothing.
                    this.StartActivityForResult(intent, Constants.ONACTIVITYRESULT_KEYBOARD);
                }
            }
        }

        /// <summary>
        /// It stores the edited attribute value.
        /// </summary>
        private void onEditAttributeValue()
        {
            // Set before the duplicate check, so a rejected edit still counts as a change and OK
            // returns Ok.
            _dataChanged = true;

            // The index saved when the row was clicked. It is used as the target row when the
            // keyboard activity returns.
            int ccc = (int)_popupListAttributeValues.Tag;
            if (_typeAttribute == GISAttributeType.String)
            {
                // A value is a duplicate only if it exists and is not the row's current value.
                // With ["A","B"], editing row 0 to "B" warns, because IndexOf is 1 and "A" differs
                // from "B". Saving "A" again is stored.
                if (_attribute.ListValues.IndexOf((_valueString as TextEdit).Text) > -1 &&
                    (string)_attribute.ListValues[ccc] != (_valueString as TextEdit).Text)
                {
                    Messages.MessageWarningOK(this, AppBar.Title, CellLabels[GISAttributesValuesStrings._errorValueExists]);
                }
                else
                {
                    // The value is replaced in place, and the field is cleared only on this
                    // success path.
                    _attribute.ListValues[ccc] = (_valueString as TextEdit).Text;
                    (_valueString as TextEdit).Text = "";
                }
            }
            else if (_typeAttribute == GISAttributeType.Integer)
            {
                // IndexOf compares boxed values with Equals, so an int matches only an equal int.
                if (_attribute.ListValues.IndexOf((_valueInt as IntegerEdit).Value) > -1 &&
                    (int)_attribute.ListValues[ccc] != (_valueInt as IntegerEdit).Value)
                {
                    Messages.MessageWarningOK(this, AppBar.Title, CellLabels[GISAttributesValuesStrings._errorValueExists]);
                }
                else
                {
                    _attribute.ListValues[ccc] = (_valueInt as IntegerEdit).Value;
                    (_valueInt as IntegerEdit).Value = Constants.DATAEDIT_INT_BLANK_VALUE;
                }
            }
            else if (_typeAttribute == GISAttributeType.Double)
            {
                // Doubles must match exactly: 1.5 matches 1.5 but not 1.5000001.
                if (_attribute.ListValues.IndexOf((_valueDbl as DoubleEdit).Value) > -1 &&
                    (double)_attribute.ListValues[ccc] != (_valueDbl as DoubleEdit).Value)
                {
                    Messages.MessageWarningOK(this, AppBar.Title, CellLabels[GISAttributesValuesStrings._errorValueExists]);
                }
                else
                {
                    _attribute.ListValues[ccc] = (_valueDbl as DoubleEdit).Value;
                    (_valueDbl as DoubleEdit).Value = Constants.DATAEDIT_DBL_BLANK_VALUE;
                }
            }
            // Clears the row highlight left over from the popup.
            GISListValmuesAdapter.ClearSelection();
        }

        /// <summary>
        /// This function is called when the popup item "Delete" is clicked.
        /// </summary>
        /// <param name="item">The position in the list.</param>
        private void __DeleteAttributeValue(int item)
        {
            if (item >= 0)
            {
                if (item < GISListValmuesAdapter.Count)
                {
                    // The dialog returns right away. The removal happens only in
                    // __OnDeleteAttributeValue once the answer arrives.
                    Messages.MessageWarningYesNo(this, AppBar.Title, CellLabels[GISAttributesValuesStrings._messageDelete],
                                                 new Messages.MessageProc(__OnDeleteAttributeValue));
                }
            }
        }


        /// <summary>
        /// This function is called when the delete question has been answered.
        /// </summary>
        /// <param name="which">The DialogButton clicked.</param>
        private void __OnDeleteAttributeValue(Messages.DialogButton which)
        {
            if (which == Messages.DialogButton.Yes)
            {
                // The Tag is read again when the answer comes, and its bounds are checked again
                // before the removal.
                int pos = (int)_popupListAttributeValues.Tag;

                if (pos >= 0)
                {
                    if (pos < GISListValmuesAdapter.Count)
                    {
                        // RemoveAt shifts every later value down by one index.
                        _attribute.ListValues.RemoveAt(pos);
                        GISListValmuesAdapter.ClearSelection();

                        // it ensures that the item is visible
                        MIRITIA.Components.UI.Utils.EnsureVisible(_listView, pos);

                        // it enables the help label
                        EnableEmptyList();
                    }
                }
            }
        }

        /// <summary>
        /// It creates a new attribute value.
        /// </summary>
        private void onAddNewAttributeValue()
        {
            // The control is blanked so the keyboard opens with no value.
            if (_typeAttribute == GISAttributeType.String)
            {
                (_valueString as TextEdit).Text = "";
                BaseDlgKeyboardActivity.SetDlgKeyboard(CellLabels[GISAttributesValuesStrings._labelKeyboard], _valueString);
            }
            else if (_typeAttribute == GISAttributeType.Integer)
            {
                (_valueInt as IntegerEdit).Value = Constants.DATAEDIT_INT_BLANK_VALUE;
                BaseDlgKeyboardActivity.SetDlgKeyboard(CellLabels[GISAttributesValuesStrings._labelKeyboard], _valueInt);
            }
            else if (_typeAttribute == GISAttributeType.Double)
            {
                (_valueDbl as DoubleEdit).Value = Constants.DATAEDIT_DBL_BLANK_VALUE;
                BaseDlgKeyboardActivity.SetDlgKeyboard(CellLabels[GISAttributesValuesStrings._labelKeyboard], _valueDbl);
            }

            // it shows the Keyboard activity
            Android.Content.Intent intent = new Android.Content.Intent(this, typeof(BaseDlgKeyboardActivity));
            // This request code differs from the edit code, so OnActivityResult sends an OK result
            // to onAddAttributeValue.
            this.StartActivityForResult(intent, Constants.ONACTIVITYRESULT_DIALOG_ACTIVITY);
        }

        /// <summary>
        /// It stores the new attribute value.
        /// </summary>
        private void onAddAttributeValue()
        {
            // As in the edit path, this is set even when the value is rejected as a duplicate.
            _dataChanged = true;

            if (_typeAttribute == GISAttributeType.String)
            {
                // Unlike editing, any equal entry blocks the add, because there is no current row
                // to exclude.
                if (_attribute.ListValues.IndexOf((_valueString as TextEdit).Text) > -1)
                {
                    Messages.MessageWarningOK(this, AppBar.Title, CellLabels[GISAttributesValuesStrings._errorValueExists]);
                }
                else
                {
                    // ArrayList.Add appends at the end and returns the new index, for example 2 in
                    // a list of two.
                    int i = _attribute.ListValues.Add((_valueString as TextEdit).Text);
                }
                (_valueString as TextEdit).Text = "";
            }
            else if (_typeAttribute == GISAttributeType.Integer)
            {
                if (_attribute.ListValues.IndexOf((_valueInt as IntegerEdit).Value) > -1)
                {
                    Messages.MessageWarningOK(this, AppBar.Title, CellLabels[GISAttributesValuesStrings._errorValueExists]);
                }
                else
                {
                    _attribute.ListValues.Add((_valueInt as IntegerEdit).Value);
                }
                (_valueInt as IntegerEdit).Value = Constants.DATAEDIT_INT_BLANK_VALUE;
            }
            else if (_typeAttribute == GISAttributeType.Double)
            {
                if (_attribute.ListValues.IndexOf((_valueDbl as DoubleEdit).Value) > -1)
                {
                    Messages.MessageWarningOK(this, AppBar.Title, CellLabels[GISAttributesValuesStrings._errorValueExists]);
                }
                else
                {
                    int b = _attribute.ListValues.Add((_valueDbl as DoubleEdit).Value);
                }
                (_valueDbl as DoubleEdit).Value = Constants.DATAEDIT_DBL_BLANK_VALUE;
            }
            // The control is blanked after both outcomes, and then the selection is cleared.
            GISListValmuesAdapter.ClearSelection();

            // it ensures that the item is visible
            MIRITIA.Components.UI.Utils.EnsureVisible(_listView, _attribute.ListValues.Count - 1);

            // it enables the help label
            EnableEmptyList();
        }
    }

}
