namespace XPAD
{
    /// <summary>
    /// The resources of the e-bubble's tilted-pole menu (EBubbleClick): String holds the positions
    /// of its texts in the strings the menu loads from the language file, Drawable the menu icons.
    /// </summary>
    public static class AndroidResources
    {
        public static class String
        {
            public const int textSURVEY_MENU_TITLE_INCLINED_POLE = 0;
            public const int textSURVEY_MENU_ENSURE_HORIZONTAL_POLE = 1;
            public const int textSURVEY_MENU_CALIBRATE_INCLINED_POLE = 2;
            public const int textSURVEY_MENU_ACTIVATE_INCLINED_POLE = 3;
            public const int textSURVEY_WARNING_TITLE_CALIBRATE_POLE = 4;
            public const int textSURVEY_WARNING_MESSAGE_CALIBRATE_POLE = 5;

            // The texts of the waiting dialog of the tilted pole's connection, which the menu reads
            // as the app's string resources.
            public const int textAPP_SEARCH_POSITIONING_DEVICE = Resource.String.textAPP_SEARCH_POSITIONING_DEVICE;
            public const int textCONNECTING_POSITIONING_DEVICE = Resource.String.textCONNECTING_POSITIONING_DEVICE;
        }

        public static class Drawable
        {
            public const int ensure_horizontal = Resource.Drawable.ensure_horizontal;
            public const int slope2 = Resource.Drawable.slope2;
            public const int accept = Resource.Drawable.accept;
        }
    }

    public partial class Resource
    {
        public partial class Drawable
        {
            /// <summary>Drawable ensure_horizontal (the menu icons of the e-bubble, AndroidResources.Drawable).</summary>
            public const int ensure_horizontal = 2130838335;

            /// <summary>Drawable slope2.</summary>
            public const int slope2 = 2130838336;

            /// <summary>Drawable accept.</summary>
            public const int accept = 2130838337;
        }
    }
}
