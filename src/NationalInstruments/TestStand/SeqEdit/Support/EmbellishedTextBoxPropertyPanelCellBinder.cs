/*
 * Text box cell binder whose values are SettingsValue objects, which carry display text plus
 * error, warning and capture-value flags used to style the cell. GetTextAttributes starts from the
 * base attributes and then applies at most one style, checked in order: error color, then warning
 * color, then italic gray text for the capture-value case.
 */
using DragonNet;
using NationalInstruments.TestStand.Interop.UI;
using NationalInstruments.TestStand.Shared.TSDotNetLib.ThemeServices;
using System.Drawing;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
    internal class EmbellishedTextBoxPropertyPanelCellBinder : TextBoxPropertyPanelCellBinder
    {
        /// <summary>
        /// Value object shown in the cell: ToString supplies the displayed text, and value equality
        /// makes two instances with the same text and flags compare equal.
        /// </summary>
        public class SettingsValue
        {
            private readonly string mText;
            private readonly bool mError;
            private readonly bool mOutputParameter;

            public bool Error
            {
                get { return mError; }
            }

            public bool Warning { get; }

            public bool IsCaptureValueStrategy
            {
                get { return mOutputParameter; }
            }

            /// <summary>
            /// The two-argument form sets neither the warning flag nor the capture-value flag.
            /// </summary>
            public SettingsValue(string text, bool error)
                : this(text, error, false, false)
            {
            }

            public SettingsValue(string text, bool error, bool warning, bool outputParameter)
            {
                mText = text;
                mError = error;
                Warning = warning;
                mOutputParameter = outputParameter;
            }

            public override bool Equals(object obj)
            {
                SettingsValue other = obj as SettingsValue;
                return other != null && mText == other.mText && mError == other.mError
                    && mOutputParameter == other.mOutputParameter && Warning == other.Warning;
            }

            public override int GetHashCode()
            {
                // Combines the same four fields that Equals compares, multiplying by 23 at each
                // step, so equal values always hash equally; null text contributes 0.
                return ((((mText != null ? mText.GetHashCode() : 0) * 23 + mError.GetHashCode()) * 23 + mOutputParameter.GetHashCode()) * 23 + Warning.GetHashCode());
            }

            public override string ToString()
            {
                return mText;
            }
        }

        /// <summary>
        /// No command description is passed to the base.
        /// </summary>
        public EmbellishedTextBoxPropertyPanelCellBinder(IPropertySpecifier specifier)
            : base(specifier, null)
        {
        }

        public override void GetTextAttributes(TIWTextAttributes textAttr, IPropertySource propertySource)
        {
            base.GetTextAttributes(textAttr, propertySource);
            SettingsValue settingsValue = GetPropertyAccessor(propertySource).Value as SettingsValue;
            // Error takes priority over the other flags, so a value with both error and warning
            // set is drawn in the error color.
            if (settingsValue != null && settingsValue.Error)
            {
                textAttr.color = UITheme.ErrorTextForegroundColor;
            }
            else if (settingsValue != null && settingsValue.Warning)
            {
                textAttr.color = UITheme.WarningTextForegroundColor;
            }
            else if (settingsValue != null && settingsValue.IsCaptureValueStrategy)
            {
                // Reached only when neither error nor warning is set; both the font style and the
                // color change here.
                textAttr.fStyle = FontStyle.Italic;
                textAttr.color = SystemColors.GrayText;
            }
        }
    }
}
