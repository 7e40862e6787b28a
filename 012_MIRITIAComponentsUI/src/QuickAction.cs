using System;
using Android.Graphics.Drawables;

namespace MIRITIA.Components.UI
{
    /// <summary>
    /// Classe dedicata alla gestione delle QuickAction che vengono visualizzate in un QuickActionPopup.
    /// </summary>
    public class QuickAction
    {
        /// <summary>
        /// One entry of a quick-action popup: an icon, a title, an optional subtitle, a numeric tag
        /// and a submenu flag.
        /// </summary>
        private Drawable m_Drawable;
        private String m_Title;
        private String m_SubTitle;
        private bool m_bExistsSubMenu;

        /// <summary>
        /// Not assigned in this class. As a weak reference, it does not keep the view alive.
        /// </summary>
        public WeakReference  mView;
        public int m_iPosition;

        /// <summary>
        /// Stays -1 whenever no tag is passed to a constructor.
        /// </summary>
        private long m_Tag = -1;

        /// <summary>The tags of the first and the second action of a two-action menu (the import screen's shapefile choice).</summary>
        public const int MENU_TAG_FIRST = 0, MENU_TAG_LAST = 1;

        /// <summary>The tags of the robotic setup's menu: the measure entry first (0, which its handler takes by index), then clearing the fixed targets, the import, the schematic and the smart localization.</summary>
        public const int SHOWONMAP_ID = 0, CLEAR_FIXED_TARGET = 1, IMPORTPOINTS_ID = 2, SHOW_SCHEMATIC = 3, SMART_LOCALIZATION = 4;

        /// <summary>
        /// Inizializza una nuova istanza della classe QuickAction.
        /// </summary>
        /// <param name="d" type="Android.Graphics.Drawables.Drawable">
        ///     <para>
        ///         Oggetto drawable da impostare sul menù quickAction.
        ///     </para>
        /// </param>
        /// <param name="title" type="System.String">
        ///     <para>
        ///         Titolo da impostare sul menù quickAction.
        ///     </para>
        /// </param>
        public QuickAction (Drawable d, String title)
        {
			// The constructors without a tag pass -1 and an empty subtitle.
			SetItem (d, title, "", -1);
        }

        /// <summary>
        /// Inizializza una nuova istanza della classe QuickAction.
        /// </summary>
        /// <param name="d" type="Android.Graphics.Drawables.Drawable">
        ///     <para>
        ///         Oggetto drawable da impostare sul menù quickAction.
        ///     </para>
        /// </param>
        /// <param name="title" type="System.String">
        ///     <para>
        ///         Titolo da impostare sul menù quickAction.
        ///     </para>
        /// </param>
        /// <param name="subTitle" type="System.String">
        ///     <para>
        ///         Sotto Titolo da impostare sul menù quickAction.
        ///     </para>
        /// </param>
        public QuickAction (Drawable d, String title, String subTitle)
		{
			SetItem (d, title, subTitle, -1);
		}

        /// <summary>
        /// Inizializza una nuova istanza della classe QuickAction.
        /// </summary>
        /// <param name="title" type="System.String">
        ///     <para>
        ///         Titolo da impostare sul menù quickAction.
        ///     </para>
        /// </param>
        /// <param name="tag" type="System.Int64">
        ///     <para> 
        ///     </para>
        /// </param>
        public QuickAction (String title, long tag)
        {
			SetItem (null, title, "", tag);
        }

        /// <summary>
        /// Inizializza una nuova istanza della classe QuickAction.
        /// </summary>
        /// <param name="title" type="System.String">
        ///     <para>
        ///     </para>
        /// </param>
        /// <param name="subTitle" type="System.String">
        ///     <para>
        ///     </para>
        /// </param>
        /// <param name="tag" type="System.Int64">
        ///     <para> 
        ///     </para>
        /// </param>
        public QuickAction (String title, String subTitle, long tag)
		{
			SetItem (null, title, subTitle, tag);
		}

        /// <summary>
        /// Inizializza una nuova istanza della classe QuickAction.
        /// </summary>
        /// <param name="d" type="Android.Graphics.Drawables.Drawable">
        ///     <para>
        ///         Oggetto drawable da impostare sul menù quickAction.
        ///     </para>
        /// </param>
        /// <param name="title" type="System.String">
        ///     <para>
        ///         Titolo da impostare sul menù quickAction.
        ///     </para>
        /// </param>
        /// <param name="tag" type="System.Int64">
        ///     <para> 
        ///     </para>
        /// </param>
        public QuickAction (Drawable d, String title, long tag)
		{
			SetItem (d, title, "", tag);
		}

        /// <summary>
        /// Inizializza una nuova istanza della classe QuickAction.
        /// </summary>
        /// <param name="d" type="Android.Graphics.Drawables.Drawable">
        ///     <para>
        ///         Oggetto drawable da impostare sul menù quickAction.
        ///     </para>
        /// </param>
        /// <param name="title" type="System.String">
        ///     <para>
        ///         Titolo da impostare sul menù quickAction.
        ///     </para>
        /// </param>
        /// <param name="subTitle" type="System.String">
        ///     <para>
        ///         Sotto titolo da impostare sul menù quickAction.
        ///     </para>
        /// </param>
        /// <param name="tag" type="System.Int64">
        ///     <para> 
        ///     </para>
        /// </param>
        public QuickAction (Drawable d, String title, String subTitle, long tag)
		{
			SetItem (d, title, subTitle, tag);
		}

