#pragma warning disable 1591

namespace Melvovan.Droid {
    
    
    /// <summary>Automatically generated class to hold resource IDs.</summary>
    public partial class Resource {
        public partial class Id {
            static Id() {
                Android.Runtime.ResourceIdManager.UpdateIdValues();
            }
            
            private Id() {
            }
        }
        
        /// <summary>Integer resource</summary>
        public class Integer {
            
            // aapt resource value: 0x7f0b000b
            public const int Bots_settings_hoursBetweenTimestamps = 2131427339;
            
            // aapt resource value: 0x7f0b000c
            public const int Bots_settings_inputMaxLines = 2131427340;
            
            // aapt resource value: 0x7f0b000d
            public const int Bots_settings_notificationId = 2131427341;
            
            // aapt resource value: 0x7f0b0001
            public const int abc_config_activityDefaultDur = 2131427329;
            
            // aapt resource value: 0x7f0b0002
            public const int abc_config_activityShortDur = 2131427330;
            
            // aapt resource value: 0x7f0b0006
            public const int app_bar_elevation_anim_duration = 2131427334;
            
            // aapt resource value: 0x7f0b0007
            public const int bottom_sheet_slide_duration = 2131427335;
            
            // aapt resource value: 0x7f0b0003
            public const int cancel_button_image_alpha = 2131427331;
            
            // aapt resource value: 0x7f0b0004
            public const int config_tooltipAnimTime = 2131427332;
            
            // aapt resource value: 0x7f0b0005
            public const int design_snackbar_text_max_lines = 2131427333;
            
            // aapt resource value: 0x7f0b0000
            public const int google_play_services_version = 2131427328;
            
            // aapt resource value: 0x7f0b0008
            public const int hide_password_duration = 2131427336;
            
            // aapt resource value: 0x7f0b0009
            public const int show_password_duration = 2131427337;
            
            // aapt resource value: 0x7f0b000a
            public const int status_bar_notification_info_maxnum = 2131427338;
            
            static Integer() {
                Android.Runtime.ResourceIdManager.UpdateIdValues();
            }
            
            private Integer() {
            }
        }
        
        public class Layout {
            
            // aapt resource value: 0x7f040000
            public const int abc_action_bar_title_item = 2130968576;
            
            // aapt resource value: 0x7f040001
            public const int abc_action_bar_up_container = 2130968577;
            
            // aapt resource value: 0x7f040002
            public const int abc_action_menu_item_layout = 2130968578;
            
            // aapt resource value: 0x7f040003
            public const int abc_action_menu_layout = 2130968579;
            
            // aapt resource value: 0x7f040004
            public const int abc_action_mode_bar = 2130968580;
            
            // aapt resource value: 0x7f040005
            public const int abc_action_mode_close_item_material = 2130968581;
            
            // aapt resource value: 0x7f040006
            public const int abc_activity_chooser_view = 2130968582;
            
            // aapt resource value: 0x7f040007
            public const int abc_activity_chooser_view_list_item = 2130968583;
            
            // aapt resource value: 0x7f040008
            public const int abc_alert_dialog_button_bar_material = 2130968584;
            
            // aapt resource value: 0x7f040009
            public const int abc_alert_dialog_material = 2130968585;
            
            // aapt resource value: 0x7f04000a
            public const int abc_alert_dialog_title_material = 2130968586;
            
            // aapt resource value: 0x7f04000b
            public const int abc_dialog_title_material = 2130968587;
            
            // aapt resource value: 0x7f04000c
            public const int abc_expanded_menu_layout = 2130968588;
            
            // aapt resource value: 0x7f04000d
            public const int abc_list_menu_item_checkbox = 2130968589;
            
            // aapt resource value: 0x7f04000e
            public const int abc_list_menu_item_icon = 2130968590;
            
            // aapt resource value: 0x7f04000f
            public const int abc_list_menu_item_layout = 2130968591;
            
            // aapt resource value: 0x7f040010
            public const int abc_list_menu_item_radio = 2130968592;
            
            // aapt resource value: 0x7f040011
            public const int abc_popup_menu_header_item_layout = 2130968593;
            
            // aapt resource value: 0x7f040012
            public const int abc_popup_menu_item_layout = 2130968594;
            
            // aapt resource value: 0x7f040013
            public const int abc_screen_content_include = 2130968595;
            
            // aapt resource value: 0x7f040014
            public const int abc_screen_simple = 2130968596;
            
            // aapt resource value: 0x7f040015
            public const int abc_screen_simple_overlay_action_mode = 2130968597;
            
            // aapt resource value: 0x7f040016
            public const int abc_screen_toolbar = 2130968598;
            
            // aapt resource value: 0x7f040017
            public const int abc_search_dropdown_item_icons_2line = 2130968599;
            
            // aapt resource value: 0x7f040018
            public const int abc_search_view = 2130968600;
            
            // aapt resource value: 0x7f040019
            public const int abc_select_dialog_material = 2130968601;
            
            // aapt resource value: 0x7f04001a
            public const int about = 2130968602;
            
            // aapt resource value: 0x7f04001b
            public const int approver_employee_item = 2130968603;
            
            // aapt resource value: 0x7f04001c
            public const int approvers_list = 2130968604;
            
            // aapt resource value: 0x7f04001d
            public const int attachment_row = 2130968605;
            
            // aapt resource value: 0x7f04001e
            public const int attachment_row_notification = 2130968606;
            
            // aapt resource value: 0x7f04001f
            public const int bots_activity_conversation = 2130968607;
            
            // aapt resource value: 0x7f040020
            public const int bots_activity_image = 2130968608;
            
            // aapt resource value: 0x7f040021
            public const int bots_bg_darkener = 2130968609;
            
            // aapt resource value: 0x7f040022
            public const int bots_dialog_confirm_photo = 2130968610;
            
            // aapt resource value: 0x7f040023
            public const int bots_fragment_conversation = 2130968611;
            
            // aapt resource value: 0x7f040024
            public const int bots_fragment_stripe = 2130968612;
            
            // aapt resource value: 0x7f040025
            public const int bots_fragment_webview = 2130968613;
            
            // aapt resource value: 0x7f040026
            public const int bots_list_message_header = 2130968614;
            
            // aapt resource value: 0x7f040027
            public const int bots_list_message_item = 2130968615;
            
            // aapt resource value: 0x7f040028
            public const int bots_list_message_typing_activity = 2130968616;
            
            // aapt resource value: 0x7f040029
            public const int calendar = 2130968617;
            
            // aapt resource value: 0x7f04002a
            public const int calendar_day = 2130968618;
            
            // aapt resource value: 0x7f04002b
            public const int calendar_month = 2130968619;
            
            // aapt resource value: 0x7f04002c
            public const int calendar_plot_area = 2130968620;
            
            // aapt resource value: 0x7f04002d
            public const int count_badge = 2130968621;
            
            // aapt resource value: 0x7f04002e
            public const int design_bottom_navigation_item = 2130968622;
            
            // aapt resource value: 0x7f04002f
            public const int design_bottom_sheet_dialog = 2130968623;
            
            // aapt resource value: 0x7f040030
            public const int design_layout_snackbar = 2130968624;
            
            // aapt resource value: 0x7f040031
            public const int design_layout_snackbar_include = 2130968625;
            
            // aapt resource value: 0x7f040032
            public const int design_layout_tab_icon = 2130968626;
            
            // aapt resource value: 0x7f040033
            public const int design_layout_tab_text = 2130968627;
            
            // aapt resource value: 0x7f040034
            public const int design_menu_item_action_area = 2130968628;
            
