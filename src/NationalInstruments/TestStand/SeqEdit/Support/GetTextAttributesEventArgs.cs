using System;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
    /// <summary>
    /// This class is the event's argument class for the GetTextAttributes event fired off by the Property Panel.
    /// </summary>
    public class GetTextAttributesEventArgs : EventArgs
    {
        #region Private Members

        private IPropertySource mPropertySource;
        private DragonNet.TIWTextAttributes mTextAttributes;

        #endregion

        #region Public Properties

        /// <summary>
        /// TIW Text Attributes associated with an item in the Property Panel.
        /// </summary>
        public DragonNet.TIWTextAttributes TextAttributes
        {
            get { return mTextAttributes; }
        }

        /// <summary>
        /// The Property Panel Property associated with this Item.
        /// </summary>
        public IPropertySource PropertySource
        {
            get { return mPropertySource; }
        }
        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance.
        /// </summary>
        /// <param name="textAttributes">The current Text Attributes that will be modified</param>
        /// <param name="propertySource">The associated Property Source</param>
        public GetTextAttributesEventArgs(DragonNet.TIWTextAttributes textAttributes, IPropertySource propertySource)
        {
            // Handlers change the text attributes through this object; the property source is set
            // once and exposed read-only.
            mTextAttributes = textAttributes;
            mPropertySource = propertySource;
        }
        #endregion
    }
}
