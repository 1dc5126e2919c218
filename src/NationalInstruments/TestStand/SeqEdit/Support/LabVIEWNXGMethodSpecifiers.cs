/*
 * Adapts LabVIEW NXG step operations to the editor's method-specifier contract. Each class
 * resolves the step's module through GetModule, casts it to LabVIEWNXGModule where it needs NXG
 * members, and forwards the call. Modifying specifiers return a bool from Invoke, while
 * non-modifying ones hand their result back through the returnValue reference. Several Invoke
 * methods branch on index and on whether returnValue or invokeData is already set, so a first call
 * computes or records a result and later calls reuse or compare it. The dialog and LoadPrototype
 * specifiers carry that state between calls in an array inside the arguments or in invokeData.
 */
using System.Diagnostics;

using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.Interop.AdapterAPI;
using NationalInstruments.TestStand.Interop.Controls;
using NationalInstruments.TestStand.Interop.UI;
using NationalInstruments.TestStand.Interop.UI.Support;
using NationalInstruments.TestStand.Interop.SequenceAnalyzer;
using NationalInstruments.TestStand.TSUtils;
using TSFileDiffer;
using Infragistics.Shared;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
    /// <summary>
    /// Handles the StorePropertyNodeSettings method in LabVIEW NXG.
    /// </summary>
    internal class LabVIEWNXGStorePropertyNodeSettingsMethodSpecifier : ModuleMethodSpecifierBase, IModifyingMethodSpecifier
    {
        #region ILabVIEWNXGMethodSpecifier Members

        /// <summary>
        /// Copies node settings from fixed argument slots onto the module and rebuilds its property
        /// list; slots 4 and 10 are not read. It returns true whether or not any value differed.
        /// </summary>
        public bool Invoke(int index, PropertyObject stepObject, ref object invokeData, object[] arguments)
        {
            LabVIEWNXGModule module = GetModule(stepObject) as LabVIEWNXGModule;

            string sNodeClassName = (string)arguments[0];
            string sNodeTypeName = (string)arguments[1];

            string sModuleName = (string)arguments[2];

            bool ignoresErrors = (bool)arguments[3];

            // Slots 5 to 8 are parallel arrays in which entry i of the names, labels, message
            // types and directions together describe one node property, so each of them must be at
            // least as long as the label array.
            string[] sPropNames = (string[])arguments[5];
            string[] sPropLabels = (string[])arguments[6];
            string[] msgTypes = (string[])arguments[7];
            LabVIEWNXGNodePropertyDirections[] propDirs = (LabVIEWNXGNodePropertyDirections[])arguments[8];
            string projectPath = (string)arguments[9];
            string qualifiedName = (string)arguments[11];

            module.NodeClassName = sNodeClassName;
            module.NodeTypeName = sNodeTypeName;
            module.NodeIgnoresInternalErrors = ignoresErrors;
            module.ProjectPath = projectPath;
            module.ModuleQualifiedName = qualifiedName;
            // The existing list is cleared before the new entries are added, so the module ends up
            // holding exactly the properties passed in; a null label array leaves it empty.
            LabVIEWNXGNodeProperties properties = module.NodeProperties;
            properties.Clear();
            if (sPropLabels != null)
            {
                for (int i = 0; i < sPropLabels.Length; i++)
                {
                    // Example: three labels produce three New calls, and each call takes the name,
                    // message type and direction found at the same position as its label.
                    properties.New(-1, sPropNames[i], sPropLabels[i], msgTypes[i], propDirs[i]);
                }
            }

            return true;
        }

        #endregion

        public override bool UseUndoStateForRedo()
        {
            return true;
        }
    }

    /// <summary>
    /// Handles the CreatePropertyNodeVI method in LabVIEW NXG.
    /// </summary>
    internal class ScriptLabVIEWNXGPropertyNodeVIMethodSpecifier : ModuleMethodSpecifierBase, IModifyingMethodSpecifier
    {
        #region ILabVIEWNXGMethodSpecifier Members

        /// <summary>
        /// Passes the bool from CreatePropertyNodeVI straight back as this specifier's result.
        /// </summary>
        public bool Invoke(int index, PropertyObject stepObject, ref object invokeData, object[] arguments)
        {
            return (GetModule(stepObject) as LabVIEWNXGModule).CreatePropertyNodeVI();
        }

        #endregion

        public override bool UseUndoStateForRedo()
        {
            return true;
        }
    }

    /// <summary>
    /// Handles the EditGVI method in LabVIEW NXG.
    /// </summary>
    internal class LabVIEWNXGEditGVIMethodSpecifier : ModuleMethodSpecifierBase, INonModifyingMethodSpecifier
    {
        #region INonModifyingMethodSpecifier Members
        /// <summary>
        /// Works through the base Module type with no NXG cast, and EditCode's result is handed
        /// back through returnValue.
        /// </summary>
        public void Invoke(int index, PropertyObject rootPropertyObject, ref object returnValue, ref object invokeData, params object[] arguments)
        {
            Module module = GetModule(rootPropertyObject);

            returnValue = module.EditCode();
        }
        #endregion

        /// <summary>
        ///  Method specifier must return same value when both redoing and doing initially
        /// </summary>
        /// <returns></returns>
        public override bool UseUndoStateForRedo()
        {
            return true;
        }

    }

    /// <summary>
    /// Handles the EditProject method in LabVIEW NXG.
    /// </summary>
    internal class LabVIEWNXGEditProjectMethodSpecifier : ModuleMethodSpecifierBase, INonModifyingMethodSpecifier
    {
        #region INonModifyingMethodSpecifier Members
        public void Invoke(int index, PropertyObject rootPropertyObject, ref object returnValue, ref object invokeData, params object[] arguments)
        {
            LabVIEWNXGModule module = GetModule(rootPropertyObject) as LabVIEWNXGModule;
            // In debug builds, this flags a step whose module is not a LabVIEWNXGModule before
            // EditProject is called on it.
            Debug.Assert(module != null, "Unexpected module type for specifier?");

            returnValue = module.EditProject();
        }
        #endregion

        /// <summary>
        ///  Method specifier must return same value when both redoing and doing initially
        /// </summary>
        /// <returns></returns>
        public override bool UseUndoStateForRedo()
        {
            return true;
        }

    }

    /// <summary>
    /// Handles the DisplaySelectGVIFromProjectDialog method in LabVIEW NXG.
    /// </summary>
    internal class LabVIEWNXGDisplaySelectGVIFromProjectDialogMethodSpecifier : ModuleMethodSpecifierBase, INonModifyingMethodSpecifier
    {
        #region INonModifyingMethodSpecifier Members

        /// <summary>
        /// Exchanges data through a five-slot array in parameters[1]. Slots 0 and 1 receive the
        /// chosen qualified name and GLL path, and slot 2 receives whether the path changed. Slot 3
        /// supplies whether the project qualified name is in use, and slot 4 holds the success flag
        /// reused on later calls.
        /// </summary>
        public void Invoke(int index, PropertyObject stepObject, ref object returnValue, ref object invokeData, object[] parameters)
        {
            bool bSuccess = false;
            object[] invokeArray = parameters[1] as object[];

            LabVIEWNXGModule module = GetModule(stepObject) as LabVIEWNXGModule;

            // An array of any other length skips the dialog entirely and reports false.
            if (invokeArray.Length == 5)
            {
                if (index == 0)
                {
                    bool useQualifiedName = (bool)invokeArray[3];

                    bool gllChanged = false;

                    // The name compared against depends on slot 3: QualifiedName when it is true,
                    // otherwise ModuleQualifiedName.
                    string origQualifiedName = useQualifiedName ? module.QualifiedName : module.ModuleQualifiedName;
                    string origGLLPath = module.GLLPath;

                    // The dialog outputs are stored in slots 0 to 2 whether or not the dialog
                    // succeeded.
                    bSuccess = module.DisplaySelectVIDialog(out string qualifiedName, out string gllPath);
                    invokeArray[0] = qualifiedName;
                    invokeArray[1] = gllPath;
                    gllChanged = origGLLPath != gllPath;
                    invokeArray[2] = gllChanged;

                    if (bSuccess)
                    {
                        // This flag is true when the selected name equals the original. Without a
                        // project, picking the same name turns the result into failure. With a
                        // project, failure needs both the same name and an unchanged GLL path.
                        // Example: the same name with a new path keeps success in project mode.
                        bool qualifiedGviNameChanged = origQualifiedName == qualifiedName;

                        if (!useQualifiedName)
                        {
                            // If we're not using a project, then fail if the user selected a file that is currently selected.
                            if (qualifiedGviNameChanged)
                            {
                                bSuccess = false;
                            }
                        }
                        else
                        {
                            if (!gllChanged && qualifiedGviNameChanged)
                            {
                                bSuccess = false;
                            }
                        }
                    }
                }

                // A null returnValue means nothing has been recorded yet, so the computed flag is
                // returned and saved in slot 4. Otherwise the saved slot 4 value is returned, so a
                // redo yields what the first run produced. On a nonzero index with a null
                // returnValue, bSuccess is still false, so false is stored.
                if (returnValue == null)
                {
                    returnValue = bSuccess;
                    invokeArray[4] = bSuccess;
                }
                else
                {
                    returnValue = ((bool)invokeArray[4]);
                }
            }
            else
            {
                returnValue = false;
            }
        }
        #endregion

        /// <summary>
        ///  Method specifier must return same value when both redoing and doing initially
        /// </summary>
        /// <returns></returns>
        public override bool UseUndoStateForRedo()
        {
            return true;
        }

    }

    /// <summary>
    /// Handles the CreateProject method in LabVIEW NXG.
    /// </summary>
    internal class LabVIEWNXGCreateProjectMethodSpecifier : ModuleMethodSpecifierBase, IModifyingMethodSpecifier
    {
        #region ILabVIEWNXGMethodSpecifier Members

        /// <summary>
        /// Accepts only a single-slot argument array. The CreateProject result is written into that
        /// slot and also returned, and any other length returns false without calling
        /// CreateProject.
        /// </summary>
        public bool Invoke(int index, PropertyObject rootPropertyObject, ref object invokeData, object[] arguments)
        {
            LabVIEWNXGModule module = GetModule(rootPropertyObject) as LabVIEWNXGModule;

            if (arguments.Length == 1)
            {
                bool retVal = module.CreateProject();

                arguments[0] = retVal;

                return retVal;
            }
            return false;
        }

        #endregion
    }

    /// <summary>
    /// Handles the CreateGVI method in LabVIEW NXG.
    /// </summary>
    internal class LabVIEWNXGCreateGVIMethodSpecifier : ModuleMethodSpecifierBase, IModifyingMethodSpecifier
    {
        #region ILabVIEWNXGMethodSpecifier Members

        /// <summary>
        /// Follows the same single-slot contract as the project case, but calls CreateCode on the
        /// base Module, so no NXG cast is needed.
        /// </summary>
        public bool Invoke(int index, PropertyObject stepObject, ref object invokeData, object[] arguments)
        {
            Module module = GetModule(stepObject);

            if (arguments.Length == 1)
            {
                bool retVal = module.CreateCode();

                arguments[0] = retVal;

                return retVal;
            }

            return false;
        }

        #endregion
    }

    /// <summary>
    /// Handles the BuildComponent method in LabVIEW NXG.
    /// </summary>
    internal class LabVIEWNXGBuildComponentMethodSpecifier : ModuleMethodSpecifierBase, INonModifyingMethodSpecifier
    {
        #region ILabVIEWNXGMethodSpecifier Members

        public void Invoke(int index, PropertyObject rootPropertyObject, ref object returnValue, ref object invokeData, params object[] arguments)
        {
            LabVIEWNXGModule module = (GetModule(rootPropertyObject) as LabVIEWNXGModule);

            // BuildComponent runs only while returnValue is still null. Once a call has produced a
            // result, later calls leave it untouched and build nothing.
            if (returnValue == null)
            {
                returnValue = module.BuildComponent();
            }
        }

        #endregion
    }

    /// <summary>
    /// Handles the HavePropertiesChanged method in LabVIEW NXG.
    /// </summary>
    internal class LabVIEWNXGHavePropertiesChangedMethodSpecifier : ModuleMethodSpecifierBase, INonModifyingMethodSpecifier
    {
        #region ILabVIEWNXGMethodSpecifier Members

        public void Invoke(int index, PropertyObject rootPropertyObject, ref object returnValue, ref object invokeData, params object[] arguments)
        {
            LabVIEWNXGModule module = (GetModule(rootPropertyObject) as LabVIEWNXGModule);

            // Acts only for index 0 with exactly two arguments: slot 0 is the node index and slot
            // 1 receives the changed-property count. The value read from slot 1 is replaced by the
            // out parameter, so only the returned count reaches the caller.
            if (arguments.Length == 2 && index == 0)
            {
                int nodeIndex = (int)arguments[0];

                int changedCount = (int)arguments[1];

                returnValue = module.HavePropertiesChanged(out changedCount, nodeIndex);

                arguments[1] = changedCount;
            }
        }

        #endregion
    }

    /// <summary>
    /// Handles the LoadPrototype method in LabVIEW NXG.
    /// </summary>
    internal class LabVIEWNXGLoadPrototypeMethodSpecifier : ModuleMethodSpecifierBase, IModifyingMethodSpecifier
    {
        #region ILabVIEWNXGMethodSpecifier Members

        /// <summary>
        /// Keeps both qualified names consistent across indexes. Index 0 records the names before
        /// loading, then records which of them the load changed. Later indexes apply those recorded
        /// names to their own module before loading.
        /// </summary>
        public bool Invoke(int index, PropertyObject rootPropertyObject, ref object invokeData, object[] arguments)
        {
            LabVIEWNXGModule module = (GetModule(rootPropertyObject) as LabVIEWNXGModule);

            bool retVal = false;

            // These settings need to be forced even if the user does not change them.
            bool force = false;

            bool eraseFile = true;

            bool reloadLLB = false;
            bool reloadFromProject = false;

            // With no arguments, the defaults are no force, erase the file and no reload.
            // Otherwise all four slots must be present as bools.
            if (arguments.Length != 0)
            {
                force = (bool)arguments[0];
                eraseFile = (bool)arguments[1];
                reloadLLB = (bool)arguments[2];
                reloadFromProject = (bool)arguments[3];
            }

            LoadPrototypeInvokeData sInvokeData;

            // The first time we run we record all the settings in an invokeData
            if (index == 0)
            {
                sInvokeData = new LoadPrototypeInvokeData();
                sInvokeData.ModuleQualifiedName = module.ModuleQualifiedName;
                sInvokeData.QualifiedName = module.QualifiedName;
            }
            // The second time we run we check if any details have changed
            else
            {
                // A nonzero index expects the struct that index 0 stored in invokeData, and only
                // names flagged as changed are copied onto this module.
                sInvokeData = (LoadPrototypeInvokeData)invokeData;
                if (sInvokeData.QualifiedNameChanged)
                {
                    module.QualifiedName = sInvokeData.QualifiedName;
                }
                if (sInvokeData.ModuleQualifiedNameChanged)
                {
                    module.ModuleQualifiedName = sInvokeData.ModuleQualifiedName;
                }
            }
            // LoadPrototype takes the erase choice as an integer: 1 for true, 0 for false.
            int eraseFileFlag = eraseFile ? 1 : 0;

            // Reloading clears the source location first, either ProjectPath and
            // ModuleQualifiedName for a project or GLLPath otherwise. This runs after the restore
            // above, so a restored ModuleQualifiedName is cleared again in the project case.
            if (reloadLLB)
            {
                if (reloadFromProject)
                {
                    module.ProjectPath = string.Empty;
                    module.ModuleQualifiedName = string.Empty;
                }
                else
                {
                    module.GLLPath = string.Empty;
                }
            }

            retVal = module.AsModule().LoadPrototype(eraseFileFlag);

            if (index == 0)
            {
                // Each flag compares the module's name after loading with the value captured
                // before, and on a change the captured value is replaced. Example: QualifiedName
                // moving from A to B stores true and B.
                sInvokeData.QualifiedNameChanged = module.QualifiedName != sInvokeData.QualifiedName;

                if (sInvokeData.QualifiedNameChanged)
                {
                    sInvokeData.QualifiedName = module.QualifiedName;
                }

                sInvokeData.ModuleQualifiedNameChanged = module.ModuleQualifiedName != sInvokeData.ModuleQualifiedName;

                if (sInvokeData.ModuleQualifiedNameChanged)
                {
                    sInvokeData.ModuleQualifiedName = module.ModuleQualifiedName;
                }

                // The struct is boxed into invokeData only here, so later indexes read the final
                // flags and names.
                invokeData = sInvokeData;
            }

            // Setting force makes the call report true even when LoadPrototype returned false.
            return (retVal || force);
        }
        #endregion

        #region Private Structs

        /// <summary>
        /// Holds, for each of the two names, whether the first load changed it and the value it
        /// ended with.
        /// </summary>
        private struct LoadPrototypeInvokeData
        {
            public bool QualifiedNameChanged;
            public string QualifiedName;
            public bool ModuleQualifiedNameChanged;
            public string ModuleQualifiedName;
        }

        #endregion
    }
}
