// Resource ids that the code uses and no designer file defines.
// Generated from the uses of Resource.<Class>.<name> in the sources; each value is unique in its class.
#pragma warning disable 1591

namespace Melvovan.AndroidClient
{
	public partial class Resource
	{
		public partial class Attribute
		{
			/// <summary>
			/// The only attribute id: 2130903539 is 0x7F0301F3 in hex, that is package byte 0x7F,
			/// type byte 0x03 and entry index 499 (0x1F3). No other constant here has type byte
			/// 0x03, so it cannot share a value with any of them. Inside Resource the simple name
			/// Attribute means this nested class, not System.Attribute, so code written within
			/// Resource must spell out System.Attribute to reach the latter.
			/// </summary>
			public const int fontPath = 2130903539;
		}

		public partial class Color
		{
			/// <summary>
			/// Color ids start at 2131034112, which is 0x7F050000: package byte 0x7F, type byte
			/// 0x05 and entry index 0. Each later color adds exactly one, so a color's entry index
			/// equals its position in the class counted from zero. For example, ContentText is
			/// third, so its value is 2131034114 and its index is 2.
			/// </summary>
			public const int AppColor_01 = 2131034112;

			/// <summary>
			/// ColorAccent and colorAccent (2131034127) are separate constants because C# names are
			/// case-sensitive. Each one resolves to its own resource, and using the wrong one still
			/// compiles.
			/// </summary>
			public const int ColorAccent = 2131034113;

			/// <summary>
			/// These are const fields, so each place that uses one has the number fixed into it
			/// when that code is built. A changed value here reaches only the code that is rebuilt
			/// against it.
			/// </summary>
			public const int ContentText = 2131034114;

			public const int ControlNormal = 2131034115;

			public const int DefaultAccentLightColor = 2131034116;

			public const int DefaultLightTextColor = 2131034117;

			public const int DefaultPrimaryLightColor = 2131034118;

			public const int DefaultSecondaryColor = 2131034119;

			public const int DefaultSecondaryTextColor = 2131034120;

			public const int MelvovanMainColor = 2131034121;

			public const int SwipeRefreshColorMain = 2131034122;

			/// <summary>
			/// Names run in ordinal (character code) order, so every upper-case name in this class
			/// comes before every lower-case one. That is why accent follows SwipeRefreshColorMain
			/// here, although accent would sort first if case were ignored.
			/// </summary>
			public const int accent = 2131034123;

			public const int black_text_color = 2131034124;

			public const int calendar_in_range_text_color = 2131034125;

			public const int calendar_out_range_text_color = 2131034126;

			/// <summary>
			/// Ordinal order puts colorAccent at entry 15, far from ColorAccent at entry 1. Only
			/// case tells them apart.
			/// </summary>
			public const int colorAccent = 2131034127;

			public const int colorBlueCheckColor = 2131034128;

			public const int colorLabels = 2131034129;

			public const int colorPrimary = 2131034130;

			public const int colorPrimaryDark = 2131034131;

			public const int colorPrimaryFade = 2131034132;

			public const int colorRedStatusColor = 2131034133;

			public const int colorWhite = 2131034134;

			/// <summary>
			/// color_info follows colorWhite because '_' (95) sorts after the upper-case letters
			/// (65 to 90) but before the lower-case ones (97 and up).
			/// </summary>
			public const int color_info = 2131034135;

			public const int color_info_alpha = 2131034136;

			public const int color_positive = 2131034137;

			public const int color_success = 2131034138;

			public const int color_text_subtitle = 2131034139;

			public const int color_warn = 2131034140;

			public const int color_warn_alpha = 2131034141;

			public const int control_disabled_color = 2131034142;

			public const int control_normal_color = 2131034143;

			/// <summary>
			/// default_accent_color_alpha (entry 33) comes before default_accent_text_color (entry
			/// 34) because the two names first differ at 'c' against 't'.
			/// </summary>
			public const int default_accent_color = 2131034144;

			public const int default_accent_color_alpha = 2131034145;

			public const int default_accent_text_color = 2131034146;

			public const int default_accent_text_color_alpha = 2131034147;

			public const int default_primary_color = 2131034148;

			public const int default_primary_color_alpha = 2131034149;

			public const int default_primary_color_dark = 2131034150;

			public const int default_primary_text_color = 2131034151;

			public const int default_primary_text_color_alpha = 2131034152;

			public const int dimColor = 2131034153;

			public const int extraLightGray = 2131034154;

			public const int extraLightGrayFade = 2131034155;

			public const int gray = 2131034156;

			public const int grayColorLite = 2131034157;

			public const int hint_color_default = 2131034158;

			public const int notification_reject_color = 2131034159;

			public const int pageLoading1 = 2131034160;

			public const int primaryColor = 2131034161;

			public const int sys_colorPrimary = 2131034162;

			public const int textColorPrimary = 2131034163;

			/// <summary>
			/// The last color is 2131034164, or 0x7F050034, which is entry 52. That gives
			/// 2131034164 − 2131034112 + 1 = 53 colors. Any color constant added here needs a
			/// number unlike all 53, or two names would resolve to one resource.
			/// </summary>
			public const int transGray = 2131034164;
		}

		public partial class Dimension
		{
			/// <summary>
			/// Dimension ids use type byte 0x06. 2131099648 is 0x7F060000, entry 0. Because the
			/// type bytes of the classes differ (0x03, 0x05, 0x06, 0x07, 0x08, 0x0B, 0x0C, 0x0D,
			/// 0x0E), no value repeats across classes either, not only within one.
			/// </summary>
			public const int AvatarCircleSizeLarge = 2131099648;

			/// <summary>
			/// Both SelfService… dimensions sit right after AvatarCircleSizeLarge and before every
			/// lower-case name. This is the same ordinal rule that orders Color.
			/// </summary>
			public const int SelfServiceFormFieldItemCellSize = 2131099649;

			public const int SelfServiceFormFieldItemMarginTop = 2131099650;

			public const int appraisal_rating_progress_bar_height = 2131099651;

			public const int appraisal_rating_progress_bar_height_other = 2131099652;

			public const int avatar_width_not_selected = 2131099653;

			public const int badge_discrete_radius = 2131099654;

			public const int border_stroke_size = 2131099655;

			public const int calendar_column_width = 2131099656;

			public const int callout_corner_round_radius = 2131099657;

			public const int chartItemHeight = 2131099658;

			public const int chartItemLineSpace = 2131099659;

			public const int design_fab_size_normal = 2131099660;

			public const int large_avatar_size = 2131099661;

			public const int normal_avatar_size = 2131099662;

			public const int notification_details_toolbar_title_collapsing_breakpoint = 2131099663;

			public const int round_border_radius_size = 2131099664;

			public const int small_avatar_border_size = 2131099665;

			/// <summary>
			/// small_avatar_border_size takes entry 17 and small_avatar_size takes entry 18,
			/// because the names first differ at 'b' against 's'.
			/// </summary>
			public const int small_avatar_size = 2131099666;

			public const int small_padding = 2131099667;

			/// <summary>
			/// The last dimension is entry 20 (0x7F060014), so 2131099668 − 2131099648 + 1 = 21
			/// dimensions, with no gap between them.
			/// </summary>
			public const int xsmall_avatar_size = 2131099668;
		}