            // aapt resource value: 0x7f040035
            public const int design_navigation_item = 2130968629;
            
            // aapt resource value: 0x7f040036
            public const int design_navigation_item_header = 2130968630;
            
            // aapt resource value: 0x7f040037
            public const int design_navigation_item_separator = 2130968631;
            
            // aapt resource value: 0x7f040038
            public const int design_navigation_item_subheader = 2130968632;
            
            // aapt resource value: 0x7f040039
            public const int design_navigation_menu = 2130968633;
            
            // aapt resource value: 0x7f04003a
            public const int design_navigation_menu_item = 2130968634;
            
            // aapt resource value: 0x7f04003b
            public const int design_text_input_password_icon = 2130968635;
            
            // aapt resource value: 0x7f04003c
            public const int dialog_generic_message = 2130968636;
            
            // aapt resource value: 0x7f04003d
            public const int dialog_title = 2130968637;
            
            // aapt resource value: 0x7f04003e
            public const int employee_absence_history = 2130968638;
            
            // aapt resource value: 0x7f04003f
            public const int employee_absence_history_card = 2130968639;
            
            // aapt resource value: 0x7f040040
            public const int employee_absence_history_row = 2130968640;
            
            // aapt resource value: 0x7f040041
            public const int employee_accrual_balances_card = 2130968641;
            
            // aapt resource value: 0x7f040042
            public const int employee_appraisal_history = 2130968642;
            
            // aapt resource value: 0x7f040043
            public const int employee_appraisal_history_card = 2130968643;
            
            // aapt resource value: 0x7f040044
            public const int employee_appraisal_history_row = 2130968644;
            
            // aapt resource value: 0x7f040045
            public const int employee_basic_salary_history = 2130968645;
            
            // aapt resource value: 0x7f040046
            public const int employee_basic_salary_history_card = 2130968646;
            
            // aapt resource value: 0x7f040047
            public const int employee_basic_salary_history_row = 2130968647;
            
            // aapt resource value: 0x7f040048
            public const int employee_concurrent_output = 2130968648;
            
            // aapt resource value: 0x7f040049
            public const int employee_concurrent_output_row = 2130968649;
            
            // aapt resource value: 0x7f04004a
            public const int employee_dashboard = 2130968650;
            
            // aapt resource value: 0x7f04004b
            public const int employee_learning = 2130968651;
            
            // aapt resource value: 0x7f04004c
            public const int employee_learning_announcement_row = 2130968652;
            
            // aapt resource value: 0x7f04004d
            public const int employee_learning_announcements = 2130968653;
            
            // aapt resource value: 0x7f04004e
            public const int employee_learning_calendar = 2130968654;
            
            // aapt resource value: 0x7f04004f
            public const int employee_learning_catalog = 2130968655;
            
            // aapt resource value: 0x7f040050
            public const int employee_learning_course_play = 2130968656;
            
            // aapt resource value: 0x7f040051
            public const int employee_learning_course_row = 2130968657;
            
            // aapt resource value: 0x7f040052
            public const int employee_learning_courses = 2130968658;
            
            // aapt resource value: 0x7f040053
            public const int employee_learning_dashboard = 2130968659;
            
            // aapt resource value: 0x7f040054
            public const int employee_learning_history_courses_card = 2130968660;
            
            // aapt resource value: 0x7f040055
            public const int employee_learning_iLearning_courses_card = 2130968661;
            
            // aapt resource value: 0x7f040056
            public const int employee_learning_scheduled_courses_card = 2130968662;
            
            // aapt resource value: 0x7f040057
            public const int employee_multi_notification_action = 2130968663;
            
            // aapt resource value: 0x7f040058
            public const int employee_notification_action_comments = 2130968664;
            
            // aapt resource value: 0x7f040059
            public const int employee_notification_details = 2130968665;
            
            // aapt resource value: 0x7f04005a
            public const int employee_notification_history = 2130968666;
            
            // aapt resource value: 0x7f04005b
            public const int employee_pay_slip_card = 2130968667;
            
            // aapt resource value: 0x7f04005c
            public const int employee_pay_slip_details = 2130968668;
            
            // aapt resource value: 0x7f04005d
            public const int employee_pay_slip_details_row = 2130968669;
            
            // aapt resource value: 0x7f04005e
            public const int employee_pay_slip_row = 2130968670;
            
            // aapt resource value: 0x7f04005f
            public const int employee_pay_slips = 2130968671;
            
            // aapt resource value: 0x7f040060
            public const int employee_pending_request_row = 2130968672;
            
            // aapt resource value: 0x7f040061
            public const int employee_pending_requests = 2130968673;
            
            // aapt resource value: 0x7f040062
            public const int employee_personal_info = 2130968674;
            
            // aapt resource value: 0x7f040063
            public const int employee_subordinate_card = 2130968675;
            
            // aapt resource value: 0x7f040064
            public const int employee_subordinate_dashboards = 2130968676;
            
            // aapt resource value: 0x7f040065
            public const int employee_subordinate_row = 2130968677;
            
            // aapt resource value: 0x7f040066
            public const int employee_subordinates = 2130968678;
            
            // aapt resource value: 0x7f040067
            public const int employee_training_history = 2130968679;
            
            // aapt resource value: 0x7f040068
            public const int employee_training_history_card = 2130968680;
            
            // aapt resource value: 0x7f040069
            public const int employee_training_history_row = 2130968681;
            
            // aapt resource value: 0x7f04006a
            public const int employee_transaction_actions = 2130968682;
            
            // aapt resource value: 0x7f04006b
            public const int employee_transaction_details = 2130968683;
            
            // aapt resource value: 0x7f04006c
            public const int employee_transaction_row = 2130968684;
            
            // aapt resource value: 0x7f04006d
            public const int employee_transactions = 2130968685;
            
            // aapt resource value: 0x7f04006e
            public const int employee_work_item_action_button = 2130968686;
            
            // aapt resource value: 0x7f04006f
            public const int employee_work_item_row = 2130968687;
            
            // aapt resource value: 0x7f040070
            public const int employee_work_item_single_action = 2130968688;
            
            // aapt resource value: 0x7f040071
            public const int employee_work_items = 2130968689;
            
            // aapt resource value: 0x7f040072
            public const int employee_work_items_mass_actions_summary = 2130968690;
            
            // aapt resource value: 0x7f040073
            public const int employees_list = 2130968691;
            
            // aapt resource value: 0x7f040074
            public const int employees_list_row = 2130968692;
            
            // aapt resource value: 0x7f040075
            public const int field_row = 2130968693;
            
            // aapt resource value: 0x7f040076
            public const int home = 2130968694;
            
            // aapt resource value: 0x7f040077
            public const int Instruction_message_dialog = 2130968695;
            
            // aapt resource value: 0x7f040078
            public const int list_of_values = 2130968696;
            
            // aapt resource value: 0x7f040079
            public const int list_of_values_row = 2130968697;
            
            // aapt resource value: 0x7f04007a
            public const int login = 2130968698;
            
            // aapt resource value: 0x7f04007b
            public const int navigation_view_header = 2130968699;
            
            // aapt resource value: 0x7f04007c
            public const int no_data_layout = 2130968700;
            
            // aapt resource value: 0x7f04007d
            public const int notification_action = 2130968701;
            
            // aapt resource value: 0x7f04007e
            public const int notification_action_tombstone = 2130968702;
            
            // aapt resource value: 0x7f04007f
            public const int notification_media_action = 2130968703;
            
