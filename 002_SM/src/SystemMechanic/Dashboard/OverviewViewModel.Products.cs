/*
 * Holds the bindable state for the dashboard overview: product and license flags, error texts,
 * install and fix dropdown indexes, and the progress value. Each dropdown setter treats a
 * selection of index 0 as a request: it shows the hide dialog, stores the chosen tool in
 * _optionIndex, then resets its index to -1 and raises a change so the dropdown shows no selection
 * again. UpdateLicenseButtons reads the entitlement controller and decides which action buttons
 * and texts are visible. After that, if no action is chosen yet, it picks a default from the
 * license state. The Execute methods are thin command targets that forward to members defined
 * elsewhere in the partial class.
 */
using System;
using System.Collections.Concurrent;
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Media;
using talnenia.SDK.Interop;
using talnenia.Controller;
using Microsoft.Practices.Prism.Commands;
using SMCommon;
using SystemMechanic.Common;
using Microsoft.Practices.Prism;
using talnenia.Common;
using Color = System.Windows.Media.Color;
using System.Linq.Expressions;
using System.Security.Cryptography;

namespace SystemMechanic.Dashboard
{
    public partial class OverviewViewModel : BindableBase
    {
        private bool _isFullSMUDProduct;
        private bool _oneConflictingAVFound;
        private bool _showSSRecommendation;
        /// <summary>
        /// Backing fields for the dropdown indexes; after any set they hold -1, and before the
        /// first set they hold the default 0.
        /// </summary>
        private int _mkSelectedIndex;
        private int _mkFreeSelectedIndex;
        private int _systemShieldInstallIndex;
        private int _missingAVSelectedIndex;
        private int _avDefsOutOfDateSelectedIndex;
        private int _uninstallAVSelectedIndex;
        private string _activateButtonText;
        private bool _isLicenseAbused;
        private string _errorCodeText;
        private string _errorMessage;
        private string _errorMessageSuggestion;
        private bool _isPrivacyGuardianInstalled;
        private bool _isByePassFreeInstalled;
        private bool _isByePassInstalled;
        private bool _isPrivacyGuardianFreeInstalled;
        private int _privacyGuardianInstallIndex;
        private int _privacyGuardianFreeInstallIndex;
        private bool _isDeceptorRemover;
        private int _progressStep;
        /// <summary>
        /// Read only by UpdateLicenseButtons, as one of the conditions for preselecting repair.
        /// </summary>
        private bool _canSelectRepair;

        #region Public Fields

        public bool IsFullSMUDProduct
        {
            get { return _isFullSMUDProduct; }
            set { SetProperty(ref _isFullSMUDProduct, value); }
        }

        public bool OneConflictingAVFound
        {
            get { return _oneConflictingAVFound; }
            set { SetProperty(ref _oneConflictingAVFound, value); }
        }
        public bool ShowSSRecommendation
        {
            get { return _showSSRecommendation; }
            // Raises the change on every set, even when the value is unchanged, whereas
            // SetProperty raises it only when the value differs.
            set { _showSSRecommendation = value; OnPropertyChanged(() => ShowSSRecommendation); }
        }

        #region SystemShield dropdowns

        public int MKSelectedIndex
        {
            get { return _mkSelectedIndex; }
            set
            {
                // Only index 0 is an action; any other value just clears the selection. Either way
                // the stored value becomes -1, so the getter never echoes the chosen item back to
                // the dropdown.
                if (value == 0)
                {
                    IsHideDialogVisible = true;
                    _optionIndex = (int)ToolEnum.MemoryKeeper;
                }
                // Resetting to -1 and notifying lets the same item be chosen again, because the
                // next pick is again a change from the view's point of view.
                _mkSelectedIndex = -1;
                OnPropertyChanged(() => MKSelectedIndex);
            }
        }

        public int MKFreeSelectedIndex
        {
            get { return _mkFreeSelectedIndex; }
            set
            {
                if (value == 0)
                {
                    IsHideDialogVisible = true;
                    _optionIndex = (int)ToolEnum.MemoryKeeperFree;
                }
                _mkFreeSelectedIndex = -1;
                OnPropertyChanged(() => MKFreeSelectedIndex);
            }
        }

        public int SystemShieldInstallIndex
        {
            get { return _systemShieldInstallIndex; }
            set
            {
                if (value == 0)
                {
                    IsHideDialogVisible = true;
                    _optionIndex = (int)ToolEnum.SystemShield;
                }
                _systemShieldInstallIndex = -1;
                OnPropertyChanged(() => SystemShieldInstallIndex);
            }
        }

        public int MissingAVSelectedIndex
        {
            get
            {
                return _missingAVSelectedIndex;
            }
            set
            {
                var tool = ToolEnum.None;

                // Only case 0 maps to a tool; any other index leaves ToolEnum.None, so the dialog
                // stays hidden and only the reset below happens.
                switch (value)
                {
                    case 0:
                        tool = ToolEnum.MissingAV;
                        break;
                    default:
                        break;
                }
                if (tool != ToolEnum.None)
                {
                    IsHideDialogVisible = true;

                    _optionIndex = (int)tool;
                }
                _missingAVSelectedIndex = -1;
                OnPropertyChanged(() => MissingAVSelectedIndex);
            }
        }

