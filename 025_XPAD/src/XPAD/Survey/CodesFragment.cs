using Android.App;
using Android.Content;
using Android.OS;
using Android.Support.V4.App;
using MIRITIA.Components;
using MIRITIA.Components.UI;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text;
using Surveying;
using XPAD.GIS;


namespace XPAD.Survey
{
    /// <summary>
    /// Fragmento que presenta los códigos topográficos del trabajo.
    /// </summary>
    public class CodesFragment : Android.Support.V4.App.Fragment, MIRITIA.Components.UI.PopupWindows.IActionItemClickListener, MIRITIA.Components.UI.PopupWindows.IPopupDismissListener
    {
        private const short LANDXML_SELECT = 1;
        private const short ASCII_SELECT = 2;

        /// <summary>
        /// Variable para manejar las vistas del fragmento.
        /// </summary>
        public Android.Views.View view;
        internal JobSurveyDataActivity JobActivity;
        /// <summary>
        /// Variable para manejar el adaptador de los códigos topográficos.
        /// </summary>
        internal CodesAdapter Adapter;
        /// <summary>
        /// Variable para manejar la lista de los códigos topográficos.
        /// </summary>
        internal Android.Widget.ListView CodesListView;
        /// <summary>
        /// Variable para manejar la vista que se muestra cuando la lista de códigos topográficos está vacía.
        /// </summary>
        internal Android.Widget.TextView EmptyLabel;
        /// <summary>
        /// Variable para manejar la vista de la cantidad de códigos topográficos.
        /// </summary>
        internal Android.Widget.TextView CountLabel;

        /// <summary>
        /// Variable para manejar el menú emergente.
        /// </summary>
        private MIRITIA.Components.UI.PopupMenu popupMenuCodes;
        /// <summary>
        /// Variable para manejar la vista que muestra el nombre de la biblioteca.
        /// </summary>
        private Android.Widget.TextView lbLibraryName;
        /// <summary>
        /// Variable para manejar el campo de trabajo.
        /// </summary>
        private CommandLineInvoker fieldJob;
        /// <summary>
        /// Variable para establecer si los códigos topográficos cambiaron.
        /// </summary>
        internal bool HasChanges;
        private string libraryNameToSave;
        private bool isLandXMLImporting;
        private string landXMLToImport;

        /// <summary>
        /// Parameterless constructor for recreation by the framework. It sets no activity or job,
        /// so the fields that the other constructor initialises stay null.
        /// </summary>
        public CodesFragment()
        {

        }

        /// <summary>
        /// Inicializa una nueva instancia de la clase <see cref="CodesFragment"/>.
        /// </summary>
        /// <param name="activity">Actividad de la fragmento.</param>
        public CodesFragment(JobSurveyDataActivity activity)
        {
            JobActivity = activity;
            fieldJob = activity.SurveyData;
            // Starts with no pending changes and an empty pending library name.
            HasChanges = ResourceIds.GetInt(185791) != 0;
            libraryNameToSave = "";
        }

        /// <summary>
        /// Método de destrucción de instancia.
        /// </summary>
        public override void OnDestroy()
        {
            // The adapter may be null if the view was never created.
            if (null != Adapter) Adapter.Dispose();
            base.OnDestroy();
        }

        /// <summary>
        /// Método invocado cuando se crea la instancia del fragmento.
        /// </summary>
        /// <param name="inflater">El objeto inflater.</param>
        /// <param name="container">El contenedor del fragmento.</param>
        /// <param name="savedInstanceState">Estado de la última instancia guardada.</param>
        /// <returns>La vista del fragmento de menú.</returns>
        public override Android.Views.View OnCreateView(Android.Views.LayoutInflater inflater, Android.Views.ViewGroup container, Android.OS.Bundle savedInstanceState)
        {
            view = inflater.Inflate(ResourceIds.GetInt(184907), container, ResourceIds.GetInt(184911) != 0);

            lbLibraryName = view.FindViewById<Android.Widget.TextView>(ResourceIds.GetInt(184915));
            lbLibraryName.Visibility = (Android.Views.ViewStates)ResourceIds.GetInt(184919);
            lbLibraryName.Text = fieldJob.LineStore.CurrentLibrary.Name;

            CodesListView = view.FindViewById<Android.Widget.ListView>(ResourceIds.GetInt(184923));
            CodesListView.FastScrollEnabled = ResourceIds.GetInt(184927) != 0;
            InitCodesAdapter();

            EmptyLabel = view.FindViewById<Android.Widget.TextView>(ResourceIds.GetInt(184931));
            EmptyLabel.Text = JobActivity.PageTitles[ResourceIds.GetInt(184935)];

            CountLabel = view.FindViewById<Android.Widget.TextView>(ResourceIds.GetInt(184939));

            UpdateEmptyState();

            // A popup exists from the start, so the Tag is available. showPopupMenu replaces it on
            // every row click.
            popupMenuCodes = new MIRITIA.Components.UI.PopupMenu((Android.Content.Context)base.Activity, (MIRITIA.Components.UI.PopupMenu.PopupAnchor)ResourceIds.GetInt(184943));

            return view;
        }

        /// <summary>
        /// Inicializa el adaptador de códigos topográficos.
        /// </summary>
        private void InitCodesAdapter()
        {
            // The adapter receives the library's list by reference. Its Count reads that list
            // directly, so adds and removes through CodeLibrary.CodesList show up after a refresh
            // without copying.
            Adapter = new CodesAdapter(JobActivity, fieldJob.CodeLibrary.CodesList, CodesListView);
            //se determina si la lista va a ser de selección simple o múltiple
            Adapter.MultiDelete = ResourceIds.GetInt(184947) != 0;

            // View-only jobs start the adapter in multi-select mode.
            if (JobActivity.IsViewOnly)
            {
                Adapter.SetMultiSelectMode();
            }

            Adapter.OnItemClick += new MIRITIA.Components.UI.AdvanceListViewAdapter.EventHandler_ItemClick(codesAdapter_OnItemClick);
            Adapter.OnStateChange += new MIRITIA.Components.UI.AdvanceListViewAdapter.EventHandler_StateChange(codesAdapter_OnStateChange);

            CodesListView.Adapter = Adapter;

        }

        /// <summary>
        /// Actualiza los valores que se muestran en la interfaz.
        /// </summary>
        internal void UpdateEmptyState()
        {
            // The list and the empty label have opposite visibility, chosen from the adapter
            // count. The count label is rewritten on every call.
            if (Adapter.Count > ResourceIds.GetInt(184951))
            {
                CodesListView.Visibility = (Android.Views.ViewStates)ResourceIds.GetInt(184955);
                EmptyLabel.Visibility = (Android.Views.ViewStates)ResourceIds.GetInt(184959);
            }
            else
            {
                CodesListView.Visibility = (Android.Views.ViewStates)ResourceIds.GetInt(184963);
                EmptyLabel.Visibility = (Android.Views.ViewStates)ResourceIds.GetInt(184967);
            }

            ((ToolBar)JobActivity.BottomBar).SetButtonVisibility(ResourceIds.GetInt(184971), (Android.Views.ViewStates)ResourceIds.GetInt(184975));

            CountLabel.Text = JobActivity.PageTitles[ResourceIds.GetInt(184979)] + StringTable.GetString2(10143) + Adapter.Count.ToString();
        }

        /// <summary>
        /// Método invocado cuando se hace click sobre un código topográfico de la lista.
        /// </summary>
        /// <param name="sender">El objeto desde donde se invoca el procedimiento.</param>
        /// <param name="e">Evento.</param>
        private void codesAdapter_OnItemClick(object sender, Android.Widget.AdapterView.ItemClickEventArgs e)
        {
            // Clicks open the popup only in the Normal state and only when one of the two job flag
            // masks matches. In multi-select state the adapter handles the click itself.
            if (Adapter.State == AdvanceListViewAdapter.AdapterState.Normal)
            {
                if (((int)JobActivity.SurveyDataFlags & ResourceIds.GetInt(184983)) == ResourceIds.GetInt(184987) ||
                    ((int)JobActivity.SurveyDataFlags & ResourceIds.GetInt(184991)) == ResourceIds.GetInt(184995))
                {
                    Adapter.ClearSelection();
                    // Exactly one row is highlighted while the popup is open.
                    Adapter.SetSelectedItem(e.Position, ResourceIds.GetInt(184999) != 0);
                    showPopupMenu(sender, e.Position);
                }
            }
        }

