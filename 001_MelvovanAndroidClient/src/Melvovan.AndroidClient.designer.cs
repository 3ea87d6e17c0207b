#pragma warning disable 1591

namespace Melvovan.AndroidClient
{
	/// <summary>
	/// The gen resource class reference is artificially generated and doesn't contain all of the resource object in order to prevent a 64k limit compilation problem. <br />
	/// Visit the <a href="https://developer.xamarin.com/guides/android/under_the_hood/building_apps/build_process/#Handling_the_64k_Method_Limit">Handling the 64k Method Limit</a> getting started guide for more information.
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute ("Xamarin.Android.Build.Tasks", "1.0.0.0")]
	public partial class Resource
	{
		public partial class Id
		{
			public const int action0 = 2131230727;
			
			public const int actions = 2131230745;
			
			public const int action_bar = 2131230728;
			
			public const int action_bar_activity_content = 2131230729;
			
			public const int action_bar_container = 2131230730;
			
			public const int action_bar_root = 2131230731;
			
			public const int action_bar_spinner = 2131230732;
			
			public const int action_bar_subtitle = 2131230733;
			
			public const int action_bar_title = 2131230734;
			
			public const int action_container = 2131230735;
			
			public const int action_context_bar = 2131230736;
			
			public const int action_divider = 2131230737;
			
			public const int action_image = 2131230738;
			
			public const int action_menu_divider = 2131230739;
			
			public const int action_menu_presenter = 2131230740;
			
			public const int action_mode_bar = 2131230741;
			
			public const int action_mode_bar_stub = 2131230742;
			
			public const int action_mode_close_button = 2131230743;
			
			public const int action_text = 2131230744;
			
			public const int activity_chooser_view_content = 2131230746;
			
			public const int add = 2131230747;
			
			public const int adjust_height = 2131230748;
			
			public const int adjust_width = 2131230749;
			
			public const int alertTitle = 2131230750;
			
			public const int all = 2131230751;
			
			public const int ALT = 2131230720;
			
			public const int always = 2131230752;
			
			public const int async = 2131230753;
			
			public const int auto = 2131230754;
			
			public const int beginning = 2131230755;
			
			public const int blocking = 2131230756;
			
			public const int bottom = 2131230757;
			
			public const int buttonPanel = 2131230758;
			
			public const int calligraphy_tag_id = 2131230759;
			
			public const int cancel_action = 2131230760;
			
			public const int center = 2131230761;
			
			public const int center_horizontal = 2131230762;
			
			public const int center_vertical = 2131230763;
			
			public const int checkbox = 2131230764;
			
			public const int chronometer = 2131230765;
			
			public const int clip_horizontal = 2131230766;
			
			public const int clip_vertical = 2131230767;
			
			public const int collapseActionView = 2131230768;
			
			public const int container = 2131230769;
			
			public const int content = 2131230770;
			
			public const int contentPanel = 2131230771;
			
			public const int coordinator = 2131230772;
			
			public const int CTRL = 2131230721;
			
			public const int custom = 2131230773;
			
			public const int customPanel = 2131230774;
			
			public const int dark = 2131230775;
			
			public const int decor_content_parent = 2131230776;
			
			public const int default_activity_button = 2131230777;
			
			public const int design_bottom_sheet = 2131230778;
			
			public const int design_menu_item_action_area = 2131230779;
			
			public const int design_menu_item_action_area_stub = 2131230780;
			
			public const int design_menu_item_text = 2131230781;
			
			public const int design_navigation_view = 2131230782;
			
			public const int disableHome = 2131230783;
			
			public const int edit_query = 2131230784;
			
			public const int end = 2131230785;
			
			public const int end_padder = 2131230786;
			
			public const int enterAlways = 2131230787;
			
			public const int enterAlwaysCollapsed = 2131230788;
			
			public const int exitUntilCollapsed = 2131230789;
			
			public const int expanded_menu = 2131230791;
			
			public const int expand_activities_button = 2131230790;
			
			public const int fill = 2131230792;
			
			public const int filled = 2131230795;
			
			public const int fill_horizontal = 2131230793;
			
			public const int fill_vertical = 2131230794;
			
			public const int @fixed = 2131230796;
			
			public const int forever = 2131230797;
			
			public const int FUNCTION = 2131230722;
			
			public const int ghost_view = 2131230798;
			
			public const int group_divider = 2131230799;
			
			public const int grp1 = 2131230800;
			
			public const int grp2 = 2131230801;
			
			public const int home = 2131230802;
			
			public const int homeAsUp = 2131230803;
			
			public const int icon = 2131230804;
			
			public const int icon_group = 2131230805;
			
			public const int icon_only = 2131230806;
			
			public const int ifRoom = 2131230807;
			
			public const int image = 2131230808;
			
			public const int info = 2131230809;
			
			public const int italic = 2131230810;
			
			public const int item_touch_helper_previous_elevation = 2131230811;
			
			public const int labeled = 2131230812;
			
			public const int largeLabel = 2131230813;
			
			public const int left = 2131230814;
			
			public const int light = 2131230815;
			
			public const int line1 = 2131230816;
			
			public const int line3 = 2131230817;
			
			public const int linear = 2131230818;
			
			public const int listMode = 2131230819;
			
			public const int list_item = 2131230820;
			
			public const int masked = 2131230821;
			
			public const int media_actions = 2131230822;
			
			public const int message = 2131230823;
			
			public const int META = 2131230723;
			
			public const int middle = 2131230824;
			
			public const int mini = 2131230825;
			
			public const int mtrl_child_content_container = 2131230826;
			
			public const int mtrl_internal_children_alpha_tag = 2131230827;
			
			public const int multiply = 2131230828;
			
			public const int navAbout = 2131230829;
			
			public const int navConcurrentOutput = 2131230830;
			
			public const int navigation_header_container = 2131230839;
			
			public const int navLearningHome = 2131230831;
			
			public const int navLogout = 2131230832;
			
			public const int navMyServices = 2131230833;
			
			public const int navPendingRequests = 2131230834;
			
			public const int navPerformanceManagement = 2131230835;
			
			public const int navProfile = 2131230836;
			
			public const int navSettings = 2131230837;
			
			public const int navSubordinates = 2131230838;
			
			public const int never = 2131230840;
			
			public const int none = 2131230841;
			
			public const int normal = 2131230842;
			
			public const int notification_background = 2131230843;
			
			public const int notification_main_column = 2131230844;
			
			public const int notification_main_column_container = 2131230845;
			
			public const int outline = 2131230846;
			
			public const int overdraw = 2131230847;
			
			public const int parallax = 2131230848;
			
			public const int parentPanel = 2131230849;
			
			public const int parent_matrix = 2131230850;
			
			public const int PendingRequestIcon = 2131230724;
			
			public const int pin = 2131230851;
			
			public const int progress_circular = 2131230852;
			
			public const int progress_horizontal = 2131230853;
			
			public const int radio = 2131230854;
			
			public const int right = 2131230855;
			
			public const int right_icon = 2131230856;
			
			public const int right_side = 2131230857;
			
			public const int save_image_matrix = 2131230858;
			
			public const int save_non_transition_alpha = 2131230859;
			
			public const int save_scale_type = 2131230860;
			
			public const int screen = 2131230861;
			
			public const int scroll = 2131230862;
			
			public const int scrollable = 2131230866;
			
			public const int scrollIndicatorDown = 2131230863;
			
			public const int scrollIndicatorUp = 2131230864;
			
			public const int scrollView = 2131230865;
			
			public const int search_badge = 2131230867;
			
			public const int search_bar = 2131230868;
			
			public const int search_button = 2131230869;
			
			public const int search_close_btn = 2131230870;
			
			public const int search_edit_frame = 2131230871;
			
			public const int search_go_btn = 2131230872;
			
			public const int search_mag_icon = 2131230873;
			
			public const int search_plate = 2131230874;
			
			public const int search_src_text = 2131230875;
			
			public const int search_voice_btn = 2131230876;
			
			public const int selected = 2131230878;
			
			public const int select_dialog_listview = 2131230877;
			
			public const int SHIFT = 2131230725;
			
			public const int shortcut = 2131230879;
			
			public const int showCustom = 2131230880;
			
			public const int showHome = 2131230881;
			
			public const int showTitle = 2131230882;
			
			public const int smallLabel = 2131230883;
			
			public const int snackbar_action = 2131230884;
			
			public const int snackbar_text = 2131230885;
			
			public const int snap = 2131230886;
			
			public const int snapMargins = 2131230887;
			
			public const int spacer = 2131230888;
			
			public const int split_action_bar = 2131230889;
			
			public const int src_atop = 2131230890;
			
			public const int src_in = 2131230891;
			
			public const int src_over = 2131230892;
			
			public const int standard = 2131230893;
			
			public const int start = 2131230894;
			
			public const int status_bar_latest_event_content = 2131230895;
			
			public const int stretch = 2131230896;
			
			public const int submenuarrow = 2131230897;
			
			public const int submit_area = 2131230898;
			
			public const int SYM = 2131230726;
			
			public const int tabMode = 2131230899;
			
			public const int tabTitle = 2131230900;
			
			public const int tabTitleLayout = 2131230901;
			
			public const int tag_transition_group = 2131230902;
			
			public const int tag_unhandled_key_event_manager = 2131230903;
			
			public const int tag_unhandled_key_listeners = 2131230904;
			
			public const int text = 2131230905;
			
			public const int text2 = 2131230906;
			
			public const int textinput_counter = 2131230911;
			
			public const int textinput_error = 2131230912;
			
			public const int textinput_helper_text = 2131230913;
			
			public const int textSpacerNoButtons = 2131230907;
			
			public const int textSpacerNoTitle = 2131230908;
			
			public const int textStart = 2131230909;
			
			public const int text_input_password_toggle = 2131230910;
			
			public const int time = 2131230914;
			
			public const int title = 2131230915;
			
			public const int titleDividerNoCustom = 2131230916;
			
			public const int title_template = 2131230917;
			
			public const int top = 2131230918;
			
			public const int topPanel = 2131230919;
			
			public const int touch_outside = 2131230920;
			
			public const int transition_current_scene = 2131230921;
			
			public const int transition_layout_save = 2131230922;
			
			public const int transition_position = 2131230923;
			
			public const int transition_scene_layoutid_cache = 2131230924;
			
			public const int transition_transform = 2131230925;
			
			public const int uiAboutAppBar = 2131230929;
			
			public const int uiAboutToolbar = 2131230930;
			
			public const int uiAbsenceDurations = 2131230931;
			
			public const int uiAbsenceEndDate = 2131230932;
			
			public const int uiAbsenceHistoryABSENCE_NAME_DURATION = 2131230933;
			
			public const int uiAbsenceHistoryBodyLayout = 2131230934;
			
			public const int uiAbsenceHistoryCardLayout = 2131230935;
			
			public const int uiAbsenceHistoryChartLayout = 2131230936;
			
			public const int uiAbsenceHistoryDATE_END = 2131230937;
			
			public const int uiAbsenceHistoryDATE_START = 2131230938;
			
			public const int uiAbsenceHistoryDetails = 2131230939;
			
			public const int uiAbsenceHistoryEndCircle = 2131230940;
			
			public const int uiAbsenceHistoryHeaderLayout = 2131230941;
			
			public const int uiAbsenceHistoryIcon = 2131230942;
			
			public const int uiAbsenceHistoryLine = 2131230943;
			
			public const int uiAbsenceHistoryStartCircle = 2131230944;
			
			public const int uiAbsenceHistoryTimeLine = 2131230945;
			
			public const int uiAbsenceHistoryTitle = 2131230946;
			
			public const int uiAbsenceHistoryToggle = 2131230947;
			
			public const int uiAbsenceName = 2131230948;
			
			public const int uiAbsenceStartDate = 2131230949;
			
			public const int uiAbstractImage = 2131230950;
			
			public const int uiAccrualBalancesBodyLayout = 2131230951;
			
			public const int uiAccrualBalancesCardLayout = 2131230952;
			
			public const int uiAccrualBalancesChart = 2131230953;
			
			public const int uiAccrualBalancesHeaderLayout = 2131230954;
			
			public const int uiAccrualBalancesIcon = 2131230955;
			
			public const int uiAccrualBalancesLine = 2131230956;
			
			public const int uiAccrualBalancesTitle = 2131230957;
			
			public const int uiAccrualBalancesToggle = 2131230958;
			
			public const int uiACTION_DATE = 2131230926;
			
			public const int uiActualValue = 2131230959;
			
			public const int uiActualValueLabel = 2131230960;
			
			public const int uiAddAttachment = 2131230961;
			
			public const int uiAllAbsenceHistory = 2131230962;
			
			public const int uiAllAbsenceHistorySeparator = 2131230963;
			
			public const int uiAllAppraisalHistory = 2131230964;
			
			public const int uiAllAppraisalHistorySeparator = 2131230965;
			
			public const int uiAllBasicSalaryHistory = 2131230966;
			
			public const int uiAllBasicSalaryHistorySeparator = 2131230967;
			
			public const int uiAllPaySlips = 2131230968;
			
			public const int uiAllPaySlipsSeparator = 2131230969;
			
			public const int uiAllTrainingHistory = 2131230970;
			
			public const int uiAllTrainingHistorySeparator = 2131230971;
			
			public const int uiAnnouncementBody = 2131230972;
			
			public const int uiAnnouncementsIcon = 2131230974;
			
			public const int uiAnnouncementTitle = 2131230973;
			
			public const int uiAppIcon = 2131230975;
			
			public const int uiAppName = 2131230976;
			
			public const int uiAppraisalEndDate = 2131230978;
			
			public const int uiAppraisalHistoryBodyLayout = 2131230979;
			
			public const int uiAppraisalHistoryCardLayout = 2131230980;
			
			public const int uiAppraisalHistoryDetails = 2131230981;
			
			public const int uiAppraisalHistoryEND_DATE = 2131230982;
			
			public const int uiAppraisalHistoryHeaderLayout = 2131230983;
			
			public const int uiAppraisalHistoryIcon = 2131230984;
			
			public const int uiAppraisalHistoryLine = 2131230985;
			
			public const int uiAppraisalHistoryRATE_DESC_STATUS = 2131230986;
			
			public const int uiAppraisalHistorySTART_DATE = 2131230987;
			
			public const int uiAppraisalHistoryTitle = 2131230989;
			
			public const int uiAppraisalHistoryToggle = 2131230990;
			
			public const int uiAppraisalHistoryTYPE = 2131230988;
			
			public const int uiApproverActionType = 2131230991;
			
			public const int uiApproverAvatar = 2131230992;
			
			public const int uiApproverCounter = 2131230993;
			
			public const int uiApproverName = 2131230994;
			
			public const int uiApproverPositionName = 2131230995;
			
			public const int uiApproversList = 2131230996;
			
			public const int uiApproversListTitle = 2131230997;
			
			public const int uiAppVersion = 2131230977;
			
			public const int uiAREA_NAME = 2131230927;
			
			public const int uiAREA_NAME_VALUE = 2131230928;
			
			public const int uiAttachmentActions = 2131230998;
			
			public const int uiAttachmentContentContainer = 2131230999;
			
			public const int uiAttachmentDescriptionLayout = 2131231000;
			
			public const int uiAttachmentDescriptionValue = 2131231001;
			
			public const int uiAttachmentError = 2131231002;
			
			public const int uiAttachmentFile = 2131231003;
			
			public const int uiAttachmentFileLayout = 2131231004;
			
			public const int uiAttachmentIcon = 2131231005;
			
			public const int uiAttachmentsHeaderIcon = 2131231009;
			
			public const int uiAttachmentsHeaderLabel = 2131231010;
			
			public const int uiAttachmentsHeaderLayout = 2131231011;
			
			public const int uiAttachmentsIcon = 2131231012;
			
			public const int uiAttachmentsLine = 2131231013;
			
			public const int uiAttachmentsList = 2131231014;
			
			public const int uiAttachmentsListError = 2131231015;
			
			public const int uiAttachmentTitle = 2131231006;
			
			public const int uiAttachmentTitleLayout = 2131231007;
			
			public const int uiAttachmentTitleValue = 2131231008;
			
			public const int uiBANK_NAME_VALUE = 2131231016;
			
			public const int uiBasicInfoBodyLayout = 2131231023;
			
			public const int uiBasicInfoCardLayout = 2131231024;
			
			public const int uiBasicInfoHeaderLayout = 2131231025;
			
			public const int uiBasicInfoIcon = 2131231026;
			
			public const int uiBasicInfoLayout = 2131231027;
			
			public const int uiBasicInfoLine = 2131231028;
			
			public const int uiBasicInfoTitle = 2131231029;
			
			public const int uiBasicInfoToggle = 2131231030;
			
			public const int uiBasicSalaryHistoryAMOUNT = 2131231031;
			
			public const int uiBasicSalaryHistoryBodyLayout = 2131231032;
			
			public const int uiBasicSalaryHistoryCardLayout = 2131231033;
			
			public const int uiBasicSalaryHistoryDELTA = 2131231034;
			
			public const int uiBasicSalaryHistoryDELTAIcon = 2131231035;
			
			public const int uiBasicSalaryHistoryDESC = 2131231036;
			
			public const int uiBasicSalaryHistoryDetails = 2131231037;
			
			public const int uiBasicSalaryHistoryEND_DATE = 2131231038;
			
			public const int uiBasicSalaryHistoryHeaderLayout = 2131231039;
			
			public const int uiBasicSalaryHistoryIcon = 2131231040;
			
			public const int uiBasicSalaryHistoryLine = 2131231041;
			
			public const int uiBasicSalaryHistorySTART_DATE = 2131231042;
			
			public const int uiBasicSalaryHistoryTitle = 2131231043;
			
			public const int uiBasicSalaryHistoryToggle = 2131231044;
			
			public const int uiBEGIN_DATE = 2131231017;
			
			public const int uiBEGIN_DATE_VALUE = 2131231018;
			
			public const int uiBIRTH_DATE = 2131231019;
			
			public const int uiBIRTH_DATE_VALUE = 2131231020;
			
			public const int uiBLOOD_TYPE = 2131231021;
			
			public const int uiBLOOD_TYPE_VALUE = 2131231022;
			
			public const int uiCalendarCurrentViewPager = 2131231057;
			
			public const int uiCalendarCurrentViewTitle = 2131231058;
			
			public const int uiCalendarTable = 2131231059;
			
			public const int uiCalendarToday = 2131231060;
			
			public const int uiCalendarTypeHijriSwitch = 2131231061;
			
			public const int uiCITY_NAME = 2131231045;
			
			public const int uiCITY_NAME_VALUE = 2131231046;
			
			public const int uiCLASS_END_DATE = 2131231047;
			
			public const int uiCLASS_END_DATE_VALUE = 2131231048;
			
			public const int uiCLASS_NAME = 2131231049;
			
			public const int uiCLASS_START_DATE = 2131231050;
			
			public const int uiCLASS_START_DATE_VALUE = 2131231051;
			
			public const int uiClientLogo = 2131231062;
			
			public const int uiClientName = 2131231063;
			
			public const int uiConcurrentOutputACTUAL_COMPLETION_DATE = 2131231064;
			
			public const int uiConcurrentOutputACTUAL_START_DATE = 2131231065;
			
			public const int uiConcurrentOutputIcon = 2131231066;
			
			public const int uiConcurrentOutputPHASE_CODE = 2131231067;
			
			public const int uiConcurrentOutputREQUEST_ID = 2131231068;
			
			public const int uiConcurrentOutputREQUEST_NAME = 2131231069;
			
			public const int uiConcurrentOutputSTATUS_CODE = 2131231070;
			
			public const int uiContactInfoBodyLayout = 2131231071;
			
			public const int uiContactInfoCardLayout = 2131231072;
			
			public const int uiContactInfoHeaderLayout = 2131231073;
			
			public const int uiContactInfoIcon = 2131231074;
			
			public const int uiContactInfoLayout = 2131231075;
			
			public const int uiContactInfoLine = 2131231076;
			
			public const int uiContactInfoTitle = 2131231077;
			
			public const int uiContactInfoToggle = 2131231078;
			
			public const int uiCopyright = 2131231079;
			
			public const int uiCopyrightLogo = 2131231080;
			
			public const int uiCountBadgeArea = 2131231081;
			
			public const int uiCOUNTRY_NAME = 2131231052;
			
			public const int uiCOUNTRY_NAME_VALUE = 2131231053;
			
			public const int uiCOURSE_NAME = 2131231054;
			
			public const int uiCURRENT_HIRE_DATE = 2131231055;
			
			public const int uiCURRENT_HIRE_DATE_VALUE = 2131231056;
			
			public const int uiDashboardMainLayout = 2131231085;
			
			public const int uiDayFriday = 2131231086;
			
			public const int uiDayMonday = 2131231087;
			
			public const int uiDayNames = 2131231088;
			
			public const int uiDaySaturday = 2131231089;
			
			public const int uiDaySunday = 2131231090;
			
			public const int uiDayThursday = 2131231091;
			
			public const int uiDayTuesday = 2131231092;
			
			public const int uiDayWednesday = 2131231093;
			
			public const int uiDeleteAttachment = 2131231094;
			
			public const int uiDialogIcon = 2131231095;
			
			public const int uiDialogTitle = 2131231096;
			
			public const int uiDownloadAttachment = 2131231097;
			
			public const int uiDUE_DATE = 2131231082;
			
			public const int uiDUE_DATE_VALUE = 2131231083;
			
			public const int uiDURATION = 2131231084;
			
			public const int uiEditAttachment = 2131231105;
			
			public const int uiEMAIL = 2131231098;
			
			public const int uiEMAIL_VALUE = 2131231099;
			
			public const int uiEmployeeAbsenceHistoryAppBar = 2131231106;
			
			public const int uiEmployeeAbsenceHistoryItemsList = 2131231107;
			
			public const int uiEmployeeAbsenceHistorySwipeRefresh = 2131231108;
			
			public const int uiEmployeeAbsenceHistoryToolbar = 2131231109;
			
			public const int uiEmployeeAppraisalHistoryAppBar = 2131231110;
			
			public const int uiEmployeeAppraisalHistoryItemsList = 2131231111;
			
			public const int uiEmployeeAppraisalHistorySwipeRefresh = 2131231112;
			
			public const int uiEmployeeAppraisalHistoryToolbar = 2131231113;
			
			public const int uiEmployeeAvatar = 2131231114;
			
			public const int uiEmployeeBasicSalaryHistoryAppBar = 2131231115;
			
			public const int uiEmployeeBasicSalaryHistoryItemsList = 2131231116;
			
			public const int uiEmployeeBasicSalaryHistorySwipeRefresh = 2131231117;
			
			public const int uiEmployeeBasicSalaryHistoryToolbar = 2131231118;
			
			public const int uiEmployeeConcurrentOutputsAppBar = 2131231120;
			
			public const int uiEmployeeConcurrentOutputsItemsList = 2131231121;
			
			public const int uiEmployeeConcurrentOutputsSwipeRefresh = 2131231122;
			
			public const int uiEmployeeConcurrentOutputToolbar = 2131231119;
			
			public const int uiEmployeeDashboardSwipeRefresh = 2131231123;
			
			public const int uiEmployeeEmail = 2131231124;
			
			public const int uiEmployeeEmailValue = 2131231125;
			
			public const int uiEmployeeHeaderContainer = 2131231126;
			
			public const int uiEmployeeLearningAppBar = 2131231127;
			
			public const int uiEmployeeLearningCoursePlayAppBar = 2131231128;
			
			public const int uiEmployeeLearningCoursePlayToolbar = 2131231129;
			
			public const int uiEmployeeLearningCoursesAppBar = 2131231130;
			
			public const int uiEmployeeLearningCoursesItemsList = 2131231131;
			
			public const int uiEmployeeLearningCoursesSwipeRefresh = 2131231132;
			
			public const int uiEmployeeLearningCoursesToolbar = 2131231133;
			
			public const int uiEmployeeLearningDashboardSwipeRefresh = 2131231134;
			
			public const int uiEmployeeLearningMainLayout = 2131231135;
			
			public const int uiEmployeeLearningTabLayout = 2131231136;
			
			public const int uiEmployeeLearningToolbar = 2131231137;
			
			public const int uiEmployeeLearningViewPager = 2131231138;
			
			public const int uiEmployeeMobile = 2131231139;
			
			public const int uiEmployeeMobileValue = 2131231140;
			
			public const int uiEmployeeName = 2131231141;
			
			public const int uiEmployeeOffice = 2131231142;
			
			public const int uiEmployeeOfficeValue = 2131231143;
			
			public const int uiEmployeePaySlipDetailsAppBar = 2131231144;
			
			public const int uiEmployeePaySlipDetailsSwipeRefresh = 2131231145;
			
			public const int uiEmployeePaySlipDetailsToolbar = 2131231146;
			
			public const int uiEmployeePaySlipsAppBar = 2131231147;
			
			public const int uiEmployeePaySlipsItemsList = 2131231148;
			
			public const int uiEmployeePaySlipsSwipeRefresh = 2131231149;
			
			public const int uiEmployeePaySlipsToolbar = 2131231150;
			
			public const int uiEmployeePendingRequestsAppBar = 2131231151;
			
			public const int uiEmployeePendingRequestsList = 2131231152;
			
			public const int uiEmployeePendingRequestsSwipeRefresh = 2131231153;
			
			public const int uiEmployeePendingRequestsToolbar = 2131231154;
			
			public const int uiEmployeePerformanceManagementAppBar = 2131231155;
			
			public const int uiEmployeePerformanceManagementLayout = 2131231156;
			
			public const int uiEmployeePerformanceManagementTabLayout = 2131231157;
			
			public const int uiEmployeePerformanceManagementToolbar = 2131231158;
			
			public const int uiEmployeePerformanceManagementViewPager = 2131231159;
			
			public const int uiEmployeePersonalInfoSwipeRefresh = 2131231160;
			
			public const int uiEmployeePhone = 2131231161;
			
			public const int uiEmployeePhoneValue = 2131231162;
			
			public const int uiEmployeePosition = 2131231163;
			
			public const int uiEmployeeShortProfileContainer = 2131231164;
			
			public const int uiEmployeeShortProfileProgress = 2131231165;
			
			public const int uiEmployeesList = 2131231192;
			
			public const int uiEmployeesListContainer = 2131231193;
			
			public const int uiEmployeesListMainLayout = 2131231194;
			
			public const int uiEmployeesListSwipeRefresh = 2131231195;
			
			public const int uiEmployeeSubordinatesSwipeRefresh = 2131231166;
			
			public const int uiEmployeeTrainingHistoryAppBar = 2131231167;
			
			public const int uiEmployeeTrainingHistoryItemsList = 2131231168;
			
			public const int uiEmployeeTrainingHistorySwipeRefresh = 2131231169;
			
			public const int uiEmployeeTrainingHistoryToolbar = 2131231170;
			
			public const int uiEmployeeTransactionActions = 2131231171;
			
			public const int uiEmployeeTransactionDetailsAction = 2131231172;
			
			public const int uiEmployeeTransactionDetailsAppBar = 2131231173;
			
			public const int uiEmployeeTransactionDetailsAttachments = 2131231174;
			
			public const int uiEmployeeTransactionDetailsAttachmentsHeaderLayout = 2131231175;
			
			public const int uiEmployeeTransactionDetailsAttachmentsIcon = 2131231176;
			
			public const int uiEmployeeTransactionDetailsAttachmentsList = 2131231177;
			
			public const int uiEmployeeTransactionDetailsAttachmentsTitle = 2131231178;
			
			public const int uiEmployeeTransactionDetailsContent = 2131231179;
			
			public const int uiEmployeeTransactionDetailsFieldTable = 2131231180;
			
			public const int uiEmployeeTransactionDetailsMainLayout = 2131231181;
			
			public const int uiEmployeeTransactiondetailsSwipeRefresh = 2131231186;
			
			public const int uiEmployeeTransactionDetailsTitleIcon = 2131231182;
			
			public const int uiEmployeeTransactionDetailsTitleText = 2131231183;
			
			public const int uiEmployeeTransactionDetailsToolbar = 2131231184;
			
			public const int uiEmployeeTransactionFieldsTable = 2131231185;
			
			public const int uiEmployeeTransactionsAppBar = 2131231187;
			
			public const int uiEmployeeTransactionsList = 2131231188;
			
			public const int uiEmployeeTransactionsSwipeRefresh = 2131231189;
			
			public const int uiEmployeeTransactionsToolbar = 2131231190;
			
			public const int uiEmployeeWorkItemsSwipeRefresh = 2131231191;
			
			public const int uiEMPLOYEE_FULL_NAME = 2131231100;
			
			public const int uiEMPLOYEE_NO = 2131231101;
			
			public const int uiEMPLOYEE_NO_VALUE = 2131231102;
			
			public const int uiEMPLOYEE_POSITION = 2131231103;
			
			public const int uiEmploymenetInfoCardLayout = 2131231196;
			
			public const int uiEmploymenetInfoHeaderLayout = 2131231197;
			
			public const int uiEmploymenetInfoLayout = 2131231198;
			
			public const int uiEmploymentInfoBodyLayout = 2131231199;
			
			public const int uiEmploymentInfoIcon = 2131231200;
			
			public const int uiEmploymentInfoLine = 2131231201;
			
			public const int uiEmploymentInfoTitle = 2131231202;
			
			public const int uiEmploymentInfoToggle = 2131231203;
			
			public const int uiEVENT_TYPE = 2131231104;
			
			public const int uiFieldLabel = 2131231208;
			
			public const int uiFieldValue = 2131231209;
			
			public const int uiFilterText = 2131231210;
			
			public const int uiFingerprintAuthentication = 2131231211;
			
			public const int uiFingerprintAuthenticationInstruction = 2131231212;
			
			public const int uiFingerprintAuthenticationResult = 2131231213;
			
			public const int uiFingerprintAuthenticationSubTitle = 2131231214;
			
			public const int uiFingerprintError = 2131231215;
			
			public const int uiFingerprintIcon = 2131231216;
			
			public const int uiFingerprintLabel = 2131231217;
			
			public const int uiFingerprintSwitch = 2131231218;
			
			public const int uiFIRST_HIRE_DATE = 2131231204;
			
			public const int uiFIRST_HIRE_DATE_VALUE = 2131231205;
			
			public const int uiFROM_USER = 2131231206;
			
			public const int uiFROM_USER_VALUE = 2131231207;
			
			public const int uiGeneralSettingsCardLayout = 2131231219;
			
			public const int uiGeneralSettingsCardTitle = 2131231220;
			
			public const int uiGenericDialogAdditionalMessage = 2131231221;
			
			public const int uiGenericDialogAdditionalMessageLine = 2131231222;
			
			public const int uiGenericDialogAdditionalMessageToggle = 2131231223;
			
			public const int uiGenericDialogMessageContent = 2131231224;
			
			public const int uiGenericDialogMessageText = 2131231225;
			
			public const int uiHistoryCoursesBodyLayout = 2131231229;
			
			public const int uiHistoryCoursesCardLayout = 2131231230;
			
			public const int uiHistoryCoursesChart = 2131231231;
			
			public const int uiHistoryCoursesHeaderLayout = 2131231232;
			
			public const int uiHistoryCoursesIcon = 2131231233;
			
			public const int uiHistoryCoursesLine = 2131231234;
			
			public const int uiHistoryCoursesTitle = 2131231235;
			
			public const int uiHistoryCoursesToggle = 2131231236;
			
			public const int uiHomeAppBar = 2131231237;
			
			public const int uiHomeCollapsingToolbarLayout = 2131231238;
			
			public const int uiHomeDrawerLayout = 2131231239;
			
			public const int uiHomeFloatingButton = 2131231240;
			
			public const int uiHomeMenuRefresh = 2131231241;
			
			public const int uiHomeNavigationView = 2131231242;
			
			public const int uiHomeNavigationViewEmployeeAvatar = 2131231243;
			
			public const int uiHomeNavigationViewEmployeeName = 2131231244;
			
			public const int uiHomeNavigationViewHeaderImage = 2131231245;
			
			public const int uiHomeTabLayout = 2131231246;
			
			public const int uiHomeToolbar = 2131231247;
			
			public const int uiHomeToolbarHeader = 2131231248;
			
			public const int uiHomeToolbarHeaderAvatar = 2131231249;
			
			public const int uiHomeToolbarHeaderSubtitle = 2131231250;
			
			public const int uiHomeViewPager = 2131231251;
			
			public const int uiH_COMMENT = 2131231226;
			
			public const int uiH_FROM_USER_ACTION = 2131231227;
			
			public const int uiH_FROM_USER_AVATAR = 2131231228;
			
			public const int uiIBAN = 2131231252;
			
			public const int uiIBANK_NAME = 2131231253;
			
			public const int uiIBAN_VALUE = 2131231254;
			
			public const int uiID_NUMBER = 2131231255;
			
			public const int uiID_NUMBER_VALUE = 2131231256;
			
			public const int uiiLearningCoursesBodyLayout = 2131231634;
			
			public const int uiiLearningCoursesCardLayout = 2131231635;
			
			public const int uiiLearningCoursesChart = 2131231636;
			
			public const int uiiLearningCoursesHeaderLayout = 2131231637;
			
			public const int uiiLearningCoursesIcon = 2131231638;
			
			public const int uiiLearningCoursesLine = 2131231639;
			
			public const int uiiLearningCoursesTitle = 2131231640;
			
			public const int uiiLearningCoursesToggle = 2131231641;
			
			public const int uiInstructionMessageText = 2131231257;
			
			public const int uiIsHijriCalendar = 2131231258;
			
			public const int uiJOB_NAME = 2131231259;
			
			public const int uiJOB_NAME_VALUE = 2131231260;
			
			public const int uiJOB_ORG_NAME = 2131231261;
			
			public const int uiJOB_ORG_NAME_VALUE = 2131231262;
			
			public const int uiLanguageIcon = 2131231265;
			
			public const int uiLanguageLabel = 2131231266;
			
			public const int uiLanguageSpinner = 2131231267;
			
			public const int uiLAST_APPROVER_COMMENT = 2131231263;
			
			public const int uiLAST_APPROVER_COMMENT_VALUE = 2131231264;
			
			public const int uiLaterCourses = 2131231268;
			
			public const int uiLaterCoursesChart = 2131231269;
			
			public const int uiLaterCoursesValue = 2131231270;
			
			public const int uiLeariningCourseLocation = 2131231271;
			
			public const int uiLeariningCourseLocationIcon = 2131231272;
			
			public const int uiLearningAnnouncementsList = 2131231273;
			
			public const int uiLearningAnnouncementsSwipeRefresh = 2131231274;
			
			public const int uiLearningCourseContent = 2131231275;
			
			public const int uiLearningCourseDetails = 2131231276;
			
			public const int uiLearningCoursePlay = 2131231277;
			
			public const int uiLearningCoursesCardLayout = 2131231278;
			
			public const int uiLearningDashboardMainLayout = 2131231279;
			
			public const int uiLegendForm = 2131231280;
			
			public const int uiLegendText = 2131231281;
			
			public const int uiLicensedTo = 2131231282;
			
			public const int uiLine1 = 2131231283;
			
			public const int uiListAdditionalDesc = 2131231284;
			
			public const int uiListDesc = 2131231285;
			
			public const int uiListEmployeeAvatar = 2131231286;
			
			public const int uiListEmployeeEmail = 2131231287;
			
			public const int uiListEmployeeName = 2131231288;
			
			public const int uiListEmployeeNumber = 2131231289;
			
			public const int uiListEmployeePosition = 2131231290;
			
			public const int uiListOfValues = 2131231291;
			
			public const int uiListOfValuesEntryAdditionalDescription = 2131231292;
			
			public const int uiListOfValuesEntryContainer = 2131231293;
			
			public const int uiListOfValuesEntryDescription = 2131231294;
			
			public const int uiListOfValuesMainLayout = 2131231295;
			
			public const int uiListOfValuesSwipeRefresh = 2131231296;
			
			public const int uiLoadMore = 2131231297;
			
			public const int uiLoginMainContainer = 2131231298;
			
			public const int uiLoginSubContainer = 2131231299;
			
			public const int uiLoginTitle = 2131231300;
			
			public const int uiLoginWebView = 2131231301;
			
			public const int uiMarkerContent = 2131231308;
			
			public const int uiMassNotificationActionsSummary = 2131231309;
			
			public const int uiMassNotificationActionsSummaryFailedItems = 2131231310;
			
			public const int uiMassNotificationActionsSummarySucessItems = 2131231311;
			
			public const int uiMeasurementName = 2131231312;
			
			public const int uiMeasurementPattern = 2131231313;
			
			public const int uiMeasurementType = 2131231314;
			
			public const int uiMeasurementUnit = 2131231315;
			
			public const int uiMOBILE = 2131231302;
			
			public const int uiMOBILE_VALUE = 2131231303;
			
			public const int uiMonthlySalaryValue = 2131231316;
			
			public const int uiMONTHLY_SAL = 2131231304;
			
			public const int uiMONTHLY_SAL_CHART = 2131231305;
			
			public const int uiMONTHLY_SAL_PERCENT = 2131231306;
			
			public const int uiMONTHLY_SAL_VALUE = 2131231307;
			
			public const int uiMyAppraisalHistoryBodyLayout = 2131231317;
			
			public const int uiMyAppraisalHistoryCardLayout = 2131231318;
			
			public const int uiMyAppraisalHistoryChart = 2131231319;
			
			public const int uiMyAppraisalHistoryDetails = 2131231320;
			
			public const int uiMyAppraisalHistoryHeaderLayout = 2131231321;
			
			public const int uiMyAppraisalHistoryIcon = 2131231322;
			
			public const int uiMyAppraisalHistoryLine = 2131231323;
			
			public const int uiMyAppraisalHistoryTitle = 2131231324;
			
			public const int uiMyAppraisalHistoryToggle = 2131231325;
			
			public const int uiMyObjectiveImage = 2131231326;
			
			public const int uiMyObjectiveName = 2131231327;
			
			public const int uiMyObjectivesIcon = 2131231329;
			
			public const int uiMyObjectivesItemsList = 2131231330;
			
			public const int uiMyObjectivesStatusBodyLayout = 2131231331;
			
			public const int uiMyObjectivesStatusCardLayout = 2131231332;
			
			public const int uiMyObjectivesStatusChart = 2131231333;
			
			public const int uiMyObjectivesStatusChartLegend = 2131231334;
			
			public const int uiMyObjectivesStatusDetails = 2131231335;
			
			public const int uiMyObjectivesStatusHeaderLayout = 2131231336;
			
			public const int uiMyObjectivesStatusIcon = 2131231337;
			
			public const int uiMyObjectivesStatusLine = 2131231338;
			
			public const int uiMyObjectivesStatusTitle = 2131231339;
			
			public const int uiMyObjectivesStatusToggle = 2131231340;
			
			public const int uiMyObjectiveStatus = 2131231328;
			
			public const int uiMyPerformanceSwipeRefresh = 2131231341;
			
			public const int uiMyTeamAppraisalHistoryBodyLayout = 2131231342;
			
			public const int uiMyTeamAppraisalHistoryCardLayout = 2131231343;
			
			public const int uiMyTeamAppraisalHistoryChart = 2131231344;
			
			public const int uiMyTeamAppraisalHistoryChartLegend = 2131231345;
			
			public const int uiMyTeamAppraisalHistoryDetails = 2131231346;
			
			public const int uiMyTeamAppraisalHistoryHeaderLayout = 2131231347;
			
			public const int uiMyTeamAppraisalHistoryIcon = 2131231348;
			
			public const int uiMyTeamAppraisalHistoryLine = 2131231349;
			
			public const int uiMyTeamAppraisalHistoryToggle = 2131231350;
			
			public const int uiMyTeamAppraisalStatusBodyLayout = 2131231351;
			
			public const int uiMyTeamAppraisalStatusCardLayout = 2131231352;
			
			public const int uiMyTeamAppraisalStatusChart = 2131231353;
			
			public const int uiMyTeamAppraisalStatusChartLegend = 2131231354;
			
			public const int uiMyTeamAppraisalStatusDetails = 2131231355;
			
			public const int uiMyTeamAppraisalStatusHeaderLayout = 2131231356;
			
			public const int uiMyTeamAppraisalStatusIcon = 2131231357;
			
			public const int uiMyTeamAppraisalStatusLine = 2131231358;
			
			public const int uiMyTeamAppraisalStatusToggle = 2131231359;
			
			public const int uiMyTeamObjectivesIcon = 2131231360;
			
			public const int uiMyTeamObjectivesItemsList = 2131231361;
			
			public const int uiMyTeamObjectivesStatusBodyLayout = 2131231362;
			
			public const int uiMyTeamObjectivesStatusCardLayout = 2131231363;
			
			public const int uiMyTeamObjectivesStatusChart = 2131231364;
			
			public const int uiMyTeamObjectivesStatusChartLegend = 2131231365;
			
			public const int uiMyTeamObjectivesStatusDetails = 2131231366;
			
			public const int uiMyTeamObjectivesStatusHeaderLayout = 2131231367;
			
			public const int uiMyTeamObjectivesStatusIcon = 2131231368;
			
			public const int uiMyTeamObjectivesStatusLine = 2131231369;
			
			public const int uiMyTeamObjectivesStatusTitle = 2131231370;
			
			public const int uiMyTeamObjectivesStatusToggle = 2131231371;
			
			public const int uiMyTeamPerformanceSwipeRefresh = 2131231372;
			
			public const int uiMyTeamSingleObjectiveStatus = 2131231373;
			
			public const int uiNATIONALITY_NAME = 2131231374;
			
			public const int uiNATIONALITY_NAME_VALUE = 2131231375;
			
			public const int uiNoApplicableAction = 2131231378;
			
			public const int uiNoDataMessage = 2131231379;
			
			public const int uiNoObjectives = 2131231380;
			
			public const int uiNoTeamObjectives = 2131231381;
			
			public const int uiNotificationCalloutInfo = 2131231382;
			
			public const int uiNotificationCalloutInfoFromUser = 2131231383;
			
			public const int uiNotificationCalloutInfoIcon = 2131231384;
			
			public const int uiNotificationCalloutInfoText = 2131231385;
			
			public const int uiNotificationCalloutInfoTriangle = 2131231386;
			
			public const int uiNotificationContent = 2131231387;
			
			public const int uiNotificationDetailsAction = 2131231388;
			
			public const int uiNotificationDetailsAppBar = 2131231389;
			
			public const int uiNotificationDetailsCollapsingToolbarLayout = 2131231390;
			
			public const int uiNotificationDetailsToolbar = 2131231391;
			
			public const int uiNotificationDetailsToolbarHeader = 2131231392;
			
			public const int uiNotificationDetailsToolbarHeaderAvatar = 2131231393;
			
			public const int uiNotificationDetailsToolbarHeaderTargetEmployee = 2131231394;
			
			public const int uiNotificationHeadBody = 2131231395;
			
			public const int uiNotificationHeadCard = 2131231396;
			
			public const int uiNotificationHeadCardContent = 2131231397;
			
			public const int uiNotificationHeadHeader = 2131231398;
			
			public const int uiNotificationHeadLine = 2131231399;
			
			public const int uiNotificationHeadTitle = 2131231400;
			
			public const int uiNotificationHeadToggle = 2131231401;
			
			public const int uiNotificationRequestDetailsAddionalDetailsTable = 2131231402;
			
			public const int uiNotificationRequestDetailsAttachments = 2131231403;
			
			public const int uiNotificationRequestDetailsAttachmentsList = 2131231404;
			
			public const int uiNotificationRequestDetailsAttachmentsTitle = 2131231405;
			
			public const int uiNotificationRequestDetailsBody = 2131231406;
			
			public const int uiNotificationRequestDetailsCard = 2131231407;
			
			public const int uiNotificationRequestDetailsCardContent = 2131231408;
			
			public const int uiNotificationRequestDetailsFieldTable = 2131231409;
			
			public const int uiNotificationRequestDetailsFieldTableScroll = 2131231410;
			
			public const int uiNotificationRequestDetailsHeader = 2131231411;
			
			public const int uiNotificationRequestDetailsLine = 2131231412;
			
			public const int uiNotificationRequestDetailsTitle = 2131231413;
			
			public const int uiNotificationRequestDetailsToggle = 2131231414;
			
			public const int uiNotificationRequestHistoryBody = 2131231415;
			
			public const int uiNotificationRequestHistoryCard = 2131231416;
			
			public const int uiNotificationRequestHistoryCardContent = 2131231417;
			
			public const int uiNotificationRequestHistoryEntries = 2131231418;
			
			public const int uiNotificationRequestHistoryHeader = 2131231419;
			
			public const int uiNotificationRequestHistoryLine = 2131231420;
			
			public const int uiNotificationRequestHistoryTitle = 2131231421;
			
			public const int uiNotificationRequestHistoryToggle = 2131231422;
			
			public const int uiNOTIFICATION_ID = 2131231376;
			
			public const int uiNOTIFICATION_ID_VALUE = 2131231377;
			
			public const int uiObjectiveActions = 2131231425;
			
			public const int uiObjectiveImage = 2131231426;
			
			public const int uiObjectiveMeasure = 2131231427;
			
			public const int uiObjectiveMeasurementStyleAppBar = 2131231428;
			
			public const int uiObjectiveMeasurementStyleToolbar = 2131231429;
			
			public const int uiObjectiveName = 2131231430;
			
			public const int uiObjectiveStatus = 2131231431;
			
			public const int uiObjectiveTeamList = 2131231432;
			
			public const int uiObjectiveTrack = 2131231433;
			
			public const int uiObjectiveTrackHistory = 2131231434;
			
			public const int uiOFFICE_NO = 2131231423;
			
			public const int uiOFFICE_NO_VALUE = 2131231424;
			
			public const int uiPaySlipBodyLayout = 2131231439;
			
			public const int uiPaySlipCardLayout = 2131231441;
			
			public const int uiPaySlipCONSOLIDATION_SET_NAME = 2131231440;
			
			public const int uiPaySlipDATE_PAID = 2131231442;
			
			public const int uiPaySlipDetailChart = 2131231443;
			
			public const int uiPaySlipDetailChartValue = 2131231444;
			
			public const int uiPaySlipDetailElementName = 2131231445;
			
			public const int uiPaySlipDetailElementValue = 2131231446;
			
			public const int uiPaySlipDetailsLayout = 2131231447;
			
			public const int uiPaySlipDetailsTable = 2131231448;
			
			public const int uiPaySlipHeaderLayout = 2131231449;
			
			public const int uiPaySlipIcon = 2131231450;
			
			public const int uiPaySlipLine = 2131231451;
			
			public const int uiPaySlipTitle = 2131231452;
			
			public const int uiPaySlipToggle = 2131231453;
			
			public const int uiPendingRequestDate = 2131231454;
			
			public const int uiPendingRequestDays = 2131231455;
			
			public const int uiPendingRequestPendingWithEmployeeName = 2131231456;
			
			public const int uiPendingRequestProcessName = 2131231457;
			
			public const int uiPeriodName = 2131231458;
			
			public const int uiPersonalInfoMainLayout = 2131231459;
			
			public const int uiPHONE = 2131231435;
			
			public const int uiPHONE_VALUE = 2131231436;
			
			public const int uiPLACE_OF_BIRTH = 2131231437;
			
			public const int uiPLACE_OF_BIRTH_VALUE = 2131231438;
			
			public const int uiProfileAppBar = 2131231460;
			
			public const int uiProfileCollapsingToolbarLayout = 2131231461;
			
			public const int uiProfileMainLayout = 2131231462;
			
			public const int uiProfileTabLayout = 2131231463;
			
			public const int uiProfileToolbar = 2131231464;
			
			public const int uiProfileToolbarHeader = 2131231465;
			
			public const int uiProfileToolbarHeaderAvatar = 2131231466;
			
			public const int uiProfileToolbarHeaderSubtitle = 2131231467;
			
			public const int uiProfileViewPager = 2131231468;
			
			public const int uiProgressBarOverlay = 2131231469;
			
			public const int uiProgressMessage = 2131231470;
			
			public const int uiQLF_NAME = 2131231471;
			
			public const int uiQLF_NAME_VALUE = 2131231472;
			
			public const int uiRANK_NAME = 2131231473;
			
			public const int uiRANK_NAME_VALUE = 2131231474;
			
			public const int uiRootCoordinatorLayout = 2131231475;
			
			public const int uiScheduledCoursesBodyLayout = 2131231480;
			
			public const int uiScheduledCoursesCardLayout = 2131231481;
			
			public const int uiScheduledCoursesHeaderLayout = 2131231482;
			
			public const int uiScheduledCoursesIcon = 2131231483;
			
			public const int uiScheduledCoursesLine = 2131231484;
			
			public const int uiScheduledCoursesTitle = 2131231485;
			
			public const int uiScheduledCoursesToggle = 2131231486;
			
			public const int uiSearchBox = 2131231487;
			
			public const int uiSecuritySettingsCardLayout = 2131231488;
			
			public const int uiSecuritySettingsCardTitle = 2131231489;
			
			public const int uiSelectedEmployeeAvatar = 2131231490;
			
			public const int uiSelectedEmployeeName = 2131231491;
			
			public const int uiSelectedEmployeeObjectiveStatus = 2131231492;
			
			public const int uiSelectedEmployeePosition = 2131231493;
			
			public const int uiSelfServiceAction = 2131231494;
			
			public const int uiSelfServiceActionInfo = 2131231495;
			
			public const int uiSelfServiceActionOnBehalfOf = 2131231496;
			
			public const int uiSelfServiceActionTargetEmployeeAvatar = 2131231497;
			
			public const int uiSelfServiceActionTargetEmployeeName = 2131231498;
			
			public const int uiSelfServiceActionTargetEmployeePosition = 2131231499;
			
			public const int uiSelfServiceActionText = 2131231500;
			
			public const int uiSelfServiceAppBar = 2131231501;
			
			public const int uiSelfServiceContentContainer = 2131231502;
			
			public const int uiSelfServiceFieldInput = 2131231503;
			
			public const int uiSelfServiceFieldInputIcon = 2131231504;
			
			public const int uiSelfServiceFieldInputLayout = 2131231505;
			
			public const int uiSelfServiceInstructionMessage = 2131231506;
			
			public const int uiSelfServiceInstructionMessageIcon = 2131231507;
			
			public const int uiSelfServiceInstructionMessageText = 2131231508;
			
			public const int uiSelfServiceListAppBar = 2131231509;
			
			public const int uiSelfServiceListMainLayout = 2131231510;
			
			public const int uiSelfServiceListSwipeRefresh = 2131231511;
			
			public const int uiSelfServiceListToolbar = 2131231512;
			
			public const int uiSelfServiceMainContainer = 2131231513;
			
			public const int uiSelfServiceMainLayout = 2131231514;
			
			public const int uiSelfServiceSave = 2131231515;
			
			public const int uiSelfServiceScollView = 2131231516;
			
			public const int uiSelfServicesList = 2131231518;
			
			public const int uiSelfServiceToolbar = 2131231517;
			
			public const int uiServiceArrow = 2131231519;
			
			public const int uiServiceIcon = 2131231520;
			
			public const int uiServiceName = 2131231521;
			
			public const int uiSettingsAppBar = 2131231522;
			
			public const int uiSettingsToolbar = 2131231523;
			
			public const int uiSEX = 2131231476;
			
			public const int uiSEX_VALUE = 2131231477;
			
			public const int uiSignInButton = 2131231524;
			
			public const int uiStartDate = 2131231525;
			
			public const int uiSUBJECT = 2131231478;
			
			public const int uiSUBJECT_VALUE = 2131231479;
			
			public const int uiSubordinateActions = 2131231526;
			
			public const int uiSubordinateActionsToggleIcon = 2131231527;
			
			public const int uiSubordinateAvatar = 2131231528;
			
			public const int uiSubordinateAvatarIndirectManagerMark = 2131231529;
			
			public const int uiSubordinateDashboardAppBar = 2131231530;
			
			public const int uiSubordinateDashboardCollapsingToolbarLayout = 2131231531;
			
			public const int uiSubordinateDashboardContainer = 2131231532;
			
			public const int uiSubordinateDashboardMainLayout = 2131231533;
			
			public const int uiSubordinateDashboards = 2131231538;
			
			public const int uiSubordinateDashboardToolbar = 2131231534;
			
			public const int uiSubordinateDashboardToolbarHeader = 2131231535;
			
			public const int uiSubordinateDashboardToolbarHeaderAvatar = 2131231536;
			
			public const int uiSubordinateDashboardToolbarHeaderSubtitle = 2131231537;
			
			public const int uiSubordinateName = 2131231539;
			
			public const int uiSubordinateNumber = 2131231540;
			
			public const int uiSubordinatePosition = 2131231541;
			
			public const int uiSubordinateProfile = 2131231542;
			
			public const int uiSubordinateServices = 2131231543;
			
			public const int uiSubordinatesList = 2131231545;
			
			public const int uiSubordinateSubordinates = 2131231544;
			
			public const int uiTOT_DEDUCTIONS = 2131231546;
			
			public const int uiTOT_DEDUCTIONS_CHART = 2131231547;
			
			public const int uiTOT_DEDUCTIONS_PERCENT = 2131231548;
			
			public const int uiTOT_DEDUCTIONS_VALUE = 2131231549;
			
			public const int uiTOT_EARNINGS = 2131231550;
			
			public const int uiTOT_EARNINGS_CHART = 2131231551;
			
			public const int uiTOT_EARNINGS_PERCENT = 2131231552;
			
			public const int uiTOT_EARNINGS_VALUE = 2131231553;
			
			public const int uiTO_USER = 2131231554;
			
			public const int uiTO_USER_VALUE = 2131231555;
			
			public const int uiTableCellValue = 2131231556;
			
			public const int uiTableHeader = 2131231557;
			
			public const int uiTargetDate = 2131231558;
			
			public const int uiTargetEmployeeAvatar = 2131231559;
			
			public const int uiTargetEmployeeInfo = 2131231560;
			
			public const int uiTargetEmployeeName = 2131231561;
			
			public const int uiTargetEmployeePosition = 2131231562;
			
			public const int uiTargetValue = 2131231563;
			
			public const int uiTargetValueLabel = 2131231564;
			
			public const int uiTeamMyAppraisalHistoryTitle = 2131231565;
			
			public const int uiTeamMyAppraisalStatusTitle = 2131231566;
			
			public const int uiTextInputEditText = 2131231567;
			
			public const int uiThisMonthCourses = 2131231568;
			
			public const int uiThisMonthCoursesChart = 2131231569;
			
			public const int uiThisMonthCoursesValue = 2131231570;
			
			public const int uiThisWeekCourses = 2131231571;
			
			public const int uiThisWeekCoursesChart = 2131231572;
			
			public const int uiThisWeekCoursesValue = 2131231573;
			
			public const int uiTimeLine = 2131231574;
			
			public const int uiTimePicker = 2131231575;
			
			public const int uiTimePickerMainLayout = 2131231576;
			
			public const int uiTogglePaySlipDetails = 2131231577;
			
			public const int uiTrainingHistoryBodyLayout = 2131231578;
			
			public const int uiTrainingHistoryCardLayout = 2131231582;
			
			public const int uiTrainingHistoryCLASS_END_DATE = 2131231579;
			
			public const int uiTrainingHistoryCLASS_NAME = 2131231580;
			
			public const int uiTrainingHistoryCLASS_START_DATE = 2131231581;
			
			public const int uiTrainingHistoryDetails = 2131231584;
			
			public const int uiTrainingHistoryDURATION = 2131231583;
			
			public const int uiTrainingHistoryHeaderLayout = 2131231585;
			
			public const int uiTrainingHistoryIcon = 2131231586;
			
			public const int uiTrainingHistoryLine = 2131231587;
			
			public const int uiTrainingHistorySTATUS = 2131231588;
			
			public const int uiTrainingHistoryTitle = 2131231590;
			
			public const int uiTrainingHistoryToggle = 2131231591;
			
			public const int uiTrainingHistoryTRAINING_CENTER_CITY = 2131231589;
			
			public const int uiTransactionActionDelete = 2131231592;
			
			public const int uiTransactionActionDetails = 2131231593;
			
			public const int uiTransactionActionsToggleIcon = 2131231595;
			
			public const int uiTransactionActionUpdate = 2131231594;
			
			public const int uiTransactionIcon = 2131231596;
			
			public const int uiTransactionsMenuAdd = 2131231597;
			
			public const int uiVerifyCodeEntryTitle = 2131231598;
			
			public const int uiVerifyCodeMethods = 2131231599;
			
			public const int uiVerifyCodeRequestContent = 2131231600;
			
			public const int uiVerifyCodeRequestDesc = 2131231601;
			
			public const int uiVerifyCodeValue = 2131231602;
			
			public const int uiVerifyMethodEmail = 2131231603;
			
			public const int uiVerifyMethodSMS = 2131231604;
			
			public const int uiWorkItemDate = 2131231605;
			
			public const int uiWorkItemDetailsMainLayout = 2131231606;
			
			public const int uiWorkItemNotificationAction1 = 2131231607;
			
			public const int uiWorkItemNotificationAction10 = 2131231608;
			
			public const int uiWorkItemNotificationAction2 = 2131231609;
			
			public const int uiWorkItemNotificationAction3 = 2131231610;
			
			public const int uiWorkItemNotificationAction4 = 2131231611;
			
			public const int uiWorkItemNotificationAction5 = 2131231612;
			
			public const int uiWorkItemNotificationAction6 = 2131231613;
			
			public const int uiWorkItemNotificationAction7 = 2131231614;
			
			public const int uiWorkItemNotificationAction8 = 2131231615;
			
			public const int uiWorkItemNotificationAction9 = 2131231616;
			
			public const int uiWorkItemNotificationActionComments = 2131231617;
			
			public const int uiWorkItemNotificationActionError = 2131231618;
			
			public const int uiWorkItemNotificationActionsButtons = 2131231619;
			
			public const int uiWorkItemNotificationActionsButtonsScrollView = 2131231620;
			
			public const int uiWorkItemNotificationActionsLayout = 2131231621;
			
			public const int uiWorkItemNotificationNewResponder = 2131231622;
			
			public const int uiWorkItemSelectionError = 2131231626;
			
			public const int uiWorkItemSelectNewResponderAvatar = 2131231623;
			
			public const int uiWorkItemSelectNewResponderName = 2131231624;
			
			public const int uiWorkItemSelectNewResponderTitle = 2131231625;
			
			public const int uiWorkItemSenderAvatar = 2131231627;
			
			public const int uiWorkItemSenderAvatarSelectionMark = 2131231628;
			
			public const int uiWorkItemSenderName = 2131231629;
			
			public const int uiWorkItemsList = 2131231633;
			
			public const int uiWorkItemSubject = 2131231630;
			
			public const int uiWorkItemTime = 2131231631;
			
			public const int uiWorkItemTypeIcon = 2131231632;
			
			public const int uniform = 2131231642;
			
			public const int unlabeled = 2131231643;
			
			public const int up = 2131231644;
			
			public const int useLogo = 2131231645;
			
			public const int view_offset_helper = 2131231646;
			
			public const int visible = 2131231647;
			
			public const int wide = 2131231648;
			
			public const int withText = 2131231649;
			
			public const int wrap_content = 2131231650;
			
		}
	}
}
#pragma warning restore 1591
