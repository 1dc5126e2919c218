/*
 * Wraps a TestStand module that is either a LabVIEWModule or a LabVIEWNXGModule behind one set of
 * properties and methods, so callers need not branch on the module kind. The public constructor
 * takes the kind as a flag and casts the passed Module once into the matching field. Every member
 * then tests mIsBLV and forwards to that one field, while the other field stays null. When mIsBLV
 * is true the NXG module is used. Settings the NXG module lacks (ClassPath, EditClass, data value
 * reference) return an empty string or false and ignore writes, and ModuleQualifiedName is stored
 * only by the NXG module.
 */
using System;
using NationalInstruments.TestStand.Interop.UI;
using NationalInstruments.TestStand.Interop.API;

namespace ModuleUI
{
	// This class provides a common API for both LabVIEW and LabVIEW NXG nodes.
	// This way the customization can accomodate for both modules throug a common API.
	internal class LVModulePropertyNodeWrapper
	{
		/// <summary>
		/// Set only when the wrapper is built with isBLV false, and still null then if the passed
		/// module is not a LabVIEWModule, because the constructor uses an 'as' cast.
		/// </summary>
		NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWModule mLVModule;
		/// <summary>
		/// Set only when the wrapper is built with isBLV true, and null if the passed module is not
		/// a LabVIEWNXGModule, for the same 'as' cast reason.
		/// </summary>
		NationalInstruments.TestStand.Interop.AdapterAPI. LabVIEWNXGModule mLabVIEWNXGModule;
		/// <summary>
		/// Chooses which of the two fields every member forwards to; no member changes it after
		/// construction.
		/// </summary>
		bool mIsBLV;

        public PropertyNodeOperationModes NodeOperationMode
        {
            get
            {
                if (!mIsBLV)
                {
                    // The mode crosses from the adapter's enum to PropertyNodeOperationModes by
                    // its integer value through PropertyNodeUtility.GetConvertedEnum.
                    return PropertyNodeUtility.GetConvertedEnum<PropertyNodeOperationModes>((int)mLVModule.NodeOperationMode);
                }
                else
                {
                    return PropertyNodeUtility.GetConvertedEnum<PropertyNodeOperationModes>((int)mLabVIEWNXGModule.NodeOperationMode);
                }
            }
            // The setter tests mIsBLV in the reverse order from the getter but reaches the same
            // field for each kind, converting through the integer value into the adapter enum of
            // that kind.
            set
            {
                if (mIsBLV)
                {
                    mLabVIEWNXGModule.NodeOperationMode = PropertyNodeUtility.GetConvertedEnum<NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWNXGNodeOperationModes>((int)value);
                }
                else
                {
                    mLVModule.NodeOperationMode = PropertyNodeUtility.GetConvertedEnum<NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWNodeOperationModes>((int)value);
                }
            }
        }
 
        /// <summary>
        /// Both module kinds report validity together with an explanatory description through the
        /// out parameter, and the wrapper passes both straight through.
        /// </summary>
        public bool IsProjectValid(out string description)
        {
            if (!mIsBLV)
            {
                return mLVModule.IsProjectValid(out description);
            }
            else
            {
                return mLabVIEWNXGModule.IsProjectValid(out description);
            }
        }

        public bool EditClass()
        {
            if (!mIsBLV)
            {
                return mLVModule.EditClass();
            }

            // EditClass is not applicable to LabVIEW NXG nodes always return false.
            return false;
        }

        public bool EditProject()
        {
            if (!mIsBLV)
            {
                return mLVModule.EditProject();
            }
            else
            {
                return mLabVIEWNXGModule.EditProject();
            }
        }

        // Non LabVIEW items
        public PropertyNodeProperties NodeProperties
        {
            get
            {
                if (!mIsBLV)
                {
                    // A new PropertyNodeProperties is built on each read, carrying the kind flag
                    // and the module seen as a generic Module, so two reads do not return the same
                    // instance.
                    return new PropertyNodeProperties(mIsBLV, mLVModule as NationalInstruments.TestStand.Interop.API.Module);
                }
                else
                {
                    return new PropertyNodeProperties(mIsBLV, mLabVIEWNXGModule as NationalInstruments.TestStand.Interop.API.Module);
                }
            }
        }

        #region Wrapper Specific Code

        //-- Everything above should be common between LV and LabVIEW NXG, all below is backwards compatibility.

        public string ProjectPath
        {
            get
            {
                if (!mIsBLV)
                {
                    return mLVModule.ProjectPath;
                }
                else
                {
                    return mLabVIEWNXGModule.ProjectPath;
                }
            }
            set
            {
                if (mIsBLV)
                {
                    mLabVIEWNXGModule.ProjectPath = value;
                }
                else
                {
                    mLVModule.ProjectPath = value;
                }
            }
        }