        public int AVDefsOutOfDateSelectedIndex
        {
            get
            {
                return _avDefsOutOfDateSelectedIndex;
            }
            set
            {
                var tool = ToolEnum.None;

                // Same pattern as above, with index 0 selecting the live update tool.
                switch (value)
                {
                    case 0:
                        tool = ToolEnum.LiveUpdate;
                        break;
                    default:
                        break;
                }

                if (tool != ToolEnum.None)
                {
                    IsHideDialogVisible = true;

                    _optionIndex = (int)tool;
                }
                _avDefsOutOfDateSelectedIndex = -1;
                OnPropertyChanged(() => AVDefsOutOfDateSelectedIndex);
            }
        }

        public int UninstallAVSelectedIndex
        {
            get
            {
                return _uninstallAVSelectedIndex;
            }
            set
            {
                var tool = ToolEnum.None;

                // Same pattern, with index 0 selecting the uninstall tool.
                switch (value)
                {
                    case 0:
                        tool = ToolEnum.UninstallAV;
                        break;
                    default:
                        break;
                }

                if (tool != ToolEnum.None)
                {

                    IsHideDialogVisible = true;
                    _optionIndex = (int)tool;
                }

                _uninstallAVSelectedIndex = -1;
                OnPropertyChanged(() => UninstallAVSelectedIndex);
            }
        }
        #endregion

        public string ActivateButtonText
        {
            get { return _activateButtonText; }
            set { SetProperty(ref _activateButtonText, value); }
        }

        #endregion

        public bool IsLicenseAbused
        {
            get { return _isLicenseAbused; }
            set { SetProperty(ref _isLicenseAbused, value); }
        }

        public string ErrorCodeText
        {
            get { return _errorCodeText; }
            set { SetProperty(ref _errorCodeText, value); }
        }

        public string ErrorMessage
        {
            get { return _errorMessage; }
            set { SetProperty(ref _errorMessage, value); }
        }
        public string ErrorMessageSuggestion
        {
            get { return _errorMessageSuggestion; }
            set { SetProperty(ref _errorMessageSuggestion, value); }
        }

        private void ExecuteHandleAutomation() => HandleAutomation();

        #region RadDropDown states
        public bool IsPrivacyGuardianInstalled
        {
            get => _isPrivacyGuardianInstalled;
            set => SetProperty(ref _isPrivacyGuardianInstalled, value);
        }
        public bool IsByePassFreeInstalled
        {
            get => _isByePassFreeInstalled;
            set => SetProperty(ref _isByePassFreeInstalled, value);
        }
        public bool IsByePassInstalled
        {
            get => _isByePassInstalled;
            set => SetProperty(ref _isByePassInstalled, value);
        }
        public bool IsPrivacyGuardianFreeInstalled
        {
            get => _isPrivacyGuardianFreeInstalled;
            set => SetProperty(ref _isPrivacyGuardianFreeInstalled, value);
        }

        public int PrivacyGuardianInstallIndex
        {
            get { return _privacyGuardianInstallIndex; }
            set
            {
                // The tool is fixed for this dropdown, so only the index-0 check decides whether
                // the dialog opens.
                var tool = ToolEnum.PrivacyGuardian;

                if (value == 0)
                {
                    IsHideDialogVisible = true;
                    _optionIndex = (int)tool;
                }
                _privacyGuardianInstallIndex = -1;
                OnPropertyChanged(() => PrivacyGuardianInstallIndex);
            }
        }

        public int PrivacyGuardianFreeInstallIndex
        {
            get { return _privacyGuardianFreeInstallIndex; }
            set
            {
                var tool = ToolEnum.PrivacyGuardianFree;

                if (value == 0)
                {
                    IsHideDialogVisible = true;
                    _optionIndex = (int)tool;
                }
                _privacyGuardianFreeInstallIndex = -1;
                OnPropertyChanged(() => PrivacyGuardianFreeInstallIndex);
            }
        }
        public bool IsDeceptorRemover
        {
            get => _isDeceptorRemover;
            set => SetProperty(ref _isDeceptorRemover, value);
        }
        #endregion RadDropDown states

        public int TotalProgress
        {
            get
            {
                // Scales the home page progress by 3.6 and truncates: 50 gives 180, and 33.3 gives
                // 119.88, which becomes 119.
                return (int)(HomePageTool.CurrentProgress * 3.6);
            }
        }

        public int ProgressStep
        {
            get { return _progressStep; }
            set
            {
                // SetProperty notifies only on a change, and the explicit call below notifies
                // again. Listeners therefore hear every set, and hear it twice when the value
                // changes.
                SetProperty(ref _progressStep, value);
                OnPropertyChanged(() => ProgressStep);
            }
        }

