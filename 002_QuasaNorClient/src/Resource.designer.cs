#pragma warning disable 1591

namespace QuasaNor.Client {
	
	
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Android.Build.Tasks", "1.0.0.0")]
	public class Resource {
		
		static Resource() {
			global::Android.Runtime.ResourceIdManager.UpdateIdValues();
		}
		
		public Resource() {
		}
		
		public class Attribute {
			
			static Attribute() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Attribute() {
			}
		}
		
		public class String {
			
			public static int AccessionNumber = 2130838047;
			
			public static int Action = 2130838028;
			
			public static int Activation = 2130838000;
			
			public static int Activation_Activate = 2130838001;
			
			public static int Activation_ActivationCode = 2130838002;
			
			public static int Activation_Module_Dicom = 2130838006;
			
			public static int Activation_Module_Fluorescence = 2130838005;
			
			public static int Activation_Module_Phaco = 2130838007;
			
			public static int Activation_Module_VideoOverIP = 2130838004;
			
			public static int Activation_ResponseCode_Invalid = 2130838003;
			
			public static int Add = 2130838060;
			
			public static int AddressOne = 2130837583;
			
			public static int AddressTwo = 2130837584;
			
			public static int Annotation_AnnotationText = 2130837646;
			
			public static int Annotation_EnterAnnotation = 2130837651;
			
			public static int Annotation_InsertAnnotation = 2130837649;
			
			public static int Annotation_IsShared = 2130837648;
			
			public static int Annotation_Text = 2130837647;
			
			public static int Annotation_Text_Required = 2130837652;
			
			public static int Annotation_UpdateAnnotation = 2130837650;
			
			public static int Annotations = 2130838016;
			
			public static int AppName = 2130837505;
			
			public static int AreYouSure = 2130838058;
			
			public static int Arrow = 2130837578;
			
			public static int AutoDownloadStills = 2130837549;
			
			public static int Birthdate = 2130838046;
			
			public static int Blank = 2130837567;
			
			public static int Build = 2130837529;
			
			public static int Cancel = 2130838031;
			
			public static int Capture = 2130837573;
			
			public static int Case_AddCase = 2130837670;
			
			public static int Case_Append = 2130837664;
			
			public static int Case_ConfirmDeleteSelectedItems = 2130837665;
			
			public static int Case_CurrentCase = 2130837666;
			
			public static int Case_Fields_AccessionNumber = 2130837674;
			
			public static int Case_Fields_Archive = 2130837690;
			
			public static int Case_Fields_AutoPrint = 2130837691;
			
			public static int Case_Fields_Birthdate = 2130837681;
			
			public static int Case_Fields_Facility = 2130837688;
			
			public static int Case_Fields_FirstName = 2130837676;
			
			public static int Case_Fields_LastName = 2130837675;
			
			public static int Case_Fields_Modality = 2130837686;
			
			public static int Case_Fields_Notes = 2130837689;
			
			public static int Case_Fields_PatientId = 2130837677;
			
			public static int Case_Fields_ProdDesc = 2130837685;
			
			public static int Case_Fields_ProdId = 2130837684;
			
			public static int Case_Fields_RefPhysicians = 2130837682;
			
			public static int Case_Fields_SchPhysicians = 2130837683;
			
			public static int Case_Fields_Sex = 2130837678;
			
			public static int Case_Fields_Sex_Female = 2130837680;
			
			public static int Case_Fields_Sex_Male = 2130837679;
			
			public static int Case_Fields_StudyDate = 2130837687;
			
			public static int Case_NoSelectedItems = 2130837668;
			
			public static int Case_NumberOfMediaItems = 2130837673;
			
			public static int Case_SaveAndStart = 2130837667;
			
			public static int Case_SelectedItems = 2130837669;
			
			public static int Case_Start = 2130837672;
			
			public static int Case_Worklist = 2130837671;
			
			public static int Cases = 2130837508;
			
			public static int Close = 2130837580;
			
			public static int Common_Action = 2130837719;
			
			public static int Common_Add = 2130837710;
			
			public static int Common_All = 2130837727;
			
			public static int Common_AnErrorOccurred = 2130837732;
			
			public static int Common_AreYouSure = 2130837724;
			
			public static int Common_Back = 2130837705;
			
			public static int Common_Cancel = 2130837702;
			
			public static int Common_Cancelling = 2130837735;
			
