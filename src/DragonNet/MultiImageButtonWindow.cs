namespace DragonNet
{
    /// <summary>
    /// Input window for a value column whose cell holds only images and buttons. Nothing in it is
    /// edited in place.
    /// </summary>
    public class MultiImageButtonWindow : InputWindow
    {
        /// <summary>
        /// Holds the live button element. The static sink reaches it through the window passed in
        /// each message, so it exists only while this window exists.
        /// </summary>
        internal MultiImageButton m_multiImageBtn;
        /// <summary>
        /// Counts of left images, right images and right buttons that this window was built with.
        /// </summary>
        internal TIWElementArgs mElements;

        public MultiImageButtonWindow(TIWCreate create, TIWElementArgs elements)
            : base(create)
        {
            mElements = elements;
            // The element is built from the image and button counts in elements. For example, 1
            // left image, 0 right images and 2 buttons give one image on the left and two buttons
            // on the right.
            m_multiImageBtn = new MultiImageButton(this, create, elements.mLeftImageCount, elements.mRightImageCount, elements.mRightButtonCount);
            Add(m_multiImageBtn);
        }

        /// <summary>
        /// Normally each column of Value that is a DgnUIElem needs to have its own column which inherits from DgnUIElem
        /// For a MultiImageButtonWindow we all want to share the same DgnUIElem. So rather than sub-class DgnUIElem
        /// we give it a MessageSink via the GetSink() below
        /// </summary>
        class MultiImageButtonWindowHelper : MessageSink
        {
            /// <summary>
            /// Draws the cell. When the window is gone, a null element is passed, so the static
            /// drawing code must work from the args alone.
            /// </summary>
            internal override void Render(TIWDrawState drawState, TIWElementArgs elementArgs)
            {
                // it is possible for Render to be called after the window is disposed
                // as a result of queued repaint messages. So always check that the
                // cast is successful.
                MultiImageButtonWindow tsMultiTextBoxWindow = (drawState.wnd as MultiImageButtonWindow);
                MultiImageButton.Render(drawState, elementArgs, tsMultiTextBoxWindow == null ? null : tsMultiTextBoxWindow.m_multiImageBtn);
            }

            /// <summary>
            /// Shows the tooltip for the part of the cell under the mouse. As with Render, the
            /// element may be null.
            /// </summary>
            internal override void TitleTip(TIWTitleTip tt, TIWElementArgs elementArgs)
            {
                // it is possible for TitleTip to be called after the window is disposed
                // as a result of queued repaint messages. So always check that the
                // cast is successful.
                MultiImageButtonWindow tsMultiTextBoxWindow = (tt.wnd as MultiImageButtonWindow);
                MultiImageButton.TitleTip(tt, elementArgs, tsMultiTextBoxWindow == null ? null : tsMultiTextBoxWindow.m_multiImageBtn);
            }

            /// <summary>
            /// Width needs only the element counts, not a live window, so it can be computed for
            /// cells that have no window.
            /// </summary>
            internal override void IdealWidth(ref TIWIdealWidth iw, TIWElementArgs elementArgs)
            {
                MultiImageButton.IdealWidth(ref iw, elementArgs);
            }

            /// <summary>
            /// Hit testing works from the draw rectangle and the counts alone. Like IdealWidth, it
            /// does not touch the window.
            /// </summary>
            internal override void ElementInformation(ref ElementInfoArgs args, TIWElementArgs elementArgs)
            {
                MultiImageButton.ElementInformation(ref args, elementArgs);
            }

            /// <summary>
            /// Forwards clicks. The element is null when the window has been disposed.
            /// </summary>
            internal override void MouseChange(MouseChangeArgs changeArgs, TIWElementArgs description)
            {
                // it is possible for MouseChange to be called after the window is disposed
                // as a result of queued repaint messages. So always check that the
                // cast is successful.
                MultiImageButtonWindow tsMultiTextBoxWindow = (changeArgs.wnd as MultiImageButtonWindow);
                MultiImageButton.MouseChange(changeArgs, description, tsMultiTextBoxWindow == null ? null : tsMultiTextBoxWindow.m_multiImageBtn);
            }
        }

        /// <summary>
        /// A single sink instance is shared by every cell of this kind. It must hold no per-cell
        /// state.
        /// </summary>
        static MultiImageButtonWindowHelper mMultiImageButtonWindowHelper = new MultiImageButtonWindowHelper();
        /// <summary>
        /// Returns the shared sink that the grid uses to send messages to cells of this kind.
        /// </summary>
        public static IWMessageSink GetSink()
        {
            return mMultiImageButtonWindowHelper;
        }

        public override System.Windows.Forms.Control ActiveControl
        {
            get
            {
                // MultiImageButtonWindow is for Column with only non-editable elements
                return null;
            }
        }

         /// <summary>
         /// A null return means no control is ever created for any element id.
         /// </summary>
         public override System.Windows.Forms.Control CreateElement(ElementId id)
        {
            // MultiImageButtonWindow is for Column with only non-editable elements
            return (null);
        }
    }
}