            // aapt resource value: 0x7f040080
            public const int notification_media_cancel_action = 2130968704;
            
            // aapt resource value: 0x7f040081
            public const int notification_template_big_media = 2130968705;
            
            // aapt resource value: 0x7f040082
            public const int notification_template_big_media_custom = 2130968706;
            
            // aapt resource value: 0x7f040083
            public const int notification_template_big_media_narrow = 2130968707;
            
            // aapt resource value: 0x7f040084
            public const int notification_template_big_media_narrow_custom = 2130968708;
            
            // aapt resource value: 0x7f040085
            public const int notification_template_custom_big = 2130968709;
            
            // aapt resource value: 0x7f040086
            public const int notification_template_icon_group = 2130968710;
            
            // aapt resource value: 0x7f040087
            public const int notification_template_lines_media = 2130968711;
            
            // aapt resource value: 0x7f040088
            public const int notification_template_media = 2130968712;
            
            // aapt resource value: 0x7f040089
            public const int notification_template_media_custom = 2130968713;
            
            // aapt resource value: 0x7f04008a
            public const int notification_template_part_chronometer = 2130968714;
            
            // aapt resource value: 0x7f04008b
            public const int notification_template_part_time = 2130968715;
            
            // aapt resource value: 0x7f04008c
            public const int popup_list_item = 2130968716;
            
            // aapt resource value: 0x7f04008d
            public const int profile = 2130968717;
            
            // aapt resource value: 0x7f04008e
            public const int progress_bar_layout = 2130968718;
            
            // aapt resource value: 0x7f04008f
            public const int second_level_auth_code_request = 2130968719;
            
            // aapt resource value: 0x7f040090
            public const int second_level_auth_verify_code_entry = 2130968720;
            
            // aapt resource value: 0x7f040091
            public const int select_dialog_item_material = 2130968721;
            
            // aapt resource value: 0x7f040092
            public const int select_dialog_multichoice_material = 2130968722;
            
            // aapt resource value: 0x7f040093
            public const int select_dialog_singlechoice_material = 2130968723;
            
            // aapt resource value: 0x7f040094
            public const int self_service = 2130968724;
            
            // aapt resource value: 0x7f040095
            public const int self_service_field = 2130968725;
            
            // aapt resource value: 0x7f040096
            public const int self_services_list = 2130968726;
            
            // aapt resource value: 0x7f040097
            public const int self_services_list_row = 2130968727;
            
            // aapt resource value: 0x7f040098
            public const int service_url = 2130968728;
            
            // aapt resource value: 0x7f040099
            public const int settings = 2130968729;
            
            // aapt resource value: 0x7f04009a
            public const int short_profile = 2130968730;
            
            // aapt resource value: 0x7f04009b
            public const int spinner_item = 2130968731;
            
            // aapt resource value: 0x7f04009c
            public const int support_simple_spinner_dropdown_item = 2130968732;
            
            // aapt resource value: 0x7f04009d
            public const int tab_strip = 2130968733;
            
            // aapt resource value: 0x7f04009e
            public const int table_cell = 2130968734;
            
            // aapt resource value: 0x7f04009f
            public const int table_header_cell = 2130968735;
            
            // aapt resource value: 0x7f0400a0
            public const int text_input_layout = 2130968736;
            
            // aapt resource value: 0x7f0400a1
            public const int time_picker = 2130968737;
            
            // aapt resource value: 0x7f0400a2
            public const int tooltip = 2130968738;
            
            // aapt resource value: 0x7f0400a3
            public const int upload_file_dialog = 2130968739;
            
            // aapt resource value: 0x7f0400a4
            public const int zxingscanneractivitylayout = 2130968740;
            
            // aapt resource value: 0x7f0400a5
            public const int zxingscannerfragmentlayout = 2130968741;
            
            static Layout() {
                Android.Runtime.ResourceIdManager.UpdateIdValues();
            }
            
            private Layout() {
            }
        }
        
        public class Menu {
            
            // aapt resource value: 0x7f0f0000
            public const int home_menu = 2131689472;
            
            // aapt resource value: 0x7f0f0001
            public const int navigation_view_menu = 2131689473;
            
            // aapt resource value: 0x7f0f0002
            public const int transactions_menu = 2131689474;
            
            static Menu() {
                Android.Runtime.ResourceIdManager.UpdateIdValues();
            }
            
            private Menu() {
            }
        }
        
        public class Mipmap {
            
            // aapt resource value: 0x7f030000
            public const int ic_launcher = 2130903040;
            
            static Mipmap() {
                Android.Runtime.ResourceIdManager.UpdateIdValues();
            }
            
            private Mipmap() {
            }
        }
        
        public class String {
            
            // aapt resource value: 0x7f0800b5
            public const int ACTUAL_JOB_NAME = 2131230901;
            
            // aapt resource value: 0x7f0800b7
            public const int ACTUAL_ORG_NAME = 2131230903;
            
            // aapt resource value: 0x7f0800ac
            public const int AREA_NAME = 2131230892;
            
            // aapt resource value: 0x7f080098
            public const int About = 2131230872;
            
            // aapt resource value: 0x7f0800f1
            public const int AccountLockedSecondLevelAuth = 2131230961;
            
            // aapt resource value: 0x7f0800e1
            public const int Action = 2131230945;
            
            // aapt resource value: 0x7f08012f
            public const int Add = 2131231023;
            
            // aapt resource value: 0x7f0800fc
            public const int AllPaySlips = 2131230972;
            
            // aapt resource value: 0x7f080126
            public const int And = 2131231014;
            
            // aapt resource value: 0x7f08016e
            public const int AppApiVersionMismatch = 2131231086;
            
            // aapt resource value: 0x7f080172
            public const int AppVersion = 2131231090;
            
            // aapt resource value: 0x7f080109
            public const int AttachmentDescription = 2131230985;
            
            // aapt resource value: 0x7f080150
            public const int AttachmentMaxSizeError = 2131231056;
            
            // aapt resource value: 0x7f080152
            public const int AttachmentSingleUploadError = 2131231058;
            
            // aapt resource value: 0x7f080108
            public const int AttachmentTitle = 2131230984;
            
            // aapt resource value: 0x7f080107
            public const int Attachments = 2131230983;
            
            // aapt resource value: 0x7f08014f
            public const int AttachmentsMaxError = 2131231055;
            
            // aapt resource value: 0x7f08014e
            public const int AttachmentsMinError = 2131231054;
            
            // aapt resource value: 0x7f080151
            public const int AttachmentsUploadError = 2131231057;
            
            // aapt resource value: 0x7f0800bc
            public const int BANK_BRANCH_NAME = 2131230908;
            
            // aapt resource value: 0x7f0800bb
            public const int BANK_NAME = 2131230907;
            
            // aapt resource value: 0x7f0800d9
            public const int BEGIN_DATE = 2131230937;
            
            // aapt resource value: 0x7f0800a3
            public const int BIRTH_DATE = 2131230883;
            
            // aapt resource value: 0x7f0800a8
            public const int BLOOD_TYPE = 2131230888;
            
            // aapt resource value: 0x7f0800bf
            public const int BasicInfo = 2131230911;
            
            // aapt resource value: 0x7f08011a
            public const int BasicSalary = 2131231002;
            
            // aapt resource value: 0x7f080171
            public const int MelvovanCopyright = 2131231089;
            
            // aapt resource value: 0x7f080043
            public const int Bots_activityConversation = 2131230787;
            
            // aapt resource value: 0x7f08004b
            public const int Bots_btnCamera = 2131230795;
            