			public static int Common_Change = 2130837720;
			
			public static int Common_Copy = 2130837733;
			
			public static int Common_Copying = 2130837723;
			
			public static int Common_Delete = 2130837709;
			
			public static int Common_Done = 2130837711;
			
			public static int Common_Edit = 2130837708;
			
			public static int Common_Error = 2130837730;
			
			public static int Common_Goto = 2130837728;
			
			public static int Common_Home = 2130837704;
			
			public static int Common_NA = 2130837695;
			
			public static int Common_New = 2130837718;
			
			public static int Common_NoCaseStarted = 2130837693;
			
			public static int Common_NoItems = 2130837694;
			
			public static int Common_None = 2130837701;
			
			public static int Common_NoneSelected = 2130837716;
			
			public static int Common_Ok = 2130837726;
			
			public static int Common_Patient = 2130837696;
			
			public static int Common_PerfPhysician = 2130837698;
			
			public static int Common_Physician = 2130837697;
			
			public static int Common_PleaseWait = 2130837712;
			
			public static int Common_Print = 2130837721;
			
			public static int Common_Printing = 2130837722;
			
			public static int Common_Procedure = 2130837699;
			
			public static int Common_Quality = 2130837692;
			
			public static int Common_RestartSystem = 2130837713;
			
			public static int Common_Save = 2130837703;
			
			public static int Common_Saving = 2130837731;
			
			public static int Common_Secured = 2130837734;
			
			public static int Common_Select = 2130837706;
			
			public static int Common_Selected = 2130837717;
			
			public static int Common_SomeAdditionalInfo = 2130837729;
			
			public static int Common_Sync = 2130837736;
			
			public static int Common_Synced = 2130837737;
			
			public static int Common_SystemIsRestarting = 2130837714;
			
			public static int Common_SystemRestartFailed = 2130837715;
			
			public static int Common_UnSelect = 2130837707;
			
			public static int Common_Unkown = 2130837700;
			
			public static int Common_Yes = 2130837725;
			
			public static int Connect = 2130838038;
			
			public static int ConnectToLastVideoRecorder = 2130837506;
			
			public static int Copy_CantCopySpecificMediaItemsWhenCopyingMultipleCases = 2130837956;
			
			public static int Copy_Connect = 2130837945;
			
			public static int Copy_DCIMFormat = 2130837952;
			
			public static int Copy_IncludePatientData = 2130837959;
			
			public static int Copy_InvalidLocation = 2130837950;
			
			public static int Copy_InvalidUsernameOrPassword = 2130837948;
			
			public static int Copy_Network = 2130837943;
			
			public static int Copy_Overall = 2130837944;
			
			public static int Copy_PleaseProvideADrive = 2130837951;
			
			public static int Copy_SelectPath = 2130837947;
			
			public static int Copy_SelectedDrive = 2130837957;
			
			public static int Copy_Server = 2130837946;
			
			public static int Copy_Successful = 2130837953;
			
			public static int Copy_UNCPathInvalid = 2130837949;
			
			public static int Copy_USB = 2130837942;
			
			public static int Copy_Unsuccessful = 2130837954;
			
			public static int Copy_UseZip = 2130837958;
			
			public static int Copy_YouMustSelectAtLeastOneCaseToCopy = 2130837955;
			
			public static int Coversheet = 2130837556;
			
			public static int Coversheets = 2130837527;
			
			public static int CurrentCase = 2130838025;
			
			public static int Delete = 2130838029;
			
			public static int Description = 2130837532;
			
			public static int Descriptions = 2130837579;
			
			public static int Device = 2130837548;
			
			public static int DeviceDidntRespond = 2130837599;
			
			public static int DeviceInfo = 2130837572;
			
			public static int Dialog_Error = 2130837624;
			
			public static int Dialog_Firmware = 2130837622;
			
			public static int Dialog_FirmwareUpdate = 2130837623;
			
			public static int Dialog_Software = 2130837620;
			
			public static int Dialog_SoftwareUpdate = 2130837621;
			
			public static int Disconnect = 2130837547;
			
			public static int DisplayName = 2130837542;
			
			public static int Dock_Close = 2130837663;
			
			public static int Dock_Live = 2130837660;
			
			public static int Dock_NewOpen = 2130837659;
			
			public static int Dock_Review = 2130837661;
			
