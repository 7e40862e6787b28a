#pragma warning disable 1591

namespace BrileDex {
	
	
	[System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Android.Build.Tasks", "1.0.0.0")]
	public class Resource {
		
		static Resource() {
			Android.Runtime.ResourceIdManager.UpdateIdValues();
		}
		
		public Resource() {
		}
		
		public class Attribute {
			
			public static int OptionItemTextstyle = 2130771973;
			
			public static int OptionItemstyle = 2130771972;
			
			public static int coordinateTextSize = 2130771969;
			
			public static int messageprompt_captionstyle = 2130771970;
			
			public static int messagetitleyle = 2130771971;
			
			public static int satelliteTextSize = 2130771968;
			
			static Attribute() {
				Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Attribute() {
			}
		}
		
		public class Id {
			
			public static int checkBox = 2130968581;
			
			public static int layout_root = 2130968580;
			
			public static int message = 2130968579;
			
			public static int message_prompt_caption = 2130968576;
			
			public static int message_prompt_editinput = 2130968577;
			
			public static int scrollView = 2130968578;
			
			static Id() {
				Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Id() {
			}
		}
		
		public class Layout {
			
			public static int customAlert = 2130837504;
			
			public static int DialogWithCheck = 2130837505;
			
			public static int message_prompt_text = 2130837506;
			
			public static int simple_list_item_single_choice = 2130837507;
			
			public static int simple_list_item_single_choice_sx = 2130837508;
			
			static Layout() {
				Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Layout() {
			}
		}
		
		public class String {
			
			public static int library_name = 2130903040;
			
			static String() {
				Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private String() {
			}
		}
		
		public class Styleable {
			
			// aapt resource value: new int[] { 2130771968, 2130771969 }
			public static int[] SkyPlot = new int[] {
					2130771968,
					2130771969};
			
			// aapt resource value: 1
			public static int SkyPlot_coordinateTextSize = 1;
			
			public static int SkyPlot_satelliteTextSize = 0;
			
			static Styleable() {
				Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Styleable() {
			}
		}
	}
}
#pragma warning restore 1591