        private void UpdateLicenseButtons()
        {
            // The expiry date is carried as its tick count in string form and is converted back
            // further down.
            talnenia.Controller.Product smudCompVerInfo = EntitlementController.SystemMechanic.Product;
            string SMExpiration = smudCompVerInfo.ExpirationDate.Ticks.ToString();


            // All button flags are cleared first, so flags set by an earlier call cannot carry
            // over. Subscription info starts from serial-number validity and may be turned off
            // again below.
            ServiceExpiry?.Update();
            IsFixNow = false;
            IsActivateNow = false;
            IsReactivateNow = false;
            ShowUpgradeButton = false;
            ShowUpgradeFreeButton = false;
            ShowSubscriptionInfo = EntitlementController.IsSNValid;

            // The three branches are exclusive. An expired service shows upgrade and re-activate,
            // unless repair is selected. The notification period shows upgrade and offers
            // activation only during evaluation. A missing serial number offers activation.
            if (EntitlementController.IsServiceExpired)
            {
                ShowUpgradeButton = true;
                // Don't show Upgrade Free button on a Comprehensive product...

                ShowUpgradeFreeButton = EntitlementController.Repair == false;
                IsReactivateNow = !IsRepairSelected;
                // ActivateButtonText is never cleared in this method, so text set here persists
                // into later calls. That also affects the ReactivateText check at the end.
                ActivateButtonText = talnenia.Resources.Resources.Resources.Re_activate;
            }
            else if (EntitlementController.SystemMechanic.State == ComponentState.ExpirationNotificationPeriod)
            {
                ShowUpgradeButton = true;
                ActivateButtonText = talnenia.Resources.Resources.Resources.Upgrade;
                if (EntitlementController.LicenseState == talnenia.Controller.LicenseState.EVALUATION)
                {
                    IsActivateNow = true;
                }
            }
            else if (!EntitlementController.IsSerialNumberExist)
            {
                IsActivateNow = true;
            }

            if (!string.IsNullOrEmpty(SMExpiration))
            {
                // Subscription info is hidden when the parsed year is more than 50 years past the
                // current year, or is 1900 or earlier. For example, a gap of 51 years hides it,
                // while a gap of 50 keeps it.
                DateTime smDateTime = Utils.ConvertToDate(SMExpiration);
                int gap = smDateTime.Year - Utils.DateTimeNow.Year;

                if (gap > 50 || smDateTime.Year <= 1900)
                {
                    ShowSubscriptionInfo = false;
                }
            }

            // Activation takes precedence over repair. Once activation is offered, repair is
            // turned off before IsScanOrExpired is derived.
            if (IsActivateNow)
            {
                IsRepairAllowed = false;
            }

            // True when repair is not allowed or an upgrade is offered. For example, an expired
            // service sets ShowUpgradeButton, so this becomes true even if repair is still
            // allowed.
            IsScanOrExpired = !IsRepairAllowed || ShowUpgradeButton;

            // Fallback that runs only when none of the five actions is set yet. Expired or grace
            // licenses get re-activate. Evaluation gets re-activate if a serial exists, otherwise
            // activate when keyless, otherwise fix now. Any other state preselects repair, but
            // only if repair is allowed, a tool is selected, _canSelectRepair is set and at least
            // one problem is counted.
            if (IsRepairSelected == false && IsRepairAll == false && IsReactivateNow == false && IsFixNow == false && IsActivateNow == false)
            {
                if (EntitlementController.LicenseState == talnenia.Controller.LicenseState.EXPIRED ||
                    EntitlementController.LicenseState == talnenia.Controller.LicenseState.GRACE)
                {
                    IsReactivateNow = true;
                }
                else if (EntitlementController.LicenseState == talnenia.Controller.LicenseState.EVALUATION)
                {
                    if (EntitlementController.IsSerialNumberExist)
                    {
                        IsReactivateNow = true;
                    }
                    else
                    {
                        if (EntitlementController.IsKeylessState)
                        {
                            IsActivateNow = true;
                        }
                        else
                        {
                            IsFixNow = true;
                        }
                    }
                }
                else if (IsRepairAllowed && !NoToolSelected && _canSelectRepair && TotalProblems > 0)
                {
                    IsRepairSelected = true;
                }
            }

            // Sets the re-activate wording only while ActivateButtonText is empty. Zero problems
            // gives the plain wording; one or more gives the wording that ties re-activation to
            // repair.
            if (IsReactivateNow && string.IsNullOrEmpty(ActivateButtonText))
            {
                if (TotalProblems == 0)
                    ReactivateText = talnenia.Resources.Resources.Resources.Re_activate_now;
                else
                    ReactivateText = talnenia.Resources.Resources.Resources.Reactivate_now_to_repair;
            }
        }

        /// <summary>
        /// Command targets that forward straight to the analyze and click handlers, keeping the
        /// command bindings separate from the logic.
        /// </summary>
        private void ExecuteRunAnalyze() => RunAnalyze();
        private void ExecuteAnalyzeNow() => AnalyzeNowClick();
        /// <summary>
        /// Empties the browser item collection in place, so bindings to the same collection
        /// instance see the removal.
        /// </summary>
        private void ClearBrowsersItems() => BrowsersItems.Clear();
    }
}
