// Stand-in for the engine SDK's Energy Booster agent (talnenia.SDKModels.EnergyBoosterAgent and its result), the
// managed side of the native engine that stops background services while boosting, which is not available here.
// It stops no service: it keeps the profile name (the basic profile to start with) and the boosted state it is
// told, and its analysis finds no services.
using System;
using System.Collections.Generic;

namespace talnenia.SDKModels
{
    public class EnergyBoosterResult : ToolResultModelBase
    {
    }

    /// <summary>The items (services) of an Energy Booster result.</summary>
    public class EnergyBoosterItemList : List<BaseProblemItem>
    {
        public EnergyBoosterItemList(EnergyBoosterResult result)
        {
            if (result != null)
                AddRange(result.Items);
        }
    }

    public class EnergyBoosterAgent
    {
        public event Action ActionStarted;
        public event Action ActionFinished;
        public event Action ActionUpdate;
        public event Action<int> ActionProgress;

        public string ProfileName { get; set; } = "Basic";

        public bool IsBoosted { get; private set; }

        public EnergyBoosterResult ToolResultModel { get; private set; }

        public void Analyze()
        {
            Run(() => ToolResultModel = new EnergyBoosterResult { ProfileName = ProfileName, Action = talnenia.SDK.Interop.ActionEnum.Analyze });
        }

        public void Enable()
        {
            Run(() => IsBoosted = true);
        }

        public void Disable()
        {
            Run(() => IsBoosted = false);
        }

        private void Run(Action action)
        {
            ActionStarted?.Invoke();
            action();
            ActionProgress?.Invoke(100);
            ActionUpdate?.Invoke();
            ActionFinished?.Invoke();
        }
    }
}
