/*
 * Builds a set of input controls for the attributes of a single GISFeature, inside an editing
 * screen represented by dlgEditGISData. OnCreateView inflates the layout, and createViews walks
 * the attributes in order. It turns each TITLE into a section heading with its own container and
 * each other visible attribute into a control that addItem picks from the type, the list values
 * and the FixedList flag. Each edit control addItem creates gets its attribute's index in
 * feature.Attributes as Tag and joins inputViews, and ValidateInputs, SerializeValues and
 * SetAttributeValue find an attribute from a control only through that Tag.
 * btnEdit_OnEditButtonClick and itemSelected share itemIndex and item_selected to copy a value
 * picked from a popup list into the control whose button was pressed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using Android.App;
using Android.OS;
using Android.Content;
using Android.Views;
using Android.Widget;
using Android.Views.InputMethods;
using Android.Graphics;

using static MIRITIA.Core.Common;
using MIRITIA;

namespace XPAD.GIS
{
    /// <summary>
    /// The owner, the feature and this fragment's position come in through the three-argument
    /// constructor, which also creates inputViews; the parameterless constructor sets none of these
    /// fields.
    /// </summary>
    public class GISDataFragment : Android.Support.V4.App.Fragment
    {
        /// <summary>
        /// Inflated root, assigned in OnCreateView; createViews and addItem take their Context from
        /// it, so they can only run after inflation.
        /// </summary>
        public View view;

        /// <summary>
        /// Editing screen that created this fragment. It supplies isNewPoint, gisData and
        /// ApplyGisData for loading, labels for warning text, the Indicator that ValidateInputs
        /// moves, and the activity the list popup is shown on.
        /// </summary>
        dlgEditGISData owner;
        GISFeature feature;
        /// <summary>
        /// Position of this fragment as given by the owner, passed to
        /// owner.Indicator.SetCurrentItem when a required field is empty; not the attribute index
        /// held in control Tags.
        /// </summary>
        int index;

        /// <summary>
        /// Root LinearLayout of the inflated layout; section headings and section containers are
        /// appended to it in attribute order.
        /// </summary>
        LinearLayout baseContainer = null;
        /// <summary>
        /// Edit control whose list button was pressed last; itemSelected writes the chosen value
        /// into it, and btnEdit_OnEditButtonClick sets it to null when the button's Tag is out of
        /// range.
        /// </summary>
        View item_selected;
        /// <summary>
        /// Editable controls in the order createViews made them, at most one per visible non-title
        /// attribute; each control's Tag is the index of its attribute in feature.Attributes.
        /// Panels, labels and containers are not in this list.
        /// </summary>
        internal List<View> inputViews;

        public GISDataFragment() { }

        /// <summary>
        /// inputViews is created here once; createViews clears it at the start of each run, so
        /// building the view again does not leave controls from an earlier run.
        /// </summary>
        public GISDataFragment(dlgEditGISData activity, int index, GISFeature feature)
        {
            this.itemIndex = 9869;
            this.owner = activity;
            this.feature = feature;
            this.index = index;

            inputViews = new List<View>();
        }

        /// <summary>
        /// The layout is inflated with attachToRoot false, because the fragment machinery adds the
        /// returned view to the container itself.
        /// </summary>
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // Inflate the layout for this fragment
            this.view = inflater.Inflate(Resource.Layout.ASDataEditGISData_fragment, container, false);

            // Get reference to float buttons container
            baseContainer = view.FindViewById<LinearLayout>(Resource.Id.baseContainer);

            // Runs before ApplyGisData, so the controls and inputViews already exist when the
            // owner receives this fragment.
            createViews();

            // For a new point no stored data is applied, and the controls keep the defaults set
            // from each attribute's DefaultValue in addItem.
            if (!owner.isNewPoint)
            {
                owner.ApplyGisData(owner.gisData, this);
            }
            
            return view;
        }

        /// <summary>
        /// Read-only access to the feature given to the constructor; the reference cannot be
        /// replaced through it, so the Tags keep pointing into the list the controls were built
        /// from.
        /// </summary>
        internal GISFeature Feature
        {
            get { return this.feature; }
        }

        /// <summary>
        /// Creates the data edition layout
        /// </summary>
        private void createViews()
        {
            // One pass over feature.Attributes in order. A TITLE opens a section: a centred
            // caption label followed by an empty vertical container that receives the controls
            // after it. An attribute whose Mode is not INVISIBLE becomes a control in the current
            // container; INVISIBLE non-title attributes get no control and never enter inputViews.
            // Example: [TITLE A, x, y(INVISIBLE), TITLE B, z] gives label A, a container with x,
            // label B and a container with z.
            GISAttribute item;
            LinearLayout container = null;
            // Counts the titles seen so far, so only the first heading sits flush with the top and
            // each later heading gets a top margin.
            int tag = 0;
            bool addSeparator = false;

            inputViews.Clear();

            for (int i = 0; i < this.feature.Attributes.Count; i++)
            {
                item = this.feature.Attributes[i];
                addSeparator = false;

                if (item.Type == GISAttribute.AttributeType.TITLE)
                {
                    tag++;
                    // Label title
                    MIRITIA.Components.UI.PanelLabelInput label = new MIRITIA.Components.UI.PanelLabelInput(view.Context);
                    LinearLayout.LayoutParams lp = new LinearLayout.LayoutParams((int)ViewGroup.LayoutParams.MatchParent, (int)ViewGroup.LayoutParams.WrapContent);
                    // The 30 dp margin becomes pixels as 30 × density + 0.5, rounded by
                    // Convert.ToInt32, which rounds halves to even: density 2.0 gives 60.5 → 60,
                    // and density 1.5 gives 45.5 → 46.
                    if (tag > 1)
                        lp.SetMargins(0, Convert.ToInt32(30 * view.Resources.DisplayMetrics.Density + 0.5f), 0, 0);
                    label.LayoutParameters = lp;

                    label.Caption = item.Prompt;
                    label.SetCaptionTextAppearance(view.Context, Resource.Style.Subtitle);
                    label.SetBackgroundResource(Resource.Color.background);
                    label.SetCenteredCaption();

                    // The heading is added to the root before its container, so it appears above
                    // the controls of its section.
                    baseContainer.AddView(label);

                    // Container for components
                    container = new LinearLayout(view.Context);
                    container.LayoutParameters = new ViewGroup.LayoutParams((int)ViewGroup.LayoutParams.MatchParent, (int)ViewGroup.LayoutParams.WrapContent);
                    container.SetBackgroundResource(Resource.Color.bluewhite);
                    // The same dimension resource pads all four sides of the section container.
                    container.SetPadding(Resources.GetDimensionPixelSize(Resource.Dimension.rrssContainerMargin),
                                         Resources.GetDimensionPixelSize(Resource.Dimension.rrssContainerMargin),
                                         Resources.GetDimensionPixelSize(Resource.Dimension.rrssContainerMargin),
                                         Resources.GetDimensionPixelSize(Resource.Dimension.rrssContainerMargin));
                    container.Orientation = Orientation.Vertical;
                    baseContainer.AddView(container);
                }
                else if (item.Mode != GISAttribute.AttributeMode.INVISIBLE)
                {
                    // Container for components
                    if (container == null)
                    {
                        // An attribute that comes before any TITLE still needs a container. One is
                        // created here with the same look as a section container, and later
                        // attributes reuse it until a TITLE replaces it.
                        container = new LinearLayout(view.Context);
                        container.LayoutParameters = new ViewGroup.LayoutParams((int)ViewGroup.LayoutParams.MatchParent, (int)ViewGroup.LayoutParams.WrapContent);
                        container.SetBackgroundResource(Resource.Color.bluewhite);
                        container.SetPadding(Resources.GetDimensionPixelSize(Resource.Dimension.rrssContainerMargin),
                                             Resources.GetDimensionPixelSize(Resource.Dimension.rrssContainerMargin),
                                             Resources.GetDimensionPixelSize(Resource.Dimension.rrssContainerMargin),
                                             Resources.GetDimensionPixelSize(Resource.Dimension.rrssContainerMargin));
                        container.Orientation = Orientation.Vertical;
                        baseContainer.AddView(container);
                    }

                    // Comprobamos si es preciso añadir un separador
                    if (i < this.feature.Attributes.Count - 1)
                    {
                        // A separator is shown under this control only when the next attribute
                        // produces something visible: a heading or a non-invisible attribute. It
                        // looks just one attribute ahead. For [x, y(INVISIBLE), z], x gets no
                        // separator because y is invisible, and z gets none because it is last.
                        addSeparator = (this.feature.Attributes[i + 1].Type == GISAttribute.AttributeType.TITLE || this.feature.Attributes[i + 1].Mode != GISAttribute.AttributeMode.INVISIBLE);
                    }
                    else
                    {
                        addSeparator = false;
                    }
                    // Agregamos el componente
                    addItem(i,item, container, addSeparator);
                }
            }
        }

        /// <summary>
        /// Agrega el spinner correspondiente a la lista de valores del item pasado como parámetro y 
        /// refresca el adaptador de datos con los nuevos valores
        /// </summary>
        /// <param name="item"></param>
        private void addItem(int index, GISAttribute item, LinearLayout container, bool separator)
        {
            // Stays null when no branch below matches, for example a CHECK attribute that has list
            // values; then nothing is added to the layout or to inputViews.
            MIRITIA.Components.UI.PanelInput enteredItem = null;

            if (item.ListValues.Count > 0)
            {
                // Length of the longest list entry's text; a value above 19 selects the vertical
                // layout.
                int maxLength = 0;
                string s = "";
                // Entry preselected in a combo. It stays 0, the first entry, when there is no
                // DefaultValue or nothing matches; when several entries match, the last one wins
                // because the loop never stops early.
                int idxDefaultValue = 0;
                // Añadimos una cadena a la lista por cada valor en el adaptador
                ArrayList adapterValues = new ArrayList();
                for (int i = 0; i < item.ListValues.Count; i++)
                {
                    // Nos aseguramos que el valor se añade en formato inglés
                    if (item.Type == GISAttribute.AttributeType.FLOAT)
                    {
                        s = ((double)item.ListValues[i]).ToString(nfs.nfi);
                    }
                    else
                    {
                        s = item.ListValues[i].ToString();
                    }
                    adapterValues.Add(s);

                    if (s.Length > maxLength)
                        maxLength = s.Length;

                    // Buscamos si el valor es el de por defecto
                    if (item.DefaultValue != null)
                    {
                        // Defaults are compared as text, and a FLOAT default is formatted with
                        // nfs.nfi exactly like the entries. So ListValues {1.5, 2.25} with
                        // DefaultValue 2.25 selects index 1. DefaultValue must be boxed as the
                        // cast type (double, int or string) or the unboxing cast throws; other
                        // types never match.
                        if (item.Type == GISAttribute.AttributeType.FLOAT)
                        {
                            if (s == ((double)item.DefaultValue).ToString(nfs.nfi))
                                idxDefaultValue = i;
                        }
                        else if (item.Type == GISAttribute.AttributeType.INTEGER)
                        {
                            if (s == ((int)item.DefaultValue).ToString())
                                idxDefaultValue = i;
                        }
                        else if (item.Type == GISAttribute.AttributeType.TEXT)
                        {
                            if (s == ((string)item.DefaultValue))
                                idxDefaultValue = i;
                        }
                    }
                }

                // FixedList limits input to the list: a PanelComboInput whose spinner shows
                // adapterValues with idxDefaultValue selected. The inner combo, not the panel,
                // carries the attribute index as Tag and goes into inputViews.
                if (item.FixedList)
                {
                    // Entries longer than 19 characters use the vertical layout, which gives the
                    // field more room.
                    if (maxLength > 19)
                    {
                        // Primer Componentes de tipo lista desplegable
                        enteredItem = new MIRITIA.Components.UI.PanelComboInput(view.Context, MIRITIA.Components.UI.PanelInputLayout.vertical);
                    }
                    else
                    {
                        enteredItem = new MIRITIA.Components.UI.PanelComboInput(view.Context);
                    }
                    ((MIRITIA.Components.UI.PanelComboInput)enteredItem).ComboComponent.Tag = index;
                    ((MIRITIA.Components.UI.PanelComboInput)enteredItem).ComboComponent.SetTextAppearance(enteredItem.Context, Resource.Style.BaseDoubleInput);
                    ((MIRITIA.Components.UI.PanelComboInput)enteredItem).ComboComponent.ReadOnly = (item.Mode == GISAttribute.AttributeMode.READONLY);
                    // Invisible, not Gone, so the hidden combo still takes up its space in the
                    // layout.
                    if (item.Mode == GISAttribute.AttributeMode.INVISIBLE)
                    {
                        ((MIRITIA.Components.UI.PanelComboInput)enteredItem).ComboComponent.Visibility = ViewStates.Invisible;
                    }
                    // Se agrega el spinner tipo combo
                    ((MIRITIA.Components.UI.PanelComboInput)enteredItem).ComboComponent.SetSpinner(item.Prompt, adapterValues, idxDefaultValue);
                    // Añadimos los controles editables a la lista
                    inputViews.Add(((MIRITIA.Components.UI.PanelComboInput)enteredItem).ComboComponent);
                }
                else
                {
                    // A list that is not fixed gives an edit field with a button, whose click
                    // opens the list popup through btnEdit_OnEditButtonClick. Only TEXT switches
                    // to the vertical layout for long entries; INTEGER and FLOAT always use the
                    // default layout, and adapterValues and idxDefaultValue are not used in this
                    // branch.
                    if (item.Type == GISAttribute.AttributeType.TEXT)
                    {
                        // Componente de tipo texto con botón de edición
                        if (maxLength > 19)
                        {
                            enteredItem = new MIRITIA.Components.UI.PanelTextButtonInput(view.Context, MIRITIA.Components.UI.PanelInputLayout.vertical);
                        }
                        else
                        {
                            enteredItem = new MIRITIA.Components.UI.PanelTextButtonInput(view.Context);
                        }
                        // Configuración del componente de tipo texto con botón de lista desplegable
                        configPanelTextInput(((MIRITIA.Components.UI.PanelTextButtonInput)enteredItem).EditComponent, item);
                        ((MIRITIA.Components.UI.PanelTextButtonInput)enteredItem).EditComponent.Tag = index;
                        // Activamos el evento para la lista al pulsar el botón
                        ((MIRITIA.Components.UI.PanelTextButtonInput)enteredItem).EditComponent.OnEditButtonClick += btnEdit_OnEditButtonClick;
                        // Añadimos los controles editables a la lista
                        inputViews.Add(((MIRITIA.Components.UI.PanelTextButtonInput)enteredItem).EditComponent);
                    }
                    else if (item.Type == GISAttribute.AttributeType.INTEGER)
                    {
                        // Componente de tipo entero con botón de edición
                        enteredItem = new MIRITIA.Components.UI.PanelIntegerButtonInput(view.Context);
                        // Configuración del componente entero con botón de lista desplegable
                        configIntegerInput(((MIRITIA.Components.UI.PanelIntegerButtonInput)enteredItem).EditComponent, item);
                        ((MIRITIA.Components.UI.PanelIntegerButtonInput)enteredItem).EditComponent.Tag = index;
                        // Activamos el evento para la lista al pulsar el botón
                        ((MIRITIA.Components.UI.PanelIntegerButtonInput)enteredItem).EditComponent.OnEditButtonClick += btnEdit_OnEditButtonClick;
                        // Añadimos los controles editables a la lista
                        inputViews.Add(((MIRITIA.Components.UI.PanelIntegerButtonInput)enteredItem).EditComponent);
                    }
                    else if (item.Type == GISAttribute.AttributeType.FLOAT)
                    {
                        // Componente de tipo double con botón de edición
                        enteredItem = new MIRITIA.Components.UI.PanelDoubleButtonInput(view.Context);
                        // Configuración del componente double con botón de lista desplegable
                        configDoubleInput(((MIRITIA.Components.UI.PanelDoubleButtonInput)enteredItem).EditComponent, item);
                        ((MIRITIA.Components.UI.PanelDoubleButtonInput)enteredItem).EditComponent.Tag = index;
                        // Activamos el evento para la lista al pulsar el botón
                        ((MIRITIA.Components.UI.PanelDoubleButtonInput)enteredItem).EditComponent.OnEditButtonClick += btnEdit_OnEditButtonClick;
                        // Añadimos los controles editables a la lista
                        inputViews.Add(((MIRITIA.Components.UI.PanelDoubleButtonInput)enteredItem).EditComponent);
                    }
                }
            }
            else
            {
                // Without list values the control is chosen by Type alone, and TEXT always uses
                // the vertical layout here, whatever the length of its content.
                if (item.Type == GISAttribute.AttributeType.TEXT)
                {
                    // Componentes de tipo texto
                    enteredItem = new MIRITIA.Components.UI.PanelTextInput(view.Context, MIRITIA.Components.UI.PanelInputLayout.vertical);
                    ((MIRITIA.Components.UI.PanelTextInput)enteredItem).EditComponent.Tag = index;
                    configPanelTextInput(((MIRITIA.Components.UI.PanelTextInput)enteredItem).EditComponent, item);
                    // Añadimos los controles editables a la lista
                    inputViews.Add(((MIRITIA.Components.UI.PanelTextInput)enteredItem).EditComponent);
                }
                else if (item.Type == GISAttribute.AttributeType.CHECK)
                {
                    // Componente de tipo interruptor
                    enteredItem = new MIRITIA.Components.UI.PanelSwitchInput(view.Context);
                    ((MIRITIA.Components.UI.PanelSwitchInput)enteredItem).SwitchComponent.Tag = index;
                    ((MIRITIA.Components.UI.PanelSwitchInput)enteredItem).SwitchComponent.Enabled = (item.Mode == GISAttribute.AttributeMode.EDITABLE);
                    // The switch was enabled just above only in EDITABLE mode, so READONLY shows
                    // as a disabled switch rather than through a ReadOnly flag.
                    if (item.Mode == GISAttribute.AttributeMode.INVISIBLE)
                    {
                        ((MIRITIA.Components.UI.PanelSwitchInput)enteredItem).SwitchComponent.Visibility = ViewStates.Invisible;
                    }
                    // For a CHECK attribute DefaultValue must be a boxed bool; without one the
                    // switch keeps its initial state.
                    if (item.DefaultValue != null)
                    {
                        ((MIRITIA.Components.UI.PanelSwitchInput)enteredItem).SwitchComponent.Checked = (bool)item.DefaultValue;
                    }
                    // Añadimos los controles editables a la lista
                    inputViews.Add(((MIRITIA.Components.UI.PanelSwitchInput)enteredItem).SwitchComponent);
                }
                else if (item.Type == GISAttribute.AttributeType.INTEGER)
                {
                    // Componente de tipo entero
                    enteredItem = new MIRITIA.Components.UI.PanelIntegerInput(view.Context);
                    ((MIRITIA.Components.UI.PanelIntegerInput)enteredItem).EditComponent.Tag = index;
                    configIntegerInput(((MIRITIA.Components.UI.PanelIntegerInput)enteredItem).EditComponent, item);
                    // Añadimos los controles editables a la lista
                    inputViews.Add(((MIRITIA.Components.UI.PanelIntegerInput)enteredItem).EditComponent);
                }
                else if (item.Type == GISAttribute.AttributeType.FLOAT)
                {
                    // Componente de tipo double
                    enteredItem = new MIRITIA.Components.UI.PanelDoubleInput(view.Context);
                    ((MIRITIA.Components.UI.PanelDoubleInput)enteredItem).EditComponent.Tag = index;
                    configDoubleInput(((MIRITIA.Components.UI.PanelDoubleInput)enteredItem).EditComponent, item);
                    // Añadimos los controles editables a la lista
                    inputViews.Add(((MIRITIA.Components.UI.PanelDoubleInput)enteredItem).EditComponent);
                }
            }
            
            // Añadimos los datos propios al componente
            if (enteredItem != null)
            {
                // The panel also gets the attribute index as Tag, but only the inner component is
                // in inputViews, and that is what the other methods look up.
                enteredItem.Tag = index;
                enteredItem.SetCaptionTextAppearance(enteredItem.Context, Resource.Style.BasePanelInputCaption);
                enteredItem.Caption = item.Prompt;
                // SetMargins takes pixels, so this 20 is not scaled by density, unlike the heading
                // margin. The cast requires the separator to already hold
                // LinearLayout.LayoutParams.
                if (separator)
                {
                    ((LinearLayout.LayoutParams)enteredItem.SeparatorLine.LayoutParameters).SetMargins(0, 0, 0, 20);
                    enteredItem.SeparatorLine.SetBackgroundColor(Resources.GetColor(Resource.Color.bluegrey));
                    enteredItem.Separator_Visibility = ViewStates.Visible;
                }
                else
                {
                    enteredItem.Separator_Visibility = ViewStates.Gone;
                }
                // Controls go into the section container; the root is used only when no container
                // is passed.
                if (container != null)
                    container.AddView(enteredItem);
                else
                    baseContainer.AddView(enteredItem);
            }
        }
        
        /// <summary>
        /// Configuración de un componente de tipo texto
        /// </summary>
        /// <param name="item"></param>
        /// <param name="attribute"></param>
        private void configPanelTextInput(MIRITIA.Components.UI.TextEdit item, GISAttribute attribute)
        {
            // READONLY makes the field read-only, and INVISIBLE hides it while keeping its space.
            item.SetTextAppearance(item.Context, Resource.Style.BasePanelInputText);
            item.ReadOnly = (attribute.Mode == GISAttribute.AttributeMode.READONLY);
            if (attribute.Mode == GISAttribute.AttributeMode.INVISIBLE)
            {
                item.Visibility = ViewStates.Invisible;
            }
            // For TEXT, DefaultValue must be a string; any other boxed type makes this cast throw.
            if (attribute.DefaultValue != null)
            {
                item.Text = ((string)attribute.DefaultValue);
            }
        }

        /// <summary>
        /// Configuración de un componente de tipo entero
        /// </summary>
        /// <param name="item"></param>
        /// <param name="attribute"></param>
        private void configIntegerInput(MIRITIA.Components.UI.IntegerEdit item, GISAttribute attribute)
        {
            item.SetTextAppearance(item.Context, Resource.Style.BasePanelInputText);
            item.ReadOnly = (attribute.Mode == GISAttribute.AttributeMode.READONLY);
            if (attribute.Mode == GISAttribute.AttributeMode.INVISIBLE)
            {
                item.Visibility = ViewStates.Invisible;
            }
            // A bound is copied only when present, and its check flag goes with it, so a
            // CheckMinValue without a MinValue has no effect. Bounds and default must be boxed
            // ints, since unboxing a long or double as int throws.
            if (attribute.MinValue != null)
            {
                item.MinValue = ((int)attribute.MinValue);
                item.CheckMinValue = attribute.CheckMinValue;
            }
            if (attribute.MaxValue != null)
            {
                item.MaxValue = ((int)attribute.MaxValue);
                item.CheckMaxValue = attribute.CheckMaxValue;
            }
            if (attribute.DefaultValue != null)
            {
                item.Value = ((int)attribute.DefaultValue);
            }
        }

        /// <summary>
        /// Configuración de un componente de tipo double
        /// </summary>
        /// <param name="item"></param>
        /// <param name="attribute"></param>
        private void configDoubleInput(MIRITIA.Components.UI.DoubleEdit item, GISAttribute attribute)
        {
            item.SetTextAppearance(item.Context, Resource.Style.BasePanelInputText);
            item.ReadOnly = (attribute.Mode == GISAttribute.AttributeMode.READONLY);
            if (attribute.Mode == GISAttribute.AttributeMode.INVISIBLE)
            {
                item.Visibility = ViewStates.Invisible;
            }
            // Same rules as the integer version, with doubles; a bound stored as a boxed int would
            // throw here, because unboxing needs the exact type.
            if (attribute.MinValue != null)
            {
                item.MinValue = ((double)attribute.MinValue);
                item.CheckMinValue = attribute.CheckMinValue;
            }
            if (attribute.MaxValue != null)
            {
                item.MaxValue = ((double)attribute.MaxValue);
                item.CheckMaxValue = attribute.CheckMaxValue;
            }
            if (attribute.DefaultValue != null)
            {
                item.Value = ((double)attribute.DefaultValue);
            }
        }

        // Variables para eventos y métodos de la ventana emergente con la lista de valores posibles
        int itemIndex = 4541;
        /// <summary>
        /// Stores the pressed edit's Tag, an attribute index, in itemIndex and keeps the control in
        /// item_selected. It then shows the attribute's list values in a DialogMenuList on the
        /// owner. itemSelected gets the choice later, so these two fields are the only link between
        /// the click and the selection, and a second click before choosing replaces them.
        /// </summary>
        private void btnEdit_OnEditButtonClick(object sender, EventArgs e)
        {
            itemIndex = (int)((View)sender).Tag;
            item_selected = null;

            // An index outside feature.Attributes leaves item_selected null and ends with
            // itemIndex at -1, so no popup opens and a later itemSelected call does nothing.
            if (itemIndex >= 0)
            {
                if (itemIndex < this.feature.Attributes.Count)
                {
                    item_selected = (View)sender;
                    // Obtenemos la vista del componente
                    GISAttribute item = this.feature.Attributes[itemIndex];
                    // A null attribute returns early with item_selected already set and itemIndex
                    // kept, and shows no popup.
                    if (item == null)
                        return;

                    List<MIRITIA.Components.UI.QuickAction> actions = new List<MIRITIA.Components.UI.QuickAction>();

                    // Recorremos la lista para construir la colección de acciones
                    for (int i = 0; i < item.ListValues.Count; i++)
                    {
                        // Nos aseguramos que el valor se añade en formato inglés
                        if (item.Type == GISAttribute.AttributeType.FLOAT)
                        {
                            // Entries are formatted as in addItem, so the popup shows the same
                            // text as the combo entries.
                            actions.Add(new MIRITIA.Components.UI.QuickAction(((double)item.ListValues[i]).ToString(nfs.nfi), i));
                        }
                        else
                        {
                            actions.Add(new MIRITIA.Components.UI.QuickAction(item.ListValues[i].ToString(), i));
                        }
                    }

                    // The popup width comes from a dimension resource, and itemSelected is wrapped
                    // as the callback for the chosen entry.
                    MIRITIA.Components.UI.Dialogs.DialogMenuList(owner, item.Prompt, actions, false, false, (int)Resources.GetDimension(Resource.Dimension.DialogMenuList_Width), new MIRITIA.Components.UI.Dialogs.DialogMenuListItemClick(itemSelected));
                    return;
                }
            }
            itemIndex = -1;
        }

        /// <summary>
        /// Writes ListValues[index] into item_selected, cast to the edit type that matches the
        /// attribute's Type. It relies on itemIndex and item_selected still describing the last
        /// button press. A CHECK type or a null item_selected changes nothing. Example: ListValues
        /// {10, 20} on an INTEGER attribute with index 1 sets the field's Value to 20; INTEGER and
        /// FLOAT entries must be boxed int and double for the casts.
        /// </summary>
        private void itemSelected(int index)
        {
            //Se comprueba si la vista relacionada con el clic está activa
            if (item_selected != null) 
            {
                if (itemIndex >= 0)
                {
                    if (itemIndex < this.feature.Attributes.Count)
                    {
                        // Obtenemos la vista del componente
                        GISAttribute item = this.feature.Attributes[itemIndex];
                        if (item != null)
                        {
                            // The switch compares the enum's integer values, so only these three
                            // types are handled.
                            switch ((int)item.Type)
                            {
                                case (int)GISAttribute.AttributeType.TEXT:
                                    ((MIRITIA.Components.UI.TextEdit)item_selected).Text = item.ListValues[index].ToString();
                                    break;

                                case (int)GISAttribute.AttributeType.INTEGER:
                                    ((MIRITIA.Components.UI.IntegerEdit)item_selected).Value = (int)item.ListValues[index];
                                    break;

                                case (int)GISAttribute.AttributeType.FLOAT:
                                    ((MIRITIA.Components.UI.DoubleEdit)item_selected).Value = (double)item.ListValues[index];
                                    break;
                            }
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Checks required fields in inputViews order and stops at the first empty one. It then
        /// shows a warning titled with that attribute's Prompt and a text from owner.labels, moves
        /// owner.Indicator to this fragment, focuses the control and returns false. It returns true
        /// when every required control has text, and on any exception returns result as it stood.
        /// </summary>
        internal bool ValidateInputs()
        {
            bool result = true;

            try
            {
                int controlIndex;
                GISAttribute item;
                View control;

                for (int i = 0; i < this.inputViews.Count; i++)
                {
                    control = this.inputViews[i];

                    // A control without a Tag cannot be tied to an attribute and is skipped.
                    if (control.Tag == null)
                        continue;

                    controlIndex = (int)control.Tag;

                    item = this.feature.Attributes[controlIndex];
                    // Optional attributes are never checked, and a Tag beyond feature.Attributes
                    // throws, which ends the loop through the catch.
                    if ((item == null) || (!item.Require)) continue;

                    // Fixed lists with values were built as combos, so only the combo text is
                    // checked and continue skips the type checks; a fixed list with no values
                    // falls through to the checks by type.
                    if ((item.FixedList) && (item.ListValues != null))
                    {
                        if (item.ListValues.Count > 0)
                        {
                            if (((MIRITIA.Components.UI.Combo)control).Text.Length <= 0)
                            {
                                result = false;
                                MIRITIA.Messages.MessageWarningOK(owner, item.Prompt, this.owner.labels[(int)AS_TextID.MessageNumberError]);
                                // Uses the fragment's own index, not controlIndex, so the
                                // indicator moves to this fragment as a whole.
                                owner.Indicator.SetCurrentItem(index);
                                ((MIRITIA.Components.UI.Combo)control).RequestFocus();
                                break;
                            }
                            continue;
                        }
                    }

                    // Only TEXT, INTEGER and FLOAT are checked, by whether their text is empty;
                    // numbers are judged by Text, not Value, so an entered 0 counts as filled, and
                    // a CHECK switch always passes.
                    if (item.Type == GISAttribute.AttributeType.TEXT)
                    {
                        if (((MIRITIA.Components.UI.TextEdit)control).Text.Length <= 0)
                        {
                            result = false;
                            MIRITIA.Messages.MessageWarningOK(owner, item.Prompt, this.owner.labels[(int)AS_TextID.MessageNumberError]);
                            owner.Indicator.SetCurrentItem(index);
                            ((MIRITIA.Components.UI.TextEdit)control).RequestFocus();
                            break;
                        }
                    }
                    else if (item.Type == GISAttribute.AttributeType.INTEGER)
                    {
                        if (((MIRITIA.Components.UI.IntegerEdit)control).Text.Length <= 0)
                        {
                            result = false;
                            MIRITIA.Messages.MessageWarningOK(owner, item.Prompt, this.owner.labels[(int)AS_TextID.MessageNumberError]);
                            owner.Indicator.SetCurrentItem(index);
                            ((MIRITIA.Components.UI.IntegerEdit)control).RequestFocus();
                            break;
                        }
                    }
                    else if (item.Type == GISAttribute.AttributeType.FLOAT)
                    {
                        if (((MIRITIA.Components.UI.DoubleEdit)control).Text.Length <= 0)
                        {
                            result = false;
                            MIRITIA.Messages.MessageWarningOK(owner, item.Prompt, this.owner.labels[(int)AS_TextID.MessageNumberError]);
                            owner.Indicator.SetCurrentItem(index);
                            ((MIRITIA.Components.UI.DoubleEdit)control).RequestFocus();
                            break;
                        }
                    }
                    
                }
            }
            catch { }
            return result;
        }

        internal string SerializeValues()
        {
            string result = "";

            try
            {
                // Record layout, as the shapefile import writes it: feature ID, the count of input
                // controls, then one "attribute ID, value" pair per control, joined by
                // FIELD_INNER_SEPARATOR, all pieces ended by FIELD_SEPARATOR. The count is
                // inputViews.Count, so it includes controls skipped below for a null Tag or an
                // unhandled type.
                result = this.feature.ID.ToString() + GIS.GISUtils.FIELD_SEPARATOR;
                result += inputViews.Count.ToString() + GIS.GISUtils.FIELD_SEPARATOR;

                int controlIndex;
                GISAttribute item;
                View control;
                for (int i = 0; i < inputViews.Count; i++)
                {
                    control = this.inputViews[i];

                    if (control.Tag == null)
                        continue;

                    controlIndex = (int)control.Tag;

                    item = this.feature.Attributes[controlIndex];
                    // A fixed list with values stores the combo text as shown, and continue keeps
                    // the same attribute from being written a second time by the type branches.
                    if (item.FixedList)
                    {
                        if (item.ListValues.Count > 0)
                        {
                            result += item.ID.ToString() + GIS.GISUtils.FIELD_INNER_SEPARATOR + ((MIRITIA.Components.UI.Combo)control).Text + GIS.GISUtils.FIELD_SEPARATOR;
                            continue;
                        }
                    }
                    if (item.Type == GISAttribute.AttributeType.TEXT)
                    {
                        result += item.ID.ToString() + GIS.GISUtils.FIELD_INNER_SEPARATOR + ((MIRITIA.Components.UI.TextEdit)control).Text + GIS.GISUtils.FIELD_SEPARATOR;
                    }
                    else if (item.Type == GISAttribute.AttributeType.INTEGER)
                    {
                        // Integer values use ToString() with no format provider, while FLOAT
                        // values use nfs.nfi, the same formatting addItem uses for list entries.
                        result += item.ID.ToString() + GIS.GISUtils.FIELD_INNER_SEPARATOR + ((MIRITIA.Components.UI.IntegerEdit)control).Value.ToString() + GIS.GISUtils.FIELD_SEPARATOR;
                    }
                    else if (item.Type == GISAttribute.AttributeType.FLOAT)
                    {
                        result += item.ID.ToString() + GIS.GISUtils.FIELD_INNER_SEPARATOR + ((MIRITIA.Components.UI.DoubleEdit)control).Value.ToString(nfs.nfi) + GIS.GISUtils.FIELD_SEPARATOR;
                    }
                    else if (item.Type == GISAttribute.AttributeType.CHECK)
                    {
                        string value;
                        // A switch is stored as GISUtils.RESULT_YES or RESULT_NO, and
                        // SetAttributeValue compares against RESULT_YES when reading it back.
                        if (((MIRITIA.Components.UI.SwitchButton)control).Checked)
                            value = GIS.GISUtils.RESULT_YES;
                        else
                            value = GIS.GISUtils.RESULT_NO;

                        result += item.ID.ToString() + GIS.GISUtils.FIELD_INNER_SEPARATOR + value + GIS.GISUtils.FIELD_SEPARATOR;
                    }
                }
            }
            catch { }
            // An exception partway through returns the text built up to that point, which then
            // lacks the remaining pairs.
            return result;
        }


        /// <summary>
        /// Finds the first control whose attribute ID equals id, writes value into it according to
        /// the attribute's kind and stops; if no attribute matches, nothing changes. Fixed-list
        /// text goes into the combo unchanged, and numbers are parsed with StringToInt and
        /// StringToDouble. Exceptions end the search without a report.
        /// </summary>
        internal void SetAttributeValue(int id, string value)
        {
            try
            {
                int controlIndex;
                GISAttribute item;
                View control;
                for (int i = 0; i < inputViews.Count; i++)
                {
                    control = this.inputViews[i];
                    // Null entries are skipped before the Tag is read.
                    if (control == null)
                        continue;

                    if (control.Tag == null)
                        continue;

                    controlIndex = (int)control.Tag;

                    item = this.feature.Attributes[controlIndex];
                    if ((long)item.ID == id)
                    {                    
                        if (item.FixedList)
                        {
                            ((MIRITIA.Components.UI.Combo)control).Text = value;
                            break;
                        }
                        if (item.Type == GISAttribute.AttributeType.TEXT)
                        {
                            ((MIRITIA.Components.UI.TextEdit)control).Text = value;
                            break;
                        }
                        else if (item.Type == GISAttribute.AttributeType.INTEGER)
                        {
                            ((MIRITIA.Components.UI.IntegerEdit)control).Value = MIRITIA.Core.Common.StringToInt(value);
                            break;
                        }
                        else if (item.Type == GISAttribute.AttributeType.FLOAT)
                        {
                            ((MIRITIA.Components.UI.DoubleEdit)control).Value = MIRITIA.Core.Common.StringToDouble(value);
                            break;
                        }
                        else if (item.Type == GISAttribute.AttributeType.CHECK)
                        {
                            ((MIRITIA.Components.UI.SwitchButton)control).Checked = (value == GIS.GISUtils.RESULT_YES);
                            break;
                        }
                        // For a type none of the branches handle, the search still stops at the
                        // first matching control, so a later control with the same ID is never
                        // filled.
                        break;
                    }
                }
            }
            catch { }
        }
    }
}
