namespace SystemMechanic.EnergyBooster
{
    /// <summary>
    /// Names used by the Energy Booster screen: the agent's two profiles, the excluded-services value
    /// that means every service, and the view model's bound property names.
    /// </summary>
    public static class StringsDefinitionDictionary
    {
        public const string DefaultBasicProfile = "Basic";
        public const string DefaultAdvanceProfile = "Advanced";
        public const string All = "All";

        public const string CurrentProgressProp = "CurrentProgress";
        public const string IsBoostingProp = "IsBoosting";
        public const string IsEnergyBoostedProp = "IsEnergyBoosted";
        public const string EnergyBoosterResultDataModel = "ToolResultModel";
        public const string ShowAdjustDialog = "ShowAdjustDialog";
        public const string BasicProfile = "BasicProfile";
        public const string IsRefreshButtonEnabled = "IsRefreshButtonEnabled";
    }
}