		public partial class Drawable
		{
			/// <summary>
			/// Drawable ids do not start at entry 0. 2131166418 is 0x7F0704D2, entry 1234 of type
			/// byte 0x07. From here the values rise by one per constant, and no constant here uses
			/// a 0x07 entry below 1234.
			/// </summary>
			public const int Approve = 2131166418;

			public const int ApproverFuture = 2131166419;

			public const int Attachment = 2131166420;

			public const int AttachmentAddLight = 2131166421;

			public const int AttachmentRemove = 2131166422;

			public const int CheckLight = 2131166423;

			public const int ClockLight = 2131166424;

			public const int DateTime = 2131166425;

			public const int Edit = 2131166426;

			public const int EditTextBorderError = 2131166427;

			/// <summary>
			/// IconArrowDown precedes Icon_Employee_WI_NoBg because, after the shared "Icon", 'A'
			/// (65) sorts before '_' (95) in ordinal order.
			/// </summary>
			public const int IconArrowDown = 2131166428;

			public const int Icon_Employee_WI_NoBg = 2131166429;

			public const int Icon_Person_NoBg = 2131166430;

			public const int Icon_Vacant_Manager = 2131166431;

			public const int InstructionsFormTitle = 2131166432;

			public const int IslamicChatIcon = 2131166433;

			public const int IslamicCheckCircledIcon = 2131166434;

			public const int IslamicCheckIcon = 2131166435;

			public const int IslamicClearBinRecycleBin2Icon = 2131166436;

			public const int IslamicEdit5Icon = 2131166437;

			public const int IslamicIdeaIcon = 2131166438;

			public const int IslamicInfoIcon = 2131166439;

			public const int IslamicOkCircledIcon = 2131166440;

			public const int IslamicPassIcon = 2131166441;

			public const int IslamicRemoveCircledIcon = 2131166442;

			public const int IslamicSaveIcon = 2131166443;

			public const int List = 2131166444;

			public const int Print = 2131166445;

			/// <summary>
			/// Warning here (2131166446) and warning near the end (2131166507) are two constants
			/// with two values. C# tells them apart only by case, so a lookup through one never
			/// returns the other's drawable.
			/// </summary>
			public const int Warning = 2131166446;

			/// <summary>
			/// android_cs_logo is the first lower-case drawable, at entry 1263 (2131166447 −
			/// 2131165184). The 29 upper-case names before it take entries 1234 to 1262.
			/// </summary>
			public const int android_cs_logo = 2131166447;

			public const int announcements_tab_icon = 2131166448;

			public const int antu_computers = 2131166449;

			public const int antu_format_indent_less = 2131166450;

			public const int antu_help_contents = 2131166451;

			public const int calendar_tab_icon = 2131166452;

			public const int catalog_tab_icon = 2131166453;

			public const int common_approve_notification_icon = 2131166454;

			public const int common_calculation_notification_icon = 2131166455;

			public const int common_entry_notification_icon = 2131166456;

			public const int common_medical_notification_icon = 2131166457;

			public const int common_schedule_notification_icon = 2131166458;

			public const int dashboard_tab_icon = 2131166459;

			public const int human_resources = 2131166460;

			public const int ic_account_check_white_24dp = 2131166461;

			public const int ic_arrow_drop_down = 2131166462;

			public const int ic_arrow_drop_down_accent_36dp = 2131166463;

			public const int ic_arrow_drop_down_circle_white_24dp = 2131166464;

			public const int ic_arrow_drop_up = 2131166465;

			public const int ic_arrow_drop_up_accent_36dp = 2131166466;

			public const int ic_arrow_drop_up_circle_white_24dp = 2131166467;

			public const int ic_arrow_upward = 2131166468;

			public const int ic_check_multiple = 2131166469;

			public const int ic_check_white_24dp = 2131166470;

			public const int ic_chevron_down = 2131166471;

			public const int ic_chevron_down_grey_24dp = 2131166472;

			public const int ic_chevron_up = 2131166473;

			public const int ic_chevron_up_grey_24dp = 2131166474;

			public const int ic_close = 2131166475;

			public const int ic_collapse = 2131166476;

			public const int ic_comment_white_24dp = 2131166477;

			public const int ic_delete_white_24dp = 2131166478;

			public const int ic_done_white_24dp = 2131166479;

			public const int ic_error_white_24dp = 2131166480;

			public const int ic_expand = 2131166481;

			public const int ic_forward_white_24dp = 2131166482;

			public const int ic_heart_broken_white_24dp = 2131166483;

			public const int ic_heart_white_24dp = 2131166484;

			public const int ic_logout = 2131166485;

			/// <summary>
			/// ic_lov_lg follows ic_logout because the names first differ at 'g' against 'v'.
			/// </summary>
			public const int ic_lov_lg = 2131166486;

			public const int ic_navigation_drawer = 2131166487;

			public const int ic_question_answer_white_24dp = 2131166488;

			public const int ic_remove = 2131166489;

			public const int ic_self_services_list_24 = 2131166490;

			public const int ic_send = 2131166491;

			public const int ic_undo_white_24dp = 2131166492;

			public const int ic_update_white_24dp = 2131166493;

			/// <summary>
			/// icon sorts after every ic_… name because, after "ic", '_' (95) comes before 'o'
			/// (111).
			/// </summary>
			public const int icon = 2131166494;

			public const int icon_item_remove_white_small = 2131166495;

			public const int info_icon = 2131166496;

			public const int keyboard_arrow_down_18px = 2131166497;

			public const int keyboard_arrow_up_18px = 2131166498;

			public const int my_performance_tab_iconic = 2131166499;

			public const int my_team_performance_tab_iconic = 2131166500;

			public const int self_service_default_icon = 2131166501;

			public const int settings_black_18dp = 2131166502;

			public const int theme_objective_currency_icon = 2131166503;

			public const int theme_objective_number_icon = 2131166504;

			public const int theme_objective_percent_icon = 2131166505;

			public const int user_default_question_light = 2131166506;

			public const int warning = 2131166507;

			public const int work_items = 2131166508;

			/// <summary>
			/// The last drawable, 2131166509, is entry 1325 (0x52D), so 92 drawables fill entries
			/// 1234 to 1325 without a gap. work_items precedes it because '_' (95) sorts before 'f'
			/// (102).
			/// </summary>
			public const int workflow_local_activities_white = 2131166509;
		}

		public partial class Id
		{
			/// <summary>
			/// Id values run from 2131231651 (0x7F0803A3, entry 931) up by one per constant. A view
			/// lookup by id compares these numbers, not names, so a lookup finds a view only when
			/// the number equals the id the build gave that view. Android's FindViewById returns
			/// null when no view in the tree has the id.
			/// </summary>
			public const int AddAttachment = 2131231651;

			public const int AttachmentContentContainer = 2131231652;

			public const int AttachmentsIcon = 2131231653;

			public const int AttachmentsList = 2131231654;

			public const int AttachmentsListError = 2131231655;

			public const int ClassHistoryItemViewClassDuration = 2131231656;

			public const int ClassHistoryItemViewClassEndDate = 2131231657;

			public const int ClassHistoryItemViewClassName = 2131231658;

			public const int ClassHistoryItemViewClassStartDate = 2131231659;

			public const int ClassHistoryItemViewIcon = 2131231660;

			public const int ClassHistoryItemViewStatus = 2131231661;

			public const int ClassHistoryItemViewTrainingCenterCity = 2131231662;

