/*
 * Gives OverviewViewModel bindable true/false flags for each optimization tool and for the repair,
 * activation and upgrade buttons, plus menu properties for single tools that act on the index
 * written to them. The menu properties always read -1. Depending on the index, they open a view
 * through AppContext.DisplayView, raise the hide dialog with an option code, or turn a feature off
 * through AppMessangerModel. The flags go through SetProperty. IsActivateNow also drives
 * StartTrialButtonVisible from EntitlementController.IsOfferTrial, and MemoryDefragToolResult
 * builds its caption from MemoryDefrag state.
 */
using System;
using System.ComponentModel.Composition;
using SMCommon;
using talnenia.Common;
using talnenia.Controller;
using talnenia.Infrastructure;
using talnenia.Resources.Resources;
using AppContext = talnenia.Infrastructure.AppContext;

namespace SystemMechanic.Dashboard
{
    public partial class OverviewViewModel : BindableBase
    {
        /// <summary>
        /// Backing fields for the flag properties below; they start false, and the setters write
        /// them through SetProperty so bound controls are notified.
        /// </summary>
        private bool m_bIsMemoryDefrag;
        private bool m_bIsDiskDefrag;
        private bool m_bIsInternetCleaner;
        private bool m_bIsWindowsCleaner;
        private bool m_bIsRegistryTuner;
        private bool m_bIsNetBooster;
        private bool m_bIsSecurityOptimizer;
        private bool m_bIsStartupOptimizer;
        private bool m_bIsPrivacyShield;
        private bool m_bIsRepairBrokenInternet;
        private bool m_bIsStartupOptimizerRecommendation;
        private bool m_bNoToolSelected;
        private bool m_bIsRepairAll;
        private bool m_bIsRepairSelected;
        private bool m_bIsRepairAllowed;
        private bool m_bIsScanOrExpired;
        private bool m_bShowSubscriptionInfo;
        private bool m_bIsFixNow;
        private bool m_bIsActivateNow;
        private bool m_bIsReactivateNow;
        private bool m_bIsFreeToUpgrade;
        private bool m_bStartTrialButtonVisible;
        private bool m_bShowUpgradeButton;
        private bool m_bShowUpgradeFreeButton;
        /// <summary>
        /// Caption text built by the MemoryDefragToolResult setter; null until that setter first
        /// runs.
        /// </summary>
        private string m_sMemoryDefragToolResult;

        /// <summary>
        /// Menu handler for ActiveCare: the bound control writes the chosen index and the setter
        /// acts on it at once, so no selection is stored.
        /// </summary>
        public int ActiveCareSelectedIndex
        {
            // Always reads -1, so a control that rereads after the notification below shows no
            // selection and the same entry can be picked again.
            get => -1;
            set
            {
                // Any index other than 0 or 1, including -1, takes no action here but still
                // reaches the notification at the end.
                switch (value)
                {
                    default: // unknown or N/A so close dialog
                        {
                            break;
                        }
                    case 0: // launch ActiveCare
                        {
                            // Opens the ActiveCare view, putting the ActiveCareSelectedEvent
                            // instance from _eventAggregator into the ViewContext with the view
                            // key.
                            AppContext.DisplayView(new ViewContext(ViewKey.ActiveCare, "", _eventAggregator.GetEvent<ActiveCareSelectedEvent>(), 4), true);
                            break;
                        }
                    case 1: // hide dialog
                        {
                            // Shows the hide dialog and records 1 in _optionIndex; the other menu
                            // properties write their own values to the same field, so the last
                            // write wins.
                            IsHideDialogVisible = true;
                            _optionIndex = 1;
                            break;
                        }
                }

                // Raised for every written value, even unknown ones, so the bound control rereads
                // -1.
                OnPropertyChanged(() => ActiveCareSelectedIndex);
            }
        }

        /// <summary>
        /// Same pattern as ActiveCareSelectedIndex: 0 opens the OptiCore view with the
        /// LBRealTimeSelectedEvent, 1 raises the hide dialog with 470 in _optionIndex, and any
        /// other index only notifies.
        /// </summary>
        public int OptiCoreSelectedIndex
        {

            get => -1;
            set
            {
                switch (value)
                {
                    default: // unknown or N/A so close dialog
                        {
                            break;
                        }
                    case 0: // launch OptiCore
                        {
                            AppContext.DisplayView(new ViewContext(ViewKey.OptiCore, "", _eventAggregator.GetEvent<LBRealTimeSelectedEvent>(), 11), true);
                            break;
                        }
                    case 1: // show dialog
                        {
                            IsHideDialogVisible = true;
                            _optionIndex = 470;
                            break;
                        }
                }

                OnPropertyChanged(() => OptiCoreSelectedIndex);
            }
        }

