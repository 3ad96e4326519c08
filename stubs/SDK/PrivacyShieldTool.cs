// Stand-in for the engine SDK's Privacy Shield tool (talnenia.SDKModels.PrivacyShieldTool): the
// native engine that reads and sets the Windows privacy features (policies, services, app
// permissions) is not rebuilt. The stand-in touches nothing on the machine: it keeps the feature
// states of this run in memory. They start unknown (null, SmartScreen 0) and change only by the
// actions a caller performs.
using talnenia.SDK.Interop;

namespace talnenia.SDKModels
{
    public class PrivacyShieldToolResult : ToolResultModelBase
    {
        /// <summary>0 = "optout", 1 = "allow", 2 = "deny".</summary>
        public int smartscreen_status;
        public bool? collect_activity_enabled;
        public bool? cortana_enabled;
        public bool? camera_access_enabled;
        public bool? microphone_access_enabled;
        public bool? location_enabled;
        public bool? feedback_enabled;
        public bool? telemetry_enabled;
        public bool? access_lang_list_enabled;
        public bool? windows_start_track_enabled;
        public bool? suggested_content_enabled;
        public bool? speech_recognition_enabled;
        public bool? typing_pers_enabled;
        public bool? voice_activation_enabled;
        public bool? app_account_access_enabled;

        internal void CopyFeaturesTo(PrivacyShieldToolResult target)
        {
            target.smartscreen_status = smartscreen_status;
            target.collect_activity_enabled = collect_activity_enabled;
            target.cortana_enabled = cortana_enabled;
            target.camera_access_enabled = camera_access_enabled;
            target.microphone_access_enabled = microphone_access_enabled;
            target.location_enabled = location_enabled;
            target.feedback_enabled = feedback_enabled;
            target.telemetry_enabled = telemetry_enabled;
            target.access_lang_list_enabled = access_lang_list_enabled;
            target.windows_start_track_enabled = windows_start_track_enabled;
            target.suggested_content_enabled = suggested_content_enabled;
            target.speech_recognition_enabled = speech_recognition_enabled;
            target.typing_pers_enabled = typing_pers_enabled;
            target.voice_activation_enabled = voice_activation_enabled;
            target.app_account_access_enabled = app_account_access_enabled;
        }
    }

    public partial class PrivacyShieldTool : ToolModelBase
    {
        /// <summary>The feature states of this run, shared by every PrivacyShieldTool.</summary>
        private static readonly PrivacyShieldToolResult State = new PrivacyShieldToolResult();

        public PrivacyShieldTool(string displayName)
            : base(ToolEnum.PrivacyShield, displayName)
        {
            DisplayName = displayName;
            Description = string.Empty;
        }

        public string DisplayName { get; private set; }

        public string Description { get; private set; }

        /// <summary>Analyze returns the current feature states.</summary>
        protected override ToolResultModelBase NewResult()
        {
            PrivacyShieldToolResult result = new PrivacyShieldToolResult();
            lock (State)
                State.CopyFeaturesTo(result);
            return result;
        }

        /// <summary>
        /// Applies each given flag (true switches the feature off, false on, null leaves it) and the
        /// SmartScreen mode ("optout", "allow", "deny"; anything else leaves it), then returns the
        /// feature states.
        /// </summary>
        public PrivacyShieldToolResult PerformPrivacyShieldAction(ActionEnum action, bool? feedback, string smartScreen,
            bool? telemetry, bool? location, bool? activity, bool? camera, bool? microphone, bool? cortana,
            bool? language, bool? appLaunchTracking, bool? suggestedContent, bool? speechRecognition, bool? inking,
            bool? voiceActivation, bool? accountAccess, bool showProgress)
        {
            RaiseBegin((int)action);
            PrivacyShieldToolResult result = new PrivacyShieldToolResult { ToolID = ToolID, ProfileName = ProfileName, Action = action };
            lock (State)
            {
                Apply(ref State.feedback_enabled, feedback);
                Apply(ref State.telemetry_enabled, telemetry);
                Apply(ref State.location_enabled, location);
                Apply(ref State.collect_activity_enabled, activity);
                Apply(ref State.camera_access_enabled, camera);
                Apply(ref State.microphone_access_enabled, microphone);
                Apply(ref State.cortana_enabled, cortana);
                Apply(ref State.access_lang_list_enabled, language);
                Apply(ref State.windows_start_track_enabled, appLaunchTracking);
                Apply(ref State.suggested_content_enabled, suggestedContent);
                Apply(ref State.speech_recognition_enabled, speechRecognition);
                Apply(ref State.typing_pers_enabled, inking);
                Apply(ref State.voice_activation_enabled, voiceActivation);
                Apply(ref State.app_account_access_enabled, accountAccess);
                switch (smartScreen)
                {
                    case "optout":
                        State.smartscreen_status = 0;
                        break;
                    case "allow":
                        State.smartscreen_status = 1;
                        break;
                    case "deny":
                        State.smartscreen_status = 2;
                        break;
                }
                State.CopyFeaturesTo(result);
            }
            Finish((int)action);
            return result;
        }

        private static void Apply(ref bool? enabled, bool? switchOff)
        {
            if (switchOff.HasValue)
                enabled = !switchOff.Value;
        }
    }
}
