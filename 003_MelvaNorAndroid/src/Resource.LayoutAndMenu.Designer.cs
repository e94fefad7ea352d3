#pragma warning disable 1591

namespace MelvaNor.Android {
	public partial class Resource {

		public partial class Layout {
			
			// aapt resource value: 0x7f030000
			public const int abc_action_bar_title_item = 2130903040;
			
			// aapt resource value: 0x7f030001
			public const int abc_action_bar_up_container = 2130903041;
			
			// aapt resource value: 0x7f030002
			public const int abc_action_menu_item_layout = 2130903042;
			
			// aapt resource value: 0x7f030003
			public const int abc_action_menu_layout = 2130903043;
			
			// aapt resource value: 0x7f030004
			public const int abc_action_mode_bar = 2130903044;
			
			// aapt resource value: 0x7f030005
			public const int abc_action_mode_close_item_material = 2130903045;
			
			// aapt resource value: 0x7f030006
			public const int abc_activity_chooser_view = 2130903046;
			
			// aapt resource value: 0x7f030007
			public const int abc_activity_chooser_view_list_item = 2130903047;
			
			// aapt resource value: 0x7f030008
			public const int abc_alert_dialog_button_bar_material = 2130903048;
			
			// aapt resource value: 0x7f030009
			public const int abc_alert_dialog_material = 2130903049;
			
			// aapt resource value: 0x7f03000a
			public const int abc_alert_dialog_title_material = 2130903050;
			
			// aapt resource value: 0x7f03000b
			public const int abc_cascading_menu_item_layout = 2130903051;
			
			// aapt resource value: 0x7f03000c
			public const int abc_dialog_title_material = 2130903052;
			
			// aapt resource value: 0x7f03000d
			public const int abc_expanded_menu_layout = 2130903053;
			
			// aapt resource value: 0x7f03000e
			public const int abc_list_menu_item_checkbox = 2130903054;
			
			// aapt resource value: 0x7f03000f
			public const int abc_list_menu_item_icon = 2130903055;
			
			// aapt resource value: 0x7f030010
			public const int abc_list_menu_item_layout = 2130903056;
			
			// aapt resource value: 0x7f030011
			public const int abc_list_menu_item_radio = 2130903057;
			
			// aapt resource value: 0x7f030012
			public const int abc_popup_menu_header_item_layout = 2130903058;
			
			// aapt resource value: 0x7f030013
			public const int abc_popup_menu_item_layout = 2130903059;
			
			// aapt resource value: 0x7f030014
			public const int abc_screen_content_include = 2130903060;
			
			// aapt resource value: 0x7f030015
			public const int abc_screen_simple = 2130903061;
			
			// aapt resource value: 0x7f030016
			public const int abc_screen_simple_overlay_action_mode = 2130903062;
			
			// aapt resource value: 0x7f030017
			public const int abc_screen_toolbar = 2130903063;
			
			// aapt resource value: 0x7f030018
			public const int abc_search_dropdown_item_icons_2line = 2130903064;
			
			// aapt resource value: 0x7f030019
			public const int abc_search_view = 2130903065;
			
			// aapt resource value: 0x7f03001a
			public const int abc_select_dialog_material = 2130903066;
			
			// aapt resource value: 0x7f03001b
			public const int abc_tooltip = 2130903067;
			
			// aapt resource value: 0x7f03001c
			public const int BaseMediaItemsGridViewFragment = 2130903068;
			
			// aapt resource value: 0x7f03001d
			public const int BaseMediaItemSliderActivity = 2130903069;
			
			// aapt resource value: 0x7f03001e
			public const int CaseEntryActivity = 2130903070;
			
			// aapt resource value: 0x7f03001f
			public const int CaseListItem = 2130903071;
			
			// aapt resource value: 0x7f030020
			public const int CasesListHeader = 2130903072;
			
			// aapt resource value: 0x7f030021
			public const int CasesListViewLayout = 2130903073;
			
			// aapt resource value: 0x7f030022
			public const int ConnectFragment = 2130903074;
			
			// aapt resource value: 0x7f030023
			public const int ConnectToDeviceListItem = 2130903075;
			
			// aapt resource value: 0x7f030024
			public const int CurrentCaseActivity = 2130903076;
			
			// aapt resource value: 0x7f030025
			public const int DateTimeTextView = 2130903077;
			
			// aapt resource value: 0x7f030026
			public const int design_bottom_navigation_item = 2130903078;
			
			// aapt resource value: 0x7f030027
			public const int design_bottom_sheet_dialog = 2130903079;
			
			// aapt resource value: 0x7f030028
			public const int design_layout_snackbar = 2130903080;
			
			// aapt resource value: 0x7f030029
			public const int design_layout_snackbar_include = 2130903081;
			
			// aapt resource value: 0x7f03002a
			public const int design_layout_tab_icon = 2130903082;
			
			// aapt resource value: 0x7f03002b
			public const int design_layout_tab_text = 2130903083;
			
