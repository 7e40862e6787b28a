/*
 * Lets the user view and edit the character codes stored in an XCADSymbols file: every defined
 * code from 32 up is listed, a code can be deleted, and new characters can be added from blocks of
 * a DXF drawing. Importing takes two activity round trips. A file dialog returns a path,
 * AddSymbols reads that file's block names under a waiting dialog and hands them to
 * BlocksListActivity, and the names the user picks come back to ImportSymbols. ImportSymbols
 * passes each chosen block's entities to ImportDXFBlocks, which scales them into a 100-unit box,
 * encodes them as a byte string of relative moves and stores it under the block name. The fields
 * filepath, symbols and symbolsFile carry state between these steps, so a file must be chosen
 * before blocks are imported.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Drawing;
using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.OS;
using MIRITIA;
using MIRITIA.Cad;
using MIRITIA.Core;
using MIRITIA.Components.UI;
using MIRITIA.Dialogs;
using Surveying;

namespace XPAD.CAD
{
    /// <summary>
    /// Hosts the symbols list, the bottom bar and a one-item popup menu, and is the listener for
    /// the bar and the popup.
    /// </summary>
    [Activity(Label = "Symbols manager")]
    public class SymbolsManagerActivity : BaseActivity, MIRITIA.Components.UI.ToolBar.IOnBarListener, PopupWindows.IActionItemClickListener, PopupWindows.IPopupDismissListener
    {
        private const short DRAWING_GENERIC = 0;
        private const short DRAWING_SECTION = 1;
        // The kind of drawing handed to the blocks list (which lists blocks whatever it is given).
        private const string KEY_DRAWING = "_drawing";
        private const short OUTPUT_SHOW = 0;
        /// <summary>
        /// Request code for the file dialog; its result is the DXF path passed to AddSymbols.
        /// </summary>
        private const int REQUEST_LOAD_EXCCAD = 100;
        /// <summary>
        /// Request code for the blocks list; its result is the list of chosen block names passed to
        /// ImportSymbols.
        /// </summary>
        private const int REQUEST_IMPORT_DXF = 101;
        /// <summary>The symbols list's popup action (its one item) and the load menu's one choice.</summary>
        private enum CADItemActionStatus { DELETE = 0 }
        private enum FileOptions { IMPORT = 0 }

        public SymbolsManagerActivity() : base(AppBarOptions.None)
        {
        }

        /// <summary>
        /// Taken from the main activity and handed to each CommandParser that reads the DXF file.
        /// </summary>
        CommandLineInvoker document;
        /// <summary>
        /// Set when a block is stored or a character is deleted; Back turns it into Result.Ok or
        /// Result.Canceled for the caller.
        /// </summary>
        bool documentChanged;
        /// <summary>
        /// Localized texts, indexed by the Resource.String ids.
        /// </summary>
        private string[] strings;

        private ListView listView;
        private SymbolAdapter adapter;
        /// <summary>
        /// Character codes shown in the list. The same list object is given to every SymbolAdapter,
        /// so refilling it or removing from it changes what the adapter counts and draws.
        /// </summary>
        private List<int> symbols;
        private MIRITIA.Components.UI.PopupMenu menu;

        /// <summary>
        /// Block names read from the chosen DXF file; it stays null until an AddSymbols background
        /// step succeeds.
        /// </summary>
        List<string> filter;

        /// <summary>
        /// Created as XCADSymbols over the app data folder, and re-created after each import so the
        /// list reads the newly written characters.
        /// </summary>
        XCADFont symbolsFile;

        /// <summary>
        /// The DXF path last opened. AddSymbols sets it and ImportSymbols reads records from it, so
        /// a blocks-list result must follow a file choice.
        /// </summary>
        string filepath;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            strings = MIRITIA.LanguageManager.LoadStrings(Resource.Raw.strings);

            document = MainActivity.AppActivity.Document;

            symbolsFile = new XCADSymbols(MainActivity.AppDataFolder + CommandLineInvoker.DataFolder);

            symbols = new List<int>();
            filter = null;
            filepath = "";

            // The list is filled before Initialize so that the adapter built there wraps codes
            // that are already present.
            CreateSymbolsList();

            SetContentView(Resource.Layout.symbolsmanager_layout);

            Initialize();
        }

        private void Initialize()
        {
            base.AppBar.Title = strings[Resource.String.symbolsmanager_title];
            // Buttons are added in this order, which gives the positions 0, 1 and 2 that
            // OnBarItemClicked switches on.
            base.BottomBar.AddButton(BottomBarButton.Back);
            base.BottomBar.AddButton(BottomBarButton.Load);
            base.BottomBar.AddButton(BottomBarButton.Import);
            base.BottomBar.RegisterBarListener(this);

            listView = FindViewById<ListView>(Resource.Id.symbolsmanager_list);
            // The adapter keeps a reference to the symbols list rather than a snapshot, so later
            // changes to the list reach it.
            adapter = new SymbolAdapter(this, symbols, listView);
            listView.Adapter = adapter;
            adapter.OnItemClick += Adapter_OnItemClick;

            // One-item popup holding the delete action. ItemClick stores the tapped row in its Tag
            // before showing it, and the delete handlers read the row from there.
            menu = new MIRITIA.Components.UI.PopupMenu(this, MIRITIA.Components.UI.PopupMenu.PopupAnchor.Bottom);
            menu.AddPopupItem(new PopupItem((int)CADItemActionStatus.DELETE, strings[Resource.String.common_delete], this.Resources.GetDrawable(Resource.Drawable.button_cancel)));
            menu.SetOnActionItemClickListener(this);
            menu.SetOnDismissListener(this);
        }

        #region Activity stuff

        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);

            // Both results are ignored unless the child activity returned Ok, so cancelling either
            // dialog changes nothing.
            if ((int)resultCode == (int)Result.Ok)
            {
                if (requestCode == REQUEST_LOAD_EXCCAD)
                {
                    String path = data.GetStringExtra(MIRITIA.FileDialogs.OpenFileActivity.PARAM_SELECTED_FILE);
                    AddSymbols(path);
                }
                else if (requestCode == REQUEST_IMPORT_DXF)
                {
                    // Names of the blocks the user checked. This local shadows the symbols field,
                    // but only inside this branch.
                    List<String> symbols = data.GetStringArrayListExtra(BlocksListActivity.PARAM_SELECTED_BLOCKSLIST).ToList();
                    ImportSymbols(symbols);
                }
            }
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();

            // Empties the shared list before the adapter is released.
            symbols.Clear();
            adapter.Dispose();
        }

        #endregion

        #region Bottom bar

        public void OnBarItemClicked(MIRITIA.Components.UI.ToolBar sender, int position)
        {
            // Only bottom bar clicks are handled, and position follows the order in which
            // Initialize added the buttons.
            if (sender == base.BottomBar)
            {
                switch (position)
                {
                    // Back reports Ok to the caller only if a symbol was imported or deleted
                    // during this visit.
                    case 0: { if (documentChanged) SetResult(Result.Ok); else SetResult(Result.Canceled); Finish(); break; }

                case 1
                    : {
                        // Load offers a one-entry action menu, and the choice is handled by
                        // DMenuListItemClick.
                        List<QuickAction> options = new List<QuickAction>();
                        options.Add(new QuickAction(strings[Resource.String.symbolsmanager_importsymbol], (int)FileOptions.IMPORT));

                        Dialogs.DialogMenuList(this,
                                                           strings[Resource.String.messagebox_caption_action],
                                                           options,
                                                           false,
                                                           false,
                                                           Resources.GetDimensionPixelSize(Resource.Dimension.button_responsive_size),
                                                           DMenuListItemClick);

                        break;
                    }
                }
            }
        }

        #endregion

        #region Dialogs

        private void DMenuListItemClick(int index)
        {
            switch (index)
            {
                case (int)FileOptions.IMPORT
                    : {
                        // Opens a file dialog filtered to DXF files; its result arrives in
                        // OnActivityResult under REQUEST_LOAD_EXCCAD.
                        MainActivity.AppActivity.DoOpenFileDialog(this,
                                                      CommandParser.DxfFileFilter,
                                                      REQUEST_LOAD_EXCCAD);

                        break;
                    }
            }
        }

        #endregion

        #region Adapter

        void Adapter_OnItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            // Forwards the tapped row to ItemClick, which stores it and anchors the popup on the
            // sender.
            this.ItemClick(sender, e.Position);
        }

        /// <summary>
        /// Rebuilds the list from the symbols file. Each code from 32 up to XCADFont.MAX_CHARS
        /// inclusive whose GetChar is not null is added in ascending order, so codes below 32 are
        /// never listed.
        /// </summary>
        void CreateSymbolsList()
        {
            symbols.Clear();

            // Add regular symbols
            for (int c = 32; c <= XCADFont.MAX_CHARS; c++)
            {
                TCADChar ch = symbolsFile.GetChar(c);
                if (ch != null)
                {
                    symbols.Add(c);
                }
            }
        }

        /// <summary>
        /// First half of an import: reads the block names of the chosen DXF file under a waiting
        /// dialog, then opens BlocksListActivity so the user can pick which blocks to import.
        /// </summary>
        private void AddSymbols(string pathSource)
        {
            WaitingDialogTask task = new WaitingDialogTask(this, strings[Resource.String.messagebox_caption_wait], strings[Resource.String.messagebox_title_load] + "" + Path.GetFileNameWithoutExtension(pathSource) + "...",
                                 delegate (WaitingDialogTaskUpdateMessage updateMessage, Java.Lang.String[] pathsDest)
                                 {
                                     try
                                     {
                                         // Keeps the path for ImportSymbols, which later reads
                                         // records from this same file.
                                         filepath = (string)pathsDest[0];

                                         CommandParser pf = new CommandParser(this, document);

                                         filter = pf.ReadBlockNames(filepath);

                                         return true;
                                     }
                                     catch
                                     {
                                         // Any exception reports false, and filter then keeps its
                                         // previous value, which is null on first use.
                                         return false;
                                     }
                                 },
                                delegate (bool result)
                                {
                                    // Runs whatever the background result was and passes filter as
                                    // the blocks to choose from; the chosen names come back under
                                    // REQUEST_IMPORT_DXF.
                                    Intent intent = new Intent(this, typeof(BlocksListActivity));
                                    intent.PutExtra(KEY_DRAWING, (int)DRAWING_SECTION);
                                    intent.PutStringArrayListExtra(BlocksListActivity.PARAM_BLOCKSLIST, filter);
                                    StartActivityForResult(intent, REQUEST_IMPORT_DXF);
                                }
                            );

            task.Execute(pathSource);
        }

        /// <summary>
        /// Second half of an import: for each chosen block name, reads its entities from filepath
        /// and stores them as a new character, then rebuilds the list. The parameter shadows the
        /// symbols field, which is why the completion step writes this.symbols.
        /// </summary>
        private void ImportSymbols(List<string> symbols)
        {
            // Copies the names into a Java string array, the form in which the task passes them to
            // its background delegate.
            Java.Lang.String[] pathsSource = new Java.Lang.String[symbols.Count];
            int i = -1;
            foreach (String path in symbols)
            {
                i++;
                pathsSource[i] = new Java.Lang.String(path);
            }

            ProgressDialogTask task = new ProgressDialogTask(this, strings[Resource.String.messagebox_caption_wait], strings[Resource.String.messagebox_title_import] + "" + Path.GetFileNameWithoutExtension(filepath) + "...",
                                 delegate (ProgressDialogTaskUpdateProgressProc progressProc, Java.Lang.String[] pathsDest)
                                 {
                                     try
                                     {
                                         CommandParser pf = new CommandParser(this, document);

                                         // Lets the parser's progress reports drive the progress
                                         // dialog while records are read.
                                         pf.ProgressUpdated += progressProc;

                                         for (int n = 0; n < pathsDest.Length; n++)
                                         {
                                             string path = (String)pathsDest[n];

                                             // Reads the entities of the named block from the file
                                             // chosen earlier. A block with no entities is skipped
                                             // and does not mark the document changed.
                                             List<CadEntity> nSymbols = pf.ReadRecords(filepath, path);
                                             if (nSymbols.Count > 0)
                                             {
                                                 ImportDXFBlocks(path, nSymbols);

                                                 documentChanged = true;
                                             }
                                         }

                                         return true;
                                     }
                                     catch
                                     {
                                         // An exception on any block ends the loop, but blocks
                                         // stored before it stay in the symbols file.
                                         return false;
                                     }
                                 },
                                delegate (bool result)
                                {
                                    if (!result)
                                    {
                                        // The toast names the file being imported, not the block
                                        // that failed.
                                        MIRITIA.Core.Toast.MakeText(this, strings[Resource.String.messagebox_inv_file] + Common.CRCR + Path.GetFileName(filepath), ToastLength.Long).Show();
                                    }

                                    // Reloaded from disk so the list and the symbol views of the
                                    // new adapter see the characters just added.
                                    symbolsFile = new XCADSymbols(MainActivity.AppDataFolder + CommandLineInvoker.DataFolder);

                                    // A fresh adapter is bound that shares this.symbols, so
                                    // CreateSymbolsList refilling that list after binding is what
                                    // the adapter shows.
                                    adapter = new SymbolAdapter(this, this.symbols, listView);
                                    listView.Adapter = adapter;
                                    adapter.OnItemClick += Adapter_OnItemClick;
                                    CreateSymbolsList();
                                },
                                true);

            task.Execute(pathsSource);
        }

        /// <summary>
        /// Turns one block's entities into a character's byte string and adds it to symbolsFile
        /// under the block name. The first pass finds a bounding box; the second emits commands
        /// whose coordinates are scaled and written relative to the previous point. Any exception
        /// is swallowed, and the block is then simply not stored.
        /// </summary>
        private void ImportDXFBlocks(string desenhoname, List<CadEntity> symbols)
        {
            try
            {
                // The box starts at 0,0, so the origin is always inside it: a block spanning x 5
                // to 15 gets xmin 0 and xmax 15.
                double xmin, ymin, xmax, ymax;
                xmin = 0;
                ymin = 0;
                xmax = 0;
                ymax = 0;

                foreach (CadEntity n in symbols)
                {
                    // Lines contribute both end points.
                    if (n is CadLine)
                    {
                        CadLine o = (CadLine)n;
                        xmin = System.Math.Min(xmin, o.Start.X);
                        ymin = System.Math.Min(ymin, o.Start.Y);

                        xmax = System.Math.Max(xmax, o.Start.X);
                        ymax = System.Math.Max(ymax, o.Start.Y);

                        xmin = System.Math.Min(xmin, o.End.X);
                        ymin = System.Math.Min(ymin, o.End.Y);

                        xmax = System.Math.Max(xmax, o.End.X);
                        ymax = System.Math.Max(ymax, o.End.Y);
                    }
                    else if (n is PolylineEntity)
                    {
                        PolylineEntity o = (PolylineEntity)n;
                        // Polylines contribute every vertex.
                        for (int t = 0; t < o.Vertices.Count; t++)
                        {
                            xmin = System.Math.Min(xmin, o.Vertices[t].Location.X);
                            ymin = System.Math.Min(ymin, o.Vertices[t].Location.Y);

                            xmax = System.Math.Max(xmax, o.Vertices[t].Location.X);
                            ymax = System.Math.Max(ymax, o.Vertices[t].Location.Y);
                        }
                    }
                    else if (n is CircleEntity)
                    {
                        CircleEntity o = (CircleEntity)n;
                        // Circles contribute the two opposite corners of their enclosing square.
                        XYZPoint p = new XYZPoint(o.Center.X - o.Radius, o.Center.Y - o.Radius, 0, true);
                        xmin = System.Math.Min(xmin, p.X);
                        ymin = System.Math.Min(ymin, p.Y);

                        xmax = System.Math.Max(xmax, p.X);
                        ymax = System.Math.Max(ymax, p.Y);

                        p = new XYZPoint(o.Center.X + o.Radius, o.Center.Y + o.Radius, 0, true);
                        xmin = System.Math.Min(xmin, p.X);
                        ymin = System.Math.Min(ymin, p.Y);

                        xmax = System.Math.Max(xmax, p.X);
                        ymax = System.Math.Max(ymax, p.Y);
                    }
                    else if (n is CadArc)
                    {
                        // Arcs contribute only their start and end points, with angles taken in
                        // radians by Math.Cos and Math.Sin.
                        CadArc o = (CadArc)n;
                        XYZPoint p;
                        p = new XYZPoint(o.Center.X + o.Radius * System.Math.Cos(o.StartAngle), o.Center.Y + o.Radius * System.Math.Sin(o.StartAngle), 0);
                        xmin = System.Math.Min(xmin, p.X);
                        ymin = System.Math.Min(ymin, p.Y);
                        xmax = System.Math.Max(xmax, p.X);
                        ymax = System.Math.Max(ymax, p.Y);

                        p = new XYZPoint(o.Center.X + o.Radius * System.Math.Cos(o.EndAngle), o.Center.Y + o.Radius * System.Math.Sin(o.EndAngle), 0);
                        xmin = System.Math.Min(xmin, p.X);
                        ymin = System.Math.Min(ymin, p.Y);
                        xmax = System.Math.Max(xmax, p.X);
                        ymax = System.Math.Max(ymax, p.Y);
                    }
                }

                // cp1 is the box centre, and fator scales the larger side to 100 units. Example: a
                // box 0..20 by 0..10 gives dx 5 and dy 10, so fator is 5 and the drawing spans 100
                // by 50. A zero-size side makes its ratio positive infinity, so Min picks the
                // other one.
                XYPoint cp1 = new XYPoint((xmin + xmax) / 2, (ymin + ymax) / 2);
                double dx = System.Math.Abs(100.0 / (xmax - xmin));
                double dy = System.Math.Abs(100.0 / (ymax - ymin));
                double fator = System.Math.Min(dx, dy);

                // first is true when the next move must be opened with 's', and each 'e' sets it
                // back. last is the previous written point in scaled units; it starts at 0,0,
                // which is cp1 after scaling.
                bool first = true;
                Point last = new Point(0, 0);
                Point p1, p2;
                List<Byte> pstr = new List<byte>();

                // Gera a string do PC da fonte
                foreach (CadEntity n in symbols)
                {
                    // Example: a single line from 0,0 to 10,0 gives cp1 5,0 and fator 10. The
                    // start scales to -50,0, and the end to 50,0 with offset 100,0, so the bytes
                    // are 115,108,205,0 then 101,108,100,0, followed by the final 101.
                    if (n is CadLine)
                    {
                        CadLine o = (CadLine)n;
                        // Each point is written as its offset from last. A zero offset is skipped
                        // entirely, and last then stays unchanged.
                        p1 = ImportDXFFonts_calcPoint(last, cp1, o.Start, fator, out p2);
                        if (p1.X != 0 || p1.Y != 0)
                        {
                            if (first)
                            {
                                pstr.Add(115); // 's'
                                first = false;
                            }

                            pstr.Add(108); // 'l'
                            pstr.Add(ImportDXFFonts_get2B1BPC(p1.X));
                            pstr.Add(ImportDXFFonts_get2B1BPC(p1.Y));
                            last = p2;
                        }

                        // Closing the start move here with 'e' makes the end point its own 'l'
                        // move.
                        p1 = ImportDXFFonts_calcPoint(last, cp1, o.End, fator, out p2);
                        if (p1.X != 0 || p1.Y != 0)
                        {
                            if (!first)
                            {
                                pstr.Add(101); // 'e'
                                first = true;
                            }

                            pstr.Add(108); // 'l'
                            pstr.Add(ImportDXFFonts_get2B1BPC(p1.X));
                            pstr.Add(ImportDXFFonts_get2B1BPC(p1.Y));
                            last = p2;
                        }
                    }
                    else if (n is PolylineEntity)
                    {
                        PolylineEntity o = (PolylineEntity)n;
                        // Moves to the first vertex with 's' and 'l' and closes with 'e'. The
                        // remaining vertices are then written as bare offset pairs with no command
                        // byte, zero offsets skipped, ending with two 'e' bytes. A polyline with
                        // no vertices adds nothing.
                        if (o.Vertices.Count > 0)
                        {
                            PointRecord t = o.Vertices[0];
                            p1 = ImportDXFFonts_calcPoint(last, cp1, t.Location, fator, out p2);
                            if (p1.X != 0 || p1.Y != 0)
                            {
                                if (first)
                                {
                                    pstr.Add(115); // 's'
                                    first = false;
                                }

                                pstr.Add(108); // 'l'
                                pstr.Add(ImportDXFFonts_get2B1BPC(p1.X));
                                pstr.Add(ImportDXFFonts_get2B1BPC(p1.Y));
                                last = p2;
                            }

                            pstr.Add(101); // 'e'
                            first = true;

                            for (int p = 1; p < o.Vertices.Count; p++)
                            {
                                t = o.Vertices[p];

                                p1 = ImportDXFFonts_calcPoint(last, cp1, t.Location, fator, out p2);

                                if (p1.X != 0 || p1.Y != 0)
                                {
                                    pstr.Add(ImportDXFFonts_get2B1BPC(p1.X));
                                    pstr.Add(ImportDXFFonts_get2B1BPC(p1.Y));
                                    last = p2;
                                }
                            }

                            pstr.Add(101); // 'e'
                            pstr.Add(101); // 'e'
                        }
                    }
                    else if (n is CircleEntity)
                    {
                        CircleEntity o = (CircleEntity)n;
                        // r is the radius in scaled units, rounded. Since r/fator scales back to
                        // exactly r, the start point s lands r units right of the rounded scaled
                        // centre.
                        int r = (int)System.Math.Round(o.Radius * fator);
                        XYZPoint s = new XYZPoint(o.Center.X + (r / fator), o.Center.Y, 0, true);
                        p1 = ImportDXFFonts_calcPoint(last, cp1, s, fator, out p2);
                        if (p1.X != 0 || p1.Y != 0)
                        {
                            if (first)
                            {
                                pstr.Add(115); // 's'
                                first = false;
                            }

                            pstr.Add(108); // 'l'
                            pstr.Add(ImportDXFFonts_get2B1BPC(p1.X));
                            pstr.Add(ImportDXFFonts_get2B1BPC(p1.Y));
                            last = p2;
                        }

                        pstr.Add(101); // 'e'
                        first = true;

                        // 'b' is followed by six values built from r and the constant 100 and
                        // closed by 'E'. With r 3 they are 0, -300, 100, 0, 300, 100 before
                        // conversion to bytes.
                        pstr.Add(98); // 'b'
                        pstr.Add(ImportDXFFonts_get2B1BPC(0));
                        pstr.Add(ImportDXFFonts_get2B1BPC(-r * 100));
                        pstr.Add(ImportDXFFonts_get2B1BPC(100));
                        pstr.Add(ImportDXFFonts_get2B1BPC(0));
                        pstr.Add(ImportDXFFonts_get2B1BPC(r * 100));
                        pstr.Add(ImportDXFFonts_get2B1BPC(100));
                        pstr.Add(0x45); // 'E'
                    }
                    else if (n is CadArc)
                    {
                        CadArc o = (CadArc)n;
                        // cp2 is the arc's middle point from Maths.CalcArcMediumPoint; s and t are
                        // its start and end points in drawing units.
                        XYZPoint cp2 = Maths.CalcArcMediumPoint(o.Center, o.Radius, o.StartAngle, o.EndAngle);
                        XYZPoint s, t;
                        s = new XYZPoint(o.Center.X + o.Radius * System.Math.Cos(o.StartAngle), o.Center.Y + o.Radius * System.Math.Sin(o.StartAngle), 0);
                        t = new XYZPoint(o.Center.X + o.Radius * System.Math.Cos(o.EndAngle), o.Center.Y + o.Radius * System.Math.Sin(o.EndAngle), 0);

                        p1 = ImportDXFFonts_calcPoint(last, cp1, s, fator, out p2);
                        if (p1.X != 0 || p1.Y != 0)
                        {
                            if (first)
                            {
                                pstr.Add(115); // 's'
                                first = false;
                            }

                            pstr.Add(108); // 'l'
                            pstr.Add(ImportDXFFonts_get2B1BPC(p1.X));
                            pstr.Add(ImportDXFFonts_get2B1BPC(p1.Y));
                            last = p2;
                        }

                        pstr.Add(101); // 'e'
                        first = true;

                        // The offset to the end point is computed after the 'e', and unlike the
                        // other moves 'A' is written with it even when that offset is zero.
                        p1 = ImportDXFFonts_calcPoint(last, cp1, t, fator, out p2);

                        Double xc2 = 0, yc2 = 0, dist = 0, t1 = 0;
                        Maths.XY2DistSq(s.X, s.Y, t.X, t.Y, cp2.X, cp2.Y, out xc2, out yc2, out dist, out t1);
                        // z is the last out value of XY2DistSq for s, t and cp2, divided by the
                        // radius and rounded to hundredths; a value of 2.5 with radius 5 gives z
                        // 50.
                        int z = (int)System.Math.Round(t1 / o.Radius * 100);

                        pstr.Add(65); // 'A'
                        pstr.Add(ImportDXFFonts_get2B1BPC(p1.X));
                        pstr.Add(ImportDXFFonts_get2B1BPC(p1.Y));
                        pstr.Add(ImportDXFFonts_get2B1BPC(z));
                        last = p2;
                    }
                }

                // Terminates the whole string after all entities.
                pstr.Add(101); // 'e'

                // Adiciona um novo símbolo no arquivo de fontes da máquina
                if (pstr.Count > 4)
                {
                    symbolsFile.AddCharacter(desenhoname, pstr.ToArray());
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Scales p2 about cp1 by fator and rounds to integers. The absolute scaled point goes out
        /// through p4, and the return value is its offset from lastPoint. Example: p2 7,3, cp1 5,0,
        /// fator 10 and lastPoint 10,0 give p4 20,30 and return 10,30.
        /// </summary>
        private System.Drawing.Point ImportDXFFonts_calcPoint(System.Drawing.Point lastPoint, XYPoint cp1, XYZPoint p2, double fator, out Point p4)
        {
            Point p3 = new Point();
            p3.X = (int)System.Math.Round((p2.X - cp1.X) * fator);
            p3.Y = (int)System.Math.Round((p2.Y - cp1.Y) * fator);

            p4 = p3;

            Point p5 = new Point();
            p5.X = p3.X - lastPoint.X;
            p5.Y = p3.Y - lastPoint.Y;

            return p5;
        }

        /// <summary>
        /// Packs a signed offset into one byte. Non-negative values are cast directly, and negative
        /// ones become 0xFF minus their magnitude, so -1 gives 254 and -50 gives 205.
        /// </summary>
        private Byte ImportDXFFonts_get2B1BPC(int vlr)
        {
            if (vlr < 0)
            {
                return (Byte)(0xFF - System.Math.Abs(vlr));
            }
            else
            {
                return (Byte)(vlr);
            }

        }

        /// <summary>
        /// Widens mincorner and maxcorner so that both include p3's X and Y.
        /// </summary>
        private void ImportDXFFonts_calcCorners(ref XYPoint mincorner, ref XYPoint maxcorner, XYZPoint p3)
        {
            mincorner.X = System.Math.Min(mincorner.X, p3.X);
            mincorner.Y = System.Math.Min(mincorner.Y, p3.Y);
            maxcorner.X = System.Math.Max(maxcorner.X, p3.X);
            maxcorner.Y = System.Math.Max(maxcorner.Y, p3.Y);
        }

        /// <summary>
        /// Binds each listed code to a row showing its glyph in a CADSymbol view beside a label
        /// with the code and the character name.
        /// </summary>
        public class SymbolAdapter : AdvanceListViewAdapter
        {
            private SymbolsManagerActivity activity;
            private List<int> symbols;
            private CommandLineInvoker document;

            public SymbolAdapter(SymbolsManagerActivity activity, List<int> objects, ListView listView)
                : base(activity, activity, listView, objects, Resource.Layout.symbolsmanager_line, Resource.Color.AdvanceItemSelected)
            {
                this.activity = activity;
                // Keeps the list reference passed in, which is the activity's symbols list, so
                // changes made by the activity show up in Count and GetView.
                this.symbols = objects;
                this.document = MainActivity.AppActivity.Document;
            }

            /// <summary>
            /// Caches a row's glyph view and label in the row's Tag so recycled rows skip the
            /// lookups.
            /// </summary>
            public class ViewHolder : Java.Lang.Object
            {
                public CADSymbol cadSymbol;
                public TextView lbSymbol;

                public ViewHolder()
                {
                }
            }

            public override View GetView(int position, View convertView, ViewGroup parent)
            {
                View view = base.GetView(position, convertView, parent);
                ViewHolder viewHolder = null;

                // New rows are inflated here and their holder stored in Tag, while recycled rows
                // reuse the holder. The CADSymbol takes the symbolsFile that is current when the
                // row is inflated.
                if (convertView == null)
                {
                    view = ((Activity)activity).LayoutInflater.Inflate(Resource.Layout.symbolsmanager_line, null);

                    viewHolder = new ViewHolder();
                    viewHolder.cadSymbol = view.FindViewById<CADSymbol>(Resource.Id.symbolsmanager_line_image);
                    viewHolder.cadSymbol.SetFontSymbols(activity.symbolsFile);
                    viewHolder.lbSymbol = view.FindViewById<TextView>(Resource.Id.symbolsmanager_line_lblsymbol);

                    // The selection highlight is applied only when a row is first inflated.
                    if (position == base.SelectedItemIndex)
                    {
                        view.SetBackgroundResource(Resource.Color.AdvanceItemSelected);
                    }

                    view.Tag = viewHolder;
                }
                else
                {
                    view = convertView;
                    viewHolder = (ViewHolder)view.Tag;
                }

                int vl = symbols[position];

                // Code 0 shows "*" with the blank text. Codes above 31 show their glyph and, when
                // the character exists, a label such as "[65] = " followed by its name.
                if (vl == 0)
                {
                    viewHolder.cadSymbol.Data = "*";
                    viewHolder.lbSymbol.Text = activity.strings[Resource.String.symbolsmanager_blank];
                }
                else if (vl > 31)
                {
                    viewHolder.cadSymbol.Data = vl.ToString();
                    TCADChar ch = activity.symbolsFile.GetChar(vl);
                    if (ch != null)
                        viewHolder.lbSymbol.Text = "[" + vl.ToString() + "] = " + ch.Name;
                }

                return view;
            }

            public override int Count
            {
                get
                {
                    // Reads the shared list directly, so removals and refills change the row count
                    // at once.
                    return symbols.Count;
                }
            }

        }

        #endregion

        #region IActionItemClickListener Members

        public void OnPopUpMenuItemClick(PopupWindows source, int pos, int actionId)
        {
            switch (actionId)
            {
                case (int)CADItemActionStatus.DELETE:
                    {
                        // menu.Tag holds the row that ItemClick stored when the popup was opened.
                        int index = (int)menu.Tag;
                        AskForDelete(index);
                        break;
                    }
            }
        }

        /// <summary>
        /// Checks the index before asking, then reads menu.Tag again when the Yes answer arrives
        /// and re-checks it. The character is removed from symbolsFile and from the list at the
        /// same index, keeping the two aligned.
        /// </summary>
        private void AskForDelete(int index)
        {
            if ((index >= 0) && (index < adapter.Count))
            {
                MIRITIA.Messages.MessageWarningYesNo(this, strings[Resource.String.messagebox_caption_warning], strings[Resource.String.symbolsmanager_msg_askdelsymbol],
                                                 delegate (MIRITIA.Messages.DialogButton result)
                                                 {
                                                     if (result == MIRITIA.Messages.DialogButton.Yes)
                                                     {
                                                         index = (int)menu.Tag;
                                                         if ((index >= 0) && (index < adapter.Count))
                                                         {
                                                             int vl = symbols[index];
                                                             symbolsFile.DeleteCharacter(vl);
                                                             symbols.RemoveAt(index);
                                                             adapter.ClearSelection();
                                                             // Scrolls so that the position of the removed row
                                                             // stays in view.
                                                             MIRITIA.Components.UI.Utils.EnsureVisible(listView, index);
                                                             documentChanged = true;
                                                         }
                                                     }
                                                 });
            }
        }

        #endregion

        #region IPopupDismissListener Members

        public void OnPopupDismiss()
        {
            // Clears the row highlight whenever the popup closes, whether or not an item was
            // picked.
            adapter.ClearSelection();
        }

        #endregion

        #region ItemClick

        private void ItemClick(Object sender, int position)
        {
            // Stores the row for the delete handlers before the popup is shown.
            menu.Tag = position;

            menu.Show((View)sender);
        }

        #endregion
    }
}