			public static int Dock_Settings = 2130837662;
			
			public static int Done = 2130838020;
			
			public static int Download = 2130837552;
			
			public static int DownloadToCameraRoll = 2130837554;
			
			public static int DownloadToGallery = 2130837611;
			
			public static int Downloaded = 2130837591;
			
			public static int DownloadedAndSaved = 2130837512;
			
			public static int Edit = 2130838018;
			
			public static int Email = 2130837520;
			
			public static int Enter = 2130837605;
			
			public static int EnterSearchText = 2130837533;
			
			public static int Enums_AmPmEnum = 2130837966;
			
			public static int Enums_AmPmEnum_AM = 2130837967;
			
			public static int Enums_AmPmEnum_PM = 2130837968;
			
			public static int Enums_AutoDeleteCasesOlderThanEnum = 2130837969;
			
			public static int Enums_AutoDeleteCasesOlderThanEnum_Off = 2130837973;
			
			public static int Enums_AutoDeleteCasesOlderThanEnum_OlderThan120Days = 2130837970;
			
			public static int Enums_AutoDeleteCasesOlderThanEnum_OlderThan60Days = 2130837972;
			
			public static int Enums_AutoDeleteCasesOlderThanEnum_OlderThan90Days = 2130837971;
			
			public static int Enums_CaseFolderNameEnum_FullName = 2130837981;
			
			public static int Enums_CaseFolderNameEnum_Id = 2130837980;
			
			public static int Enums_CaseFolderNameEnum_PatientId = 2130837982;
			
			public static int Enums_DeleteCasesOlderThanEnum = 2130837974;
			
			public static int Enums_DeleteCasesOlderThanEnum_All = 2130837979;
			
			public static int Enums_DeleteCasesOlderThanEnum_OlderThan120Days = 2130837975;
			
			public static int Enums_DeleteCasesOlderThanEnum_OlderThan30Days = 2130837978;
			
			public static int Enums_DeleteCasesOlderThanEnum_OlderThan60Days = 2130837977;
			
			public static int Enums_DeleteCasesOlderThanEnum_OlderThan90Days = 2130837976;
			
			public static int Enums_HardwareBitrate = 2130837960;
			
			public static int Enums_HardwareBitrate_Extreme = 2130837961;
			
			public static int Enums_HardwareBitrate_High = 2130837963;
			
			public static int Enums_HardwareBitrate_Low = 2130837965;
			
			public static int Enums_HardwareBitrate_Medium = 2130837964;
			
			public static int Enums_HardwareBitrate_UltraHigh = 2130837962;
			
			public static int Enums_PreviewSillCapturesLayoutEnum_SingleImage = 2130837983;
			
			public static int Enums_PreviewSillCapturesLayoutEnum_ThreeByThree = 2130837985;
			
			public static int Enums_PreviewSillCapturesLayoutEnum_TwoByTwo = 2130837984;
			
			public static int Enums_USBAutoArchivePriorityEnum_AppleDevice = 2130837987;
			
			public static int Enums_USBAutoArchivePriorityEnum_Drive = 2130837986;
			
			public static int Error = 2130838034;
			
			public static int Facility = 2130838053;
			
			public static int Feedback = 2130837511;
			
			public static int FieldFour = 2130837560;
			
			public static int FieldOne = 2130837557;
			
			public static int FieldThree = 2130837559;
			
			public static int FieldTwo = 2130837558;
			
			public static int FirstName = 2130838040;
			
			public static int Forget = 2130837571;
			
			public static int FromTemplate = 2130837566;
			
			public static int FullName = 2130838044;
			
			public static int General = 2130838056;
			
			public static int Generate = 2130837565;
			
			public static int HaveYouTriedMelvaNorForAndroid = 2130837612;
			
			public static int HaveYouTriedMelvaNorForIos = 2130837603;
			
			public static int Header = 2130838032;
			
			public static int Help = 2130837510;
			
			public static int Home = 2130838037;
			
			public static int Home_Archiving = 2130837746;
			
			public static int Home_Archiving_CheckNetwork = 2130837745;
			
			public static int Home_Archiving_CheckUSB = 2130837744;
			
			public static int Home_ArchivingWarning = 2130837747;
			
			public static int Home_ConfirmCaseClose = 2130837755;
			
			public static int Home_DriveLow = 2130837748;
			