        /// <summary>
        /// Same pattern again; index 0 opens the same OptiCore view and event as
        /// OptiCoreSelectedIndex, and index 1 raises the hide dialog with 480.
        /// </summary>
        public int RAMJetSelectedIndex
        {
            get => -1;
            set
            {
                switch (value)
                {
                    default: // unknown or N/A so close dialog
                        {
                            break;
                        }
                    case 0: // launch LiveBoost
                        {
                            AppContext.DisplayView(new ViewContext(ViewKey.OptiCore, "", _eventAggregator.GetEvent<LBRealTimeSelectedEvent>(), 11), true);
                            break;
                        }
                    case 1: // show dialog
                        {
                            IsHideDialogVisible = true;
                            _optionIndex = 480;
                            break;
                        }
                }

                OnPropertyChanged(() => RAMJetSelectedIndex);
            }
        }

        /// <summary>
        /// Has only one acting entry: index 0 raises the hide dialog with 295; index 1 and every
        /// other index fall to default and only notify.
        /// </summary>
        public int BPSelectedIndex
        {
            get => -1;
            set
            {
                switch (value)
                {
                    default: // unknown or N/A so close dialog
                        {
                            break;
                        }
                    case 0: // show dialog
                        {
                            IsHideDialogVisible = true;
                            _optionIndex = 295;
                            break;
                        }
                }

                OnPropertyChanged(() => BPSelectedIndex);
            }
        }

        /// <summary>
        /// Like BPSelectedIndex but writes 296, so index 0 on these two properties leaves different
        /// _optionIndex values.
        /// </summary>
        public int BPFreeSelectedIndex
        {
            get => -1;
            set
            {
                switch (value)
                {
                    default: // unknown or N/A so close dialog
                        {
                            break;
                        }
                    case 0: // show hide dialog
                        {
                            IsHideDialogVisible = true;
                            _optionIndex = 296;
                            break;
                        }
                }

                OnPropertyChanged(() => BPFreeSelectedIndex);
            }
        }


        /// <summary>
        /// Index 1 switches PowerSense off through AppMessangerModel; index 0 and unknown indexes
        /// change nothing, yet every write still notifies.
        /// </summary>
        public int PowerSenseSelectedIndex
        {
            get => -1;
            set
            {
                switch (value)
                {
                    default: // unknown or N/A so close dialog
                        {
                            break;
                        }
                    // Listed on its own but takes no action, the same as default.
                    case 0:
                        {
                            break;
                        }
                    case 1: // turn it off
                        {
                            AppMessangerModel.IsPowerSenseEnabled = false;
                            break;
                        }
                }

                OnPropertyChanged(() => PowerSenseSelectedIndex);
            }
        }

        /// <summary>
        /// Mirrors PowerSenseSelectedIndex for AcceleWrite: only index 1 changes state, clearing
        /// AppMessangerModel.IsAcceleWriteEnabled, and nothing here turns it back on.
        /// </summary>
        public int AcceleWriteSelectedIndex
        {
            get => -1;
            set
            {
                switch (value)
                {
                    default: // unknown or N/A so close dialog
                        {
                            break;
                        }
                    case 0:
                        {
                            break;
                        }
                    case 1: // turn it off
                        {
                            AppMessangerModel.IsAcceleWriteEnabled = false;
                            break;
                        }
                }

                OnPropertyChanged(() => AcceleWriteSelectedIndex);
            }
        }

        /// <summary>
        /// Tool flags like this one use SetProperty, which stores the value and raises
        /// PropertyChanged only when it differs from the current one, so writing the same value
        /// again causes no refresh.
        /// </summary>
        public bool IsMemoryDefrag
        {
            get => m_bIsMemoryDefrag;
            set
            {
                SetProperty(ref m_bIsMemoryDefrag, value);
            }
        }

        public bool IsDiskDefrag
        {
            get => m_bIsDiskDefrag;
            set
            {
                SetProperty(ref m_bIsDiskDefrag, value);
            }
        }

        public bool IsInternetCleaner
        {
            get => m_bIsInternetCleaner;
            set
            {
                SetProperty(ref m_bIsInternetCleaner, value);
            }
        }

        public bool IsWindowsCleaner
        {
            get => m_bIsWindowsCleaner;
            set
            {
                SetProperty(ref m_bIsWindowsCleaner, value);
            }
        }

        public bool IsRegistryTuner
        {
            get => m_bIsRegistryTuner;
            set
            {
                SetProperty(ref m_bIsRegistryTuner, value);
            }
        }

        public bool IsNetBooster
        {
            get => m_bIsNetBooster;
            set
            {
                SetProperty(ref m_bIsNetBooster, value);
            }
        }

        public bool IsSecurityOptimizer
        {
            get => m_bIsSecurityOptimizer;
            set
            {
                SetProperty(ref m_bIsSecurityOptimizer, value);
            }
        }

        public bool IsStartupOptimizer
        {
            get => m_bIsStartupOptimizer;
            set
            {
                SetProperty(ref m_bIsStartupOptimizer, value);
            }
        }

        /// <summary>
        /// Has no setter, so bindings can only read it.
        /// </summary>
        public bool IsPrivacyShield
        {
            get => m_bIsPrivacyShield;
        }

