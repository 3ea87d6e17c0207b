#pragma warning disable 1591

namespace Melvovan.AndroidClient
{
	public partial class Resource
	{
		public partial class Id
		{
			static Id()
			{
				Android.Runtime.ResourceIdManager.UpdateIdValues();
			}

			private Id()
			{
			}
		}

		public partial class Integer
		{
			static Integer()
			{
				Android.Runtime.ResourceIdManager.UpdateIdValues();
			}

			private Integer()
			{
			}
			
			public const int abc_config_activityDefaultDur = 2131296256;
			
			public const int abc_config_activityShortDur = 2131296257;
			
			public const int app_bar_elevation_anim_duration = 2131296258;
			
			public const int bottom_sheet_slide_duration = 2131296259;
			
			public const int cancel_button_image_alpha = 2131296260;
			
			public const int config_tooltipAnimTime = 2131296261;
			
			public const int design_snackbar_text_max_lines = 2131296262;
			
			public const int design_tab_indicator_anim_duration_ms = 2131296263;
			
			public const int google_play_services_version = 2131296264;
			
			public const int hide_password_duration = 2131296265;
			
			public const int mtrl_btn_anim_delay_ms = 2131296266;
			
			public const int mtrl_btn_anim_duration_ms = 2131296267;
			
			public const int mtrl_chip_anim_duration = 2131296268;
			
			public const int mtrl_tab_indicator_anim_duration_ms = 2131296269;
			
			public const int show_password_duration = 2131296270;
			
			public const int status_bar_notification_info_maxnum = 2131296271;
		}

		public partial class Interpolator
		{
			static Interpolator()
			{
				Android.Runtime.ResourceIdManager.UpdateIdValues();
			}

			private Interpolator()
			{
			}
			
			public const int mtrl_fast_out_linear_in = 2131361792;
			
			public const int mtrl_fast_out_slow_in = 2131361793;
			
			public const int mtrl_linear = 2131361794;
			
			public const int mtrl_linear_out_slow_in = 2131361795;
		}

		public partial class Layout
		{
			static Layout()
			{
				Android.Runtime.ResourceIdManager.UpdateIdValues();
			}

			private Layout()
			{
			}
			
			public const int abc_action_bar_title_item = 2131427328;
			
			public const int abc_action_bar_up_container = 2131427329;
			
			public const int abc_action_menu_item_layout = 2131427330;
			
			public const int abc_action_menu_layout = 2131427331;
			
			public const int abc_action_mode_bar = 2131427332;
			
			public const int abc_action_mode_close_item_material = 2131427333;
			
			public const int abc_activity_chooser_view = 2131427334;
			
			public const int abc_activity_chooser_view_list_item = 2131427335;
			
			public const int abc_alert_dialog_button_bar_material = 2131427336;
			
			public const int abc_alert_dialog_material = 2131427337;
			
			public const int abc_alert_dialog_title_material = 2131427338;
			
			public const int abc_cascading_menu_item_layout = 2131427339;
			
			public const int abc_dialog_title_material = 2131427340;
			
			public const int abc_expanded_menu_layout = 2131427341;
			
			public const int abc_list_menu_item_checkbox = 2131427342;
			
			public const int abc_list_menu_item_icon = 2131427343;
			
			public const int abc_list_menu_item_layout = 2131427344;
			
			public const int abc_list_menu_item_radio = 2131427345;
			
			public const int abc_popup_menu_header_item_layout = 2131427346;
			
			public const int abc_popup_menu_item_layout = 2131427347;
			
			public const int abc_screen_content_include = 2131427348;
			
			public const int abc_screen_simple = 2131427349;
			
			public const int abc_screen_simple_overlay_action_mode = 2131427350;
			
			public const int abc_screen_toolbar = 2131427351;
			
			public const int abc_search_dropdown_item_icons_2line = 2131427352;
			
			public const int abc_search_view = 2131427353;
			
			public const int abc_select_dialog_material = 2131427354;
			
			public const int abc_tooltip = 2131427355;
			
			public const int about = 2131427356;
			
			public const int approvers_list = 2131427358;
			
			public const int approver_employee_item = 2131427357;
			
			public const int attachment_row = 2131427359;
			
			public const int attachment_row_notification = 2131427360;
			
			public const int bar_chart_marker = 2131427361;
			
			public const int calendar = 2131427362;
			
			public const int calendar_day = 2131427363;
			
			public const int calendar_month = 2131427364;
			
