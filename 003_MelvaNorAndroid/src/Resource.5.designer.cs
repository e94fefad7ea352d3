namespace MelvaNor.Android {
	public partial class Resource {
		public partial class Style {
			static Style() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Style() {
			}
		}
		
		public class Xml {
			
			// aapt resource value: 0x7f070000
			public const int network_security_config = 2131165184;
			
			// aapt resource value: 0x7f070001
			public const int searchable = 2131165185;
			
			static Xml() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Xml() {
			}
		}
	}
}