			// aapt resource value: 0x7f03002c
			public const int design_menu_item_action_area = 2130903084;
			
			// aapt resource value: 0x7f03002d
			public const int design_navigation_item = 2130903085;
			
			// aapt resource value: 0x7f03002e
			public const int design_navigation_item_header = 2130903086;
			
			// aapt resource value: 0x7f03002f
			public const int design_navigation_item_separator = 2130903087;
			
			// aapt resource value: 0x7f030030
			public const int design_navigation_item_subheader = 2130903088;
			
			// aapt resource value: 0x7f030031
			public const int design_navigation_menu = 2130903089;
			
			// aapt resource value: 0x7f030032
			public const int design_navigation_menu_item = 2130903090;
			
			// aapt resource value: 0x7f030033
			public const int design_text_input_password_icon = 2130903091;
			
			// aapt resource value: 0x7f030034
			public const int DeviceInfoActivity = 2130903092;
			
			// aapt resource value: 0x7f030035
			public const int DeviceInfoServiceItem = 2130903093;
			
			// aapt resource value: 0x7f030036
			public const int EvoKeyboardActivity = 2130903094;
			
			// aapt resource value: 0x7f030037
			public const int FeedbackActivity = 2130903095;
			
			// aapt resource value: 0x7f030038
			public const int GridViewItem = 2130903096;
			
			// aapt resource value: 0x7f030039
			public const int HelpActivity = 2130903097;
			
			// aapt resource value: 0x7f03003a
			public const int LoadMoreButton = 2130903098;
			
			// aapt resource value: 0x7f03003b
			public const int mtrl_layout_snackbar = 2130903099;
			
			// aapt resource value: 0x7f03003c
			public const int mtrl_layout_snackbar_include = 2130903100;
			
			// aapt resource value: 0x7f03003d
			public const int notification_action = 2130903101;
			
			// aapt resource value: 0x7f03003e
			public const int notification_action_tombstone = 2130903102;
			
			// aapt resource value: 0x7f03003f
			public const int notification_media_action = 2130903103;
			
			// aapt resource value: 0x7f030040
			public const int notification_media_cancel_action = 2130903104;
			
			// aapt resource value: 0x7f030041
			public const int notification_template_big_media = 2130903105;
			
			// aapt resource value: 0x7f030042
			public const int notification_template_big_media_custom = 2130903106;
			
			// aapt resource value: 0x7f030043
			public const int notification_template_big_media_narrow = 2130903107;
			
			// aapt resource value: 0x7f030044
			public const int notification_template_big_media_narrow_custom = 2130903108;
			
			// aapt resource value: 0x7f030045
			public const int notification_template_custom_big = 2130903109;
			
			// aapt resource value: 0x7f030046
			public const int notification_template_icon_group = 2130903110;
			
			// aapt resource value: 0x7f030047
			public const int notification_template_lines_media = 2130903111;
			
			// aapt resource value: 0x7f030048
			public const int notification_template_media = 2130903112;
			
			// aapt resource value: 0x7f030049
			public const int notification_template_media_custom = 2130903113;
			
			// aapt resource value: 0x7f03004a
			public const int notification_template_part_chronometer = 2130903114;
			
			// aapt resource value: 0x7f03004b
			public const int notification_template_part_time = 2130903115;
			
			// aapt resource value: 0x7f03004c
			public const int PatientFieldSection = 2130903116;
			
			// aapt resource value: 0x7f03004d
			public const int PatientFieldSectionEdittable = 2130903117;
			
			// aapt resource value: 0x7f03004e
			public const int PatientFieldsLayout = 2130903118;
			
			// aapt resource value: 0x7f03004f
			public const int ReportBuilderActivity = 2130903119;
			
			// aapt resource value: 0x7f030050
			public const int ScanForDevicesFragment = 2130903120;
			
			// aapt resource value: 0x7f030051
			public const int select_dialog_item_material = 2130903121;
			
			// aapt resource value: 0x7f030052
			public const int select_dialog_multichoice_material = 2130903122;
			
			// aapt resource value: 0x7f030053
			public const int select_dialog_singlechoice_material = 2130903123;
			
			// aapt resource value: 0x7f030054
			public const int SettingsActivity = 2130903124;
			
			// aapt resource value: 0x7f030055
			public const int SpinnerLayout = 2130903125;
			
			// aapt resource value: 0x7f030056
			public const int SplashActivity = 2130903126;
			
			// aapt resource value: 0x7f030057
			public const int StartPageActivity = 2130903127;
			
			// aapt resource value: 0x7f030058
			public const int support_simple_spinner_dropdown_item = 2130903128;
			
			// aapt resource value: 0x7f030059
			public const int VideoMediaItem = 2130903129;
			
			// aapt resource value: 0x7f03005a
			public const int ViewPagerActivity = 2130903130;
			
			// aapt resource value: 0x7f03005b
			public const int BasePatientFieldsButtonLayout = 2130903131;
			
			// aapt resource value: 0x7f03005c
			public const int BasePatientFieldsInputLayout = 2130903132;
			
