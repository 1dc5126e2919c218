/*
 * Exposes module editing operations to the sequence editor as small specifier classes, one per
 * operation, each with an Invoke that receives a step or parameter PropertyObject, an index and an
 * object[] of arguments. Modifying specifiers return a bool that reports whether the object
 * changed, and some supply undo state or ask for undo state to be reused for redo. Non-modifying
 * specifiers report results through the ref returnValue and by writing into slots of the arguments
 * array. Several of them merge their result with a returnValue left by earlier calls, so one
 * answer covers a set of objects. The parameter fixup maps DLL and CVI categories between value
 * and array forms and writes the new category to the parameter's "Type" number.
 */
using System;

using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.Interop.SequenceAnalyzer;
using NationalInstruments.TestStand.Interop.AdapterAPI;
using PropertyObjectProperty = NationalInstruments.TestStand.Interop.API.Property;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
    //==========================================================================
    // Python module collection classes
    //==========================================================================

    //--------------------------------------------------------------------------
    internal class PythonDeleteParameterMethodSpecifier : ModuleMethodSpecifierBase, IModifyingMethodSpecifier, IModifyingMethodSpecifier<PropertyObject>
    {
        // This function implements the modifying method IModuleCollection2.PythonDeleteParameter as defined in SeqEditAPI.idl

        public bool Invoke(int index, PropertyObject stepObject, ref object invokeData ,object[] arguments)
        {
            // Cast the object to the module's type. If there is an error, this method will have thrown an exception before getting called.
            PythonModule module = GetModule(stepObject) as PythonModule;

            // Get the arguments: 
            int parameterIndex1 = (int)arguments[0];

            // The index is unboxed directly as int, so position 0 must hold a boxed Int32; any
            // other boxed type throws InvalidCastException before anything is deleted.
            module.Parameters.Delete(parameterIndex1);

            // Return "true" - this object was modified.
            return true;
        }
    }

    //--------------------------------------------------------------------------
    internal class PythonMoveParameterMethodSpecifier : ModuleMethodSpecifierBase, IModifyingMethodSpecifier, IModifyingMethodSpecifier<PropertyObject>
    {
        // This function implements the modifying method IModuleCollection2.PythonMoveParameter as defined in SeqEditAPI.idl

        public override object GetStateForUndo(PropertyObject stepObject, object[] arguments)
        {
            // Provide the arguments for the undo state object
            return arguments;
        }
        /// <summary>
        /// Undoes a move by replaying it with source and destination reversed. Example: a move from
        /// index 1 to index 3 is undone by a move from 3 back to 1, which returns that parameter to
        /// its old slot.
        /// </summary>
        public override void RestoreStateForUndo(PropertyObject stepObject, object stateObject)
        {
            // The state object is the array returned by GetStateForUndo, which is the Invoke
            // argument array itself, so positions 0 and 1 hold the original source and
            // destination.
            PythonModule module = GetModule(stepObject) as PythonModule;
            object[] args = stateObject as object[];
            int index1 = (int)args[0];
            int index2 = (int)args[1];

            // Note that we swap the args here to undo the operation
            module.Parameters.Move(index2, index1);
        }

        /// <summary>
        /// Moves the parameter at the index in position 0 to the index in position 1; both must be
        /// boxed Int32 values.
        /// </summary>
        public bool Invoke(int index, PropertyObject stepObject, ref object invokeData, object[] arguments)
        {
            PythonModule module = GetModule(stepObject) as PythonModule;
            int index1 = (int)arguments[0];
            int index2 = (int)arguments[1];

            // The result is true whether or not the two indexes differ, so even a move from an
            // index to itself is reported as a modification.
            module.Parameters.Move(index1, index2);

            // Return "true" - this object was modified.
            return true;
        }
    }

    //--------------------------------------------------------------------------
    internal class PythonParameterDisplayCreateCustomDataTypeDialogMethodSpecifier : PythonParameterMethodSpecifier, IModifyingMethodSpecifier, IModifyingMethodSpecifier<PropertyObject>
    {
        // This function implements the modifying method IModuleCollection2.PythonParameterDisplayCreateCustomDataTypeDialog as defined in SeqEditAPI.idl
        public bool Invoke(int index, PropertyObject parameterObject, ref object invokeData, object[] arguments)
        {
            // Only the call with index 0 opens the dialog; calls with any other index do nothing,
            // so repeated calls for later indexes do not open it again.
            if (index == 0){
                // A first argument that is not a SequenceContext becomes null through the as cast
                // and is passed to the dialog as null.
                SequenceContext context1 = arguments[0] as SequenceContext;
                GetPythonParameter(parameterObject).DisplayCreateCustomDataTypeDialog(context1);
            }
            // Returns false on every path, so opening the dialog is never reported as a
            // modification of the parameter.
            return false;
        }
    }

    //==========================================================================
    // Common C module collection classes
    //==========================================================================

    //--------------------------------------------------------------------------
    internal class CommonCModuleAcceptFunctionCallMethodSpecifier : ModuleMethodSpecifierBase, IModifyingMethodSpecifier, IModifyingMethodSpecifier<PropertyObject>
    {
        // This function implements the modifying method ICommonCModuleCollection.AcceptFunctionCall as defined in SeqEditAPI.idl

        public override bool UseUndoStateForRedo()
        {
            // Returning true opts this specifier into reusing its undo state for redo; together
            // with the finally block below, the output slots hold values however the call ends.
            return true;
        }

        /// <summary>
        /// Argument layout: position 0 is the function call PropertyObject, 1 the prototype string
        /// and 2 the clear-flags bool; positions 3 and 4 receive the two out flags and 5 the
        /// result.
        /// </summary>
        public bool Invoke(int index, PropertyObject stepObject, ref object invokeData, object[] arguments)
        {
            // Cast the object to the module's type. If there is an error, this method will have thrown an exception before getting called.
            CommonCModule module = GetModule(stepObject) as CommonCModule;

            // Get the arguments (input/output reference arg are modifiable in arguments array, so write back those):
            PropertyObject functionCallObject1 = (PropertyObject)arguments[0];
            // The casts are direct, so a null in position 0 or 1 passes through, but a null in
            // position 2 throws when unboxed to bool.
            string prototype1 = (string)arguments[1];
            bool clearMSVCIncompatibilityFlags1 = (bool)arguments[2];
            // The out values start false so the finally block writes defined values even if
            // AcceptFunctionCall throws before assigning them.
            bool haveMSVCFcallIngoInApplicationObject2 = false;
            bool requireCmalloc3 = false;
            bool returnValue = false;
            try
            {
                // An exception thrown here still runs the finally block, which writes the slots
                // before the exception propagates to the caller.
                returnValue = module.AcceptFunctionCall(functionCallObject1, prototype1, clearMSVCIncompatibilityFlags1, out haveMSVCFcallIngoInApplicationObject2, out requireCmalloc3);
            }
            finally
            {
                // Note that we set the output values here so that they have their values even if there is an exception thrown (since we redo this after a cancelled method call as well)
                arguments[3] = haveMSVCFcallIngoInApplicationObject2;
                arguments[4] = requireCmalloc3;
                // Position 5 mirrors the method result so the caller can read it from the
                // arguments as well as from the bool return; after an exception it holds false.
                arguments[5] = returnValue;
            }

            // Return "true" or "false" whether the item was modified, so that undo will be done if appropriate.
            return returnValue;
        }
    }
    //--------------------------------------------------------------------------
    internal class CommonCModuleLoadPrototypeFromCodeTemplateMethodSpecifier : ModuleMethodSpecifierBase, IModifyingMethodSpecifier, IModifyingMethodSpecifier<PropertyObject>
    {
        // This function implements the modifying method ICommonCModuleCollection.LoadPrototypeFromCodeTemplate as defined in SeqEditAPI.idl
        public bool Invoke(int index, PropertyObject stepObject, ref object invokeData ,object[] arguments)
        {
            // The arguments array is ignored; the module loads its prototype without inputs.
            CommonCModule module = GetModule(stepObject) as CommonCModule;

            // The module's bool result is passed straight through as the modified flag, so a load
            // that changes nothing does not count as a modification.
            return module.LoadPrototypeFromCodeTemplate();
        }
    }

    //--------------------------------------------------------------------------
    internal class CommonCModuleVerifyPrototypeMethodSpecifier : ModuleMethodSpecifierBase, IModifyingMethodSpecifier, IModifyingMethodSpecifier<PropertyObject>
    {
        // This function implements the modifying method ICommonCModuleCollection.VerifyPrototype as defined in SeqEditAPI.idl
        public bool Invoke(int index, PropertyObject stepObject, ref object invokeData ,object[] arguments)
        {
            CommonCModule module = GetModule(stepObject) as CommonCModule;
            CommonCVerifyPrototypeResults verifyResults;

            // verifyResults reaches position 0 only after VerifyPrototype returns; if the call
            // throws, the array keeps its earlier contents.
            bool returnValue = module.VerifyPrototype(out verifyResults);
            arguments[0] = verifyResults;
            return returnValue;
        }
        /// <summary>
        /// Like AcceptFunctionCall, this specifier reuses its undo state for redo.
        /// </summary>
        public override bool UseUndoStateForRedo()
        {
            return true;
        }
    }

    //--------------------------------------------------------------------------
    internal class CommonCModuleNotifyModuleFileChangedMethodSpecifier : ModuleMethodSpecifierBase, INonModifyingMethodSpecifier
    {
        // This function implements the non-modifying method ICommonCModuleCollection.NotifyModuleFileChanged as defined in SeqEditAPI.idl

        public void Invoke(int index, PropertyObject stepObject, ref object returnValue, ref object invokeData, object[] arguments)
        {
            CommonCModule module = GetModule(stepObject) as CommonCModule;

            // Nothing is written to returnValue and the arguments are not read; the call only
            // notifies the module.
            module.NotifyModuleFileChanged();
        }
    }

    //==========================================================================
    // CVI module collection classes
    //==========================================================================

    //--------------------------------------------------------------------------
    internal class CommonCModuleGetModulePathFromProjectMethodSpecifier : ModuleMethodSpecifierBase, INonModifyingMethodSpecifier
    {
        // This function implements the non-modifying method ICommonCModuleCollection.GetModulePathFromProject, defined in SeqEditAPI.idl

        public void Invoke(int index, PropertyObject stepObject, ref object returnValue, ref object invokeData, object[] arguments)
        {
            // The step's module has to be a CVIModule; a module of any other type becomes null
            // through the as cast.
            CVIModule cviModule = GetModule(stepObject) as CVIModule;
            string path;

            // Position 0 holds the input path string, and the literal 0 is passed as the method's
            // second argument.
            bool operationSucceeded = cviModule.GetModulePathFromProject(arguments[0] as string, 0, out path);
            // The found path is copied to position 1 only on success, so a failed lookup leaves
            // whatever the caller placed there.
            if (operationSucceeded)
            {
                arguments[1] = path;
            }
            // returnValue is overwritten with this call's result rather than merged with any value
            // left by an earlier call.
            returnValue = operationSucceeded;
        }
    }

    //--------------------------------------------------------------------------
    internal class CommonCModuleGetProjectFilePathFromDllMethodSpecifier : ModuleMethodSpecifierBase, INonModifyingMethodSpecifier
    {
        // This function implements the method ICommonCModuleCollection.GetProjectFilePathFromDll as defined in SeqEditAPI.idl
        public void Invoke(int index, PropertyObject stepObject, ref object returnValue, ref object invokeData, object[] arguments)
        {
            CVIModule cviModule = GetModule(stepObject) as CVIModule;
            string path;

            // Same pattern as the module path lookup: input in position 0, output path written to
            // position 1 only when the call succeeds.
            bool returnVal = cviModule.GetProjectFilePathFromDll(arguments[0] as string, out path);
            if (returnVal)
            {
                arguments[1] = path;
            }
            returnValue = returnVal;
        }
    }

    //--------------------------------------------------------------------------
    internal class CommonCModuleGetSourceFilePathFromDllMethodSpecifier : ModuleMethodSpecifierBase, INonModifyingMethodSpecifier
    {
        // This function implements the method ICommonCModuleCollection.GetSourceFilePathFromDll as defined in SeqEditAPI.idl
        public void Invoke(int index, PropertyObject stepObject, ref object returnValue, ref object invokeData, object[] arguments)
        {
            CVIModule cviModule = GetModule(stepObject) as CVIModule;
            string path;

            // Positions 0 and 1 are both inputs here, so the found path goes to position 2, one
            // slot later than in the two lookups above.
            bool returnVal = cviModule.GetSourceFilePathFromDll(arguments[0] as string, arguments[1] as string, out path);

            if (returnVal)
            {
                arguments[2] = path;
            }
            // A false result leaves position 2 untouched and is still stored in returnValue,
            // replacing any earlier value.
            returnValue = returnVal;
        }
    }

    //--------------------------------------------------------------------------
    internal class CommonCModuleAllowProjectFileWhenSelectingModuleMethodSpecifier : ModuleMethodSpecifierBase, INonModifyingMethodSpecifier
    {
        // This function implements the method ICommonCModuleCollection.AllowProjectFileWhenSelectingModule as defined in SeqEditAPI.idl
        public void Invoke(int index, PropertyObject stepObject, ref object returnValue, ref object invokeData, params object[] arguments)
        {
            CVIModule cviModule = GetModule(stepObject) as CVIModule;

            // The bool is boxed into returnValue, replacing any earlier value; the arguments are
            // not read.
            returnValue = (object)cviModule.AllowProjectFileWhenSelectingModule();
        }
    }

    //==========================================================================
    // CVI module parameter collection classes
    //==========================================================================

    //--------------------------------------------------------------------------
    internal class CommonCParameteCreateTypeMethodSpecifier : CommonCParameterMethodSpecifier, INonModifyingMethodSpecifier
    {
        // This function implements the method ICommonCParameterCollection.DisplayCreateCustomDataTypeDialog as defined in SeqEditAPI.idl

        // Note - don't use GetModifyingMethodInvoker because we intend to modify a different PropertyObject.
        public void Invoke(int index, PropertyObject rootPropertyObject, ref object returnValue, ref object invokeData, params object[] arguments)
        {
            // The root object itself is cast to CommonCParameter; a root of another type becomes
            // null here.
            CommonCParameter parameter = rootPropertyObject as CommonCParameter;

            // Only the call with index 0 opens the dialog, and returnValue is never set.
            if (index == 0)
            {
                parameter.DisplayCreateCustomDataTypeDialog(arguments[0] as SequenceContext);
            }
        }
    }

    //--------------------------------------------------------------------------
    internal class CommonCParameteGetDllInfoTypeMethodSpecifier : CommonCParameterMethodSpecifier, INonModifyingMethodSpecifier
    {
        // This function implements the method ICommonCParameterCollection.GetDllInfoType as defined in SeqEditAPI.idl
        public void Invoke(int index, PropertyObject rootPropertyObject, ref object returnValue, ref object invokeData, params object[] arguments)
        {
            CommonCParameter parameter = rootPropertyObject as CommonCParameter;
            // The result goes to position 0 and returnValue is left untouched, so the caller reads
            // the answer from the arguments array.
            arguments[0] = parameter.GetDllInfoType();
        }
    }

    //--------------------------------------------------------------------------
    internal class CommonCParameterEnumTypeParamIsCompatibleMethodSpecifier : CommonCParameterMethodSpecifier, INonModifyingMethodSpecifier
    {
        // This function implements the method ICommonCParameterCollection.EnumTypeParamIsCompatibleWithProject as defined in SeqEditAPI.idl

        public void Invoke(int index, PropertyObject rootPropertyObject, ref object returnValue, ref object invokeData, params object[] arguments)
        {
            CommonCParameter parameter = rootPropertyObject as CommonCParameter;

            // A first argument that is not a string becomes null through the as cast and is passed
            // on as the type name.
            string enumTypeName = arguments[0] as string; 
            string enumType;

            bool returnVal = parameter.EnumTypeParamIsCompatible(enumTypeName, out enumType);
            // The out value is written to position 1 whether the check passes or fails,
            // overwriting the slot on each call.
            arguments[1] = enumType;
            // Merges results across calls as a logical AND: the first call finds returnValue null
            // and stores its result, and later calls can only turn it false. Example: results
            // true, false, true leave true, then false, then false.
            if (returnValue == null)
            {
                returnValue = returnVal;
            }
            else if (returnVal == false)
            {
                returnValue = false;
            }
        }
    }

    //--------------------------------------------------------------------------
    internal class CommonCParameterNumericTypeParamIsCompatibleMethodSpecifier : CommonCParameterMethodSpecifier, INonModifyingMethodSpecifier
    {
        // This function implements the method ICommonCParameterCollection.NumericTypeParamIsCompatibleWithProject as defined in SeqEditAPI.idl

        public void Invoke(int index, PropertyObject rootPropertyObject, ref object returnValue, ref object invokeData, params object[] arguments)
        {
            CommonCParameter parameter = rootPropertyObject as CommonCParameter;

            string numericTypeName = arguments[0] as string;
            string numericType;

            // Same AND-style merge as the enum check: a single false among the calls makes the
            // final returnValue false, and position 1 always receives the out value.
            bool returnVal = parameter.NumericTypeParamIsCompatible(numericTypeName, out numericType);
            arguments[1] = numericType;
            if (returnValue == null)
            {
                returnValue = returnVal;
            }
            else if (returnVal == false)
            {
                 returnValue = false;
            }
        }
    }

    //--------------------------------------------------------------------------
    internal class CommonCParameterFixupUnknownInfoMethodSpecifier : CommonCParameterMethodSpecifier, IModifyingMethodSpecifier, IModifyingMethodSpecifier<PropertyObject>
    {
        // This function implements the modifying method ICommonCParameterCollection.FixupUnknownInfo as defined in SeqEditAPI.idl

        public bool Invoke(int index, PropertyObject paramObject, ref object invokeData ,object[] arguments)
        {
            // Position 0 tells whether the parameter's type calls for an array; the fixup then
            // runs three steps in order: category remap, dimension promotion and clearing
            // UnknownInfo.
            bool parameterShouldBeAnArray = (bool)arguments[0];
            bool modified = false;

            // Unlike the parameter specifiers above, which cast the root object directly, this one
            // obtains the parameter through GetCommonCParameter.
            CommonCParameter parameter = GetCommonCParameter(paramObject);

            // If there are any DLL parameter flags asserted indicating we don't understand the parameter
            if (parameter is DllParameter)
            {
                // Only DLL and CVI parameters get a category remap; any other CommonCParameter
                // goes straight to the array and UnknownInfo steps with modified still false.
                modified = DllFixupParameterCategory(parameter as DllParameter, parameterShouldBeAnArray);
            }
            else if (parameter is CVIParameter)
            {
                modified = CVIFixupParameterCategory(parameter as CVIParameter, parameterShouldBeAnArray);
            }

            // Check to see if the paramter should be an array given the type. If so, convert it to such...
            if (parameterShouldBeAnArray && parameter.ArrayDimensions == 0)
            {
                // Only a scalar is promoted, to one dimension; an existing array keeps its
                // dimensions, and a false flag never removes dimensions.
                parameter.ArrayDimensions = 1;
            }
            // UnknownInfo is cleared unconditionally, and the value saved before clearing decides
            // whether this step alone counts as a modification.
            CommonCParameterUnknownInfoFlags saveUnknownInfo = parameter.UnknownInfo;
            parameter.UnknownInfo = CommonCParameterUnknownInfoFlags.CommonCParameterUnknownInfo_None;
            // Example: no category change with UnknownInfo previously non-None gives true; no
            // category change with UnknownInfo already None gives false.
            modified = modified || (saveUnknownInfo != CommonCParameterUnknownInfoFlags.CommonCParameterUnknownInfo_None);
            // Return true if the parameter was modified, false if not
            return modified;
        }

        /// <summary>
        /// Maps a DLL category toward its array or value form, in the direction given by
        /// shouldBeArray, and writes the result only when it differs from the current one.
        /// </summary>
        private bool DllFixupParameterCategory(DllParameter parameter, bool shouldBeArray)
        {
            DllParameterCategories currentCategory = parameter.Category;
            DllParameterCategories newCategory = currentCategory;

            if (shouldBeArray)
            {
                // When an array is wanted, byte and character values stay as they are, listed
                // value categories become their array forms, and any category not listed keeps its
                // current value.
                switch (currentCategory)
                {
                    case DllParameterCategories.DllParameterCategory_ByteValue:
                    case DllParameterCategories.DllParameterCategory_CharacterValue:
                        break;
                    case DllParameterCategories.DllParameterCategory_DoubleValue:
                        newCategory = DllParameterCategories.DllParameterCategory_DoubleArray;
                        break;
                    case DllParameterCategories.DllParameterCategory_StringValue:
                        newCategory = DllParameterCategories.DllParameterCategory_StringArray;
                        break;
                    case DllParameterCategories.DllParameterCategory_Bool32Value:
                        newCategory = DllParameterCategories.DllParameterCategory_Bool32Array;
                        break;
                    case DllParameterCategories.DllParameterCategory_ShortIntegerValue:
                        newCategory = DllParameterCategories.DllParameterCategory_ShortIntegerArray;
                        break;
                    case DllParameterCategories.DllParameterCategory_IntegerValue:
                        newCategory = DllParameterCategories.DllParameterCategory_IntegerArray;
                        break;
                    case DllParameterCategories.DllParameterCategory_SignedByteValue:
                        newCategory = DllParameterCategories.DllParameterCategory_SignedByteArray;
                        break;
                    // Example: UnknownValue with shouldBeArray true becomes ByteValue, a value
                    // category rather than an array.
                    case DllParameterCategories.DllParameterCategory_UnknownValue:
                        newCategory = DllParameterCategories.DllParameterCategory_ByteValue;
                        break;
                }
            }
            else
            {
                // When a scalar is wanted, signed byte and short integer arrays are kept, the
                // other listed arrays collapse to their value forms, and any category not listed
                // is unchanged.
                switch (currentCategory)
                {
                    case DllParameterCategories.DllParameterCategory_SignedByteArray:
                    case DllParameterCategories.DllParameterCategory_ShortIntegerArray:
                        break;
                    case DllParameterCategories.DllParameterCategory_DoubleArray:
                        newCategory = DllParameterCategories.DllParameterCategory_DoubleValue;
                        break;
                    case DllParameterCategories.DllParameterCategory_StringArray:
                        newCategory = DllParameterCategories.DllParameterCategory_StringValue;
                        break;
                    case DllParameterCategories.DllParameterCategory_ByteArray:
                        newCategory = DllParameterCategories.DllParameterCategory_ByteValue;
                        break;
                    case DllParameterCategories.DllParameterCategory_Bool32Array:
                        newCategory = DllParameterCategories.DllParameterCategory_Bool32Value;
                        break;
                    case DllParameterCategories.DllParameterCategory_IntegerArray:
                        newCategory = DllParameterCategories.DllParameterCategory_IntegerValue;
                        break;
                    case DllParameterCategories.DllParameterCategory_CharacterArray:
                        newCategory = DllParameterCategories.DllParameterCategory_CharacterValue;
                        break;
                    // Example: Unknown with shouldBeArray false becomes ByteValue.
                    case DllParameterCategories.DllParameterCategory_Unknown:
                        newCategory = DllParameterCategories.DllParameterCategory_ByteValue;
                        break;
                }
            }
            // Example: DoubleValue with shouldBeArray true gives DoubleArray, so the category is
            // written and true returned; ByteValue gives no change, no write and false.
            bool modified = newCategory != currentCategory;
            // The new category is stored as a number in the parameter's "Type" property through
            // the PropertyObject interface, with the enum value converted to double.
            if (modified)
                (parameter as PropertyObject).SetValNumber("Type", 0, (double)newCategory);
            return modified;
        }
        /// <summary>
        /// Same mapping as the DLL version but for CVI categories, with no case for an unknown
        /// category, so an unlisted category is left unchanged in both directions.
        /// </summary>
        private bool CVIFixupParameterCategory(CVIParameter parameter, bool shouldBeArray)
        {
            CVIParameterCategories currentCategory = parameter.Category;
            CVIParameterCategories newCategory = currentCategory;

            if (shouldBeArray)
            {
                // parameter.Category is read again here; it holds the same value captured in
                // currentCategory just above.
                switch (parameter.Category)
                {
                    case CVIParameterCategories.CVIParameterCategory_ByteValue:
                    case CVIParameterCategories.CVIParameterCategory_CharacterValue:
                        break;
                    case CVIParameterCategories.CVIParameterCategory_DoubleValue:
                        newCategory = CVIParameterCategories.CVIParameterCategory_DoubleArray;
                        break;
                    case CVIParameterCategories.CVIParameterCategory_StringValue:
                        newCategory = CVIParameterCategories.CVIParameterCategory_StringArray;
                        break;
                    case CVIParameterCategories.CVIParameterCategory_Bool32Value:
                        newCategory = CVIParameterCategories.CVIParameterCategory_Bool32Array;
                        break;
                    case CVIParameterCategories.CVIParameterCategory_ShortIntegerValue:
                        newCategory = CVIParameterCategories.CVIParameterCategory_ShortIntegerArray;
                        break;
                    case CVIParameterCategories.CVIParameterCategory_IntegerValue:
                        newCategory = CVIParameterCategories.CVIParameterCategory_IntegerArray;
                        break;
                    case CVIParameterCategories.CVIParameterCategory_SignedByteValue:
                        newCategory = CVIParameterCategories.CVIParameterCategory_SignedByteArray;
                        break;
                }
            }
            else
            {
                // In the scalar direction, signed byte and short integer arrays stay arrays, while
                // the other listed arrays become their value forms.
                switch (parameter.Category)
                {
                    case CVIParameterCategories.CVIParameterCategory_SignedByteArray:
                    case CVIParameterCategories.CVIParameterCategory_ShortIntegerArray:
                        break;
                    case CVIParameterCategories.CVIParameterCategory_DoubleArray:
                        newCategory = CVIParameterCategories.CVIParameterCategory_DoubleValue;
                        break;
                    case CVIParameterCategories.CVIParameterCategory_StringArray:
                        newCategory = CVIParameterCategories.CVIParameterCategory_StringValue;
                        break;
                    case CVIParameterCategories.CVIParameterCategory_ByteArray:
                        newCategory = CVIParameterCategories.CVIParameterCategory_ByteValue;
                        break;
                    case CVIParameterCategories.CVIParameterCategory_Bool32Array:
                        newCategory = CVIParameterCategories.CVIParameterCategory_Bool32Value;
                        break;
                    case CVIParameterCategories.CVIParameterCategory_IntegerArray:
                        newCategory = CVIParameterCategories.CVIParameterCategory_IntegerValue;
                        break;
                    case CVIParameterCategories.CVIParameterCategory_CharacterArray:
                        newCategory = CVIParameterCategories.CVIParameterCategory_CharacterValue;
                        break;
                }
            }
            // Example: IntegerArray with shouldBeArray false gives IntegerValue, so the category
            // is written and true returned.
            bool modified = newCategory != currentCategory;
            if (modified)
                (parameter as PropertyObject).SetValNumber("Type", 0, (double)newCategory);
            return modified;
        }
    }

    //==========================================================================
    // Sequence Module Call Parameter specifiers
    //==========================================================================

    //--------------------------------------------------------------------------
    internal class SequenceCallLoadPrototypeFromSequenceMethodSpecifier : ModuleMethodSpecifierBase, IModifyingMethodSpecifier, IModifyingMethodSpecifier<PropertyObject>
    {
        // This function implements the modifying method ISequenceCallModuleCollection.LoadPrototypeFromSequence as defined in SeqEditAPI.idl

        public bool Invoke(int index, PropertyObject stepObject, ref object invokeData ,object[] arguments)
        {
            // The step's module has to be a SequenceCallModule; a module of any other type becomes
            // null through the as cast.
            SequenceCallModule sequenceCallModule = GetModule(stepObject) as SequenceCallModule;
            Sequence sequence = (Sequence)arguments[0];

            // The sequence from position 0 and the literal 1 are passed to the module, and its
            // bool result is returned as the modified flag.
            return sequenceCallModule.LoadPrototypeFromSequence(sequence, 1);
        }
    }

    //--------------------------------------------------------------------------
    internal class SequenceCallIsPrototypeUsingContainersMethodSpecifier : ModuleMethodSpecifierBase, INonModifyingMethodSpecifier
    {
        // This function implements the non-modifying method IModuleCollection2.SequenceCallIsPrototypeUsingContainers as defined in SeqEditAPI.idl

        public void Invoke(int index, PropertyObject stepObject, ref object returnValue, ref object invokeData, object[] arguments)
        {
            // Merges results across calls as a logical OR: once an earlier call has left true in
            // returnValue, this call returns at once without scanning parameters.
            bool isUsingContainers = false;
            if (returnValue != null)
            {
                isUsingContainers = (bool)returnValue;
                if (isUsingContainers)
                    return;
            }

            // Any containers among parameters makes this step's prototype to use containers.
            SequenceCallModule sequenceCallModule = GetModule(stepObject) as SequenceCallModule;
            // The scan stops at the first parameter of container type; a module with no parameters
            // leaves the flag false.
            foreach (SequenceCallParameter param in sequenceCallModule.Parameters)
            {
                if (param.Type == PropertyValueTypes.PropValType_Container)
                {
                    isUsingContainers = true;
                    break;
                }
            }
            // Example: modules with results false, true, false give false, then true, and the
            // third call returns early so the final value stays true.
            if (returnValue == null)
                returnValue = isUsingContainers;
            else
            {
                if (isUsingContainers)
                    returnValue = true;
            }
        }
    }
}
