#pragma warning disable 1591

namespace MIRITIA.Instruments.GPS {
	
	
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Android.Build.Tasks", "1.0.0.0")]
	public class Resource {
		
		static Resource() {
			global::Android.Runtime.ResourceIdManager.UpdateIdValues();
		}
		
		public Resource() {
		}
		
		public class Attribute {
			
			// aapt resource value: 0x7f010003
			public static int OptionItemTextstyle = 2130771971;
			
			// aapt resource value: 0x7f010002
			public static int OptionItemstyle = 2130771970;
			
			// aapt resource value: 0x7f010005
			public static int coordinateTextSize = 2130771973;
			
			// aapt resource value: 0x7f010000
			public static int messageprompt_captionstyle = 2130771968;
			
			// aapt resource value: 0x7f010001
			public static int messagetitleyle = 2130771969;
			
			// aapt resource value: 0x7f010004
			public static int satelliteTextSize = 2130771972;
			
			static Attribute() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Attribute() {
			}
		}
		
		public class Id {
			
			// aapt resource value: 0x7f030005
			public static int checkBox = 2130903045;
			
			// aapt resource value: 0x7f030004
			public static int layout_root = 2130903044;
			
			// aapt resource value: 0x7f030003
			public static int message = 2130903043;
			
			// aapt resource value: 0x7f030000
			public static int message_prompt_caption = 2130903040;
			
			// aapt resource value: 0x7f030001
			public static int message_prompt_editinput = 2130903041;
			
			// aapt resource value: 0x7f030002
			public static int scrollView = 2130903042;
			
			static Id() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Id() {
			}
		}
		
		public class Layout {
			
			// aapt resource value: 0x7f020000
			public static int customAlert = 2130837504;
			
			// aapt resource value: 0x7f020001
			public static int DialogWithCheck = 2130837505;
			
			// aapt resource value: 0x7f020002
			public static int message_prompt_text = 2130837506;
			
			// aapt resource value: 0x7f020003
			public static int simple_list_item_single_choice = 2130837507;
			
			// aapt resource value: 0x7f020004
			public static int simple_list_item_single_choice_sx = 2130837508;
			
			static Layout() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Layout() {
			}
		}
		
		public class String {
			
			// aapt resource value: 0x7f040000
			public static int library_name = 2130968576;
			
			static String() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private String() {
			}
		}
		
		public class Styleable {
			
			// aapt resource value: { 0x7f010004, 0x7f010005 }
			public static int[] SkyPlot = new int[] {
				2130771972,
				2130771973};
			
			// aapt resource value: 1
			public static int SkyPlot_coordinateTextSize = 1;
			
			// aapt resource value: 0
			public static int SkyPlot_satelliteTextSize = 0;
			
			static Styleable() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Styleable() {
			}
		}
	}
}
#pragma warning restore 1591
