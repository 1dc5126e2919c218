/*
 * Provides a blank step type settings panel with a fixed designed size, and the base classes that
 * describe a tab on a step type edit panel. StepTypeEditPanelTabInfoEx creates its panel through
 * DoCreatePanel and keeps it. Its resource category, context, step and icon name are all read
 * through that kept panel, so they are null until CreatePanel has run.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

using NationalInstruments.TestStand.TSUtils;
using NationalInstruments.TestStand.Interop.API;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
    public class StepTypeSettingsPanel : StepSettingsPanel
    {
        private System.ComponentModel.IContainer components;

        public StepTypeSettingsPanel()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();
        }

        /// <summary>
        /// The default size matches the designer size, 752x230.
        /// </summary>
        protected override Size DefaultSize
        {
            get
            {
                return (new Size(752, 230));
            }
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // StepTypeSettingsPanel
            // 
            this.Name = "StepTypeSettingsPanel";
            this.Size = new System.Drawing.Size(752, 230);
            this.ResumeLayout(false);

        }
        #endregion
    }

    public abstract class StepTypeEditPanelTabInfo : IStepTypeEditPanelSpecification
    {
        public abstract StepSettingsPanel CreatePanel();
        /// <summary>
        /// Base defaults: no icon and no tab text expression.
        /// </summary>
        public virtual string IconName { get { return null; } }
        public virtual string TextExpr { get { return null; } }
    }

    public abstract class StepTypeEditPanelTabInfoEx : StepTypeEditPanelTabInfo
    {
        protected abstract StepSettingsPanel DoCreatePanel();

        /// <summary>
        /// Set by CreatePanel, and every derived property below reads through it.
        /// </summary>
        private StepSettingsPanel mPanel;

        /// <summary>
        /// Shown on multi-select unless a subclass overrides this.
        /// </summary>
        public virtual bool ShowOnMultiSelect
        {
            get { return true; }
        }

        protected string RStringCategory
        {
            get
            {
                if (mPanel != null)
                {
                    return mPanel.ResourceStringCategory;
                }
                return null;
            }
        }

        /// <summary>
        /// Resource key that TextExpr uses for the tab caption.
        /// </summary>
        protected virtual string TabTextRString
        {
            get { return "TAB_TEXT"; ; }
        }

        /// <summary>
        /// Sealed so subclasses can supply panels only through DoCreatePanel, which keeps mPanel
        /// matching the panel that was returned.
        /// </summary>
        public sealed override StepSettingsPanel CreatePanel()
        {
            mPanel = DoCreatePanel();
            return mPanel;
        }

        /// <summary>
        /// Reads the step's TS.Icon string when that property exists. Otherwise, or before
        /// CreatePanel, it returns null.
        /// </summary>
        public override String IconName
        {
            get
            {
                String iconName = null;
                PropertyObject step = Step;
                if (step != null)
                {
                    String tsIconName = "TS.Icon";
                    if (step.Exists(tsIconName, 0))
                    {
                        iconName = step.GetValString(tsIconName, 197112);
                    }
                }
                return (iconName);
            }
        }

        /// <summary>
        /// Builds a ResStr expression, for example ResStr("STREAM_LOOP", "TAB_TEXT") for a panel in
        /// that category with the default key.
        /// </summary>
        public override string TextExpr
        {
            get
            {
                String expr = "ResStr(\"" + RStringCategory + "\", \"" + TabTextRString + "\")";
                return (expr);
            }
        }

        /// <summary>
        /// Edit context of the created panel's selected steps, returned as a property object.
        /// </summary>
        protected PropertyObject Context
        {
            get
            {
                PropertyObject context = null;
                if (mPanel != null)
                {
                    context = mPanel.SelectedSteps.EditManager.EditContext as PropertyObject;
                }
                return context;
            }
        }

        protected PropertyObject Step
        {
            get
            {
                // Context is null before CreatePanel, so this returns null then.
                PropertyObject context = Context;
                // Looks up the Step subproperty of that context.
                return context != null ? context.GetPropertyObject("Step", 0) : null;
            }
        }
    }
}
