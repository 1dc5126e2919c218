using System.Drawing;

namespace DragonNet
{
    /// <summary>
    /// For Values that have a selectable number of Left/Right images and buttons
    /// </summary>
    public abstract class VariableInputWindowBase : InputWindow
    {
        /// <summary>
        /// Set by the derived constructors. ActiveControl and the sink read it, so it must be
        /// assigned before either is used.
        /// </summary>
        internal MultiImageTextButton m_multiImageTxtBtn;

        /// <summary>
        /// The bounds of the visible Text portion of our textbox, in pixels
        /// </summary>
        /// <remarks>
        /// Used when inserting a variable
        /// </remarks>
        public abstract Rectangle TextBounds { get; }

        /// <summary>
        /// Leaves m_multiImageTxtBtn unset. Derived classes must build it.
        /// </summary>
        protected VariableInputWindowBase(TIWCreate create)
            : base(create)
        {
        }

        public override System.Windows.Forms.Control ActiveControl
        {
            get
            {
                // Throws if a derived class has not yet assigned m_multiImageTxtBtn.
                return m_multiImageTxtBtn.ActiveControl;
            }
        }

        /// <summary>
        /// A MessageSinc for handling all of our common Value Elements
        /// </summary>
        /// Note that every MessageSinc.Message can be called after the window is closed due
        /// to queued messages. We need to be sure not to de-reference null pointers. Since calls for
        /// Message(ref msg,,) have a reference to wnd, we can safely get a reference to the window
        /// and check for null before continuing, see described calls below...
        /// @see detailed notes in TIWDrawState constructor
        internal class VariableInputWindowHelper : MessageSink
        {
            /// <summary>
            /// A delgate that we'll use to forward Message calls to the text part of our Value Element
            /// </summary>
            protected MultiImageTextButton.RenderTextElement mDrawHandler;

            /// <summary>
            /// A delgate that we'll use to forward TitleTip calls to the text part of our ValueElement
            /// </summary>
            protected MultiImageTextButton.TitleTipTextElement mTipHandler;

            /// <summary>
            /// A delgate that we'll use to forward IdealWidth calls to the text part of our ValueElement
            /// </summary>
            protected MultiImageTextButton.IdealWidthTextElement mIWidthHandler;

            /// <summary>
            /// A delgate that we'll use to forward ElementInfomation calls to the text part of our ValueElement
            /// </summary>
            protected MultiImageTextButton.InformationTextElement mElemInfoHandler;

            /// <summary>
            /// A delgate that we'll use to forward MouseChange calls to the text part of our ValueElement
            /// </summary>
            protected MultiImageTextButton.MouseChangeTextElement mMouseChangeHandler;

            /// <summary>
            /// Constructor, must be initialized with our Value, Element type Win Handlers that we'll forward to
            /// the element window.
            /// </summary>
            public VariableInputWindowHelper(MultiImageTextButton.RenderTextElement drawHandler,
                                             MultiImageTextButton.TitleTipTextElement tipHandler,
                                             MultiImageTextButton.IdealWidthTextElement iWidthHandler,
                                             MultiImageTextButton.InformationTextElement informationHandler,
                                             MultiImageTextButton.MouseChangeTextElement mouseChangeHandler)
            {
                // The five handlers must all belong to the same text element type. A mix would
                // draw one kind of element and hit test another.
                mDrawHandler = drawHandler;
                mTipHandler = tipHandler;
                mIWidthHandler = iWidthHandler;
                mElemInfoHandler = informationHandler;
                mMouseChangeHandler = mouseChangeHandler;
            }
            #region Specific TIW Message Handlers
            /// <summary>
            /// Variable count form. The description carries the image, text and button counts for
            /// this cell.
            /// </summary>
            internal override void Render(TIWDrawState drawState, TIWElementArgs description)
            {
                // Render can be called after the window is disposed
                // because we may have queued repaint messages.
                VariableInputWindowBase variableInputWindow = (drawState.wnd as VariableInputWindowBase);
                MultiImageTextButton.Render(drawState, description, mDrawHandler, variableInputWindow == null ? null : variableInputWindow.m_multiImageTxtBtn);
            }

            internal override void TitleTip(TIWTitleTip tt, TIWElementArgs description)
            {
                // TitleTip can be called after the window is disposed
                // because we may have queued repaint messages.
                VariableInputWindowBase variableInputWindow = (tt.wnd as VariableInputWindowBase);
                MultiImageTextButton.TitleTip(tt, description, mTipHandler, variableInputWindow == null ? null : variableInputWindow.m_multiImageTxtBtn);
            }

            internal override void IdealWidth(ref TIWIdealWidth iw, TIWElementArgs description)
            {
                // No window is needed. Width comes from the counts and the text handler.
                MultiImageTextButton.IdealWidth(ref iw, description, mIWidthHandler);
            }

            internal override void ElementInformation(ref ElementInfoArgs args, TIWElementArgs description)
            {
                MultiImageTextButton.ElementInformation(ref args, description, mElemInfoHandler);
            }

            internal override void MouseChange(MouseChangeArgs changeArgs, TIWElementArgs description)
            {
                // MouseChange can be called after the window is disposed
                // because we may have queued messages.
                VariableInputWindowBase variableInputWindow = (changeArgs.wnd as VariableInputWindowBase);
                MultiImageTextButton.MouseChange(changeArgs, description, mMouseChangeHandler, variableInputWindow == null ? null : variableInputWindow.m_multiImageTxtBtn);
            }

            /// Calls from old non-variable count Values
            internal override void Render(TIWDrawState drawState)
            {
                // Render can be called after the window is disposed
                // because we may have queued repaint messages.
                VariableInputWindowBase variableInputWindow = (drawState.wnd as VariableInputWindowBase);
                MultiImageTextButton.Render(drawState, TIWElementArgs.Default, mDrawHandler, variableInputWindow == null ? null : variableInputWindow.m_multiImageTxtBtn);
            }

            internal override void TitleTip(TIWTitleTip tt)
            {
                // TitleTip can be called after the window is disposed
                // because we may have queued repaint messages.
                VariableInputWindowBase variableInputWindow = (tt.wnd as VariableInputWindowBase);
                MultiImageTextButton.TitleTip(tt, TIWElementArgs.Default, mTipHandler, variableInputWindow == null ? null : variableInputWindow.m_multiImageTxtBtn);
            }

            /// <summary>
            /// There is no count-free MouseChange override here, so the base MessageSink dispatcher
            /// routes clicks to the overload with counts.
            /// </summary>
            internal override void IdealWidth(ref TIWIdealWidth iw)
            {
                MultiImageTextButton.IdealWidth(ref iw, TIWElementArgs.Default, mIWidthHandler);
            }

            internal override void ElementInformation(ref ElementInfoArgs args)
            {
                MultiImageTextButton.ElementInformation(ref args, TIWElementArgs.Default, mElemInfoHandler);
            }
            #endregion
        }
    }
}