			public const int calendar_plot_area = 2131427365;
			
			public const int chart_legend = 2131427366;
			
			public const int count_badge = 2131427367;
			
			public const int design_bottom_navigation_item = 2131427368;
			
			public const int design_bottom_sheet_dialog = 2131427369;
			
			public const int design_layout_snackbar = 2131427370;
			
			public const int design_layout_snackbar_include = 2131427371;
			
			public const int design_layout_tab_icon = 2131427372;
			
			public const int design_layout_tab_text = 2131427373;
			
			public const int design_menu_item_action_area = 2131427374;
			
			public const int design_navigation_item = 2131427375;
			
			public const int design_navigation_item_header = 2131427376;
			
			public const int design_navigation_item_separator = 2131427377;
			
			public const int design_navigation_item_subheader = 2131427378;
			
			public const int design_navigation_menu = 2131427379;
			
			public const int design_navigation_menu_item = 2131427380;
			
			public const int design_text_input_password_icon = 2131427381;
			
			public const int dialog_generic_message = 2131427382;
			
			public const int dialog_title = 2131427383;
			
			public const int employees_list = 2131427439;
			
			public const int employees_list_row = 2131427440;
			
			public const int employee_absence_history = 2131427384;
			
			public const int employee_absence_history_card = 2131427385;
			
			public const int employee_absence_history_row = 2131427386;
			
			public const int employee_accrual_balances_card = 2131427387;
			
			public const int employee_appraisal_history = 2131427388;
			
			public const int employee_appraisal_history_card = 2131427389;
			
			public const int employee_appraisal_history_row = 2131427390;
			
			public const int employee_basic_salary_history = 2131427391;
			
			public const int employee_basic_salary_history_card = 2131427392;
			
			public const int employee_basic_salary_history_row = 2131427393;
			
			public const int employee_concurrent_output = 2131427394;
			
			public const int employee_concurrent_output_row = 2131427395;
			
			public const int employee_dashboard = 2131427396;
			
			public const int employee_learning = 2131427397;
			
			public const int employee_learning_announcements = 2131427399;
			
			public const int employee_learning_announcement_row = 2131427398;
			
			public const int employee_learning_calendar = 2131427400;
			
			public const int employee_learning_catalog = 2131427401;
			
			public const int employee_learning_courses = 2131427404;
			
			public const int employee_learning_course_play = 2131427402;
			
			public const int employee_learning_course_row = 2131427403;
			
			public const int employee_learning_dashboard = 2131427405;
			
			public const int employee_learning_history_courses_card = 2131427406;
			
			public const int employee_learning_iLearning_courses_card = 2131427407;
			
			public const int employee_learning_scheduled_courses_card = 2131427408;
			
			public const int employee_multi_notification_action = 2131427409;
			
			public const int employee_notification_action_comments = 2131427410;
			
			public const int employee_notification_details = 2131427411;
			
			public const int employee_notification_history = 2131427412;
			
			public const int employee_objective_status = 2131427413;
			
			public const int employee_pay_slips = 2131427418;
			
			public const int employee_pay_slip_card = 2131427414;
			
			public const int employee_pay_slip_details = 2131427415;
			
			public const int employee_pay_slip_details_row = 2131427416;
			
			public const int employee_pay_slip_row = 2131427417;
			
			public const int employee_pending_requests = 2131427420;
			
			public const int employee_pending_request_row = 2131427419;
			
			public const int employee_performance = 2131427421;
			
			public const int employee_personal_info = 2131427422;
			
			public const int employee_subordinates = 2131427426;
			
			public const int employee_subordinate_card = 2131427423;
			
			public const int employee_subordinate_dashboards = 2131427424;
			
			public const int employee_subordinate_row = 2131427425;
			
			public const int employee_training_history = 2131427427;
			
			public const int employee_training_history_card = 2131427428;
			
			public const int employee_training_history_row = 2131427429;
			
			public const int employee_transactions = 2131427433;
			
			public const int employee_transaction_actions = 2131427430;
			
			public const int employee_transaction_details = 2131427431;
			
			public const int employee_transaction_row = 2131427432;
			
			public const int employee_work_items = 2131427437;
			
			public const int employee_work_items_mass_actions_summary = 2131427438;
			
			public const int employee_work_item_action_button = 2131427434;
			
			public const int employee_work_item_row = 2131427435;
			
			public const int employee_work_item_single_action = 2131427436;
			
