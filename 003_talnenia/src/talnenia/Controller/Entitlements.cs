/*
 * Turns a JSON array of feature/value pairs into a list of entitlements and then appends a fixed
 * set of default features. Callers read and write entries through the feature-keyed indexer, which
 * acts on the first entry with that key. Entries parsed from the input therefore win over the
 * appended defaults for the same feature.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Linq;
using Newtonsoft.Json.Linq;
using talnenia.EntitlementDefinitions.Entitlements;

namespace talnenia.Controller
{
    public class Entitlements : List<Entitlement>
    {
        #region Constructors

        [MethodImpl(MethodImplOptions.NoInlining)]
        public Entitlements(dynamic rawData)
        {
            EntitlementValue value = null;

            // Any input other than a JArray is ignored and leaves the list empty.
            if (rawData is JArray)
            {
                foreach (var item in rawData)
                {
                    object data = null;
                    JValue jvalue = item.Value;

                    try
                    {
                        bool boolData;
                        int intData;

                        // Tries bool first, then int, then string. "True" becomes a bool, "42" an
                        // int and "1" an int, since bool parsing only accepts true/false. A value
                        // that cannot be cast to string leaves data null.
                        if (bool.TryParse((string)jvalue, out boolData))
                            data = boolData;
                        else if (int.TryParse((string)jvalue, out intData))
                            data = intData;
                        else
                            data = (string)jvalue;
                    }
                    catch {}

                    value = new EntitlementValue((int)item.Feature, data);
                    Add(new Entitlement(value));
                }

                // These defaults are added after the parsed items, so a feature already present in
                // the input shadows them in the indexer.
                value = new EntitlementValue((int)EntitlementFeatureType.MaxContactsPerEmail, 50);
                Add(new Entitlement(value));

                value = new EntitlementValue((int)EntitlementFeatureType.ShowActivateButton, 0);
                Add(new Entitlement(value));

                value = new EntitlementValue((int)EntitlementFeatureType.ShowBuyButton, 0);
                Add(new Entitlement(value));

                value = new EntitlementValue((int)EntitlementFeatureType.ShowUpgradeButton, 0);
                Add(new Entitlement(value));

                value = new EntitlementValue((int)EntitlementFeatureType.ShowAutoRenewInfo, 0);
                Add(new Entitlement(value));

                value = new EntitlementValue((int)EntitlementFeatureType.EnableEmailContacts, 0);
                Add(new Entitlement(value));

                value = new EntitlementValue((int)EntitlementFeatureType.ForceFullCleanUp, 0);
                Add(new Entitlement(value));
            }
        }

        #endregion

        #region Public Properties

        /*
         * Indexer
         */
        public Entitlement this[EntitlementFeatureType feature]
        {
            // Linear search that returns null when no entry has the feature.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return this.Where(t => t.Key == feature).FirstOrDefault(); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                // For an existing key, only Data is copied from the given entitlement, and the
                // stored object is kept. For a new key, the given object itself is added.
                Entitlement entitlement = this.Where(t => t.Key == feature).FirstOrDefault();

                if (entitlement == null)
                    Add(value);
                else
                    entitlement.Data = value.Data;
            }
        }

        #endregion
    }
}
