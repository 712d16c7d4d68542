#pragma warning disable 1591

namespace QuabeLio.Droid
{
	public partial class Resource
	{
		public class Drawable
		{
			
			// aapt resource value: 0x7f070006
			public const int abc_ab_share_pack_mtrl_alpha = 2131165190;
			
			// aapt resource value: 0x7f070007
			public const int abc_action_bar_item_background_material = 2131165191;
			
			// aapt resource value: 0x7f070008
			public const int abc_btn_borderless_material = 2131165192;
			
			// aapt resource value: 0x7f070009
			public const int abc_btn_check_material = 2131165193;
			
			// aapt resource value: 0x7f07000a
			public const int abc_btn_check_material_anim = 2131165194;
			
			// aapt resource value: 0x7f07000b
			public const int abc_btn_check_to_on_mtrl_000 = 2131165195;
			
			// aapt resource value: 0x7f07000c
			public const int abc_btn_check_to_on_mtrl_015 = 2131165196;
			
			// aapt resource value: 0x7f07000d
			public const int abc_btn_colored_material = 2131165197;
			
			// aapt resource value: 0x7f07000e
			public const int abc_btn_default_mtrl_shape = 2131165198;
			
			// aapt resource value: 0x7f07000f
			public const int abc_btn_radio_material = 2131165199;
			
			// aapt resource value: 0x7f070010
			public const int abc_btn_radio_material_anim = 2131165200;
			
			// aapt resource value: 0x7f070011
			public const int abc_btn_radio_to_on_mtrl_000 = 2131165201;
			
			// aapt resource value: 0x7f070012
			public const int abc_btn_radio_to_on_mtrl_015 = 2131165202;
			
			// aapt resource value: 0x7f070013
			public const int abc_btn_switch_to_on_mtrl_00001 = 2131165203;
			
			// aapt resource value: 0x7f070014
			public const int abc_btn_switch_to_on_mtrl_00012 = 2131165204;
			
			// aapt resource value: 0x7f070015
			public const int abc_cab_background_internal_bg = 2131165205;
			
			// aapt resource value: 0x7f070016
			public const int abc_cab_background_top_material = 2131165206;
			
			// aapt resource value: 0x7f070017
			public const int abc_cab_background_top_mtrl_alpha = 2131165207;
			
			// aapt resource value: 0x7f070018
			public const int abc_control_background_material = 2131165208;
			
			// aapt resource value: 0x7f070019
			public const int abc_dialog_material_background = 2131165209;
			
			// aapt resource value: 0x7f07001a
			public const int abc_edit_text_material = 2131165210;
			
			// aapt resource value: 0x7f07001b
			public const int abc_ic_ab_back_material = 2131165211;
			
			// aapt resource value: 0x7f07001c
			public const int abc_ic_arrow_drop_right_black_24dp = 2131165212;
			
			// aapt resource value: 0x7f07001d
			public const int abc_ic_clear_material = 2131165213;
			
			// aapt resource value: 0x7f07001e
			public const int abc_ic_commit_search_api_mtrl_alpha = 2131165214;
			
			// aapt resource value: 0x7f07001f
			public const int abc_ic_go_search_api_material = 2131165215;
			
			// aapt resource value: 0x7f070020
			public const int abc_ic_menu_copy_mtrl_am_alpha = 2131165216;
			
			// aapt resource value: 0x7f070021
			public const int abc_ic_menu_cut_mtrl_alpha = 2131165217;
			
			// aapt resource value: 0x7f070022
			public const int abc_ic_menu_overflow_material = 2131165218;
			
			// aapt resource value: 0x7f070023
			public const int abc_ic_menu_paste_mtrl_am_alpha = 2131165219;
			
			// aapt resource value: 0x7f070024
			public const int abc_ic_menu_selectall_mtrl_alpha = 2131165220;
			
			// aapt resource value: 0x7f070025
			public const int abc_ic_menu_share_mtrl_alpha = 2131165221;
			
