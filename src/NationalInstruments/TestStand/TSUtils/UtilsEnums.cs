namespace NationalInstruments.TestStand.TSUtils
{
    /// <summary>
    /// Results of a delete confirmation dialog box.
    /// </summary>
    public enum DeleteDialogResult : int
    {
        /// <summary>
        /// Yes is 0, so a default-initialized result reads as Yes and not as Cancel.
        /// </summary>
        Yes = 0,
        No = 1,
        YesToAll = 2,
        Cancel = 3
    }

    /// <summary>
    /// Features that can be switched on or off.
    /// </summary>
    public enum FeatureToggleItems : int
    {
        /// <summary>
        /// The values index the toggles and must stay stable once they are stored.
        /// </summary>
        Test_FeatureName_Release = 0,
        Test_FeatureName_Incomplete = 1,
        Test_FeatureName_Prototype = 2,
        SWEEP_LOOP_ENHACEMENTS = 3
    }
}

namespace NationalInstruments.TestStand.TSUtils.ThemeServices
{
    /// <summary>
    /// Specifies how themed rendering is applied.
    /// </summary>
    public enum RenderOptions : int
    {
        /// <summary>
        /// AutoRendering is 0 and therefore the default.
        /// </summary>
        AutoRendering = 0,
        NoRendering = 1,
        ThemedOnly = 2,
        NonThemedOnly = 3,
        StandardOnly = NonThemedOnly
    }
}
