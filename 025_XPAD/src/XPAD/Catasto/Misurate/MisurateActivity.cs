/*
 * Shows a list of point pairs with their plane distances, built from survey points in the current
 * document and from points added on the fly, and lets the user delete entries, add points and
 * start a tolerance check. OnCreate stores the instance in the static AppMisurate, takes the
 * document from the main activity and calls CreateForm. CreateForm builds both bottom bars, fills
 * the point and pair lists, binds the adapter, reads saved settings and opens the province
 * database behind a waiting dialog. Results from the delete and add screens come back through
 * OnActivityResult and change the shared lists that the adapter reads directly, and OnDestroy
 * saves settings and closes the database.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using MIRITIA.Components.UI;
using MIRITIA.Core;
using MIRITIA.Dialogs;
using XPAD.Survey;
using Surveying;
using Utils = MIRITIA.Core.Utils; // also the name of a class in MIRITIA.Components.UI

namespace XPAD.Catasto.Misurate
{
  [Activity(Label = "Misurate")]                  
  public partial class MisurateActivity : BaseActivity, ToolBar.IOnBarListener
  {
    /// <summary>
    /// Set to the running instance in OnCreate, and the lists and TypeTollerance are reached
    /// through it, so CreateForm and Add_MeasurePoint act on this same object.
    /// </summary>
    public static MisurateActivity AppMisurate = null;
    
    /// <summary>
    /// Positions reported by the main bottom bar, matched in OnBarItemClicked.
    /// </summary>
    private const short BACK_BUTTON = 0;
    private const short OPTIONS_BUTTON = 1;
    private const short DELETE_BUTTON = 2;
    private const short ADD_BUTTON = 3;
    private const short MODEUP_BUTTON = 100;
    private const short MODEDOWN_BUTTON = 101;
    private const short PROJECTION_BUTTON = 200;
    private const short INVPROJECTION_BUTTON = 201;
    private const short ZOOM_BUTTON = 300;
    private const short UNZOOM_BUTTON = 301;
    
    /// <summary>
    /// Intent extra key that carries the TypePFCalc value as an int, read in OnCreate and passed on
    /// to the delete and verify screens.
    /// </summary>
    public const string PARAM_TYPECALC = "_type";

    /// <summary>
    /// Choices shown in the tolerance prompt, and TypeTollerance is an index into this array, 0 to
    /// 2.
    /// </summary>
    private string[] Tollerance = { Const.xMisure_3CM, Const.xMisure_5CM, Const.xMisure_10CM };
    
    private CommandLineInvoker Documento = null;
    private TypePFCalc currType;

    private TextView lblIntro = null;
    private ListView listView = null;
    private MisurateAdapter adapter = null;
    private BottomBar hBottomBar = null;

    public DBProvince dbProvince = null;
    public PFList lstPFAuto = null;
    public List<MisurataItem> lstMisurateAuto = null;
    
    /// <summary>
    /// Index of the chosen tolerance, loaded from preferences with default 0, preselected in the
    /// prompt and replaced when the user confirms a choice.
    /// </summary>
    public int TypeTollerance = 0;
    public bool WorkData_ExternalSD = false;

    protected override void OnCreate(Bundle bundle)
    {
      base.OnCreate(bundle);
      
      SetContentView(Resource.Layout.xMisurate);    
      
      AppMisurate = this;

      WorkData_ExternalSD = Utils.IsSDCardMounted();
            
      // Falls back to dbRilievo when the extra is absent, and the value is only passed on to
      // DeletePFActivity and MisurateVerifyActivity.
      this.currType = (TypePFCalc)Convert.ToInt32(Intent.Extras.GetInt(PARAM_TYPECALC, Convert.ToInt32(TypePFCalc.dbRilievo)));
      Documento = MainActivity.AppActivity.Document;

      CreateForm();
    }
    
    /// <summary>
    /// Handles both bottom bars: the main bar dispatches on the reported position, while any button
    /// of hBottomBar starts the check.
    /// </summary>
    public void OnBarItemClicked(ToolBar sender, int position)
    {
      if (sender == base.BottomBar)
      {
        int index = position;
        switch (index)
        {
          case BACK_BUTTON:
            SetResult(Result.Ok); 
            this.Finish();            
            break;
            
          case OPTIONS_BUTTON:
            ShowOptions(true);
            break;

          case DELETE_BUTTON:
            // The delete screen opens only when there is at least one pair, and its result arrives
            // with request code 0.
            if (adapter.Count > 0)
            {
              Intent intent = new Intent(this, typeof(DeletePFActivity));
              Intent it2 = intent.PutExtra(PARAM_TYPECALC, (int)currType);
              StartActivityForResult(intent, 0);
            }
            break;

          case ADD_BUTTON:
            Intent intent2 = new Intent(this, typeof(MisurateAddActivity));
            // The add screen receives the current pair count and answers with request code 123.
            Intent it = intent2.PutExtra("_isVerify", false);
            Intent it3 = intent2.PutExtra("_count", AppMisurate.lstMisurateAuto.Count);
            StartActivityForResult(intent2, 123);
            break;
        }      
      }
      else
      {
        if (sender == hBottomBar)
        {
          // With municipality data downloaded, the user picks a tolerance and the list overload of
          // messageResult opens the verify screen; otherwise a Yes on the warning leads to the
          // options screen through the other overload.
          if (dbProvince.ExistsDwlDataProvince(ProvinceArchType.Comune))
          {
            MIRITIA.Messages.MessagePrompt_List(this, MIRITIA.Messages.DialogButton.Yes | MIRITIA.Messages.DialogButton.Cancel, Resources.GetString(Resource.String.msgMisurate_VerificheArchivikSelectTolle), Tollerance, AppMisurate.TypeTollerance, new MIRITIA.Messages.MessagePromptListProc(messageResult));
          }
          else
          {
            MIRITIA.Messages.MessageWarningYesNo(this, Resources.GetString(Resource.String.defWarning), Resources.GetString(Resource.String.msgMisurate_NotArchiviPresent), new MIRITIA.Messages.MessageProc(messageResult));
          }
        }
      }
    }

    protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
    {
      base.OnActivityResult(requestCode, resultCode, data);
      
      // After a successful delete the adapter and the intro visibility are refreshed, and the
      // early return skips the add branch.
      if (requestCode == 0)
      {
        if (resultCode == Result.Ok)
        {
          adapter.NotifyDataSetChanged();
          ShowIntro();
          return;
        }
      }
      
      // On the fly record and measure
      if (requestCode == 123)
      {
        if (resultCode == Result.Ok)
        {
          // Only Ok results are read here; both names and PF strings go to Add_MeasurePoint, which
          // uses the second pair only when no pair exists yet.
          string name1 = data.GetStringExtra("_Name1");
          string name2 = data.GetStringExtra("_Name2");
          string pf1 = data.GetStringExtra("_PF1");
          string pf2 = data.GetStringExtra("_PF2");
          
          Add_MeasurePoint(name1, name2, pf1, pf2);
        }      
      }
    }
      
    protected override void OnDestroy()
    {
        base.OnDestroy();
        
        // Persists the last foglio, comune and tolerance index so that ReadSettings restores them
        // on the next OnCreate.
        SaveSettings();
        // The database opened by OpenProvinceDatabase is released with the screen.
        dbProvince.Close();
        dbProvince.Dispose();
    }

    /// <summary>
    /// Order matters: the lists must exist and be filled before the adapter is built on them, and
    /// ShowIntro needs the adapter's count.
    /// </summary>
    private void CreateForm()
    {
      base.AppBar.Title = Resources.GetString(Resource.String.msgMisurate_Verifica);
           
      base.BottomBar.AddButton(BottomBarButton.Space);
      base.BottomBar.AddButtonWithImage(0, "", ViewStates.Visible, Resource.Drawable.Add);
      base.BottomBar.AddButton(BottomBarButton.VroundedArrow_Left);
      base.BottomBar.AddButton(BottomBarButton.Option);
      base.BottomBar.RegisterBarListener(this);
      
      listView = FindViewById<ListView>(Resource.Id.lstMisurate);
      lblIntro = FindViewById<TextView>(Resource.Id.lblMisurateIntro);
      lblIntro.Text = Resources.GetString(Resource.String.msgMisurate_Intro);
      
      // Secondary one-row bar with a single text button that starts the check, and ShowIntro hides
      // it while the list is empty.
      hBottomBar = FindViewById<BottomBar>(Resource.Id.hBottomBar);
      hBottomBar.SetBackgroundColor(this.Resources.GetColor(Resource.Color.Gray_BottomBar));
      hBottomBar.OneRow = true;
      hBottomBar.AddButton(BottomBarButton.Space);
      hBottomBar.AddButton(BottomBarButton.VerticalTextButton, Resources.GetString(Resource.String.defCheckOut));
      hBottomBar.AddButton(BottomBarButton.Space);
      hBottomBar.RegisterBarListener(this);
            
      // AppMisurate is this instance here, so the new lists belong to this screen and replace any
      // left from an earlier one.
      AppMisurate.lstPFAuto = new PFList();
      AppMisurate.lstMisurateAuto = new List<MisurataItem>();
      
      FillListPFAuto();
      
      adapter = new MisurateAdapter(this, AppMisurate.lstMisurateAuto, listView);
      listView.Adapter = adapter;
      
      ShowIntro();
      ReadSettings();
      RebuildData();
    }

    /// <summary>
    /// With at least one pair, the list and the check bar are shown and the intro is hidden; with
    /// none, the reverse.
    /// </summary>
    private void ShowIntro()
    {
      if (adapter.Count > 0)
      {
        lblIntro.Visibility = ViewStates.Gone;
        listView.Visibility = ViewStates.Visible;

        hBottomBar.Visibility = ViewStates.Visible;
        return;
      }
      
      lblIntro.Visibility = ViewStates.Visible;
      listView.Visibility = ViewStates.Gone;

      hBottomBar.Visibility = ViewStates.Gone;
    }
    
    /// <summary>
    /// Opens the province database through a WaitingDialogTask with a please-wait message, and the
    /// single empty string only fills the task's argument array.
    /// </summary>
    private void RebuildData()
    {
      WaitingDialogTask dialog = new WaitingDialogTask(this, Resources.GetString(Resource.String.defWarning), 
                Resources.GetString(Resource.String.defPleaseWaitLoadingData), OpenProvinceDatabase, null);
      dialog.Execute(new Java.Lang.Object[] { "" });      
    }
    
    /// <summary>
    /// Creates DBProvince once and reads ReadableDatabase so that the database is actually opened;
    /// any exception makes the result false, and a call with an existing instance returns true
    /// without reopening.
    /// </summary>
    private bool OpenProvinceDatabase(WaitingDialogTaskUpdateMessage onProgressMessage, params Java.Lang.String[] aString)
    {
      if (dbProvince == null)
      {
        dbProvince = new DBProvince(this);
        try
        {
          Android.Database.Sqlite.SQLiteDatabase db = dbProvince.ReadableDatabase;
          return true;
        }
        catch
        {
          return false;
        }
      }
      else
      {
        return true;
      }
    }
            
    /// <summary>
    /// Opens the province settings screen, and when fromBimble is true it passes APP_STATE as
    /// STATE_NONE cast to short; every call in this class passes true.
    /// </summary>
    private void ShowOptions(bool fromBimble)
    {
      Intent intent = new Intent(this, typeof(ProvinceActivity));
      
      if (fromBimble)
      {
        Intent it = intent.PutExtra(MainActivity.APP_STATE, (short)MainActivity.STATE_NONE);              
      }
      
      StartActivity(intent);
    }

    /// <summary>
    /// Result of the missing-archive warning: Yes sends the user to the options screen to get the
    /// data.
    /// </summary>
    private void messageResult(MIRITIA.Messages.DialogButton dialogButton)
    {
        if (dialogButton == MIRITIA.Messages.DialogButton.Yes)
        {
          ShowOptions(true);
        }
    }

    /// <summary>
    /// Preferences are named after the app_name string, and missing keys give empty strings and
    /// tolerance index 0.
    /// </summary>
    private void ReadSettings()
    {
      ISharedPreferences preferences = GetSharedPreferences(Resources.GetString(Resource.String.app_name), FileCreationMode.Private);
      PFTextEdit.LastFoglio = preferences.GetString("lastFoglio", "");
      PFTextEdit.LastComune = preferences.GetString("lastComune", "");
      this.TypeTollerance = preferences.GetInt("TypeTollerance", 0);
    }
    
    private void SaveSettings()
    {
      ISharedPreferences preferences = GetSharedPreferences(Resources.GetString(Resource.String.app_name), FileCreationMode.Private);
      ISharedPreferencesEditor editor = preferences.Edit();
      editor.PutString("lastFoglio", PFTextEdit.LastFoglio);
      editor.PutString("lastComune", PFTextEdit.LastComune);
      editor.PutInt("TypeTollerance", this.TypeTollerance);
      editor.Commit();  
    }

    /// <summary>
    /// Popolamento iniziale delle misurate a partire dalla documento XPad. 
    /// </summary>
    private void FillListPFAuto()
    {
      // Runs only on an empty point list, so a second call adds no duplicate points or pairs.
      if (AppMisurate.lstPFAuto.Count == 0)
      {
        foreach (TTopoPoint point in Documento.Survey.TopoPoints)
        {
          if (point.Deleted == false)
          {
            if (true == point.XYZData)
            {
              // Keeps points whose name starts with Const.pfi_START and whose second and third
              // characters are '2' and '3'; the length check makes both indexes valid.
              if (point.PointName.IndexOf(Const.pfi_START) == 0)
              {
                if (point.PointName.Length >= 3 && point.PointName[2] == '3')
                {
                  if (point.PointName[1] == '2')
                  {
                    // The name serves as both the point name and the PF text, so the adapter shows
                    // no description for these points.
                    PFData pfData = new PFData(point.PointName, point.PointName, point.PointPosition.X, point.PointPosition.Y);
                    AppMisurate.lstPFAuto.Add(pfData);
                  }                  
                }                 
              }            
            }
          }
        }
        
        // Builds every unordered pair once, with i before j: four points give six pairs (0-1, 0-2,
        // 0-3, 1-2, 1-3, 2-3), and n points give n(n-1)/2.
        for (int i = 0; i < AppMisurate.lstPFAuto.Count; i++)
        {
          PFData pf1 = AppMisurate.lstPFAuto[i];
          for (int j = i+1; j < AppMisurate.lstPFAuto.Count; j++)
          {
            PFData pf2 = AppMisurate.lstPFAuto[j];
            MisurataItem misurataItem = new MisurataItem();
            misurataItem.SetPF1(pf1);
            misurataItem.SetPF2(pf2);
            
            // The distance uses only X and Y, taken from the positions stored when the points were
            // collected.
            misurataItem.SetDist( Maths.Distance2D(pf1.X, pf1.Y, pf2.X, pf2.Y) );
            
            AppMisurate.lstMisurateAuto.Add(misurataItem);
          }
        }
      }
    }

    /// <summary>
    /// Adds points returned by the add screen, pairs them with the existing ones and takes each
    /// distance from survey points found by name.
    /// </summary>
    private void Add_MeasurePoint(string name1, string name2, string pf1, string pf2)
    {
      // The first add, with no pairs yet, uses both points and makes one pair; later adds use only
      // name1 and pf1.
      if (AppMisurate.lstMisurateAuto.Count == 0)
      {
        PFData pfData1 = new PFData(name1, pf1);
        PFData pfData2 = new PFData(name2, pf2);
        
        AppMisurate.lstPFAuto.Add(pfData1);
        AppMisurate.lstPFAuto.Add(pfData2);

        MisurataItem misurataItem = new MisurataItem();
        misurataItem.SetPF1(pfData1);
        misurataItem.SetPF2(pfData2);

        TTopoPoint topoPoint1;
        TTopoPoint topoPoint2;
        double dist = 0.0;
        bool ptA = Documento.Survey.FindPointByName(name1, true, false, out topoPoint1);
        bool ptB = Documento.Survey.FindPointByName(name2, true, false, out topoPoint2);
          
        // If either name is not found in the survey, the distance stays 0 and the adapter shows
        // '-'.
        if (topoPoint1 != null && topoPoint2 != null)
          dist = Maths.Distance2D(topoPoint1.PointPosition, topoPoint2.PointPosition);
        misurataItem.SetDist(dist);

        AppMisurate.lstMisurateAuto.Add(misurataItem);
        adapter.NotifyDataSetChanged();
      }
      else
      {
        PFData pfData2 = new PFData(name1, pf1);
        AppMisurate.lstPFAuto.Add(pfData2);
                
        // The new point is last in the list, so the loop pairs it with every earlier point: with
        // three points before, the list holds four and three pairs are added.
        for (int i = 0; i < AppMisurate.lstPFAuto.Count-1; i++)
        {
          MisurataItem misurataITem = new MisurataItem();
          misurataITem.SetPF1(AppMisurate.lstPFAuto[i]);
          misurataITem.SetPF2(pfData2);

          TTopoPoint topoPoint1;
          TTopoPoint topoPoint2;
          double dist = 0.0;
          bool ptA = Documento.Survey.FindPointByName(misurataITem.GetPF1().PointName, true, false, out topoPoint1);
          bool ptB = Documento.Survey.FindPointByName(pfData2.PointName, true, false, out topoPoint2);
          
          if (topoPoint1 != null && topoPoint2 != null)
            dist = Maths.Distance2D(topoPoint1.PointPosition, topoPoint2.PointPosition);
          misurataITem.SetDist(dist);

          AppMisurate.lstMisurateAuto.Add(misurataITem);
        }
        
        adapter.NotifyDataSetChanged();
      }
      
      // Updates visibility, since the list may have just become non-empty.
      ShowIntro();
    }

    #region Event Handler

    /// <summary>
    /// Result of the tolerance list: Yes stores the chosen index, which SaveSettings writes later,
    /// and opens the verify screen with the current calc type; Cancel does nothing.
    /// </summary>
    private void messageResult(MIRITIA.Messages.DialogButton button, int index)
    {
      if (button == MIRITIA.Messages.DialogButton.Yes)
      {
        AppMisurate.TypeTollerance = index;

        Intent newIntent = new Intent(this, typeof(MisurateVerifyActivity));
        Intent it = newIntent.PutExtra(MisurateActivity.PARAM_TYPECALC, (int)this.currType);
        StartActivity(newIntent);
      }
    }
    
    #endregion
    
    #region MyCustomAdapter

    /// <summary>
    /// Works on the same List instance as lstMisurateAuto, so pairs added by the activity show up
    /// after NotifyDataSetChanged.
    /// </summary>
    public class MisurateAdapter : MIRITIA.Components.UI.AdvanceListViewAdapter
    {
      private MisurateActivity contextActivity= null;
      private List<MisurataItem> items = null;

      private ImageView imageView = null;
      private TextView txtPF1 = null;
      private TextView txtPF2 = null;
      private TextView txtDist = null;
      private TextView txtDesc1 = null;
      private TextView txtDesc2 = null;
        
      public MisurateAdapter(MisurateActivity activity, List<MisurataItem> objects, ListView listView) : base(activity, activity, listView, objects, Resource.Layout.xMisurateRecord, -1)
      {
        this.contextActivity = activity;
        this.items = objects;
      }

      /// <summary>
      /// Views can come back recycled, so every text is reset before the item fills it in.
      /// </summary>
      public override View GetView(int position, View convertView, ViewGroup parent)
      {
        View view = base.GetView(position, convertView, parent);
        if (view == null)
        {
          view = contextActivity.LayoutInflater.Inflate(Resource.Layout.xMisurateRecord, null);
        }
        
        imageView = view.FindViewById<ImageView>(Resource.Id.BottomCurveImg1);
        txtPF1 = view.FindViewById<TextView>(Resource.Id.lblMisura_PF1);
        txtPF2 = view.FindViewById<TextView>(Resource.Id.lblMisura_PF2);
        txtDist = view.FindViewById<TextView>(Resource.Id.lblProgressivo);
        txtDesc1 = view.FindViewById<TextView>(Resource.Id.lblMisura_PF1_Desc);
        txtDesc2 = view.FindViewById<TextView>(Resource.Id.lblMisura_PF2_Desc);
        
        txtPF1.Text = "";
        txtPF2.Text = "";
        txtDist.Text = "-";
        txtDesc1.Text = "";
        txtDesc2.Text = "";
                
        MisurataItem item = this.GetItem(position) as MisurataItem;
        if (item != null)
        {
          Android.Graphics.Drawables.Drawable roundDrawable = contextActivity.Resources.GetDrawable(Resource.Drawable.RoundMisura);
          imageView.SetImageDrawable(roundDrawable);
          
          txtPF1.Text = item.GetPF1().PF;
          txtPF2.Text = item.GetPF2().PF;
          
          double distance = item.GetDist();
          // A zero distance, including the not-found case, keeps '-'; other distances are
          // formatted with the document's unit and number of distance decimals.
          if (distance != 0)
            txtDist.Text = Maths.DistanceToString(item.GetDist(), contextActivity.Documento.LineStore.DistanceSettings.UnitOfMeasure, (int)contextActivity.Documento.LineStore.DecimalSettings.DistanceDecimals, true);
          
          // A description appears only when the point name differs from its PF text.
          if (item.GetPF1().PointName != item.GetPF1().PF)
            txtDesc1.Text = item.GetPF1().PointName;
          if (item.GetPF2().PointName != item.GetPF2().PF)
            txtDesc2.Text = item.GetPF2().PointName;
        }

        return view;
      }

      /// <summary>
      /// Reads the shared list directly, so the count follows every add and removal.
      /// </summary>
      public override int Count
      {
        get 
        {
          return items.Count;
        }
      }      
    }
          
    #endregion

  }
}