        public bool IsRepairBrokenInternet
        {
            get => m_bIsRepairBrokenInternet;
            set
            {
                SetProperty(ref m_bIsRepairBrokenInternet, value);
            }
        }

        public bool IsStartupOptimizerRecommendation
        {
            get => m_bIsStartupOptimizerRecommendation;
            set
            {
                SetProperty(ref m_bIsStartupOptimizerRecommendation, value);
            }
        }

        public bool NoToolSelected
        {
            get => m_bNoToolSelected;
            set
            {
                SetProperty(ref m_bNoToolSelected, value);
            }
        }

        /// <summary>
        /// The repair, scan and subscription flags below store whatever they are given without
        /// checking one another, so keeping them consistent is up to the caller.
        /// </summary>
        public bool IsRepairAll
        {
            get => m_bIsRepairAll;
            set
            {
                SetProperty(ref m_bIsRepairAll, value);
            }
        }

        public bool IsRepairSelected
        {
            get => m_bIsRepairSelected;
            set
            {
                SetProperty(ref m_bIsRepairSelected, value);
            }
        }

        public bool IsRepairAllowed
        {
            get => m_bIsRepairAllowed;
            set
            {
                SetProperty(ref m_bIsRepairAllowed, value);
            }
        }

        public bool IsScanOrExpired
        {
            get => m_bIsScanOrExpired;
            set
            {
                SetProperty(ref m_bIsScanOrExpired, value);
            }
        }

        public bool ShowSubscriptionInfo
        {
            get => m_bShowSubscriptionInfo;
            set
            {
                SetProperty(ref m_bShowSubscriptionInfo, value);
            }
        }

        public bool IsFixNow
        {
            get => m_bIsFixNow;
            set
            {
                SetProperty(ref m_bIsFixNow, value);
            }
        }

        /// <summary>
        /// Splits one request between two buttons based on EntitlementController.IsOfferTrial. If a
        /// trial is on offer, writing true sets StartTrialButtonVisible true and IsActivateNow
        /// false. If no trial is on offer, it sets StartTrialButtonVisible false and IsActivateNow
        /// true. Writing false clears both.
        /// </summary>
        public bool IsActivateNow
        {
            get => m_bIsActivateNow;
            set
            {
                // Set first, so the trial button's notification fires before the activate flag's.
                StartTrialButtonVisible = value && EntitlementController.IsOfferTrial;
                // When a trial is on offer, the activate flag is forced false whatever value was
                // written.
                SetProperty(ref m_bIsActivateNow, EntitlementController.IsOfferTrial ? false : value);
            }
        }

        public bool IsReactivateNow
        {
            get => m_bIsReactivateNow;
            set
            {
                SetProperty(ref m_bIsReactivateNow, value);
            }
        }

        public bool IsFreeToUpgrade
        {
            get => m_bIsFreeToUpgrade;
            set
            {
                SetProperty(ref m_bIsFreeToUpgrade, value);
            }
        }

        /// <summary>
        /// Also written by the IsActivateNow setter, so a direct write here is replaced by the next
        /// write to IsActivateNow.
        /// </summary>
        public bool StartTrialButtonVisible
        {
            get => m_bStartTrialButtonVisible;
            set
            {
                SetProperty(ref m_bStartTrialButtonVisible, value);
            }
        }

        /// <summary>
        /// The two upgrade-button flags are independent; neither setter touches the other.
        /// </summary>
        public bool ShowUpgradeButton
        {
            get => m_bShowUpgradeButton;
            set
            {
                SetProperty(ref m_bShowUpgradeButton, value);
            }
        }

        public bool ShowUpgradeFreeButton
        {
            get => m_bShowUpgradeFreeButton;
            set
            {
                SetProperty(ref m_bShowUpgradeFreeButton, value);
            }
        }

        // added 8.2.0 to notify the gold circle caption of the memeory optimized
        public string MemoryDefragToolResult
        {
            get => m_sMemoryDefragToolResult;
            // The written value is discarded; any assignment, even null, rebuilds the caption from
            // MemoryDefrag.
            set
            {
                // If MemoryDefrag.RecoveredMemoryFmt has text, the fixed Optmized resource is
                // used. Otherwise OptimizedAvaliableAlertFmt is filled with 100 minus
                // MemoryDefrag.MemoryLoad; for example, a load of 35 gives 65.
                if (!String.IsNullOrEmpty(MemoryDefrag.RecoveredMemoryFmt))
                    m_sMemoryDefragToolResult = String.Format(Resources.Optmized);
                else
                    m_sMemoryDefragToolResult = String.Format(Resources.OptimizedAvaliableAlertFmt, 100 - MemoryDefrag.MemoryLoad);

                // Notifies on every assignment, since the field is written directly rather than
                // through SetProperty.
                OnPropertyChanged(() => MemoryDefragToolResult);
            }
        }
    }
}
