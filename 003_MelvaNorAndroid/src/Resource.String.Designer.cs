#pragma warning disable 1591

namespace MelvaNor.Android {
	
	
	/// <summary>
	///  Application and Activity resources
	/// </summary>
	public partial class Resource {
		
		public partial class String {
			
			public const int library_name = 2131230720;
			
			public const int abc_action_bar_home_description = 2131230721;
			
			public const int abc_action_bar_up_description = 2131230722;
			
			public const int abc_action_menu_overflow_description = 2131230723;
			
			public const int abc_action_mode_done = 2131230724;
			
			public const int abc_activity_chooser_view_see_all = 2131230725;
			
			public const int abc_activitychooserview_choose_application = 2131230726;
			
			public const int abc_capital_off = 2131230727;
			
			public const int abc_capital_on = 2131230728;
			
			public const int abc_menu_alt_shortcut_label = 2131230729;
			
			public const int abc_menu_ctrl_shortcut_label = 2131230730;
			
			public const int abc_menu_delete_shortcut_label = 2131230731;
			
			public const int abc_menu_enter_shortcut_label = 2131230732;
			
			public const int abc_menu_function_shortcut_label = 2131230733;
			
			public const int abc_menu_meta_shortcut_label = 2131230734;
			
			public const int abc_menu_shift_shortcut_label = 2131230735;
			
			public const int abc_menu_space_shortcut_label = 2131230736;
			
			public const int abc_menu_sym_shortcut_label = 2131230737;
			
			public const int abc_prepend_shortcut_label = 2131230738;
			
			public const int abc_search_hint = 2131230739;
			
			public const int abc_searchview_description_clear = 2131230740;
			
			public const int abc_searchview_description_query = 2131230741;
			
			public const int abc_searchview_description_search = 2131230742;
			
			public const int abc_searchview_description_submit = 2131230743;
			
			public const int abc_searchview_description_voice = 2131230744;
			
			public const int abc_shareactionprovider_share_with = 2131230745;
			
			public const int abc_shareactionprovider_share_with_application = 2131230746;
			
			public const int abc_toolbar_collapse_description = 2131230747;
			
			public const int search_menu_title = 2131230748;
			
			public const int abc_font_family_body_1_material = 2131230749;
			
			public const int abc_font_family_body_2_material = 2131230750;
			
			public const int abc_font_family_button_material = 2131230751;
			
			public const int abc_font_family_caption_material = 2131230752;
			
			public const int abc_font_family_display_1_material = 2131230753;
			
			public const int abc_font_family_display_2_material = 2131230754;
			
			public const int abc_font_family_display_3_material = 2131230755;
			
			public const int abc_font_family_display_4_material = 2131230756;
			
			public const int abc_font_family_headline_material = 2131230757;
			
			public const int abc_font_family_menu_material = 2131230758;
			
			public const int abc_font_family_subhead_material = 2131230759;
			
			public const int abc_font_family_title_material = 2131230760;
			
			public const int appbar_scrolling_view_behavior = 2131230761;
			
			public const int bottom_sheet_behavior = 2131230762;
			
			public const int character_counter_content_description = 2131230763;
			
			public const int character_counter_pattern = 2131230764;
			
			public const int fab_transformation_scrim_behavior = 2131230765;
			
			public const int fab_transformation_sheet_behavior = 2131230766;
			
			public const int hide_bottom_view_on_scroll_behavior = 2131230767;
			
			public const int mtrl_chip_close_icon_content_description = 2131230768;
			
			public const int password_toggle_content_description = 2131230769;
			
			public const int path_password_eye = 2131230770;
			
			public const int path_password_eye_mask_strike_through = 2131230771;
			
			public const int path_password_eye_mask_visible = 2131230772;
			
			public const int path_password_strike_through = 2131230773;
			
			public const int status_bar_notification_info_overflow = 2131230774;
			
			public const int AppName = 2131230775;
			
			public const int ConnectToLastVideoRecorder = 2131230776;
			
			public const int SelectOtherVideoRecorder = 2131230777;
			
			public const int Cases = 2131230778;
			
			public const int SurgicalDescriptions = 2131230779;
			
			public const int Feedback = 2131230781;
			
			public const int Help = 2131230780;
			
			public const int DownloadedAndSaved = 2131230782;
			
			public const int NetworkAndRemote = 2131230783;
			
			public const int IfYouLikeThisAppLetOthersKnow = 2131230784;
			
			public const int RateInTheAppStore = 2131230785;
			
			public const int ShareByEmail = 2131230786;
			
			public const int ShareOnTwitter = 2131230787;
			
			public const int ShareOnFacebook = 2131230788;
			
			public const int IfYouHaveAProblemOrSuggestionPleaseSendUsYourFeedback = 2131230789;
			
			public const int Email = 2131230790;
			
			public const int Phone = 2131230791;
			
			public const int QuickstartGuide = 2131230792;
			
			public const int UserManual = 2131230793;
			
			public const int Version = 2131230794;
			
			public const int IgnorePatientData = 2131230795;
			
			public const int Reporting = 2131230796;
			
			public const int Coversheets = 2131230797;
			
			public const int PdfPassword = 2131230798;
			
			public const int Build = 2131230799;
			
			public const int Insert = 2131230800;
			
			public const int Title = 2131230801;
			
			public const int Description = 2131230802;
			
			public const int EnterSearchText = 2131230803;
			
			public const int Stills = 2131230804;
			
			public const int Videos = 2131230805;
			
			public const int Info = 2131230806;
			
			public const int Loading = 2131230807;
			
			public const int Scan = 2131230808;
			
			public const int Scanning = 2131230809;
			
			public const int Stop = 2131230810;
			
			public const int Refresh = 2131230811;
			