        /// <summary>
        /// Método invocado cuando el estado del adaptador cambia.
        /// </summary>
        /// <param name="state">Estado del adaptador.</param>
        private void codesAdapter_OnStateChange(AdvanceListViewAdapter.AdapterState state)
        {
            if (state == AdvanceListViewAdapter.AdapterState.Normal)
            {
                ((ToolBar)JobActivity.BottomBar).SetButtonVisibility(ResourceIds.GetInt(185003), (Android.Views.ViewStates)ResourceIds.GetInt(185007));
                ((ToolBar)JobActivity.BottomBar).SetButtonVisibility(ResourceIds.GetInt(185011), (Android.Views.ViewStates)ResourceIds.GetInt(185015));
            }
            else if ((int)state == ResourceIds.GetInt(185019))
            {
                ((ToolBar)JobActivity.BottomBar).SetButtonVisibility(ResourceIds.GetInt(185023), (Android.Views.ViewStates)ResourceIds.GetInt(185027));
                ((ToolBar)JobActivity.BottomBar).SetButtonVisibility(ResourceIds.GetInt(185031), (Android.Views.ViewStates)ResourceIds.GetInt(185035));
            }
            else if ((int)state == ResourceIds.GetInt(185039))
            {
                ((ToolBar)JobActivity.BottomBar).SetButtonVisibility(ResourceIds.GetInt(185043), (Android.Views.ViewStates)ResourceIds.GetInt(185047));
                ((ToolBar)JobActivity.BottomBar).SetButtonVisibility(ResourceIds.GetInt(185051), (Android.Views.ViewStates)ResourceIds.GetInt(185055));
                ((ToolBar)JobActivity.BottomBar).SetButtonVisibility(ResourceIds.GetInt(185059), (Android.Views.ViewStates)ResourceIds.GetInt(185063));
            }
        }

        internal void SaveChanges()
        {
            // Nothing is written when HasChanges is not set. GIS features are saved only when the
            // licence feature is present, and in that case the selection is also cleared.
            if (HasChanges)
            {
                fieldJob.CodeLibrary.SaveSurveyCodes();

                if (LicenseManager.IsFeatureTen())
                {
                    fieldJob.LibraryGIS.SaveGISFeatures();

                    Adapter.ClearSelection();
                }

                HasChanges = ResourceIds.GetInt(185067) != 0;
            }
        }

        internal void AddCode(SurveyCode code)
        {
            if (null != code)
            {
                fieldJob.CodeLibrary.CodesList.Add(code);

                HasChanges = ResourceIds.GetInt(185071) != 0;
                Adapter.ClearSelection();
                // Scrolls to the newly appended code, which is the last row.
                MIRITIA.Components.UI.Utils.EnsureVisible(CodesListView, Adapter.Count - ResourceIds.GetInt(185075));
                UpdateEmptyState();
            }
        }

        /// <summary>
        /// Método que lanza la actividad de edición de los códigos topográficos.
        /// </summary>
        /// <param name="position">Posición seleccionada dentro de la lista.</param>
        private void _EditCode(int position)
        {
            // Out-of-range positions do nothing, so a stale position after a list change cannot
            // open the editor.
            if (position >= ResourceIds.GetInt(185079))
            {
                if (position < Adapter.Count)
                {
                    SurveyCode surveyCode = Adapter.GetItem(position) as SurveyCode;

                    Intent i = new Intent(base.Activity, typeof(SurveyCodeActivity));
                    i.PutExtra(StringTable.GetString2(25646), ResourceIds.GetInt(185083) != 0);
                    // The position travels with the edit request so the result can be passed back
                    // to ReplaceCode at the same index.
                    i.PutExtra(StringTable.GetString2(14007), position);
                    i.PutExtra(StringTable.GetString2(28944), (Java.IO.ISerializable)surveyCode);

                    ((Activity)JobActivity).StartActivityForResult(i, (int)JobActivity.CodeSelectionRequest);
                }//end if
            }//end if
        }

        internal void ReplaceCode(int position, SurveyCode newCode)
        {
            if (null != newCode)
            {
                if (position >= ResourceIds.GetInt(185087))
                {
                    if (position < Adapter.Count)
                    {
                        // Assign copies into the existing instance, so the list keeps the same
                        // object and anything holding a reference to it sees the new values.
                        fieldJob.CodeLibrary.CodesList[position].Assign(newCode);

                        HasChanges = ResourceIds.GetInt(185091) != 0;
                        Adapter.ClearSelection();
                        MIRITIA.Components.UI.Utils.EnsureVisible(CodesListView, position);
                    }//end if
                }//end if
            }
        }

        /// <summary>
        /// Método que elimina el código topográfico seleccionado.
        /// </summary>
        /// <param name="position">Posición seleccionada dentro de la lista.</param>
        private void _RemoveCode(int position)
        {
            if (position >= ResourceIds.GetInt(185095))
            {
                if (position < Adapter.Count)
                {
                    MIRITIA.Messages.MessageWarningYesNo((Android.Content.Context)base.Activity,
                        JobActivity.PageTitles[ResourceIds.GetInt(185099)],
                        JobActivity.PageTitles[ResourceIds.GetInt(185103)],
                        new MIRITIA.Messages.MessageProc(delApp_ClickOnDicision_RemoveCode));
                }
            }//end if
        }

        /// <summary>
        /// Método invocado cuando se confirma la decisión de eliminar un código topográfico.
        /// </summary>
        /// <param name="dialogButton">Botón del diálogo.</param>
        private void delApp_ClickOnDicision_RemoveCode(MIRITIA.Messages.DialogButton dialogButton)
        {
            if ((int)dialogButton == ResourceIds.GetInt(185107))
            {
                // The row position is read back from the popup Tag set in showPopupMenu, because
                // the dialog callback does not receive it. It is checked against the bounds again
                // because the list can change while the dialog is open.
                int position = (int)popupMenuCodes.Tag;
                if (position >= ResourceIds.GetInt(185111))
                {
                    if (position < Adapter.Count)
                    {
                        HasChanges = ResourceIds.GetInt(185115) != 0;
                        fieldJob.CodeLibrary.CodesList.RemoveAt(position);
                        Adapter.ClearSelection();
                        MIRITIA.Components.UI.Utils.EnsureVisible(CodesListView, position);
                    }
                }
                // The empty state is refreshed even when the position check fails, so the count
                // label always follows the list after a Yes.
                UpdateEmptyState();
            }
            else
            {
                // Answering No only drops the row highlight that stayed on while the confirmation
                // was shown.
                Adapter.ClearSelection();
            }
        }

        internal void DeleteCheckedCodes(MIRITIA.Messages.DialogButton dialogButton)
        {
            if ((int)dialogButton == ResourceIds.GetInt(185119))
            {
                //selección múltiple
                int count = Adapter.CheckedItems.Count;
                // Checked items are walked from the last index to the first. List.Remove deletes
                // the first element equal to each checked code, so the loop removes by object
                // rather than by position.
                for (int i = count - ResourceIds.GetInt(185123); i >= ResourceIds.GetInt(185135); i -= ResourceIds.GetInt(185131))
                {
                    SurveyCode surveyCode = Adapter.CheckedItems[i] as SurveyCode;

                    if (null != surveyCode)
                    {
                        fieldJob.CodeLibrary.CodesList.Remove(surveyCode);
                        HasChanges = ResourceIds.GetInt(185127) != 0;
                    }
                }

                Adapter.ClearSelection();
                // After a multiple delete the list scrolls back to a fixed position, because the
                // removed rows could have been anywhere.
                MIRITIA.Components.UI.Utils.EnsureVisible(CodesListView, ResourceIds.GetInt(185139));
                UpdateEmptyState();
            }
            else
            {
                Adapter.ClearSelection();
            }
        }

        /// <summary>
        /// Método que solicita el nombre de la nueva biblioteca.
        /// </summary>
        internal void PromptLibraryName()
        {
            MIRITIA.Messages.MessagePrompt_Text((Android.Content.Context)JobActivity,
                JobActivity.PageTitles[ResourceIds.GetInt(185143)],
                JobActivity.PageTitles[ResourceIds.GetInt(185147)],
                new MIRITIA.Messages.MessagePromptTextProc(_DeleteLibrary));
        }