			// aapt resource value: 0x7f03005d
			public const int BasePatientFieldsLabelLayout = 2130903133;
			
			// aapt resource value: 0x7f03005e
			public const int BasePatientFieldsLayout = 2130903134;
			
			// aapt resource value: 0x7f03005f
			public const int BasePatientFieldsSpinnerLayout = 2130903135;
			
			// aapt resource value: 0x7f030060
			public const int CaseEntry = 2130903136;
			
			// aapt resource value: 0x7f030061
			public const int CaseLayout = 2130903137;
			
			// aapt resource value: 0x7f030062
			public const int CasesListRowLayout = 2130903138;
			
			// aapt resource value: 0x7f030063
			public const int Connection = 2130903139;
			
			// aapt resource value: 0x7f030064
			public const int currentcaselayout = 2130903140;
			
			// aapt resource value: 0x7f030065
			public const int device_info = 2130903141;
			
			// aapt resource value: 0x7f030066
			public const int device_info_endpoint = 2130903142;
			
			// aapt resource value: 0x7f030067
			public const int evo = 2130903143;
			
			// aapt resource value: 0x7f030068
			public const int FeedbackLayout = 2130903144;
			
			// aapt resource value: 0x7f030069
			public const int fragment_grid_media_items = 2130903145;
			
			// aapt resource value: 0x7f03006a
			public const int GenericFooter = 2130903146;
			
			// aapt resource value: 0x7f03006b
			public const int HelpLayout = 2130903147;
			
			// aapt resource value: 0x7f03006c
			public const int item_grid_media_item = 2130903148;
			
			// aapt resource value: 0x7f03006d
			public const int PhysicianSpinner = 2130903149;
			
			// aapt resource value: 0x7f03006e
			public const int ReviewActivity = 2130903150;
			
			// aapt resource value: 0x7f03006f
			public const int ScanForDevices = 2130903151;
			
			// aapt resource value: 0x7f030070
			public const int ScanForDevicesListItem = 2130903152;
			
			// aapt resource value: 0x7f030071
			public const int SettingsLayout = 2130903153;
			
			// aapt resource value: 0x7f030072
			public const int SliderLayout = 2130903154;
			
			// aapt resource value: 0x7f030073
			public const int Spinner = 2130903155;
			
			// aapt resource value: 0x7f030074
			public const int splash = 2130903156;
			
			// aapt resource value: 0x7f030075
			public const int start_page = 2130903157;
			
			// aapt resource value: 0x7f030076
			public const int Tabs = 2130903158;
			
			// aapt resource value: 0x7f030077
			public const int VideoItem = 2130903159;
			
			// aapt resource value: 0x7f030078
			public const int Worklist = 2130903160;
			
			static Layout() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Layout() {
			}
		}
		
		public partial class Menu {
			
			// aapt resource value: 0x7f0f0000
			public const int CaseEntryMenu = 2131689472;
			
			// aapt resource value: 0x7f0f0001
			public const int CaseMediaItemsFragmentContextualMenu = 2131689473;
			
			// aapt resource value: 0x7f0f0002
			public const int CaseMediaItemsFragmentMenu = 2131689474;
			
			// aapt resource value: 0x7f0f0003
			public const int CasesContextualMenu = 2131689475;
			
			// aapt resource value: 0x7f0f0004
			public const int ImageEditingActivityContextualMenu = 2131689476;
			
			// aapt resource value: 0x7f0f0005
			public const int ImageEditingActivityMenu = 2131689477;
			
			// aapt resource value: 0x7f0f0006
			public const int MediaItemActivityMenu = 2131689478;
			
			// aapt resource value: 0x7f0f0007
			public const int ReportActivityMenu = 2131689479;
			
			// aapt resource value: 0x7f0f0008
			public const int ReportBuilderActivityMenu = 2131689480;
			
			// aapt resource value: 0x7f0f0009
			public const int ReviewActivityMenu = 2131689481;
			
			// aapt resource value: 0x7f0f000a
			public const int ScanForDevicesMenu = 2131689482;
			
			// aapt resource value: 0x7f0f000b
			public const int WorklistActivityMenu = 2131689483;
			
			// aapt resource value: 0x7f0f000c
			public const int case_entry = 2131689484;
			
			// aapt resource value: 0x7f0f000d
			public const int case_menu = 2131689485;
			
			// aapt resource value: 0x7f0f000e
			public const int home = 2131689486;
			
			// aapt resource value: 0x7f0f000f
			public const int itemsselectgridmenu = 2131689487;
			
			// aapt resource value: 0x7f0f0010
			public const int itemsselectmenu = 2131689488;
			
			// aapt resource value: 0x7f0f0011
			public const int review_contextual = 2131689489;
			
			// aapt resource value: 0x7f0f0012
			public const int worklist = 2131689490;
			
			// aapt resource value: 0x7f0f0013
			public const int worklist_selection = 2131689491;
			
			static Menu() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Menu() {
			}
		}
	}
}
#pragma warning restore 1591
