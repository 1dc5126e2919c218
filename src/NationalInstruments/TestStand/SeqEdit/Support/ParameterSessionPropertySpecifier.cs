/*
 * Reads and writes the session choice of one sweep parameter, which arrives as a PropertyObject
 * typed as object. Choosing a session sets the parameter's Specification to "Session" and stores
 * the session ID. It then fills the attribute, attribute index and channel from the first
 * sweepable attribute the session manager reports for that session. Undo captures six fields as an
 * object array and restores them. Both the setter and the undo path refresh the configuration
 * control afterwards.
 */
using System;
using System.Collections.Generic;
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.Interop.UI;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
    /// <summary>
    /// Properrty specifier for Parameter Session
    /// </summary>
    class ParameterSessionPropertySpecifier : StepPropertySpecifier, IPropertySpecifier
    {
        private SweepParametersControl mParentPanel;

        public ParameterSessionPropertySpecifier(SweepParametersControl panel)
            : base("SessionSettings.SessionVariable")
        {
            this.mParentPanel = panel;
        }

        #region IPropertySpecifier Members

        public object GetValue(object sweepParameter)
        {
            PropertyObject paramObj = sweepParameter as PropertyObject;
            // The value is the session ID that SetSessionFields compares against SessionData.ID,
            // not a display name.
            return paramObj.GetValString("SessionSettings.SessionVariable", 0);
        }

        public void SetValue(object sweepParameter, object newValue)
        {
            PropertyObject paramObj = sweepParameter as PropertyObject;
            // Specification is forced to "Session" before the fields are written, so a choice made
            // here always puts the parameter into session mode.
            paramObj.SetValString("Specification", 0, "Session");

            SetSessionFields(paramObj, (string)newValue);
        }

        /// <summary>
        /// The ID is written even when no session matches it; in that case the attribute, index and
        /// channel keep their previous values.
        /// </summary>
        virtual internal void SetSessionFields(PropertyObject paramObj, string paramValue)
        {
            paramObj.SetValString("SessionSettings.SessionVariable", 0, paramValue);

            // The session is looked up among those of the sequence in the current edit context;
            // Find gives null for an empty ID or for one that is not in the list.
            SessionData session = mParentPanel.SweepSessionManager.GetSessions(mParentPanel.StepSettingsPanel.SelectedSteps.EditManager.EditContext.Sequence).Find(item => item.ID == paramValue);
            if (session != null)
            {
                List<SweepAttributeData> attributes = mParentPanel.SweepSessionManager.GetSweepableAttributes(session.ID);
                if (attributes.Count > 0)
                {
                    // Only the first sweepable attribute is used, with index 0. A session with no
                    // attributes keeps the old attribute fields, and an attribute with no channels
                    // keeps the old channel.
                    SweepAttributeData attribute = attributes[0];
                    paramObj.SetValString("SessionSettings.Attribute", 0, attribute.DisplayName);
                    paramObj.SetValNumber("SessionSettings.AttributeIndex", 0, 0);
                    if (attribute.ChannelNames.Count > 0)
                    {
                        paramObj.SetValString("SessionSettings.Channel", 0, attribute.ChannelNames[0]);
                    }
                }
            }

            // The refresh runs whether or not a session matched, so the panel redraws with the
            // newly stored ID.
            this.mParentPanel.SweepParameterConfigurationControl.InvalidatedAndRefreshStepSettings(true);
            this.mParentPanel.SweepParameterConfigurationControl.RefreshAppearance();
        }

        public object GetStateForUndo(object sweepParameter)
        {
            PropertyObject paramObj = sweepParameter as PropertyObject;
            // The slot order is the contract with RestoreStateForUndo: slot 3 is the attribute
            // index as a double, and the other five are strings.
            return new object[]
            {
                paramObj.GetValString("Specification", 0),
                paramObj.GetValString("SessionSettings.SessionVariable", 0),
                paramObj.GetValString("SessionSettings.Attribute", 0),
                paramObj.GetValNumber("SessionSettings.AttributeIndex", 0),
                paramObj.GetValString("SessionSettings.Channel", 0),
                paramObj.GetValString("ParameterStrategy", 0)
            };
        }

        public bool IsEditable(object sweepParameter)
        {
            return IsPropertyEditable(sweepParameter);
        }

        public void RestoreStateForUndo(object sweepParameter, object stateObject)
        {
            // Slots are read back in the order GetStateForUndo wrote them, and each cast depends
            // on that layout. Unlike SetValue, this writes ParameterStrategy and does no session
            // lookup, so the attribute fields come back exactly as captured.
            PropertyObject paramObj = sweepParameter as PropertyObject;
            object[] state = (object[])stateObject;
            paramObj.SetValString("Specification", 0, (string)state[0]);
            paramObj.SetValString("SessionSettings.SessionVariable", 0, (string)state[1]);
            paramObj.SetValString("SessionSettings.Attribute", 0, (string)state[2]);
            paramObj.SetValNumber("SessionSettings.AttributeIndex", 0, (double)state[3]);
            paramObj.SetValString("SessionSettings.Channel", 0, (string)state[4]);
            paramObj.SetValString("ParameterStrategy", 0, (string)state[5]);

            this.mParentPanel.SweepParameterConfigurationControl.InvalidatedAndRefreshStepSettings(true);
            this.mParentPanel.SweepParameterConfigurationControl.RefreshAppearance();
        }

        public object GetDefaultValue(object sweepParameter)
        {
            return null;
        }

        #endregion
    }
}