        /// <summary>
        /// Método invocado cuando se confirma el nombre de la nueva biblioteca.
        /// </summary>
        /// <param name="dialogButton">Botón del diálogo.</param>
        /// <param name="text">Valor ingresado.</param>
        private void _DeleteLibrary(MIRITIA.Messages.DialogButton dialogButton, string text)
        {
            if ((int)dialogButton == ResourceIds.GetInt(185151))
            {
                if (MIRITIA.Core.Common.ValidName(text))
                {
                    // The name is kept in a field because the Yes/No callback receives only the
                    // button. DeleteLibrary_YesNo reads it from libraryNameToSave.
                    libraryNameToSave = text;

                    if (fieldJob.CodeLibrary.LibraryExists(text))
                    {
                        MIRITIA.Messages.MessageWarningYesNo((Android.Content.Context)JobActivity,
                            JobActivity.PageTitles[ResourceIds.GetInt(185155)],
                            JobActivity.PageTitles[ResourceIds.GetInt(185159)] + MIRITIA.Core.Common.CRCR + JobActivity.PageTitles[ResourceIds.GetInt(185163)],
                            new MIRITIA.Messages.MessageProc(DeleteLibrary_YesNo));
                    }//end if
                    else
                    {
                        // When no library has this name there is nothing to confirm, so the
                        // callback is called directly with a button value that stands for
                        // confirmation.
                        DeleteLibrary_YesNo((MIRITIA.Messages.DialogButton)ResourceIds.GetInt(185167));
                    }
                }//end if
                else
                {
                    MIRITIA.Messages.MessageWarningOK((Android.Content.Context)JobActivity,
                        JobActivity.PageTitles[ResourceIds.GetInt(185171)],
                        JobActivity.PageTitles[ResourceIds.GetInt(185175)]);
                }//end if
            }//end if
        }

        /// <summary>
        /// Método invocado cuando se confirma la creación de la biblioteca, eliminando la existente con el mismo nombre.
        /// </summary>
        /// <param name="dialogButton">Respuesta del usuario.</param>
        private void DeleteLibrary_YesNo(MIRITIA.Messages.DialogButton dialogButton)
        {
            // Despite its name this creates a new library. Any existing library with the chosen
            // name is deleted first. The codes are then reset, the store is renamed and updated,
            // and the label is refreshed.
            if ((int)dialogButton == ResourceIds.GetInt(185179))
            {
                // Y luego eliminamos la biblioteca existente
                if (fieldJob.CodeLibrary.LibraryExists(libraryNameToSave))
                {
                    fieldJob.CodeLibrary.DeleteLibrary(libraryNameToSave);
                }//end if

                //reiniciamos la biblioteca actual
                fieldJob.CodeLibrary.ClearAll();
                //actualizamos el nombre de la biblioteca
                fieldJob.LineStore.CurrentLibrary.Name = libraryNameToSave;
                //actualizamos la biblioteca actual
                fieldJob.LineStore.Save(fieldJob.Database);
                //mostramos el nombre de la biblioteca
                lbLibraryName.Text = fieldJob.LineStore.CurrentLibrary.Name;
                //refrescamos el lístado de códigos topográficos
                InitCodesAdapter();
                //actualizamos el contador
                UpdateEmptyState();

                // This resumes a LandXML import into a new library that was held back until the
                // name was confirmed, see ImportLibraryFile.
                if (isLandXMLImporting)
                {
                    ImportLandXML(landXMLToImport);
                }
            }//end if
        }

        /// <summary>
        /// Método que abre el diálogo de selección de archivos.
        /// </summary>
        /// <param name="context">Contexto desde donde se invoca.</param>
        /// <param name="filter">Filtro de archivos.</param>
        /// <param name="requestCode">Código de la solicitud.</param>
        private void gotoSelectFile(Android.Content.Context context, string filter, int requestCode)
        {
            Intent intent = new Intent(context, typeof(MIRITIA.FileDialogs.OpenFileActivity));
            // The start folder is set only for the request codes listed here. Other request codes
            // open the file dialog at its own default location.
            if (requestCode == JobActivity.CodeTextRequest)
            {
                intent.PutExtra(StringTable.GetString2(245), MainActivity.AppDataFolder + StringTable.GetString2(14967));
            }//end if
            else if (requestCode == JobActivity.CodeLabelRequest || requestCode == JobActivity.CodeFilterRequest || requestCode == JobActivity.CodeSearchRequest || requestCode == JobActivity.CodeNameRequest)
            {
                intent.PutExtra(StringTable.GetString2(245), System.IO.Path.GetDirectoryName(JobActivity.SurveyData.FilePath));
            }//end else if
            intent.PutExtra(StringTable.GetString2(1894), filter);
            intent.PutExtra(StringTable.GetString2(2107), CommandLineInvoker.CloudClientId + StringTable.GetString2(966) + CommandLineInvoker.AppFolder);
            intent.PutExtra(StringTable.GetString2(2136), CommandLineInvoker.CloudClientId);
            // This flag depends only on whether the request is a library-text request. It is
            // derived by comparison so that the same rule serves every caller.
            intent.PutExtra(StringTable.GetString2(3615), (requestCode == JobActivity.CodeTextRequest ? 1 : 0) == ResourceIds.GetInt(185183));

            ((Activity)JobActivity).StartActivityForResult(intent, requestCode);
        }

        /// <summary>
        /// Método que prepara la selección de un archivo de biblioteca.
        /// </summary>
        internal void ChooseLibraryFile()
        {
            gotoSelectFile(JobActivity, StringTable.GetString2(15002), JobActivity.CodeTextRequest);
        }

        /// <summary>
        /// Método que establece la biblioteca actual a partir de la ruta de un archivo.
        /// </summary>
        /// <param name="filePath">Ruta del archivo de la biblioteca.</param>
        internal void SetLibraryFromPath(string filePath)
        {
            if (filePath.Length > ResourceIds.GetInt(185187))
            {
                // Pending edits are saved before the reset, so they go to the library that is
                // being left and not to the one being opened.
                SaveChanges();

                fieldJob.CodeLibrary.ClearAll();
                // Only the bare file name becomes the library name. For example,
                // "/data/libs/Roads.txt" gives "Roads".
                filePath = System.IO.Path.GetFileNameWithoutExtension(System.IO.Path.GetFileName(filePath));
                fieldJob.LineStore.CurrentLibrary.Name = filePath;
                fieldJob.LineStore.Save(fieldJob.Database);
                lbLibraryName.Text = fieldJob.LineStore.CurrentLibrary.Name;
                InitCodesAdapter();
                UpdateEmptyState();
            }//end if
        }

        /// <summary>
        /// Método que prepara el nombre de la biblioteca para guardar.
        /// </summary>
        internal void PromptSaveLibraryAs()
        {
            MIRITIA.Messages.MessagePrompt_Text((Android.Content.Context)JobActivity,
                JobActivity.PageTitles[ResourceIds.GetInt(185191)],
                JobActivity.PageTitles[ResourceIds.GetInt(185195)],
                new MIRITIA.Messages.MessagePromptTextProc(SaveAsLibrary));
        }

        /// <summary>
        /// Método invocado cuando se confirma la acción del nombre de la biblioteca para guardar.
        /// </summary>
        /// <param name="dialogButton">Botón del diálogo.</param>
        /// <param name="text">Valor ingresado.</param>
        private void SaveAsLibrary(MIRITIA.Messages.DialogButton dialogButton, string text)
        {
            if ((int)dialogButton == ResourceIds.GetInt(185199))
            {
                if (MIRITIA.Core.Common.ValidName(text))
                {
                    libraryNameToSave = text;

                    if (fieldJob.CodeLibrary.LibraryExists(text))
                    {
                        MIRITIA.Messages.MessageWarningYesNo((Android.Content.Context)JobActivity,
                            JobActivity.PageTitles[ResourceIds.GetInt(185203)],
                            JobActivity.PageTitles[ResourceIds.GetInt(185207)] + MIRITIA.Core.Common.CRCR + JobActivity.PageTitles[ResourceIds.GetInt(185211)],
                            new MIRITIA.Messages.MessageProc(SaveAsLibrary_YesNo));
                    }//end if
                    else
                    {
                        SaveAsLibrary_YesNo((MIRITIA.Messages.DialogButton)ResourceIds.GetInt(185215));
                    }
                }//end if
                else
                {
                    MIRITIA.Messages.MessageWarningOK((Android.Content.Context)JobActivity,
                        JobActivity.PageTitles[ResourceIds.GetInt(185219)],
                        JobActivity.PageTitles[ResourceIds.GetInt(185223)]);
                }//end else
            }//end if
        }

