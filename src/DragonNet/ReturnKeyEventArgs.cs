/*
 * Key event data that also records whether a window was editing when it was raised, plus a flag
 * handlers may set.
 */
using System.Windows.Forms;

namespace DragonNet
{
    public class ReturnKeyEventArgs : KeyEventArgs
    {
        bool mIsEditing;
        bool mFocusLeavesDragon;

        /// <summary>
        /// Internal, so only this assembly creates it; FocusLeavesDragon starts false.
        /// </summary>
        internal ReturnKeyEventArgs(Keys keyData, bool isWindowEditing) : base(keyData)
        {
            this.mIsEditing = isWindowEditing;
            this.mFocusLeavesDragon = false;
        }

        public bool IsValueCommitKey
        {
            get { return mIsEditing; }
        }

        public bool FocusLeavesDragon
        {
            get { return mFocusLeavesDragon; }
            set { mFocusLeavesDragon = value; }
        }
    }
}
