using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.Shared.TSDotNetLib;
using NationalInstruments.TestStand.TSUtils;
using Infragistics.Win.Misc.ToastNotification;
using static NationalInstruments.TestStand.Shared.TSDotNetLib.SmartRename;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
    public partial class ParametricSweepParametersUserControl : SweepParametersControl, ISupportsFindLocation, ISupportsGotoChild
    {
        #region Variable Opertaions

        //Class to collate implementation details related to Variables associated with SweepParameters
        //This class does operations like
        // 1) Auto-Create a variable for a step settings with appropriate value expression
        // 2) Change type of variables automatically created by SS (decides the modification is allowed)
        // 3) FIND ALL REFERENCES etc.
        // 4) Delete Variables etc 
        // The class is to be externally used by SweepStepSettings (for value expression matters) and panel itself.
        internal partial class VariableManipulationHelper
        {
            #region Automatic Variable Creation

            //Creates the entire value expression if both "isTemplateStep" and "CreateVariable" are set to "true"

            internal bool CreateVariableAndAssignToParameterValue(PropertyObject parameter, PropertyObject parent,
              string variableName, bool isTemplateStep, bool createUndoItem, out IUndoItem undoItem, out bool createdFileGlobal, string specificationValue = null)
            {

                undoItem = null;
                createdFileGlobal = false;
                PropertyValueTypes type;
                PropertyRepresentations representation;
                string typeName;

                if (specificationValue == null)
                {
                    specificationValue = parameter.GetValString("SpecificationDataType", PropOption.NoOptions);
                }

                SweepLoopUtilities.GetSpecificationValueDetails(specificationValue, out type, out representation, out typeName);

                if (parent == null)
                {
                    parent = GetParentContainerForCreation();
                }


                var needExpressionOnTemplate = true;
                if (string.IsNullOrEmpty(variableName))
                {
                    if (isTemplateStep)
                    {
                        // With no name given on a template step, the variable is still created,
                        // but the parameter's expression is written as it would be for a normal
                        // step.
                        needExpressionOnTemplate = false;
                    }

                    // If the param name is not valid, return early
                    if (string.IsNullOrEmpty(parameter.Name))
                        return false;

                    // Get Valid name for variable creation
                    variableName = PropertyObjectUtilities.GetValidVariableName(parameter.Name);
                }

                //Get an unique name if there are collisions.
                //But if the step is a template, then we can't do anything 
                //as there could be multiple instances of the step using the template
                if (parent.Exists(variableName, PropOption.NoOptions))
                {
                    // A template may back several step instances, so renaming to avoid a collision
                    // would leave those instances pointing at the wrong variable; creation is
                    // abandoned instead.
                    if (isTemplateStep)
                    {
                        return false;
                    }
                    else
                    {
                        // On a normal step a clash is resolved by a numeric suffix, e.g. "Freq"
                        // taken becomes "Freq_2", then "Freq_3", until the parent accepts the
                        // name.
                        variableName = UniquifyName(variableName, parent);
                    }
                }

                // Enum-typed specifications are created as references to the enum type, since a
                // plain value of enum kind is not created here.
                if (type == PropertyValueTypes.PropValType_Enum)
                {
                    type = PropertyValueTypes.PropValType_Reference;
                }

                PropertyObject newVariableItem = SequenceContext.Engine.NewPropertyObject(type, false, typeName, PropOption.NoOptions);
                newVariableItem.Name = variableName;
                if (type == PropertyValueTypes.PropValType_Number)
                {
                    // Representation applies only to numbers; setting it on other types is
                    // skipped.
                    newVariableItem.Type.Representation = representation;
                }

                // The marker attribute set here is what later lets rename, retype and delete treat
                // this variable as owned by the sweep step.
                SetAutoCreatedVariableAttributes(newVariableItem);

                IUndoItem addVariableUndoItem = null;
                UndoItemCreator undoItemCreator = null;
                // Station globals live in the globals file, not the sequence file, so their undo
                // item and change count go to the engine's globals file whatever createUndoItem
                // says.
                if (parent == SequenceContext.StationGlobals)
                {
                    undoItemCreator = SequenceContext.Engine.NewUndoItemCreator(EditKinds.EditKinds_Insert,
                        SequenceContext.Engine.GlobalsFile, "CREATE_VARIABLE");
                    undoItemCreator.BeginEditEx(parent, variableName);
                    parent.SetPropertyObject(variableName, (int)PropertyOptions.PropOption_InsertIfMissing, newVariableItem);
                    SequenceContext.Engine.GlobalsFile.IncChangeCount();
                    undoItemCreator.EndEdit();
                    if (undoItemCreator.HaveEditsBeenMade)
                    {
                        // This undo item is posted directly and never joins the local stack, so it
                        // is not aggregated with the expression change.
                        undoItemCreator.CreateAndPostUndoItem(0);
                    }
                }
                else
                {
                    if (createUndoItem)
                    {
                        undoItemCreator = SequenceContext.Engine.NewUndoItemCreator(EditKinds.EditKinds_Insert,
                           SequenceContext.SequenceFile.AsPropertyObjectFile(),
                            "CREATE_VARIABLE");
                        undoItemCreator.BeginEditEx(parent, variableName);
                    }

                    parent.SetPropertyObject(variableName, (int)PropertyOptions.PropOption_InsertIfMissing, newVariableItem);
                    if (createUndoItem)
                    {
                        SequenceContext.SequenceFile.IncChangeCount();
                        undoItemCreator.EndEdit();
                        if (undoItemCreator.HaveEditsBeenMade)
                        {
                            // Kept so it can be pushed onto the local stack and aggregated below
                            // with the expression edit.
                            addVariableUndoItem = undoItemCreator.CreateAndPostUndoItem(1);
                        }
                    }
                }

                UndoStack undoStack = null;

                if (createUndoItem)
                {
                    undoStack = SequenceContext.Engine.NewUndoStack();
                    if (addVariableUndoItem != null)
                    {
                        undoStack.Push(addVariableUndoItem);
                    }
                }


                // Read from the new object after insertion, because the file-global test looks at
                // the parent the variable now sits in.
                createdFileGlobal = IsFileGlobal(newVariableItem);

                var fullVariableName = GetFullVariableName(newVariableItem, parent);
                if (!String.IsNullOrEmpty(fullVariableName))
                {
                    // For a template step with an explicit variable name, the expression is left
                    // alone, because each step using the template may bind it differently; every
                    // other case writes the expression here.
                    if (!(isTemplateStep & needExpressionOnTemplate)) // Only set if we are not creating a template based expression
                    {
                        // Automatic variable creation - set the expression here.
                        if (createUndoItem)
                        {
                            undoItemCreator =
                           SequenceContext.Engine.NewUndoItemCreator(EditKinds.EditKinds_PropertyObject,
                           SequenceContext.SequenceFile.AsPropertyObjectFile(),
                           "CMD");
                            undoItemCreator.BeginEditEx(parameter, "ExpressionSettings.ValueExpr");
                        }

                        parameter.SetValString("ExpressionSettings.ValueExpr",
                            PropOption.NoOptions, fullVariableName);
                        if (createUndoItem)
                        {
                            SequenceContext.SequenceFile.IncChangeCount();
                            undoItemCreator.EndEdit();
                            if (undoItemCreator.HaveEditsBeenMade)
                            {
                                addVariableUndoItem = undoItemCreator.CreateAndPostUndoItem(1);
                            }

                            if (addVariableUndoItem != null)
                            {
                                undoStack.Push(addVariableUndoItem);
                            }
                        }
                    }
                }


                if (createUndoItem)
                {
                    // aggregate so that single undo event occurs
                    if (undoStack.UndoItems.Count > 1)
                    {
                        // Folding every item on this local stack into one means a single undo
                        // removes both the created variable and the value expression that points
                        // to it.
                        undoStack.AggregateTopUndoItems(undoStack.UndoItems.Count, "", null, null);
                    }

                    if (undoStack.UndoItems.Count > 0)
                    {
                        // The aggregated item is removed from the local stack and handed to the
                        // caller through undoItem, so the caller owns it and decides where it
                        // goes.
                        undoItem = undoStack.UndoItems.Remove(0);
                    }
                }

                // True only when a prefixed name could be built, whether or not the expression was
                // written.
                return !String.IsNullOrEmpty(fullVariableName);
            }

            string GetFullVariableName(PropertyObject variable, PropertyObject parent)
            {
                // The prefix follows where the variable actually lives, e.g. a variable "Freq"
                // under FileGlobalDefaults gives "FileGlobals.Freq"; otherwise the parent
                // container's own name is used.
                string str = (IsStationGlobal(variable) ?
                    "StationGlobals" :
                    (IsFileGlobal(variable) ?
                        "FileGlobals" :
                        parent.Name)) + "." + variable.Name;
                return str;
            }

            /// <summary>
            /// Sets steps specific attributes on the parameter, used for tracking creation and deletion of variables later
            /// </summary>
            /// <param name="variable"></param>
            private void SetAutoCreatedVariableAttributes(PropertyObject variable)
            {
                // Builds the nested attribute path
                // NIAttributesContainer.SweepVariableAttributeContainer.SweepVariableAutoCreatedAttribute
                // = true on the variable.
                var propNI = SequenceContext.Engine.NewPropertyObject(PropertyValueTypes.PropValType_Container, false,
                    string.Empty, PropOption.NoOptions);

                var propVariable = SequenceContext.Engine.NewPropertyObject(PropertyValueTypes.PropValType_Container, false,
                    string.Empty, PropOption.NoOptions);

                var propboolValue = SequenceContext.Engine.NewPropertyObject(PropertyValueTypes.PropValType_Boolean, false,
                    string.Empty, PropOption.NoOptions);

                propboolValue.SetValBoolean(string.Empty, PropOption.NoOptions, true);

                propVariable.SetPropertyObject(SweepVariableAutoCreatedAttribute, (int)PropertyOptions.PropOption_InsertIfMissing, propboolValue);
                propNI.SetPropertyObject(SweepVariableAttributeContainer, (int)PropertyOptions.PropOption_InsertIfMissing, propVariable);
                variable.Attributes.SetPropertyObject(NIAttributesContainer, (int)PropertyOptions.PropOption_InsertIfMissing, propNI);

            }

            /// <summary>
            /// Sees if the auto created attribute exists and is set
            /// </summary>
            /// <param name="variable"></param>
            /// <returns></returns>
            private bool IsAutoCreatedVariable(PropertyObject variable)
            {
                if (variable == null)
                {
                    return false;
                }

                // Checking existence first avoids reading a boolean that user-created variables
                // never carry; a missing attribute means the variable is not auto created.
                return variable.Attributes.Exists(NIAttributesContainer + ".SweepVariableAttributes.AutoCreated", PropOption.NoOptions)
                    && variable.Attributes.GetValBoolean(NIAttributesContainer + ".SweepVariableAttributes.AutoCreated", PropOption.NoOptions);
            }

            #endregion

            #region Auto generated variable Deletion

            /// <summary>
            /// Gets the final value expression on this parameter, and sees if the variable referenced by it needs deletion
            /// </summary>
            /// <param name="parameter"></param>
            /// <param name="variableToDelete"></param>
            /// <returns></returns>
            internal bool ShouldDeleteVariable(PropertyObject parameter, out PropertyObject variableToDelete)
            {
                variableToDelete = null;
                var sessionParameter = IsSessionParameter(parameter);

                // Session parameters never lead to a variable deletion here.
                if (sessionParameter)
                {
                    return false;
                }

                return ShouldDeleteVariable(GetValueExpression(parameter, sessionParameter), out variableToDelete);
            }

            bool GetExpressionObjectFromText(string text, out PropertyObject expressionObject)
            {
                expressionObject = null;

                var expression = SequenceContext.Engine.NewExpression();

                expression.Text = text;
                // Blank or whitespace text yields no object and false, so callers get a null
                // variable rather than an evaluation error.
                if (string.IsNullOrWhiteSpace(expression.Text))
                {
                    return false;
                }

                try
                {
                    // Evaluating the expression against the sequence context returns the variable
                    // object it names; any exception is treated as "no variable".
                    expressionObject = expression.Evaluate(SequenceContext.AsPropertyObject());
                }
                catch (Exception)
                {
                    return false;
                }

                return true;
            }

            /// <summary>
            /// Evaluates the text passed and figures out if the step auto created variable should be deleted
            /// </summary>
            internal bool ShouldDeleteVariable(string currentExpression, out PropertyObject variableToDelete)
            {
                // Station globals are never deleted from here, and only auto-created variables in
                // a known container qualify.
                return GetExpressionObjectFromText(currentExpression, out variableToDelete)
                       && !IsStationGlobal(variableToDelete)
                       && CanModifyVaribleWithoutPrompt(variableToDelete);
            }

            /// <summary>
            /// Delete the variables passed
            /// </summary>
            /// <param name="variablesToDelete"></param>
            /// <param name="fileGlobalDeleted"></param>
            /// <param name="sequenceVariableDeleted"></param>
            /// <param name="controlForToast"></param>
            /// <returns></returns>
            internal bool DeleteVariables(List<PropertyObject> variablesToDelete, out bool fileGlobalDeleted, out bool sequenceVariableDeleted, Control controlForToast = null)
            {
                var count = 0;
                fileGlobalDeleted = false;
                sequenceVariableDeleted = false;
                var variablesDeleted = string.Empty;

                foreach (var var in variablesToDelete)
                {
                    var isFileGlobal = false;
                    var isSequenceVariable = false;
                    // Station globals in the list are skipped and neither counted nor reported.
                    if (!IsStationGlobal(var))
                    {
                        if (IsFileGlobal(var))
                        {
                            isFileGlobal = true;
                        }
                        else
                        {
                            isSequenceVariable = true;
                        }

                        // The parent is captured before deletion because the variable no longer
                        // reports its parent once removed, and the full name needs it.
                        var parent = var.Parent;
                        // No undo item and no toast per variable; a single combined message is
                        // shown after the loop.
                        if (DeleteVariable(var, false, out _))
                        {
                            if (!string.IsNullOrEmpty(variablesDeleted))
                            {
                                variablesDeleted += ", ";
                            }

                            // Varible full name before deletion clears the parent ie.prop.Parent does not return information on the
                            // parent once the variable is deleted
                            variablesDeleted += GetFullVariableName(var, parent);
                            count++;
                            // The out flags report only kinds that were actually deleted, not
                            // those merely requested.
                            fileGlobalDeleted |= isFileGlobal;
                            sequenceVariableDeleted |= isSequenceVariable;
                        }
                    }
                }

                if (controlForToast != null && count > 0)
                {
                    ShowInfoMessage(
                        SequenceContext.Engine.GetResourceString("SWEEP_LOOP_STEP_TYPE", count == 1 ? "AUTO_CREATED_VARIABLE_DELETED" : "AUTO_CREATED_VARIABLES_DELETED", string.Empty, out _)
                            .Replace("%1", variablesDeleted), controlForToast, MessageType.Information, Placement.AboveTopLeft);
                }

                return count > 0;
            }

            /// <summary>
            /// Sees if the variable is defined in station globals
            /// </summary>
            /// <param name="variable"></param>
            /// <returns></returns>
            bool IsStationGlobal(PropertyObject variable)
            {
                // Classification is by the parent's name, compared case-insensitively, so a
                // variable with no parent is neither station nor file global.
                return variable.Parent != null && string.Compare(variable.Parent.Name, STATIONGLOBAL_LOOKUP_STRING, ignoreCase: true) == 0;
            }
            /// <summary>
            /// See if the variable is a file global or not
            /// </summary>
            /// <param name="variable"></param>
            /// <returns></returns>
            bool IsFileGlobal(PropertyObject variable)
            {
                return variable.Parent != null && string.Compare(variable.Parent.Name, "FileGlobalDefaults", ignoreCase: true) == 0;
            }

            #endregion

            #region Data Type Change

            internal bool ChangeVariableType(PropertyObject parameter, string newSpec, out bool isFileGlobalsChanged)
            {
                // If the expression does not evaluate, variable stays null and no type change is
                // made.
                GetExpressionObjectFromText(GetValueExpression(parameter), out var variable);
                if (variable == null)
                {
                    isFileGlobalsChanged = false;
                    return false;
                }
                isFileGlobalsChanged = IsFileGlobal(variable);
                // New spec is split into type, representation and type name the same way as at
                // creation.
                SweepLoopUtilities.GetSpecificationValueDetails(newSpec, out PropertyValueTypes type, out PropertyRepresentations rep, out string typeName);
                return ChangeVariableType(variable, type, typeName, rep);
            }

            /// <summary>
            /// Checks if the variable for the given parameter can have its type changed.
            /// </summary>
            /// <param name="parameter"></param>
            /// <param name="parameterLocation"></param>
            /// <param name="referencePresent"></param>
            /// <returns></returns>
            internal bool CanChangeVariableType(PropertyObject parameter, string parameterLocation, out bool referencePresent)
            {
                //Logic: If the variable is auto generated the it is safe to change the type of that variable
                //if not, to be safe, we see if only one refernce to the variable exists apart from the main
                //parameter value expression in the SS step. If that is not the case, then we ask the user
                //to see if things are OK to proceed.

                //If the variable is in station globals, no questions should be asked at any case.
                //This is because StationGlobals are optimized in the execute and don't modify TreeFileReferences
                //There by causing type clashes if the referece/previous definition still exists.

                referencePresent = false;

                // Only an auto-created, non-station-global variable that is not an IO session is
                // considered; everything else returns false without marking a reference.
                GetExpressionObjectFromText(GetValueExpression(parameter), out var variable);

                if(variable != null
                    && IsAutoCreatedVariable(variable)
                    && !IsStationGlobal(variable)
                    && !MiscUtil.VariableIsIOSession(variable, false))
                {
                    var searchResults = SmartRenameHelper.FilterSearchResults(FindAllReferences(variable, true), SearchType.VariableAndOtherAutoCreatedVariable);

                    // Type change without a prompt is allowed only when the single direct
                    // reference is this parameter's own ValueExpr; any other reference sets
                    // referencePresent so the caller can ask.
                    if (searchResults.Count == 1
                        && searchResults.First().Key == SearchType.DirectReference
                        && searchResults.First().Value.Count == 1)
                    {
                        // The location comparison is case-sensitive and exact, e.g.
                        // "Step.Parameters[0].ExpressionSettings.ValueExpr".
                        return string.Compare($"{parameterLocation}.ExpressionSettings.ValueExpr", searchResults.First().Value[0].GetPropertyPath(false)) == 0;
                    }
                    else
                    {
                        referencePresent = true;
                    }
                }

                return false;
            }

            /// <summary>
            /// Check if the variable associated to the passed parameter needs rename and TestStand Variable Name complience
            /// to happen.
            /// </summary>
            internal bool CanRenameVariable(PropertyObject parameter)
            {
                var expressionText = GetValueExpression(parameter);
                GetExpressionObjectFromText(expressionText, out var variable);

                // Renaming follows the parameter only for auto-created variables outside station
                // globals.
                if (variable != null
                    && IsAutoCreatedVariable(variable)
                    && !IsStationGlobal(variable))
                {
                    return true;
                }

                return false;
            }

            /// <summary>
            /// Renames the variable for the parameter passed with the new name passed in
            /// </summary>
            internal bool RenameVariable(PropertyObject parameter, string newName, out bool cannotResolveName, out IUndoItem undoItem)
            {
                cannotResolveName = false;
                undoItem = null;
                var originalFullName = GetValueExpression(parameter);
                GetExpressionObjectFromText(originalFullName, out var variable);

                var searchResult = FindAllReferencesEx(variable, false, out var smartRename);

                //Ignore the external references since if a variable is external then we wont have a variable object
                var unresolveReferences = SmartRenameHelper.FilterSearchResults(searchResult, SearchType.UnresolvedReference);
                var directAndOtherReferences = SmartRenameHelper.FilterSearchResults(searchResult, SearchType.DirectReferenceAndOtherReference);

                //Update has to be done manually since its possible that there may be unresolved references
                //in which case API wont update anything at all.
                cannotResolveName = unresolveReferences.Count != 0;
                if (!cannotResolveName && directAndOtherReferences.Count > 0)
                {
                    // Only the last segment is replaced, keeping the container prefix, e.g.
                    // "Locals.Freq" renamed to "Gain" gives "Locals.Gain"; with no dot the index
                    // is 0 and the whole text is replaced.
                    int index = originalFullName.LastIndexOf('.') + 1;
                    // The new name is forced into a valid variable name before building the full
                    // path.
                    newName = PropertyObjectUtilities.GetValidVariableName(newName);
                    string fullName = originalFullName.Substring(0, index) + newName;
                    smartRename.FindAndUpdateAllReferences(originalFullName, fullName,
                        out _, out undoItem, null, false, false, SearchType.DirectReference);

                    return true;
                }

                //Suggest smarter rename if we cannot rename
                return false;
            }

            /// <summary>
            /// Backend function to finally modify type on the passed property object given the desired type, rep
            /// </summary>
            private bool ChangeVariableType(PropertyObject variable, PropertyValueTypes type, string typeName, PropertyRepresentations representation)
            {
                PropertyObject parent = variable.Parent;
                bool isSuccess = false;
                string name = variable.Name;
                // Flags, comment and attributes are captured so the replacement keeps them,
                // including the auto-created marker.
                int flags = variable.GetFlags(string.Empty, PropOption.NoOptions);
                string comment = variable.Comment;

                if (PropertyValueTypes.PropValType_Enum == type)
                {
                    type = PropertyValueTypes.PropValType_Reference;
                }

                PropertyObject newItem = SequenceContext.Engine.NewPropertyObject(type, false, typeName, PropOption.NoOptions);
                // The type is read back from the created object, so the switch follows what the
                // engine actually built, e.g. a Reference for an enum spec.
                PropertyValueTypes t = MiscUtil.GetPropertyObjectType(newItem);

                newItem.Name = name;

                // Value conversion is best effort; if the old value cannot be carried over, the
                // new variable keeps its default and the replacement still goes ahead.
                try
                {
                    switch (t)
                    {
                        case PropertyValueTypes.PropValType_String:
                            string strVal = variable.GetValString(string.Empty, 197112);
                            newItem.SetValString(string.Empty, PropOption.NoOptions, strVal);
                            break;

                        case PropertyValueTypes.PropValType_Boolean:
                            bool curValue = false;

                            if (MiscUtil.GetPropertyObjectType(variable) == PropertyValueTypes.PropValType_Enum)
                            {
                                // An enum source becomes a boolean by its numeric value: zero is
                                // false, anything else true.
                                curValue = (variable.GetValNumber(string.Empty, 197112) != 0) ? true : false;
                            }
                            else
                            {
                                curValue = variable.GetValBoolean(string.Empty, 197112);
                            }

                            newItem.SetValBoolean(string.Empty, PropOption.NoOptions, curValue);
                            break;

                        case PropertyValueTypes.PropValType_Number:
                            // Representation is set before the value is copied so the value is
                            // stored in the new representation.
                            newItem.Type.Representation = representation;
                            SetNumberValueBasedOnRepresentation(variable, newItem);
                            break;
                        case PropertyValueTypes.PropValType_Enum:
                            if (MiscUtil.GetPropertyObjectType(variable) == PropertyValueTypes.PropValType_String)
                            {
                                string numString = variable.GetValString(string.Empty, 197112);
                                newItem.SetValString(string.Empty, 197112, numString);
                            }
                            else
                            {
                                SetNumberValueBasedOnRepresentation(variable, newItem);
                            }
                            break;
                    }
                }
                catch (System.Runtime.InteropServices.COMException)
                {
                }

                try
                {
                    newItem.SetFlags(string.Empty, PropOption.NoOptions, flags);
                    newItem.Comment = comment;
                    MiscUtil.CopyAttributes(newItem, variable);

                    // Replace the old variable with the new variable
                    parent.SetPropertyObject(variable.Name, 4194304, newItem);
                    isSuccess = true;
                }
                catch (System.Runtime.InteropServices.COMException)
                {
                    //  return false. this will cause the UI to go to the old value again.
                    isSuccess = false;
                }

                return isSuccess;
            }

            /// <summary>
            ///	Move over numbers after a type change while retaining the values. Note: You cant directly copy values of
            ///	incopatible represetations which is why this method is here. Understand how the itesm are stored internaklly
            ///	and you will understand why you cant copy int to double etc
            /// </summary>
            private static void SetNumberValueBasedOnRepresentation(PropertyObject variable, PropertyObject newItem)
            {
                // The read width follows the old variable's representation: 64-bit integers keep
                // full precision instead of passing through a double, which cannot hold every
                // 64-bit value exactly.
                var rep = variable.Type.Representation;
                switch (rep)
                {
                    case PropertyRepresentations.PropRep_Integer64:
                        {
                            long value = variable.GetValInteger64(string.Empty, 197112);
                            newItem.SetValInteger64(string.Empty, 197112, value);
                        }
                        break;
                    case PropertyRepresentations.PropRep_UnsignedInteger64:
                        {
                            ulong value = variable.GetValUnsignedInteger64(string.Empty, 197112);
                            newItem.SetValUnsignedInteger64(string.Empty, 197112, value);
                        }
                        break;
                    default:
                        {
                            double value = variable.GetValNumber(string.Empty, 197112);
                            newItem.SetValNumber(string.Empty, 197112, value);
                        }
                        break;
                }
            }

            #endregion

            internal bool DeleteVariable(PropertyObject variableToDelete, bool createUndoItem, out IUndoItem undoItem, Control controlForToast = null)
            {
                undoItem = null;

                if (variableToDelete == null)
                {
                    return false;
                }

                // A variable still referenced directly or through an unresolved reference is kept,
                // so deletion never leaves expressions pointing at nothing.
                var references = SmartRenameHelper.FilterSearchResults(FindAllReferences(variableToDelete, true),
                    SearchType.DirectReferenceAndUnresolvedReference);

                //No external references
                if (references.Count > 0)
                {
                    return false;
                }

                // A variable with no parent cannot be removed from a container, so it is reported
                // as not deleted.
                var parent = variableToDelete.Parent;
                if (parent == null)
                {
                    return false;
                }

                UndoItemCreator undoItemCreator = null;
                // Built before deletion because the parent link is lost once the property is
                // removed.
                var fullVariableName = GetFullVariableName(variableToDelete, parent);
                if (createUndoItem)
                {
                    var strCreatingCommand = SequenceContext.Engine.GetResourceString(
                      "UNDO", "DELETE_PROPERTY_X",
                      string.Empty, out _);
                    strCreatingCommand = strCreatingCommand.Replace("%1", fullVariableName);

                    undoItemCreator = SequenceContext.Engine.NewUndoItemCreator(EditKinds.EditKinds_Delete,
                       SequenceContext.SequenceFile.AsPropertyObjectFile(), strCreatingCommand);
                    undoItemCreator.BeginEditEx(parent, variableToDelete.Name);
                }

                // DeleteIfExists makes this a no-op rather than an error if the name is already
                // gone.
                parent.DeleteSubProperty(variableToDelete.Name, (int)PropertyOptions.PropOption_DeleteIfExists);

                if (createUndoItem)
                {
                    SequenceContext.SequenceFile.IncChangeCount();
                    undoItemCreator.EndEdit();
                    if (undoItemCreator.HaveEditsBeenMade)
                    {
                        undoItem = undoItemCreator.CreateAndPostUndoItem(1);
                    }
                }

                if (controlForToast != null)
                {
                    ShowInfoMessage(SequenceContext.Engine.GetResourceString("SWEEP_LOOP_STEP_TYPE", "AUTO_CREATED_VARIABLE_DELETED", string.Empty, out _)
                        .Replace("%1", fullVariableName), controlForToast, MessageType.Information, Placement.AboveTopLeft);
                }
                
                return true;
            }

            bool CanModifyVaribleWithoutPrompt(PropertyObject variable)
            {
                if (variable == null)
                {
                    return false;
                }

                PropertyObject parentObj = variable.Parent;
                // Only variables directly in Locals, Parameters, FileGlobals or StationGlobals of
                // this sequence context count; nested or foreign containers need a prompt.
                bool isParentSequenceObjects = (parentObj != null
                    && (parentObj.Equals(SequenceContext.Locals)
                    || parentObj.Equals(SequenceContext.Parameters)
                    || parentObj.Equals(SequenceContext.FileGlobals)
                    || parentObj.Equals(SequenceContext.StationGlobals)));

                return IsAutoCreatedVariable(variable) && isParentSequenceObjects;
            }

            internal SearchResults FindAllReferences(PropertyObject variable, bool parameterDeleted)
            {
                return FindAllReferencesEx(variable, parameterDeleted, out _);
            }

            /// <summary>
            /// Finds all references for the variable passed in.
            /// </summary>
            internal SearchResults FindAllReferencesEx(PropertyObject variable, bool parameterDeleted, out SmartRename smartRenameObj)
            {
                // The search is scoped to the sequence holding the variable, found from its
                // location in the sequence file.
                int sequenceIndex = SmartRenameHelper.GetSequenceIndex(variable.GetLocation(SequenceContext.SequenceFile.AsPropertyObject()));
                SmartRename smartRename;
                SearchResults searchResults;
                string variableFullName = SmartRenameHelper.GetFullNameOfPropertyObject(variable, SequenceContext.SequenceFile, out string rootQualifier);
                // The SmartRename object is handed out so a rename can reuse the same search to
                // update references.
                smartRenameObj =
                    (smartRename = new SmartRename(SequenceContext.Engine, SequenceContext.SequenceFile, sequenceIndex));

                using (new AutoWaitCursor())
                {
                    // When the parameter is being deleted, the last argument is false, changing
                    // how the search treats the parameter's own expression.
                    searchResults = smartRename.FindAllReferences(variableFullName, null, !parameterDeleted);
                }

                return searchResults;
            }

            private static string UniquifyName(string currentName, PropertyObject parent)
            {
                string newName = string.Empty;
                bool isUnique = false;
                // Suffixes start at 2, since the unsuffixed name is the first copy; the loop runs
                // until the parent accepts a name.
                int id = 2;
                while (!isUnique)
                {
                    newName = currentName + "_" + MiscUtil.IntToString(id, false);
                    parent.ValidateNewSubPropertyName(newName, false, out isUnique);

                    id++;
                }

                return newName;
            }

            static char[] delimiter = new char[] { '.' };

            internal string GetAllPredefinedContainersForVariables()
            {
                // Lower-case, pipe separated list of the containers variables may be created in.
                return "locals|fileglobals|stationglobals|parameters";
            }
        }
        #endregion

        /// <summary>
        /// Class to Manage Movement of Parameters from one level to other and the enabling/ 
        /// diabling of buttons handling this
        /// </summary>
        internal partial class MovementManager
        {
            //Keys are used for look up into the resource string dictionary for error
            //messages for each case
            #region Tool Tips Strings
            
            private const string UpTooltipKey = "MOVE_PARAMETER_UP_COMMAND";
            private const string DownTooltipKey = "MOVE_PARAMETER_DOWN_COMMAND";
            private const string LeftTooltipKey = "MOVE_PARAMETER_LEFT_COMMAND";
            private const string RightTooltipKey = "MOVE_PARAMETER_RIGHT_COMMAND";                        
            private const string NonAdjacentTooltipKey = "DISABLED_NON_ADJACENT";
            #endregion

            #region Data Members
            ParametricSweepParametersUserControl mParentPanel;

            #region State holders for tooltips
            string mLeftButtonDisabledToolTip;
            string mRightButtonDisabledToolTip;
            string mUpButtonDisabledToolTip;
            string mDownButtonDisabledToolTip;
            #endregion
            #endregion

            internal MovementManager(ParametricSweepParametersUserControl panel)
            {
                mParentPanel = panel;
            }

            #region Properties

            #region State queries

            //helper properties to help query the state of the UI
            //this reduces clutter and long path references
            bool IsAnyRowSelected { get { return mParentPanel.SelectedSweepParameterIndexes.IsAnyRowSelected; } }
            /// <summary>
            /// Assumes at least one selected step; with several selected, only the first is
            /// queried.
            /// </summary>
            PropertyObject CurrentStep { get { return mParentPanel.StepSettingsPanel.SelectedSteps[0].AsPropertyObject(); } }
            PropertyObject ParametersArray { get { return CurrentStep.GetPropertyObject("Parameters", PropOption.NoOptions); } }
            /// <summary>
            /// Editing requires the panel, parameter editing and the selected steps' edit manager
            /// all to be writable.
            /// </summary>
            bool CanEdit { get { return !mParentPanel.ReadOnly && !mParentPanel.ParameterEditingIsLocked && !mParentPanel.StepSettingsPanel.SelectedSteps.EditManager.ReadOnly; } }
            bool IsMultipleStepsSelected { get { return mParentPanel.StepSettingsPanel.SelectedSteps.Count > 1; } }
            int NumberOfParameters { get { return ParametersArray.GetNumElements(); } }
            /// <summary>
            /// Valid only when a row is selected; First throws on an empty selection.
            /// </summary>
            int SingleSelectedIndex { get { return SelectedRowIndexs.First(); } }
            bool IsMultipleParametersSelected { get { return SelectedRowIndexs.Count > 1; } }

            //states of each button
            bool MoveLeftState { get { return mParentPanel.mMoveLeftParameterButton.Enabled; } set { mParentPanel.mMoveLeftParameterButton.Enabled = value; } }
            bool MoveRightState { get { return mParentPanel.mMoveRightParameterButton.Enabled; } set { mParentPanel.mMoveRightParameterButton.Enabled = value; } }
            bool MoveUpState { get { return mParentPanel.mMoveUpParameterButton.Enabled; } set { mParentPanel.mMoveUpParameterButton.Enabled = value; } }
            bool MoveDownState { get { return mParentPanel.mMoveDownParameterButton.Enabled; } set { mParentPanel.mMoveDownParameterButton.Enabled = value; } }
            #endregion
            #endregion
            #region Helper Functions

            //returns true for getting into non adjacent state
            //we disallow on non adjacent due to design decisions
            //as it can get complex depending on multiple levels
            bool IsNonAdjacentSelection()
            {
                if (IsMultipleParametersSelected)
                {
                    int count = SelectedRowIndexs.Count;
                    // Indexes come ordered, so any gap between neighbours marks the selection as
                    // non adjacent, e.g. 2,3,5 fails at 3 to 5.
                    for (int i = 0; i < count - 1; i++) //loop stops before last
                    {
                        if (SelectedRowIndexs[i] + 1 != SelectedRowIndexs[i + 1])
                        {
                            return true; //non adjacent
                        }
                    }
                }

                return false;
            }

            /// <summary>
            /// Gets the Parameter at a particular index
            /// </summary>
            /// <param name="index"></param>
            /// <returns></returns>
            PropertyObject GetParameterAtIndex(int index)
            {
                return ParametersArray.GetPropertyObjectByOffset(index, PropOption.NoOptions);
            }

            /// <summary>
            /// sees if the parameter is enabled at a particular index
            /// </summary>
            /// <param name="index"></param>
            /// <returns></returns>
            bool GetEnabledAtIndex(int index)
            {
                return GetParameterAtIndex(index).GetValBoolean("Enabled", PropOption.NoOptions);
            }

            /// <summary>
            /// gets the level at a particular index on the panel
            /// </summary>
            int GetLevelAtIndex(int index)
            {
                // Level is stored as a number and truncated to int when read.
                return (int)GetParameterAtIndex(index).GetValNumber("Level", PropOption.NoOptions);
            }

            /// <summary>
            /// sets the level at a particular index on the panel
            /// </summary>
            void SetLevelAtIndex(int index, int level)
            {
                GetParameterAtIndex(index).SetValNumber("Level", PropOption.NoOptions, level);
            }

            /// <summary>
            /// Gets the indexes of all selected rows on the panel
            /// </summary>
            IList<int> SelectedRowIndexs
            {
                get
                {
                    // A new ordered list is created on each access, so loops that read this
                    // repeatedly rebuild it every time.
                    return mParentPanel.SelectedSweepParameterIndexes.CreateOrderedIndexList();
                }
            }
            #endregion
        }
    }
}
