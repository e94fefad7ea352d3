namespace MelvaNor.Android {
	public partial class Resource {
		public partial class Style {
			
			// aapt resource value: 0x7f0b0000
			public const int Theme_Melvanor_Loading = 2131427328;
			
			// aapt resource value: 0x7f0b0001
			public const int Theme_Melvanor_MediaMaterial = 2131427329;
			
			// aapt resource value: 0x7f0b0002
			public const int Theme_Melvanor_Splash = 2131427330;
			
			// aapt resource value: 0x7f0b0003
			public const int Theme_MelvaNorCasesMaterial = 2131427331;
			
			// aapt resource value: 0x7f0b0004
			public const int Theme_MelvaNorConnectedMaterial = 2131427332;
			
			// aapt resource value: 0x7f0b0005
			public const int Theme_MelvaNorCurrentCaseMaterial = 2131427333;
			
			// aapt resource value: 0x7f0b0006
			public const int Theme_MelvaNorDeviceMaterial = 2131427334;
			
			// aapt resource value: 0x7f0b0007
			public const int Theme_MelvaNorEvoRemoteMaterial = 2131427335;
			
			// aapt resource value: 0x7f0b0008
			public const int Theme_MelvaNorFeedbackMaterial = 2131427336;
			
			// aapt resource value: 0x7f0b0009
			public const int Theme_MelvaNorHelpMaterial = 2131427337;
			
			// aapt resource value: 0x7f0b000a
			public const int Theme_MelvanorMaterial = 2131427338;
			
			// aapt resource value: 0x7f0b000b
			public const int Theme_MelvaNorSettingsMaterial = 2131427339;
			
			// aapt resource value: 0x7f0b000c
			public const int Theme_MelvaNorWorklistMaterial = 2131427340;
			
			// aapt resource value: 0x7f0b000d
			public const int ThemeNormalCase = 2131427341;
			
			// aapt resource value: 0x7f0b000e
			public const int ThemeReverseCase = 2131427342;
			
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