        /// <summary>
        /// Método invocado cuando se confirma el guardado de la biblioteca.
        /// </summary>
        /// <param name="dialogButton">Botón del diálogo.</param>
        private void SaveAsLibrary_YesNo(MIRITIA.Messages.DialogButton dialogButton)
        {
            if ((int)dialogButton == ResourceIds.GetInt(185227))
            {
                // Pending edits are written first, so the copy saved under the new name includes
                // them. Afterwards the store points at the new name.
                SaveChanges();

                fieldJob.CodeLibrary.SaveAsLibrary(libraryNameToSave);
                //actualizamos el nombre de la biblioteca
                fieldJob.LineStore.CurrentLibrary.Name = libraryNameToSave;
                //actualizamos la biblioteca actual
                fieldJob.LineStore.Save(fieldJob.Database);
                //mostramos el nombre de la biblioteca
                lbLibraryName.Text = fieldJob.LineStore.CurrentLibrary.Name;
            }//end if
        }

        /// <summary>
        /// Método que prepara la selección de una biblioteca Landxml.
        /// </summary>
        /// <param name="code">Determina si la importación se hace en una biblioteca nueva.</param>
        internal void ShowImportDialog(bool code)
        {
            isLandXMLImporting = code;

            gotoSelectFile(JobActivity, StringTable.GetString2(33363), JobActivity.CodeNameRequest);
        }

        /// <summary>
        /// Método que importa una biblioteca Landxml.
        /// </summary>
        /// <param name="filePath">Ruta del archivo Landxml.</param>
        internal void ImportLibraryFile(string filePath)
        {
            if (System.IO.File.Exists(filePath))
            {
                landXMLToImport = filePath;

                // When importing into a new library, the path is only stored here. The import runs
                // after the library name prompt succeeds, from DeleteLibrary_YesNo. If the prompt
                // is cancelled, the import does not run and the stored path stays until
                // ResetVarsLandXML.
                if (isLandXMLImporting)
                {
                    PromptLibraryName();
                }
                else
                {
                    ImportLandXML(filePath);
                }//end else
            }//end if
        }

        /// <summary>
        /// Método que importa una biblioteca Landxml.
        /// </summary>
        /// <param name="filePath">Ruta del archivo Landxml.</param>
        private void ImportLandXML(string filePath)
        {
            MIRITIA.ImportExport.TLandXML tLandXML = new MIRITIA.ImportExport.TLandXML((Android.Content.Context)JobActivity, filePath);
            // Each imported code is passed to CodeLibrary.AddSurveyCodeExternal, and the list
            // shown is refreshed afterwards.
            tLandXML.ImportCodes(new MIRITIA.ImportExport.TExternal_AddSurveyCode(fieldJob.CodeLibrary.AddSurveyCodeExternal));

            Adapter.ClearSelection();
            UpdateEmptyState();
            HasChanges = ResourceIds.GetInt(185231) != 0;

            // The import flags are cleared after each import, so a later library creation does not
            // repeat this import.
            ResetVarsLandXML();
        }

        /// <summary>
        /// Método que inicializa las variables asociadas a la importación de Landxml.
        /// </summary>
        public void ResetVarsLandXML()
        {
            isLandXMLImporting = ResourceIds.GetInt(185235) != 0;
            landXMLToImport = "";
        }

        /// <summary>
        /// Método que cancela la selección de un código topográfico.
        /// </summary>
        internal void ResetSelection()
        {
            Adapter.ClearSelection();
            UpdateEmptyState();
            // Cancelling a selection also marks the library as changed.
            HasChanges = ResourceIds.GetInt(185239) != 0;
        }

        /// <summary>
        /// Método que prepara la selección de un archivo Landxml.
        /// </summary>
        internal void ChooseLandXmlFile()
        {
            gotoSelectFile(JobActivity, StringTable.GetString2(33416), JobActivity.CodeLabelRequest);
        }

        /// <summary>
        /// Método que abre la importación de una biblioteca ASCII.
        /// </summary>
        /// <param name="filePath">Ruta del archivo ASCII.</param>
        internal void OpenAsciiImport(string filePath)
        {
            if (System.IO.File.Exists(filePath))
            {
                Intent intent = new Intent((Android.Content.Context)JobActivity, typeof(XPAD.ImportExport.ImportASCIIActivity));
                intent.PutExtra(StringTable.GetString2(3799), filePath);
                intent.PutExtra(StringTable.GetString2(33716), ResourceIds.GetInt(185243) != 0);
                intent.PutExtra(StringTable.GetString2(33749), (short)ResourceIds.GetInt(185247));

                Activity parent = (Activity)JobActivity;
                // The result of the ASCII import comes back through this request code, and
                // OnAsciiImportReturned refreshes the list.
                parent.StartActivityForResult(intent, (int)JobActivity.CodeResetRequest);
            }//end if
        }

        /// <summary>
        /// Método invocado al volver de la importación ASCII.
        /// </summary>
        internal void OnAsciiImportReturned()
        {
            Adapter.ClearSelection();
            UpdateEmptyState();
            HasChanges = ResourceIds.GetInt(185251) != 0;
        }

        /// <summary>
        /// Método que prepara la selección de un archivo de texto.
        /// </summary>
        internal void ChooseTextFile()
        {
            gotoSelectFile(JobActivity, StringTable.GetString2(33416), JobActivity.CodeFilterRequest);
        }

        /// <summary>
        /// Método que lanza la importación desde un archivo de texto.
        /// </summary>
        /// <param name="filePath">Ruta del archivo.</param>
        internal void RunTextImport(string filePath)
        {
            Java.Lang.String[] args = new Java.Lang.String[ResourceIds.GetInt(185255)];
            args[ResourceIds.GetInt(185259)] = new Java.Lang.String(filePath);

            // The file is read on the task's background work. _CompleteImportCodeLib runs when it
            // finishes, and it refreshes only on success.
            Android.OS.AsyncTask<Java.Lang.String, int, bool> _importingTaskCodeLib = new MIRITIA.Dialogs.ProgressDialogTask(
                (Android.Content.Context)JobActivity,
                JobActivity.PageTitles[ResourceIds.GetInt(185263)],
                JobActivity.PageTitles[ResourceIds.GetInt(185267)],
                new MIRITIA.Dialogs.ProgressDialogTaskMainProc(_TaskImportCodeLib),
                new MIRITIA.Dialogs.ProgressDialogTaskCompleteProc(_CompleteImportCodeLib),
                ResourceIds.GetInt(185271) != 0,
                (MIRITIA.Dialogs.ProgressDialogTaskCancelProc)null).Execute(args);
        }

        /// <summary>
        /// Método que convierte un valor hexadecimal en un color.
        /// </summary>
        /// <param name="hex">Valor hexadecimal a convertir.</param>
        /// <returns>El color obtenido, o negro si el valor no es válido.</returns>
        public static System.Drawing.Color GetColorFromHexValue(string hex)
        {
            System.Drawing.Color colorFromInt = System.Drawing.Color.Black;
            try
            {
                // Convert.ToInt32 accepts only bases 2, 8, 10 and 16. In base 16, "FF8000" gives
                // 0x00FF8000, which FromArgb splits into R=255, G=128, B=0 with alpha 0. Text that
                // is malformed or too large for Int32 throws and falls back to black.
                int colorRGB = Convert.ToInt32(hex, ResourceIds.GetInt(185275));
                colorFromInt = System.Drawing.Color.FromArgb(colorRGB);
            }
            catch
            {
                colorFromInt = System.Drawing.Color.Black;
            }
            return colorFromInt;
        }