			public const int field_row = 2131427441;
			
			public const int home = 2131427442;
			
			public const int Instruction_message_dialog = 2131427443;
			
			public const int line_chart_marker = 2131427444;
			
			public const int list_of_values = 2131427445;
			
			public const int list_of_values_row = 2131427446;
			
			public const int login = 2131427447;
			
			public const int mtrl_layout_snackbar = 2131427448;
			
			public const int mtrl_layout_snackbar_include = 2131427449;
			
			public const int my_objective_status_row = 2131427450;
			
			public const int my_performance = 2131427451;
			
			public const int my_team_objective_status_row = 2131427452;
			
			public const int my_team_performance = 2131427453;
			
			public const int navigation_view_header = 2131427454;
			
			public const int notification_action = 2131427456;
			
			public const int notification_action_tombstone = 2131427457;
			
			public const int notification_media_action = 2131427458;
			
			public const int notification_media_cancel_action = 2131427459;
			
			public const int notification_template_big_media = 2131427460;
			
			public const int notification_template_big_media_custom = 2131427461;
			
			public const int notification_template_big_media_narrow = 2131427462;
			
			public const int notification_template_big_media_narrow_custom = 2131427463;
			
			public const int notification_template_custom_big = 2131427464;
			
			public const int notification_template_icon_group = 2131427465;
			
			public const int notification_template_lines_media = 2131427466;
			
			public const int notification_template_media = 2131427467;
			
			public const int notification_template_media_custom = 2131427468;
			
			public const int notification_template_part_chronometer = 2131427469;
			
			public const int notification_template_part_time = 2131427470;
			
			public const int no_data_layout = 2131427455;
			
			public const int objective_employee_list_row = 2131427471;
			
			public const int objective_measurement_style = 2131427472;
			
			public const int popup_list_item = 2131427473;
			
			public const int profile = 2131427474;
			
			public const int progress_bar_layout = 2131427475;
			
			public const int second_level_auth_code_request = 2131427476;
			
			public const int second_level_auth_verify_code_entry = 2131427477;
			
			public const int select_dialog_item_material = 2131427478;
			
			public const int select_dialog_multichoice_material = 2131427479;
			
			public const int select_dialog_singlechoice_material = 2131427480;
			
			public const int self_service = 2131427481;
			
			public const int self_services_list = 2131427483;
			
			public const int self_services_list_row = 2131427484;
			
			public const int self_service_field = 2131427482;
			
			public const int settings = 2131427485;
			
			public const int short_profile = 2131427486;
			
			public const int spinner_item = 2131427487;
			
			public const int support_simple_spinner_dropdown_item = 2131427488;
			
			public const int table_cell = 2131427490;
			
			public const int table_header_cell = 2131427491;
			
			public const int tab_strip = 2131427489;
			
			public const int text_input_layout = 2131427492;
			
			public const int time_picker = 2131427493;
			
			public const int upload_file_dialog = 2131427494;
		}

		public partial class Menu
		{
			static Menu()
			{
				Android.Runtime.ResourceIdManager.UpdateIdValues();
			}

			private Menu()
			{
			}
			
			public const int home_menu = 2131492864;
			
			public const int navigation_view_menu = 2131492865;
			
			public const int transactions_menu = 2131492866;
		}

		public partial class Mipmap
		{
			static Mipmap()
			{
				Android.Runtime.ResourceIdManager.UpdateIdValues();
			}

			private Mipmap()
			{
			}
			
			public const int ic_launcher = 2131558400;
		}

		public partial class String
		{
			static String()
			{
				Android.Runtime.ResourceIdManager.UpdateIdValues();
			}

			private String()
			{
			}
			
			public const int abc_action_bar_home_description = 2131624250;
			
			public const int abc_action_bar_up_description = 2131624251;
			
			public const int abc_action_menu_overflow_description = 2131624252;
			
			public const int abc_action_mode_done = 2131624253;
			
			public const int abc_activitychooserview_choose_application = 2131624255;
			
			public const int abc_activity_chooser_view_see_all = 2131624254;
			
			public const int abc_capital_off = 2131624256;
			
			public const int abc_capital_on = 2131624257;
			
			public const int abc_font_family_body_1_material = 2131624258;
			
			public const int abc_font_family_body_2_material = 2131624259;
			
			public const int abc_font_family_button_material = 2131624260;
			
			public const int abc_font_family_caption_material = 2131624261;
			
			public const int abc_font_family_display_1_material = 2131624262;
			
