#pragma warning disable 1591

namespace IPFS.Android {
	[System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Android.Build.Tasks", "1.0.0.0")]
	public partial class Resource {
		static Resource()
		{
			global::Android.Runtime.ResourceIdManager.UpdateIdValues();
		}
		public static void UpdateIdValues()
		{
			global::Gcm.Client.Resource.String.library_name = global::IPFS.Android.Resource.String.library_name;
		}
		
		public partial class Attribute
		{
			
			static Attribute()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Attribute()
			{
			}
		}
		
		public partial class Drawable
		{
			
			// aapt resource value: 0x7f020000
			public const int action_menu = 2130837504;
			
			// aapt resource value: 0x7f020001
			public const int Icon = 2130837505;
			
			// aapt resource value: 0x7f020002
			public const int splash = 2130837506;
			
			static Drawable()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Drawable()
			{
			}
		}
		
		public partial class Id
		{
			
			// aapt resource value: 0x7f0a0000
			public const int FlyOutContainer = 2131165184;
			
			// aapt resource value: 0x7f0a0004
			public const int FlyOutContent = 2131165188;
			
			// aapt resource value: 0x7f0a0001
			public const int FlyOutMenu = 2131165185;
			
			// aapt resource value: 0x7f0a0007
			public const int MenuButton = 2131165191;
			
			// aapt resource value: 0x7f0a0005
			public const int frameLayout1 = 2131165189;
			
			// aapt resource value: 0x7f0a0009
			public const int frameLayout2 = 2131165193;
			
			// aapt resource value: 0x7f0a0006
			public const int linearLayout1 = 2131165190;
			
			// aapt resource value: 0x7f0a0002
			public const int main_menu = 2131165186;
			
			// aapt resource value: 0x7f0a0003
			public const int view1 = 2131165187;
			
			// aapt resource value: 0x7f0a000a
			public const int webView = 2131165194;
			
			// aapt resource value: 0x7f0a0008
			public const int webViewCaption = 2131165192;
			
			static Id()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Id()
			{
			}
		}
		
		public partial class Integer
		{
			
			// aapt resource value: 0x7f070000
			public const int ConfigMediumAnimTime = 2131034112;
			
			static Integer()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Integer()
			{
			}
		}
		
		public partial class Layout
		{
			
			// aapt resource value: 0x7f030000
			public const int MainLayout = 2130903040;
			
			// aapt resource value: 0x7f030001
			public const int MenuLayout = 2130903041;
			
			// aapt resource value: 0x7f030002
			public const int WebLayout = 2130903042;
			
			static Layout()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Layout()
			{
			}
		}
		
		public partial class String
		{
			
			// aapt resource value: 0x7f040001
			public const int app_name = 2130968577;
			
			// aapt resource value: 0x7f040000
			public const int library_name = 2130968576;
			
			// aapt resource value: 0x7f040004
			public const int menu_control = 2130968580;
			
			// aapt resource value: 0x7f040002
			public const int menu_title = 2130968578;
			
			// aapt resource value: 0x7f040003
			public const int menu_url = 2130968579;
			
			// aapt resource value: 0x7f040006
			public const int msg_desc = 2130968582;
			
			// aapt resource value: 0x7f040005
			public const int msg_title = 2130968581;
			
			static String()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private String()
			{
			}
		}
		
		public partial class Style
		{
			
			// aapt resource value: 0x7f080000
			public const int Theme_Splash = 2131099648;
			
			static Style()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Style()
			{
			}
		}
	}
}
#pragma warning restore 1591
