#pragma warning disable 1591

namespace AllaDex {
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute ("Xamarin.Android.Build.Tasks", "1.0.0.0")]
	public partial class Resource {
		static Resource ()
		{
			global::Android.Runtime.ResourceIdManager.UpdateIdValues ();
		}
		
		public Resource ()
		{
		}
		
		public partial class Attribute
		{
			
			static Attribute ()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues ();
			}
			
			private Attribute ()
			{
			}
		}
		
		public partial class String
		{
			static String ()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues ();
			}
			
			// aapt resource value: 0x7f0a0001
			public static int ApplicationName = 2130837505;
			
			// aapt resource value: 0x7f0a0000
			public static int Hello = 2130837504;
			
			private String ()
			{
			}
		}
	}
}
#pragma warning restore 1591