			public const int CommonMessageText = 2131231663;

			public const int SelfServiceAppBar = 2131231664;

			public const int SelfServiceAttachmentContent = 2131231665;

			public const int SelfServiceAttachmentDeleteAction = 2131231666;

			public const int SelfServiceAttachmentDownloadAction = 2131231667;

			public const int SelfServiceAttachmentEditAction = 2131231668;

			public const int SelfServiceAttachmentError = 2131231669;

			public const int SelfServiceContentContainer = 2131231670;

			public const int SelfServiceFormFieldChangeFlag = 2131231671;

			public const int SelfServiceFormFieldInputLayout = 2131231672;

			public const int SelfServiceFormFieldInputValue = 2131231673;

			public const int SelfServiceHint = 2131231674;

			public const int SelfServiceInfoCell = 2131231675;

			public const int SelfServiceInstructionMessage = 2131231676;

			public const int SelfServiceInstructionMessageIcon = 2131231677;

			public const int SelfServiceInstructionMessageText = 2131231678;

			public const int SelfServiceMainContainer = 2131231679;

			public const int SelfServiceRequestAttachmentDescriptionLayout = 2131231680;

			public const int SelfServiceRequestAttachmentDescriptionValue = 2131231681;

			public const int SelfServiceRequestAttachmentFormFile = 2131231682;

			public const int SelfServiceRequestAttachmentFormFileLayout = 2131231683;

			public const int SelfServiceRequestAttachmentFormTitleLayout = 2131231684;

			public const int SelfServiceRequestAttachmentFormTitleValue = 2131231685;

			public const int SelfServiceSave = 2131231686;

			public const int SelfServiceScollView = 2131231687;

			public const int SelfServiceSuccessAppovers = 2131231688;

			public const int SelfServiceSuccessResponse = 2131231689;

			public const int SelfServiceSuccessResponseApproverApprovedIcon = 2131231690;

			public const int SelfServiceSuccessResponseApproverAvatar = 2131231691;

			public const int SelfServiceSuccessResponseApproverLastItemSeparatpor = 2131231692;

			public const int SelfServiceSuccessResponseApproverName = 2131231693;

			public const int SelfServiceSuccessResponseApproverPosition = 2131231694;

			public const int SelfServiceSuccessResponseApproverSeq = 2131231695;

			public const int SelfServiceTargetEmployeeAvatar = 2131231696;

			public const int SelfServiceTargetEmployeeName = 2131231697;

			public const int SelfServiceTargetEmployeePosition = 2131231698;

			public const int SelfServiceTitle = 2131231699;

			public const int SelfServiceToolbar = 2131231700;

			public const int SharedInfoDialogMessageText = 2131231701;

			/// <summary>
			/// absence_history_dashboard_layout_wrapper is the first lower-case id, at 2131231702,
			/// which is entry 982. The 51 upper-case names before it hold entries 931 to 981.
			/// </summary>
			public const int absence_history_dashboard_layout_wrapper = 2131231702;

			public const int absence_history_dashboard_place_holder_verticle_hour_start = 2131231703;

			public const int absence_history_dashboard_place_holder_verticle_min_start = 2131231704;

			public const int absence_history_dashboard_place_holder_verticle_start_end = 2131231705;

			public const int absence_history_dashboard_text_end_date = 2131231706;

			public const int absence_history_dashboard_text_start_date = 2131231707;

			public const int absence_history_dashboard_text_status = 2131231708;

			public const int absence_history_dashboard_text_title = 2131231709;

			public const int accrual_balance_dashboard_chart = 2131231710;

			public const int accrual_balance_dashboard_text_title = 2131231711;

			public const int actionButton1 = 2131231712;

			/// <summary>
			/// Ordinal order compares digits as characters, so actionButton10 (2131231713) sits
			/// between actionButton1 and actionButton2 rather than after actionButton9.
			/// </summary>
			public const int actionButton10 = 2131231713;

			public const int actionButton2 = 2131231714;

			public const int actionButton3 = 2131231715;

			public const int actionButton4 = 2131231716;

			public const int actionButton5 = 2131231717;

			public const int actionButton6 = 2131231718;

			public const int actionButton7 = 2131231719;

			public const int actionButton8 = 2131231720;

			public const int actionButton9 = 2131231721;

			/// <summary>
			/// actionButtonsLayout follows actionButton9 because '9' (57) sorts before 's' (115).
			/// </summary>
			public const int actionButtonsLayout = 2131231722;

			public const int actionButtonsScroll = 2131231723;

			public const int actionError = 2131231724;

			public const int actionsButtons = 2131231725;

			public const int actionsLabel = 2131231726;

			public const int actualValue = 2131231727;

			public const int actualValueLabel = 2131231728;

			/// <summary>
			/// actualValue (2131231727) and actual_value (2131231729) are distinct ids. A view
			/// carrying one is not found by a lookup with the other.
			/// </summary>
			public const int actual_value = 2131231729;

			public const int actual_value_label = 2131231730;

			public const int announcementItem_Body = 2131231731;

			public const int announcementItem_Title = 2131231732;

			public const int appraisal_history_dashboard_layout_wrapper = 2131231733;

			public const int appraisal_history_dashboard_text_end_date = 2131231734;

			public const int appraisal_history_dashboard_text_start_date = 2131231735;

			public const int appraisal_history_dashboard_text_status = 2131231736;

			public const int appraisal_history_dashboard_text_title = 2131231737;

			public const int appraisal_history_dashboard_text_type = 2131231738;

			public const int attachmentIcon = 2131231739;

			public const int attachmentTitle = 2131231740;

			public const int basic_salary_dashboard_arrow_delta = 2131231741;

			public const int basic_salary_dashboard_delta = 2131231742;

			public const int basic_salary_dashboard_layout_wrapper = 2131231743;

			public const int basic_salary_dashboard_salary = 2131231744;

			public const int basic_salary_dashboard_text_end_date = 2131231745;

			public const int basic_salary_dashboard_text_start_date = 2131231746;

			public const int basic_salary_dashboard_text_title = 2131231747;

			public const int button_login_signin = 2131231748;

			public const int calendarViewPager = 2131231749;

			public const int chart_leaopard_history_performance = 2131231750;

			public const int chart_leaopard_performance = 2131231751;

			public const int comments = 2131231752;

			public const int concurrentOutputACTUAL_COMPLETION_DATE = 2131231753;

			public const int concurrentOutputACTUAL_START_DATE = 2131231754;

			public const int concurrentOutputIcon = 2131231755;

			public const int concurrentOutputPHASE_CODE = 2131231756;

			public const int concurrentOutputREQUEST_ID = 2131231757;

			public const int concurrentOutputREQUEST_NAME = 2131231758;

			public const int concurrentOutputSTATUS_CODE = 2131231759;

			public const int consilidationSetName = 2131231760;

			public const int container_fingerprint_authentication = 2131231761;

			public const int container_login = 2131231762;

			public const int content_background_ImageView = 2131231763;

			public const int count_badge = 2131231764;

			public const int date = 2131231765;

			public const int days = 2131231766;

			public const int dialog_title_img = 2131231767;

			public const int dialog_title_text = 2131231768;

			public const int employeeAvatar = 2131231769;

			public const int employeeListItem_EmployeeEmail = 2131231770;

			public const int employeeListItem_EmployeeName = 2131231771;