            // aapt resource value: 0x7f08004c
            public const int Bots_btnChangeCard = 2131230796;
            
            // aapt resource value: 0x7f08004d
            public const int Bots_btnPayNow = 2131230797;
            
            // aapt resource value: 0x7f08004e
            public const int Bots_btnPaymentCompleted = 2131230798;
            
            // aapt resource value: 0x7f080044
            public const int Bots_btnSend = 2131230788;
            
            // aapt resource value: 0x7f08004f
            public const int Bots_chooseFromLibrary = 2131230799;
            
            // aapt resource value: 0x7f080050
            public const int Bots_chooseOption = 2131230800;
            
            // aapt resource value: 0x7f080051
            public const int Bots_creditErrorMessage = 2131230801;
            
            // aapt resource value: 0x7f080052
            public const int Bots_creditMessage = 2131230802;
            
            // aapt resource value: 0x7f080045
            public const int Bots_errorCouldNotConnect = 2131230789;
            
            // aapt resource value: 0x7f080053
            public const int Bots_errorPostback = 2131230803;
            
            // aapt resource value: 0x7f080046
            public const int Bots_errorSendingMessage = 2131230790;
            
            // aapt resource value: 0x7f080047
            public const int Bots_errorUserOffline = 2131230791;
            
            // aapt resource value: 0x7f080054
            public const int Bots_imageUploadRetry = 2131230804;
            
            // aapt resource value: 0x7f08005c
            public const int Bots_locationSendingFailed = 2131230812;
            
            // aapt resource value: 0x7f08005d
            public const int Bots_locationServicesDenied = 2131230813;
            
            // aapt resource value: 0x7f08005e
            public const int Bots_locationServicesDeniedTitle = 2131230814;
            
            // aapt resource value: 0x7f080048
            public const int Bots_messageHint = 2131230792;
            
            // aapt resource value: 0x7f08005f
            public const int Bots_messageStatusDelivered = 2131230815;
            
            // aapt resource value: 0x7f080060
            public const int Bots_messageStatusSeen = 2131230816;
            
            // aapt resource value: 0x7f080061
            public const int Bots_openSettings = 2131230817;
            
            // aapt resource value: 0x7f080055
            public const int Bots_problemGettingPhoto = 2131230805;
            
            // aapt resource value: 0x7f080056
            public const int Bots_problemLaunchingCamera = 2131230806;
            
            // aapt resource value: 0x7f080057
            public const int Bots_problemSavingPhoto = 2131230807;
            
            // aapt resource value: 0x7f080062
            public const int Bots_relativeTimeDay = 2131230818;
            
            // aapt resource value: 0x7f080063
            public const int Bots_relativeTimeHour = 2131230819;
            
            // aapt resource value: 0x7f080064
            public const int Bots_relativeTimeJustNow = 2131230820;
            
            // aapt resource value: 0x7f080065
            public const int Bots_relativeTimeMinute = 2131230821;
            
            // aapt resource value: 0x7f080058
            public const int Bots_savedCreditMessage = 2131230808;
            
            // aapt resource value: 0x7f080066
            public const int Bots_send = 2131230822;
            
            // aapt resource value: 0x7f080067
            public const int Bots_sendPhoto = 2131230823;
            
            // aapt resource value: 0x7f080068
            public const int Bots_sendingMessage = 2131230824;
            
            // aapt resource value: 0x7f080069
            public const int Bots_settings_fileProvider = 2131230825;
            
            // aapt resource value: 0x7f08006a
            public const int Bots_settings_notificationChannelId = 2131230826;
            
            // aapt resource value: 0x7f08006b
            public const int Bots_settings_notificationChannelName = 2131230827;
            
            // aapt resource value: 0x7f08006c
            public const int Bots_settings_notificationIntent = 2131230828;
            
            // aapt resource value: 0x7f08006d
            public const int Bots_settings_notificationTag = 2131230829;
            
            // aapt resource value: 0x7f08006e
            public const int Bots_settings_shortTimestampFormat = 2131230830;
            
            // aapt resource value: 0x7f080059
            public const int Bots_settings_timestampFormat = 2131230809;
            
            // aapt resource value: 0x7f080049
            public const int Bots_startOfConversation = 2131230793;
            
            // aapt resource value: 0x7f08005a
            public const int Bots_takePhoto = 2131230810;
            
            // aapt resource value: 0x7f08006f
            public const int Bots_unsupportedActionType = 2131230831;
            
            // aapt resource value: 0x7f080070
            public const int Bots_unsupportedMessageType = 2131230832;
            
            // aapt resource value: 0x7f08005b
            public const int Bots_useLastPhoto = 2131230811;
            
            // aapt resource value: 0x7f080071
            public const int Bots_webviewLoading = 2131230833;
            
            // aapt resource value: 0x7f08004a
            public const int Bots_welcome = 2131230794;
            
            // aapt resource value: 0x7f08010b
            public const int BrowseFile = 2131230987;
            
            // aapt resource value: 0x7f0800ad
            public const int CITY_NAME = 2131230893;
            
            // aapt resource value: 0x7f0800ae
            public const int COUNTRY_NAME = 2131230894;
            
            // aapt resource value: 0x7f0800b9
            public const int CURRENT_HIRE_DATE = 2131230905;
            
            // aapt resource value: 0x7f080088
            public const int Cancel = 2131230856;
            
            // aapt resource value: 0x7f0800d3
            public const int CannotSubmitSelfServiceRequest = 2131230931;
            
            // aapt resource value: 0x7f080139
            public const int ChangeEmployeePicture = 2131231033;
            
            // aapt resource value: 0x7f080147
            public const int ChangeServiceUrlWarning = 2131231047;
            
            // aapt resource value: 0x7f08007c
            public const int CheckingCredentials = 2131230844;
            
            // aapt resource value: 0x7f080174
            public const int Close = 2131231092;
            
            // aapt resource value: 0x7f0800e4
            public const int Comments = 2131230948;
            
            // aapt resource value: 0x7f080113
            public const int CommonComment = 2131230995;
            
            // aapt resource value: 0x7f080128
            public const int ConcurrentOutput = 2131231016;
            
            // aapt resource value: 0x7f080136
            public const int Connect = 2131231030;
            
            // aapt resource value: 0x7f0800c0
            public const int ContactInfo = 2131230912;
            
            // aapt resource value: 0x7f080168
            public const int CourseDueDate = 2131231080;
            
            // aapt resource value: 0x7f08016a
            public const int CourseEndDate = 2131231082;
            
            // aapt resource value: 0x7f080169
            public const int CourseStartDate = 2131231081;
            
            // aapt resource value: 0x7f080120
            public const int CreateRequest = 2131231008;
            
            // aapt resource value: 0x7f0800da
            public const int DUE_DATE = 2131230938;
            
            // aapt resource value: 0x7f08012a
            public const int Dashboard = 2131231018;
            
            // aapt resource value: 0x7f080103
            public const int DayNameFriday = 2131230979;
            
            // aapt resource value: 0x7f0800ff
            public const int DayNameMonday = 2131230975;
            
            // aapt resource value: 0x7f0800fd
            public const int DayNameSaturday = 2131230973;
            
            // aapt resource value: 0x7f0800fe
            public const int DayNameSunday = 2131230974;
            
            // aapt resource value: 0x7f080102
            public const int DayNameThursday = 2131230978;
            
            // aapt resource value: 0x7f080100
            public const int DayNameTuesday = 2131230976;
            
            // aapt resource value: 0x7f080101
            public const int DayNameWednesday = 2131230977;
            