			public static int Home_LogOff = 2130837754;
			
			public static int Home_NumberOfStills = 2130837751;
			
			public static int Home_NumberOfVideos = 2130837750;
			
			public static int Home_StorageLeft = 2130837749;
			
			public static int Home_StoragePercentLeft = 2130837752;
			
			public static int Home_StorageTimeLeft = 2130837753;
			
			public static int Hospital = 2130837586;
			
			public static int IfYouHaveAProblemOrSuggestionPleaseSendUsYourFeedback = 2130837519;
			
			public static int IfYouLikeThisAppLetOthersKnow = 2130837514;
			
			public static int IgnorePatientData = 2130837525;
			
			public static int ImAFanOfMelvaNorForAndroid = 2130837613;
			
			public static int ImAFanOfMelvaNorForIos = 2130837602;
			
			public static int Info = 2130837536;
			
			public static int Insert = 2130837530;
			
			public static int Intro = 2130837581;
			
			public static int IpAddress = 2130838023;
			
			public static int Keyboard = 2130837606;
			
			public static int Keypad = 2130837546;
			
			public static int LastName = 2130838041;
			
			public static int LiveStreaming = 2130838008;
			
			public static int LiveStreaming_EnterPassword = 2130838011;
			
			public static int LiveStreaming_EnterPasswordToViewLiveVideo = 2130838014;
			
			public static int LiveStreaming_HasNotBeenActivated = 2130838010;
			
			public static int LiveStreaming_IsNotEnabled = 2130838009;
			
			public static int LiveStreaming_VideoNotPlayingContent = 2130838013;
			
			public static int LiveStreaming_VideoNotPlayingHeader = 2130838012;
			
			public static int LoadFromDevice = 2130837551;
			
			public static int LoadMore = 2130837609;
			
			public static int Loading = 2130837537;
			
			public static int Locally = 2130837561;
			
			public static int Logo = 2130838017;
			
			public static int Media_ArchivingEnabled = 2130837858;
			
			public static int Media_ArchivingLocation = 2130837859;
			
			public static int Media_ArchivingLocationInvalid = 2130837856;
			
			public static int Media_AutoArchiveToUSB = 2130837852;
			
			public static int Media_AutoArchiveToUSBPriority = 2130837853;
			
			public static int Media_DVIColorShift = 2130837850;
			
			public static int Media_EnableLiveStreaming = 2130837844;
			
			public static int Media_EncryptionPassword = 2130837865;
			
			public static int Media_EncryptionPasswordConfirm = 2130837866;
			
			public static int Media_EncryptionPasswordConfirm_NotMatch = 2130837867;
			
			public static int Media_FileType = 2130837878;
			
			public static int Media_FluorescenceEnabled = 2130837847;
			
			public static int Media_FluorescenceIRInput = 2130837848;
			
			public static int Media_FluorescenceWhiteLightInput = 2130837849;
			
			public static int Media_ForcePatientInfo = 2130837870;
			
			public static int Media_FullScreen = 2130837857;
			
			public static int Media_Image = 2130837875;
			
			public static int Media_ImageFileType = 2130837860;
			
			public static int Media_Images = 2130837874;
			
			public static int Media_LiveStreamingPassword = 2130837845;
			
			public static int Media_LiveStreamingQuality = 2130837846;
			
			public static int Media_MuteAudio = 2130837863;
			
			public static int Media_MuteSystemAudio = 2130837864;
			
			public static int Media_PlayPause = 2130837871;
			
			public static int Media_PlaybackSpeed = 2130837851;
			
			public static int Media_ReviewHeader = 2130837873;
			
			public static int Media_SegmentLength = 2130837868;
			
			public static int Media_SegmentLength_InvalidFormat = 2130837869;
			
			public static int Media_StartOver = 2130837872;
			
			public static int Media_StillPreviewLayout = 2130837854;
			
			public static int Media_StorageFolderName = 2130837855;
			
			public static int Media_Video = 2130837877;
			
			public static int Media_VideoCompression = 2130837861;
			
			public static int Media_VideoInput = 2130837862;
			
			public static int Media_Videos = 2130837876;
			
			public static int Modality = 2130838052;
			
			public static int Modify = 2130837564;
			
			public static int Months_1 = 2130837988;
			
			public static int Months_10 = 2130837997;
			
			public static int Months_11 = 2130837998;
			