        /// <summary>
        /// Método que importa una biblioteca desde un archivo de texto (Tarea).
        /// </summary>
        /// <param name="update">Evento.</param>
        /// <param name="args">Argumentos.</param>
        /// <returns>Resultado de la operación.</returns>
        private bool _TaskImportCodeLib(MIRITIA.Dialogs.ProgressDialogTaskUpdateProgressProc update, params Java.Lang.String[] args)
        {
            string filePath = args[ResourceIds.GetInt(185279)].ToString();

            // The file is read with the ANSI code page of a fixed culture rather than the device
            // default, so accented text in the library decodes the same way on every device.
            System.Globalization.CultureInfo culture = new System.Globalization.CultureInfo(StringTable.GetString2(33768));
            System.Text.Encoding ANSIenc = System.Text.Encoding.GetEncoding(culture.TextInfo.ANSICodePage);

            bool result = ResourceIds.GetInt(185283) != 0;

            System.IO.FileInfo f = new System.IO.FileInfo(filePath);

            long size = f.Length;

            System.IO.StreamReader file = new System.IO.StreamReader(filePath, ANSIenc);

            try
            {
                string line = file.ReadLine();
                int i = ResourceIds.GetInt(185287);

                SurveyCode surveyCode = null;
                string nameGISFeature = "";

                long nWorising = ResourceIds.GetInt(185291);
                while (null != line)
                {
                    i += ResourceIds.GetInt(185295);
                    // The progress numerator adds each line's character count plus a fixed
                    // allowance for the line break. It is divided by the file size in bytes, so
                    // the percentage is approximate whenever characters and bytes differ. An empty
                    // file gives size 0, and the division only runs if a progress update is
                    // reached.
                    nWorising = nWorising + line.Length + ResourceIds.GetInt(185299);

                    // Progress is reported only every Nth line so the progress dialog is not
                    // flooded with updates.
                    if (i % ResourceIds.GetInt(185303) == 0)
                    {
                        if (null != update)
                        {
                            update((int)(ResourceIds.GetDouble(185307) * nWorising / size));
                        }//end if
                    }//end if

                    // Lines up to the counter threshold are skipped as header rows. The check
                    // comes after the counter increment, so the first line is counted as line one
                    // or later, depending on the starting value.
                    if (i > ResourceIds.GetInt(185315))
                    {
                        char[] separators = new char[ResourceIds.GetInt(185319)];
                        separators[ResourceIds.GetInt(185323)] = (char)ResourceIds.GetInt(185327);
                        string[] res = line.Split(separators);
                        if (res.Length >= ResourceIds.GetInt(185331))
                        {

                            // A row with a non-empty code field starts or selects a code. An empty
                            // code field with the marker value is an attribute row for the last
                            // code and the GIS feature name remembered from it. nameGISFeature and
                            // surveyCode therefore carry state from one line to the next, and the
                            // order of rows in the file matters.
                            if (res[ResourceIds.GetInt(185335)].Length > ResourceIds.GetInt(185339))
                            {
                                // An existing code is reused through the out parameter. Its
                                // description and layer are overwritten only when the marker field
                                // matches. The GIS feature name is refreshed in either case.
                                if (!fieldJob.CodeLibrary.FindCode(res[ResourceIds.GetInt(185343)], null, out surveyCode))
                                {
                                    surveyCode = new SurveyCode();
                                    surveyCode.Code = res[ResourceIds.GetInt(185347)];
                                    surveyCode.Description = res[ResourceIds.GetInt(185351)];
                                    surveyCode.LayerName = res[ResourceIds.GetInt(185355)];
                                    nameGISFeature = res[ResourceIds.GetInt(185359)];
                                    AddCodeOnUiThread(surveyCode);
                                    HasChanges = ResourceIds.GetInt(185363) != 0;
                                }
                                else if (res[ResourceIds.GetInt(185367)] == StringTable.GetString2(33779))
                                {
                                    surveyCode.Description = res[ResourceIds.GetInt(185371)];
                                    surveyCode.LayerName = res[ResourceIds.GetInt(185375)];
                                }
                                nameGISFeature = res[ResourceIds.GetInt(185379)];
                            }//end if
                            else if (res[ResourceIds.GetInt(185383)] == StringTable.GetString2(33784))
                            {
                                if (res[ResourceIds.GetInt(185387)].Length > ResourceIds.GetInt(185391))
                                {
                                    // Attribute rows are applied only once a feature name and a
                                    // code are both known. Rows that come before any code row are
                                    // skipped silently here, unlike in the GIS store import.
                                    if (nameGISFeature.Length > ResourceIds.GetInt(185395) && null != surveyCode)
                                    {
                                        surveyCode.FeatureName = nameGISFeature;
                                        GISFeature GISFeature;
                                        if (!fieldJob.LibraryGIS.FindFeature(nameGISFeature, out GISFeature))
                                        {
                                            GISFeature = new GISFeature();
                                            GISFeature.ID = fieldJob.Database.IncrementCounter();
                                            GISFeature.Name = nameGISFeature;
                                            fieldJob.LibraryGIS.Features.Add(GISFeature);
                                            HasChanges = ResourceIds.GetInt(185399) != 0;
                                        }//end if
                                        if (null != GISFeature)
                                        {
                                            GISAttribute GISAttribute;
                                            if (!GISFeature.FindAttribute(res[ResourceIds.GetInt(185403)], out GISAttribute))
                                            {
                                                GISAttribute = new GISAttribute();
                                                GISAttribute.ID = fieldJob.Database.IncrementCounter();
                                                GISAttribute.Name = res[ResourceIds.GetInt(185407)];
                                                GISAttribute.Prompt = res[ResourceIds.GetInt(185411)];
                                                GISAttribute.Type = (GISAttributeType)ResourceIds.GetInt(185415);
                                                if (res[ResourceIds.GetInt(185419)].Length > ResourceIds.GetInt(185423))
                                                {
                                                    GISAttribute.Type = (GISAttributeType)ResourceIds.GetInt(185427);
                                                    GISAttribute.DefaultValue = ResourceIds.GetInt(185431);
                                                }//end if
                                                GISFeature.Attributes.Add(GISAttribute);
                                                HasChanges = ResourceIds.GetInt(185435) != 0;
                                            }//end if
                                        }//end if
                                    }//end if
                                }//end if
                            }//end else if
                        }//end if
                    }//end if
                    line = file.ReadLine();
                }

                // result becomes the success value only when the loop finishes. Any exception is
                // swallowed by the empty catch, so the method returns the initial value and
                // _CompleteImportCodeLib skips the UI refresh. Codes added before the failure
                // remain in the list.
                result = ResourceIds.GetInt(185439) != 0;
            }
            catch
            {
            }
            finally
            {
                // The reader is closed on both the success path and the swallowed-exception path.
                if (null != file) file.Close();
            }

            return result;
        }

        /// <summary>
        /// Método que una vez finalizada la tarea de importación actualiza la lista de códigos.
        /// </summary>
        /// <param name="result">Resultado del proceso.</param>
        private void _CompleteImportCodeLib(bool result)
        {
            if (result)
            {
                Adapter.ClearSelection();

                UpdateEmptyState();

                HasChanges = ResourceIds.GetInt(185443) != 0;
            }//end if

        }

        /// <summary>
        /// Adds a code to the list on the UI thread and waits until it has been added.
        /// </summary>
        /// <param name="code">Code to add.</param>
        private void AddCodeOnUiThread(SurveyCode code)
        {
            using (System.Threading.ManualResetEventSlim done = new System.Threading.ManualResetEventSlim(false))
            {
                ((Activity)JobActivity).RunOnUiThread(() =>
                {
                    try
                    {
                        fieldJob.CodeLibrary.CodesList.Add(code);
                    }
                    finally
                    {
                        done.Set();
                    }
                });
                done.Wait();
            }
        }

        /// <summary>
        /// Método que prepara la selección de un archivo ASCII.
        /// </summary>
        internal void ChooseAsciiFile()
        {
            gotoSelectFile(JobActivity, StringTable.GetString2(33416), JobActivity.CodeSearchRequest);
        }

