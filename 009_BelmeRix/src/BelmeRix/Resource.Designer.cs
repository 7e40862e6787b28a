#pragma warning disable 1591

namespace BelmeRix
{
	[System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Android.Build.Tasks", "1.0.0.0")]
	public partial class Resource
	{
        static Resource()
		{
			Android.Runtime.ResourceIdManager.UpdateIdValues();
		}
		
		public partial class Attribute
		{
			
			static Attribute()
			{
				Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Attribute()
			{
			}
		}
		
		public partial class Drawable
		{
			
			// aapt resource value: 0x7f020000
			public static int ic_zoomMinus = 2130837504;
			
			// aapt resource value: 0x7f020001
			public static int ic_zoomMinusPressed = 2130837505;
			
			// aapt resource value: 0x7f020002
			public static int ic_zoomPlus = 2130837506;
			
			// aapt resource value: 0x7f020003
			public static int ic_zoomPlusPressed = 2130837507;
			
			static Drawable()
			{
				Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Drawable()
			{
			}
		}
		
		public partial class Id
		{
			
			// aapt resource value: 0x7f060001
			public static int btnProfileZoomIn = 2131034113;
			
			// aapt resource value: 0x7f060002
			public static int btnProfileZoomOut = 2131034114;
			
			// aapt resource value: 0x7f060000
			public static int pnlProfileBtn = 2131034112;
			
			static Id()
			{
				Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Id()
			{
			}
		}
		
		public partial class Layout
		{
			
			// aapt resource value: 0x7f030000
			public static int ChartToolbar = 2130903040;
			
			static Layout()
			{
				Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Layout()
			{
			}
		}
		
		public partial class String
		{
			
			// aapt resource value: 0x7f070000
			public static int library_name = 2130968576;
			
			static String()
			{
				Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private String()
			{
			}
		}
	}
}
#pragma warning restore 1591
