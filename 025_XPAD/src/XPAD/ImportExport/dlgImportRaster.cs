/*
 * Shows a dialog for placing a raster image file in the document's coordinates and returns where
 * and at what scale to put it. OnCreate takes the file path from the intent, and initControls
 * reads the image's resolution and pixel size into dpi, pixmapWidth and pixmapHeight. drawValues
 * then fills in the origin and scale from a six-line sidecar file, named after the image by
 * calculateFileName and parsed by prendiMargini, or uses defaults when that file can't be read.
 * Editing the scale or dpi recomputes the read-only width and height through calcolaScala. OK
 * returns the file name, X/Y in the document's coordinate order, and the calcolaScala factor.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Android.App;
using Android.Content;
using Android.Text;
using Android.Views;
using MIRITIA;
using MIRITIA.Core;
using MIRITIA.Components.UI;
using Surveying;

namespace XPAD.ImportExport
{
    [Activity(Label="dlgImportRaster")]
    public class dlgImportRaster : BaseActivity, ToolBar.IOnBarListener
    {

        /// <summary>
        /// Intent extra keys: PARAM_FILENAME is read as input in OnCreate and echoed back in the
        /// result, while the others appear only in the OK result.
        /// </summary>
        public const string PARAM_FILENAME  = "_fileName";
        public const string PARAM_POSITION_X = "_x";
        public const string PARAM_POSITION_Y = "_y";
        public const string PARAM_SCALA = "_scala";

        /// <summary>
        /// Button positions match the AddButton order in initControls, so Cancel must stay first
        /// and OK second.
        /// </summary>
        private const short BTN_CANCEL = 0;
        private const short BTN_OK     = 1;

        private PanelLabelInput panelInput;
        private PanelLabelInput panelBackground;
        private PanelDistanceInput panelEast;
        private PanelDistanceInput panelNord;
        private PanelDoubleButtonInput panelScala;
        private PanelDistanceInput panelDimX;
        private PanelDistanceInput panelDimY;

        private PanelIntegerButtonInput panelDpiValue;

        private CommandLineInvoker fData;
        private String[] fLocStr;
        private String FileName;

        /// <summary>
        /// Pixel size of the image, filled by TryReadImageInfo; multiplied by the per-pixel scale
        /// to get the displayed width and height.
        /// </summary>
        private int pixmapWidth;
        private int pixmapHeight;
        /// <summary>
        /// Current resolution, first read from the file and then overwritten by the dpi panel; used
        /// as a divisor by calcolaScala and drawValues.
        /// </summary>
        private int dpi;

        public dlgImportRaster() : base(AppBarOptions.None)
        {
        }

        protected override void OnCreate(Android.OS.Bundle bundle)
        {
            base.OnCreate(bundle);
            // A missing extra becomes an empty path, which fails File.Exists and closes the dialog
            // without setting a result, so the caller sees the default canceled result.
            FileName = Intent.GetStringExtra(PARAM_FILENAME) ?? "";
            if (System.IO.File.Exists(FileName))
            {
                fLocStr = LanguageManager.LoadStrings("Dlg_ImportRaster");
                SetContentView(Resource.Layout.dlgImportRaster);
                initControls();
            }
            else Finish();            
        }

        /// <summary>
        /// Ignores clicks from other bars; positions other than 0 and 1, such as the Help button at
        /// 2, match no case and do nothing.
        /// </summary>
        public void OnBarItemClicked(ToolBar sender, int position)
        {
            if (sender == BottomBar)
            {
                switch (position)
                {
                    case BTN_CANCEL:
                        {
                            SetResult(Result.Canceled);
                            Finish();
                            break;
                        }
                    case BTN_OK:
                        {
                            Intent resultIntent = new Intent();
                            resultIntent.PutExtra(PARAM_FILENAME, this.FileName);
                            // Mirrors the caption swap in initControls: when the order is not XY,
                            // the panel captioned East actually holds the north value, so the two
                            // are exchanged back into X and Y.
                            if (fData.LineStore.Coordinates.CoordOrderXY)
                            {
                                resultIntent.PutExtra(PARAM_POSITION_X, panelEast.EditComponent.Value);
                                resultIntent.PutExtra(PARAM_POSITION_Y, panelNord.EditComponent.Value);
                            }
                            else
                            {
                                resultIntent.PutExtra(PARAM_POSITION_X, panelNord.EditComponent.Value);
                                resultIntent.PutExtra(PARAM_POSITION_Y, panelEast.EditComponent.Value);
                            }
                            // Sends the computed per-pixel factor, not the raw value typed into
                            // the scale panel.
                            double scale = calcolaScala();
                            resultIntent.PutExtra(PARAM_SCALA, scale);
                            
                            SetResult(Result.Ok, resultIntent);
                            Finish();
                            break;
                        }
                }
            }
        }

        private void initControls()
        {
            this.fData = MainActivity.AppActivity.Document;
            // fLocStr is indexed from 0 to 8 across this class, so the localized string set must
            // hold at least nine entries.
            AppBar.Title = fLocStr[0];
            
            
            BottomBar.AddButton(BottomBarButton.Cancel);
            BottomBar.AddButton(BottomBarButton.OK);
            BottomBar.AddButton(BottomBarButton.Help);
            
            BottomBar.RegisterBarListener(this);
            
            panelInput = FindViewById<PanelLabelInput>(Resource.Id.panelInput);
            panelBackground = FindViewById<PanelLabelInput>(Resource.Id.panelBackground);
            panelEast = FindViewById<PanelDistanceInput>(Resource.Id.panelEast);
            panelNord = FindViewById<PanelDistanceInput>(Resource.Id.panelNord);
            panelDpiValue = FindViewById<PanelIntegerButtonInput>(Resource.Id.panelDpi);

            panelScala = FindViewById<PanelDoubleButtonInput>(Resource.Id.panelScala);
            panelDimX = FindViewById<PanelDistanceInput>(Resource.Id.panelWidth);
            panelDimY = FindViewById<PanelDistanceInput>(Resource.Id.panelHeight);

            panelInput.Caption = fLocStr[1];            
            panelBackground.Caption = fLocStr[2];
            // Captions are swapped here, and the values are swapped the same way in drawValues and
            // OnBarItemClicked, so what the user sees always lines up with what is returned.
            if (fData.LineStore.Coordinates.CoordOrderXY)
            {
                panelEast.Caption = fData.LineStore.Coordinates.EastName;
                panelNord.Caption = fData.LineStore.Coordinates.NorthName;
            }
            else
            {
                panelEast.Caption = fData.LineStore.Coordinates.NorthName;
                panelNord.Caption = fData.LineStore.Coordinates.EastName;
            }
            
            panelEast = FindViewById<PanelDistanceInput>(Resource.Id.panelEast);
            panelNord = FindViewById<PanelDistanceInput>(Resource.Id.panelNord);

            panelScala.Caption = fLocStr[3];
            panelDimX.Caption = fLocStr[4];
            panelDimY.Caption = fLocStr[5];
                       
            panelEast.EditComponent.DistanceType = this.fData.LineStore.Units.UnitDistance;
            panelEast.EditComponent.DecDigits = (int)this.fData.LineStore.Precision.Dist_FracDigits;
            panelNord.EditComponent.DistanceType = this.fData.LineStore.Units.UnitDistance;
            panelNord.EditComponent.DecDigits = (int)this.fData.LineStore.Precision.Dist_FracDigits;

            panelScala.EditComponent.DecDigits = 3;
            panelScala.EditComponent.MinValue = Common.ZERO;
            panelScala.EditComponent.CheckMinValue = true;
            panelScala.EditComponent.AfterTextChanged += Scala_AfterTextChanged;
            panelScala.EditComponent.OnEditButtonClick += Scala_ButtonAction;

            panelDimX.EditComponent.DistanceType = this.fData.LineStore.Units.UnitDistance;
            panelDimX.EditComponent.DecDigits = (int)this.fData.LineStore.Precision.Size_FracDigits;
            panelDimX.EditComponent.Value = Common.ONE;
            // Width and height are derived outputs only; they are rewritten whenever the scale or
            // dpi changes.
            panelDimX.EditComponent.Enabled = false;
            panelDimY.EditComponent.DistanceType = this.fData.LineStore.Units.UnitDistance;
            panelDimY.EditComponent.DecDigits = (int)this.fData.LineStore.Precision.Size_FracDigits;
            panelDimY.EditComponent.Value = Common.ONE;
            panelDimY.EditComponent.Enabled = false;
            panelScala.EditComponent.Value = 0.5;

            panelDpiValue.Caption = fLocStr[6];
            panelDpiValue.EditComponent.AfterTextChanged += Dpi_AfterTextChanged;
            panelDpiValue.EditComponent.OnEditButtonClick += Dpi_ButtonAction;
            // The dpi panel is hidden, but its value still drives calcolaScala, and its change
            // handler stays wired.
            panelDpiValue.Visibility = Android.Views.ViewStates.Invisible;

            // Leggo il file per determinarne i parametri:
            RasterOverlay.TryReadImageInfo(this.FileName, out this.dpi, out this.pixmapWidth, out this.pixmapHeight);

            // The read must come before this line and before drawValues, because both rely on dpi
            // and the pixel sizes; with a dpi of zero, calcolaScala and the default branch of
            // drawValues would divide by zero.
            panelDpiValue.EditComponent.Value = this.dpi;

            // La scala la devo calcolare dalla posizione e dalla dimensione sul pdf
            
            drawValues(this.FileName);


            // Gives the origin field focus, since the other inputs are prefilled.
            panelEast.EditComponent.RequestFocus();
            
        }

        // Calcolo la scala:
        // Dpi pixmap : Dpi desiderati = this.dpi :dpi
        // => Scala = 1/Dpi pixmap : Dpi desiderati=
        // = this.dpi / Dpi pixmap / this.dpi
        private double calcolaScala()
        {
            // The result is linear in the panel value and inverse in dpi, so doubling the panel
            // value doubles the factor, and going from 300 to 600 dpi halves it. drawValues sets
            // the panel to RASTER_DPI * mLeft * dpi / INCH2METER, which makes this expression
            // return exactly mLeft.
            return  Common.INCH2METER / (this.dpi * MIRITIAImage.RASTER_DPI) * panelScala.EditComponent.Value;
        }

        // Scala cambiata, devo cambiare la dimx e la dimy
        private void Scala_AfterTextChanged(object sender, AfterTextChangedEventArgs e)
        {
            // Each pixel maps to ImageScala units, so a 2000-pixel-wide image at a factor of 0.01
            // is shown as 20 wide.
            double ImageScala = calcolaScala();
            panelDimX.EditComponent.Value = ImageScala * this.pixmapWidth;
            panelDimY.EditComponent.Value = ImageScala * this.pixmapHeight;
        }

        // list dlg per definire la scala
        private void Scala_ButtonAction(object sender, EventArgs e)
        {
            // Menu order sets the index passed to Scala_Select: 0 original, 1 best fit, 2
            // proportional, 3 custom.
            List<QuickAction> menuList = new List<QuickAction>();

            menuList.Add(new QuickAction("IconSizeOriginal", (long)(Resource.String.SizeOriginal)));
            menuList.Add(new QuickAction("IconSizeBestFit", (long)(Resource.String.SizeBestFit)));
            menuList.Add(new QuickAction("IconSizeBestFitProportional", (long)(Resource.String.SizeBestFitScaled)));
            menuList.Add(new QuickAction("Custom", (long)(Resource.String.SizeCustom)));

            MIRITIA.Components.UI.Dialogs.DialogMenuList(this, fLocStr[7], menuList, false, false, Resources.GetDimensionPixelSize(Resource.Dimension.dlgMenuListFixMenuHeight), this.Scala_Select);
        }

        private void Scala_Select(int selected)
        {
            // The index comes from the menu built in Scala_ButtonAction, and indices outside 0 to
            // 3 leave the value unchanged.
            switch (selected)
            {
                case 0: panelScala.EditComponent.Value = 1.0; break;
                case 1: panelScala.EditComponent.Value = 0.0; break;
                case 2: panelScala.EditComponent.Value = 1; break;
                case 3: panelScala.EditComponent.Value = 10; break;
            }

        }
        
        // list dlg per definire  la risoluzione
        private void Dpi_ButtonAction(object sender, EventArgs e)
        {
            // Menu order sets the index passed to Dpi_Select: 300, 600, 1200 and then 2400 dpi.
            List<QuickAction> menuList = new List<QuickAction>();

            menuList.Add(new QuickAction("Default300Dpi", (long)(Resource.String.sDpi300)));
            menuList.Add(new QuickAction("Default600Dpi", (long)(Resource.String.sDpi600)));
            menuList.Add(new QuickAction("Default1200Dpi", (long)(Resource.String.sDpi1200)));
            menuList.Add(new QuickAction("Default2400Dpi", (long)(Resource.String.sDpi2400)));

            MIRITIA.Components.UI.Dialogs.DialogMenuList(this, fLocStr[8], menuList, false, false, Resources.GetDimensionPixelSize(Resource.Dimension.dlgMenuListFixMenuHeight), this.Dpi_Select);
        }

        private void Dpi_Select(int selected)
        {
            switch (selected)
            {
                case 0: panelDpiValue.EditComponent.Value = 300; break;
                case 1: panelDpiValue.EditComponent.Value = 600; break;
                case 2: panelDpiValue.EditComponent.Value = 1200; break;
                case 3: panelDpiValue.EditComponent.Value = 2400; break;
                
            }

        }

        // Cambiato il dpi
        private void Dpi_AfterTextChanged(object sender, AfterTextChangedEventArgs e)
        {
            // The new dpi is stored before drawValues runs, so any origin and scale reloaded from
            // the sidecar file are recomputed against it. The dimensions are then rederived from
            // whatever scale value drawValues leaves.
            this.dpi = (int) panelDpiValue.EditComponent.Value;
            drawValues(this.FileName);
            // Ricalcolo la risoluzione:

            double ImageScala = calcolaScala();
            panelDimX.EditComponent.Value = ImageScala * this.pixmapWidth;
            panelDimY.EditComponent.Value = ImageScala * this.pixmapHeight;
        }

        // Guardo il nome, se non c'è l'extension, prendo quella standard,
        // altrimenti le prendo le prime tre lettere
        // ritorna la stringa del file da aprire
        private string calculateFileName(string fileName)
        {
            // Example: "map.tif" gives ".tif", which is rebuilt as ".ti" + 'f' + ".pdf", so the
            // result is "map.tif.pdf". A longer ".tiff" keeps only its first four characters and
            // also becomes "map.tif.pdf". With no extension, the result is "map.pdf".
            string extens = Path.GetExtension(fileName);
            if (extens.Length <= 1) extens += ".pdf";
            else extens = extens.Substring(0, 3) + extens[3] + ".pdf";

            return Path.ChangeExtension(fileName, extens);
        }

        // lettura del file di look like, dati da riutilizzare
        // in questo caso solo i margini utilizzati
        private Boolean prendiMargini(string FileName, out double ox, out double oy, out double sx,
                                                        out double sy, out double mLeft, out double mTop)
        {
            // Di default di metti le scale a 1 perchè la risoluzione del file è standard,
            // ovvero di 300dpi, se ci fossero più dpi la risoluzione cambierebbe e la scala
            // variarebbe.
            bool resultFile = false;
            // These defaults are what the caller gets when the file is missing or a line is empty.
            ox = 0;
            oy = 0;
            sx = 1;
            sy = 1;
            mLeft = 0;
            mTop = 0;
            if (File.Exists(FileName))
            {
                StreamReader fileRead = new StreamReader(FileName);
                int n = 0;
                string aux = fileRead.ReadLine();
                while (aux != null && n <= 6)
                {
                    n++;
                    if (aux.Length > 0)
                    {
                        switch (n)
                        {
                            case 1: mLeft = Common.StringToDouble(aux); break;
                            case 2: sx = Common.StringToDouble(aux); break;
                            case 3: sy = Common.StringToDouble(aux); break;
                            case 4: mTop = Common.StringToDouble(aux); break;
                            case 5: ox = Common.StringToDouble(aux); break;
                            case 6: oy = Common.StringToDouble(aux); break;
                        }
                    }
                    aux = fileRead.ReadLine();
                }
                fileRead.Close();
                fileRead.Dispose();
                // The result is true only for a file with exactly six lines. Fewer lines, or a
                // seventh, makes drawValues fall back to its defaults, even though the values
                // already parsed stay in the out parameters.
                resultFile = (n == 6);
            }
            return resultFile;
        }
        
        private void drawValues(string filename)
        {
            double ox, oy, sx, sy, mLeft, mTop;
            
            // The sidecar file is looked up next to the image, under the name produced by
            // calculateFileName.
            string fileNameImg = calculateFileName(filename);

            if (prendiMargini(fileNameImg ,out ox, out oy, out sx, out sy, out mLeft, out mTop))
            {
                if (fData.LineStore.Coordinates.CoordOrderXY)
                {
                    panelEast.EditComponent.Value = ox;
                    panelNord.EditComponent.Value = oy;
                }
                else
                {
                    panelEast.EditComponent.Value = oy;
                    panelNord.EditComponent.Value = ox;
                }

                // A zero first value would collapse the scale and both dimensions to zero, so it
                // is treated as 1 instead.
                if (mLeft == Common.ZERO) mLeft = Common.ONE;
                // The first sidecar value is used directly as units per pixel: the dimensions
                // multiply it by the pixel counts, and the scale panel is set to the inverse of
                // calcolaScala so that OK returns this same value.
                panelScala.EditComponent.Value = MIRITIAImage.RASTER_DPI * mLeft * (this.dpi / Common.INCH2METER);
                panelDimX.EditComponent.Value = mLeft * this.pixmapWidth;
                panelDimY.EditComponent.Value = mLeft * this.pixmapHeight;
            }
            else
            {
                panelScala.EditComponent.Value = 1.0;
                // Without sidecar data, each pixel spans INCH2METER / dpi. For example, at 300 dpi
                // a 3000-pixel width becomes 10 times INCH2METER.
                panelDimX.EditComponent.Value = Common.INCH2METER / this.dpi * this.pixmapWidth;
                panelDimY.EditComponent.Value = Common.INCH2METER / this.dpi * this.pixmapHeight;
            }
        }

    }
}
