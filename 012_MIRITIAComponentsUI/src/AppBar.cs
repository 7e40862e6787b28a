/*
 * Inflates a fixed app bar layout with a logo button, title, job name and a panel for notification
 * buttons. A few values live in static fields, so every AppBar built later starts with the same
 * job name and icon. InitControl must run first, because it looks up all the child views the other
 * members use. AddNotifyButton creates notification buttons with an integer tag, and SetNotyfyIcon
 * and SetNotyfyVisibility later find them by that tag. Logo clicks reach OnLogoItemClick
 * subscribers when DoLogoItemClick is called.
 */
using System;
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;
using MIRITIA.Core;

namespace MIRITIA.Components.UI
{
	public class AppBar : ToolBar
	{
		/// <summary>
		/// These fields are static, so all instances share them. CurrentJobName is copied into the
		/// job label by InitControl, ApplicationTitle is the fallback for an empty Title, and
		/// AppIcon, when above 0, is applied to each new bar.
		/// </summary>
		public static String CurrentJobName;
		public static String ApplicationTitle = "";
		public static int AppIcon = 0;
	
		private ImageButton m_btnAppIco;
		private ImageView m_AppIcoSep;
		private TextView m_Title;
		private TextView m_JobName;
		private LinearLayout m_pnlNotifyButton;
		
		public event EventHandler OnLogoItemClick;

		public AppBar (Context context) : base(context)
		{
			this.InitControl (context);
		}
		public AppBar (Context context, IAttributeSet attrs)
			: base(context, attrs)
		{
			this.InitControl (context);
		}
		
		public override void InitControl (Android.Content.Context context)
		{
			base.InitControl (context);
			
			// Clears any handlers, so subscribers attach after construction.
			OnLogoItemClick = null;
			
			LayoutInflater.From(context).Inflate(TalnoNo.Resource.Layout.appbar, this);
            m_btnAppIco = FindViewById<ImageButton>(TalnoNo.Resource.Id.logo);
            if (m_btnAppIco != null)
				m_btnAppIco.SetOnClickListener(this);
            
            m_AppIcoSep = FindViewById<ImageView>(TalnoNo.Resource.Id.separator_logo);
			
            m_Title = FindViewById<TextView>(TalnoNo.Resource.Id.lbTitle);

            m_JobName = FindViewById<TextView>(TalnoNo.Resource.Id.lbWorkName);
            m_JobName.Text = AppBar.CurrentJobName;

			m_pnlNotifyButton = FindViewById<LinearLayout>(TalnoNo.Resource.Id.panelButton);
			m_pnlNotifyButton.MotionEventSplittingEnabled = false;
			
			if (AppBar.AppIcon > 0)
				SetAppIcon(AppBar.AppIcon, true);
		}
		
		public string Title {
			get { 
				if (m_Title != null)
					return m_Title.Text; 
				return "";
			} 
			set {
				if (m_Title != null)
				{
					// An empty string shows ApplicationTitle instead, so reading Title back may
					// not return the empty string that was set.
					if (value.Length > 0)
						m_Title.Text = value; 
					else
						m_Title.Text = ApplicationTitle;
				}
			}
		}

		public string JobName {
			get { 
				if (m_JobName != null)
					return m_JobName.Text; 
				return "";
			} 
			set {
				if (m_JobName != null)
				{
					m_JobName.Text = value; 
					// An empty name hides the label with Gone, so it takes no space.
					if (value.Length > 0)
						m_JobName.Visibility = ViewStates.Visible;
					else
						m_JobName.Visibility = ViewStates.Gone;
				}
			}
		}