			public const int DisplayName = 2131230812;
			
			public const int Username = 2131230813;
			
			public const int RememberPassword = 2131230814;
			
			public const int Worklist = 2131230815;
			
			public const int Keypad = 2131230816;
			
			public const int Disconnect = 2131230817;
			
			public const int Device = 2131230818;
			
			public const int AutoDownloadStills = 2131230819;
			
			public const int Services = 2131230820;
			
			public const int LoadFromDevice = 2131230821;
			
			public const int Download = 2131230822;
			
			public const int OpenIn = 2131230823;
			
			public const int DownloadToCameraRoll = 2131230824;
			
			public const int Report = 2131230825;
			
			public const int Coversheet = 2131230826;
			
			public const int FieldOne = 2131230827;
			
			public const int FieldTwo = 2131230828;
			
			public const int FieldThree = 2131230829;
			
			public const int FieldFour = 2131230830;
			
			public const int Locally = 2131230831;
			
			public const int RemoteAndLocally = 2131230832;
			
			public const int Name = 2131230833;
			
			public const int Modify = 2131230834;
			
			public const int Generate = 2131230835;
			
			public const int FromTemplate = 2131230836;
			
			public const int Blank = 2131230837;
			
			public const int Pending = 2131230838;
			
			public const int Online = 2131230839;
			
			public const int Offline = 2131230840;
			
			public const int Forget = 2131230841;
			
			public const int DeviceInfo = 2131230842;
			
			public const int Capture = 2131230843;
			
			public const int Record = 2131230844;
			
			public const int ToolbarAndBack = 2131230845;
			
			public const int Power = 2131230846;
			
			public const int Of = 2131230847;
			
			public const int Arrow = 2131230848;
			
			public const int Descriptions = 2131230849;
			
			public const int Close = 2131230850;
			
			public const int Intro = 2131230851;
			
			public const int Sincerely = 2131230852;
			
			public const int AddressOne = 2131230853;
			
			public const int AddressTwo = 2131230854;
			
			public const int Hospital = 2131230856;
			
			public const int Physician = 2131230855;
			
			public const int SurgicalReport = 2131230857;
			
			public const int TheTextIsRequired = 2131230859;
			
			public const int YouMustProvideADescription = 2131230858;
			
			public const int ThereIsAlreadyAnAnnotationWithThisText = 2131230860;
			
			public const int Downloaded = 2131230861;
			
			public const int RemoteAndDownloaded = 2131230862;
			
			public const int NoApplicationsFound = 2131230864;
			
			public const int YouMustConfigureEmailThroughSettings = 2131230865;
			
			public const int YourMessageHasBeenSent = 2131230863;
			
			public const int TheDeviceIdDoesntExist = 2131230866;
			
			public const int TheDeviceDoesntHaveTheRequiredServicesRunning = 2131230867;
			
			public const int TheReportMustBeSavedLocally = 2131230870;
			
			public const int YouMustConfigureANonDefaultPasswordForTheDefaultAdminAccount = 2131230868;
			
			public const int DeviceDidntRespond = 2131230869;
			
			public const int SentFromMelvaNorIos = 2131230871;
			
			public const int ImAFanOfMelvaNorForIos = 2131230872;
			
			public const int HaveYouTriedMelvaNorForIos = 2131230873;
			
			public const int YesShutdown = 2131230874;
			
			public const int Enter = 2131230875;
			
			public const int Keyboard = 2131230876;
			
			public const int NoCasesFound = 2131230877;
			
			public const int RateInGooglePlay = 2131230878;
			
			public const int LoadMore = 2131230879;
			
			public const int NoRecordersFound = 2131230880;
			
			public const int DownloadToGallery = 2131230881;
			
			public const int HaveYouTriedMelvaNorForAndroid = 2131230882;
			
			public const int ImAFanOfMelvaNorForAndroid = 2131230883;
			
			public const int NoApplicationsFoundToViewPdfs = 2131230884;
			
			public const int No = 2131230885;
			
			public const int YouHaveNotConnectedToAnyDeviceYet = 2131230886;
			
			public const int RemoteDeviceDoesNotSupportRemoteVideoPlaying = 2131230887;
			
			public const int TheUsernameAndPasswordAreRequired = 2131230888;
			
			public const int Shutdown = 2131230889;
			
			public const int Dialog_Software = 2131230890;
			
			public const int Dialog_SoftwareUpdate = 2131230891;
			
			public const int Dialog_Firmware = 2131230892;
			
			public const int Dialog_FirmwareUpdate = 2131230893;
			
			public const int Dialog_Error = 2131230894;
			
			public const int User_Signin = 2131230895;
			
			public const int User_InvalidUserNameOrPassword = 2131230896;
			
			public const int User_UserName = 2131230897;
			
			public const int User_UserName_Required = 2131230898;
			
			public const int User_UserName_AlreadyInUse = 2131230899;
			
			public const int User_Password = 2131230900;
			
			public const int User_Password_Required = 2131230901;
			
			public const int User_CurrentPassword = 2131230902;
			
			public const int User_CurrentPasswordInvalid = 2131230903;
			
			public const int User_PasswordConfirm = 2131230904;
			
			public const int User_PasswordConfirm_Required = 2131230905;
			
			public const int User_PasswordConfirm_NotMatch = 2131230906;
			
			public const int User_IsSystemUser = 2131230907;
			
			public const int User_InsertUser = 2131230908;
			
			public const int User_UpdateUser = 2131230909;
			
			public const int User_UpdateUser_AtLeastOneSystemAccountRequired = 2131230910;
			
			public const int User_UpdateUser_UserAlreadyExists = 2131230911;
			
			public const int User_DeleteUser_CannotDeleteSystemAccount = 2131230912;
			