			// aapt resource value: 0x7f070026
			public const int abc_ic_search_api_material = 2131165222;
			
			// aapt resource value: 0x7f070027
			public const int abc_ic_voice_search_api_material = 2131165223;
			
			// aapt resource value: 0x7f070028
			public const int abc_item_background_holo_dark = 2131165224;
			
			// aapt resource value: 0x7f070029
			public const int abc_item_background_holo_light = 2131165225;
			
			// aapt resource value: 0x7f07002a
			public const int abc_list_divider_material = 2131165226;
			
			// aapt resource value: 0x7f07002b
			public const int abc_list_divider_mtrl_alpha = 2131165227;
			
			// aapt resource value: 0x7f07002c
			public const int abc_list_focused_holo = 2131165228;
			
			// aapt resource value: 0x7f07002d
			public const int abc_list_longpressed_holo = 2131165229;
			
			// aapt resource value: 0x7f07002e
			public const int abc_list_pressed_holo_dark = 2131165230;
			
			// aapt resource value: 0x7f07002f
			public const int abc_list_pressed_holo_light = 2131165231;
			
			// aapt resource value: 0x7f070030
			public const int abc_list_selector_background_transition_holo_dark = 2131165232;
			
			// aapt resource value: 0x7f070031
			public const int abc_list_selector_background_transition_holo_light = 2131165233;
			
			// aapt resource value: 0x7f070032
			public const int abc_list_selector_disabled_holo_dark = 2131165234;
			
			// aapt resource value: 0x7f070033
			public const int abc_list_selector_disabled_holo_light = 2131165235;
			
			// aapt resource value: 0x7f070034
			public const int abc_list_selector_holo_dark = 2131165236;
			
			// aapt resource value: 0x7f070035
			public const int abc_list_selector_holo_light = 2131165237;
			
			// aapt resource value: 0x7f070036
			public const int abc_menu_hardkey_panel_mtrl_mult = 2131165238;
			
			// aapt resource value: 0x7f070037
			public const int abc_popup_background_mtrl_mult = 2131165239;
			
			// aapt resource value: 0x7f070038
			public const int abc_ratingbar_indicator_material = 2131165240;
			
			// aapt resource value: 0x7f070039
			public const int abc_ratingbar_material = 2131165241;
			
			// aapt resource value: 0x7f07003a
			public const int abc_ratingbar_small_material = 2131165242;
			
			// aapt resource value: 0x7f07003b
			public const int abc_scrubber_control_off_mtrl_alpha = 2131165243;
			
			// aapt resource value: 0x7f07003c
			public const int abc_scrubber_control_to_pressed_mtrl_000 = 2131165244;
			
			// aapt resource value: 0x7f07003d
			public const int abc_scrubber_control_to_pressed_mtrl_005 = 2131165245;
			
			// aapt resource value: 0x7f07003e
			public const int abc_scrubber_primary_mtrl_alpha = 2131165246;
			
			// aapt resource value: 0x7f07003f
			public const int abc_scrubber_track_mtrl_alpha = 2131165247;
			
			// aapt resource value: 0x7f070040
			public const int abc_seekbar_thumb_material = 2131165248;
			
			// aapt resource value: 0x7f070041
			public const int abc_seekbar_tick_mark_material = 2131165249;
			
			// aapt resource value: 0x7f070042
			public const int abc_seekbar_track_material = 2131165250;
			
			// aapt resource value: 0x7f070043
			public const int abc_spinner_mtrl_am_alpha = 2131165251;
			
			// aapt resource value: 0x7f070044
			public const int abc_spinner_textfield_background_material = 2131165252;
			
			// aapt resource value: 0x7f070045
			public const int abc_star_black_48dp = 2131165253;
			
			// aapt resource value: 0x7f070046
			public const int abc_star_half_black_48dp = 2131165254;
			
			// aapt resource value: 0x7f070047
			public const int abc_switch_thumb_material = 2131165255;
			