            // aapt resource value: 0x7f080123
            public const int Days = 2131231011;
            
            // aapt resource value: 0x7f080155
            public const int Delete = 2131231061;
            
            // aapt resource value: 0x7f080122
            public const int DeleteRequest = 2131231010;
            
            // aapt resource value: 0x7f080130
            public const int Details = 2131231024;
            
            // aapt resource value: 0x7f08016f
            public const int DevicePushNotificationsNotSupported = 2131231087;
            
            // aapt resource value: 0x7f080153
            public const int Download = 2131231059;
            
            // aapt resource value: 0x7f08015a
            public const int Downloading = 2131231066;
            
            // aapt resource value: 0x7f08011f
            public const int DownloadingAttachment = 2131231007;
            
            // aapt resource value: 0x7f0800ab
            public const int EMAIL = 2131230891;
            
            // aapt resource value: 0x7f0800a2
            public const int EMPLOYEE_FULL_NAME = 2131230882;
            
            // aapt resource value: 0x7f08009d
            public const int EMPLOYEE_ID = 2131230877;
            
            // aapt resource value: 0x7f080154
            public const int Edit = 2131231060;
            
            // aapt resource value: 0x7f0800f3
            public const int EmployeeInfoNotFound = 2131230963;
            
            // aapt resource value: 0x7f0800c1
            public const int EmploymentInfo = 2131230913;
            
            // aapt resource value: 0x7f0800f0
            public const int EmptyToken = 2131230960;
            
            // aapt resource value: 0x7f08007b
            public const int EnterCredentials = 2131230843;
            
            // aapt resource value: 0x7f080077
            public const int EnterServiceUrl = 2131230839;
            
            // aapt resource value: 0x7f080092
            public const int Error = 2131230866;
            
            // aapt resource value: 0x7f080135
            public const int ErrorApplyingTheme = 2131231029;
            
            // aapt resource value: 0x7f080134
            public const int ErrorGettingRootView = 2131231028;
            
            // aapt resource value: 0x7f080137
            public const int ErrorInitializingApplicationSettings = 2131231031;
            
            // aapt resource value: 0x7f080181
            public const int ErrorSendingVerificationCode = 2131231105;
            
            // aapt resource value: 0x7f080133
            public const int ErrorUploadingAttachments = 2131231027;
            
            // aapt resource value: 0x7f080182
            public const int ErrorVerifyingVerificationCode = 2131231106;
            
            // aapt resource value: 0x7f080148
            public const int Escalate = 2131231048;
            
            // aapt resource value: 0x7f08014b
            public const int EscalationRequestSubmittedSuccessfuly = 2131231051;
            
            // aapt resource value: 0x7f080114
            public const int Execute = 2131230996;
            
            // aapt resource value: 0x7f08009c
            public const int ExitSure = 2131230876;
            
            // aapt resource value: 0x7f0800f9
            public const int ExpiredVerificationCode = 2131230969;
            
            // aapt resource value: 0x7f0800b8
            public const int FIRST_HIRE_DATE = 2131230904;
            
            // aapt resource value: 0x7f0800d7
            public const int FROM_USER = 2131230935;
            
            // aapt resource value: 0x7f0800af
            public const int FULL_ADDRESS = 2131230895;
            
            // aapt resource value: 0x7f080186
            public const int FYA = 2131231110;
            
            // aapt resource value: 0x7f080185
            public const int FYI = 2131231109;
            
            // aapt resource value: 0x7f080170
            public const int FailedProcessPicture = 2131231088;
            
            // aapt resource value: 0x7f0800d4
            public const int FatalErrorSubmitSelfServiceRequest = 2131230932;
            
            // aapt resource value: 0x7f08010a
            public const int File = 2131230986;
            
            // aapt resource value: 0x7f08013d
            public const int FingerprintAuthentication = 2131231037;
            
            // aapt resource value: 0x7f08013e
            public const int FingerprintAuthenticationInstructions = 2131231038;
            
            // aapt resource value: 0x7f080142
            public const int FingerprintAuthenticationNotAvailable = 2131231042;
            
            // aapt resource value: 0x7f080140
            public const int FingerprintAuthenticationResultError = 2131231040;
            
            // aapt resource value: 0x7f080141
            public const int FingerprintAuthenticationResultHelp = 2131231041;
            
            // aapt resource value: 0x7f08013f
            public const int FingerprintAuthenticationResultOk = 2131231039;
            
            // aapt resource value: 0x7f0800d2
            public const int FixSelfServiceErrors = 2131230930;
            
            // aapt resource value: 0x7f080184
            public const int GeneralNotifications = 2131231108;
            
            // aapt resource value: 0x7f080143
            public const int GeneralSettings = 2131231043;
            
            // aapt resource value: 0x7f08017e
            public const int GenericErrorMessage = 2131231102;
            
            // aapt resource value: 0x7f08017a
            public const int GetInstructions = 2131231098;
            
            // aapt resource value: 0x7f08009a
            public const int Hello = 2131230874;
            
            // aapt resource value: 0x7f080104
            public const int HijriCalendar = 2131230980;
            
            // aapt resource value: 0x7f080091
            public const int Home = 2131230865;
            
            // aapt resource value: 0x7f080124
            public const int Hours = 2131231012;
            
            // aapt resource value: 0x7f0800ba
            public const int IBAN = 2131230906;
            
            // aapt resource value: 0x7f0800a1
            public const int ID_NUMBER = 2131230881;
            
            // aapt resource value: 0x7f0800a0
            public const int IQAMA_NO = 2131230880;
            
            // aapt resource value: 0x7f0800c6
            public const int In = 2131230918;
            
            // aapt resource value: 0x7f080119
            public const int Information = 2131231001;
            
            // aapt resource value: 0x7f08017b
            public const int Instructions = 2131231099;
            
            // aapt resource value: 0x7f0800c5
            public const int InterfaceLanguage = 2131230917;
            
            // aapt resource value: 0x7f08008e
            public const int InternalServerError = 2131230862;
            
            // aapt resource value: 0x7f08007d
            public const int InvalidCredentials = 2131230845;
            
            // aapt resource value: 0x7f0800cc
            public const int InvalidDate = 2131230924;
            
            // aapt resource value: 0x7f0800ce
            public const int InvalidEntry = 2131230926;
            
            // aapt resource value: 0x7f0800f2
            public const int InvalidLoginRequest = 2131230962;
            
            // aapt resource value: 0x7f0800cb
            public const int InvalidNumber = 2131230923;
            
            // aapt resource value: 0x7f0800f4
            public const int InvalidSecondLevelAuthMethod = 2131230964;
            
            // aapt resource value: 0x7f0800cd
            public const int InvalidTime = 2131230925;
            
            // aapt resource value: 0x7f080090
            public const int InvalidToken = 2131230864;
            
            // aapt resource value: 0x7f08008c
            public const int InvalidUrl = 2131230860;
            
            // aapt resource value: 0x7f0800f8
            public const int InvalidVerificationCode = 2131230968;
            
            // aapt resource value: 0x7f0800f7
            public const int InvalidVerificationCodeToken = 2131230967;
            
            // aapt resource value: 0x7f080105
            public const int ItemsCount = 2131230981;
            
            // aapt resource value: 0x7f0800b4
            public const int JOB_NAME = 2131230900;
            
            // aapt resource value: 0x7f0800b3
            public const int JOB_NO = 2131230899;
            
            // aapt resource value: 0x7f0800b6
            public const int JOB_ORG_NAME = 2131230902;
            
            // aapt resource value: 0x7f08014c
            public const int LastApprover = 2131231052;
            