			public const int abc_font_family_display_2_material = 2131624263;
			
			public const int abc_font_family_display_3_material = 2131624264;
			
			public const int abc_font_family_display_4_material = 2131624265;
			
			public const int abc_font_family_headline_material = 2131624266;
			
			public const int abc_font_family_menu_material = 2131624267;
			
			public const int abc_font_family_subhead_material = 2131624268;
			
			public const int abc_font_family_title_material = 2131624269;
			
			public const int abc_menu_alt_shortcut_label = 2131624270;
			
			public const int abc_menu_ctrl_shortcut_label = 2131624271;
			
			public const int abc_menu_delete_shortcut_label = 2131624272;
			
			public const int abc_menu_enter_shortcut_label = 2131624273;
			
			public const int abc_menu_function_shortcut_label = 2131624274;
			
			public const int abc_menu_meta_shortcut_label = 2131624275;
			
			public const int abc_menu_shift_shortcut_label = 2131624276;
			
			public const int abc_menu_space_shortcut_label = 2131624277;
			
			public const int abc_menu_sym_shortcut_label = 2131624278;
			
			public const int abc_prepend_shortcut_label = 2131624279;
			
			public const int abc_searchview_description_clear = 2131624281;
			
			public const int abc_searchview_description_query = 2131624282;
			
			public const int abc_searchview_description_search = 2131624283;
			
			public const int abc_searchview_description_submit = 2131624284;
			
			public const int abc_searchview_description_voice = 2131624285;
			
			public const int abc_search_hint = 2131624280;
			
			public const int abc_shareactionprovider_share_with = 2131624286;
			
			public const int abc_shareactionprovider_share_with_application = 2131624287;
			
			public const int abc_toolbar_collapse_description = 2131624288;
			
			public const int About = 2131623939;
			
			public const int AccountLockedSecondLevelAuth = 2131623940;
			
			public const int Action = 2131623941;
			
			public const int ActualPercent = 2131623942;
			
			public const int ActualValue = 2131623943;
			
			public const int ACTUAL_JOB_NAME = 2131623936;
			
			public const int ACTUAL_ORG_NAME = 2131623937;
			
			public const int Add = 2131623944;
			
			public const int AllPaySlips = 2131623945;
			
			public const int And = 2131623946;
			
			public const int AppApiVersionMismatch = 2131623947;
			
			public const int appbar_scrolling_view_behavior = 2131624290;
			
			public const int Appraisals = 2131623949;
			
			public const int AppVersion = 2131623948;
			
			public const int app_name = 2131624289;
			
			public const int AREA_NAME = 2131623938;
			
			public const int AttachmentDescription = 2131623950;
			
			public const int AttachmentMaxSizeError = 2131623951;
			
			public const int Attachments = 2131623954;
			
			public const int AttachmentSingleUploadError = 2131623952;
			
			public const int AttachmentsMaxError = 2131623955;
			
			public const int AttachmentsMinError = 2131623956;
			
			public const int AttachmentsUploadError = 2131623957;
			
			public const int AttachmentTitle = 2131623953;
			
			public const int BANK_BRANCH_NAME = 2131623958;
			
			public const int BANK_NAME = 2131623959;
			
			public const int BasicInfo = 2131623963;
			
			public const int BasicSalary = 2131623964;
			
			public const int BEGIN_DATE = 2131623960;
			
			public const int BIRTH_DATE = 2131623961;
			
			public const int MelvovanCopyright = 2131623965;
			
			public const int BLOOD_TYPE = 2131623962;
			
			public const int bottom_sheet_behavior = 2131624291;
			
			public const int BrowseFile = 2131623966;
			
			public const int Cancel = 2131623970;
			
			public const int CannotSubmitSelfServiceRequest = 2131623971;
			
			public const int ChangeEmployeePicture = 2131623972;
			
			public const int character_counter_content_description = 2131624292;
			
			public const int character_counter_pattern = 2131624293;
			
			public const int CITY_NAME = 2131623967;
			
			public const int Close = 2131623973;
			
			public const int Comments = 2131623974;
			
			public const int CommonComment = 2131623975;
			
			public const int common_google_play_services_enable_button = 2131624294;
			
			public const int common_google_play_services_enable_text = 2131624295;
			
			public const int common_google_play_services_enable_title = 2131624296;
			
			public const int common_google_play_services_install_button = 2131624297;
			
			public const int common_google_play_services_install_text = 2131624298;
			
