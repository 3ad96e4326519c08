/*
 * Handles the dashboard's tool-card menu picks and banner buttons, turning each into navigation,
 * an event published through the event aggregator, or a browser launch. Each tool card binds a
 * selection index. Its setter acts on the chosen option and then resets itself to -1, so the same
 * option can be picked again. Choosing FixIt does one of three things: it publishes
 * WizardSelectedEvent with the tool's id, displays that tool's view, or starts a repair. Choosing
 * Undo opens the hide dialog and records the tool's id in _optionIndex. Several buttons share
 * paths: activation and trial publish the same controller action, and both scan buttons rerun
 * AnalyzeNowClick.
 */
using SMCommon;
using System;
using System.ComponentModel.Composition;
using System.Timers;
using System.Windows;
using Microsoft.Practices.Prism.Events;

using Controller = talnenia.Controller;
using Infrastructure = talnenia.Infrastructure;
using SDKInterop = talnenia.SDK.Interop;
using System.Runtime.CompilerServices;




namespace SystemMechanic.Dashboard
{
	using Common = talnenia.Common;

	public partial class OverviewViewModel : BindableBase
	{
		/// <summary>
		/// Tool id of the card whose hide dialog was last opened, written by each selection
		/// setter's Undo branch. It holds a ToolEnum value, not a menu position.
		/// </summary>
		private int _optionIndex;
		/// <summary>
		/// Backs HideSelectedIndex. Unlike the tool-card indices, it keeps the value that was
		/// chosen.
		/// </summary>
		private int _hideSelect;
		// The selection boxes start with nothing chosen (-1), as after each pick below.
		private int _internetCleanerSelectedIndex = -1;
		private int _windowsCleanerSelectedIndex = -1;
		private int _registryCleanerSelectedIndex = -1;
		private int _memoryDefragSelectedIndex = -1;
		private int _privacyShieldSelectedIndex = -1;
		private int _diskDefragSelectedIndex = -1;
		private int _repairBrokenInternetIndex = -1;
		private int _netBoosterSelectedIndex = -1;
		private int _securityOptimizerSelectedIndex = -1;
		private int _deceptorRemoverSelectedIndex = -1;
		private int _startupOptimizerSelectedIndex = -1;
		private int _startupOptimizerRecommendationSelectedIndex = -1;

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void LiveBoostView()
		{
			// The title is a resource string and the subtitle is empty. The LiveBoost tool id is
			// passed as the view's integer argument together with the real-time selection event.
			var viewContext = new Infrastructure.ViewContext(Strings.PRIVATE_DigDeeper, string.Empty,
				  _eventAggregator.GetEvent<Infrastructure.LBRealTimeSelectedEvent>(), (int)SDKInterop.ToolEnum.LiveBoost);
			Infrastructure.AppContext.DisplayView(viewContext);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void FixNowClick()
		{
			// An empty or missing email address sends the user through activation instead of the
			// add-time link. Example: a null email leads to ActivateNowClick, which publishes
			// ForceNotification. A non-empty email opens GetAddTimeLink() in the browser.
			string emailID = Controller.EntitlementController.EmailAddress;
			if (string.IsNullOrEmpty(emailID))
			{
				ActivateNowClick();
			}
			else
			{
				Common.CommonUtil.StartBrowserProcess(Controller.EntitlementController.GetAddTimeLink());
			}
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void ActivateNowClick()
		{
			// StartTrialClick publishes the same action. Both only request a forced notification
			// from the controller and change no state here.
			_eventAggregator.GetEvent<Infrastructure.ABControllerActionEvent>().Publish(Infrastructure.ABControllerAction.ForceNotification);
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void ReactivateNowClick()
		{
			// Reactivating and adding time make the same call.
			SystemMechanic.Common.ServiceExpiryInfo.AddTime();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void AddTimeClick()
		{
			SystemMechanic.Common.ServiceExpiryInfo.AddTime();
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void StartTrialClick()
		{
			_eventAggregator.GetEvent<Infrastructure.ABControllerActionEvent>().Publish(Infrastructure.ABControllerAction.ForceNotification);
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void HideCancelClick()
		{
			// Only hides the dialog; _optionIndex keeps the last tool id written to it.
			IsHideDialogVisible = false;
		}

		public int HideSelectedIndex
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get => _hideSelect;
			// SetProperty keeps the chosen value, so this index is not reset to -1 like the
			// tool-card indices below.
			[MethodImpl(MethodImplOptions.NoInlining)]
			set => SetProperty(ref _hideSelect, value, nameof(HideSelectedIndex));
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void SummaryCloseClick()
		{
			// The stored setting is the inverse of the option. IsDisplaySummaryOption = true
			// stores DisplaySummaryAfterRepair = false, and false stores true.
			Common.Settings.UserData.DisplaySummaryAfterRepair = !IsDisplaySummaryOption;
			DisplayRepairSummary = false;
			// A fresh analysis runs only after the summary has been hidden.
			AnalyzeNowClick();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void HideHintsEventHandler(bool hide)
		{
			// Both visibility properties are set from the same flag so they agree after this
			// handler; hide = true makes both false.
			HintsVisible = !hide;
			IsHintsVisible = !hide;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void HistoryCommandClick()
		{
			// The history view is displayed first, then HistorySelectedEvent is published with 0
			// as its payload.
			Infrastructure.AppContext.DisplayView(new Infrastructure.ViewContext(Infrastructure.Constants.HISTORY_VIEW, "", null, 0), true);
			_eventAggregator.GetEvent<Infrastructure.HistorySelectedEvent>().Publish(0);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void PCStatusCommandClick()
		{
			_eventAggregator.GetEvent<Infrastructure.IntelliStatusSelectedEvent>().Publish(0);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void LearnAboutAVClick()
		{
			// Opens in a browser the link returned by NoAntivirusInstalled().
			Common.CommonUtil.StartBrowserProcess(Controller.EntitlementController.NoAntivirusInstalled());
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void DisableRTPMoreInfoClick()
		{
			Common.CommonUtil.StartBrowserProcess(Controller.EntitlementController.GetHelpLink());
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void UpdateAVDefsClick()
		{
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void NavToAVScreenClick()
		{
			// InstallSSClick also routes here, so both buttons land on the same anti-malware view
			// with argument 0.
			var viewContext = new Infrastructure.ViewContext(Strings.MT_AntiMalware, String.Empty,
				_eventAggregator.GetEvent<Infrastructure.AntiMalwareProSelectedEvent>(), 0);
			Infrastructure.AppContext.DisplayView(viewContext);

		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void LicenseAbusedOKClick()
		{
			IsLicenseAbused = false;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void OnAVDefsUpdate(int id)
		{
			// The id argument is not read. Results are refreshed only while the dashboard is
			// displayed; otherwise the update has no effect here.
			if (Controller.Controller.IsDashBoardDisplayed)
			{
				DisplayResult();
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void InstallSSClick()
		{
			// Installing goes to the anti-malware screen and starts nothing itself.
			NavToAVScreenClick();
		}
		public int InternetCleanerSelectedIndex
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get => _internetCleanerSelectedIndex;
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				// This is the setter pattern shared by every tool-card index below. FixIt acts,
				// and Undo opens the hide dialog and stores the tool id. Any other value,
				// including -1 written back by the binding, only triggers the reset.
				SDKInterop.ToolEnum internetCleanerId = SDKInterop.ToolEnum.InternetCleaner;

				if (value == (int)eOverviewOptionIndex.FixIt)
				{
					_eventAggregator.GetEvent<Infrastructure.WizardSelectedEvent>().Publish((int)internetCleanerId);
				}
				else if (value == (int)eOverviewOptionIndex.Undo)
				{
					IsHideDialogVisible = true;
					_optionIndex = (int)internetCleanerId;
				}
				// Resetting to -1 and raising the change makes the bound menu show no selection
				// again. The direct field write bypasses the setter, so the reset does not rerun
				// the branches above.
				_internetCleanerSelectedIndex = -1;
				OnPropertyChanged(() => InternetCleanerSelectedIndex);
			}
		}

		public int WindowsCleanerSelectedIndex
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get => _windowsCleanerSelectedIndex;
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				SDKInterop.ToolEnum windowsCleanerId = SDKInterop.ToolEnum.WindowsCleaner;

				if (value == (int)eOverviewOptionIndex.FixIt)
				{
					// The Windows cleaner, registry cleaner, net booster and security optimizer
					// cards follow this path too: FixIt only publishes WizardSelectedEvent with
					// their tool id.
					_eventAggregator.GetEvent<Infrastructure.WizardSelectedEvent>().Publish((int)windowsCleanerId);
				}
				else if (value == (int)eOverviewOptionIndex.Undo)
				{
					IsHideDialogVisible = true;
					_optionIndex = (int)windowsCleanerId;
				}
				_windowsCleanerSelectedIndex = -1;
				OnPropertyChanged(() => WindowsCleanerSelectedIndex);
			}
		}

		public int RegistryCleanerSelectedIndex
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get => _registryCleanerSelectedIndex;
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				SDKInterop.ToolEnum registryCleanerId = SDKInterop.ToolEnum.RegistryCleaner;

				if (value == (int)eOverviewOptionIndex.FixIt)
				{
					_eventAggregator.GetEvent<Infrastructure.WizardSelectedEvent>().Publish((int)registryCleanerId);
				}
				else if (value == (int)eOverviewOptionIndex.Undo)
				{
					IsHideDialogVisible = true;
					_optionIndex = (int)registryCleanerId;
				}
				_registryCleanerSelectedIndex = -1;
				OnPropertyChanged(() => RegistryCleanerSelectedIndex);
			}
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void DeepScanClick()
		{
			// Deep scan and quick scan both just rerun AnalyzeNowClick.
			AnalyzeNowClick();
		}

		public int MemoryDefragSelectedIndex
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get => _memoryDefragSelectedIndex;
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				SDKInterop.ToolEnum memoryDefragId = SDKInterop.ToolEnum.MemoryDefrag;


				if (value == (int)eOverviewOptionIndex.FixIt)
				{
					// Unlike the wizard cards, FixIt here opens a view directly, built from
					// Strings.MT_MM and MemoryMechanicSelectedEvent with 1 as the view argument.
					Infrastructure.AppContext.DisplayView(new Infrastructure.ViewContext(Strings.MT_MM, String.Empty,
					_eventAggregator.GetEvent<Infrastructure.MemoryMechanicSelectedEvent>(), 1));
				}
				else if (value == (int)eOverviewOptionIndex.Undo)
				{
					IsHideDialogVisible = true;
					_optionIndex = (int)memoryDefragId;
				}
				_memoryDefragSelectedIndex = -1;
				OnPropertyChanged(() => MemoryDefragSelectedIndex);
			}
		}

		public int PrivacyShieldSelectedIndex
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get => _privacyShieldSelectedIndex;
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				SDKInterop.ToolEnum privacyShieldId = SDKInterop.ToolEnum.PrivacyShield;

				if (value == (int)eOverviewOptionIndex.FixIt)
				{
					// Opens the privacy shield view with argument 1, following the same
					// direct-view pattern as the memory card.
					Infrastructure.AppContext.DisplayView(new Infrastructure.ViewContext(Strings.MT_PrivacyShield, String.Empty,
						_eventAggregator.GetEvent<Infrastructure.PrivacyShieldSelectedEvent>(), 1));
				}
				else if (value == (int)eOverviewOptionIndex.Undo)
				{
					IsHideDialogVisible = true;
					_optionIndex = (int)privacyShieldId;
				}
				_privacyShieldSelectedIndex = -1;
				OnPropertyChanged(() => PrivacyShieldSelectedIndex);
			}
		}


		public int DiskDefragSelectedIndex
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get => _diskDefragSelectedIndex;
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				SDKInterop.ToolEnum diskDefragId = SDKInterop.ToolEnum.DiskDefrag;

				if (value == (int)eOverviewOptionIndex.FixIt)
				{
					// FixIt shows the view built from Strings.MT_PA and
					// ProgramAcceleratorSelectedEvent with argument 0.
					Infrastructure.AppContext.DisplayView(new Infrastructure.ViewContext(Strings.MT_PA, String.Empty,
					_eventAggregator.GetEvent<Infrastructure.ProgramAcceleratorSelectedEvent>(), 0));

				}
				else if (value == (int)eOverviewOptionIndex.Undo)
				{
					IsHideDialogVisible = true;
					_optionIndex = (int)diskDefragId;
				}
				_diskDefragSelectedIndex = -1;
				OnPropertyChanged(() => DiskDefragSelectedIndex);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void QuickScanClick()
		{
			AnalyzeNowClick();
		}

		public int RepairBrokenInternetIndex
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get => _repairBrokenInternetIndex;
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				SDKInterop.ToolEnum repairBrokenInternetId = SDKInterop.ToolEnum.RepairBrokenInternet;


				if (value == (int)eOverviewOptionIndex.FixIt)
				{
					// This is the only card whose FixIt calls StartRepair directly, passing the
					// RepairBrokenInternet id.
					StartRepair(repairBrokenInternetId);
				}
				else if (value == (int)eOverviewOptionIndex.Undo)
				{
					IsHideDialogVisible = true;
					_optionIndex = (int)repairBrokenInternetId;
				}
				_repairBrokenInternetIndex = -1;
				OnPropertyChanged(() => RepairBrokenInternetIndex);
			}
		}

		public int NetBoosterSelectedIndex
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get => _netBoosterSelectedIndex;
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				SDKInterop.ToolEnum netBoosterId = SDKInterop.ToolEnum.NetworkBooster;

				if (value == (int)eOverviewOptionIndex.FixIt)
				{
					_eventAggregator.GetEvent<Infrastructure.WizardSelectedEvent>().Publish((int)netBoosterId);

				}
				else if (value == (int)eOverviewOptionIndex.Undo)
				{
					IsHideDialogVisible = true;
					_optionIndex = (int)netBoosterId;
				}
				_netBoosterSelectedIndex = -1;
				OnPropertyChanged(() => NetBoosterSelectedIndex);
			}
		}

		public int SecurityOptimizerSelectedIndex
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get => _securityOptimizerSelectedIndex;
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				SDKInterop.ToolEnum securityOptimizerId = SDKInterop.ToolEnum.SecurityOptimizer;


				if (value == (int)eOverviewOptionIndex.FixIt)
				{
					_eventAggregator.GetEvent<Infrastructure.WizardSelectedEvent>().Publish((int)securityOptimizerId);
				}
				else if (value == (int)eOverviewOptionIndex.Undo)
				{
					IsHideDialogVisible = true;
					_optionIndex = (int)securityOptimizerId;
				}
				_securityOptimizerSelectedIndex = -1;
				OnPropertyChanged(() => SecurityOptimizerSelectedIndex);
			}
		}

		public int DeceptorRemoverSelectedIndex
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get => _deceptorRemoverSelectedIndex;
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				if (value == (int)eOverviewOptionIndex.FixIt)
				{
					// FixIt runs DeceptorRemoverWizard with 0. The Undo branch stores the
					// ActiveReviveDeceptorRemover id directly instead of through a local.
					DeceptorRemoverWizard(0);
				}
				else if (value == (int)eOverviewOptionIndex.Undo)
				{
					IsHideDialogVisible = true;
					_optionIndex = (int)SDKInterop.ToolEnum.ActiveReviveDeceptorRemover;
				}
				_deceptorRemoverSelectedIndex = -1;
				OnPropertyChanged(() => DeceptorRemoverSelectedIndex);
			}
		}

