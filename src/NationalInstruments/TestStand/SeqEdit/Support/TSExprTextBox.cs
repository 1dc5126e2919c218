using System.Windows.Forms;
using System.ComponentModel;
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.Interop.Controls.AxControls;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
    #region Activation Clients
    /// <summary>
    /// TSExprTextBox serializable class.
    /// All Serialize methods are trivial since AxHost does it all for all properties marked by [Browsable (true)]. 
    /// If anyone derives from these ax controls in the future and add clr control members,
    /// they would implement the respective overrides of serializers.
    /// </summary>    
    internal class TSExprTextBoxSerializer : TSDotNetControls.ActiveXControlSerializer
    {
        /// <summary>
        /// Ties the generic ActiveX serializer to TSExprTextBox. The AxHost browsable properties
        /// cover all of the state.
        /// </summary>
        public TSExprTextBoxSerializer()
            : base(typeof(TSExprTextBox))
        { }
    }

    #endregion
}