			public const int employeeListItem_EmployeeNumber = 2131231772;

			public const int employeeListItem_EmployeePosition = 2131231773;

			public const int employeeListItem_Image = 2131231774;

			public const int employeeName = 2131231775;

			public const int employeePendingRequestsAppBar = 2131231776;

			public const int employeePendingRequestsList = 2131231777;

			public const int employeePendingRequestsSwipeRefresh = 2131231778;

			public const int employeePendingRequestsToolbar = 2131231779;

			public const int employeePosition = 2131231780;

			public const int errrorCount = 2131231781;

			public const int imageView_fingerprint_authentication = 2131231782;

			public const int imageView_login_logo = 2131231783;

			public const int layoutCalendarDayNames = 2131231784;

			public const int layoutEmployeesList_List = 2131231785;

			public const int layoutEmployeesList_LoadMore = 2131231786;

			public const int layoutEmployeesList_SearchBox = 2131231787;

			public const int layoutEmployeesList_SwipeRefresh = 2131231788;

			public const int layoutLearningAnnouncements_List = 2131231789;

			public const int layoutLearningAnnouncements_SwipeRefresh = 2131231790;

			public const int layoutTimePicker_TimePicker = 2131231791;

			public const int listOfValuesEntryAdditionalDescription = 2131231792;

			public const int listOfValuesEntryDescription = 2131231793;

			public const int listOfValuesSwipeRefresh = 2131231794;

			public const int list_of_values = 2131231795;

			public const int loadMore = 2131231796;

			public const int measurementName = 2131231797;

			public const int measurementPattern = 2131231798;

			public const int measurementType = 2131231799;

			public const int monthlySalaryValue = 2131231800;

			public const int newResponder = 2131231801;

			public const int newResponderAvatar = 2131231802;

			public const int newResponderName = 2131231803;

			public const int objectiveMeasurementStyleToolbar = 2131231804;

			/// <summary>
			/// As a worked index, objectiveName is 2131231805. Subtracting 0x7F080000 (2131230720)
			/// leaves 1085, or 0x43D, which is its entry in the id type.
			/// </summary>
			public const int objectiveName = 2131231805;

			public const int objective_actions = 2131231806;

			public const int objective_image = 2131231807;

			public const int objective_measure = 2131231808;

			public const int objective_name = 2131231809;

			public const int objective_status = 2131231810;

			public const int objective_track = 2131231811;

			public const int objective_track_history = 2131231812;

			/// <summary>
			/// payDate and paySlipIcon come before every payslip_… id, because upper-case 'D' and
			/// 'S' sort before lower-case 's'.
			/// </summary>
			public const int payDate = 2131231813;

			public const int paySlipIcon = 2131231814;

			public const int payslip_dashboard_detail_element = 2131231815;

			public const int payslip_dashboard_detail_fitchart = 2131231816;

			public const int payslip_dashboard_detail_perc = 2131231817;

			public const int payslip_dashboard_detail_value = 2131231818;

			/// <summary>
			/// payslip_dashboard_details_table follows the payslip_dashboard_detail_… ids because,
			/// after "detail", '_' (95) sorts before 's' (115).
			/// </summary>
			public const int payslip_dashboard_details_table = 2131231819;

			public const int payslip_dashboard_fitchart_base_salary = 2131231820;

			public const int payslip_dashboard_fitchart_deduction = 2131231821;

			public const int payslip_dashboard_fitchart_earnings = 2131231822;

			public const int payslip_dashboard_text_base_salary_perc = 2131231823;

			public const int payslip_dashboard_text_base_salary_value = 2131231824;

			public const int payslip_dashboard_text_deduction_perc = 2131231825;

			public const int payslip_dashboard_text_deduction_value = 2131231826;

			public const int payslip_dashboard_text_earnings_perc = 2131231827;

			public const int payslip_dashboard_text_earnings_value = 2131231828;

			public const int payslip_dashboard_text_grade_name = 2131231829;

			public const int payslip_dashboard_text_pay_date = 2131231830;

			public const int payslip_dashboard_text_title = 2131231831;

			public const int pendingRequestIcon = 2131231832;

			public const int pendingWithEmployeeName = 2131231833;

			public const int periodName = 2131231834;

			public const int processName = 2131231835;

			public const int scheduledCourses_fitChart_later = 2131231836;

			public const int scheduledCourses_fitChart_thisMonth = 2131231837;

			public const int scheduledCourses_fitChart_thisWeek = 2131231838;

			public const int scheduledCourses_fitChart_valueText_later = 2131231839;

			public const int scheduledCourses_fitChart_valueText_thisMonth = 2131231840;

			public const int scheduledCourses_fitChart_valueText_thisWeek = 2131231841;

			public const int searchBox = 2131231842;

			public const int selected_employee_avatar = 2131231843;

			public const int selected_employee_name = 2131231844;

			public const int selected_employee_position = 2131231845;

			public const int senderAvatar = 2131231846;

			public const int senderAvatarSelectionMark = 2131231847;

			public const int senderName = 2131231848;

			public const int sidemenu_about = 2131231849;

			public const int sidemenu_employee_jobdetails = 2131231850;

			public const int sidemenu_employee_personaldetails = 2131231851;

			public const int sidemenu_employee_requests = 2131231852;

			public const int sidemenu_employee_services = 2131231853;

			public const int sidemenu_logout = 2131231854;

			public const int sidemenu_melvovan_module_developmentcenter = 2131231855;

			public const int sidemenu_melvovan_module_performancemanagement = 2131231856;

			public const int sidemenu_settings = 2131231857;

			public const int startDate = 2131231858;

			/// <summary>
			/// startDate (2131231858) and start_date (2131231859) are two ids, like targetDate and
			/// target_date below. Each one matches only views that carry its own number.
			/// </summary>
			public const int start_date = 2131231859;

			public const int subject = 2131231860;

			public const int submitPrompt = 2131231861;

			public const int subordinateActions = 2131231862;

			public const int subordinateActionsToggleIcon = 2131231863;

			public const int subordinateAvatar = 2131231864;

			public const int subordinateAvatarIndirectManagerMark = 2131231865;

			public const int subordinateDashboards = 2131231866;

			public const int subordinateName = 2131231867;

			public const int subordinateNumber = 2131231868;

			public const int subordinatePosition = 2131231869;

			public const int subordinateProfile = 2131231870;

			public const int subordinateServices = 2131231871;

			public const int subordinateSubordinates = 2131231872;

			public const int successCount = 2131231873;

			public const int targetDate = 2131231874;

			public const int targetValue = 2131231875;

			public const int targetValueLabel = 2131231876;

			/// <summary>
			/// target_date is 2131231877, three above targetDate at 2131231874, because targetValue
			/// and targetValueLabel fall between them in ordinal order.
			/// </summary>
			public const int target_date = 2131231877;

			public const int target_value = 2131231878;

			public const int target_value_label = 2131231879;

			public const int textView_fingerprint_authentication_instruction = 2131231880;

			public const int textView_fingerprint_authentication_result = 2131231881;

			public const int textView_fingerprint_authentication_sub_title = 2131231882;

			public const int text_view_login_title = 2131231883;

			public const int training_history_dashboard_layout_wrapper = 2131231884;

			public const int training_history_dashboard_text_class_name = 2131231885;

			public const int training_history_dashboard_text_duration = 2131231886;