			public const int User_Notes = 2131230913;
			
			public const int Security_Security = 2131230914;
			
			public const int Security_SecurityEnabled = 2131230915;
			
			public const int Annotation_AnnotationText = 2131230916;
			
			public const int Annotation_Text = 2131230917;
			
			public const int Annotation_IsShared = 2131230918;
			
			public const int Annotation_InsertAnnotation = 2131230919;
			
			public const int Annotation_UpdateAnnotation = 2131230920;
			
			public const int Annotation_EnterAnnotation = 2131230921;
			
			public const int Annotation_Text_Required = 2131230922;
			
			public const int Procedure_Procedures = 2131230923;
			
			public const int Procedure_ProcedureText = 2131230924;
			
			public const int Procedure_ProcedureText_Required = 2131230925;
			
			public const int Procedure_ProcedureId = 2131230926;
			
			public const int Procedure_InsertProcedure = 2131230927;
			
			public const int Procedure_UpdateProcedure = 2131230928;
			
			public const int Dock_NewOpen = 2131230929;
			
			public const int Dock_Live = 2131230930;
			
			public const int Dock_Review = 2131230931;
			
			public const int Dock_Settings = 2131230932;
			
			public const int Dock_Close = 2131230933;
			
			public const int Case_Append = 2131230934;
			
			public const int Case_ConfirmDeleteSelectedItems = 2131230935;
			
			public const int Case_CurrentCase = 2131230936;
			
			public const int Case_SaveAndStart = 2131230937;
			
			public const int Case_AddCase = 2131230940;
			
			public const int Case_NoSelectedItems = 2131230938;
			
			public const int Case_SelectedItems = 2131230939;
			
			public const int Case_Worklist = 2131230941;
			
			public const int Case_Start = 2131230942;
			
			public const int Case_NumberOfMediaItems = 2131230943;
			
			public const int Case_Fields_AccessionNumber = 2131230944;
			
			public const int Case_Fields_LastName = 2131230945;
			
			public const int Case_Fields_FirstName = 2131230946;
			
			public const int Case_Fields_PatientId = 2131230947;
			
			public const int Case_Fields_Sex = 2131230948;
			
			public const int Case_Fields_Sex_Male = 2131230949;
			
			public const int Case_Fields_Sex_Female = 2131230950;
			
			public const int Case_Fields_Birthdate = 2131230951;
			
			public const int Case_Fields_RefPhysicians = 2131230952;
			
			public const int Case_Fields_SchPhysicians = 2131230953;
			
			public const int Case_Fields_ProdId = 2131230954;
			
			public const int Case_Fields_ProdDesc = 2131230955;
			
			public const int Case_Fields_Modality = 2131230956;
			
			public const int Case_Fields_StudyDate = 2131230957;
			
			public const int Case_Fields_Facility = 2131230958;
			
			public const int Case_Fields_Notes = 2131230959;
			
			public const int Case_Fields_Archive = 2131230960;
			
			public const int Case_Fields_AutoPrint = 2131230961;
			
			public const int Common_Quality = 2131230962;
			
			public const int Common_NoCaseStarted = 2131230963;
			
			public const int Common_NoItems = 2131230964;
			
			public const int Common_NA = 2131230965;
			
			public const int Common_Patient = 2131230966;
			
			public const int Common_Physician = 2131230967;
			
			public const int Common_PerfPhysician = 2131230968;
			
			public const int Common_Procedure = 2131230969;
			
			public const int Common_Unkown = 2131230970;
			
			public const int Common_None = 2131230971;
			
			public const int Common_Cancel = 2131230972;
			
			public const int Common_Save = 2131230973;
			
			public const int Common_Home = 2131230974;
			
			public const int Common_Back = 2131230975;
			
			public const int Common_Select = 2131230976;
			
			public const int Common_UnSelect = 2131230977;
			
			public const int Common_Edit = 2131230978;
			
			public const int Common_Delete = 2131230979;
			
			public const int Common_Add = 2131230980;
			
			public const int Common_Done = 2131230981;
			
			public const int Common_PleaseWait = 2131230982;
			
			public const int Common_RestartSystem = 2131230983;
			
			public const int Common_SystemIsRestarting = 2131230984;
			
			public const int Common_SystemRestartFailed = 2131230985;
			
			public const int Common_NoneSelected = 2131230986;
			
			public const int Common_Selected = 2131230987;
			
			public const int Common_New = 2131230988;
			
			public const int Common_Action = 2131230989;
			
			public const int Common_Change = 2131230990;
			
			public const int Common_Print = 2131230991;
			
			public const int Common_Printing = 2131230992;
			
			public const int Common_Copying = 2131230993;
			
			public const int Common_AreYouSure = 2131230994;
			
			public const int Common_Yes = 2131230995;
			
			public const int Common_Ok = 2131230996;
			
			public const int Common_All = 2131230997;
			
			public const int Common_Goto = 2131230998;
			
			public const int Common_SomeAdditionalInfo = 2131230999;
			
			public const int Common_Error = 2131231000;
			
			public const int Common_Saving = 2131231001;
			
			public const int Common_AnErrorOccurred = 2131231002;
			
			public const int Common_Copy = 2131231003;
			
			public const int Common_Secured = 2131231004;
			
			public const int Common_Cancelling = 2131231005;
			
			public const int Common_Sync = 2131231006;
			
			public const int Common_Synced = 2131231007;
			
			public const int Physician_UpdatePhysician = 2131231008;
			
			public const int Physician_InsertPhysician = 2131231009;
			
			public const int Physician_Physicians = 2131231010;
			
			public const int Physician_FullName = 2131231011;
			
			public const int Physician_SyncToGlobal = 2131231012;
			