            // aapt resource value: 0x7f080167
            public const int Later = 2131231079;
            
            // aapt resource value: 0x7f080164
            public const int LearningAnnouncements = 2131231076;
            
            // aapt resource value: 0x7f08015f
            public const int LearningCalendar = 2131231071;
            
            // aapt resource value: 0x7f080160
            public const int LearningCatalog = 2131231072;
            
            // aapt resource value: 0x7f08015e
            public const int LearningDashboard = 2131231070;
            
            // aapt resource value: 0x7f080163
            public const int LearningHistoryCourses = 2131231075;
            
            // aapt resource value: 0x7f08015d
            public const int LearningHome = 2131231069;
            
            // aapt resource value: 0x7f080162
            public const int LearningScheduledCourses = 2131231074;
            
            // aapt resource value: 0x7f080161
            public const int LearningiLearningCourses = 2131231073;
            
            // aapt resource value: 0x7f080176
            public const int LessDetails = 2131231094;
            
            // aapt resource value: 0x7f080173
            public const int LicensedTo = 2131231091;
            
            // aapt resource value: 0x7f08017c
            public const int LoadMore = 2131231100;
            
            // aapt resource value: 0x7f0800be
            public const int Loading = 2131230910;
            
            // aapt resource value: 0x7f08017d
            public const int LoadingData = 2131231101;
            
            // aapt resource value: 0x7f080131
            public const int LoggingOut = 2131231025;
            
            // aapt resource value: 0x7f08008f
            public const int LoginError = 2131230863;
            
            // aapt resource value: 0x7f080080
            public const int LoginPlatformProhibited = 2131230848;
            
            // aapt resource value: 0x7f08007a
            public const int LoginWelcome = 2131230842;
            
            // aapt resource value: 0x7f080099
            public const int Logout = 2131230873;
            
            // aapt resource value: 0x7f080177
            public const int LogoutWarning = 2131231095;
            
            // aapt resource value: 0x7f0800a9
            public const int MOBILE = 2131230889;
            
            // aapt resource value: 0x7f080188
            public const int MOREINFO = 2131231112;
            
            // aapt resource value: 0x7f080074
            public const int MainFont = 2131230836;
            
            // aapt resource value: 0x7f080075
            public const int MainFontBold = 2131230837;
            
            // aapt resource value: 0x7f080112
            public const int MassNotificationActionsNoResponder = 2131230994;
            
            // aapt resource value: 0x7f080111
            public const int MassNotificationActionsNoSelectedAction = 2131230993;
            
            // aapt resource value: 0x7f080110
            public const int MassNotificationActionsNoSelectedItems = 2131230992;
            
            // aapt resource value: 0x7f080116
            public const int MassNotificationActionsSummary = 2131230998;
            
            // aapt resource value: 0x7f080118
            public const int MassNotificationActionsSummaryFailed = 2131231000;
            
            // aapt resource value: 0x7f080117
            public const int MassNotificationActionsSummarySucess = 2131230999;
            
            // aapt resource value: 0x7f080125
            public const int Minutes = 2131231013;
            
            // aapt resource value: 0x7f08007e
            public const int MissingUserResponsibilities = 2131230846;
            
            // aapt resource value: 0x7f0800f6
            public const int MissingVerificationCodeData = 2131230966;
            
            // aapt resource value: 0x7f0800c4
            public const int MonthlySalary = 2131230916;
            
            // aapt resource value: 0x7f080175
            public const int MoreDetails = 2131231093;
            
            // aapt resource value: 0x7f080094
            public const int MyDashboard = 2131230868;
            
            // aapt resource value: 0x7f080093
            public const int MyProfile = 2131230867;
            
            // aapt resource value: 0x7f080096
            public const int MySubordinates = 2131230870;
            
            // aapt resource value: 0x7f080095
            public const int MyWorkItems = 2131230869;
            
            // aapt resource value: 0x7f0800a4
            public const int NATIONALITY_NAME = 2131230884;
            
            // aapt resource value: 0x7f08009f
            public const int NATIONAL_NO = 2131230879;
            
            // aapt resource value: 0x7f0800db
            public const int NOTIFICATION_ID = 2131230939;
            
            // aapt resource value: 0x7f08010d
            public const int NewResponderTitle = 2131230989;
            
            // aapt resource value: 0x7f08014d
            public const int NextApprover = 2131231053;
            
            // aapt resource value: 0x7f0800e0
            public const int No = 2131230944;
            
            // aapt resource value: 0x7f080180
            public const int NoChangesToSelfServiceForm = 2131231104;
            
            // aapt resource value: 0x7f0800c9
            public const int NoData = 2131230921;
            
            // aapt resource value: 0x7f08010c
            public const int NoResponderSelected = 2131230988;
            
            // aapt resource value: 0x7f080178
            public const int NoSelection = 2131231096;
            
            // aapt resource value: 0x7f0800e9
            public const int NoVerifyMethods = 2131230953;
            
            // aapt resource value: 0x7f080138
            public const int NotApplicableForMassActions = 2131231032;
            
            // aapt resource value: 0x7f0800d5
            public const int NotificationDetails = 2131230933;
            
            // aapt resource value: 0x7f08018c
            public const int NotificationGroupSummaryTitle = 2131231116;
            
            // aapt resource value: 0x7f0800b1
            public const int OFFICE_NO = 2131230897;
            
            // aapt resource value: 0x7f080079
            public const int Ok = 2131230841;
            
            // aapt resource value: 0x7f080127
            public const int OnBehalfOf = 2131231015;
            
            // aapt resource value: 0x7f0800cf
            public const int OperationTimeout = 2131230927;
            
            // aapt resource value: 0x7f080115
            public const int OptionalCommonComment = 2131230997;
            
            // aapt resource value: 0x7f08018b
            public const int OtherNotifications = 2131231115;
            
            // aapt resource value: 0x7f08009e
            public const int PERSON_ID = 2131230878;
            
            // aapt resource value: 0x7f0800aa
            public const int PHONE = 2131230890;
            
            // aapt resource value: 0x7f0800a6
            public const int PLACE_OF_BIRTH = 2131230886;
            
            // aapt resource value: 0x7f08008a
            public const int Password = 2131230858;
            
            // aapt resource value: 0x7f080106
            public const int PendingRequests = 2131230982;
            
            // aapt resource value: 0x7f08011e
            public const int PendingScince = 2131231006;
            
            // aapt resource value: 0x7f08009b
            public const int PersonalInfo = 2131230875;
            
            // aapt resource value: 0x7f080189
            public const int PublicAnnouncements = 2131231113;
            
            // aapt resource value: 0x7f0800b0
            public const int QLF_NAME = 2131230896;
            
            // aapt resource value: 0x7f08016d
            public const int QrError = 2131231085;
            
            // aapt resource value: 0x7f0800b2
            public const int RANK_NAME = 2131230898;
            
            // aapt resource value: 0x7f0800a5
            public const int RELIGION_DESC = 2131230885;
            
            // aapt resource value: 0x7f080187
            public const int RFC = 2131231111;
            
            // aapt resource value: 0x7f08012e
            public const int Refresh = 2131231022;
            
            // aapt resource value: 0x7f0800d6
            public const int RequestDetails = 2131230934;
            
            // aapt resource value: 0x7f0800e2
            public const int RequestHistory = 2131230946;
            
            // aapt resource value: 0x7f0800e3
            public const int RequestSentTo = 2131230947;
            
            // aapt resource value: 0x7f08013a
            public const int RequiredAttachments = 2131231034;
            
