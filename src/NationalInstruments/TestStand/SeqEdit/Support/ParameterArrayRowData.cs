/*
 * Row data for one parameter in a step's parameter panel, adding attribute editing and
 * additional-result logging to the general property array row. When the panel is editable, the
 * context menu offers Edit Attributes and, where parameter logging is supported, Advanced Logging.
 * Both commands open dialogs through the parameter accessor's method invokers and refresh the
 * manager when a dialog reports a change. Outside a dialog, Advanced Logging instead finds the
 * additional results that log the selected parameters and goes to their checked states. Selected
 * items may be property objects or sequence call parameter descriptors.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DragonNet;
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.Interop.UI;
using NationalInstruments.TestStand.Interop.AdapterAPI;
using NationalInstruments.TestStand.TSUtils;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
	public class ParameterArrayRowData : PropertyArrayRowData
	{
		public ParameterArrayRowData (IPropertyObjectAccessor rowPropertyObjectAccessor, Data parentData) : base (rowPropertyObjectAccessor, parentData)
		{ }

		public override object GetChildLocation (String lookupString, PropertyObjectElements element)
		{
			object location = null;

			// first check Attributes
			if (MiscUtil.StringEqualsIgnoreCase (lookupString, "Attributes") || MiscUtil.LookupStringStartsWith (lookupString, "Attributes."))
			{
                // Attributes, or any path beneath it, resolves to this row's cell in the control's
                // first column rather than going through the base lookup.
                int columnID = PropertyPanelManager.PropertyPanelControl.Columns[0].ID;
                location = PropertyPanelManager.PropertyPanelControl.GetChildLocation(this, columnID);
			}
			else
			{
				location = base.GetChildLocation (lookupString, element);
			}						

			return location;
		}

        public void DisplayAttributesDialog(IUndoControl undoControl)
        {
            // Editing attributes of several selected objects at once only produces a warning.
            if (PropertySource.SelectedObjects.Count > 1)
            {
                PropertyPanelControl control = PropertyPanelManager.PropertyPanelControl;
                string msg = control.Translator.Translate("ERR_EDIT_MULTIPLE_STEP_ATTRIBUTES", "ATTRIBUTES");
                control.TestStandData.Engine.DisplayMessageBox("", msg, MsgBoxTypes.MsgBox_Warning_General, 0, 0);
            }
            else
            {
                // Bit 0x20000 is set when the panel is read-only. The invoker also gets an empty
                // string and the edit context's selected file, and the panel refreshes only when
                // it returns true; rows whose accessor is not a ParameterAccessorBase get no
                // dialog.
                int flags = 0;
                if (PropertyPanelManager.PropertyPanelControl.ReadOnly)
                    flags |= 0x20000;

                ParameterAccessorBase paramAccessor = PropertyObjectAccessor as ParameterAccessorBase;
                if (paramAccessor != null)
                {
                    if (paramAccessor.DisplayAttributesDialogMethodInvoker.Invoke(undoControl, new object[] { "", paramAccessor.EditManager.EditContext.SelectedFile, flags }))
                        PropertyPanelManager.Refresh();
                }
            }
        }

        public void DisplayAdditionalResultsDialog(IUndoControl undoControl)
        {
            int flags = 0;
            if (PropertyPanelManager.PropertyPanelControl.ReadOnly)
                flags |= 0x20000;

            ParameterAccessorBase paramAccessor = PropertyObjectAccessor as ParameterAccessorBase;

            if (paramAccessor != null)
            {
                bool modified = false;
                // The dialog works on the step that owns the first selected object, and flags
                // carries the same read-only bit as the attributes dialog.
                Step step = GetSelectedStep();
                PropertyObject customResults = step.AsPropertyObject().GetPropertyObject("TS.CustomResults", 0);   // Custom results not Async results
                int customResultsFlags = customResults.GetFlags("", 0);
                if (PropertyPanelManager.PropertyPanelControl.InDialog)
                {
                    // Disable 'Lock Indexes' button
                    customResults.SetFlags("", 0, customResultsFlags | 0x1);
                }
                // The finally block restores the original CustomResults flags even when the
                // invoker throws.
                try
                {
                    modified = paramAccessor.DisplayAdditionalResultsDialogMethodInvoker.Invoke(undoControl,
                                    new object[] { step, "", flags });
                }
                finally
                {
                    if (PropertyPanelManager.PropertyPanelControl.InDialog)
                    {
                        // Restore 'Lock Indexes' button state
                        customResults.SetFlags("", 0, customResultsFlags);
                    }
                }

                // After a change, the root collection of a .NET, LabVIEW or LabVIEW NXG accessor
                // drops its cached data before the refresh, so the rebuilt rows read current
                // values.
                if (modified)
                {
                    LabVIEWParameterAccessor labviewParamAccessor = paramAccessor as LabVIEWParameterAccessor;
                    LabVIEWNXGParameterAccessor lvngParamAccessor = paramAccessor as LabVIEWNXGParameterAccessor;
                    DotNetParameterAccessor dotnetParamAccessor = paramAccessor as DotNetParameterAccessor;
                    if (dotnetParamAccessor != null)
                        dotnetParamAccessor.ParentCollection.RootCollection.ClearCachedData();
                    else if (labviewParamAccessor != null)
                        labviewParamAccessor.ParentCollection.RootCollection.ClearCachedData();
                    else if (lvngParamAccessor != null)
                        lvngParamAccessor.ParentCollection.RootCollection.ClearCachedData();

                    PropertyPanelManager.Refresh();
                }
            }
        }

        public override void GetContextMenu(TIWMenuAttributes menuAttr)
        {
            // When the panel is read-only, menuAttr.menu is left untouched. The logging item uses
            // a different resource key inside a dialog.
            if (!PropertyPanelManager.PropertyPanelControl.ReadOnly)
            {
                PropertyPanelControl propertyPanelControl = PropertyPanelManager.PropertyPanelControl;
                ContextMenu menu = propertyPanelControl.NewContextMenu();

                if (propertyPanelControl.SupportsParameterLogging)
                {
                    string mixedLoggingDescrip = PropertyPanelManager.PropertyPanelControl.InDialog ? "ADVANCED_&LOGGING_DIALOG" : "ADVANCED_LOGGING";
                    menu.MenuItems.Add(new MenuItem(propertyPanelControl.Translator.Translate(mixedLoggingDescrip, "ADDITIONAL_RESULT"), OnAdvancedLoggingMenuItemClick));
                }

                menu.MenuItems.Add(new MenuItem(propertyPanelControl.Translator.Translate("EDIT_ATTRIBUTES", "ATTRIBUTES"), OnShowAttributesMenuItemClick));

                menuAttr.menu = menu;
            }
        }

        /// <summary>
        /// Handles right click context menu 'Advanced Logging...' command.
        /// </summary>
        protected void OnAdvancedLoggingMenuItemClick(object sender, EventArgs e)
        {
        	PropertyPanelControl ppc = PropertyPanelManager.PropertyPanelControl;
            // Inside a dialog, the results dialog opens with an undo control tied to this row's
            // column 0 cell; otherwise the editor moves to the logging locations.
            if (ppc.InDialog)
            {
				string undoDescription = ppc.Translator.Translate("MODIFY_ATTRIBUTES", "ATTRIBUTES");
				IUndoControl undoControl = new PropertyPanelCellUndoControl(ppc, this, 0, undoDescription);
                DisplayAdditionalResultsDialog(undoControl);
            }
            else
            {
                GotoAdvancedLoggingPanel();
            }
        }

        private Step GetSelectedStep()
        {
            // Needs at least one selected object; an empty list makes the [0] index throw.
            return GetSelectedStepsImpl(true)[0];
        }

        private List<Step> GetSelectedSteps()
        {
            return GetSelectedStepsImpl(false);
        }

        private Step GetStepFromSubProp(PropertyObject obj)
        {
            // Returns null when obj is null or no ancestor is a Step.
            while (obj != null && !(obj is Step))
            	obj = obj.Parent;
            return obj as Step;
        }

        private List<Step> GetSelectedStepsImpl(bool returnSingleStep)
        {
            List<PropertyObject> propObjList = new List<PropertyObject>();

            PropertyObject propObj = null;
            foreach (Object sel in PropertySource.SelectedObjects)
            {
                if (sel is PropertyObject)
                {
                    propObj = sel as PropertyObject;
                }
                else if (sel is SequenceCallParameterDescriptor)
                {
                    propObj = ((SequenceCallParameterDescriptor)sel).ActualArgObject;
                }
                // Only an object equal to the one added just before is skipped, so objects
                // repeated further apart still appear twice. Several parameters of one step also
                // give that step more than once.
                if (propObjList.Count == 0 || propObjList[propObjList.Count - 1] != propObj)
                    propObjList.Add(propObj);
                if (returnSingleStep)
                    break;
            }

            List<Step> stepList = new List<Step>();
            foreach (PropertyObject prop in propObjList)
                stepList.Add(GetStepFromSubProp(prop));
            return stepList;
        }

        /// <summary>
        /// Returns ar itself when it has no parent.
        /// </summary>
        private static AdditionalResult GetTopLevelAdditionalResult(AdditionalResult ar)
        {
            while (true)
            {
                AdditionalResult parent = ar.ParentAdditionalResult;
                if (parent == null)
                    return ar;
                ar = parent;
            }
        }
        /// <summary>
        /// Returns the ancestor just below the root. For the chain Root &gt; X &gt; Y, starting at
        /// Y sets prevAR to Y, then to X, and returns X when Root has no parent; called on the root
        /// itself it returns null.
        /// </summary>
        private static AdditionalResult Get2ndLevelAdditionalResult(AdditionalResult ar)
        {
            AdditionalResult prevAR = null;
            while (true)
            {
                AdditionalResult parent = ar.ParentAdditionalResult;
                if (parent == null)
                    return prevAR;
                prevAR = ar;
                ar = parent;
            }
        }

        /// <summary>
        /// For a given AdditionalResult, finds the deepest visible parent.
        /// If all parents are visible, then returns the specified ar.
        /// Returns null if the specified ar is not visible.
        /// </summary>
        private AdditionalResult GetDeepestVisibleAdditionalResult(AdditionalResult ar)
        {
            return GetDeepestVisibleAdditionalResultImpl(ar, ar);
        }

        /// <summary>
        /// A link counts as visible when the child appears in its parent's Elements. For A &gt; B
        /// &gt; C with C listed in B but B not listed in A: (C,C) keeps C, (B,C) finds B hidden and
        /// recurses with (A,null), and A is returned because deepestSoFar is null at the root. If B
        /// were listed in A, C would be returned.
        /// </summary>
        private AdditionalResult GetDeepestVisibleAdditionalResultImpl(AdditionalResult ar, 
                                                                       AdditionalResult deepestSoFar)
        {
            AdditionalResult parent = ar.ParentAdditionalResult;
            if (parent == null)
            {
                if (deepestSoFar == null)
                    return ar;
                return deepestSoFar;
            }
            else
            {
                foreach (Object elem in parent.Elements)
                {
                    if (elem == ar)
                    {
                        if (deepestSoFar == null)
                            deepestSoFar = ar;
                        return GetDeepestVisibleAdditionalResultImpl(parent, deepestSoFar);
                    }
                }
            }
            // hidden AR
            return GetDeepestVisibleAdditionalResultImpl(parent, null);
        }

        private void GotoAdvancedLoggingPanel()
        {
            List<AdditionalResult> arList = new List<AdditionalResult>();
            foreach (Object sel in PropertySource.SelectedObjects)
            {
                PropertyObject prop;
                if (sel is SequenceCallParameterDescriptor)
                {
                    prop = ((SequenceCallParameterDescriptor)sel).ActualArgObject;
                }
                else
                {
                    prop = (PropertyObject)sel;
                }

                // LabVIEW and LabVIEW NXG parameters have one AdditionalResult sub-object, which
                // is collected directly.
                Step step = GetStepFromSubProp(prop);
                bool isLabVIEW = step.Module is LabVIEWModule;
                bool isLabVIEWNXG = step.Module is LabVIEWNXGModule;
                bool isDotNet = step.Module is DotNetModule;

                if (isLabVIEW || isLabVIEWNXG)
                {
                    arList.Add((AdditionalResult)prop.GetPropertyObject("AdditionalResult", 0));
                }
                else
                {
                    AdditionalResult inAR = (AdditionalResult)prop.GetPropertyObject("AdditionalResults.Input", 0);
                    AdditionalResult outAR = (AdditionalResult)prop.GetPropertyObject("AdditionalResults.Output", 0);

                    // Find top-level AR's for selected parameters's input and output.
                    AdditionalResult inTopAR = isDotNet ? Get2ndLevelAdditionalResult(inAR) : GetTopLevelAdditionalResult(inAR);
                    AdditionalResult outTopAR = isDotNet ? Get2ndLevelAdditionalResult(outAR) : GetTopLevelAdditionalResult(outAR);

                    // For .NET steps, the ancestor just below the root is matched against the
                    // root's Elements; for other steps, the top-level ancestor is matched against
                    // the step's ParameterResults. Scanning that list adds inAR and outAR in list
                    // order.
                    AdditionalResults step_ars = isDotNet ? inTopAR.ParentAdditionalResult.Elements : step.AdditionalResults.ParameterResults;

                    for (int i = 0; i < step_ars.Count; i++)
                    {
                        AdditionalResult ar = step_ars[i];

                        if (ar == inTopAR)
                            arList.Add(inAR);
                        else if (ar == outTopAR)
                            arList.Add(outAR);
                    }
                }
            }

            // Find the deepest visible parent for each AR.
            // Remove from list AR with no visible parents.
            for (int i = arList.Count - 1; i >= 0; i--)
            {
                // Going from the end lets RemoveAt drop entries without shifting ones still to be
                // visited.
                AdditionalResult ar = GetDeepestVisibleAdditionalResult(arList[i]);
                if (ar == null)
                    arList.RemoveAt(i);
                else
                    arList[i] = ar;
            }

            if (arList.Count == 0)
            {
                // show Parameters AdditionalResult instead
                foreach (Step step in GetSelectedSteps())
                {
                    // Steps without parameter results add nothing, so the list can stay empty.
                    if (step.AdditionalResults.ParameterResults.Count > 0)
                        arList.Add(step.AdditionalResults.ParameterResults[0]);
                }
            }

            Engine engine = PropertyPanelManager.PropertyPanelControl.TestStandData.Engine;
            Locations locs = engine.NewLocations();
            foreach (AdditionalResult ar in arList)
            {
                // Each result becomes a file location on the values of its CheckedState
                // sub-property; the locations are then visited from index 0.
                PropertyObject checkedState = ((PropertyObject)ar).GetPropertyObject("CheckedState", 0);
                locs.AddFileLocationByObject(checkedState, PropertyObjectElements.Values, 0, 0);
            }
            locs.GotoLocation(0);
        }

        /// <summary>
        /// Handles right click context menu 'Edit Attributes...' command.
        /// </summary>
        protected void OnShowAttributesMenuItemClick(object sender, EventArgs e)
        {
			PropertyPanelControl ppc = PropertyPanelManager.PropertyPanelControl;
			// The undo control is built the same way as the one the logging command creates inside
			// a dialog.
			string undoDescription = ppc.Translator.Translate("MODIFY_ATTRIBUTES", "ATTRIBUTES");
			IUndoControl undoControl = new PropertyPanelCellUndoControl(ppc, this, 0, undoDescription);
            DisplayAttributesDialog(undoControl);
        }
        
    }
}
