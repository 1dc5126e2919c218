using System;
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.TSUtils;
using System.Windows.Forms;
using DragonNet;
using NationalInstruments.TestStand.TSDotNetUIControls;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
    /// <summary>
    /// We used a custom variablesview name column to return the display names for the array
    /// properties instead of their actual names.
    /// </summary>
    class ConfigurableStepVariablesViewNameColumn : NameColumn
    {
        // options used when replacing an array in its parent
        private const int kReplaceArrayOptions = 0x400000;
        // options used when cloning arrays and array elements
        private const int kCloneOptions = 0x28000000;

        public ConfigurableStepVariablesViewNameColumn(Engine engine, string name, int width, bool inPlaceEditable, int index)
            : base(engine, name, width, inPlaceEditable, index)
        {
        }

        /// <summary>
        /// The friendly name from the panel settings wins. The real property name is used only when
        /// there is no display name or it is empty.
        /// </summary>
        public override String GetStringValue(VariablesViewData data, TIWValueArgs args)
        {
            String displayName = GetDisplayNameForPropertyObject(data.PropertyObject);
            if (!string.IsNullOrEmpty(displayName))
            {
                return displayName;
            }
            return base.GetStringValue(data, args);
        }

        public override bool IsEnabled(VariablesViewData data, TIWEnabledAttributes args)
        {
            // The button part of an array row can be used only when at least one object is selected
            // (several selected steps are resized together by InputWindowEvent) and the node is an
            // editable array in an enabled, writable panel.
            if (args.ControlID == ElementId.kDgnButtonBase)
            {
                ConfigurableStepUserControl userControl =
                    (data.VariablesViewControl as ConfigurableStepSettingsVariablesView).ConfigurableUserControl;

                Step step = (Step)userControl.StepToProcess;

                if (((ConfigurableStepSettingsVariablesView)data.VariablesViewControl)
                    .ConfigurableUserControl.StepSettingsPanel.TestStandData.PropertySource.SelectedObjects.Count < 1)
                {
                    return false;
                }

                return data.IsEditable && data.IsArray &&
                    data.VariablesViewControl.WndPropertyPanel.Enabled &&
                    !data.VariablesViewControl.WndPropertyPanel.ReadOnly;
            }
            else
            {
                return base.IsEnabled(data, args);
            }
        }

        public override InputWindowType GetInputWindow(VariablesViewData data)
        {
            InputWindowType inputWindowType = base.GetInputWindow(data);
            // Arrays whose panel settings do not allow resizing get an icon-and-text input window
            // with no resize button.
            if (MiscUtil.PropertyObjectIsArray(data.PropertyObject) && !IsArrayResizable(data.PropertyObject))
            {
                inputWindowType = InputWindowType.IconTextInputWindow;
            }
            return inputWindowType;
        }

        public override void GetImages(VariablesViewData data, TIWImageArgs args)
        {
            if (args.ControlID == ElementId.kDgnImageBase)
            {
                args.ImageList = TSImages.ImageList;
                if (MiscUtil.PropertyObjectIsArray(data.PropertyObject))
                {
                    args.ImageIndices.Add(
                        TSImages.ImageList.Images.IndexOfKey("ni_ArrayFolder.ico"));
                }
                else if (MiscUtil.PropertyObjectIsContainer(data.PropertyObject))
                {
                    args.ImageIndices.Add(
                        TSImages.ImageList.Images.IndexOfKey("ni_ContainerFolder.ico"));
                }
            }
            else
            {
                base.GetImages(data, args);
            }
        }

        /// <summary>
        /// Puts newArray in oldArray's place under its parent, either by offset when the parent is
        /// an array or by name otherwise. It then fills elements that are new in newArray. Each one
        /// takes the step type's default element at the same location if there is one. Otherwise it
        /// takes a clone of the old array's last element, which is taken once and reused for every
        /// later new element.
        /// </summary>
        private void ArrayResizeHelper(VariablesViewData data, PropertyObject oldArray, PropertyObject newArray,
            PropertyObject stepToProcess)
        {
            ConfigurableStepUserControl userControl =
                (data.VariablesViewControl as ConfigurableStepSettingsVariablesView).ConfigurableUserControl;

            // Synchronize its default value and expressions
            // of the old array with that of the new array before the array modification.
            AutoPropsUtilities.SyncDefaultValuesAndExpressions
                (userControl.Engine, oldArray, stepToProcess);

            // Update the action argument property with the modified array.
            if (MiscUtil.PropertyObjectIsArray(oldArray.Parent))
            {
                oldArray.Parent.SetPropertyObjectByOffset
                    (data.Index, kReplaceArrayOptions, newArray);
            }
            else
            {
                oldArray.Parent.SetPropertyObject
                    (data.PropertyObject.Name, kReplaceArrayOptions, newArray);
            }

            int cloneOptions = kCloneOptions;

            // Synchronizes the new array with its step type's typedef.
            int noOfOldArrayElement = oldArray.GetNumElements();
            PropertyObject stepTypeTypeDef = stepToProcess.GetTypeDefinition("", 0);
            string typeDefArrayLocation = newArray.GetLocation(stepToProcess);
            PropertyObject lastPropertyObject = null;
            bool isPropertyObjectFromOldArray = false;
            // Elements whose location already existed in the old array keep their contents. For
            // example, growing from 2 to 4 elements fills only indices 2 and 3.
            for (int newElement = 0, numOfNewArrayElements = newArray.GetNumElements();
                newElement < numOfNewArrayElements; newElement++)
            {
                string newElementLocation = newArray.GetPropertyObjectByOffset(newElement,
                    0).GetLocation(newArray);
                if (!oldArray.Exists(newElementLocation, 0))
                {
                    bool loadDefaultSettings = false;

                    // This new element did not exist in the old array
                    // Try to find a default value in the davance options editor
                    string stepTypeSubpropertyLocation = typeDefArrayLocation + newElementLocation;
                    if (stepTypeTypeDef.Exists(stepTypeSubpropertyLocation, 0))
                    {
                        // found the default value in the davance options editor array so 
                        // copy the default value from the AutoProp's StepType
                        lastPropertyObject = stepTypeTypeDef.GetPropertyObject(
                            stepTypeSubpropertyLocation, 0);
                        isPropertyObjectFromOldArray = false;
                        loadDefaultSettings = true;
                    }
                    else if (lastPropertyObject == null && noOfOldArrayElement > 0)
                    {
                        //not found the defalut value in the davance options editor array so now 
                        // copy the default value from the orginal array (need to copy for circular refrence detection)
                        lastPropertyObject = oldArray.GetPropertyObjectByOffset(noOfOldArrayElement - 1,
                            0);
                        isPropertyObjectFromOldArray = true;
                    }

                    if (lastPropertyObject != null)
                    {
                        newArray.SetPropertyObjectByOffset(newElement, 0,
                            lastPropertyObject.Clone("", cloneOptions));
                    }

                    PropertyObject newPropertyObject = newArray.GetPropertyObjectByOffset(newElement, 0);
                    AutoPropsUtilities.SetDefaultValue(userControl, stepToProcess, newPropertyObject, loadDefaultSettings);

                    // all instance values of new element should be same as value and default value of it.
                    AutoPropsUtilities.MakeInstanceExpressionsMatchValues(userControl.Engine, newPropertyObject, stepToProcess);

                    // Expression instance attributes are copied only when the element was cloned
                    // from the old array. Type-definition defaults keep their own attributes.
                    if (isPropertyObjectFromOldArray && !loadDefaultSettings)
                    {
                        AutoPropsUtilities.CopyExpressionInstanceAttributes
                            (userControl.Engine, newPropertyObject, lastPropertyObject, stepToProcess);
                    }
                }
            }
        }

        public override void InputWindowEvent(VariablesViewData data, TIWEvent iwEvent)
        {
            if (iwEvent.Event == EventType.ButtonClick)
            {
                //only do the resize if the left button was clicked. This is done to ensure we don't show the dialog
                // more than once if clicking in the line of the array on the panel.
                if (((MouseEventArgs)iwEvent.EventData).Button == MouseButtons.Left)
                {
                    PropertyObject[] selectedObjects = new PropertyObject[] { data.PropertyObject };
                    PropertyObject stepOwningArray = null;
                    ConfigurableStepUserControl userControl =
                        (data.VariablesViewControl as ConfigurableStepSettingsVariablesView).ConfigurableUserControl;

                    //Find the step associated with this array since we are dealing with this data
                    //in a multi-select context.  Find the appropriate array on all the selected
                    //objects based on MemberLocation
                    if (userControl.StepSettingsPanel.TestStandData.PropertySource.SelectedObjects.Count > 1)
                    {
                        stepOwningArray = data.PropertyObject;
                        while (stepOwningArray != null && !(stepOwningArray is Step))
                        {
                            stepOwningArray = stepOwningArray.Parent;
                        }
                    }

                    if (data.IsEditable &&
                        data.VariablesViewControl.OnEditingFile(new
                            EditingFileEventArgs(data, EditKinds.kEditKindArrayResize, selectedObjects)))
                    {
                        bool shownInDialog =
                            (userControl.StepSettingsPanel as ConfigurableStepSettingsPanel)?.ShownInDialog ?? false;

                        int cloneOptions = kCloneOptions;

                        //We store the changed property objects in here...if the step is
                        //in an array, we need to set the unique properties for each selected step
                        PropertyObject propertyObjectInNewArray = data.PropertyObject.Clone("", cloneOptions);

                        string undoItemName = MiscUtil.RString(data.VariablesViewControl.Engine,
                            "AUTO_PROPS_STEP_SETTINGS",
                            "ARRAY_RESIZE_UNDO_ITEM");

                        String arrayDisplayName = GetDisplayNameForPropertyObject(data.PropertyObject);
                        undoItemName = undoItemName.Replace("%1", string.IsNullOrEmpty(arrayDisplayName) ? data.Identifier : arrayDisplayName);

                        VariablesViewNet.VariablesViewUndoItemCreator undoItemCreator =
                            new VariablesViewNet.VariablesViewUndoItemCreator(EditKinds.kEditKindArrayResize,
                            data.File, undoItemName, data.VariablesViewControl.Engine,
                            data.VariablesViewControl.SupportUndo);

                        try
                        {
                            //Use this to get size from dev panel inputs
                            if (propertyObjectInNewArray.DisplayArrayBoundsDialog("", 0))
                            {
                                //If we are dealing with an array we need to check the members for the same
                                //step (since they could be different steps we'll be checking the MemberLocation)
                                //See usage of stepOwningArray above
                                bool isArray = stepOwningArray != null;
                                string stepRelativeLocation = isArray ? data.PropertyObject.GetLocation(stepOwningArray) : null;
                                foreach (PropertyObject propertyObject in userControl.StepSettingsPanel.TestStandData
                                    .PropertySource.SelectedObjects)
                                {

                                    PropertyObject arrayPropertyObject = isArray ?
                                        propertyObject.GetPropertyObject(stepRelativeLocation, 0) :
                                        data.PropertyObject;

                                    // Inside a dialog the undo item is not built. The change is
                                    // only reported through OnFileEdited.
                                    if (!shownInDialog)
                                    {
                                        undoItemCreator.BeginEdit(arrayPropertyObject);
                                    }

                                    // Each selected step gets its own clone of the resized array.
                                    // The single-selection case uses the dialog's copy directly.
                                    PropertyObject newPropertyObjectInNewArray = isArray ?
                                        propertyObjectInNewArray.Clone("", cloneOptions) :
                                        propertyObjectInNewArray;
                                    ArrayResizeHelper(data, arrayPropertyObject, newPropertyObjectInNewArray, propertyObject);

                                    if (!shownInDialog)
                                    {
                                        undoItemCreator.EndEdit();
                                    }
                                }

                                // After the loop, the node's own parent is given the dialog's copy
                                // so the tree shows the resized array.
                                if (isArray)
                                {
                                    //Set the resized array to the Action PropertyObject
                                    if (MiscUtil.PropertyObjectIsArray(data.PropertyObject.Parent))
                                    {
                                        data.PropertyObject.Parent.SetPropertyObjectByOffset(
                                            data.Index, kReplaceArrayOptions, propertyObjectInNewArray);
                                    }
                                    else
                                    {
                                        data.PropertyObject.Parent.SetPropertyObject(
                                            data.PropertyObject.Name, kReplaceArrayOptions, propertyObjectInNewArray);
                                    }
                                }
                            }

                            // Listeners are told of the edit, and an undo item is posted, only
                            // when something actually changed or the panel is in a dialog.
                            if (undoItemCreator.HaveEditsBeenMade || shownInDialog)
                            {
                                //This notifies all the listeners that file is edited.
                                data.VariablesViewControl.OnFileEdited(
                                    new FileEditedEventArgs(false, data, EditKinds.kEditKindArrayResize, selectedObjects));
                                if (!shownInDialog)
                                {
                                    undoItemCreator.CreateAndPostUndoItem(0, data.ApplicationSite, data.LocationDetails);
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            MiscUtil.DisplayException(data.VariablesViewControl.Engine, ex);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Walks up until it reaches a Step or a direct child of the tree root. A root child is
        /// dereferenced through GetPropertyObject and searched upward again. Returns null when no
        /// Step is found. obj must not be null after the first loop, which holds because the loop
        /// never steps past a null parent.
        /// </summary>
        internal PropertyObject FindStep(PropertyObject obj)
        {
            if (obj == null) { return null; }
            PropertyObject treeRoot = VariablesView.Root.PropertyObject;
            while (obj != null && !(obj is Step) && obj.Parent != null && !obj.Parent.IsEqualTo(treeRoot, 0))
            {
                obj = obj.Parent;
            }

            PropertyObject props = null;
            if (obj.Parent != null && obj.Parent.IsEqualTo(treeRoot, 0))
            {
                props = obj.GetPropertyObject("", 0);
                while (props != null && !(props is Step) && props.Parent != null)
                {
                    props = props.Parent;
                }
                obj = props;
            }
            if (!(obj is Step))
            {
                return null;
            }
            return obj;
        }

        private String GetDisplayNameForPropertyObject(PropertyObject obj)
        {
            String displayName = null;
            PropertyObject step = FindStep(obj);
            if (step != null)
            {
                PropertyObject propTypeDef;
                displayName = AutoPropsUtilities.GetAutoPropDisplayName(AutoPropsUtilities.GetAutoPropsPanelSettings(obj, step, out propTypeDef), VariablesView.Engine);
            }
            return displayName;
        }

        private bool IsArrayResizable(PropertyObject obj)
        {
            bool isArrayResizable = false;
            PropertyObject step = FindStep(obj);
            if (step != null)
            {
                PropertyObject propTypeDef;
                isArrayResizable = AutoPropsUtilities.IsArrayResizable(AutoPropsUtilities.GetAutoPropsPanelSettings(obj, step, out propTypeDef), VariablesView.Engine);
            }
            return isArrayResizable;
        }
    }
}