			public const int training_history_dashboard_text_end_date = 2131231887;

			public const int training_history_dashboard_text_location_name = 2131231888;

			public const int training_history_dashboard_text_start_date = 2131231889;

			public const int training_history_dashboard_text_status = 2131231890;

			public const int training_history_dashboard_text_title = 2131231891;

			public const int txtEmployeeArea = 2131231892;

			public const int txtEmployeeBankData = 2131231893;

			public const int txtEmployeeBirthDate = 2131231894;

			public const int txtEmployeeBloodType = 2131231895;

			public const int txtEmployeeCity = 2131231896;

			public const int txtEmployeeCountry = 2131231897;

			public const int txtEmployeeDetailsPageTitle = 2131231898;

			public const int txtEmployeeEmail = 2131231899;

			public const int txtEmployeeEmployeeIBAN = 2131231900;

			public const int txtEmployeeFirstHighDate = 2131231901;

			public const int txtEmployeeGender = 2131231902;

			public const int txtEmployeeJop = 2131231903;

			public const int txtEmployeeJopOrganization = 2131231904;

			public const int txtEmployeeMobile = 2131231905;

			/// <summary>
			/// txtEmployeeND precedes txtEmployeeNationalNumber because, after the shared "N", 'D'
			/// (68) sorts before 'a' (97).
			/// </summary>
			public const int txtEmployeeND = 2131231906;

			public const int txtEmployeeNationalNumber = 2131231907;

			/// <summary>
			/// txtEmployeeNationality follows txtEmployeeNationalNumber because, after "National",
			/// 'N' (78) sorts before 'i' (105).
			/// </summary>
			public const int txtEmployeeNationality = 2131231908;

			public const int txtEmployeeOfficeNumber = 2131231909;

			public const int txtEmployeePhone = 2131231910;

			public const int txtEmployeePlaceOfBirth = 2131231911;

			public const int txtEmployeeQual = 2131231912;

			public const int txtEmployeeRank = 2131231913;

			public const int txtEmployeeRankData = 2131231914;

			public const int uiColorView = 2131231915;

			public const int uiCustomViewAlertText = 2131231916;

			public const int uiEmployeeLearningClassCourseLocation = 2131231917;

			public const int uiEmployeeLearningClassCourseLocationIcon = 2131231918;

			public const int uiEmployeeLearningClassCourseName = 2131231919;

			public const int uiEmployeeLearningClassDetails = 2131231920;

			public const int uiEmployeeLearningClassDuration = 2131231921;

			public const int uiEmployeeLearningClassEndDate = 2131231922;

			public const int uiEmployeeLearningClassEndDateValue = 2131231923;

			public const int uiEmployeeLearningClassEventType = 2131231924;

			public const int uiEmployeeLearningClassName = 2131231925;

			public const int uiEmployeeLearningClassPlay = 2131231926;

			public const int uiEmployeeLearningClassStartDate = 2131231927;

			public const int uiEmployeeLearningClassStartDateValue = 2131231928;

			public const int uiFieldTitle = 2131231929;

			public const int uiGenericDialog_AdditionalMessage = 2131231930;

			public const int uiGenericDialog_AdditionalMessage_Line = 2131231931;

			public const int uiGenericDialog_AdditionalMessage_Toggle = 2131231932;

			public const int uiGenericDialog_Message = 2131231933;

			public const int uiGridLayot = 2131231934;

			public const int uiH_DATE = 2131231935;

			/// <summary>
			/// uiHistory_User_ACTION follows uiH_DATE because, after "uiH", '_' (95) sorts before
			/// 'i' (105).
			/// </summary>
			public const int uiHistory_User_ACTION = 2131231936;

			public const int uiLabel = 2131231937;

			public const int uiLastApproverComment = 2131231938;

			public const int uiLegendItemBullet = 2131231939;

			public const int uiLegendItemText = 2131231940;

			public const int uiList_AdditionalDescription = 2131231941;

			public const int uiList_Description = 2131231942;

			public const int uiNHAssignedTo = 2131231943;

			public const int uiNHBeginDate = 2131231944;

			public const int uiNHDueDate = 2131231945;

			public const int uiNHRequestID = 2131231946;

			public const int uiNHSubject = 2131231947;

			public const int uiNHSubmittedBy = 2131231948;

			public const int uiNTargetProfileCurrentHireDate = 2131231949;

			public const int uiNTargetProfileEmail = 2131231950;

			public const int uiNTargetProfileFirstHireDate = 2131231951;

			public const int uiNTargetProfileNationality = 2131231952;

			public const int uiNTargetProfileQualification = 2131231953;

			public const int uiNTargetProfileRank = 2131231954;

			public const int uiNotificationCalloutAvatar = 2131231955;

			public const int uiNotificationCalloutLeftCorner = 2131231956;

			public const int uiNotificationCalloutMoreInfoRequestQuestion = 2131231957;

			public const int uiNotificationCalloutUsername = 2131231958;

			public const int uiNotificationDetailsToolbarHeaderTargetEmployeeName = 2131231959;

			public const int uiNotificationDetailsToolbarHeaderTargetEmployeeTitle = 2131231960;

			public const int uiNotificationRequestDetailsAttachmentsLis = 2131231961;

			public const int uiNotificationRequestDetailsTable = 2131231962;

			public const int uiNotificationRequestHistoryItemsLis = 2131231963;

			public const int uiSatusLabel = 2131231964;

			public const int uiSelfServiceArrow = 2131231965;

			public const int uiSelfServiceIcon = 2131231966;

			public const int uiSelfServiceName = 2131231967;

			public const int uiSubordinateDashboardContent = 2131231968;

			public const int uiTransactionActionComment = 2131231969;

			public const int uiTransactionName = 2131231970;

			public const int uiValue = 2131231971;

			/// <summary>
			/// ui_dialog_decision_content_message follows uiValue because '_' (95) sorts after 'V'
			/// (86).
			/// </summary>
			public const int ui_dialog_decision_content_message = 2131231972;

			public const int ui_home_app_bar = 2131231973;

			/// <summary>
			/// ui_home_appbar_item_refresh follows ui_home_app_bar because, after "app", '_' (95)
			/// sorts before 'b' (98).
			/// </summary>
			public const int ui_home_appbar_item_refresh = 2131231974;

			public const int ui_home_collapsing_toolbar_layout = 2131231975;

			public const int ui_home_drawer_layout = 2131231976;

			public const int ui_home_floating_button = 2131231977;

			public const int ui_home_navigation_view = 2131231978;

			public const int ui_home_navigation_view_employee_avatar = 2131231979;

			public const int ui_home_navigation_view_employee_name = 2131231980;

			public const int ui_home_navigation_view_header_image = 2131231981;

			public const int ui_home_tab_layout = 2131231982;

			public const int ui_home_toolbar = 2131231983;

			public const int ui_home_toolbar_header = 2131231984;

			public const int ui_home_toolbar_header_avatar = 2131231985;

			public const int ui_home_toolbar_header_subtitle = 2131231986;

			public const int ui_home_view_pager = 2131231987;

			public const int uomName = 2131231988;

			public const int webview_login = 2131231989;

			/// <summary>
			/// The last id is 2131231990, which is entry 1270 (0x4F6). That gives 2131231990 −
			/// 2131231651 + 1 = 340 ids, matching the 340 constants, so no value is skipped or
			/// repeated.
			/// </summary>
			public const int workItemTypeIcon = 2131231990;
		}