			public static int Months_12 = 2130837999;
			
			public static int Months_2 = 2130837989;
			
			public static int Months_3 = 2130837990;
			
			public static int Months_4 = 2130837991;
			
			public static int Months_5 = 2130837992;
			
			public static int Months_6 = 2130837993;
			
			public static int Months_7 = 2130837994;
			
			public static int Months_8 = 2130837995;
			
			public static int Months_9 = 2130837996;
			
			public static int Name = 2130837563;
			
			public static int Network = 2130837879;
			
			public static int Network_DHCP = 2130837892;
			
			public static int Network_DHCPManual = 2130837885;
			
			public static int Network_DNSService = 2130837889;
			
			public static int Network_DestinationIPAddress = 2130837890;
			
			public static int Network_DeviceName = 2130837884;
			
			public static int Network_Disconnected = 2130837880;
			
			public static int Network_Gateway = 2130837888;
			
			public static int Network_IPAddress = 2130837886;
			
			public static int Network_InvalidConfiguration = 2130837895;
			
			public static int Network_InvalidIPAddress = 2130837894;
			
			public static int Network_IsPendingRestartMessage = 2130837896;
			
			public static int Network_LanNetwork = 2130837882;
			
			public static int Network_LatestResponse = 2130837891;
			
			public static int Network_Manual = 2130837893;
			
			public static int Network_ManualPing = 2130837881;
			
			public static int Network_NoAdapterNamesFound = 2130837897;
			
			public static int Network_Ping = 2130837883;
			
			public static int Network_Subnet = 2130837887;
			
			public static int NetworkAndRemote = 2130837513;
			
			public static int No = 2130837615;
			
			public static int NoApplicationsFound = 2130837594;
			
			public static int NoApplicationsFoundToViewPdfs = 2130837614;
			
			public static int NoCaseStarted = 2130838027;
			
			public static int NoCasesFound = 2130837607;
			
			public static int NoItems = 2130838022;
			
			public static int NoRecordersFound = 2130837610;
			
			public static int None = 2130838026;
			
			public static int Notes = 2130838055;
			
			public static int Of = 2130837577;
			
			public static int Offline = 2130837570;
			
			public static int Ok = 2130838033;
			
			public static int Online = 2130837569;
			
			public static int OpenIn = 2130837553;
			
			public static int Password = 2130838024;
			
			public static int PatientId = 2130838042;
			
			public static int PdfPassword = 2130837528;
			
			public static int Pending = 2130837568;
			
			public static int PerformingPhysician = 2130838039;
			
			public static int Phone = 2130837521;
			
			public static int Physician = 2130837585;
			
			public static int Physician_FullName = 2130837741;
			
			public static int Physician_FullName_Required = 2130837743;
			
			public static int Physician_InsertPhysician = 2130837739;
			
			public static int Physician_Physicians = 2130837740;
			
			public static int Physician_SyncToGlobal = 2130837742;
			
			public static int Physician_UpdatePhysician = 2130837738;
			
			public static int Power = 2130837576;
			
			public static int Print = 2130838030;
			
			public static int Printing = 2130837809;
			
			public static int Printing_AutoPrint = 2130837816;
			
			public static int Printing_Brightness = 2130837839;
			
			public static int Printing_Contrast = 2130837842;
			
			public static int Printing_DefaultPrintTemplate = 2130837818;
			
			public static int Printing_Footer1 = 2130837831;
			
			public static int Printing_Footer2 = 2130837832;
			
			public static int Printing_Footer3 = 2130837833;
			
			public static int Printing_Footer4 = 2130837834;
			
			public static int Printing_Footer5 = 2130837835;
			
			public static int Printing_Footer6 = 2130837836;
			
			public static int Printing_FourByThreeCrop = 2130837822;
			
			public static int Printing_Gamma = 2130837838;
			
			public static int Printing_Header = 2130837830;
			
			public static int Printing_Hue = 2130837843;
			
			public static int Printing_ImageEnhancement = 2130837823;
			
			public static int Printing_ImagesPerPage = 2130837817;
			
			public static int Printing_Logo = 2130837825;
			
			public static int Printing_Logo_ErrorSavingFile = 2130837828;
			
			public static int Printing_Logo_FileNotExist = 2130837829;
			
			public static int Printing_Logo_InvalidLogoExtension = 2130837827;
			
