using System;
using System.Windows.Forms;

namespace DragonNet.Utils
{
    #region timer extension

    /// <summary>
    /// This class extends System.Windows.Forms.Timer to support double click events 
    /// as well as picking up on the system double click time. Differs from the timer
    /// object in that: the enabled property can be turned on and set to the system's
    /// double click time. Also, this class automatically disables itself once the tick
    /// event is fired.
    /// </summary>
    public class DoubleClickTimer : Timer
    {
        #region methods

        /// <summary>
        /// Stopping first makes the full interval count again from now, not from the earlier start.
        /// </summary>
        public void RestartTimer()
        {
            this.Stop();
            this.Start();
        }
        #endregion

        #region overrides

        /// <summary>
        /// Only the setter is overridden; the getter is the base Timer's.
        /// </summary>
        public override bool Enabled
        {
            set
            {
                if (value)
                {
                    // Re-read on each enable so a change to the system double-click time is picked
                    // up.
                    int i = SystemInformation.DoubleClickTime;
                    if (i <= 0)
                        i = 1; // don't allow interval of zero or less, or nothing happens at all.
                    Interval = i;
                }
                base.Enabled = value;
            }
        }

        protected override void OnTick(EventArgs e)
        {
            // Handlers run first, and the timer is disabled afterwards, so each Start fires at
            // most one tick.
            base.OnTick(e);
            this.Enabled = false;
        }
        #endregion
    }
    #endregion
}