			// aapt resource value: 0x7f070048
			public const int abc_switch_track_mtrl_alpha = 2131165256;
			
			// aapt resource value: 0x7f070049
			public const int abc_tab_indicator_material = 2131165257;
			
			// aapt resource value: 0x7f07004a
			public const int abc_tab_indicator_mtrl_alpha = 2131165258;
			
			// aapt resource value: 0x7f07004b
			public const int abc_text_cursor_material = 2131165259;
			
			// aapt resource value: 0x7f07004c
			public const int abc_text_select_handle_left_mtrl = 2131165260;
			
			// aapt resource value: 0x7f07004d
			public const int abc_text_select_handle_middle_mtrl = 2131165261;
			
			// aapt resource value: 0x7f07004e
			public const int abc_text_select_handle_right_mtrl = 2131165262;
			
			// aapt resource value: 0x7f07004f
			public const int abc_textfield_activated_mtrl_alpha = 2131165263;
			
			// aapt resource value: 0x7f070050
			public const int abc_textfield_default_mtrl_alpha = 2131165264;
			
			// aapt resource value: 0x7f070051
			public const int abc_textfield_search_activated_mtrl_alpha = 2131165265;
			
			// aapt resource value: 0x7f070052
			public const int abc_textfield_search_default_mtrl_alpha = 2131165266;
			
			// aapt resource value: 0x7f070053
			public const int abc_textfield_search_material = 2131165267;
			
			// aapt resource value: 0x7f070054
			public const int abc_vector_test = 2131165268;
			
			// aapt resource value: 0x7f070055
			public const int avd_hide_password = 2131165269;
			
			// aapt resource value: 0x7f070056
			public const int avd_show_password = 2131165270;
			
			// aapt resource value: 0x7f070057
			public const int btn_checkbox_checked_mtrl = 2131165271;
			
			// aapt resource value: 0x7f070058
			public const int btn_checkbox_checked_to_unchecked_mtrl_animation = 2131165272;
			
			// aapt resource value: 0x7f070059
			public const int btn_checkbox_unchecked_mtrl = 2131165273;
			
			// aapt resource value: 0x7f07005a
			public const int btn_checkbox_unchecked_to_checked_mtrl_animation = 2131165274;
			
			// aapt resource value: 0x7f07005b
			public const int btn_radio_off_mtrl = 2131165275;
			
			// aapt resource value: 0x7f07005c
			public const int btn_radio_off_to_on_mtrl_animation = 2131165276;
			
			// aapt resource value: 0x7f07005d
			public const int btn_radio_on_mtrl = 2131165277;
			
			// aapt resource value: 0x7f07005e
			public const int btn_radio_on_to_off_mtrl_animation = 2131165278;
			
			// aapt resource value: 0x7f07005f
			public const int common_full_open_on_phone = 2131165279;
			
			// aapt resource value: 0x7f070060
			public const int common_google_signin_btn_icon_dark = 2131165280;
			
			// aapt resource value: 0x7f070061
			public const int common_google_signin_btn_icon_dark_focused = 2131165281;
			
			// aapt resource value: 0x7f070062
			public const int common_google_signin_btn_icon_dark_normal = 2131165282;
			
			// aapt resource value: 0x7f070063
			public const int common_google_signin_btn_icon_dark_normal_background = 2131165283;
			
			// aapt resource value: 0x7f070064
			public const int common_google_signin_btn_icon_disabled = 2131165284;
			
			// aapt resource value: 0x7f070065
			public const int common_google_signin_btn_icon_light = 2131165285;
			
			// aapt resource value: 0x7f070066
			public const int common_google_signin_btn_icon_light_focused = 2131165286;
			
			// aapt resource value: 0x7f070067
			public const int common_google_signin_btn_icon_light_normal = 2131165287;
			
			// aapt resource value: 0x7f070068
			public const int common_google_signin_btn_icon_light_normal_background = 2131165288;
			