			public static int Printing_LogoEnabled = 2130837826;
			
			public static int Printing_NumberOfCopies = 2130837821;
			
			public static int Printing_PleaseProvidePrintTemplate = 2130837812;
			
			public static int Printing_PleaseSelectAPrinter = 2130837810;
			
			public static int Printing_PrintSuccess = 2130837813;
			
			public static int Printing_PrintTest = 2130837837;
			
			public static int Printing_Printer = 2130837820;
			
			public static int Printing_PrinterNotAvailable = 2130837815;
			
			public static int Printing_PrinterOffline = 2130837811;
			
			public static int Printing_Saturation = 2130837840;
			
			public static int Printing_SelectLogo = 2130837824;
			
			public static int Printing_SelectedPrinter = 2130837819;
			
			public static int Printing_Sharpen = 2130837841;
			
			public static int Printing_SpecifyOnlyStills = 2130837814;
			
			public static int Procedure = 2130838045;
			
			public static int Procedure_InsertProcedure = 2130837657;
			
			public static int Procedure_ProcedureId = 2130837656;
			
			public static int Procedure_ProcedureText = 2130837654;
			
			public static int Procedure_ProcedureText_Required = 2130837655;
			
			public static int Procedure_Procedures = 2130837653;
			
			public static int Procedure_UpdateProcedure = 2130837658;
			
			public static int ProcedureDescription = 2130838051;
			
			public static int ProcedureID = 2130838050;
			
			public static int QuickstartGuide = 2130837522;
			
			public static int RateInGooglePlay = 2130837608;
			
			public static int RateInTheAppStore = 2130837515;
			
			public static int Record = 2130837574;
			
			public static int RefPhysicians = 2130838048;
			
			public static int Refresh = 2130837541;
			
			public static int Regional = 2130837756;
			
			public static int Regional_DefaultLanguage = 2130837773;
			
			public static int Regional_DefaultLanguage_InvalidLanguage = 2130837774;
			
			public static int Regional_SystemDate = 2130837758;
			
			public static int Regional_SystemDate_Day = 2130837763;
			
			public static int Regional_SystemDate_InvalidFormat = 2130837759;
			
			public static int Regional_SystemDate_Month = 2130837762;
			
			public static int Regional_SystemDate_UnableToSet = 2130837760;
			
			public static int Regional_SystemDate_Year = 2130837761;
			
			public static int Regional_SystemTime = 2130837764;
			
			public static int Regional_SystemTime_AMPM = 2130837770;
			
			public static int Regional_SystemTime_Hour = 2130837765;
			
			public static int Regional_SystemTime_InvalidFormat = 2130837771;
			
			public static int Regional_SystemTime_Minute = 2130837766;
			
			public static int Regional_SystemTime_Minutes = 2130837767;
			
			public static int Regional_SystemTime_Second = 2130837768;
			
			public static int Regional_SystemTime_Seconds = 2130837769;
			
			public static int Regional_SystemTime_UnableToSet = 2130837772;
			
			public static int Regional_TimeZone = 2130837757;
			
			public static int RememberPassword = 2130837544;
			
			public static int RemoteAndDownloaded = 2130837592;
			
			public static int RemoteAndLocally = 2130837562;
			
			public static int RemoteDeviceDoesNotSupportRemoteVideoPlaying = 2130837617;
			
			public static int Report = 2130837555;
			
			public static int Reporting = 2130837526;
			
			public static int Review = 2130838015;
			
			public static int Save = 2130838019;
			
			public static int Scan = 2130837538;
			
			public static int Scanning = 2130837539;
			
			public static int SchPhysicians = 2130838049;
			
			public static int Security_Security = 2130837644;
			
			public static int Security_SecurityEnabled = 2130837645;
			
			public static int Select = 2130838059;
			
			public static int SelectOtherVideoRecorder = 2130837507;
			
			public static int SentFromMelvaNorIos = 2130837601;
			
			public static int Services = 2130837550;
			
			public static int Settings = 2130837775;
			
			public static int Settings_Annotations = 2130837791;
			
			public static int Settings_AnnotationsTitle = 2130837792;
			
			public static int Settings_Fields = 2130837787;
			
			public static int Settings_FieldsTitle = 2130837786;
			
			public static int Settings_Media = 2130837783;
			
			public static int Settings_MediaTitle = 2130837782;
			
