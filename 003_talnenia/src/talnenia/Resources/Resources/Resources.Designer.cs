namespace talnenia.Resources.Resources
{
    /// <summary>
    /// Strongly typed access to the strings in Resources.resx.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "15.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal Resources()
        {
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    resourceMan = new global::System.Resources.ResourceManager("talnenia.Resources.Resources.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture
        {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        public static string DontShowToolAgain
        {
            get { return ResourceManager.GetString("DontShowToolAgain", resourceCulture); }
        }

        public static string Activity_History_Collection
        {
            get { return ResourceManager.GetString("Activity_History_Collection", resourceCulture); }
        }

        public static string Analyzing_now_with_elipses
        {
            get { return ResourceManager.GetString("Analyzing_now_with_elipses", resourceCulture); }
        }

        public static string Camera_access
        {
            get { return ResourceManager.GetString("Camera_access", resourceCulture); }
        }

        public static string Cortana_virtual_assistant
        {
            get { return ResourceManager.GetString("Cortana_virtual_assistant", resourceCulture); }
        }

        public static string FAV_POLICY_NUPLUS
        {
            get { return ResourceManager.GetString("FAV_POLICY_NUPLUS", resourceCulture); }
        }

        public static string LAN
        {
            get { return ResourceManager.GetString("LAN", resourceCulture); }
        }

        public static string LB_MPS_Enabled
        {
            get { return ResourceManager.GetString("LB_MPS_Enabled", resourceCulture); }
        }

        public static string Microphone_access
        {
            get { return ResourceManager.GetString("Microphone_access", resourceCulture); }
        }

        public static string Microsoft_Data_Collection_Telemetry_Services
        {
            get { return ResourceManager.GetString("Microsoft_Data_Collection_Telemetry_Services", resourceCulture); }
        }

        public static string NB_Always
        {
            get { return ResourceManager.GetString("NB_Always", resourceCulture); }
        }

        public static string NB_Automatic
        {
            get { return ResourceManager.GetString("NB_Automatic", resourceCulture); }
        }

        public static string NB_Ctcp
        {
            get { return ResourceManager.GetString("NB_Ctcp", resourceCulture); }
        }

        public static string NB_Default
        {
            get { return ResourceManager.GetString("NB_Default", resourceCulture); }
        }

        public static string NB_Disabled
        {
            get { return ResourceManager.GetString("NB_Disabled", resourceCulture); }
        }

        public static string NB_Enabled
        {
            get { return ResourceManager.GetString("NB_Enabled", resourceCulture); }
        }

        public static string NB_Experimental
        {
            get { return ResourceManager.GetString("NB_Experimental", resourceCulture); }
        }

        public static string NB_Highlyrestricted
        {
            get { return ResourceManager.GetString("NB_Highlyrestricted", resourceCulture); }
        }

        public static string NB_InitialWindow
        {
            get { return ResourceManager.GetString("NB_InitialWindow", resourceCulture); }
        }

        public static string NB_Internet
        {
            get { return ResourceManager.GetString("NB_Internet", resourceCulture); }
        }

        public static string NB_Limited
        {
            get { return ResourceManager.GetString("NB_Limited", resourceCulture); }
        }

        public static string NB_None
        {
            get { return ResourceManager.GetString("NB_None", resourceCulture); }
        }

        public static string NB_Normal
        {
            get { return ResourceManager.GetString("NB_Normal", resourceCulture); }
        }

        public static string NB_Restricted
        {
            get { return ResourceManager.GetString("NB_Restricted", resourceCulture); }
        }

        public static string NB_SlowStart
        {
            get { return ResourceManager.GetString("NB_SlowStart", resourceCulture); }
        }

        public static string NB_Unlimited
        {
            get { return ResourceManager.GetString("NB_Unlimited", resourceCulture); }
        }

        public static string NetBoosterDNSKeepCurrent
        {
            get { return ResourceManager.GetString("NetBoosterDNSKeepCurrent", resourceCulture); }
        }

        public static string NetBoosterDNS_Current
        {
            get { return ResourceManager.GetString("NetBoosterDNS_Current", resourceCulture); }
        }

        public static string NetBooster_DNS_Recommended
        {
            get { return ResourceManager.GetString("NetBooster_DNS_Recommended", resourceCulture); }
        }

        public static string Off_Default
        {
            get { return ResourceManager.GetString("Off_Default", resourceCulture); }
        }

        public static string PS_Handwriting_recognition
        {
            get { return ResourceManager.GetString("PS_Handwriting_recognition", resourceCulture); }
        }

        public static string PS_Online_speech_recognition
        {
            get { return ResourceManager.GetString("PS_Online_speech_recognition", resourceCulture); }
        }

        public static string PS_Prevent_websites_accessing_language
        {
            get { return ResourceManager.GetString("PS_Prevent_websites_accessing_language", resourceCulture); }
        }

        public static string PS_Suggested_content_in_Settings_app
        {
            get { return ResourceManager.GetString("PS_Suggested_content_in_Settings_app", resourceCulture); }
        }

        public static string PS_Voice_activation_of_apps
        {
            get { return ResourceManager.GetString("PS_Voice_activation_of_apps", resourceCulture); }
        }

        public static string PS_Windows_Start_track_app_launches
        {
            get { return ResourceManager.GetString("PS_Windows_Start_track_app_launches", resourceCulture); }
        }

        public static string PS_Windows_app_user_account_access
        {
            get { return ResourceManager.GetString("PS_Windows_app_user_account_access", resourceCulture); }
        }

        public static string Privacy_Shield
        {
            get { return ResourceManager.GetString("Privacy_Shield", resourceCulture); }
        }

        public static string RepairingNow
        {
            get { return ResourceManager.GetString("RepairingNow", resourceCulture); }
        }

        public static string ResultsOutputText_PCCleanup
        {
            get { return ResourceManager.GetString("ResultsOutputText_PCCleanup", resourceCulture); }
        }

        public static string ResultsOutputText_PCCleanupRepaired
        {
            get { return ResourceManager.GetString("ResultsOutputText_PCCleanupRepaired", resourceCulture); }
        }

        public static string SmartScreen_Service
        {
            get { return ResourceManager.GetString("SmartScreen_Service", resourceCulture); }
        }

        public static string Windows_feedback_services
        {
            get { return ResourceManager.GetString("Windows_feedback_services", resourceCulture); }
        }

        public static string Windows_location_services
        {
            get { return ResourceManager.GetString("Windows_location_services", resourceCulture); }
        }

        public static string close_before_change_setting
        {
            get { return ResourceManager.GetString("close_before_change_setting", resourceCulture); }
        }

        public static string GeneralProperty_Disable
        {
            get { return ResourceManager.GetString("GeneralProperty_Disable", resourceCulture); }
        }

        public static string GeneralProperty_Enable
        {
            get { return ResourceManager.GetString("GeneralProperty_Enable", resourceCulture); }
        }

        public static string History_Template_AVDefs_updated
        {
            get { return ResourceManager.GetString("History_Template_AVDefs_updated", resourceCulture); }
        }

        public static string History_Template_App_updated
        {
            get { return ResourceManager.GetString("History_Template_App_updated", resourceCulture); }
        }

        public static string History_Template_Broken_Internet_Connection
        {
            get { return ResourceManager.GetString("History_Template_Broken_Internet_Connection", resourceCulture); }
        }

        public static string History_Template_Deceptive_Removed
        {
            get { return ResourceManager.GetString("History_Template_Deceptive_Removed", resourceCulture); }
        }

        public static string History_Template_Disk_Defragmentor
        {
            get { return ResourceManager.GetString("History_Template_Disk_Defragmentor", resourceCulture); }
        }

        public static string History_Template_Entitlement_Updated
        {
            get { return ResourceManager.GetString("History_Template_Entitlement_Updated", resourceCulture); }
        }

        public static string History_Template_Internet_Removed
        {
            get { return ResourceManager.GetString("History_Template_Internet_Removed", resourceCulture); }
        }

        public static string History_Template_Memory_Mechanic
        {
            get { return ResourceManager.GetString("History_Template_Memory_Mechanic", resourceCulture); }
        }

        public static string History_Template_NetBooster_optimized
        {
            get { return ResourceManager.GetString("History_Template_NetBooster_optimized", resourceCulture); }
        }

        public static string History_Template_Privacy_items
        {
            get { return ResourceManager.GetString("History_Template_Privacy_items", resourceCulture); }
        }

        public static string History_Template_Process_Terminated
        {
            get { return ResourceManager.GetString("History_Template_Process_Terminated", resourceCulture); }
        }

        public static string History_Template_Registry_repair
        {
            get { return ResourceManager.GetString("History_Template_Registry_repair", resourceCulture); }
        }

        public static string History_Template_Security_Opt_repair
        {
            get { return ResourceManager.GetString("History_Template_Security_Opt_repair", resourceCulture); }
        }

        public static string History_Template_Startup_Opt_Unnecessary_off
        {
            get { return ResourceManager.GetString("History_Template_Startup_Opt_Unnecessary_off", resourceCulture); }
        }

        public static string History_Template_TUDs_updated
        {
            get { return ResourceManager.GetString("History_Template_TUDs_updated", resourceCulture); }
        }

        public static string History_Template_Windows_Removed
        {
            get { return ResourceManager.GetString("History_Template_Windows_Removed", resourceCulture); }
        }

        public static string Manual
        {
            get { return ResourceManager.GetString("Manual", resourceCulture); }
        }

        public static string ResultsOutputText
        {
            get { return ResourceManager.GetString("ResultsOutputText", resourceCulture); }
        }

        public static string TxtWindowsFirewall_Disable
        {
            get { return ResourceManager.GetString("TxtWindowsFirewall_Disable", resourceCulture); }
        }

        public static string TxtWindowsFirewall_Enable
        {
            get { return ResourceManager.GetString("TxtWindowsFirewall_Enable", resourceCulture); }
        }

        public static string Txt_DetectedFwDescription_Text_Disabled
        {
            get { return ResourceManager.GetString("Txt_DetectedFwDescription_Text_Disabled", resourceCulture); }
        }

        public static string Txt_DetectedFwDescription_Text_Domain
        {
            get { return ResourceManager.GetString("Txt_DetectedFwDescription_Text_Domain", resourceCulture); }
        }

        public static string Txt_DetectedFwDescription_Text_Enabled
        {
            get { return ResourceManager.GetString("Txt_DetectedFwDescription_Text_Enabled", resourceCulture); }
        }

        public static string Txt_DetectedFwDescription_Text_NotMonitored
        {
            get { return ResourceManager.GetString("Txt_DetectedFwDescription_Text_NotMonitored", resourceCulture); }
        }

        public static string Txt_DetectedFw_Text_Disabled
        {
            get { return ResourceManager.GetString("Txt_DetectedFw_Text_Disabled", resourceCulture); }
        }

        public static string Txt_DetectedFw_Text_Domain
        {
            get { return ResourceManager.GetString("Txt_DetectedFw_Text_Domain", resourceCulture); }
        }

        public static string Txt_DetectedFw_Text_Enabled
        {
            get { return ResourceManager.GetString("Txt_DetectedFw_Text_Enabled", resourceCulture); }
        }

        public static string Txt_WindowsFirewallMonitoring_Disable
        {
            get { return ResourceManager.GetString("Txt_WindowsFirewallMonitoring_Disable", resourceCulture); }
        }

        public static string Txt_WindowsFirewallMonitoring_Enable
        {
            get { return ResourceManager.GetString("Txt_WindowsFirewallMonitoring_Enable", resourceCulture); }
        }

        public static string YES
        {
            get { return ResourceManager.GetString("YES", resourceCulture); }
        }
    

        public static string Chrome
        {
            get { return ResourceManager.GetString("Chrome", resourceCulture); }
        }

        public static string Firefox
        {
            get { return ResourceManager.GetString("Firefox", resourceCulture); }
        }

        public static string Internet_Explorer
        {
            get { return ResourceManager.GetString("Internet_Explorer", resourceCulture); }
        }

        public static string Edge
        {
            get { return ResourceManager.GetString("Edge", resourceCulture); }
        }

        public static string Opera
        {
            get { return ResourceManager.GetString("Opera", resourceCulture); }
        }

        public static string Estimated_privacy_score
        {
            get { return ResourceManager.GetString("Estimated_privacy_score", resourceCulture); }
        }

        public static string close_before_cleared_from_browser
        {
            get { return ResourceManager.GetString("close_before_cleared_from_browser", resourceCulture); }
        }

        public static string LB_MPS_CurrentlyInactive
        {
            get { return ResourceManager.GetString("LB_MPS_CurrentlyInactive", resourceCulture); }
        }

        public static string LB_MPS_CurrentlyActive
        {
            get { return ResourceManager.GetString("LB_MPS_CurrentlyActive", resourceCulture); }
        }

        public static string CoreUsage_Template_cores_available
        {
            get { return ResourceManager.GetString("CoreUsage_Template_cores_available", resourceCulture); }
        }

        public static string LB_RealTimeBoostingOff
        {
            get { return ResourceManager.GetString("LB_RealTimeBoostingOff", resourceCulture); }
        }

        public static string LB_RealTimeBoostingON
        {
            get { return ResourceManager.GetString("LB_RealTimeBoostingON", resourceCulture); }
        }

        public static string LB_RealTimeBoostingPartialON
        {
            get { return ResourceManager.GetString("LB_RealTimeBoostingPartialON", resourceCulture); }
        }

        public static string CPUSpeed_Template_GHZ_frequency
        {
            get { return ResourceManager.GetString("CPUSpeed_Template_GHZ_frequency", resourceCulture); }
        }

        public static string CoreUsage_Template_lags_prevented
        {
            get { return ResourceManager.GetString("CoreUsage_Template_lags_prevented", resourceCulture); }
        }

        public static string RealTimeStatus_Template_Prevented_since_last
        {
            get { return ResourceManager.GetString("RealTimeStatus_Template_Prevented_since_last", resourceCulture); }
        }

        public static string RealTimeStatus_Template_total_prevented
        {
            get { return ResourceManager.GetString("RealTimeStatus_Template_total_prevented", resourceCulture); }
        }

        public static string LB_Config_PowerSense_None
        {
            get { return ResourceManager.GetString("LB_Config_PowerSense_None", resourceCulture); }
        }
    

        public static string Activation_Key_not_found_Please_try_again
        {
            get { return ResourceManager.GetString("Activation_Key_not_found_Please_try_again", resourceCulture); }
        }

        public static string An_internet_connection_required
        {
            get { return ResourceManager.GetString("An_internet_connection_required", resourceCulture); }
        }

        public static string E_mail_not_found_error
        {
            get { return ResourceManager.GetString("E_mail_not_found_error", resourceCulture); }
        }

        public static string Error_one_with_colon
        {
            get { return ResourceManager.GetString("Error_one_with_colon", resourceCulture); }
        }

        public static string Error_one_customer_care_suggestion
        {
            get { return ResourceManager.GetString("Error_one_customer_care_suggestion", resourceCulture); }
        }

        public static string Error_two_with_colon
        {
            get { return ResourceManager.GetString("Error_two_with_colon", resourceCulture); }
        }

        public static string Error_two_customer_care_suggestion
        {
            get { return ResourceManager.GetString("Error_two_customer_care_suggestion", resourceCulture); }
        }

        public static string Error_three_with_colon
        {
            get { return ResourceManager.GetString("Error_three_with_colon", resourceCulture); }
        }

        public static string Error_three_customer_care_suggestion
        {
            get { return ResourceManager.GetString("Error_three_customer_care_suggestion", resourceCulture); }
        }

        public static string Error_four_with_colon
        {
            get { return ResourceManager.GetString("Error_four_with_colon", resourceCulture); }
        }

        public static string Error_four_customer_care_suggestion
        {
            get { return ResourceManager.GetString("Error_four_customer_care_suggestion", resourceCulture); }
        }

        public static string Error_six_with_colon
        {
            get { return ResourceManager.GetString("Error_six_with_colon", resourceCulture); }
        }

        public static string Error_six_msg
        {
            get { return ResourceManager.GetString("Error_six_msg", resourceCulture); }
        }

        public static string Error_six_customer_care_suggestion
        {
            get { return ResourceManager.GetString("Error_six_customer_care_suggestion", resourceCulture); }
        }

        public static string Error_seven_with_colon
        {
            get { return ResourceManager.GetString("Error_seven_with_colon", resourceCulture); }
        }

        public static string Error_seven_msg
        {
            get { return ResourceManager.GetString("Error_seven_msg", resourceCulture); }
        }

        public static string Error_seven_customer_care_suggestion
        {
            get { return ResourceManager.GetString("Error_seven_customer_care_suggestion", resourceCulture); }
        }

        public static string Error_nine_with_colon
        {
            get { return ResourceManager.GetString("Error_nine_with_colon", resourceCulture); }
        }

        public static string Error_nine_customer_care_suggestion
        {
            get { return ResourceManager.GetString("Error_nine_customer_care_suggestion", resourceCulture); }
        }

        public static string Issues
        {
            get { return ResourceManager.GetString("Issues", resourceCulture); }
        }

        public static string Lowercase_issues
        {
            get { return ResourceManager.GetString("Lowercase_issues", resourceCulture); }
        }

        public static string issue
        {
            get { return ResourceManager.GetString("issue", resourceCulture); }
        }

        public static string MSG_ANALYZING
        {
            get { return ResourceManager.GetString("MSG_ANALYZING", resourceCulture); }
        }

        public static string MSG_DONE
        {
            get { return ResourceManager.GetString("MSG_DONE", resourceCulture); }
        }

        public static string OptimizedAvaliableAlertFmt
        {
            get { return ResourceManager.GetString("OptimizedAvaliableAlertFmt", resourceCulture); }
        }

        public static string Optmized
        {
            get { return ResourceManager.GetString("Optmized", resourceCulture); }
        }

        public static string Please_connect_to_internet_and_try_again
        {
            get { return ResourceManager.GetString("Please_connect_to_internet_and_try_again", resourceCulture); }
        }

        public static string Re_activate
        {
            get { return ResourceManager.GetString("Re_activate", resourceCulture); }
        }

        public static string Re_activate_now
        {
            get { return ResourceManager.GetString("Re_activate_now", resourceCulture); }
        }

        public static string Reactivate_now_to_repair
        {
            get { return ResourceManager.GetString("Reactivate_now_to_repair", resourceCulture); }
        }

        public static string Recommendation
        {
            get { return ResourceManager.GetString("Recommendation", resourceCulture); }
        }

        public static string Recommendations
        {
            get { return ResourceManager.GetString("Recommendations", resourceCulture); }
        }

        public static string String_Template_HPT_No_issues_found
        {
            get { return ResourceManager.GetString("String_Template_HPT_No_issues_found", resourceCulture); }
        }

        public static string String_Template_HPT_issues_found
        {
            get { return ResourceManager.GetString("String_Template_HPT_issues_found", resourceCulture); }
        }

        public static string String_Template_HPT_potentially_unwanted_startup
        {
            get { return ResourceManager.GetString("String_Template_HPT_potentially_unwanted_startup", resourceCulture); }
        }

        public static string String_Template_HPT_recommendations
        {
            get { return ResourceManager.GetString("String_Template_HPT_recommendations", resourceCulture); }
        }

        public static string String_Template_HPT_unnecessary_dangerous_startup
        {
            get { return ResourceManager.GetString("String_Template_HPT_unnecessary_dangerous_startup", resourceCulture); }
        }

        public static string This_Activation_Key_has_expired
        {
            get { return ResourceManager.GetString("This_Activation_Key_has_expired", resourceCulture); }
        }

        public static string Upgrade
        {
            get { return ResourceManager.GetString("Upgrade", resourceCulture); }
        }

        public static string _ActiveCare
        {
            get { return ResourceManager.GetString("_ActiveCare", resourceCulture); }
        }

        public static string activation_service_temporarily_down_wait_try_again
        {
            get { return ResourceManager.GetString("activation_service_temporarily_down_wait_try_again", resourceCulture); }
        }

        public static string program
        {
            get { return ResourceManager.GetString("program", resourceCulture); }
        }

        public static string programs
        {
            get { return ResourceManager.GetString("programs", resourceCulture); }
        }

        public static string ERR_APP_OPTION
        {
            get { return ResourceManager.GetString("ERR_APP_OPTION", resourceCulture); }
        }

        public static string MSG_WARNING
        {
            get { return ResourceManager.GetString("MSG_WARNING", resourceCulture); }
        }

        public static string Brabevia_TooClean_Text
        {
            get { return ResourceManager.GetString("Brabevia_TooClean_Text", resourceCulture); }
        }

        public static string Brabevia_TooClean_TipTitle
        {
            get { return ResourceManager.GetString("Brabevia_TooClean_TipTitle", resourceCulture); }
        }

        public static string Brabevia_TooClean_TipText
        {
            get { return ResourceManager.GetString("Brabevia_TooClean_TipText", resourceCulture); }
        }

        public static string Reboot_required_message
        {
            get { return ResourceManager.GetString("Reboot_required_message", resourceCulture); }
        }

        public static string Reboot_required_header
        {
            get { return ResourceManager.GetString("Reboot_required_header", resourceCulture); }
        }

        public static string WindowsUpdatedReboot_required_message
        {
            get { return ResourceManager.GetString("WindowsUpdatedReboot_required_message", resourceCulture); }
        }

        public static string Free
        {
            get { return ResourceManager.GetString("Free", resourceCulture); }
        }

        public static string Trial
        {
            get { return ResourceManager.GetString("Trial", resourceCulture); }
        }

        public static string Scan
        {
            get { return ResourceManager.GetString("Scan", resourceCulture); }
        }

        public static string System_Shield
        {
            get { return ResourceManager.GetString("System_Shield", resourceCulture); }
        }

        public static string Antivirus
        {
            get { return ResourceManager.GetString("Antivirus", resourceCulture); }
        }

        public static string System_Mechanic_Tip
        {
            get { return ResourceManager.GetString("System_Mechanic_Tip", resourceCulture); }
        }

        public static string Shell_About_System_Mechanic
        {
            get { return ResourceManager.GetString("Shell_About_System_Mechanic", resourceCulture); }
        }

        public static string trial_will_expire_in_n_days
        {
            get { return ResourceManager.GetString("trial_will_expire_in_n_days", resourceCulture); }
        }

        public static string trial_will_expire_in_one_day
        {
            get { return ResourceManager.GetString("trial_will_expire_in_one_day", resourceCulture); }
        }

        public static string trial_will_expire_tommorow
        {
            get { return ResourceManager.GetString("trial_will_expire_tommorow", resourceCulture); }
        }

        public static string trial_period_expired
        {
            get { return ResourceManager.GetString("trial_period_expired", resourceCulture); }
        }
    }
}
