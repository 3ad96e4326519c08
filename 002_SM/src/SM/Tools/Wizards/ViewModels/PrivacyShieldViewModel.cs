/*
 * Drives a privacy settings screen that reads the current state of a set of operating system
 * privacy features, shows each one as a switch, and pushes the user's changes back through a
 * PrivacyShieldTool. Opening the view runs a first analysis that fills the per-feature index
 * properties and, the first time only, saves those values as JSON so they can be restored later.
 * After that first pass, changing an index property, pressing "turn off all" or restoring the
 * saved settings fills a set of nullable flags and starts a background run that applies them.
 * Every analysis or apply run ends by recomputing an overall protection status from the index
 * values.
 */
using System;
using System.ComponentModel.Composition;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Input;
using talnenia.Common;
using talnenia.Controller;
using talnenia.Infrastructure;
using talnenia.Infrastructure.Utils;
using talnenia.Resources.Resources;
using talnenia.SDK.Interop;
using talnenia.SDKModels;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.Events;
using Microsoft.Practices.Prism.Logging;
using Newtonsoft.Json.Linq;
using SMCommon;
using Settings = talnenia.Common.Settings;

namespace SM.Tools.Wizards.ViewModels
{
	/// <summary>
	/// CreationPolicy.Shared makes the container hand out a single instance, so the event
	/// subscriptions made in the constructor exist once and every import sees the same feature
	/// state.
	/// </summary>
	[Export(typeof (PrivacyShieldViewModel))]
	[PartCreationPolicy(CreationPolicy.Shared)]
	public class PrivacyShieldViewModel : BindableBase
	{
		/// <summary>
		/// Sets every pending flag to null before anything can trigger a run, so the first apply
		/// call only carries the flags that a later action fills in.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		[ImportingConstructor]
		public PrivacyShieldViewModel(WizardParentViewModel wizardParentViewModel, IEventAggregator eventAggregator)
		{
			this._eventAggregator = null;
			// The view starts as the action screen and in first-initialise mode, which keeps the
			// index setters from starting apply runs until the first analysis has finished.
			this._isInActionScreen = true;
			this._isFirstIntialize = true;
			this._telemetry = new bool?();
			this._windowsFeedback = new bool?();
			// SmartScreen is the one feature with three states, so its pending value is a string
			// rather than a nullable bool.
			this._smartScreen = string.Empty;
			this._locationService = new bool?();
			this._activityHistoryCollection = new bool?();
			this._cameraAccess = new bool?();
			this._microphoneAccess = new bool?();
			this._cortona = new bool?();
			this._language = new bool?();
			this._appLaunchTracking = new bool?();
			this._suggestedContent = new bool?();
			this._onlineSpeechRecognition = new bool?();
			this._handDynamicDictionary = new bool?();
			this._voiceActivationApps = new bool?();
			this._accountInfo = new bool?();
			this._sortAscending = true;
			// Read before the try block so the support checks below can use it.
			Version version = Environment.OSVersion.Version;
			try
			{
				this._eventAggregator = eventAggregator;
				// A PrivacyShieldSelectedEvent starts a fresh analysis of the view, and an
				// EntitlementUpdatedEvent only re-reads the licence state.
				this._eventAggregator.GetEvent<PrivacyShieldSelectedEvent>().Subscribe(new Action<object>(this.OnViewLoadedEvent));
				this._eventAggregator.GetEvent<EntitlementUpdatedEvent>().Subscribe(new Action<int>(this.OnEntitlementUpdate));
				this.ExitButtonCommand = new DelegateCommand(new Action(this.ExitButtonClicked));
				this.TurnOffAllCommand = new DelegateCommand(new Action(this.TurnOffAllClicked));
				this.RestoreSettingsCommand = new DelegateCommand(new Action(this.RestoreSettingsClicked));
				this.SortFeaturesCommand = new DelegateCommand(new Action(this.SortFeatures));
				this.Features = new PSFeatureList();
				// Activity history and the three features chained below count as supported only on
				// major version 10 with a build above 16299, so build 17134 qualifies and build
				// 16299 does not.
				this.IsCollectActivitySupported = version.Major == 10 && version.Build > 16299;
				// The chained assignment gives all four optional features the same support value,
				// which UpdateStatus uses to decide which of them count toward the total.
				this.IsCortanaSupported = this.IsMicAccessSupported = this.IsCamAccessSupported = this.IsCollectActivitySupported;
			}
			catch (Exception ex)
			{
				// Exceptions are logged and swallowed, so a failure partway through leaves
				// whatever commands and subscriptions were already set up.
				Logging.Log(CommonUtil.GetCurrentMethodName(), ex, Category.Exception, Priority.Low, true);
			}
		}

		public ICommand ExitButtonCommand
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get;
			[MethodImpl(MethodImplOptions.NoInlining)]
			set;
		}