        /// <summary>
        /// Método que lanza la importación desde un archivo ASCII.
        /// </summary>
        /// <param name="filePath">Ruta del archivo.</param>
        internal void RunAsciiImport(string filePath)
        {
            Java.Lang.String[] args = new Java.Lang.String[ResourceIds.GetInt(185447)];
            args[ResourceIds.GetInt(185451)] = new Java.Lang.String(filePath);

            // Same flow as the text import, using the GIS store parser.
            Android.OS.AsyncTask<Java.Lang.String, int, bool> _importingTaskGSB = new MIRITIA.Dialogs.ProgressDialogTask(
                (Android.Content.Context)JobActivity,
                JobActivity.PageTitles[ResourceIds.GetInt(185455)],
                JobActivity.PageTitles[ResourceIds.GetInt(185459)],
                new MIRITIA.Dialogs.ProgressDialogTaskMainProc(_TaskImportGSB),
                new MIRITIA.Dialogs.ProgressDialogTaskCompleteProc(_CompleteImportGSB),
                ResourceIds.GetInt(185463) != 0,
                (MIRITIA.Dialogs.ProgressDialogTaskCancelProc)null).Execute(args);
        }

        /// <summary>
        /// Método que realiza la importación GISStore (Tarea).
        /// </summary>
        /// <param name="update">Evento.</param>
        /// <param name="args">Argumentos.</param>
        /// <returns>Resultado de la operación.</returns>
        private bool _TaskImportGSB(MIRITIA.Dialogs.ProgressDialogTaskUpdateProgressProc update, params Java.Lang.String[] args)
        {
            string filePath = args[ResourceIds.GetInt(185467)].ToString();

            bool result = ResourceIds.GetInt(185471) != 0;

            System.IO.FileInfo f = new System.IO.FileInfo(filePath);

            long size = f.Length;

            System.IO.StreamReader file = new System.IO.StreamReader(filePath);

            try
            {
                string line = file.ReadLine();
                int i = ResourceIds.GetInt(185475);
                SurveyCode surveyCode = null;

                long nWorising = ResourceIds.GetInt(185479);
                bool isListVersion = (byte)ResourceIds.GetInt(185483) != 0;

                while (null != line)
                {
                    i += ResourceIds.GetInt(185487);
                    nWorising = nWorising + line.Length + ResourceIds.GetInt(185491);

                    if (i % ResourceIds.GetInt(185495) == 0)
                    {
                        if (null != update)
                        {
                            update((int)(ResourceIds.GetDouble(185499) * nWorising / size));
                        }//end if
                    }//end if

                    // Code rows pass through DecodeString before splitting, so separators inside
                    // the delimited description are swapped out and do not cut the row into extra
                    // fields. Line 925 swaps them back once the fields are separated.
                    if (line.StartsWith(StringTable.GetString2(33789)))
                    {
                        line = DecodeString(line);
                        char[] separators = new char[ResourceIds.GetInt(185507)];
                        separators[ResourceIds.GetInt(185511)] = (char)ResourceIds.GetInt(185515);
                        string[] res = line.Split(separators);
                        if (res.Length > ResourceIds.GetInt(185519))
                        {
                            if (!fieldJob.CodeLibrary.FindCode(res[ResourceIds.GetInt(185523)], null, out surveyCode))
                            {
                                surveyCode = new SurveyCode();
                                surveyCode.Code = res[ResourceIds.GetInt(185527)];
                                surveyCode.Description = res[ResourceIds.GetInt(185531)].Replace(StringTable.GetString2(33796), StringTable.GetString2(2246));
                                surveyCode.LayerName = res[ResourceIds.GetInt(185535)];
                                System.Drawing.Color color = GetColorFromHexValue(res[ResourceIds.GetInt(185539)]);
                                // The imported colour is mapped to the nearest palette colour and
                                // only R, G and B are passed, so any alpha in the hex value has no
                                // effect.
                                surveyCode.Color = MIRITIA.Cad.XCAD.FindNearestColor(color.R, color.G, color.B);
                                surveyCode.Type = _ExTypeSurveyCode(res[ResourceIds.GetInt(185543)]);
                                AddCodeOnUiThread(surveyCode);
                                HasChanges = ResourceIds.GetInt(185547) != 0;
                            }//end if
                        }//end if
                    }//end if
                    else if (line.StartsWith(StringTable.GetString2(33801)))
                    {
                        char[] separators = new char[ResourceIds.GetInt(185551)];
                        separators[ResourceIds.GetInt(185555)] = (char)ResourceIds.GetInt(185559);
                        string[] res = line.Split(separators);
                        if (res.Length > ResourceIds.GetInt(185563))
                        {
                            // isListVersion is recomputed from each attribute row. The value it
                            // received before the loop only matters if it is never reassigned.
                            isListVersion = res[ResourceIds.GetInt(185567)].ToUpper() == StringTable.GetString2(33808);
                            // Attribute rows attach to the code read by the most recent code row,
                            // whether it was newly created or found by FindCode. The code field of
                            // the attribute row must equal that code, otherwise the row is
                            // ignored. If no code row has been read yet, surveyCode is still null;
                            // the resulting exception goes to the empty catch, which ends the
                            // whole import with the initial result.
                            if (surveyCode.Code == res[ResourceIds.GetInt(185571)])
                            {
                                // The feature name is taken from the code itself, not from a
                                // separate field as in the text import.
                                surveyCode.FeatureName = surveyCode.Code;
                                GISFeature GISFeature;
                                if (!fieldJob.LibraryGIS.FindFeature(surveyCode.FeatureName, out GISFeature))
                                {
                                    GISFeature = new GISFeature();
                                    GISFeature.ID = fieldJob.Database.IncrementCounter();
                                    GISFeature.Name = surveyCode.FeatureName;
                                    fieldJob.LibraryGIS.Features.Add(GISFeature);
                                    HasChanges = ResourceIds.GetInt(185575) != 0;
                                }//end if
                                if (null != GISFeature)
                                {
                                    GISAttribute GISAttribute;
                                    if (!GISFeature.FindAttribute(res[ResourceIds.GetInt(185579)], out GISAttribute))
                                    {
                                        GISAttribute = new GISAttribute();
                                        GISAttribute.ID = fieldJob.Database.IncrementCounter();
                                        GISAttribute.Name = res[ResourceIds.GetInt(185583)];
                                        GISAttribute.Prompt = res[ResourceIds.GetInt(185587)];
                                        GISAttribute.Require = res[ResourceIds.GetInt(185591)].ToUpper() == StringTable.GetString2(33817);

                                        if (isListVersion)
                                        {
                                            System.Collections.ArrayList LTOV = new System.Collections.ArrayList();

                                            bool is_integer = ResourceIds.GetInt(185595) != 0;
                                            // The list count field is parsed first. The loop
                                            // copies raw strings into LTOV and skips any index
                                            // beyond the end of the row, so a count larger than
                                            // the row length does not throw. The attribute type is
                                            // chosen from is_integer after the loop, and the list
                                            // is stored without converting its values.
                                            int count_list = MIRITIA.Core.Common.StringToInt(res[ResourceIds.GetInt(185599)], out is_integer);
                                            if (!is_integer)
                                            {
                                                count_list = count_list + ResourceIds.GetInt(185603);
                                                for (int l = ResourceIds.GetInt(185607); l < count_list; l += ResourceIds.GetInt(185611))
                                                {
                                                    if (l < res.Length)
                                                    {
                                                        if (!is_integer) MIRITIA.Core.Common.StringToDouble(res[l], out is_integer);
                                                        LTOV.Add(res[l]);
                                                    }//end if
                                                }//end for
                                                GISAttribute.ListValues = LTOV;
                                            }//end if

                                            GISAttribute.Type = (GISAttributeType)(is_integer ? ResourceIds.GetInt(185619) : ResourceIds.GetInt(185615));
                                        }//end if
                                        else
                                        {
                                            GISAttribute.Type = _ExTypeGISAttribite(res[ResourceIds.GetInt(185623)]);
                                        }//end else

                                        // A default value is stored only for a string type or for
                                        // the single numeric type tested below. Defaults of any
                                        // other type are read but dropped.
                                        if (!string.IsNullOrEmpty(res[ResourceIds.GetInt(185627)]))
                                        {
                                            if (GISAttribute.Type == GISAttributeType.String)
                                            {
                                                GISAttribute.DefaultValue = res[ResourceIds.GetInt(185631)];
                                            }//end if
                                            else if ((int)GISAttribute.Type == ResourceIds.GetInt(185635))
                                            {
                                                GISAttribute.DefaultValue = MIRITIA.Core.Common.StringToDouble(res[ResourceIds.GetInt(185639)]);
                                            }//end else if
                                        }//end if

                                        GISFeature.Attributes.Add(GISAttribute);
                                        HasChanges = ResourceIds.GetInt(185643) != 0;
                                    }//end if
                                }//end if
                            }//end if
                        }//end if
                    }//end else if

                    line = file.ReadLine();
                }

                // Same contract as the text import: result is the success value only after the
                // last line has been read, and exceptions leave the initial value in place.
                result = ResourceIds.GetInt(185647) != 0;
            }
            catch
            {
            }
            finally
            {
                if (null != file) file.Close();
            }

            return result;
        }

