using System.Windows.Forms;

namespace NationalInstruments.TestStand.PropertyLoaderUI
{
    public class PropertySelectorForm : Form
    {
        /// <summary>
        /// Plugin kinds as the plugin information reports them; step-type and sequence-file exit-code plugins read files.
        /// </summary>
        public static class PluginTypeEnum
        {
            public const PropertySelectorSourceType StepTypeOrSequenceFileExitCodePlugin = PropertySelectorSourceType.File;
        }
    }
}