			public static int Settings_Network = 2130837781;
			
			public static int Settings_PatientFields = 2130837793;
			
			public static int Settings_PatientFields_FieldAccessionNumberEnabled = 2130837794;
			
			public static int Settings_PatientFields_FieldBirthdateEnabled = 2130837799;
			
			public static int Settings_PatientFields_FieldDefaultFacilitySetting = 2130837807;
			
			public static int Settings_PatientFields_FieldFacilityEnabled = 2130837806;
			
			public static int Settings_PatientFields_FieldFirstNameEnabled = 2130837796;
			
			public static int Settings_PatientFields_FieldLastNameEnabled = 2130837795;
			
			public static int Settings_PatientFields_FieldModalityEnabled = 2130837804;
			
			public static int Settings_PatientFields_FieldNotesEnabled = 2130837808;
			
			public static int Settings_PatientFields_FieldPatientIdEnabled = 2130837797;
			
			public static int Settings_PatientFields_FieldProdDescEnabled = 2130837803;
			
			public static int Settings_PatientFields_FieldProdIdEnabled = 2130837802;
			
			public static int Settings_PatientFields_FieldRefPhysiciansEnabled = 2130837800;
			
			public static int Settings_PatientFields_FieldSchPhysiciansEnabled = 2130837801;
			
			public static int Settings_PatientFields_FieldSexEnabled = 2130837798;
			
			public static int Settings_PatientFields_FieldStudyDateEnabled = 2130837805;
			
			public static int Settings_Physician = 2130837777;
			
			public static int Settings_PhysicianTitle = 2130837776;
			
			public static int Settings_Printing = 2130837779;
			
			public static int Settings_PrintingTitle = 2130837780;
			
			public static int Settings_Procedures = 2130837785;
			
			public static int Settings_ProceduresTitle = 2130837784;
			
			public static int Settings_Regional = 2130837778;
			
			public static int Settings_Security = 2130837788;
			
			public static int Settings_System = 2130837790;
			
			public static int Settings_Update = 2130837789;
			
			public static int Sex = 2130838054;
			
			public static int ShareByEmail = 2130837516;
			
			public static int ShareOnFacebook = 2130837518;
			
			public static int ShareOnTwitter = 2130837517;
			
			public static int Shutdown = 2130837619;
			
			public static int Sincerely = 2130837582;
			
			public static int Start = 2130838057;
			
			public static int Stills = 2130837534;
			
			public static int Stop = 2130837540;
			
			public static int StudyDate = 2130838043;
			
			public static int Success = 2130838035;
			
			public static int SurgicalDescriptions = 2130837509;
			
			public static int SurgicalReport = 2130837587;
			
			public static int SystemUpdate = 2130837909;
			
			public static int SystemUpdate_AutoDeleteSaved = 2130837916;
			
			public static int SystemUpdate_CalibrateTouchscreen = 2130837914;
			
			public static int SystemUpdate_Drive_Format = 2130837910;
			
			public static int SystemUpdate_Drive_FormatConfirm = 2130837912;
			
			public static int SystemUpdate_Drive_Formatted = 2130837913;
			
			public static int SystemUpdate_Drive_Formatting = 2130837911;
			
			public static int SystemUpdate_EloTouchScreenEnabled = 2130837941;
			
			public static int SystemUpdate_Error = 2130837923;
			
			public static int SystemUpdate_Firmware = 2130837921;
			
			public static int SystemUpdate_FirmwareUpdate = 2130837922;
			
			public static int SystemUpdate_Purge = 2130837928;
			
			public static int SystemUpdate_Purge_All = 2130837929;
			
			public static int SystemUpdate_Purge_All_Confirm = 2130837930;
			
			public static int SystemUpdate_Purge_Cases = 2130837931;
			
			public static int SystemUpdate_Purge_Cases_Confirm = 2130837932;
			
			public static int SystemUpdate_Purge_Cases_Range_Confirm = 2130837933;
			
			public static int SystemUpdate_Purge_Log = 2130837938;
			
			public static int SystemUpdate_Purge_Log_Confirm = 2130837939;
			
			public static int SystemUpdate_Purge_Physcians = 2130837934;
			
			public static int SystemUpdate_Purge_Physcians_Confirm = 2130837935;
			
			public static int SystemUpdate_Purge_Success = 2130837940;
			
			public static int SystemUpdate_Purge_Users = 2130837936;
			