			// aapt resource value: 0x7f070069
			public const int common_google_signin_btn_text_dark = 2131165289;
			
			// aapt resource value: 0x7f07006a
			public const int common_google_signin_btn_text_dark_focused = 2131165290;
			
			// aapt resource value: 0x7f07006b
			public const int common_google_signin_btn_text_dark_normal = 2131165291;
			
			// aapt resource value: 0x7f07006c
			public const int common_google_signin_btn_text_dark_normal_background = 2131165292;
			
			// aapt resource value: 0x7f07006d
			public const int common_google_signin_btn_text_disabled = 2131165293;
			
			// aapt resource value: 0x7f07006e
			public const int common_google_signin_btn_text_light = 2131165294;
			
			// aapt resource value: 0x7f07006f
			public const int common_google_signin_btn_text_light_focused = 2131165295;
			
			// aapt resource value: 0x7f070070
			public const int common_google_signin_btn_text_light_normal = 2131165296;
			
			// aapt resource value: 0x7f070071
			public const int common_google_signin_btn_text_light_normal_background = 2131165297;
			
			// aapt resource value: 0x7f070072
			public const int design_fab_background = 2131165298;
			
			// aapt resource value: 0x7f070073
			public const int design_ic_visibility = 2131165299;
			
			// aapt resource value: 0x7f070074
			public const int design_ic_visibility_off = 2131165300;
			
			// aapt resource value: 0x7f070075
			public const int design_password_eye = 2131165301;
			
			// aapt resource value: 0x7f070076
			public const int design_snackbar_background = 2131165302;
			
			// aapt resource value: 0x7f070077
			public const int googleg_disabled_color_18 = 2131165303;
			
			// aapt resource value: 0x7f070078
			public const int googleg_standard_color_18 = 2131165304;
			
			// aapt resource value: 0x7f070079
			public const int ic_arrow_down_24dp = 2131165305;
			
			// aapt resource value: 0x7f07007a
			public const int ic_clock_black_24dp = 2131165306;
			
			// aapt resource value: 0x7f07007b
			public const int ic_keyboard_black_24dp = 2131165307;
			
			// aapt resource value: 0x7f07007c
			public const int ic_launcher = 2131165308;
			
			// aapt resource value: 0x7f07007d
			public const int ic_launcher_foreground = 2131165309;
			
			// aapt resource value: 0x7f07007e
			public const int ic_launcher_round = 2131165310;
			
			// aapt resource value: 0x7f07007f
			public const int ic_mtrl_checked_circle = 2131165311;
			
			// aapt resource value: 0x7f070080
			public const int ic_mtrl_chip_checked_black = 2131165312;
			
			// aapt resource value: 0x7f070081
			public const int ic_mtrl_chip_checked_circle = 2131165313;
			
			// aapt resource value: 0x7f070082
			public const int ic_mtrl_chip_close_circle = 2131165314;
			
			// aapt resource value: 0x7f070083
			public const int imgRoupeta = 2131165315;
			
			// aapt resource value: 0x7f070084
			public const int logo = 2131165316;
			
			// aapt resource value: 0x7f070085
			public const int material_cursor_drawable = 2131165317;
			
			// aapt resource value: 0x7f070086
			public const int material_ic_calendar_black_24dp = 2131165318;
			
			// aapt resource value: 0x7f070087
			public const int material_ic_clear_black_24dp = 2131165319;
			
			// aapt resource value: 0x7f070088
			public const int material_ic_edit_black_24dp = 2131165320;
			
			// aapt resource value: 0x7f070089
			public const int material_ic_keyboard_arrow_left_black_24dp = 2131165321;
			
			// aapt resource value: 0x7f07008a
			public const int material_ic_keyboard_arrow_next_black_24dp = 2131165322;
			
			// aapt resource value: 0x7f07008b
			public const int material_ic_keyboard_arrow_previous_black_24dp = 2131165323;
			
			// aapt resource value: 0x7f07008c
			public const int material_ic_keyboard_arrow_right_black_24dp = 2131165324;
			