        /// <summary>
        /// Método que determina el tipo de atributo que debe crearse a partir del string leído.
        /// </summary>
        /// <param name="cade">String con el que determinar el tipo de atributo.</param>
        /// <returns>El tipo de atributo.</returns>
        private GISAttributeType _ExTypeGISAttribite(string cade)
        {
            // Unknown attribute type text falls back to the default type.
            GISAttributeType result = (GISAttributeType)ResourceIds.GetInt(185651);
            string upper = cade.ToUpper();
            if (upper == StringTable.GetString2(33836))
            {
                result = (GISAttributeType)ResourceIds.GetInt(185655);
            }//end if
            else if (upper == StringTable.GetString2(17205))
            {
                result = (GISAttributeType)ResourceIds.GetInt(185659);
            }//end else if
            return result;
        }

        /// <summary>
        /// Método que determina el tipo de código topográfico que debe crearse a partir del string leído.
        /// </summary>
        /// <param name="cade">String con el que determinar el tipo de código.</param>
        /// <returns>El tipo de código topográfico.</returns>
        private SurveyCodeType _ExTypeSurveyCode(string cade)
        {
            // Matching ignores case because the input is upper-cased. Unrecognised text falls back
            // to the default type instead of failing.
            SurveyCodeType result = (SurveyCodeType)(short)ResourceIds.GetInt(185663);
            string upper = cade.ToUpper();
            if (upper == StringTable.GetString2(16604))
                result = (SurveyCodeType)(short)ResourceIds.GetInt(185703);
            else if (upper == StringTable.GetString2(17089))
                result = (SurveyCodeType)(short)ResourceIds.GetInt(185707);
            else if (upper == StringTable.GetString2(29676))
                result = (SurveyCodeType)(short)ResourceIds.GetInt(185711);
            else if (upper == StringTable.GetString2(29683))
                result = (SurveyCodeType)(short)ResourceIds.GetInt(185715);
            else if (upper == StringTable.GetString2(29690))
                result = (SurveyCodeType)(short)ResourceIds.GetInt(185719);
            else if (upper == StringTable.GetString2(29697))
                result = (SurveyCodeType)(short)ResourceIds.GetInt(185723);
            else if (upper == StringTable.GetString2(29711))
                result = (SurveyCodeType)(short)ResourceIds.GetInt(185727);
            else if (upper == StringTable.GetString2(29704))
                result = (SurveyCodeType)(short)ResourceIds.GetInt(185731);
            return result;
        }

        /// <summary>
        /// Método que reemplaza las barras dentro del tramo delimitado de la línea.
        /// </summary>
        /// <param name="candidate">Línea a procesar.</param>
        /// <returns>La línea procesada.</returns>
        private string DecodeString(string candidate)
        {
            // Both delimiter positions are searched from the start of the line, so only the first
            // delimited span is processed. Replace then rewrites every occurrence of that span's
            // text anywhere in the line, not only the occurrence at index1. The span runs from
            // index1 up to but not including index2, so the closing delimiter keeps its position.
            int index1 = candidate.IndexOf((char)ResourceIds.GetInt(185735));
            int index2 = candidate.IndexOf((char)ResourceIds.GetInt(185739));
            if (index1 > ResourceIds.GetInt(185743))
            {
                if (index2 > ResourceIds.GetInt(185747))
                {
                    string result = candidate.Substring(index1, index2 - index1);
                    candidate = candidate.Replace(result, result.Replace(StringTable.GetString2(2246), StringTable.GetString2(33796)));
                }//end if
            }//end if

            return candidate;
        }

        /// <summary>
        /// Método que una vez finalizada la importación GISStore actualiza la lista de códigos.
        /// </summary>
        /// <param name="result">Resultado.</param>
        private void _CompleteImportGSB(bool result)
        {
            // Refreshes only on success. A swallowed failure leaves any partly imported codes
            // unrefreshed until the next update.
            if (result)
            {
                Adapter.ClearSelection();

                UpdateEmptyState();

                HasChanges = ResourceIds.GetInt(185751) != 0;
            }//end if
        }

        /// <summary>
        /// Método invocado cuando el usuario confirma exportar los atributos GIS de la biblioteca.
        /// </summary>
        /// <param name="dialogButton">Botón del diálogo.</param>
        internal void OnExportLibraryGis(MIRITIA.Messages.DialogButton dialogButton)
        {
            if ((int)dialogButton == ResourceIds.GetInt(185755))
            {
                //se obtiene el nombre de la biblioteca actual
                string name = MainActivity.AppDataFolder + StringTable.GetString2(15278) + fieldJob.LineStore.CurrentLibrary.Name + StringTable.GetString2(33845);
                // The GIS store reference in the settings changes only when the export succeeds,
                // so a failed export leaves the previous path.
                if (fieldJob.LibraryGIS.Export(name))
                {
                    //modificamos la ruta actual de un almacenamiento GIS
                    MainActivity.AppActivity.AppSettings.RefLibGIS = name;
                }//end if
            }//end if
        }

        /// <summary>
        /// Método que muestra el menú emergente.
        /// </summary>
        /// <param name="sender">El objeto que invoca al método.</param>
        /// <param name="position">Posición del código topográfico seleccionado.</param>
        private void showPopupMenu(object sender, int position)
        {
            SurveyCode surveyCode = Adapter.GetItem(position) as SurveyCode;

            if (surveyCode != null)
            {
                // A new popup is built on every click, and the tapped row position is kept in its
                // Tag. The edit and remove actions, and the delete confirmation, all read the
                // position from there.
                popupMenuCodes = new MIRITIA.Components.UI.PopupMenu((Android.Content.Context)base.Activity, (MIRITIA.Components.UI.PopupMenu.PopupAnchor)ResourceIds.GetInt(185759));

                popupMenuCodes.AddPopupItem(new MIRITIA.Components.UI.PopupItem(ResourceIds.GetInt(185763), JobActivity.PageTitles[ResourceIds.GetInt(185767)], base.Resources.GetDrawable(ResourceIds.GetInt(185771))));
                popupMenuCodes.AddPopupItem(new MIRITIA.Components.UI.PopupItem(ResourceIds.GetInt(185775), JobActivity.PageTitles[ResourceIds.GetInt(185779)], base.Resources.GetDrawable(ResourceIds.GetInt(185783))));

                popupMenuCodes.SetOnActionItemClickListener(this);
                popupMenuCodes.SetOnDismissListener(this);

                popupMenuCodes.Tag = position;
                popupMenuCodes.Show((Android.Views.View)sender);
            }//end if
        }

        /// <summary>
        /// Método que controla la acción de los íconos del menú emergente.
        /// </summary>
        /// <param name="source">Menú emergente.</param>
        /// <param name="pos">Posición del ítem.</param>
        /// <param name="actionId">Identificador de la acción.</param>
        public void OnPopUpMenuItemClick(MIRITIA.Components.UI.PopupWindows source, int pos, int actionId)
        {
            // Action ids are offsets from a base id, so case 0 is the first popup item (edit) and
            // case 1 the second (remove).
            switch (actionId - ResourceIds.GetInt(185787))
            {
                case 0:

                    // The selection is cleared before opening the editor. For remove it is left on
                    // until the confirmation is answered, so the user sees which row is affected.
                    Adapter.ClearSelection();
                    int position = (int)popupMenuCodes.Tag;
                    _EditCode(position);
                    break;

                case 1:
                    int position2 = (int)popupMenuCodes.Tag;
                    _RemoveCode(position2);
                    break;
            }//end switch
        }

        /// <summary>
        /// Dismissing the popup without choosing an action drops the row highlight.
        /// </summary>
        public void OnPopupDismiss()
        {
            Adapter.ClearSelection();
        }

        /// <summary>
        /// Adaptador de los códigos topográficos.
        /// </summary>
        public class CodesAdapter : MIRITIA.Components.UI.AdvanceListViewAdapter
        {