		public partial class Layout
		{
			/// <summary>
			/// Layout ids use type byte 0x0B. 2131427495 is 0x7F0B00A7, entry 167, and each later
			/// layout adds one.
			/// </summary>
			public const int About = 2131427495;

			public const int Activity_Profile = 2131427496;

			public const int CalendarFragement_Layout = 2131427497;

			public const int CommonMessage = 2131427498;

			public const int ConfirmationCommentBoxBodyActions = 2131427499;

			public const int ConfirmationCommentBoxBodyActionsItem = 2131427500;

			public const int DetailsTableCell = 2131427501;

			public const int DetailsTableColumnLabelsCell = 2131427502;

			public const int EmployeeLearningCalendarFragment_Layout = 2131427503;

			public const int EmployeeLearningCatalogFragment_Layout = 2131427504;

			public const int EmployeeLearningDashboardFragement_Layout = 2131427505;

			public const int EmployeeShortProfile_Layout = 2131427506;

			public const int EmployeeWorkItem = 2131427507;

			public const int EmployeeWorkItemsFragment = 2131427508;

			public const int EscalateRequestDialog = 2131427509;

			public const int FantasyDialog = 2131427510;

			public const int FileAttachmentItem = 2131427511;

			public const int LabelValueTableRow = 2131427512;

			public const int Learning = 2131427513;

			public const int LearningCoursePlay = 2131427514;

			public const int LearningCoursesList = 2131427515;

			public const int LearningCoursesListItem = 2131427516;

			public const int MyTeamPerformance = 2131427517;

			/// <summary>
			/// MyTeam_ObjectiveStatus_ListItem follows MyTeamPerformance because, after "MyTeam",
			/// 'P' (80) sorts before '_' (95).
			/// </summary>
			public const int MyTeam_ObjectiveStatus_ListItem = 2131427518;

			public const int NotificationDetails = 2131427519;

			public const int NotificationRequestHistoryItem = 2131427520;

			public const int ObjectiveTeam_ItemList_Item = 2131427521;

			public const int PendingRequestsActivity = 2131427522;

			public const int PendingRequestsListItem = 2131427523;

			public const int PerformanceManagement = 2131427524;

			public const int SelfServiceActivity = 2131427525;

			public const int SelfServiceAttachmentItem = 2131427526;

			public const int SelfServiceFormFieldItem = 2131427527;

			public const int SelfServiceRequestAttachmentForm = 2131427528;

			public const int SelfServiceSuccessConfirmation = 2131427529;

			public const int SelfServiceSuccessResponseApproverItem = 2131427530;

			/// <summary>
			/// SelfServicesList follows every SelfServiceS… layout because upper-case 'S' (83)
			/// sorts before lower-case 's' (115).
			/// </summary>
			public const int SelfServicesList = 2131427531;

			public const int SelfServicesListItem = 2131427532;

			public const int Settings = 2131427533;

			public const int SharedInfoDialog = 2131427534;

			public const int SimpleListItemLayout = 2131427535;

			public const int SimpleSpinnerViewForRTL = 2131427536;

			public const int SubordinateDashboards = 2131427537;

			public const int TrainingHistoryItemViewLayout = 2131427538;

			public const int TrainingHistoryScreenLayout = 2131427539;

			public const int WorkItemNotificationActions = 2131427540;

			public const int WorkItemsMassActionsSubmit = 2131427541;

			public const int WorkItemsMassActionsSubmitResults = 2131427542;

			/// <summary>
			/// X_EmployeeTransactionsListItem and the other X_… layouts precede activity_… because
			/// 'X' (88) sorts before 'a' (97).
			/// </summary>
			public const int X_EmployeeTransactionsListItem = 2131427543;

			public const int X_TransactionActions = 2131427544;

			public const int X_TransactionDetails = 2131427545;

			public const int X_TransactionDetailsField = 2131427546;

			public const int activity_concurrentOutputActiviy = 2131427547;

			public const int activity_login = 2131427548;

			public const int activity_objective_measurement_style = 2131427549;

			public const int calendar_pager_item = 2131427550;

			public const int calendar_pager_item_cell = 2131427551;

			public const int calendar_pager_item_cell_year = 2131427552;

			public const int chart_marker_view = 2131427553;

			public const int customViewAlert_singleTextView = 2131427554;

			public const int data_card_objective = 2131427555;

			public const int data_card_status_item = 2131427556;

			public const int dialog_decision_content = 2131427557;

			public const int dialog_list_of_values = 2131427558;

			public const int employee_objective_status_layout = 2131427559;

			/// <summary>
			/// fragement_employee_subordinates precedes fragment_employee_dashboard because the
			/// names first differ at 'e' against 'm'.
			/// </summary>
			public const int fragement_employee_subordinates = 2131427560;

			public const int fragment_employee_dashboard = 2131427561;

			public const int fragment_employee_personal_info = 2131427562;

			public const int fragment_my_performance = 2131427563;

			public const int layout_employeeslist_fragment = 2131427564;

			public const int layout_employeeslist_fragment_item = 2131427565;

			public const int layout_mylearningannouncements_fragment = 2131427566;

			public const int layout_mylearningannouncements_fragment_item = 2131427567;

			public const int layout_pay_slips = 2131427568;

			public const int layout_timepicker_fragment = 2131427569;

			public const int legend_item = 2131427570;

			public const int listItem_employeeConcurrentOutput = 2131427571;

			/// <summary>
			/// list_item_lov falls between listItem_employeeConcurrentOutput and
			/// listitem_human_resources_pay_slip, since '_' (95) lies between 'I' (73) and 'i'
			/// (105).
			/// </summary>
			public const int list_item_lov = 2131427572;

			public const int listitem_human_resources_pay_slip = 2131427573;

			public const int loading_more_data_progress_item = 2131427574;

			public const int marker_view_layout = 2131427575;

			public const int recycler_item_subordinates = 2131427576;

			public const int recycler_item_subordinates_horiz = 2131427577;

			public const int table_payslip_dashboard_detail_view_row = 2131427578;

			/// <summary>
			/// X_EmployeeTransactions and layout_pay_slip_details stand after the name-ordered run
			/// and take the next two numbers. Their values therefore do not follow name order. Only
			/// the numbers matter to a lookup, so a constant's place in the class has no effect
			/// while its number stays unique.
			/// </summary>
			public const int X_EmployeeTransactions = 2131427579;

			/// <summary>
			/// The last layout is 2131427580, which is entry 252 (0xFC). That gives 252 − 167 + 1 =
			/// 86 layouts.
			/// </summary>
			public const int layout_pay_slip_details = 2131427580;
		}

		public partial class Menu
		{
			/// <summary>
			/// The single menu id, 2131492867, is 0x7F0C0003: type byte 0x0C, entry 3. Every nested
			/// class here is partial, so a second declaration of an existing name in any part of
			/// Resource is a duplicate member and stops the build, while a new name only adds a
			/// constant.
			/// </summary>
			public const int home = 2131492867;
		}

		public partial class Mipmap
		{
			/// <summary>
			/// Mipmap ids use type byte 0x0D and fill entries 1 to 3 (2131558401 to 2131558403). No
			/// constant here uses entry 0 of that type.
			/// </summary>
			public const int NormalConfigureIcon = 2131558401;