			public const int Physician_FullName_Required = 2131231013;
			
			public const int Home_Archiving_CheckUSB = 2131231014;
			
			public const int Home_Archiving_CheckNetwork = 2131231015;
			
			public const int Home_Archiving = 2131231016;
			
			public const int Home_ArchivingWarning = 2131231017;
			
			public const int Home_DriveLow = 2131231018;
			
			public const int Home_StorageLeft = 2131231019;
			
			public const int Home_NumberOfVideos = 2131231020;
			
			public const int Home_NumberOfStills = 2131231021;
			
			public const int Home_StoragePercentLeft = 2131231022;
			
			public const int Home_StorageTimeLeft = 2131231023;
			
			public const int Home_LogOff = 2131231024;
			
			public const int Home_ConfirmCaseClose = 2131231025;
			
			public const int Regional = 2131231026;
			
			public const int Regional_TimeZone = 2131231027;
			
			public const int Regional_SystemDate = 2131231028;
			
			public const int Regional_SystemDate_InvalidFormat = 2131231029;
			
			public const int Regional_SystemDate_UnableToSet = 2131231030;
			
			public const int Regional_SystemDate_Year = 2131231031;
			
			public const int Regional_SystemDate_Month = 2131231032;
			
			public const int Regional_SystemDate_Day = 2131231033;
			
			public const int Regional_SystemTime = 2131231034;
			
			public const int Regional_SystemTime_Hour = 2131231035;
			
			public const int Regional_SystemTime_Minute = 2131231036;
			
			public const int Regional_SystemTime_Minutes = 2131231037;
			
			public const int Regional_SystemTime_Second = 2131231038;
			
			public const int Regional_SystemTime_Seconds = 2131231039;
			
			public const int Regional_SystemTime_AMPM = 2131231040;
			
			public const int Regional_SystemTime_InvalidFormat = 2131231041;
			
			public const int Regional_SystemTime_UnableToSet = 2131231042;
			
			public const int Regional_DefaultLanguage = 2131231043;
			
			public const int Regional_DefaultLanguage_InvalidLanguage = 2131231044;
			
			public const int Settings = 2131231045;
			
			public const int Settings_PhysicianTitle = 2131231046;
			
			public const int Settings_Physician = 2131231047;
			
			public const int Settings_Regional = 2131231048;
			
			public const int Settings_Printing = 2131231049;
			
			public const int Settings_PrintingTitle = 2131231050;
			
			public const int Settings_Network = 2131231051;
			
			public const int Settings_MediaTitle = 2131231052;
			
			public const int Settings_Media = 2131231053;
			
			public const int Settings_ProceduresTitle = 2131231054;
			
			public const int Settings_Procedures = 2131231055;
			
			public const int Settings_FieldsTitle = 2131231056;
			
			public const int Settings_Fields = 2131231057;
			
			public const int Settings_Security = 2131231058;
			
			public const int Settings_Update = 2131231059;
			
			public const int Settings_System = 2131231060;
			
			public const int Settings_Annotations = 2131231061;
			
			public const int Settings_AnnotationsTitle = 2131231062;
			
			public const int Settings_PatientFields = 2131231063;
			
			public const int Settings_PatientFields_FieldAccessionNumberEnabled = 2131231064;
			
			public const int Settings_PatientFields_FieldLastNameEnabled = 2131231065;
			
			public const int Settings_PatientFields_FieldFirstNameEnabled = 2131231066;
			
			public const int Settings_PatientFields_FieldPatientIdEnabled = 2131231067;
			
			public const int Settings_PatientFields_FieldSexEnabled = 2131231068;
			
			public const int Settings_PatientFields_FieldBirthdateEnabled = 2131231069;
			
			public const int Settings_PatientFields_FieldRefPhysiciansEnabled = 2131231070;
			
			public const int Settings_PatientFields_FieldSchPhysiciansEnabled = 2131231071;
			
			public const int Settings_PatientFields_FieldProdIdEnabled = 2131231072;
			
			public const int Settings_PatientFields_FieldProdDescEnabled = 2131231073;
			
			public const int Settings_PatientFields_FieldModalityEnabled = 2131231074;
			
			public const int Settings_PatientFields_FieldStudyDateEnabled = 2131231075;
			
			public const int Settings_PatientFields_FieldFacilityEnabled = 2131231076;
			
			public const int Settings_PatientFields_FieldDefaultFacilitySetting = 2131231077;
			
			public const int Settings_PatientFields_FieldNotesEnabled = 2131231078;
			
			public const int Printing = 2131231079;
			
			public const int Printing_PleaseSelectAPrinter = 2131231080;
			
			public const int Printing_PrinterOffline = 2131231081;
			
			public const int Printing_PleaseProvidePrintTemplate = 2131231082;
			
			public const int Printing_PrintSuccess = 2131231083;
			
			public const int Printing_SpecifyOnlyStills = 2131231084;
			
			public const int Printing_PrinterNotAvailable = 2131231085;
			
			public const int Printing_AutoPrint = 2131231086;
			
			public const int Printing_ImagesPerPage = 2131231087;
			
			public const int Printing_DefaultPrintTemplate = 2131231088;
			
			public const int Printing_SelectedPrinter = 2131231089;
			
			public const int Printing_Printer = 2131231090;
			
			public const int Printing_NumberOfCopies = 2131231091;
			
			public const int Printing_FourByThreeCrop = 2131231092;
			
			public const int Printing_ImageEnhancement = 2131231093;
			
			public const int Printing_SelectLogo = 2131231094;
			
			public const int Printing_Logo = 2131231095;
			
			public const int Printing_LogoEnabled = 2131231096;
			
			public const int Printing_Logo_InvalidLogoExtension = 2131231097;
			