			public const int common_google_play_services_install_title = 2131624299;
			
			public const int common_google_play_services_notification_ticker = 2131624300;
			
			public const int common_google_play_services_unknown_issue = 2131624301;
			
			public const int common_google_play_services_unsupported_text = 2131624302;
			
			public const int common_google_play_services_update_button = 2131624303;
			
			public const int common_google_play_services_update_text = 2131624304;
			
			public const int common_google_play_services_update_title = 2131624305;
			
			public const int common_google_play_services_updating_text = 2131624306;
			
			public const int common_google_play_services_wear_update_text = 2131624307;
			
			public const int common_open_on_phone = 2131624308;
			
			public const int common_signin_button_text = 2131624309;
			
			public const int common_signin_button_text_long = 2131624310;
			
			public const int ConcurrentOutput = 2131623976;
			
			public const int ContactInfo = 2131623977;
			
			public const int COUNTRY_NAME = 2131623968;
			
			public const int CourseDueDate = 2131623978;
			
			public const int CourseEndDate = 2131623979;
			
			public const int CourseStartDate = 2131623980;
			
			public const int CreateRequest = 2131623981;
			
			public const int CURRENT_HIRE_DATE = 2131623969;
			
			public const int Dashboard = 2131623983;
			
			public const int DayNameFriday = 2131623984;
			
			public const int DayNameMonday = 2131623985;
			
			public const int DayNameSaturday = 2131623986;
			
			public const int DayNameSunday = 2131623987;
			
			public const int DayNameThursday = 2131623988;
			
			public const int DayNameTuesday = 2131623989;
			
			public const int DayNameWednesday = 2131623990;
			
			public const int Days = 2131623991;
			
			public const int default_web_client_id = 2131624311;
			
			public const int Delete = 2131623992;
			
			public const int DeleteRequest = 2131623993;
			
			public const int Details = 2131623994;
			
			public const int DevicePushNotificationsNotSupported = 2131623995;
			
			public const int Download = 2131623996;
			
			public const int Downloading = 2131623997;
			
			public const int DownloadingAttachment = 2131623998;
			
			public const int DUE_DATE = 2131623982;
			
			public const int Edit = 2131624002;
			
			public const int EMAIL = 2131623999;
			
			public const int EmployeeInfoNotFound = 2131624003;
			
			public const int EMPLOYEE_FULL_NAME = 2131624000;
			
			public const int EMPLOYEE_ID = 2131624001;
			
			public const int EmploymentInfo = 2131624004;
			
			public const int EmptyToken = 2131624005;
			
			public const int Error = 2131624006;
			
			public const int ErrorApplyingTheme = 2131624007;
			
			public const int ErrorGettingRootView = 2131624008;
			
			public const int ErrorInitializingApplicationSettings = 2131624009;
			
			public const int ErrorSendingVerificationCode = 2131624010;
			
			public const int ErrorUploadingAttachments = 2131624011;
			
			public const int ErrorVerifyingVerificationCode = 2131624012;
			
			public const int ErrorWhileGettingUserInfo = 2131624013;
			
			public const int Escalate = 2131624014;
			
			public const int EscalationRequestSubmittedSuccessfuly = 2131624015;
			
			public const int Execute = 2131624016;
			
			public const int ExitSure = 2131624017;
			
			public const int ExpiredVerificationCode = 2131624018;
			
			public const int fab_transformation_scrim_behavior = 2131624312;
			
			public const int fab_transformation_sheet_behavior = 2131624313;
			
			public const int FailedProcessPicture = 2131624024;
			
			public const int FatalErrorSubmitSelfServiceRequest = 2131624025;
			
			public const int fcm_fallback_notification_channel_label = 2131624314;
			
			public const int File = 2131624026;
			
			public const int FingerprintAuthentication = 2131624027;
			
			public const int FingerprintAuthenticationInstructions = 2131624028;
			
			public const int FingerprintAuthenticationNotAvailable = 2131624029;
			
			public const int FingerprintAuthenticationResultError = 2131624030;
			
			public const int FingerprintAuthenticationResultHelp = 2131624031;
			
			public const int FingerprintAuthenticationResultOk = 2131624032;
			
			public const int firebase_database_url = 2131624315;
			
			public const int FIRST_HIRE_DATE = 2131624019;
			
			public const int FixSelfServiceErrors = 2131624033;
			
			public const int FROM_USER = 2131624020;
			
