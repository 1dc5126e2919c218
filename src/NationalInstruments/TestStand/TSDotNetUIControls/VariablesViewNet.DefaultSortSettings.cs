namespace NationalInstruments.TestStand.TSDotNetUIControls
{
    using System.Collections.Generic;
    using System.Windows.Forms;

    using NationalInstruments.TestStand.Interop.API;
    using NationalInstruments.TestStand.Interop.UI;
    using NationalInstruments.TestStand.TSUtils;

    public partial class VariablesViewNet
    {
        /// <summary>
        /// The sort orders under the names the view data uses.
        /// </summary>
        public static class SortOrderTypes
        {
            public const SortOrder kSortNone = SortOrder.None;
        }

        private partial class DefaultSortSettings
        {
            /// <summary>
            /// Loads the saved defaults from the application manager's configuration the first time a
            /// manager is set, then gives them to the views that asked before. Hosted in the other
            /// editor, the host saves the settings (UpdateTSConfigurationFile); otherwise they are
            /// written back on shutdown.
            /// </summary>
            public void Init(ApplicationMgr appMgr, bool hostedAsMajikControl)
            {
                if (mSettings != null || appMgr == null)
                    return;
                mAppMgr = appMgr;
                PropertyObject data = appMgr.ConfigFile.Data;
                mSettings = data.Exists(SettingsConfigProp, 0)
                    ? (Dictionary<string, SortSettings>)MiscUtil.BinaryDeserialize(data.GetValString(SettingsConfigProp, 0))
                    : new Dictionary<string, SortSettings>();
                if (!hostedAsMajikControl)
                {
                    mAppMgr.QueryShutdown += mAppMgr_QueryShutdown;
                    mAppMgr.ExitApplication += mAppMgr_ExitApplication;
                }
                List<VariablesViewNet> pending = new List<VariablesViewNet>(mSetToDefaultPendingList);
                mSetToDefaultPendingList.Clear();
                foreach (VariablesViewNet variablesView in pending)
                    SetSortSettingsToDefault(variablesView);
            }
        }
    }
}