			public static int SystemUpdate_Purge_Users_Confirm = 2130837937;
			
			public static int SystemUpdate_RecoveryNotFound = 2130837924;
			
			public static int SystemUpdate_ResetSystemSettings = 2130837925;
			
			public static int SystemUpdate_ResetSystemSettings_Confirmed = 2130837926;
			
			public static int SystemUpdate_ResetSystemSettings_ResetSystemSettings = 2130837927;
			
			public static int SystemUpdate_Software = 2130837917;
			
			public static int SystemUpdate_SoftwareUpdate = 2130837918;
			
			public static int SystemUpdate_SoftwareUpdate_Confirm = 2130837919;
			
			public static int SystemUpdate_SoftwareUpdated = 2130837920;
			
			public static int SystemUpdate_SpecifiedCasesHaveBeenDeleted = 2130837915;
			
			public static int Template_FooterFields_Date = 2130837907;
			
			public static int Template_FooterFields_Facility = 2130837906;
			
			public static int Template_FooterFields_NoFooter = 2130837898;
			
			public static int Template_FooterFields_PageNumber = 2130837908;
			
			public static int Template_FooterFields_PatientBirthdate = 2130837904;
			
			public static int Template_FooterFields_PatientFirstName = 2130837900;
			
			public static int Template_FooterFields_PatientId = 2130837902;
			
			public static int Template_FooterFields_PatientLastName = 2130837901;
			
			public static int Template_FooterFields_PatientSex = 2130837903;
			
			public static int Template_FooterFields_Procedure = 2130837905;
			
			public static int Template_FooterFields_SurgeonName = 2130837899;
			
			public static int Text = 2130838021;
			
			public static int TheDeviceDoesntHaveTheRequiredServicesRunning = 2130837597;
			
			public static int TheDeviceIdDoesntExist = 2130837596;
			
			public static int TheReportMustBeSavedLocally = 2130837600;
			
			public static int TheTextIsRequired = 2130837589;
			
			public static int TheUsernameAndPasswordAreRequired = 2130837618;
			
			public static int ThereIsAlreadyAnAnnotationWithThisText = 2130837590;
			
			public static int Title = 2130837531;
			
			public static int ToolbarAndBack = 2130837575;
			
			public static int Update = 2130838036;
			
			public static int User_CurrentPassword = 2130837632;
			
			public static int User_CurrentPasswordInvalid = 2130837633;
			
			public static int User_DeleteUser_CannotDeleteSystemAccount = 2130837642;
			
			public static int User_InsertUser = 2130837638;
			
			public static int User_InvalidUserNameOrPassword = 2130837626;
			
			public static int User_IsSystemUser = 2130837637;
			
			public static int User_Notes = 2130837643;
			
			public static int User_Password = 2130837630;
			
			public static int User_Password_Required = 2130837631;
			
			public static int User_PasswordConfirm = 2130837634;
			
			public static int User_PasswordConfirm_NotMatch = 2130837636;
			
			public static int User_PasswordConfirm_Required = 2130837635;
			
			public static int User_Signin = 2130837625;
			
			public static int User_UpdateUser = 2130837639;
			
			public static int User_UpdateUser_AtLeastOneSystemAccountRequired = 2130837640;
			
			public static int User_UpdateUser_UserAlreadyExists = 2130837641;
			
			public static int User_UserName = 2130837627;
			
			public static int User_UserName_AlreadyInUse = 2130837629;
			
			public static int User_UserName_Required = 2130837628;
			
			public static int UserManual = 2130837523;
			
			public static int Username = 2130837543;
			
			public static int Version = 2130837524;
			
			public static int Videos = 2130837535;
			
			public static int Worklist = 2130837545;
			
			public static int Yes = 2130838061;
			
			public static int YesShutdown = 2130837604;
			
			public static int YouHaveNotConnectedToAnyDeviceYet = 2130837616;
			
			public static int YouMustConfigureANonDefaultPasswordForTheDefaultAdminAccount = 2130837598;
			
			public static int YouMustConfigureEmailThroughSettings = 2130837595;
			
			public static int YouMustProvideADescription = 2130837588;
			
			public static int YourMessageHasBeenSent = 2130837593;
			
			public static int library_name = 2130837504;
			
			static String() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private String() {
			}
		}
	}
}
#pragma warning restore 1591