			public const int FULL_ADDRESS = 2131624021;
			
			public const int FYA = 2131624022;
			
			public const int FYI = 2131624023;
			
			public const int gcm_defaultSenderId = 2131624316;
			
			public const int GeneralNotifications = 2131624034;
			
			public const int GeneralSettings = 2131624035;
			
			public const int GenericErrorMessage = 2131624036;
			
			public const int GetInstructions = 2131624037;
			
			public const int google_api_key = 2131624317;
			
			public const int google_app_id = 2131624318;
			
			public const int google_crash_reporting_api_key = 2131624319;
			
			public const int google_storage_bucket = 2131624320;
			
			public const int Hello = 2131624038;
			
			public const int hide_bottom_view_on_scroll_behavior = 2131624321;
			
			public const int HijriCalendar = 2131624039;
			
			public const int Home = 2131624040;
			
			public const int Hours = 2131624041;
			
			public const int IBAN = 2131624042;
			
			public const int ID_NUMBER = 2131624043;
			
			public const int In = 2131624045;
			
			public const int Information = 2131624046;
			
			public const int Instructions = 2131624047;
			
			public const int InterfaceLanguage = 2131624048;
			
			public const int InternalServerError = 2131624049;
			
			public const int InvalidDate = 2131624050;
			
			public const int InvalidEntry = 2131624051;
			
			public const int InvalidLoginRequest = 2131624052;
			
			public const int InvalidNumber = 2131624053;
			
			public const int InvalidSecondLevelAuthMethod = 2131624054;
			
			public const int InvalidTime = 2131624055;
			
			public const int InvalidToken = 2131624056;
			
			public const int InvalidUrl = 2131624057;
			
			public const int InvalidVerificationCode = 2131624058;
			
			public const int InvalidVerificationCodeToken = 2131624059;
			
			public const int IQAMA_NO = 2131624044;
			
			public const int ItemsCount = 2131624060;
			
			public const int JOB_NAME = 2131624061;
			
			public const int JOB_NO = 2131624062;
			
			public const int JOB_ORG_NAME = 2131624063;
			
			public const int LanguageAR = 2131624064;
			
			public const int LanguageEN = 2131624065;
			
			public const int LastApprover = 2131624066;
			
			public const int Later = 2131624067;
			
			public const int LearningAnnouncements = 2131624068;
			
			public const int LearningCalendar = 2131624069;
			
			public const int LearningCatalog = 2131624070;
			
			public const int LearningDashboard = 2131624071;
			
			public const int LearningHistoryCourses = 2131624072;
			
			public const int LearningHome = 2131624073;
			
			public const int LearningiLearningCourses = 2131624075;
			
			public const int LearningScheduledCourses = 2131624074;
			
			public const int LessDetails = 2131624076;
			
			public const int library_name = 2131624322;
			
			public const int LicensedTo = 2131624077;
			
			public const int Loading = 2131624079;
			
			public const int LoadingData = 2131624080;
			
			public const int LoadMore = 2131624078;
			
			public const int LoggingOut = 2131624081;
			
			public const int LoginWelcome = 2131624082;
			
			public const int Logout = 2131624083;
			
			public const int LogoutWarning = 2131624084;
			
			public const int MainFont = 2131624087;
			
			public const int MainFontBold = 2131624088;
			
			public const int MassNotificationActionsNoResponder = 2131624089;
			
			public const int MassNotificationActionsNoSelectedAction = 2131624090;
			
			public const int MassNotificationActionsNoSelectedItems = 2131624091;
			
			public const int MassNotificationActionsSummary = 2131624092;
			
			public const int MassNotificationActionsSummaryFailed = 2131624093;
			
			public const int MassNotificationActionsSummarySucess = 2131624094;
			
			public const int MeasurementComments = 2131624095;
			
			public const int MeasurementName = 2131624096;
			
			public const int MeasurementPattern = 2131624097;
			
			public const int MeasurementStyle = 2131624098;
			
			public const int MeasurementType = 2131624099;
			
			public const int MeasurementUnit = 2131624100;
			
			public const int Minutes = 2131624101;
			
			public const int MissingVerificationCodeData = 2131624102;
			
			public const int MOBILE = 2131624085;
			
			public const int MonthlySalary = 2131624103;
			
			public const int MoreDetails = 2131624104;
			
			public const int MOREINFO = 2131624086;
			
			public const int mtrl_chip_close_icon_content_description = 2131624323;
			