            // aapt resource value: 0x7f0800ca
            public const int RequiredField = 2131230922;
            
            // aapt resource value: 0x7f0800ee
            public const int ResendVerifyCode = 2131230958;
            
            // aapt resource value: 0x7f0800a7
            public const int SEX = 2131230887;
            
            // aapt resource value: 0x7f0800dc
            public const int SUBJECT = 2131230940;
            
            // aapt resource value: 0x7f08016c
            public const int ScanQrCodeBelowMessage = 2131231084;
            
            // aapt resource value: 0x7f08016b
            public const int ScanQrCodeUpMessage = 2131231083;
            
            // aapt resource value: 0x7f0800c8
            public const int SearchListOfValuesText = 2131230920;
            
            // aapt resource value: 0x7f0800c7
            public const int SearchServiceText = 2131230919;
            
            // aapt resource value: 0x7f080145
            public const int SecuritySettings = 2131231045;
            
            // aapt resource value: 0x7f08011b
            public const int SelectAction = 2131231003;
            
            // aapt resource value: 0x7f0800e8
            public const int SelectVerifyMethod = 2131230952;
            
            // aapt resource value: 0x7f08013c
            public const int SelectedAction = 2131231036;
            
            // aapt resource value: 0x7f08010f
            public const int SelectedItemsCount = 2131230991;
            
            // aapt resource value: 0x7f0800d1
            public const int SelfServiceRequestSubmitted = 2131230929;
            
            // aapt resource value: 0x7f0800de
            public const int SelfServiceRequestSubmittedWithApprovers = 2131230942;
            
            // aapt resource value: 0x7f0800dd
            public const int SelfServiceRequestValidationSuccess = 2131230941;
            
            // aapt resource value: 0x7f0800ec
            public const int SendingVerifyCode = 2131230956;
            
            // aapt resource value: 0x7f08008d
            public const int ServiceCheckSuccess = 2131230861;
            
            // aapt resource value: 0x7f080076
            public const int ServiceChecking = 2131230838;
            
            // aapt resource value: 0x7f080144
            public const int ServiceUrl = 2131231044;
            
            // aapt resource value: 0x7f080078
            public const int ServiceUrlTitle = 2131230840;
            
            // aapt resource value: 0x7f08012b
            public const int Services = 2131231019;
            
            // aapt resource value: 0x7f080097
            public const int Settings = 2131230871;
            
            // aapt resource value: 0x7f08018d
            public const int ShortcutLabelNewRequest = 2131231117;
            
            // aapt resource value: 0x7f08018e
            public const int ShortcutLongLabelNewRequest = 2131231118;
            
            // aapt resource value: 0x7f080179
            public const int ShowAllRecords = 2131231097;
            
            // aapt resource value: 0x7f080087
            public const int SignIn = 2131230855;
            
            // aapt resource value: 0x7f08018a
            public const int SilentNotifications = 2131231114;
            
            // aapt resource value: 0x7f08011d
            public const int SingleNotificationActionsNoResponder = 2131231005;
            
            // aapt resource value: 0x7f08011c
            public const int SingleNotificationActionsNoSelectedAction = 2131231004;
            
            // aapt resource value: 0x7f0800e7
            public const int StartingSecondLevelAutnethication = 2131230951;
            
            // aapt resource value: 0x7f0800bd
            public const int SubmitSuccess = 2131230909;
            
            // aapt resource value: 0x7f08014a
            public const int SubmittingEscalationRequest = 2131231050;
            
            // aapt resource value: 0x7f0800d0
            public const int SubmittingSelfServiceRequest = 2131230928;
            
            // aapt resource value: 0x7f0800e5
            public const int SubmittingWorkListAction = 2131230949;
            
            // aapt resource value: 0x7f080129
            public const int Subordinates = 2131231017;
            
            // aapt resource value: 0x7f08017f
            public const int SureCloseSelfServiceForm = 2131231103;
            
            // aapt resource value: 0x7f080157
            public const int SureDeleteAttachment = 2131231063;
            
            // aapt resource value: 0x7f080156
            public const int SureDeleteAttachmentTitle = 2131231062;
            
            // aapt resource value: 0x7f080159
            public const int SureDownloadItem = 2131231065;
            
            // aapt resource value: 0x7f080158
            public const int SureDownloadItemTitle = 2131231064;
            
            // aapt resource value: 0x7f08015c
            public const int SurePerformMassActions = 2131231068;
            
            // aapt resource value: 0x7f08015b
            public const int SurePerformMassActionsTitle = 2131231067;
            
            // aapt resource value: 0x7f080149
            public const int SureSubmitEscalation = 2131231049;
            
            // aapt resource value: 0x7f0800d8
            public const int TO_USER = 2131230936;
            
            // aapt resource value: 0x7f08013b
            public const int TapHereToSelectAction = 2131231035;
            
            // aapt resource value: 0x7f080166
            public const int ThisMonth = 2131231078;
            
            // aapt resource value: 0x7f080165
            public const int ThisWeek = 2131231077;
            
            // aapt resource value: 0x7f0800c2
            public const int TotalDeduction = 2131230914;
            
            // aapt resource value: 0x7f0800c3
            public const int TotalEarning = 2131230915;
            
            // aapt resource value: 0x7f080132
            public const int TransactionDetails = 2131231026;
            
            // aapt resource value: 0x7f08012c
            public const int Transactions = 2131231020;
            
            // aapt resource value: 0x7f08012d
            public const int TransactionsCount = 2131231021;
            
            // aapt resource value: 0x7f0800f5
            public const int UnSupportedSecondLevelAuthMethod = 2131230965;
            
            // aapt resource value: 0x7f08008b
            public const int UnavailableService = 2131230859;
            
            // aapt resource value: 0x7f080121
            public const int UpdateRequest = 2131231009;
            
            // aapt resource value: 0x7f08010e
            public const int UploadingAttachment = 2131230990;
            
            // aapt resource value: 0x7f080146
            public const int UseFingerprint = 2131231046;
            
            // aapt resource value: 0x7f080083
            public const int UserAccountDisabled = 2131230851;
            
            // aapt resource value: 0x7f080085
            public const int UserAccountExpired = 2131230853;
            
            // aapt resource value: 0x7f08007f
            public const int UserAccountLocked = 2131230847;
            
            // aapt resource value: 0x7f080081
            public const int UserLoginNotAllowed = 2131230849;
            
            // aapt resource value: 0x7f080084
            public const int UserLoginTypeNotPermitted = 2131230852;
            
            // aapt resource value: 0x7f080086
            public const int UserMustResetPassword = 2131230854;
            
            // aapt resource value: 0x7f080089
            public const int UserName = 2131230857;
            
            // aapt resource value: 0x7f080082
            public const int UserPasswordExpired = 2131230850;
            
            // aapt resource value: 0x7f0800ef
            public const int ValidatingVerifyCode = 2131230959;
            
            // aapt resource value: 0x7f0800fb
            public const int VerificationCode = 2131230971;
            
            // aapt resource value: 0x7f0800ed
            public const int VerifyCodeEntryTitle = 2131230957;
            
            // aapt resource value: 0x7f0800ea
            public const int VerifyMethodEmail = 2131230954;
            
            // aapt resource value: 0x7f0800eb
            public const int VerifyMethodSMS = 2131230955;
            
            // aapt resource value: 0x7f0800fa
            public const int WaitingForVerificationCodeEntry = 2131230970;
            
            // aapt resource value: 0x7f080073
            public const int Welcome = 2131230835;
            