			public const int Printing_Logo_ErrorSavingFile = 2131231098;
			
			public const int Printing_Logo_FileNotExist = 2131231099;
			
			public const int Printing_Header = 2131231100;
			
			public const int Printing_Footer1 = 2131231101;
			
			public const int Printing_Footer2 = 2131231102;
			
			public const int Printing_Footer3 = 2131231103;
			
			public const int Printing_Footer4 = 2131231104;
			
			public const int Printing_Footer5 = 2131231105;
			
			public const int Printing_Footer6 = 2131231106;
			
			public const int Printing_PrintTest = 2131231107;
			
			public const int Printing_Gamma = 2131231108;
			
			public const int Printing_Brightness = 2131231109;
			
			public const int Printing_Saturation = 2131231110;
			
			public const int Printing_Hue = 2131231113;
			
			public const int Printing_Contrast = 2131231112;
			
			public const int Printing_Sharpen = 2131231111;
			
			public const int Media_EnableLiveStreaming = 2131231114;
			
			public const int Media_LiveStreamingPassword = 2131231115;
			
			public const int Media_LiveStreamingQuality = 2131231116;
			
			public const int Media_FluorescenceEnabled = 2131231117;
			
			public const int Media_FluorescenceIRInput = 2131231118;
			
			public const int Media_FluorescenceWhiteLightInput = 2131231119;
			
			public const int Media_DVIColorShift = 2131231120;
			
			public const int Media_PlaybackSpeed = 2131231121;
			
			public const int Media_AutoArchiveToUSB = 2131231122;
			
			public const int Media_AutoArchiveToUSBPriority = 2131231123;
			
			public const int Media_StillPreviewLayout = 2131231124;
			
			public const int Media_StorageFolderName = 2131231125;
			
			public const int Media_ArchivingLocationInvalid = 2131231126;
			
			public const int Media_FullScreen = 2131231127;
			
			public const int Media_ArchivingEnabled = 2131231128;
			
			public const int Media_ArchivingLocation = 2131231129;
			
			public const int Media_ImageFileType = 2131231130;
			
			public const int Media_VideoCompression = 2131231131;
			
			public const int Media_VideoInput = 2131231132;
			
			public const int Media_MuteAudio = 2131231133;
			
			public const int Media_MuteSystemAudio = 2131231134;
			
			public const int Media_EncryptionPassword = 2131231135;
			
			public const int Media_EncryptionPasswordConfirm = 2131231136;
			
			public const int Media_EncryptionPasswordConfirm_NotMatch = 2131231137;
			
			public const int Media_SegmentLength = 2131231138;
			
			public const int Media_SegmentLength_InvalidFormat = 2131231139;
			
			public const int Media_ForcePatientInfo = 2131231140;
			
			public const int Review = 2131231285;
			
			public const int Media_PlayPause = 2131231141;
			
			public const int Media_StartOver = 2131231142;
			
			public const int Media_ReviewHeader = 2131231143;
			
			public const int Media_Images = 2131231144;
			
			public const int Media_Image = 2131231145;
			
			public const int Media_Videos = 2131231146;
			
			public const int Media_Video = 2131231147;
			
			public const int Media_FileType = 2131231148;
			
			public const int Network = 2131231149;
			
			public const int Network_Disconnected = 2131231150;
			
			public const int Network_ManualPing = 2131231151;
			
			public const int Network_LanNetwork = 2131231152;
			
			public const int Network_Ping = 2131231153;
			
			public const int Network_DeviceName = 2131231154;
			
			public const int Network_DHCPManual = 2131231155;
			
			public const int Network_IPAddress = 2131231156;
			
			public const int Network_Subnet = 2131231157;
			
			public const int Network_Gateway = 2131231158;
			
			public const int Network_DNSService = 2131231159;
			
			public const int Network_DestinationIPAddress = 2131231160;
			
			public const int Network_LatestResponse = 2131231161;
			
			public const int Network_DHCP = 2131231162;
			
			public const int Network_Manual = 2131231163;
			
			public const int Network_InvalidIPAddress = 2131231164;
			
			public const int Network_InvalidConfiguration = 2131231165;
			
			public const int Network_IsPendingRestartMessage = 2131231166;
			
			public const int Network_NoAdapterNamesFound = 2131231167;
			
			public const int Template_FooterFields_NoFooter = 2131231168;
			
			public const int Template_FooterFields_SurgeonName = 2131231169;
			
			public const int Template_FooterFields_PatientFirstName = 2131231170;
			
			public const int Template_FooterFields_PatientLastName = 2131231171;
			
			public const int Template_FooterFields_PatientId = 2131231172;
			
			public const int Template_FooterFields_PatientSex = 2131231173;
			
			public const int Template_FooterFields_PatientBirthdate = 2131231174;
			
			public const int Template_FooterFields_Procedure = 2131231175;
			
			public const int Template_FooterFields_Facility = 2131231176;
			
			public const int Template_FooterFields_Date = 2131231177;
			
			public const int Template_FooterFields_PageNumber = 2131231178;
			
			public const int SystemUpdate = 2131231179;
			
			public const int SystemUpdate_Drive_Format = 2131231180;
			
			public const int SystemUpdate_Drive_Formatting = 2131231181;
			
			public const int SystemUpdate_Drive_FormatConfirm = 2131231182;
			
			public const int SystemUpdate_Drive_Formatted = 2131231183;
			
			public const int SystemUpdate_CalibrateTouchscreen = 2131231184;
			
			public const int SystemUpdate_SpecifiedCasesHaveBeenDeleted = 2131231185;
			
			public const int SystemUpdate_AutoDeleteSaved = 2131231186;
			
			public const int SystemUpdate_Software = 2131231187;
			
