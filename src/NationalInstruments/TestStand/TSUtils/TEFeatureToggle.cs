using System;
using API = NationalInstruments.TestStand.Interop.API;

namespace NationalInstruments.TestStand.TSUtils
{
    /// <summary>
    /// Use this class to determine if new features are enabled or disabled. For each new
    /// feature, add an item to FeatureToggleItems.
    /// </summary>
    public static class TEFeatureToggle
    {
        /// <summary>
        /// Lazy creates the engine feature-toggle object on first use, not when the class loads.
        /// </summary>
        private readonly static Lazy<API.FeatureToggle> _featureToggle = new Lazy<API.FeatureToggle>(() => new API.FeatureToggleClass());

        /// <summary>
        /// Get if a particular feature is enabled
        /// </summary>
        /// <param name="featureToggleItem">the particular feature you are checking if enabled</param>
        /// <returns>true if the feature is enabled, false otherwise</returns>
        public static bool IsFeatureEnabled(FeatureToggleItems featureToggleItem)
        {
            // The enum member name is the key looked up in the toggle store, so renaming a
            // FeatureToggleItems member changes which feature it reads.
            string name = Enum.GetName(typeof(FeatureToggleItems), featureToggleItem);
            return _featureToggle.Value.IsFeatureEnabled(name);
        }

        /// <summary>
        /// Get if there are any default feature toggle values. Ie if any of the items in
        /// FatureToggleItems should be enabled by default.
        /// </summary>
        public static bool HasDefaultFeatureToggles
        {
            get
            {
                return _featureToggle.Value.HasDefaultFeatureToggles;
            }
        }
    }
}
