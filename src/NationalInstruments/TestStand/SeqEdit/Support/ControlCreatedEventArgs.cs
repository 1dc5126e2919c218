using System;
using System.Windows.Forms;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
    /// <summary>
    /// Carries the control reported as created; the reference is set once in the constructor and
    /// cannot be changed.
    /// </summary>
    public class ControlCreatedEventArgs : EventArgs
    {
        #region Private Members

        private System.Windows.Forms.Control mControl;

        #endregion

        #region Public Properties

        /// <summary>
        /// The control of created.
        /// </summary>
        public Control Control
        {
            get { return mControl; }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance
        /// </summary>
        /// <param name="control">The control that was created</param>
        public ControlCreatedEventArgs(System.Windows.Forms.Control control)
        {
            this.mControl = control;
        }

        #endregion
    }
}