		public ICommand TurnOffAllCommand
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get;
			[MethodImpl(MethodImplOptions.NoInlining)]
			set;
		}

		public ICommand RestoreSettingsCommand
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get;
			[MethodImpl(MethodImplOptions.NoInlining)]
			set;
		}

		public ICommand SortFeaturesCommand
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get;
			[MethodImpl(MethodImplOptions.NoInlining)]
			set;
		}

		/// <summary>
		/// Passes through the controller's shared instance on each read; this view model holds no
		/// copy of its own.
		/// </summary>
		public TutorialController TutorialManager
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return TutorialController.Instance; }
		}

		#region Activation Methods

		/// <summary>
		/// When the view was opened as the action screen, another tool is asked to re-analyse
		/// before the previous view comes back; in any other mode the view just goes back.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void ExitButtonClicked()
		{
			if (this._isInActionScreen)
				this._eventAggregator.GetEvent<ReanalyzeSelectedToolEvent>()
					.Publish(290);
			talnenia.Infrastructure.AppContext.DisplayPreviousView();
		}

		/// <summary>
		/// Marks every feature as switched off in one step. The flags and the index fields are
		/// written directly rather than through the index setters, because each setter clears all
		/// the other flags and would leave only one change pending.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void TurnOffAllClicked()
		{
			// A flag of true means "switch the feature off", the same sense in which an index of 1
			// means off.
			this._cortona = new bool?(true);
			this._cameraAccess = new bool?(true);
			this._microphoneAccess = new bool?(true);
			this._activityHistoryCollection = new bool?(true);
			this._windowsFeedback = new bool?(true);
			this._telemetry = new bool?(true);
			this._locationService = new bool?(true);
			// SmartScreen is turned off by requesting "deny", the third of its three states.
			this._smartScreen = "deny";
			this._language = new bool?(true);
			this._appLaunchTracking = new bool?(true);
			this._suggestedContent = new bool?(true);
			this._onlineSpeechRecognition = new bool?(true);
			this._handDynamicDictionary = new bool?(true);
			this._voiceActivationApps = new bool?(true);
			this._accountInfo = new bool?(true);
			this._cortanaIdx = 1;
			this._cameraAccessIdx = 1;
			this._microphoneAccessIdx = 1;
			this._activityHistoryCollectionIdx = 1;
			this._locationServicesIdx = 1;
			this._feedbackIdx = 1;
			this._telemetryIdx = 1;
			// SmartScreen indexes run 0, 1 and 2 for "optout", "allow" and "deny", so 2 is its off
			// position while every other feature uses 1.
			this._smartScreenIdx = 2;
			this._langAccessIdx = 1;
			this._winStartTrackIdx = 1;
			this._suggContentIdx = 1;
			this._speechRecognitionIdx = 1;
			this._inkPersonIdx = 1;
			this._voiceActivationIdx = 1;
			this._accountAccessIdx = 1;
			// The worker reads TelemetryIdx, LocationServicesIdx and FeedbackIdx and the status
			// indexes, so the flags are applied only once the indexes hold the new values.
			if (!this._isFirstIntialize)
				this.StartToolActionThread();
			// The index fields were written directly, so bindings only see the new values once
			// these change notifications are raised.
			this.UpdateIndexProperties();
		}

		/// <summary>
		/// Clears every pending flag to null so that the next apply run carries only the flag the
		/// caller sets afterwards; each index setter calls it before setting its own flag.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void ResetFlags()
		{
			this._cortona = new bool?();
			this._cameraAccess = new bool?();
			this._microphoneAccess = new bool?();
			this._activityHistoryCollection = new bool?();
			this._windowsFeedback = new bool?();
			this._telemetry = new bool?();
			this._locationService = new bool?();
			this._smartScreen = null;
			this._language = new bool?();
			this._appLaunchTracking = new bool?();
			this._suggestedContent = new bool?();
			this._onlineSpeechRecognition = new bool?();
			this._handDynamicDictionary = new bool?();
			this._voiceActivationApps = new bool?();
			this._accountInfo = new bool?();
		}

		/// <summary>
		/// Flips the sort direction and reorders the feature list; the row properties work out
		/// their positions from that list, so each one is re-announced to move the switches to
		/// their new rows.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void SortFeatures()
		{
			this.SortAscending = !this.SortAscending;
			this.Features.ToggleSortOrder();
			this.OnPropertyChanged(() => this.DataCollectionRow);
			this.OnPropertyChanged(() => this.LocationServiceRow);
			this.OnPropertyChanged(() => this.WindowsFeedbackRow);
			this.OnPropertyChanged(() => this.SmartScreenRow);
			this.OnPropertyChanged(() => this.CortanaRow);
			this.OnPropertyChanged(() => this.CameraAccessRow);
			this.OnPropertyChanged(() => this.MicrophoneAccessRow);
			this.OnPropertyChanged(() => this.ActivityCollectionRow);
			this.OnPropertyChanged(() => this.VoiceActivationAppsRow);
			this.OnPropertyChanged(() => this.OnlineSpeechRecognitionRow);
			this.OnPropertyChanged(() => this.HandwritingRecognitionRow);
			this.OnPropertyChanged(() => this.SuggestedContentRow);
			this.OnPropertyChanged(() => this.WindowsTrackAppLaunchesRow);
			this.OnPropertyChanged(() => this.PreventWebsitesAccessLanguageRow);
			this.OnPropertyChanged(() => this.WindowsAccountAccessRow);
		}

		/// <summary>
		/// Puts back the feature states saved by SaveOriginalSettings; it does nothing if no
		/// settings have been saved.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void RestoreSettingsClicked()
		{
			if (string.IsNullOrEmpty(Settings.ToolData.PrivacyShieldSettings))
				return;
			try
			{
				// Parsing and the casts below run inside the try block, so malformed JSON or a
				// value of the wrong type ends the restore before any index changes.
				JObject jObject = JObject.Parse(Settings.ToolData.PrivacyShieldSettings);
				// A missing key gives a null token, and the cast turns it into a null flag.
				this._cortona = (bool?)jObject["Cortona"];
				this._cameraAccess = (bool?)jObject["CameraAccess"];
				this._microphoneAccess = (bool?)jObject["MicrophoneAccess"];
				this._activityHistoryCollection = (bool?)jObject["ActivityCollection"];
				this._windowsFeedback = (bool?)jObject["WindowsFeedbackFreq"];
				this._telemetry = (bool?)jObject["DataCollection"];
				this._locationService = (bool?)jObject["LocationService"];
				this._smartScreen = (string)jObject["SmartScreenHelpProtect"];
				this._language = (bool?)jObject["BrowserLanguageAccess"];
				this._appLaunchTracking = (bool?)jObject["WinTrackProgs"];
				this._suggestedContent = (bool?)jObject["SuggContent"];
				this._onlineSpeechRecognition = (bool?)jObject["OnlineSpecchRecog"];
				this._handDynamicDictionary = (bool?)jObject["InkingPerson"];
				this._voiceActivationApps = (bool?)jObject["VoiceActivationApps"];
				this._accountInfo = (bool?)jObject["AccountAccess"];
			}
			catch
			{
				// Flags read before the failure keep their new values, but no index is touched and
				// no apply run starts.
				return;
			}
			// Convert.ToInt16 maps true to 1 and false to 0, and a null flag also gives 0, so a
			// saved true, meaning off, comes back as index 1.
			this._cortanaIdx = Convert.ToInt16(this._cortona);
			this._cameraAccessIdx = Convert.ToInt16(this._cameraAccess);
			this._microphoneAccessIdx = Convert.ToInt16(this._microphoneAccess);
			this._activityHistoryCollectionIdx = Convert.ToInt16(this._activityHistoryCollection);
			this._feedbackIdx = Convert.ToInt16(this._windowsFeedback);
			this._telemetryIdx = Convert.ToInt16(this._telemetry);
			this._locationServicesIdx = Convert.ToInt16(this._locationService);
			this._langAccessIdx = Convert.ToInt16(this._language);
			this._winStartTrackIdx = Convert.ToInt16(this._appLaunchTracking);
			this._suggContentIdx = Convert.ToInt16(this._suggestedContent);
			this._speechRecognitionIdx = Convert.ToInt16(this._onlineSpeechRecognition);
			this._inkPersonIdx = Convert.ToInt16(this._handDynamicDictionary);
			this._voiceActivationIdx = Convert.ToInt16(this._voiceActivationApps);
			this._accountAccessIdx = Convert.ToInt16(this._accountInfo);
			// Only the three known strings change the SmartScreen index; any other value,
			// including null, leaves the previous index in place.
			switch (this._smartScreen)
			{
				case "optout":
					this._smartScreenIdx = 0;
					break;
				case "allow":
					this._smartScreenIdx = 1;
					break;
				case "deny":
					this._smartScreenIdx = 2;
					break;
			}
			// During the first analysis nothing is applied; afterwards the restored flags are all
			// sent together, because none of them were cleared by ResetFlags.
			if (!this._isFirstIntialize)
				this.StartToolActionThread();
			this.UpdateIndexProperties();
		}

		/// <summary>
		/// Raises change notification for all fifteen index properties, for callers that write the
		/// backing fields directly and so skip the setters' own notifications.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void UpdateIndexProperties()
		{
			this.OnPropertyChanged(() => this.CortanaIdx);
			this.OnPropertyChanged(() => this.CameraAccessIdx);
			this.OnPropertyChanged(() => this.MicrophoneAccessIdx);
			this.OnPropertyChanged(() => this.ActivityHistoryCollectionIdx);
			this.OnPropertyChanged(() => this.FeedbackIdx);
			this.OnPropertyChanged(() => this.TelemetryIdx);
			this.OnPropertyChanged(() => this.LocationServicesIdx);
			this.OnPropertyChanged(() => this.SmartScreenIdx);
			this.OnPropertyChanged(() => this.LangAccessIdx);
			this.OnPropertyChanged(() => this.WinStartTrackIdx);
			this.OnPropertyChanged(() => this.SuggContentIdx);
			this.OnPropertyChanged(() => this.SpeechRecognitionIdx);
			this.OnPropertyChanged(() => this.InkPersonIdx);
			this.OnPropertyChanged(() => this.VoiceActivationIdx);
			this.OnPropertyChanged(() => this.AccountAccessIdx);
		}

		/// <summary>
		/// Each boolean feature is saved as "switched off" (Idx == 1), which is also the flag sense
		/// used by PerformPrivacyShieldAction. SmartScreen is saved as the string its index stands for. The key names,
		/// including "Cortona" and "OnlineSpecchRecog", must match those read in
		/// RestoreSettingsClicked.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void SaveOriginalSettings()
		{
			JObject jObject = new JObject()
			{
				{
					"Cortona",
					(JToken) (this._cortanaIdx == 1)
				},
				{
					"CameraAccess",
					(JToken) (this._cameraAccessIdx == 1)
				},
				{
					"MicrophoneAccess",
					(JToken) (this._microphoneAccessIdx == 1)
				},
				{
					"ActivityCollection",
					(JToken) (this._activityHistoryCollectionIdx == 1)
				},
				{
					"WindowsFeedbackFreq",
					(JToken) (this._feedbackIdx == 1)
				},
				{
					"DataCollection",
					(JToken) (this._telemetryIdx == 1)
				},
				{
					"LocationService",
					(JToken) (this._locationServicesIdx == 1)
				},
				{
					"SmartScreenHelpProtect",
					(JToken) (this._smartScreenIdx == 0 ? "optout" : this._smartScreenIdx == 1 ? "allow" : this._smartScreenIdx == 2 ? "deny" : null)
				},
				{
					"BrowserLanguageAccess",
					(JToken) (this._langAccessIdx == 1)
				},
				{
					"WinTrackProgs",
					(JToken) (this._winStartTrackIdx == 1)
				},
				{
					"SuggContent",
					(JToken) (this._suggContentIdx == 1)
				},
				{
					"OnlineSpecchRecog",
					(JToken) (this._speechRecognitionIdx == 1)
				},
				{
					"InkingPerson",
					(JToken) (this._inkPersonIdx == 1)
				},
				{
					"VoiceActivationApps",
					(JToken) (this._voiceActivationIdx == 1)
				},
				{
					"AccountAccess",
					(JToken) (this._accountAccessIdx == 1)
				}
			};
			// Stored as JSON text; PerformToolAction checks it for emptiness to decide whether to
			// save, and RestoreSettingsClicked parses it back.
			Settings.ToolData.PrivacyShieldSettings = jObject.ToString();
		}

		/// <summary>
		/// Runs each time the view is selected and always redoes the first analysis from scratch.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void OnViewLoadedEvent(object toolId)
		{
			// Refreshes HasFullAccess before the view is shown; the argument is ignored by
			// OnEntitlementUpdate.
			this.OnEntitlementUpdate(0);
			// The event payload must be a boxed int, because the unboxing cast fails on any other
			// type; a value of 1 means the view was opened as the action screen.
			this._isInActionScreen = (int)toolId == 1;
			this.ToolModel = new PrivacyShieldTool(Resources.Privacy_Shield);
			// Setting first-initialise mode before the run makes PerformToolAction analyse instead
			// of apply, and keeps the index setters it calls from starting runs of their own.
			this._isFirstIntialize = true;
			this.StartToolActionThread();
		}

		/// <summary>
		/// Full access means the licence state is either Active or Trial; every other state,
		/// including an expired one, gives false.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void OnEntitlementUpdate(int toolID)
		{
			this.HasFullAccess = EntitlementController.LicenseState
				.In(new LicenseState[2]
				{
					LicenseState.Active,
					LicenseState.Trial
				});
		}

		/// <summary>
		/// Runs PerformToolAction on a thread-pool thread so the caller is not blocked. Each call
		/// starts its own run, and any exception is logged here rather than passed to the caller.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private async void StartToolActionThread()
		{
			try
			{
				await Task.Run(() => this.PerformToolAction());
			}
			catch (Exception ex)
			{
				Logging.Log(CommonUtil.GetCurrentMethodName(), ex, Category.Exception, Priority.Low, true);
			}
		}

		/// <summary>
		/// Does one of two jobs, chosen by _isFirstIntialize. The first time, it analyses the
		/// system and copies each reported feature state into the index properties. After that, it
		/// applies the pending flags. Either way it finishes by refreshing the protection status.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void PerformToolAction()
		{
			PrivacyShieldToolResult privacyShieldToolResult = null;
			try
			{
				if (this._isFirstIntialize)
				{
					// Analyze returns a base result that is cast here; a result of any other type
					// would throw and be logged by the catch below.
					privacyShieldToolResult =
						(PrivacyShieldToolResult)this.ToolModel.Analyze(false);
				}
				else
				{
					// All pending flags are passed, but after a single switch change only one is
					// non-null because the setter cleared the rest.
					privacyShieldToolResult = this.ToolModel.PerformPrivacyShieldAction(
						ActionEnum.Deep_Scan, this._windowsFeedback, this._smartScreen, this._telemetry, this._locationService,
						this._activityHistoryCollection, this._cameraAccess, this._microphoneAccess, this._cortona,
						this._language, this._appLaunchTracking, this._suggestedContent, this._onlineSpeechRecognition,
						this._handDynamicDictionary, this._voiceActivationApps, this._accountInfo, true);
					// HomePageToolRepairedEvent is published only when data collection, location
					// and feedback are all switched off, whatever state the other features are in.
					if (this.TelemetryIdx == 1 && this.LocationServicesIdx == 1 && this.FeedbackIdx == 1)
						this._eventAggregator.GetEvent<HomePageToolRepairedEvent>()
							.Publish((int) privacyShieldToolResult.ToolID);
				}
				// The index copy below runs only in first-initialise mode and only when an
				// analysis result came back.
				if (privacyShieldToolResult != null && this._isFirstIntialize)
				{
					this.TxtHeaderToolName = this.ToolModel.DisplayName;
					this.TxtHeaderToolDescription = this.ToolModel.Description;
					// Activity history is only read when the build supports it; otherwise its
					// index keeps its earlier value.
					if (this.IsCollectActivitySupported)
					{
						bool? activityEnabled = privacyShieldToolResult.collect_activity_enabled;
						// An enabled value of true gives index 0, false gives 1, and an unknown
						// (null) value also gives 0, so an unreported feature shows as switched
						// on.
						this.ActivityHistoryCollectionIdx = ((activityEnabled.HasValue ? new bool?(!activityEnabled.GetValueOrDefault()) : new bool?())
							.GetValueOrDefault()
							? (Int16)1
							: (Int16)0);
					}
					// Cortana, camera and microphone are copied whether or not the build supports
					// them; UpdateStatus only counts them when it does.
					bool? enabled = privacyShieldToolResult.cortana_enabled;
					this.CortanaIdx = ((enabled.HasValue ? new bool?(!enabled.GetValueOrDefault()) : new bool?())
						.GetValueOrDefault()
						? (Int16)1
						: (Int16)0);
					enabled = privacyShieldToolResult.camera_access_enabled;
					this.CameraAccessIdx = ((enabled.HasValue ? new bool?(!enabled.GetValueOrDefault()) : new bool?())
						.GetValueOrDefault()
						? (Int16)1
						: (Int16)0);
					enabled = privacyShieldToolResult.microphone_access_enabled;
					this.MicrophoneAccessIdx = ((enabled.HasValue ? new bool?(!enabled.GetValueOrDefault()) : new bool?())
						.GetValueOrDefault()
						? (Int16)1
						: (Int16)0);
					enabled = privacyShieldToolResult.location_enabled;
					this.LocationServicesIdx = ((enabled.HasValue ? new bool?(!enabled.GetValueOrDefault()) : new bool?())
						.GetValueOrDefault()
						? (Int16)1
						: (Int16)0);
					enabled = privacyShieldToolResult.feedback_enabled;
					this.FeedbackIdx = ((enabled.HasValue ? new bool?(!enabled.GetValueOrDefault()) : new bool?())
						.GetValueOrDefault()
						? (Int16)1
						: (Int16)0);
					enabled = privacyShieldToolResult.telemetry_enabled;
					this.TelemetryIdx = ((enabled.HasValue ? new bool?(!enabled.GetValueOrDefault()) : new bool?())
						.GetValueOrDefault()
						? (Int16)1
						: (Int16)0);
					// The SmartScreen status is used directly as the 0, 1 or 2 index, with no
					// enabled-to-off inversion.
					this.SmartScreenIdx = privacyShieldToolResult.smartscreen_status;
					enabled = privacyShieldToolResult.access_lang_list_enabled;
					this.LangAccessIdx = ((enabled.HasValue ? new bool?(!enabled.GetValueOrDefault()) : new bool?())
						.GetValueOrDefault()
						? (Int16)1
						: (Int16)0);
					enabled = privacyShieldToolResult.windows_start_track_enabled;
					this.WinStartTrackIdx = ((enabled.HasValue ? new bool?(!enabled.GetValueOrDefault()) : new bool?())
						.GetValueOrDefault()
						? (Int16)1
						: (Int16)0);
					enabled = privacyShieldToolResult.suggested_content_enabled;
					this.SuggContentIdx = ((enabled.HasValue ? new bool?(!enabled.GetValueOrDefault()) : new bool?())
						.GetValueOrDefault()
						? (Int16)1
						: (Int16)0);
					enabled = privacyShieldToolResult.speech_recognition_enabled;
					this.SpeechRecognitionIdx = ((enabled.HasValue ? new bool?(!enabled.GetValueOrDefault()) : new bool?())
						.GetValueOrDefault()
						? (Int16)1
						: (Int16)0);
					enabled = privacyShieldToolResult.typing_pers_enabled;
					this.InkPersonIdx = ((enabled.HasValue ? new bool?(!enabled.GetValueOrDefault()) : new bool?())
						.GetValueOrDefault()
						? (Int16)1
						: (Int16)0);
					enabled = privacyShieldToolResult.voice_activation_enabled;
					this.VoiceActivationIdx = ((enabled.HasValue ? new bool?(!enabled.GetValueOrDefault()) : new bool?())
						.GetValueOrDefault()
						? (Int16)1
						: (Int16)0);
					enabled = privacyShieldToolResult.app_account_access_enabled;
					this.AccountAccessIdx = ((enabled.HasValue ? new bool?(!enabled.GetValueOrDefault()) : new bool?())
						.GetValueOrDefault()
						? (Int16)1
						: (Int16)0);
					// Saving only when nothing is stored keeps the first state ever analysed as
					// the restore point, even across later openings of the view.
					if (string.IsNullOrEmpty(Settings.ToolData.PrivacyShieldSettings))
						this.SaveOriginalSettings();
					// From here on, switch changes start apply runs instead of being treated as
					// analysis results.
					this._isFirstIntialize = false;
				}
				// Runs after both analysis and apply, so the stored status always reflects the
				// current index values.
				this.UpdateStatus();
			}
			catch (Exception ex)
			{
				Logging.Log(CommonUtil.GetCurrentMethodName(), ex, Category.Exception, Priority.Low, true);
			}
		}

		#endregion

		/// <summary>
		/// Notifies only when the text actually changes; it is set from the tool model after the
		/// first analysis.
		/// </summary>
		public string TxtHeaderToolName
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return this._txtHeaderToolName; }
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				if (this._txtHeaderToolName == value)
					return;
				this._txtHeaderToolName = value;
				this.OnPropertyChanged(() => this.TxtHeaderToolName);
			}
		}

		public string TxtHeaderToolDescription
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return this._txtHeaderToolDescription; }
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				if (this._txtHeaderToolDescription == value)
					return;
				this._txtHeaderToolDescription = value;
				this.OnPropertyChanged(() => this.TxtHeaderToolDescription);
			}
		}

		/// <summary>
		/// The setter pattern shared by every two-state index property: clear all pending flags,
		/// record this feature's off flag, and return early if the index has not changed. Otherwise
		/// it stores the index, starts an apply run when not in first-initialise mode, and notifies
		/// the binding.
		/// </summary>
		public int CortanaIdx
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return this._cortanaIdx; }
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this.ResetFlags();
				// Any non-zero index counts as off, so 1 gives a flag of true and 0 gives false.
				this._cortona = new bool?(value != 0);
				// The flag is set even when the index is unchanged, but in that case no run
				// starts, so it stays pending until the next run.
				if (this._cortanaIdx == value)
					return;
				this._cortanaIdx = value;
				// The run starts before the change notification is raised, so the background apply
				// may begin while the view is still updating.
				if (!this._isFirstIntialize)
					this.StartToolActionThread();
				this.OnPropertyChanged(() => this.CortanaIdx);
			}
		}

		/// <summary>
		/// Same pattern as CortanaIdx, applied to camera access.
		/// </summary>
		public int CameraAccessIdx
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return this._cameraAccessIdx; }
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this.ResetFlags();
				this._cameraAccess = new bool?(value != 0);
				if (this._cameraAccessIdx == value)
					return;
				this._cameraAccessIdx = value;
				if (!this._isFirstIntialize)
					this.StartToolActionThread();
				this.OnPropertyChanged(() => this.CameraAccessIdx);
			}
		}

		/// <summary>
		/// Same pattern as CortanaIdx, applied to microphone access.
		/// </summary>
		public int MicrophoneAccessIdx
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return this._microphoneAccessIdx; }
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this.ResetFlags();
				this._microphoneAccess = new bool?(value != 0);
				if (this._microphoneAccessIdx == value)
					return;
				this._microphoneAccessIdx = value;
				if (!this._isFirstIntialize)
					this.StartToolActionThread();
				this.OnPropertyChanged(() => this.MicrophoneAccessIdx);
			}
		}

		/// <summary>
		/// Same pattern as CortanaIdx; this index is one of the three that PerformToolAction checks
		/// before publishing the repaired event.
		/// </summary>
		public int LocationServicesIdx
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return this._locationServicesIdx; }
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this.ResetFlags();
				this._locationService = new bool?(value != 0);
				if (this._locationServicesIdx == value)
					return;
				this._locationServicesIdx = value;
				if (!this._isFirstIntialize)
					this.StartToolActionThread();
				this.OnPropertyChanged(() => this.LocationServicesIdx);
			}
		}

		/// <summary>
		/// The three-state counterpart of the index setters: 0, 1 and 2 become "optout", "allow"
		/// and "deny".
		/// </summary>
		public int SmartScreenIdx
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return this._smartScreenIdx; }
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this.ResetFlags();
				// Any value outside 0 to 2 leaves the SmartScreen flag null after ResetFlags, but
				// the index is still stored and a run still starts.
				switch (value)
				{
					case 0:
						this._smartScreen = "optout";
						break;
					case 1:
						this._smartScreen = "allow";
						break;
					case 2:
						this._smartScreen = "deny";
						break;
				}
				if (this._smartScreenIdx == value)
					return;
				this._smartScreenIdx = value;
				if (!this._isFirstIntialize)
					this.StartToolActionThread();
				this.OnPropertyChanged(() => this.SmartScreenIdx);
			}
		}

		/// <summary>
		/// Same pattern as CortanaIdx, applied to activity history collection.
		/// </summary>
		public int ActivityHistoryCollectionIdx
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return this._activityHistoryCollectionIdx; }
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this.ResetFlags();
				this._activityHistoryCollection = new bool?(value != 0);
				if (this._activityHistoryCollectionIdx == value)
					return;
				this._activityHistoryCollectionIdx = value;
				if (!this._isFirstIntialize)
					this.StartToolActionThread();
				this.OnPropertyChanged(() => this.ActivityHistoryCollectionIdx);
			}
		}

		/// <summary>
		/// Same pattern as CortanaIdx; this is also one of the three indexes checked before the
		/// repaired event is published.
		/// </summary>
		public int FeedbackIdx
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return this._feedbackIdx; }
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this.ResetFlags();
				this._windowsFeedback = new bool?(value != 0);
				if (this._feedbackIdx == value)
					return;
				this._feedbackIdx = value;
				if (!this._isFirstIntialize)
					this.StartToolActionThread();
				this.OnPropertyChanged(() => this.FeedbackIdx);
			}
		}

		/// <summary>
		/// Same pattern as CortanaIdx; this is also one of the three indexes checked before the
		/// repaired event is published.
		/// </summary>
		public int TelemetryIdx
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return this._telemetryIdx; }
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this.ResetFlags();
				this._telemetry = new bool?(value != 0);
				if (this._telemetryIdx == value)
					return;
				this._telemetryIdx = value;
				if (!this._isFirstIntialize)
					this.StartToolActionThread();
				this.OnPropertyChanged(() => this.TelemetryIdx);
			}
		}

		/// <summary>
		/// Same pattern as CortanaIdx, with the flag stored in _language.
		/// </summary>
		public int LangAccessIdx
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return this._langAccessIdx; }
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this.ResetFlags();
				this._language = new bool?(value != 0);
				if (this._langAccessIdx == value)
					return;
				this._langAccessIdx = value;
				if (!this._isFirstIntialize)
					this.StartToolActionThread();
				this.OnPropertyChanged(() => this.LangAccessIdx);
			}
		}

		/// <summary>
		/// Same pattern as CortanaIdx, with the flag stored in _appLaunchTracking.
		/// </summary>
		public int WinStartTrackIdx
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return this._winStartTrackIdx; }
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this.ResetFlags();
				this._appLaunchTracking = new bool?(value != 0);
				if (this._winStartTrackIdx == value)
					return;
				this._winStartTrackIdx = value;
				if (!this._isFirstIntialize)
					this.StartToolActionThread();
				this.OnPropertyChanged(() => this.WinStartTrackIdx);
			}
		}

		/// <summary>
		/// Same pattern as CortanaIdx, with the flag stored in _suggestedContent.
		/// </summary>
		public int SuggContentIdx
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return this._suggContentIdx; }
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this.ResetFlags();
				this._suggestedContent = new bool?(value != 0);
				if (this._suggContentIdx == value)
					return;
				this._suggContentIdx = value;
				if (!this._isFirstIntialize)
					this.StartToolActionThread();
				this.OnPropertyChanged(() => this.SuggContentIdx);
			}
		}

		/// <summary>
		/// Same pattern as CortanaIdx, with the flag stored in _onlineSpeechRecognition.
		/// </summary>
		public int SpeechRecognitionIdx
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return this._speechRecognitionIdx; }
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this.ResetFlags();
				this._onlineSpeechRecognition = new bool?(value != 0);
				if (this._speechRecognitionIdx == value)
					return;
				this._speechRecognitionIdx = value;
				if (!this._isFirstIntialize)
					this.StartToolActionThread();
				this.OnPropertyChanged(() => this.SpeechRecognitionIdx);
			}
		}

		/// <summary>
		/// Same pattern as CortanaIdx, with the flag stored in _handDynamicDictionary.
		/// </summary>
		public int InkPersonIdx
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return this._inkPersonIdx; }
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this.ResetFlags();
				this._handDynamicDictionary = new bool?(value != 0);
				if (this._inkPersonIdx == value)
					return;
				this._inkPersonIdx = value;
				if (!this._isFirstIntialize)
					this.StartToolActionThread();
				this.OnPropertyChanged(() => this.InkPersonIdx);
			}
		}

		/// <summary>
		/// Same pattern as CortanaIdx, with the flag stored in _voiceActivationApps.
		/// </summary>
		public int VoiceActivationIdx
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return this._voiceActivationIdx; }
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this.ResetFlags();
				this._voiceActivationApps = new bool?(value != 0);
				if (this._voiceActivationIdx == value)
					return;
				this._voiceActivationIdx = value;
				if (!this._isFirstIntialize)
					this.StartToolActionThread();
				this.OnPropertyChanged(() => this.VoiceActivationIdx);
			}
		}

		/// <summary>
		/// Same pattern as CortanaIdx, with the flag stored in _accountInfo.
		/// </summary>
		public int AccountAccessIdx
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return this._accountAccessIdx; }
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this.ResetFlags();
				this._accountInfo = new bool?(value != 0);
				if (this._accountAccessIdx == value)
					return;
				this._accountAccessIdx = value;
				if (!this._isFirstIntialize)
					this.StartToolActionThread();
				this.OnPropertyChanged(() => this.AccountAccessIdx);
			}
		}

		/// <summary>
		/// Set only by OnEntitlementUpdate, from the current licence state.
		/// </summary>
		public bool HasFullAccess
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return this._hasFullAccess; }
			// The property name comes from the setter's own method name, so "set_HasFullAccess"
			// becomes "HasFullAccess". NoInlining keeps GetCurrentMethod returning this setter
			// rather than its caller.
			[MethodImpl(MethodImplOptions.NoInlining)]
			set { this.SetProperty<bool>(ref this._hasFullAccess, value, MethodInfo.GetCurrentMethod().Name.SubstringAfter("set_")); }
		}

		/// <summary>
		/// Fixed in the constructor from the OS build; it decides whether activity history is read
		/// during analysis and counted by UpdateStatus.
		/// </summary>
		public bool IsCollectActivitySupported
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return this._isCollectActivitySupported; }
			[MethodImpl(MethodImplOptions.NoInlining)]
			set { this.SetProperty<bool>(ref this._isCollectActivitySupported, value, MethodInfo.GetCurrentMethod().Name.SubstringAfter("set_")); }
		}

		public bool IsMicAccessSupported
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return this._isMicAccessSupported; }
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this.SetProperty(ref this._isMicAccessSupported, value, MethodInfo.GetCurrentMethod().Name.SubstringAfter("set_"));
			}
		}

		public bool IsCamAccessSupported
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return this._isCamAccessSupported; }
			[MethodImpl(MethodImplOptions.NoInlining)]
			set { this.SetProperty<bool>(ref this._isCamAccessSupported, value, MethodInfo.GetCurrentMethod().Name.SubstringAfter("set_")); }
		}

		public bool IsCortanaSupported
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return this._isCortanaSupported; }
			[MethodImpl(MethodImplOptions.NoInlining)]
			set { this.SetProperty<bool>(ref this._isCortanaSupported, value, MethodInfo.GetCurrentMethod().Name.SubstringAfter("set_")); }
		}

		/// <summary>
		/// The feature list whose order the row properties read; SortFeatures reorders it in place
		/// rather than replacing it.
		/// </summary>
		public PSFeatureList Features
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return this._itemsList; }
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this.SetProperty<PSFeatureList>(ref this._itemsList, value, MethodInfo.GetCurrentMethod().Name.SubstringAfter("set_"));
			}
		}

		/// <summary>
		/// Toggled only by SortFeatures, which flips it before reordering the list.
		/// </summary>
		public bool SortAscending
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return this._sortAscending; }
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this.SetProperty<bool>(ref this._sortAscending, value, MethodInfo.GetCurrentMethod().Name.SubstringAfter("set_"));
			}
		}

		/// <summary>
		/// Each row property is the position of a feature's resource string in the current list, so
		/// it changes whenever the list is re-sorted and has no setter or notification of its own.
		/// </summary>
		public int DataCollectionRow
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return this.Features.List.IndexOf(Resources.Microsoft_Data_Collection_Telemetry_Services); }
		}

		public int LocationServiceRow
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return this.Features.List.IndexOf(Resources.Windows_location_services); }
		}

		public int WindowsFeedbackRow
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return this.Features.List.IndexOf(Resources.Windows_feedback_services); }
		}

		public int SmartScreenRow
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return this.Features.List.IndexOf(Resources.SmartScreen_Service); }
		}

		public int CortanaRow
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return this.Features.List.IndexOf(Resources.Cortana_virtual_assistant); }
		}

		public int CameraAccessRow
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return this.Features.List.IndexOf(Resources.Camera_access); }
		}

		public int MicrophoneAccessRow
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return this.Features.List.IndexOf(Resources.Microphone_access); }
		}

		public int ActivityCollectionRow
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return this.Features.List.IndexOf(Resources.Activity_History_Collection); }
		}

		public int VoiceActivationAppsRow
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return this.Features.List.IndexOf(Resources.PS_Voice_activation_of_apps); }
		}

		public int OnlineSpeechRecognitionRow
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return this.Features.List.IndexOf(Resources.PS_Online_speech_recognition); }
		}

		public int HandwritingRecognitionRow
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return this.Features.List.IndexOf(Resources.PS_Handwriting_recognition); }
		}

		public int SuggestedContentRow
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return this.Features.List.IndexOf(Resources.PS_Suggested_content_in_Settings_app); }
		}

		public int WindowsTrackAppLaunchesRow
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return this.Features.List.IndexOf(Resources.PS_Windows_Start_track_app_launches); }
		}

		public int PreventWebsitesAccessLanguageRow
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return this.Features.List.IndexOf(Resources.PS_Prevent_websites_accessing_language); }
		}

		public int WindowsAccountAccessRow
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return this.Features.List.IndexOf(Resources.PS_Windows_app_user_account_access); }
		}

		/// <summary>
		/// Counts how many features are switched off. SmartScreen counts as off only when its index
		/// is 2 ("deny"). The 11 features that are always shown make up the base count, and each
		/// supported optional feature adds one. If every feature is off the status is FullProtection, if none
		/// is off it is NeedsReview, and anything in between is PartialProtection. For example, on a
		/// supported build there are 15 features, so 15 off gives FullProtection and 7 off gives
		/// PartialProtection.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void UpdateStatus()
		{
			PrivacyShieldTool.Status status = PrivacyShieldTool.Status.PartialProtection;
			// The SmartScreen index runs from 0 to 2, so it is turned into a 0-or-1 count before
			// being added; the other indexes are already 0 or 1.
			int smartScreenOff = this.SmartScreenIdx == 2 ? 1 : 0;
			int totalCount = 11;
			// Eleven indexes are always counted, matching the base total of 11.
			int offCount = smartScreenOff + this.LocationServicesIdx + this.FeedbackIdx + this.TelemetryIdx + this.LangAccessIdx + this.WinStartTrackIdx +
			           this.SuggContentIdx + this.SpeechRecognitionIdx + this.InkPersonIdx + this.VoiceActivationIdx + this.AccountAccessIdx;
			// An unsupported optional feature adds nothing to either the off count or the total,
			// so it cannot stop the status from reaching FullProtection.
			if (this.IsCollectActivitySupported)
			{
				offCount += this.ActivityHistoryCollectionIdx;
				totalCount++;
			}
			if (this.IsCamAccessSupported)
			{
				offCount += this.CameraAccessIdx;
				++totalCount;
			}
			if (this.IsMicAccessSupported)
			{
				offCount += this.MicrophoneAccessIdx;
				++totalCount;
			}
			if (this.IsCortanaSupported)
			{
				offCount += this.CortanaIdx;
				++totalCount;
			}
			// Full protection is checked first; only when not every feature is off is a zero count
			// read as NeedsReview.
			if (offCount == totalCount)
				status = PrivacyShieldTool.Status.FullProtection;
			else if (offCount == 0)
				status = PrivacyShieldTool.Status.NeedsReview;
			Settings.ToolData.PrivacyShieldStatus = (int)status;
		}

		private IEventAggregator _eventAggregator;
		/// <summary>
		/// Replaced with a new tool on every view selection, and used by each analysis and apply
		/// run.
		/// </summary>
		private PrivacyShieldTool ToolModel;
		/// <summary>
		/// True when the view was opened as the action screen; it decides whether leaving the view
		/// asks for a re-analysis.
		/// </summary>
		private bool _isInActionScreen;
		/// <summary>
		/// While true, analysis results are written through the index setters without starting
		/// apply runs; it becomes false at the end of a successful first analysis.
		/// </summary>
		private bool _isFirstIntialize;
		/// <summary>
		/// Pending per-feature changes for the next apply run: true means switch off, false means
		/// switch on, and null means no change is requested.
		/// </summary>
		private bool? _telemetry;
		private bool? _windowsFeedback;
		/// <summary>
		/// Pending SmartScreen state, "optout", "allow" or "deny", or null or empty when no change
		/// is requested.
		/// </summary>
		private string _smartScreen;
		private bool? _locationService;
		private bool? _activityHistoryCollection;
		private bool? _cameraAccess;
		private bool? _microphoneAccess;
		private bool? _cortona;
		private bool? _language;
		private bool? _appLaunchTracking;
		private bool? _suggestedContent;
		private bool? _onlineSpeechRecognition;
		private bool? _handDynamicDictionary;
		private bool? _voiceActivationApps;
		private bool? _accountInfo;

		/// <summary>
		/// Header texts copied from the tool model after the first analysis.
		/// </summary>
		private string _txtHeaderToolName;
		private string _txtHeaderToolDescription;
		/// <summary>
		/// Switch positions bound to the view: 0 means the feature is on and 1 means it is off.
		/// These are also the values that UpdateStatus adds up and SaveOriginalSettings stores.
		/// </summary>
		private int _cortanaIdx;
		private int _cameraAccessIdx;
		private int _microphoneAccessIdx;
		private int _locationServicesIdx;
		/// <summary>
		/// Unlike the other indexes, this one holds 0, 1 or 2 for the three SmartScreen states.
		/// </summary>
		private int _smartScreenIdx;
		private int _activityHistoryCollectionIdx;
		private int _feedbackIdx;
		private int _telemetryIdx;
		private int _langAccessIdx;
		private int _winStartTrackIdx;
		private int _suggContentIdx;
		private int _speechRecognitionIdx;
		private int _inkPersonIdx;
		private int _voiceActivationIdx;
		private int _accountAccessIdx;
		private bool _hasFullAccess;
		/// <summary>
		/// These support flags are all set once, to the same value, in the constructor.
		/// </summary>
		private bool _isCollectActivitySupported;
		private bool _isMicAccessSupported;
		private bool _isCamAccessSupported;
		private bool _isCortanaSupported;
		/// <summary>
		/// Backing field for Features, created once in the constructor and re-sorted in place by
		/// SortFeatures.
		/// </summary>
		private PSFeatureList _itemsList;
		private bool _sortAscending;
	}
}