			public const int SystemUpdate_SoftwareUpdate = 2131231188;
			
			public const int SystemUpdate_SoftwareUpdate_Confirm = 2131231189;
			
			public const int SystemUpdate_SoftwareUpdated = 2131231190;
			
			public const int SystemUpdate_Firmware = 2131231191;
			
			public const int SystemUpdate_FirmwareUpdate = 2131231192;
			
			public const int SystemUpdate_Error = 2131231193;
			
			public const int SystemUpdate_RecoveryNotFound = 2131231194;
			
			public const int SystemUpdate_ResetSystemSettings = 2131231195;
			
			public const int SystemUpdate_ResetSystemSettings_Confirmed = 2131231196;
			
			public const int SystemUpdate_ResetSystemSettings_ResetSystemSettings = 2131231197;
			
			public const int SystemUpdate_Purge = 2131231198;
			
			public const int SystemUpdate_Purge_All = 2131231199;
			
			public const int SystemUpdate_Purge_All_Confirm = 2131231200;
			
			public const int SystemUpdate_Purge_Cases = 2131231201;
			
			public const int SystemUpdate_Purge_Cases_Confirm = 2131231202;
			
			public const int SystemUpdate_Purge_Cases_Range_Confirm = 2131231203;
			
			public const int SystemUpdate_Purge_Physcians = 2131231204;
			
			public const int SystemUpdate_Purge_Physcians_Confirm = 2131231205;
			
			public const int SystemUpdate_Purge_Users = 2131231206;
			
			public const int SystemUpdate_Purge_Users_Confirm = 2131231207;
			
			public const int SystemUpdate_Purge_Log = 2131231208;
			
			public const int SystemUpdate_Purge_Log_Confirm = 2131231209;
			
			public const int SystemUpdate_Purge_Success = 2131231210;
			
			public const int SystemUpdate_EloTouchScreenEnabled = 2131231211;
			
			public const int Copy_USB = 2131231212;
			
			public const int Copy_Network = 2131231213;
			
			public const int Copy_Overall = 2131231214;
			
			public const int Copy_Connect = 2131231215;
			
			public const int Copy_Server = 2131231216;
			
			public const int Copy_SelectPath = 2131231217;
			
			public const int Copy_InvalidUsernameOrPassword = 2131231218;
			
			public const int Copy_UNCPathInvalid = 2131231219;
			
			public const int Copy_InvalidLocation = 2131231220;
			
			public const int Copy_PleaseProvideADrive = 2131231221;
			
			public const int Copy_DCIMFormat = 2131231222;
			
			public const int Copy_Successful = 2131231223;
			
			public const int Copy_Unsuccessful = 2131231224;
			
			public const int Copy_YouMustSelectAtLeastOneCaseToCopy = 2131231225;
			
			public const int Copy_CantCopySpecificMediaItemsWhenCopyingMultipleCases = 2131231226;
			
			public const int Copy_SelectedDrive = 2131231227;
			
			public const int Copy_UseZip = 2131231228;
			
			public const int Copy_IncludePatientData = 2131231229;
			
			public const int Enums_HardwareBitrate = 2131231230;
			
			public const int Enums_HardwareBitrate_Extreme = 2131231231;
			
			public const int Enums_HardwareBitrate_UltraHigh = 2131231232;
			
			public const int Enums_HardwareBitrate_High = 2131231233;
			
			public const int Enums_HardwareBitrate_Medium = 2131231234;
			
			public const int Enums_HardwareBitrate_Low = 2131231235;
			
			public const int Enums_AmPmEnum = 2131231236;
			
			public const int Enums_AmPmEnum_AM = 2131231237;
			
			public const int Enums_AmPmEnum_PM = 2131231238;
			
			public const int Enums_AutoDeleteCasesOlderThanEnum = 2131231239;
			
			public const int Enums_AutoDeleteCasesOlderThanEnum_OlderThan120Days = 2131231240;
			
			public const int Enums_AutoDeleteCasesOlderThanEnum_OlderThan90Days = 2131231241;
			
			public const int Enums_AutoDeleteCasesOlderThanEnum_OlderThan60Days = 2131231242;
			
			public const int Enums_AutoDeleteCasesOlderThanEnum_Off = 2131231243;
			
			public const int Enums_DeleteCasesOlderThanEnum = 2131231244;
			
			public const int Enums_DeleteCasesOlderThanEnum_OlderThan120Days = 2131231245;
			
			public const int Enums_DeleteCasesOlderThanEnum_OlderThan90Days = 2131231246;
			
			public const int Enums_DeleteCasesOlderThanEnum_OlderThan60Days = 2131231247;
			
			public const int Enums_DeleteCasesOlderThanEnum_OlderThan30Days = 2131231248;
			
			public const int Enums_DeleteCasesOlderThanEnum_All = 2131231249;
			
			public const int Enums_CaseFolderNameEnum_Id = 2131231250;
			
			public const int Enums_CaseFolderNameEnum_FullName = 2131231251;
			
			public const int Enums_CaseFolderNameEnum_PatientId = 2131231252;
			
			public const int Enums_PreviewSillCapturesLayoutEnum_SingleImage = 2131231253;
			
			public const int Enums_PreviewSillCapturesLayoutEnum_TwoByTwo = 2131231254;
			
			public const int Enums_PreviewSillCapturesLayoutEnum_ThreeByThree = 2131231255;
			
			public const int Enums_USBAutoArchivePriorityEnum_Drive = 2131231256;
			
			public const int Enums_USBAutoArchivePriorityEnum_AppleDevice = 2131231257;
			
			public const int Months_1 = 2131231258;
			
			public const int Months_2 = 2131231259;
			
			public const int Months_3 = 2131231260;
			