			// aapt resource value: 0x7f07008d
			public const int material_ic_menu_arrow_down_black_24dp = 2131165325;
			
			// aapt resource value: 0x7f07008e
			public const int material_ic_menu_arrow_up_black_24dp = 2131165326;
			
			// aapt resource value: 0x7f07008f
			public const int menuicon = 2131165327;
			
			// aapt resource value: 0x7f070090
			public const int mtrl_dialog_background = 2131165328;
			
			// aapt resource value: 0x7f070091
			public const int mtrl_dropdown_arrow = 2131165329;
			
			// aapt resource value: 0x7f070092
			public const int mtrl_ic_arrow_drop_down = 2131165330;
			
			// aapt resource value: 0x7f070093
			public const int mtrl_ic_arrow_drop_up = 2131165331;
			
			// aapt resource value: 0x7f070094
			public const int mtrl_ic_cancel = 2131165332;
			
			// aapt resource value: 0x7f070095
			public const int mtrl_ic_error = 2131165333;
			
			// aapt resource value: 0x7f070096
			public const int mtrl_navigation_bar_item_background = 2131165334;
			
			// aapt resource value: 0x7f070097
			public const int mtrl_popupmenu_background = 2131165335;
			
			// aapt resource value: 0x7f070098
			public const int mtrl_popupmenu_background_dark = 2131165336;
			
			// aapt resource value: 0x7f070099
			public const int mtrl_tabs_default_indicator = 2131165337;
			
			// aapt resource value: 0x7f07009a
			public const int navigation_empty_icon = 2131165338;
			
			// aapt resource value: 0x7f07009b
			public const int notification_action_background = 2131165339;
			
			// aapt resource value: 0x7f07009c
			public const int notification_bg = 2131165340;
			
			// aapt resource value: 0x7f07009d
			public const int notification_bg_low = 2131165341;
			
			// aapt resource value: 0x7f07009e
			public const int notification_bg_low_normal = 2131165342;
			
			// aapt resource value: 0x7f07009f
			public const int notification_bg_low_pressed = 2131165343;
			
			// aapt resource value: 0x7f0700a0
			public const int notification_bg_normal = 2131165344;
			
			// aapt resource value: 0x7f0700a1
			public const int notification_bg_normal_pressed = 2131165345;
			
			// aapt resource value: 0x7f0700a2
			public const int notification_icon_background = 2131165346;
			
			// aapt resource value: 0x7f0700a3
			public const int notification_template_icon_bg = 2131165347;
			
			// aapt resource value: 0x7f0700a4
			public const int notification_template_icon_low_bg = 2131165348;
			
			// aapt resource value: 0x7f0700a5
			public const int notification_tile_bg = 2131165349;
			
			// aapt resource value: 0x7f0700a6
			public const int notify_panel_notification_icon_bg = 2131165350;
			
			// aapt resource value: 0x7f0700a7
			public const int pin_a = 2131165351;
			
			// aapt resource value: 0x7f0700a8
			public const int pin_b = 2131165352;
			
			// aapt resource value: 0x7f0700a9
			public const int preference_list_divider_material = 2131165353;
			
			// aapt resource value: 0x7f0700aa
			public const int splash_screen = 2131165354;
			
			// aapt resource value: 0x7f0700ab
			public const int test_custom_background = 2131165355;
			
			// aapt resource value: 0x7f0700ac
			public const int test_level_drawable = 2131165356;
			
			// aapt resource value: 0x7f0700ad
			public const int tooltip_frame_dark = 2131165357;
			
			// aapt resource value: 0x7f0700ae
			public const int tooltip_frame_light = 2131165358;
			
			// aapt resource value: 0x7f0700af
			public const int truck = 2131165359;
			
			// aapt resource value: 0x7f0700b0
			public const int wpicon = 2131165360;
			
			static Drawable()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Drawable()
			{
			}
		}
	}
}
#pragma warning restore 1591