			public const int baseline_icon_download_black_24dp = 2131558402;

			public const int s3_assignedtoicon = 2131558403;
		}

		public partial class String
		{
			/// <summary>
			/// String ids use type byte 0x0E and start at 2131624331 (0x7F0E018B, entry 395).
			/// Inside Resource the simple name String means this nested class, so code within
			/// Resource that needs System.String must use the string keyword or the full name.
			/// Android's GetString throws Resources.NotFoundException for an id the packaged
			/// resources lack, so a wrong number fails at the call, not at build time.
			/// </summary>
			public const int AlertMessage_ChartNoAppraisalStatusMessage = 2131624331;

			public const int AlertMessage_ChartNoDataForObjectivesMessage = 2131624332;

			public const int AlertMessage_ChartNoDataMessage = 2131624333;

			public const int ApplicationWord_Employees = 2131624334;

			public const int AreYouSureDownloadFile = 2131624335;

			public const int ButtonHide = 2131624336;

			/// <summary>
			/// ButtonOk, btnOK, OK, general_Ok, label_Ok and customDialogButton_Ok are each
			/// separate ids. No constant here gives two names one value.
			/// </summary>
			public const int ButtonOk = 2131624337;

			public const int ButtonShow = 2131624338;

			public const int CancelMessage = 2131624339;

			public const int ConfirmDownload = 2131624340;

			/// <summary>
			/// The related DashboardCardViewAbsenceHistory, AppraisalHistory and BasicSalaryHistory
			/// messages do not sit next to this one. They come after work_items_title, with values
			/// 2131624537 to 2131624539.
			/// </summary>
			public const int DashboardCardViewTrainingHistory_Message = 2131624341;

			public const int EmployeePersonalInfoTabTitle = 2131624342;

			public const int EmployeeSubordinatesForEmployeeTabTitle = 2131624343;

			public const int EmployeeSubordinatesTabTitle = 2131624344;

			public const int FileDownloadStarted = 2131624345;

			public const int LearningCoursesTitle = 2131624346;

			/// <summary>
			/// LearningCourses_Attempt_Started follows LearningCoursesTitle because, after
			/// "LearningCourses", 'T' (84) sorts before '_' (95).
			/// </summary>
			public const int LearningCourses_Attempt_Started = 2131624347;

			public const int LearningCourses_Class_Date = 2131624348;

			public const int NA_prgSubmitEscalation = 2131624349;

			public const int NA_prgSubmitEscalationDone = 2131624350;

			public const int OK = 2131624351;

			public const int PerformanceWord_Objectives = 2131624352;

			public const int PleaseWait = 2131624353;

			public const int RecordsCount = 2131624354;

			public const int ViewsNone = 2131624355;

			/// <summary>
			/// activityEmployeePaySlips_UiEmployeePaySlipsToolbarSubtitle is the first lower-case
			/// string, at entry 420 (2131624356 − 2131623936). The 25 upper-case names before it
			/// take entries 395 to 419.
			/// </summary>
			public const int activityEmployeePaySlips_UiEmployeePaySlipsToolbarSubtitle = 2131624356;

			public const int actual_value_number = 2131624357;

			public const int actual_value_percentage = 2131624358;

			public const int announcements = 2131624359;

			public const int appVersionInfo = 2131624360;

			public const int briActionSelectNewResponderText = 2131624361;

			public const int btnCancel = 2131624362;

			public const int btnOK = 2131624363;

			public const int btnSubmit = 2131624364;

			public const int btn_close = 2131624365;

			public const int calendar = 2131624366;

			public const int cap_CommentAndConfirm = 2131624367;

			public const int cap_Submitting = 2131624368;

			public const int cap_WorkItemsMassActionsSubmitResults = 2131624369;

			public const int caption_self_service_list = 2131624370;

			public const int catalog = 2131624371;

			public const int copyright = 2131624372;

			public const int customDialogButton_Cancel = 2131624373;

			public const int customDialogButton_Ok = 2131624374;

			public const int dashboard = 2131624375;

			public const int db_label_chart_RequestsThisMonth = 2131624376;

			public const int db_label_chart_RequestsThisWeek = 2131624377;

			public const int db_label_chart_Total = 2131624378;

			public const int default_font_bold = 2131624379;

			public const int default_font_normal = 2131624380;

			public const int documentsActivity_downloadingMessage = 2131624381;

			public const int employeeShortProfile_Title = 2131624382;

			public const int employee_dashboard_title = 2131624383;

			public const int end_value = 2131624384;

			public const int err_bad_auth_type_message = 2131624385;

			public const int err_bad_url_message = 2131624386;

			public const int err_connect_message = 2131624387;

			public const int err_failed_ssl_handshake_message = 2131624388;

			public const int err_file_message = 2131624389;

			public const int err_file_not_found_message = 2131624390;

			public const int err_host_lookup_message = 2131624391;

			public const int err_io_message = 2131624392;

			public const int err_proxy_authentication_message = 2131624393;

			public const int err_redirect_loop_message = 2131624394;

			public const int err_service_not_supported = 2131624395;

			public const int err_service_origin_invalid = 2131624396;

			public const int err_service_unreachable_label = 2131624397;

			public const int err_service_url_bad_format = 2131624398;

			public const int err_timeout_message = 2131624399;

			public const int err_too_many_requests_message = 2131624400;

			public const int err_unknown_general_label = 2131624401;

			public const int err_unknown_message = 2131624402;

			public const int err_unsafe_resource_message = 2131624403;

			public const int err_unsupported_message = 2131624404;

			public const int err_unsupported_scheme_message = 2131624405;

			/// <summary>
			/// error_attachment_big follows every err_… string because, after "err", '_' (95) sorts
			/// before 'o' (111).
			/// </summary>
			public const int error_attachment_big = 2131624406;

			public const int field_numeric_actual = 2131624407;

			public const int field_numeric_target = 2131624408;

			public const int field_percentage_actual = 2131624409;

			public const int field_percentage_target = 2131624410;

			public const int fingerprint_scan_error_label = 2131624411;

			public const int fingerprint_scan_invalid_label = 2131624412;

			public const int fingerprint_scan_success_label = 2131624413;

			public const int font_janna_lt = 2131624414;

			public const int general_Cancel = 2131624415;

			public const int general_Close = 2131624416;

			public const int general_LoadMore = 2131624417;

			/// <summary>
			/// general_Loading follows general_LoadMore because, after "general_Load", 'M' (77)
			/// sorts before 'i' (105).
			/// </summary>
			public const int general_Loading = 2131624418;

			public const int general_Ok = 2131624419;

			public const int global_cancel = 2131624420;

			public const int global_load_more = 2131624421;

			public const int global_loading = 2131624422;

			public const int global_remove = 2131624423;

			public const int greater_equal_to = 2131624424;

			public const int greater_than = 2131624425;

			public const int label_Cancel = 2131624426;

			public const int label_EnterMassActionComments = 2131624427;

			public const int label_MessageComment = 2131624428;

			public const int label_Ok = 2131624429;

			public const int label_SelectNewRecipient = 2131624430;

			public const int label_Submit = 2131624431;

			public const int label_Warning = 2131624432;

			public const int label_WorkItemsMassActionsSubmitTitle = 2131624433;

			public const int label_and = 2131624434;

			public const int label_days = 2131624435;

			public const int label_hours = 2131624436;

