/*
 * Holds a fixed set of localized privacy feature names, sorted when built, and lets callers flip
 * their order in place.
 */
using talnenia.Resources.Resources;
using SMCommon;
using System;
using System.Collections.Generic;
using System.Linq;

namespace SM.Tools.Wizards.ViewModels
{
    public class PSFeatureList : BindableBase
    {
        /// <summary>
        /// The setter is private, so only the constructor assigns the list, though outside code can
        /// still change its items.
        /// </summary>
        public List<string> List { get; private set; }

        public PSFeatureList()
        {
            List = new List<string>()
            {
                Resources.Microsoft_Data_Collection_Telemetry_Services,
                Resources.Windows_location_services,
                Resources.Windows_feedback_services,                
                Resources.SmartScreen_Service,
                Resources.Cortana_virtual_assistant,                
                Resources.Camera_access,
                Resources.Microphone_access,
                Resources.Activity_History_Collection,
                Resources.PS_Voice_activation_of_apps,
                Resources.PS_Online_speech_recognition,
                Resources.PS_Handwriting_recognition,
                Resources.PS_Suggested_content_in_Settings_app,
                Resources.PS_Windows_Start_track_app_launches,
                Resources.PS_Prevent_websites_accessing_language,
                Resources.PS_Windows_app_user_account_access
            };

            // Sorts with the default string comparer, so the order follows the localized text
            // rather than the order written above.
            List.Sort();
        }

        public void ToggleSortOrder()
        {
            // The list starts ascending, so one call makes it descending and the next restores
            // ascending.
            List.Reverse();
        }
    }
}
