/*
 * Gives TestStand control-data consumers an engine and nothing else: the constructor stores the
 * engine it is given, while ParentForm and PropertySource always return null.
 */
namespace ModuleUI
{
    using System.Windows.Forms;
    using NationalInstruments.TestStand.Interop.API;
    using NationalInstruments.TestStand.SeqEdit.Support;

    internal class InitData : ITestStandControlData
    {
        private Engine mEngine;

        public InitData(Engine mEngine)
        {
            this.mEngine = mEngine;
        }
        #region ITestStandControlData Members

        public Engine Engine
        {
            get { return mEngine; }
        }

        public Form ParentForm
        {
            get { return null; }
        }

        public IPropertySource PropertySource
        {
            get { return null; }
        }
        #endregion
    }
}