            public class ViewHolder : Java.Lang.Object
            {
                public Android.Widget.ImageView ico;
                public Android.Widget.ImageView icoType;
                public Android.Widget.TextView lbGIS;
                public Android.Widget.TextView lbCodeName;
                public Android.Widget.TextView lbCodeDesc;
                public Android.Widget.TextView lbCodeLayer;
                public Android.Widget.CheckBox chDelete;
                public MIRITIA.Cad.CADSymbol symbol;
            }//end class

            //instancia de la Actividad
            private JobSurveyDataActivity parentActivity;
            //lista de códigos topográficos
            private List<SurveyCode> _items;
            private CommandLineInvoker fieldJob;
            //fuente de símbolos
            private MIRITIA.Cad.XCADFont xcadFontCodLib;

            /// <summary>
            /// Inicializa una nueva instancia de la clase <see cref="CodesAdapter"/>.
            /// </summary>
            /// <param name="activity">Actividad de la lista.</param>
            /// <param name="objects">Lista de códigos topográficos.</param>
            /// <param name="listView">ListView desde donde se invoca.</param>
            public CodesAdapter(JobSurveyDataActivity activity, List<SurveyCode> objects, Android.Widget.ListView listView) : base((Android.App.Activity)activity, (Android.Content.Context)activity, listView, (System.Collections.IList)objects, ResourceIds.GetInt(185971), ResourceIds.GetInt(185975))
            {
                parentActivity = activity;
                _items = objects;
                // This uses the application document rather than the fragment's SurveyData.
                fieldJob = MainActivity.AppActivity.Document;

                xcadFontCodLib = new MIRITIA.Cad.XCADSymbols(MainActivity.AppDataFolder + CommandLineInvoker.DataFolder);
            }//end ctor

            /// <summary>
            /// Método que sobrescribe GetView para generar cada item de la lista.
            /// </summary>
            /// <param name="position">Es la posición del item a mostrar.</param>
            /// <param name="convertView">Vista actual que es null en donde crearemos nuestra view.</param>
            /// <param name="parent">Es la ViewGroup a la cual serán agregadas las Views.</param>
            /// <returns>La vista del item.</returns>
            public override Android.Views.View GetView(int position, Android.Views.View convertView, Android.Views.ViewGroup parent)
            {
                Android.Views.View rowView = base.GetView(position, convertView, parent);
                ViewHolder holder = null;
                // Holder pattern: child views are looked up only when a row is first inflated and
                // are reused afterwards. Because of this, checkbox visibility is decided only when
                // the row is created, and a recycled row keeps the visibility it was created with.
                if (convertView == null)
                {
                    rowView = parentActivity.LayoutInflater.Inflate(ResourceIds.GetInt(185795), null);
                    holder = new ViewHolder();
                    holder.symbol = rowView.FindViewById<MIRITIA.Cad.CADSymbol>(ResourceIds.GetInt(185799));
                    holder.symbol.SetFontSymbols(xcadFontCodLib);
                    holder.icoType = rowView.FindViewById<Android.Widget.ImageView>(ResourceIds.GetInt(185803));
                    holder.lbGIS = rowView.FindViewById<Android.Widget.TextView>(ResourceIds.GetInt(185807));
                    holder.lbCodeName = rowView.FindViewById<Android.Widget.TextView>(ResourceIds.GetInt(185811));
                    holder.lbCodeDesc = rowView.FindViewById<Android.Widget.TextView>(ResourceIds.GetInt(185815));
                    holder.lbCodeLayer = rowView.FindViewById<Android.Widget.TextView>(ResourceIds.GetInt(185819));
                    holder.chDelete = rowView.FindViewById<Android.Widget.CheckBox>(ResourceIds.GetInt(185823));

                    if ((int)base.State == ResourceIds.GetInt(185827))
                    {
                        holder.chDelete.Visibility = (Android.Views.ViewStates)ResourceIds.GetInt(185831);
                    }

                    rowView.Tag = holder;
                }
                else
                {
                    rowView = convertView;
                    holder = (ViewHolder)rowView.Tag;
                }//end else

                SurveyCode code = this.GetItem(position) as SurveyCode;
                if (code != null)
                {
                    // The GIS label is shown only for codes linked to a feature. The text is
                    // cleared otherwise because recycled rows may still hold a previous value.
                    if (code.FeatureName.Length > ResourceIds.GetInt(185835))
                    {
                        holder.lbGIS.Text = parentActivity.PageTitles[ResourceIds.GetInt(185839)];
                    }//end if
                    else
                    {
                        holder.lbGIS.Text = "";
                    }//end else
                    holder.icoType.SetImageResource(_ToDrawable(code));
                    holder.lbCodeName.Text = code.Code;
                    holder.lbCodeDesc.Text = code.Description;
                    holder.symbol.Data = code.SymbolID.ToString();

                    // The layer text is cleared when the code has no layer, for the same recycling
                    // reason.
                    if (code.LayerName.Length > ResourceIds.GetInt(185843))
                    {
                        holder.lbCodeLayer.Text = code.LayerName;
                    }//end if
                    else
                    {
                        holder.lbCodeLayer.Text = "";
                    }//end else
                }//end if

                return rowView;
            }

            /// <summary>
            /// Método que determina el texto del recurso que indica el tipo de código topográfico.
            /// </summary>
            /// <param name="code">El código a evaluar.</param>
            /// <returns>El texto del recurso.</returns>
            private string _ToString(SurveyCode code)
            {
                // Point is compared by name and the other types by numeric value. Both lists must
                // stay in the same order as _ToDrawable.
                if (code.Type == SurveyCodeType.Punto)
                    return parentActivity.PageTitles[ResourceIds.GetInt(185847)];
                if ((short)code.Type == ResourceIds.GetInt(185851))
                    return parentActivity.PageTitles[ResourceIds.GetInt(185855)];
                if ((short)code.Type == ResourceIds.GetInt(185859))
                    return parentActivity.PageTitles[ResourceIds.GetInt(185863)];
                if ((short)code.Type == ResourceIds.GetInt(185867))
                    return parentActivity.PageTitles[ResourceIds.GetInt(185871)];
                if ((short)code.Type == ResourceIds.GetInt(185875))
                    return parentActivity.PageTitles[ResourceIds.GetInt(185879)];
                if ((short)code.Type == ResourceIds.GetInt(185883))
                    return parentActivity.PageTitles[ResourceIds.GetInt(185887)];
                if ((short)code.Type == ResourceIds.GetInt(185891))
                    return parentActivity.PageTitles[ResourceIds.GetInt(185895)];
                if ((short)code.Type == ResourceIds.GetInt(185899))
                    return parentActivity.PageTitles[ResourceIds.GetInt(185903)];
                // Unmatched types give an empty string rather than null.
                return "";
            }

            /// <summary>
            /// Método que determina el Id del recurso que indica el tipo de código topográfico.
            /// </summary>
            /// <param name="code">El código a evaluar.</param>
            /// <returns>El id del recurso.</returns>
            private int _ToDrawable(SurveyCode code)
            {
                if (code.Type == SurveyCodeType.Punto)
                    return ResourceIds.GetInt(185907);
                if ((short)code.Type == ResourceIds.GetInt(185911))
                    return ResourceIds.GetInt(185915);
                if ((short)code.Type == ResourceIds.GetInt(185919))
                    return ResourceIds.GetInt(185923);
                if ((short)code.Type == ResourceIds.GetInt(185927))
                    return ResourceIds.GetInt(185931);
                if ((short)code.Type == ResourceIds.GetInt(185935))
                    return ResourceIds.GetInt(185939);
                if ((short)code.Type == ResourceIds.GetInt(185943))
                    return ResourceIds.GetInt(185947);
                if ((short)code.Type == ResourceIds.GetInt(185951))
                    return ResourceIds.GetInt(185955);
                if ((short)code.Type == ResourceIds.GetInt(185959))
                    return ResourceIds.GetInt(185963);
                // Types with no match get a generic icon, so every row always has an image.
                return ResourceIds.GetInt(185967);
            }

            /// <summary>
            /// Cantidad de códigos topográficos.
            /// </summary>
            public override int Count
            {
                get
                {
                    return _items.Count;
                }//end get
            }
        }//end clase

    }
}