		public int StartupOptimizerSelectedIndex
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get => _startupOptimizerSelectedIndex;
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				if (value == (int)eOverviewOptionIndex.FixIt)
				{
					// Both startup cards open the same view with StartupOptimizerSelectedEvent.
					// This card passes 2, and the recommendation card passes 1.
					Infrastructure.AppContext.DisplayView(new Infrastructure.ViewContext(Strings.MT_SO, string.Empty,
					_eventAggregator.GetEvent<Infrastructure.StartupOptimizerSelectedEvent>(), 2));
				}
				else if (value == (int)eOverviewOptionIndex.Undo)
				{
					IsHideDialogVisible = true;
					_optionIndex = (int)SDKInterop.ToolEnum.StartupOptimizer;
				}
				_startupOptimizerSelectedIndex = -1;
				OnPropertyChanged(() => StartupOptimizerSelectedIndex);
			}
		}
		public int StartupOptimizerRecommendationSelectedIndex
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get => _startupOptimizerRecommendationSelectedIndex;
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				if (value == (int)eOverviewOptionIndex.FixIt)
				{
					// Only the view argument, 1, separates this FixIt from the startup optimizer
					// card's.
					Infrastructure.AppContext.DisplayView(new Infrastructure.ViewContext(Strings.MT_SO, string.Empty,
					_eventAggregator.GetEvent<Infrastructure.StartupOptimizerSelectedEvent>(), 1));
				}
				else if (value == (int)eOverviewOptionIndex.Undo)
				{
					IsHideDialogVisible = true;
					_optionIndex = (int)SDKInterop.ToolEnum.InternetOptimizerPlus;
				}
				_startupOptimizerRecommendationSelectedIndex = -1;
				OnPropertyChanged(() => StartupOptimizerRecommendationSelectedIndex);
			}
		}
	}
}
