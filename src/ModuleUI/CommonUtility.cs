/*
 * Holds small helpers for checking whether an expression is a numeric literal and for showing an
 * image on a button.
 */
using System;
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.SeqEdit.Support;
using NationalInstruments.TestStand.TSUtils;

namespace ModuleUI
{
internal static class CommonUtility
{
    /// <summary>
    /// Accepts what the wrapper already calls a numeric literal, or a lone number token, optionally
    /// after a sign token, that evaluates to an infinite or NaN double. Any other token shape
    /// returns false.
    /// </summary>
    internal static bool IsNumericLiteral(ExpressionWrapper expWrapper)
    {
        if (expWrapper.IsNumericLiteral()) return true;

        var singleIndex = -1;
        if (expWrapper.NumTokens == 1)
            singleIndex = 0;
        else if (expWrapper.NumTokens == 2 && expWrapper.IsTokenSign(0)) singleIndex = 1;

        if (singleIndex != -1
            && expWrapper.IsTokenCode(singleIndex, TokenCode.kNumber))
        {
            var propObj = expWrapper.Expression.Evaluate(null, 0);
            if (propObj != null
                && propObj.Type.ValueType == PropertyValueTypes.PropValType_Number
                && propObj.Type.Representation == PropertyRepresentations.PropRep_Double)
            {
                var number = propObj.GetValNumber("", 0);
                if (double.IsInfinity(number) || double.IsNaN(number)) return true;
            }
        }

        return false;
    }

    internal static void SetIconForTSButton(TSButton button, System.Drawing.Image icon)
    {
        // Clearing the text leaves the image as the button's only content.
        button.Text = "";
        button.Image = icon;
    }
}
}