        /// <summary>
        /// Inizializza una nuova istanza della classe QuickAction.
        /// </summary>
        /// <param name="ctx" type="Android.Content.Context">
        ///     <para>
        ///         Contesto dell'applicazione.
        ///     </para>
        /// </param>
        /// <param name="drawableId" type="System.Int32">
        ///     <para>
        ///         Id dell'oggetto drawable da impostare sul menù quickAction.
        ///     </para>
        /// </param>
        /// <param name="title" type="System.String">
        ///     <para>
        ///         Titolo da impostare sul menù quickAction.
        ///     </para>
        /// </param>
        public QuickAction (Android.Content.Context ctx, int drawableId, String title)
        {
            // The resource-based constructors skip SetItem. The subtitle stays null rather than
            // empty, the tag keeps its -1 initializer and ExistsSubMenu stays false.
            m_Drawable = ctx.Resources.GetDrawable (drawableId);
            m_Title = title;
        }

        /// <summary>
        /// Inizializza una nuova istanza della classe QuickAction.
        /// </summary>
        /// <param name="ctx" type="Android.Content.Context">
        ///     <para>
        ///         Contesto dell'applicazione.
        ///     </para>
        /// </param>
        /// <param name="d" type="Android.Graphics.Drawables.Drawable">
        ///     <para>
        ///         Oggetto drawable da impostare sul menù quickAction.
        ///     </para>
        /// </param>
        /// <param name="titleId" type="System.Int32">
        ///     <para>
        ///         Id del titolo da impostare sul menù quickAction.
        ///     </para>
        /// </param>
        public QuickAction (Android.Content.Context ctx, Drawable d, int titleId)
        {
            m_Drawable = d;
            m_Title = ctx.Resources.GetString (titleId);
        }

        /// <summary>
        /// Inizializza una nuova istanza della classe QuickAction.
        /// </summary>
        /// <param name="ctx" type="Android.Content.Context">
        ///     <para>
        ///         Contesto dell'applicazione.
        ///     </para>
        /// </param>
        /// <param name="drawableId" type="System.Int32">
        ///     <para>
        ///         Id dell'oggetto drawable da impostare sul menù quickAction.
        ///     </para>
        /// </param>
        /// <param name="titleId" type="System.Int32">
        ///     <para>
        ///         Id del titolo da impostare sul menù quickAction.
        ///     </para>
        /// </param>
        public QuickAction (Android.Content.Context ctx, int drawableId, int titleId)
        {
            m_Drawable = ctx.Resources.GetDrawable (drawableId);
            m_Title = ctx.Resources.GetString (titleId);
        }

        /// <summary>
        /// Imposta le proprietà dell'oggetto QuickAction.
        /// </summary>
        /// <param name="drawable" type="Android.Graphics.Drawables.Drawable">
        ///     <para>
        ///         Oggetto drawable da impostare sul menù quickAction.
        ///     </para>
        /// </param>
        /// <param name="title" type="System.String">
        ///     <para>
        ///         Titolo da impostare sul menù quickAction.
        ///     </para>
        /// </param>
        /// <param name="subTitle" type="System.String">
        ///     <para>
        ///         Sotto Titolo da impostare sul menù quickAction.
        ///     </para>
        /// </param>
        /// <param name="tag" type="System.Int64">
        ///     <para> 
        ///     </para>
        /// </param>
        private void SetItem(Drawable drawable, string title, string subTitle, long tag)
		{
			m_Drawable = drawable;
			m_Title = title;
			m_SubTitle = subTitle;
			m_Tag = tag;
			// Every SetItem call clears the submenu flag, so ExistsSubMenu must be set after
			// construction.
			m_bExistsSubMenu = false;
		}

        /// <summary>
        /// Restituisce l'impostazione del titolo.
        /// </summary>
        public String Title
        {
            get { return m_Title; }
            set { m_Title = value; }
        }

        /// <summary>
        /// Restituisce l'impostazione sel sotto titolo
        /// </summary>
		public String SubTitle
		{
			// Read-only, so a subtitle can only be given through a constructor.
			get{ return m_SubTitle; } 
		}

        /// <summary>
        /// Restituisce l'impostazione dell'icona.
        /// </summary>
        public Drawable Icon
        {
            get { return m_Drawable; }
        }

        /// <summary>
        /// -1 unless a tag was passed to a constructor or set here later.
        /// </summary>
        public long Tag
        {
            get { return m_Tag; }
            set { m_Tag = value; }
        }

        /// <summary>
        /// Restituisce un valore con il quale viene specificato se il QuickAction ha un
        /// menù di sotto oppure no.
        /// </summary>
        public bool ExistsSubMenu
		{
			get{ return m_bExistsSubMenu; }
			set{ m_bExistsSubMenu = value;}
		}
    }
}