            // aapt resource value: 0x7f080183
            public const int WorkItemNotifications = 2131231107;
            
            // aapt resource value: 0x7f0800e6
            public const int WorkListActionSubmitted = 2131230950;
            
            // aapt resource value: 0x7f0800df
            public const int Yes = 2131230943;
            
            // aapt resource value: 0x7f08001c
            public const int abc_action_bar_home_description = 2131230748;
            
            // aapt resource value: 0x7f08001d
            public const int abc_action_bar_up_description = 2131230749;
            
            // aapt resource value: 0x7f08001e
            public const int abc_action_menu_overflow_description = 2131230750;
            
            // aapt resource value: 0x7f08001f
            public const int abc_action_mode_done = 2131230751;
            
            // aapt resource value: 0x7f080020
            public const int abc_activity_chooser_view_see_all = 2131230752;
            
            // aapt resource value: 0x7f080021
            public const int abc_activitychooserview_choose_application = 2131230753;
            
            // aapt resource value: 0x7f080022
            public const int abc_capital_off = 2131230754;
            
            // aapt resource value: 0x7f080023
            public const int abc_capital_on = 2131230755;
            
            // aapt resource value: 0x7f08002e
            public const int abc_font_family_body_1_material = 2131230766;
            
            // aapt resource value: 0x7f08002f
            public const int abc_font_family_body_2_material = 2131230767;
            
            // aapt resource value: 0x7f080030
            public const int abc_font_family_button_material = 2131230768;
            
            // aapt resource value: 0x7f080031
            public const int abc_font_family_caption_material = 2131230769;
            
            // aapt resource value: 0x7f080032
            public const int abc_font_family_display_1_material = 2131230770;
            
            // aapt resource value: 0x7f080033
            public const int abc_font_family_display_2_material = 2131230771;
            
            // aapt resource value: 0x7f080034
            public const int abc_font_family_display_3_material = 2131230772;
            
            // aapt resource value: 0x7f080035
            public const int abc_font_family_display_4_material = 2131230773;
            
            // aapt resource value: 0x7f080036
            public const int abc_font_family_headline_material = 2131230774;
            
            // aapt resource value: 0x7f080037
            public const int abc_font_family_menu_material = 2131230775;
            
            // aapt resource value: 0x7f080038
            public const int abc_font_family_subhead_material = 2131230776;
            
            // aapt resource value: 0x7f080039
            public const int abc_font_family_title_material = 2131230777;
            
            // aapt resource value: 0x7f080024
            public const int abc_search_hint = 2131230756;
            
            // aapt resource value: 0x7f080025
            public const int abc_searchview_description_clear = 2131230757;
            
            // aapt resource value: 0x7f080026
            public const int abc_searchview_description_query = 2131230758;
            
            // aapt resource value: 0x7f080027
            public const int abc_searchview_description_search = 2131230759;
            
            // aapt resource value: 0x7f080028
            public const int abc_searchview_description_submit = 2131230760;
            
            // aapt resource value: 0x7f080029
            public const int abc_searchview_description_voice = 2131230761;
            
            // aapt resource value: 0x7f08002a
            public const int abc_shareactionprovider_share_with = 2131230762;
            
            // aapt resource value: 0x7f08002b
            public const int abc_shareactionprovider_share_with_application = 2131230763;
            
            // aapt resource value: 0x7f08002c
            public const int abc_toolbar_collapse_description = 2131230764;
            
            // aapt resource value: 0x7f080072
            public const int app_name = 2131230834;
            
            // aapt resource value: 0x7f08003a
            public const int appbar_scrolling_view_behavior = 2131230778;
            
            // aapt resource value: 0x7f08003b
            public const int bottom_sheet_behavior = 2131230779;
            
            // aapt resource value: 0x7f08003c
            public const int character_counter_pattern = 2131230780;
            
            // aapt resource value: 0x7f08000a
            public const int common_google_play_services_enable_button = 2131230730;
            
            // aapt resource value: 0x7f08000b
            public const int common_google_play_services_enable_text = 2131230731;
            
            // aapt resource value: 0x7f08000c
            public const int common_google_play_services_enable_title = 2131230732;
            
            // aapt resource value: 0x7f08000d
            public const int common_google_play_services_install_button = 2131230733;
            
            // aapt resource value: 0x7f08000e
            public const int common_google_play_services_install_text = 2131230734;
            
            // aapt resource value: 0x7f08000f
            public const int common_google_play_services_install_title = 2131230735;
            
            // aapt resource value: 0x7f080010
            public const int common_google_play_services_notification_channel_name = 2131230736;
            
            // aapt resource value: 0x7f080011
            public const int common_google_play_services_notification_ticker = 2131230737;
            
            // aapt resource value: 0x7f080009
            public const int common_google_play_services_unknown_issue = 2131230729;
            
            // aapt resource value: 0x7f080012
            public const int common_google_play_services_unsupported_text = 2131230738;
            
            // aapt resource value: 0x7f080013
            public const int common_google_play_services_update_button = 2131230739;
            
            // aapt resource value: 0x7f080014
            public const int common_google_play_services_update_text = 2131230740;
            
            // aapt resource value: 0x7f080015
            public const int common_google_play_services_update_title = 2131230741;
            
            // aapt resource value: 0x7f080016
            public const int common_google_play_services_updating_text = 2131230742;
            
            // aapt resource value: 0x7f080017
            public const int common_google_play_services_wear_update_text = 2131230743;
            
            // aapt resource value: 0x7f080018
            public const int common_open_on_phone = 2131230744;
            
            // aapt resource value: 0x7f080019
            public const int common_signin_button_text = 2131230745;
            
            // aapt resource value: 0x7f08001a
            public const int common_signin_button_text_long = 2131230746;
            
            // aapt resource value: 0x7f080002
            public const int default_web_client_id = 2131230722;
            
            // aapt resource value: 0x7f08001b
            public const int fcm_fallback_notification_channel_label = 2131230747;
            
            // aapt resource value: 0x7f080003
            public const int firebase_database_url = 2131230723;
            
            // aapt resource value: 0x7f080000
            public const int gcm_defaultSenderId = 2131230720;
            
            // aapt resource value: 0x7f080004
            public const int google_api_key = 2131230724;
            
            // aapt resource value: 0x7f080001
            public const int google_app_id = 2131230721;
            
            // aapt resource value: 0x7f080005
            public const int google_crash_reporting_api_key = 2131230725;
            
            // aapt resource value: 0x7f080006
            public const int google_storage_bucket = 2131230726;
            
            // aapt resource value: 0x7f080008
            public const int library_name = 2131230728;
            
            // aapt resource value: 0x7f08003d
            public const int password_toggle_content_description = 2131230781;
            
            // aapt resource value: 0x7f08003e
            public const int path_password_eye = 2131230782;
            
            // aapt resource value: 0x7f08003f
            public const int path_password_eye_mask_strike_through = 2131230783;
            
            // aapt resource value: 0x7f080040
            public const int path_password_eye_mask_visible = 2131230784;
            
            // aapt resource value: 0x7f080041
            public const int path_password_strike_through = 2131230785;
            
            // aapt resource value: 0x7f080007
            public const int project_id = 2131230727;
            
            // aapt resource value: 0x7f08002d
            public const int search_menu_title = 2131230765;
            
            // aapt resource value: 0x7f080042
            public const int status_bar_notification_info_overflow = 2131230786;
            
            static String() {
                Android.Runtime.ResourceIdManager.UpdateIdValues();
            }
            
            private String() {
            }
        }
    }
}
#pragma warning restore 1591
