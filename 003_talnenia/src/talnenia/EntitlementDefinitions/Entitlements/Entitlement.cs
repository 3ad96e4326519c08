using Newtonsoft.Json;

namespace talnenia.EntitlementDefinitions.Entitlements
{
    /// <summary>
    /// One feature value of a product. It serializes under the server's item names
    /// ({Feature, Value}), so a saved product list reads back through Entitlements.
    /// </summary>
    public class Entitlement
    {
        public Entitlement(EntitlementValue value)
        {
            Key = (EntitlementFeatureType)value.Feature;
            Data = value.Data;
        }

        [JsonProperty("Feature")]
        public EntitlementFeatureType Key { get; private set; }

        [JsonProperty("Value")]
        public object Data { get; set; }
    }

    public class EntitlementValue
    {
        public EntitlementValue(int feature, object data)
        {
            Feature = feature;
            Data = data;
        }

        public int Feature { get; private set; }

        public object Data { get; private set; }
    }
}