			public const int MyAppraisalsHistory = 2131624105;
			
			public const int MyDashboard = 2131624106;
			
			public const int MyObjectivesList = 2131624107;
			
			public const int MyObjectivesStatus = 2131624108;
			
			public const int MyPerformance = 2131624109;
			
			public const int MyProfile = 2131624110;
			
			public const int MySubordinates = 2131624111;
			
			public const int MyTeamAppraisalsHistory = 2131624112;
			
			public const int MyTeamAppraisalsStatus = 2131624113;
			
			public const int MyTeamObjectives = 2131624114;
			
			public const int MyTeamObjectivesList = 2131624115;
			
			public const int MyTeamObjectivesStatus = 2131624116;
			
			public const int MyTeamPerformance = 2131624117;
			
			public const int MyWorkItems = 2131624118;
			
			public const int NATIONALITY_NAME = 2131624119;
			
			public const int NATIONAL_NO = 2131624120;
			
			public const int NewResponderTitle = 2131624122;
			
			public const int NextApprover = 2131624123;
			
			public const int No = 2131624124;
			
			public const int NoAppraisalStatus = 2131624125;
			
			public const int NoChangesToSelfServiceForm = 2131624126;
			
			public const int NoData = 2131624127;
			
			public const int NoObjectives = 2131624128;
			
			public const int NoPreviousAppraisals = 2131624129;
			
			public const int NoResponderSelected = 2131624130;
			
			public const int NoSelection = 2131624131;
			
			public const int NotApplicableForMassActions = 2131624133;
			
			public const int NotificationDetails = 2131624134;
			
			public const int NotificationGroupSummaryTitle = 2131624135;
			
			public const int NOTIFICATION_ID = 2131624121;
			
			public const int NoVerifyMethods = 2131624132;
			
			public const int Objectives = 2131624139;
			
			public const int ObjectiveTracking = 2131624137;
			
			public const int ObjectiveTrackingHistory = 2131624138;
			
			public const int OFFICE_NO = 2131624136;
			
			public const int Ok = 2131624140;
			
			public const int OnBehalfOf = 2131624141;
			
			public const int OperationTimeout = 2131624142;
			
			public const int OptionalCommonComment = 2131624143;
			
			public const int OtherNotifications = 2131624144;
			
			public const int password_toggle_content_description = 2131624324;
			
			public const int path_password_eye = 2131624325;
			
			public const int path_password_eye_mask_strike_through = 2131624326;
			
			public const int path_password_eye_mask_visible = 2131624327;
			
			public const int path_password_strike_through = 2131624328;
			
			public const int PendingRequests = 2131624148;
			
			public const int PendingScince = 2131624149;
			
			public const int PerformanceManagement = 2131624150;
			
			public const int PersonalInfo = 2131624151;
			
			public const int PERSON_ID = 2131624145;
			
			public const int PHONE = 2131624146;
			
			public const int PLACE_OF_BIRTH = 2131624147;
			
			public const int PublicAnnouncements = 2131624152;
			
			public const int QLF_NAME = 2131624153;
			
			public const int QrError = 2131624154;
			
			public const int RANK_NAME = 2131624155;
			
			public const int Refresh = 2131624158;
			
			public const int RELIGION_DESC = 2131624156;
			
			public const int RequestDetails = 2131624159;
			
			public const int RequestHistory = 2131624160;
			
			public const int RequestSentTo = 2131624161;
			
			public const int RequiredAttachments = 2131624162;
			
			public const int RequiredField = 2131624163;
			
			public const int ResendVerifyCode = 2131624164;
			
			public const int RFC = 2131624157;
			
			public const int ScanQrCodeBelowMessage = 2131624167;
			
			public const int ScanQrCodeUpMessage = 2131624168;
			
			public const int SearchListOfValuesText = 2131624169;
			
			public const int SearchServiceText = 2131624170;
			
			public const int search_menu_title = 2131624329;
			
			public const int SecuritySettings = 2131624171;
			
			public const int SelectAction = 2131624172;
			
			public const int SelectedAction = 2131624174;
			
			public const int SelectedItemsCount = 2131624175;
			
			public const int SelectVerifyMethod = 2131624173;
			
			public const int SelfServiceRequestSubmitted = 2131624176;
			
			public const int SelfServiceRequestSubmittedWithApprovers = 2131624177;
			
			public const int SelfServiceRequestValidationSuccess = 2131624178;
			
