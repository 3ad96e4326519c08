/*
 * Holds one shared, lazily created set of feature flags and counters that raise change
 * notifications, together with display strings derived from them. Setting a flag or counter also
 * assigns an empty string to the matching display property, whose setter ignores the value and
 * only raises that property's change notification. On creation the flags start false and are read
 * from native calls only when the LiveBoost entitlement is on. Messages handed to
 * PublishMessageAsync reach subscribers on a pool thread.
 */
using talnenia.Common;
using talnenia.Controller;
using Microsoft.Practices.Prism.ViewModel;
using SM.LiveBoost;
using System;
using System.Linq.Expressions;

namespace talnenia.Infrastructure
{
    public class AppMessanger : NotificationObject
    {
        /// <summary>
        /// The first read of Instance runs the private constructor through the Lazy wrapper, and
        /// every later read returns that same object.
        /// </summary>
        public static AppMessanger Instance { get { return instance.Value; } }

        /// <summary>Raised on a pool thread for each message handed to PublishMessageAsync.</summary>
        public event Action<AppMessage> MessagePublished;

        /// <summary>Hands the message to the MessagePublished subscribers without waiting for them.</summary>
        public void PublishMessageAsync(AppMessage message)
        {
            // The call returns at once without waiting for the handlers. Subscribers must switch
            // to the UI thread themselves before touching bound state.
            System.Threading.Tasks.Task.Run(() => MessagePublished?.Invoke(message));
        }

        /// <summary>
        /// Private, so Instance is the only way to get an object. The backing fields are set
        /// directly first, so all flags start false whatever the native calls later do.
        /// </summary>
        private AppMessanger()
        {
            isLiveBoostExist = false;
            isOptiCoreEnabled = false;
            isPowerSenseEnabled = false;
            isRamJetEnabled = false;
            isAcceleWriteEnabled = false;
            lagsPrevented = 0;

            try
            {
                // The flags are set through their properties, which raise change notifications. No
                // handler can be attached yet, because the object is still being built.
                if (EntitlementController.LiveBoost)
                {
                    IsOptiCoreEnabled = SafeNativeMethods.IsProBalanceEnabled();
                    IsRamJetEnabled = SafeNativeMethods.IsMemMechanicEnabled();
                    IsPowerSenseEnabled = SafeNativeMethods.IsEnergyBoosterEnabled();
                }
            }
            catch (Exception ex)
            {
                // If a native call throws, flags already read keep their values, the rest stay
                // false, and construction still completes.
                talnenia.Common.Logging.Log(talnenia.Common.CommonUtil.GetCurrentMethodName(), ex, Microsoft.Practices.Prism.Logging.Category.Exception, Microsoft.Practices.Prism.Logging.Priority.Low, true);
            }
        }

        public bool IsLiveBoostExist
        {
            get { return isLiveBoostExist; }
            set
            {
                isLiveBoostExist = value;
                RaisePropertyChanged(() => IsLiveBoostExist);
            }
        }

        public bool IsOptiCoreEnabled 
        {
            get { return isOptiCoreEnabled; }
            set 
            { 
                isOptiCoreEnabled = value;
                RaisePropertyChanged(() => IsOptiCoreEnabled);
            }
        }

        public bool IsPowerSenseEnabled 
        {
            get { return isPowerSenseEnabled; }
            set
            {
                isPowerSenseEnabled = value;
                RaisePropertyChanged(() => IsPowerSenseEnabled);
            }
        }

        public bool IsRamJetEnabled 
        {
            get { return isRamJetEnabled; }
            set
            {
                isRamJetEnabled = value;
                RaisePropertyChanged(() => IsRamJetEnabled);
                // The empty string is thrown away by the setter. The assignment only makes bound
                // views read RAMBoostInfo again.
                RAMBoostInfo = "";
            }
        }

        public bool IsAcceleWriteEnabled 
        {
            get { return isAcceleWriteEnabled; }
            set
            {
                isAcceleWriteEnabled = value;
                RaisePropertyChanged(() => IsAcceleWriteEnabled);
            }
        }

        public int LagsPrevented
        {
            get { return lagsPrevented; }
            set
            {
                // Only a real change notifies here, whereas FileFragmentsPrevented notifies on
                // every assignment, even of the same value.
                if (lagsPrevented != value)
                {
                    lagsPrevented = value;
                    RaisePropertyChanged(() => LagsPrevented);
                    CpuLagsPrevented = "";
                }
            }
        }

        public long FileFragmentsPrevented
        {
            get { return fileFragmentsPrevented; }
            set
            {
                fileFragmentsPrevented = value;
                RaisePropertyChanged(() => FileFragmentsPrevented);
                FileFragmentsPreventedInfo = "";
            }
        }

        public string CpuLagsPrevented
        {
            get 
            {
                // With OptiCore off, this yields "0 lags" whatever the counter holds. With it on
                // and LagsPrevented at 5, it yields "5 lags".
                if(!IsOptiCoreEnabled)
                    return @"0 lags";
                return LagsPrevented.ToString() + @" lags"; 
            }
            set
            {
                // The assigned value is ignored, since the text is always computed in the getter.
                RaisePropertyChanged(() => this.CpuLagsPrevented);
            }
        }

        public string FileFragmentsPreventedInfo
        {
            get 
            {
                // This string follows the OptiCore flag, not a flag of its own, so with OptiCore
                // off it stays at "0 fragments" however high the counter is.
                if (!IsOptiCoreEnabled)
                    return @"0 fragments";
                return FileFragmentsPrevented.ToString() + @" fragments"; 
            }
            set
            {
                RaisePropertyChanged(() => FileFragmentsPreventedInfo);
            }
        }

        public string RAMBoostInfo
        {
            get 
            {
                if (!IsRamJetEnabled)
                    return @"0MB";
                // When enabled, the text is the fixed "100MB" and does not depend on any counter.
                return @"100MB"; 
            }
            set
            {
                RaisePropertyChanged(() => RAMBoostInfo);
            }
        }


        private static readonly Lazy<AppMessanger> instance = new Lazy<AppMessanger>(() => new AppMessanger());
        private bool isLiveBoostExist;
        private bool isOptiCoreEnabled;
        private bool isPowerSenseEnabled;
        private bool isRamJetEnabled;
        private bool isAcceleWriteEnabled;
        private int lagsPrevented;
        private long fileFragmentsPrevented;
    }
}