			public const int Months_4 = 2131231261;
			
			public const int Months_5 = 2131231262;
			
			public const int Months_6 = 2131231263;
			
			public const int Months_7 = 2131231264;
			
			public const int Months_8 = 2131231265;
			
			public const int Months_9 = 2131231266;
			
			public const int Months_10 = 2131231267;
			
			public const int Months_11 = 2131231268;
			
			public const int Months_12 = 2131231269;
			
			public const int Activation = 2131231270;
			
			public const int Activation_Activate = 2131231271;
			
			public const int Activation_ActivationCode = 2131231272;
			
			public const int Activation_ResponseCode_Invalid = 2131231273;
			
			public const int Activation_Module_VideoOverIP = 2131231274;
			
			public const int Activation_Module_Fluorescence = 2131231275;
			
			public const int Activation_Module_Dicom = 2131231276;
			
			public const int Activation_Module_Phaco = 2131231277;
			
			public const int LiveStreaming = 2131231278;
			
			public const int LiveStreaming_IsNotEnabled = 2131231279;
			
			public const int LiveStreaming_HasNotBeenActivated = 2131231280;
			
			public const int LiveStreaming_EnterPassword = 2131231281;
			
			public const int LiveStreaming_VideoNotPlayingHeader = 2131231282;
			
			public const int LiveStreaming_VideoNotPlayingContent = 2131231283;
			
			public const int LiveStreaming_EnterPasswordToViewLiveVideo = 2131231284;
			
			public const int Logo = 2131231287;
			
			public const int Annotations = 2131231286;
			
			public const int Edit = 2131231288;
			
			public const int Save = 2131231289;
			
			public const int Done = 2131231290;
			
			public const int Text = 2131231291;
			
			public const int NoItems = 2131231292;
			
			public const int IpAddress = 2131231293;
			
			public const int Password = 2131231294;
			
			public const int CurrentCase = 2131231295;
			
			public const int None = 2131231296;
			
			public const int NoCaseStarted = 2131231297;
			
			public const int Action = 2131231298;
			
			public const int Delete = 2131231299;
			
			public const int Print = 2131231300;
			
			public const int Cancel = 2131231301;
			
			public const int Header = 2131231302;
			
			public const int Ok = 2131231303;
			
			public const int Error = 2131231304;
			
			public const int Success = 2131231305;
			
			public const int Update = 2131231306;
			
			public const int Home = 2131231307;
			
			public const int Connect = 2131231308;
			
			public const int PerformingPhysician = 2131231309;
			
			public const int FirstName = 2131231310;
			
			public const int LastName = 2131231311;
			
			public const int PatientId = 2131231312;
			
			public const int FullName = 2131231314;
			
			public const int StudyDate = 2131231313;
			
			public const int Procedure = 2131231315;
			
			public const int Birthdate = 2131231316;
			
			public const int AccessionNumber = 2131231317;
			
			public const int RefPhysicians = 2131231318;
			
			public const int SchPhysicians = 2131231319;
			
			public const int ProcedureID = 2131231320;
			
			public const int ProcedureDescription = 2131231321;
			
			public const int Modality = 2131231322;
			
			public const int Facility = 2131231323;
			
			public const int Sex = 2131231324;
			
			public const int Notes = 2131231325;
			
			public const int General = 2131231326;
			
			public const int Start = 2131231327;
			
			public const int AreYouSure = 2131231328;
			
			public const int Select = 2131231329;
			
			public const int Add = 2131231330;
			
			public const int Yes = 2131231331;
			
			public const int com_crashlytics_android_build_id = 2131231332;
			
			public const int Case_DeleteError = 2131231334;
			
			public const int CouldNotConnectToTheServer = 2131231333;
			
			public const int CloseCase = 2131231336;
			
			public const int TheVideoMustBeDownloadedFirst = 2131231335;
			
			public const int CurrentCaseWasClosed = 2131231337;
			
			public const int CurrentCaseWasNotClosed = 2131231338;
			
			// aapt resource value: 0x7f08026b
			public const int action_cancel = 2131231339;
			
			// aapt resource value: 0x7f08026c
			public const int action_download = 2131231340;
			
			// aapt resource value: 0x7f08026d
			public const int activecase = 2131231341;
			
			// aapt resource value: 0x7f08026e
			public const int AddTheRecorder = 2131231342;
			
			// aapt resource value: 0x7f08026f
			public const int app_feedback = 2131231343;
			
			// aapt resource value: 0x7f080270
			public const int app_feedback_mail = 2131231344;
			
			// aapt resource value: 0x7f080271
			public const int app_feedback_share_by = 2131231345;
			
			// aapt resource value: 0x7f080272
			public const int app_feedback_twitter = 2131231346;
			
			// aapt resource value: 0x7f080273
			public const int app_help = 2131231347;
			
			// aapt resource value: 0x7f080274
			public const int app_settings = 2131231348;
			
			// aapt resource value: 0x7f080275
			public const int app_version = 2131231349;
			
			// aapt resource value: 0x7f080276
			public const int Available = 2131231350;
			
			// aapt resource value: 0x7f080277
			public const int AvailableRecorders = 2131231351;
			
			// aapt resource value: 0x7f080278
			public const int button_cancel = 2131231352;
			
			// aapt resource value: 0x7f080279
			public const int button_okay = 2131231353;
			
			// aapt resource value: 0x7f08027a
			public const int cancel = 2131231354;
			
			// aapt resource value: 0x7f08027b
			public const int caption_confirm = 2131231355;
			
			// aapt resource value: 0x7f08027c
			public const int caseclosed_failedstatus_message = 2131231356;
			
			// aapt resource value: 0x7f08027d
			public const int caseclosed_successstatus_message = 2131231357;
			