        /// <summary>
        /// On an NXG-backed wrapper a write is dropped, so a set followed by a get returns an empty
        /// string there.
        /// </summary>
        public string ClassPath
        {
            get
            {
                if (!mIsBLV)
                {
                    return mLVModule.ClassPath;
                }
                // LabVIEW Class with Override Binary doesn't applicable for BLV. Return empty string.
                return String.Empty;
            }
            set
            {
                if (!mIsBLV)
                {
                    // LabVIEW Classes with Override Binary support only for LabVIEW
                    mLVModule.ClassPath = value;
                }
            }
        }
        public bool NodeIgnoresInternalErrors
        {
            get
            {
                if (!mIsBLV)
                {
                    return mLVModule.NodeIgnoresInternalErrors;
                }
                else
                {
                    return mLabVIEWNXGModule.NodeIgnoresInternalErrors;
                }
            }
            set
            {
                if (mIsBLV)
                {
                    mLabVIEWNXGModule.NodeIgnoresInternalErrors = value;
                }
                else
                {
                    mLVModule.NodeIgnoresInternalErrors = value;
                }
            }
        }

/// <summary>
/// LabVIEW Class DataValueReference doesn't applicable for BLV. Return false for BLV.
/// </summary>
        public bool NodeUsesDataValueReference
        {
            get
            {
                if (!mIsBLV)
                {
                    return mLVModule.NodeUsesDataValueReference;
                }
                else
                {
                    return false;
                }
            }
            set
            {
                if (mIsBLV)
                {
                    // Do nothing for BLV
                }
                else
                {
                    mLVModule.NodeUsesDataValueReference = value;
                }
            }
        }

        /// <summary>
        /// NodeLibraryName and NodeLibraryGenericTypeName both map to the NXG module's single
        /// NodeTypeName, so on an NXG-backed wrapper writing either one changes what both return.
        /// </summary>
        public string NodeLibraryName
        {
            get
            {
                if (!mIsBLV)
                {
                    return mLVModule.NodeLibraryName;
                }
                else
                {
                    return mLabVIEWNXGModule.NodeTypeName;
                }
            }
            set
            {
                if (!mIsBLV)
                {
                    mLVModule.NodeLibraryName = value;
                }
                else
                {
                    mLabVIEWNXGModule.NodeTypeName = value;
                }
            }
        }

        public string NodeLibraryGenericTypeName
        {
            get
            {
                if (!mIsBLV)
                {
                    return mLVModule.NodeLibraryGenericTypeName;
                }
                else
                {
                    return mLabVIEWNXGModule.NodeTypeName;
                }
            }
            set
            {
                if (mIsBLV)
                {
                    mLabVIEWNXGModule.NodeTypeName = value;
                }
                else
                {
                    mLVModule.NodeLibraryGenericTypeName = value;
                }
            }
        }

        /// <summary>
        /// On the NXG module the class data name is kept in NodeClassName.
        /// </summary>
        public string NodeClassDataName
        {
            get
            {
                if (!mIsBLV)
                {
                    return mLVModule.NodeClassDataName;
                }
                else
                {
                    return mLabVIEWNXGModule.NodeClassName;
                }
            }
            set
            {
                if (mIsBLV)
                {
                    mLabVIEWNXGModule.NodeClassName = value;
                }
                else
                {
                    mLVModule.NodeClassDataName = value;
                }
            }
        }
        /// <summary>
        /// For a LabVIEW-backed wrapper the getter returns an empty string and the setter ignores
        /// the value; only the NXG module stores a qualified name.
        /// </summary>
        public string ModuleQualifiedName
        {
            get
            {
                //Dummy Implementation
                if (!mIsBLV)
                {
                    return String.Empty;
                }
                else
                {
                    return mLabVIEWNXGModule.ModuleQualifiedName;
                }
            }
            set
            {
                if (mIsBLV)
                {
                    mLabVIEWNXGModule.ModuleQualifiedName = value;
                }
            }
        }

        /// <summary>
        /// Returns the wrapped module as a plain Module, or null if the constructor's cast did not
        /// match the flag.
        /// </summary>
        internal Module GetModule()
        {
            if (mIsBLV)
            {
                return mLabVIEWNXGModule as Module;
            }
            else
            {
                return mLVModule as Module;
            }
        }

        #endregion

        #region constructors

        /// <summary>
        /// Leaves both module fields null and mIsBLV false; being private, it cannot be used from
        /// outside, so callers must go through the public constructor.
        /// </summary>
        LVModulePropertyNodeWrapper()
        {
            
        }

        /// <summary>
        /// isBLV must match the runtime type of module: the 'as' cast gives null rather than
        /// throwing, and every later member dereferences the chosen field.
        /// </summary>
        public LVModulePropertyNodeWrapper(
            bool isBLV,
            NationalInstruments.TestStand.Interop.API.Module module
            )
        {
            mIsBLV = isBLV;
            if (mIsBLV)
            {
                mLabVIEWNXGModule = module as NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWNXGModule;
            }
            else
            {
                mLVModule = module as NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWModule;
            }
        }

        #endregion
    }
}