			public const int label_minutes = 2131624437;

			public const int label_no_data = 2131624438;

			public const int label_no_data_msg = 2131624439;

			public const int label_objectives = 2131624440;

			public const int label_self_services_list = 2131624441;

			public const int label_self_services_main = 2131624442;

			public const int label_show_less = 2131624443;

			public const int label_show_more = 2131624444;

			public const int lbl_processing_request = 2131624445;

			public const int login_error_title = 2131624446;

			public const int logout_confirmation = 2131624447;

			public const int message_general_error_message = 2131624448;

			public const int message_general_error_request_timeout = 2131624449;

			public const int message_general_error_tap_for_more = 2131624450;

			public const int message_general_error_title = 2131624451;

			public const int message_http_unauthorized = 2131624452;

			public const int message_progress_loading = 2131624453;

			public const int msg_NoNewRecipientWasSelected = 2131624454;

			public const int msg_NoWorkListMassActionWasSelected = 2131624455;

			public const int msg_NoWorkListMassActionsWasSelected = 2131624456;

			public const int msg_WorkItemsMassActionsSubmitConformation = 2131624457;

			public const int msg_WorkItemsMassActionsSubmitResultsFail = 2131624458;

			public const int msg_WorkItemsMassActionsSubmitResultsSuccess = 2131624459;

			public const int msg_downloading = 2131624460;

			public const int msg_loading = 2131624461;

			public const int multi_selection_pattern = 2131624462;

			public const int myPerformance = 2131624463;

			public const int myTeamPerformance = 2131624464;

			public const int my_profilepic = 2131624465;

			public const int noOfDaysMsg = 2131624466;

			public const int notification_duetaskalert = 2131624467;

			public const int notificationlist_openlist = 2131624468;

			/// <summary>
			/// notification_duetaskalert, then notificationlist_openlist, then the notifications_…
			/// strings: after "notification", the next characters '_', 'l' and 's' sort in that
			/// order.
			/// </summary>
			public const int notifications_general_category = 2131624469;

			public const int notifications_highpriority = 2131624470;

			public const int notifications_oldworkitems = 2131624471;

			public const int notifications_taskassigned = 2131624472;

			public const int notifications_taskescalation = 2131624473;

			public const int notifications_taskupdated = 2131624474;

			public const int notifications_workitems_category = 2131624475;

			public const int notifications_worklistsummary = 2131624476;

			public const int objective_status_title = 2131624477;

			public const int pendingRequestsCountMsg = 2131624478;

			public const int performanceManagement = 2131624479;

			public const int prgAssistance = 2131624480;

			public const int prgConfirm = 2131624481;

			public const int prgFileDownloadInBackgroundMessage = 2131624482;

			public const int prgLblOptionalComments = 2131624483;

			public const int prgNotificationActionEscalate = 2131624484;

			public const int prgSelectNewResponderMsg = 2131624485;

			public const int prgSelectWorkItemActionMsg = 2131624486;

			public const int prgSubmitWorkItenActionWaitMessage = 2131624487;

			public const int prgTitleError = 2131624488;

			public const int prgWaitMessage = 2131624489;

			public const int profileActivity_loadingDataMessage = 2131624490;

			public const int progress5 = 2131624491;

			public const int project_cancel = 2131624492;

			public const int project_logout = 2131624493;

			public const int project_yes = 2131624494;

			public const int selfServiceField_Confirm = 2131624495;

			public const int selfServiceField_FixErrors = 2131624496;

			public const int selfServiceField_InvalidDate = 2131624497;

			public const int selfServiceField_InvalidFormat = 2131624498;

			public const int selfServiceField_InvalidNumber = 2131624499;

			public const int selfServiceField_InvalidTime = 2131624500;

			public const int selfServiceField_RequiredField = 2131624501;

			/// <summary>
			/// selfServiceField_noChangeHint follows every upper-case selfServiceField_ name,
			/// because lower-case 'n' (110) sorts after them all.
			/// </summary>
			public const int selfServiceField_noChangeHint = 2131624502;

			public const int selfServiceField_noChangeTitle = 2131624503;

			public const int selfServiceForm_closePrompt = 2131624504;

			public const int selfServiceListActivity_Submitting = 2131624505;

			public const int selfServiceListItem_Approved = 2131624506;

			public const int selfServiceListItem_Hint = 2131624507;

			public const int selfServiceRequestAttachmentForm_BrowseForFileTitle = 2131624508;

			public const int selfServiceRequestAttachmentForm_Title = 2131624509;

			/// <summary>
			/// The selfServiceRequestAttachment_… strings follow
			/// selfServiceRequestAttachmentForm_Title because 'F' (70) sorts before '_' (95).
			/// </summary>
			public const int selfServiceRequestAttachment_AttachmentsListError1 = 2131624510;

			public const int selfServiceRequestAttachment_AttachmentsListError2 = 2131624511;

			public const int selfServiceRequestAttachment_AttachmentsListError3 = 2131624512;

			public const int selfServiceRequestAttachment_ConfirmDeleteMessage = 2131624513;

			public const int selfServiceRequestAttachment_ConfirmDeleteTitle = 2131624514;

			public const int selfServiceRequestFieldActivity_ApprovalStatusHint = 2131624515;

			public const int selfServiceRequestFieldActivity_ApprovalStatusHint2 = 2131624516;

			public const int selfServiceRequestFieldActivity_InstructionMessageHint = 2131624517;

			public const int selfServiceRequestFieldFormActivity_ProcessingAttachment = 2131624518;

			public const int selfServiceRequestService_errorInConnection = 2131624519;

			public const int selfServiceRequestService_unknowErrorMessage = 2131624520;

			public const int shared_cancel_prompt = 2131624521;

			public const int shared_close_prompt = 2131624522;

			public const int shared_newRequest = 2131624523;

			public const int shared_ok_prompt = 2131624524;

			public const int shared_selfService_prompt = 2131624525;

			public const int successConfirmation_Close = 2131624526;

			public const int target_value_number = 2131624527;

			public const int target_value_percentage = 2131624528;

			public const int text_language_ar = 2131624529;

			public const int text_language_en = 2131624530;

			public const int there_is_a_problem_of_receiving_notification_Device_cannot_receive_google_Notifications = 2131624531;

			public const int title_employee_request_actions = 2131624532;

			public const int title_page_employee_learningcourses_history = 2131624533;

			public const int title_page_employee_learningcourses_ilearning = 2131624534;

			public const int title_page_employee_learningcourses_scheduled = 2131624535;

			public const int work_items_title = 2131624536;

			/// <summary>
			/// These four names come after the name-ordered run, which ends with work_items_title
			/// at 2131624536. They take 2131624537 to 2131624540 in the order written, not by name.
			/// </summary>
			public const int DashboardCardViewAbsenceHistory_Message = 2131624537;

			public const int DashboardCardViewAppraisalHistory_Message = 2131624538;

			public const int DashboardCardViewBasicSalaryHistory_Message = 2131624539;

			/// <summary>
			/// TransactionNumber, 2131624540 or 0x7F0E025C (entry 604), is the largest value in
			/// this class and the largest in the document. It stays below 2147483647, the maximum
			/// of a const int, as every value must. The strings count 604 − 395 + 1 = 210.
			/// </summary>
			public const int TransactionNumber = 2131624540;
		}
	}
}
#pragma warning restore 1591