		/// <summary>
		/// index is a position among the panel's children, and a value above ChildCount is clamped
		/// to the end. Views inserted at the same index push earlier ones right. For example, with
		/// index 0 an After separator goes to 0, the button then goes to 0 and pushes it to 1, and
		/// a Before separator at 0 gives separator, button, separator. When index was clamped, it
		/// advances after an insert, so later views append.
		/// </summary>
		public ImageButton AddNotifyButton(int id_image, int tag, SeparatorType separatorType, int index = 0)
		{
			ImageButton actionButton = null;
			if (m_pnlNotifyButton != null)
			{
				actionButton = new ImageButton(base.Context, null, TalnoNo.Resource.Attribute.actionbar_ButtonStyle);
				LinearLayout.LayoutParams lp = new LinearLayout.LayoutParams(LayoutParams.WrapContent, LayoutParams.MatchParent);
				
				actionButton.LayoutParameters = lp;
				actionButton.SetImageResource(id_image);
				actionButton.SetScaleType(ImageView.ScaleType.Center);
				actionButton.SetOnClickListener(this);
				actionButton.Tag = tag;
				actionButton.SetPadding(DimensionConverter.convertDpToPixel(8, base.Context.Resources.DisplayMetrics), 0, DimensionConverter.convertDpToPixel(8, base.Context.Resources.DisplayMetrics), 0);
				
				AddItem(actionButton);

				bool endOfList = false;
				if (index > m_pnlNotifyButton.ChildCount)
				{
				    index = m_pnlNotifyButton.ChildCount;
					endOfList = true;
				}
                if (((SeparatorType)separatorType & SeparatorType.After) == SeparatorType.After)
				{
					ImageView sep = new ImageView(base.Context, null, TalnoNo.Resource.Attribute.actionbar_SeparatorStyle);
					sep.LayoutParameters = new ViewGroup.LayoutParams(LayoutParams.WrapContent, LayoutParams.MatchParent);
                    // Separators carry the button's tag, so SetNotyfyVisibility shows and hides
                    // them along with it.
                    sep.Tag = tag;
                    m_pnlNotifyButton.AddView(sep, index);
					if (endOfList)
					{
					    index += 1;
					    endOfList = false;
					}
				}
				
				if (index > m_pnlNotifyButton.ChildCount)
				{
				    index = m_pnlNotifyButton.ChildCount;
					endOfList = true;
				}
				
				m_pnlNotifyButton.AddView(actionButton, index);
				
				if (endOfList)
				{
				    index += 1;
				    endOfList = false;
				}
				
                if ((separatorType & SeparatorType.Before) == SeparatorType.Before)
				{
					ImageView sep = new ImageView(base.Context, null, TalnoNo.Resource.Attribute.actionbar_SeparatorStyle);
					sep.LayoutParameters = new ViewGroup.LayoutParams(LayoutParams.WrapContent, LayoutParams.MatchParent);
                    sep.Tag = tag;
                    m_pnlNotifyButton.AddView(sep, index);
				}
			} 
			
			return actionButton;				
		}

		/// <summary>
		/// Also stores the icon in the static AppIcon, or 0 when hidden, so bars created later
		/// start with it; SetAppIcon changes only this bar.
		/// </summary>
		public void SetDefaultAppIcon(int id_image, bool visible)
		{
			if (m_btnAppIco != null)
			{
			    if (visible == true)
					AppBar.AppIcon = id_image;
				else
					AppBar.AppIcon = 0;
			    
			    SetAppIcon(id_image, visible);
			}
		}
		
		public void SetAppIcon(int id_image, bool visible)
		{
			if (m_btnAppIco != null)
			{
			    m_btnAppIco.SetImageResource(id_image);
			    SetAppIconVisibility(visible);
			}
		}
		
		public void SetAppIconVisibility(bool visible)
		{
			if (m_btnAppIco != null)
			{
				if (visible == true)
				{
				    m_btnAppIco.Visibility = ViewStates.Visible;
				    m_AppIcoSep.Visibility = ViewStates.Visible;
				}
				else
				{
				    m_btnAppIco.Visibility = ViewStates.Gone;
				    m_AppIcoSep.Visibility = ViewStates.Gone;
				}
			}	
		}

		public void SetNotyfyIcon(int tag, int id_image, ViewStates visibility)
		{
			// m_Items is filled by AddItem, so index i is the position SetButtonVisibility takes.
			// Only the first item with the tag is updated, and each Tag checked is cast to int.
			for (int i=0; i<m_Items.Count; i++)
			{
				if ((int)m_Items[i].Tag == tag)
				{
					ImageButton notifyButton = m_Items[i] as ImageButton;
					if (notifyButton != null)
						notifyButton.SetImageResource(id_image);
					SetButtonVisibility(i, visibility);
					break;
				}
			}
		}

		public void SetNotyfyVisibility(int tag, ViewStates visibility)
		{
			View _view;
			// Unlike SetNotyfyIcon, this walks the panel's children and changes every match,
			// including the separators that share the tag.
			for (int i=0; i<m_pnlNotifyButton.ChildCount; i++)
			{
			    _view = m_pnlNotifyButton.GetChildAt(i);
			    if ((int)_view.Tag == tag)
			        _view.Visibility = visibility;
			}
		}

		/// <summary>
		/// Makes the title fill the bar in both directions and centres its text vertically.
		/// </summary>
		public void UpdateLayout() 
		{
			LinearLayout.LayoutParams lp = new LinearLayout.LayoutParams(LayoutParams.MatchParent, LayoutParams.MatchParent);
            m_Title.LayoutParameters = lp;
			m_Title.Gravity = GravityFlags.CenterVertical;
		}
		
		/// <summary>
		/// The logo button is passed as sender; nothing happens without a subscriber.
		/// </summary>
		internal void DoLogoItemClick()
		{
			if (OnLogoItemClick != null)
				OnLogoItemClick (this.m_btnAppIco, EventArgs.Empty);
		}

		/// <summary>
		/// Looked up again on each read; FindViewById gives null when the layout has no lbTime
		/// view.
		/// </summary>
		public TextView TimeView
		{
			get {
				return FindViewById<TextView>(TalnoNo.Resource.Id.lbTime);
			}
		}
	}
}