			// aapt resource value: 0x7f08027e
			public const int Checking = 2131231358;
			
			// aapt resource value: 0x7f08027f
			public const int close_case = 2131231359;
			
			// aapt resource value: 0x7f080280
			public const int close_case_status_title = 2131231360;
			
			// aapt resource value: 0x7f080281
			public const int ConnectFailed = 2131231361;
			
			// aapt resource value: 0x7f080282
			public const int connecting = 2131231362;
			
			// aapt resource value: 0x7f080283
			public const int connection_error_title = 2131231363;
			
			// aapt resource value: 0x7f080284
			public const int could_not_connect_to_last_device = 2131231364;
			
			// aapt resource value: 0x7f080285
			public const int defaultpassword = 2131231365;
			
			// aapt resource value: 0x7f080286
			public const int delete = 2131231366;
			
			// aapt resource value: 0x7f080287
			public const int delete_local_and_remote = 2131231367;
			
			// aapt resource value: 0x7f080288
			public const int delete_local_only = 2131231368;
			
			// aapt resource value: 0x7f080289
			public const int delete_mediaitems = 2131231369;
			
			// aapt resource value: 0x7f08028a
			public const int deleteselectedconfirmation = 2131231370;
			
			// aapt resource value: 0x7f08028b
			public const int device_info = 2131231371;
			
			// aapt resource value: 0x7f08028c
			public const int disconnect = 2131231372;
			
			// aapt resource value: 0x7f08028d
			public const int download = 2131231373;
			
			// aapt resource value: 0x7f08028e
			public const int download_mediaitem = 2131231374;
			
			// aapt resource value: 0x7f08028f
			public const int downloadfilesqestion = 2131231375;
			
			// aapt resource value: 0x7f080290
			public const int ErrorTitle = 2131231376;
			
			// aapt resource value: 0x7f080291
			public const int info = 2131231377;
			
			// aapt resource value: 0x7f080292
			public const int keyboard = 2131231378;
			
			// aapt resource value: 0x7f080293
			public const int loading = 2131231379;
			
			// aapt resource value: 0x7f080294
			public const int LoadingMessage = 2131231380;
			
			// aapt resource value: 0x7f080295
			public const int NewPatientTitle = 2131231381;
			
			// aapt resource value: 0x7f080296
			public const int no_pdf_viewers = 2131231382;
			
			// aapt resource value: 0x7f080297
			public const int NoChangeText = 2131231383;
			
			// aapt resource value: 0x7f080298
			public const int NoPatientsText = 2131231384;
			
			// aapt resource value: 0x7f080299
			public const int notconnectedtoserver = 2131231385;
			
			// aapt resource value: 0x7f08029a
			public const int of = 2131231386;
			
			// aapt resource value: 0x7f08029b
			public const int open_in = 2131231387;
			
			// aapt resource value: 0x7f08029c
			public const int openin = 2131231388;
			
			// aapt resource value: 0x7f08029d
			public const int PatientDetailsTitle = 2131231389;
			
			// aapt resource value: 0x7f08029e
			public const int please_wait = 2131231390;
			
			// aapt resource value: 0x7f08029f
			public const int PleaseConnectToConfirm = 2131231391;
			
			// aapt resource value: 0x7f0802a0
			public const int PleaseSelectKey = 2131231392;
			
			// aapt resource value: 0x7f0802a1
			public const int PowerOff = 2131231393;
			
			// aapt resource value: 0x7f0802a2
			public const int PowerOffConfirmation = 2131231394;
			
			// aapt resource value: 0x7f0802a3
			public const int removelocal = 2131231395;
			
			// aapt resource value: 0x7f0802a4
			public const int review = 2131231396;
			
			// aapt resource value: 0x7f0802a5
			public const int search_hint = 2131231397;
			
			// aapt resource value: 0x7f0802a6
			public const int SearchingForDevices = 2131231398;
			
			// aapt resource value: 0x7f0802a7
			public const int servicenotfound = 2131231399;
			
			// aapt resource value: 0x7f0802a8
			public const int SpecifyARecorder = 2131231400;
			
			// aapt resource value: 0x7f0802a9
			public const int stills = 2131231401;
			
			// aapt resource value: 0x7f0802aa
			public const int string_email_media_file_index = 2131231402;
			
			// aapt resource value: 0x7f0802ab
			public const int string_email_send_with = 2131231403;
			
			// aapt resource value: 0x7f0802ac
			public const int string_loading_media = 2131231404;
			
			// aapt resource value: 0x7f0802ad
			public const int string_ok = 2131231405;
			
			// aapt resource value: 0x7f0802ae
			public const int support_email = 2131231406;
			
			// aapt resource value: 0x7f0802af
			public const int TheRequestedDeviceCouldntBeReached = 2131231407;
			
			// aapt resource value: 0x7f0802b0
			public const int tranfer_failed_title = 2131231408;
			
			// aapt resource value: 0x7f0802b1
			public const int transfer_successful_title = 2131231409;
			
			// aapt resource value: 0x7f0802b2
			public const int Unavailable = 2131231410;
			
			// aapt resource value: 0x7f0802b3
			public const int usernameandpasswordarerequired = 2131231411;
			
			// aapt resource value: 0x7f0802b4
			public const int video_server_request = 2131231412;
			
			// aapt resource value: 0x7f0802b5
			public const int videos = 2131231413;
			
			// aapt resource value: 0x7f0802b6
			public const int VirtualKeypad = 2131231414;
			
			// aapt resource value: 0x7f0802b7
			public const int WorklistTitle = 2131231415;
			
			// aapt resource value: 0x7f0802b8
			public const int youhaventconnected = 2131231416;
		}
	}
}
#pragma warning restore 1591