			public const int SendingVerifyCode = 2131624179;
			
			public const int ServiceChecking = 2131624181;
			
			public const int ServiceCheckSuccess = 2131624180;
			
			public const int Services = 2131624183;
			
			public const int ServiceUrl = 2131624182;
			
			public const int Settings = 2131624184;
			
			public const int SEX = 2131624165;
			
			public const int ShortcutLabelNewRequest = 2131624185;
			
			public const int ShortcutLongLabelNewRequest = 2131624186;
			
			public const int ShowAllRecords = 2131624187;
			
			public const int SignIn = 2131624188;
			
			public const int SilentNotifications = 2131624189;
			
			public const int SingleNotificationActionsNoResponder = 2131624190;
			
			public const int SingleNotificationActionsNoSelectedAction = 2131624191;
			
			public const int StartDate = 2131624192;
			
			public const int StartingSecondLevelAutnethication = 2131624193;
			
			public const int status_bar_notification_info_overflow = 2131624330;
			
			public const int SUBJECT = 2131624166;
			
			public const int SubmitSuccess = 2131624194;
			
			public const int SubmittingEscalationRequest = 2131624195;
			
			public const int SubmittingSelfServiceRequest = 2131624196;
			
			public const int SubmittingWorkListAction = 2131624197;
			
			public const int Subordinates = 2131624198;
			
			public const int SureCloseSelfServiceForm = 2131624199;
			
			public const int SureDeleteAttachment = 2131624200;
			
			public const int SureDeleteAttachmentTitle = 2131624201;
			
			public const int SureDownloadItem = 2131624202;
			
			public const int SureDownloadItemTitle = 2131624203;
			
			public const int SurePerformMassActions = 2131624204;
			
			public const int SurePerformMassActionsTitle = 2131624205;
			
			public const int SureSubmitEscalation = 2131624206;
			
			public const int TapHereToSelectAction = 2131624208;
			
			public const int TargetDate = 2131624209;
			
			public const int TargetPercent = 2131624210;
			
			public const int TargetValue = 2131624211;
			
			public const int ThisMonth = 2131624212;
			
			public const int ThisWeek = 2131624213;
			
			public const int TotalDeduction = 2131624214;
			
			public const int TotalEarning = 2131624215;
			
			public const int TO_USER = 2131624207;
			
			public const int TransactionDetails = 2131624216;
			
			public const int Transactions = 2131624217;
			
			public const int TransactionsCount = 2131624218;
			
			public const int UnavailableService = 2131624220;
			
			public const int UnSupportedSecondLevelAuthMethod = 2131624219;
			
			public const int UpdateRequest = 2131624221;
			
			public const int UploadingAttachment = 2131624222;
			
			public const int UseFingerprint = 2131624223;
			
			public const int ValidatingVerifyCode = 2131624224;
			
			public const int VerificationCode = 2131624225;
			
			public const int VerifyCodeEntryTitle = 2131624226;
			
			public const int VerifyMethodEmail = 2131624227;
			
			public const int VerifyMethodSMS = 2131624228;
			
			public const int WaitingForVerificationCodeEntry = 2131624229;
			
			public const int WebViewErrorAuthentication = 2131624230;
			
			public const int WebViewErrorBadUrl = 2131624231;
			
			public const int WebViewErrorConnect = 2131624232;
			
			public const int WebViewErrorFailedSslHandshake = 2131624233;
			
			public const int WebViewErrorFile = 2131624234;
			
			public const int WebViewErrorFileNotFound = 2131624235;
			
			public const int WebViewErrorHostLookup = 2131624236;
			
			public const int WebViewErrorIo = 2131624237;
			
			public const int WebViewErrorProxyAuthentication = 2131624238;
			
			public const int WebViewErrorRedirectLoop = 2131624239;
			
			public const int WebViewErrorTimeout = 2131624240;
			
			public const int WebViewErrorTooManyRequests = 2131624241;
			
			public const int WebViewErrorUnknown = 2131624242;
			
			public const int WebViewErrorUnsafeResource = 2131624243;
			
			public const int WebViewErrorUnsupportedAuthScheme = 2131624244;
			
			public const int WebViewErrorUnsupportedScheme = 2131624245;
			
			public const int Welcome = 2131624246;
			
			public const int WorkItemNotifications = 2131624247;
			
			public const int WorkListActionSubmitted = 2131624248;
			
			public const int Yes = 2131624249;
		}
	}
}
#pragma warning restore 1591
