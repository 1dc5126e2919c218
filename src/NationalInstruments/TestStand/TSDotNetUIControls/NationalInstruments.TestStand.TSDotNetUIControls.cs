/*
 * Provides COM-facing helpers for the variables view and for keeping objects alive.
 * PreventGCWrapper holds a reference to an object and registers itself in the static list kept by
 * PreventGCManager. Because that list is static, the wrapper and the object it holds stay
 * reachable until ReleaseRef clears the reference and unregisters the wrapper. The two text input
 * window classes attach a TSContextMenu, built with the engine, to the edit box the base window
 * creates. The location classes are plain containers: a list of integer paths, and a list of
 * those.
 */
using System;
using System.Collections.Generic;

using NationalInstruments.TestStand.Interop.API;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using NationalInstruments.TestStand.TSDotNetControls;
using NationalInstruments.TestStand.TSDotNetUIControls;
using DragonNet;
using NationalInstruments.TestStand.TSUtils;

namespace NationalInstruments.TestStand.TSDotNetUIControls
{
    [ComVisible(false)]
    public static class PreventGCManager
    {
        public static System.Collections.ArrayList ObjectList
        {
            get
            {
                return mObjectList;
            }
        }

        /// <summary>
        /// Static, so every entry is reachable for the whole life of the process until it is
        /// removed. Entries are added and removed only by PreventGCWrapper.
        /// </summary>
        private static System.Collections.ArrayList mObjectList = new System.Collections.ArrayList();
    }

    [ComVisible(false)]
    public class VariablesViewTextInputWindow : TextInputWindowEx
    {
        public VariablesViewTextInputWindow(NationalInstruments.TestStand.Interop.API.Engine engine, TIWCreate create, TIWEditorArgs args) : base(create, args)
        {
            mEngine = engine;
            // mTextBox has no initializer, so it is non-null here only if CreateElement already
            // ran during base construction, before mEngine was assigned. The menu is built again
            // so that it gets the engine.
            if (mTextBox != null)
                mTextBox.TSContextMenu = new NationalInstruments.TestStand.TSUtils.TSContextMenu((Control)mTextBox, mEngine, true);
        }

        public override Control CreateElement(ElementId id)
        {
            // Only the edit base element gets the context menu. Other ids go to the base class
            // unchanged.
            if (id == ElementId.kDgnEditBase)
            {
                TextBoxEx TextBoxExControl = base.CreateElement(id) as TextBoxEx;
                TextBoxExControl.TSContextMenu = new NationalInstruments.TestStand.TSUtils.TSContextMenu((Control)TextBoxExControl, mEngine, true);
                // Kept so the constructor can reach the box if it was created before mEngine was
                // set.
                mTextBox = TextBoxExControl;
                return TextBoxExControl;
            }

            return base.CreateElement(id);
        }

        private NationalInstruments.TestStand.Interop.API.Engine mEngine;
        private TextBoxEx mTextBox;
    }

    [ComVisible(false)]
    public class VariablesViewVariableTextInputWindow : VariableTextInputWindowEx
    {
        public VariablesViewVariableTextInputWindow(NationalInstruments.TestStand.Interop.API.Engine engine, TIWCreate create, TIWEditorArgs args, TIWElementArgs elements) : base(create, args, elements)
        {
            mEngine = engine;
            // Same reason as in VariablesViewTextInputWindow: a box created during base
            // construction got a menu built before mEngine was assigned.
            if (mTextBox != null)
                mTextBox.TSContextMenu = new NationalInstruments.TestStand.TSUtils.TSContextMenu((Control)mTextBox, mEngine, true);
        }

        public override Control CreateElement(ElementId id)
        {
            if (id == ElementId.kDgnEditBase)
            {
                TextBoxEx TextBoxExControl = base.CreateElement(id) as TextBoxEx;
                TextBoxExControl.TSContextMenu = new NationalInstruments.TestStand.TSUtils.TSContextMenu((Control)TextBoxExControl, mEngine, true);
                mTextBox = TextBoxExControl;
                return TextBoxExControl;
            }

            return base.CreateElement(id);
        }

        private NationalInstruments.TestStand.Interop.API.Engine mEngine;
        private TextBoxEx mTextBox;
    }

    [Guid("AE2873A9-1CA8-4449-9573-A53347B23775")]
    [ClassInterface(ClassInterfaceType.None)]
    [ProgId("NationalInstruments.TestStand.TSDotNetUIControls.PreventGC")]
    [ComVisible(true)]
    public class PreventGCWrapper : IPreventGC
    {
        private object mObjectReference;

        public object ObjectReference
        {
            get
            {
                return mObjectReference;
            }
        }

        public PreventGCWrapper(object objectReference)
        {
            mObjectReference = objectReference;
            // Registering in the static list keeps this wrapper, and therefore mObjectReference,
            // from being collected until ReleaseRef runs.
            PreventGCManager.ObjectList.Add(this);
        }

        ///<summary>
        ///Releases the reference to the object contained within the PreventGC object.  Once this
        ///is called, this PreventGC object has no valid object reference, and the calling code
        ///should get rid of its reference to the PreventGC.
        ///</summary>
        public void ReleaseRef()
        {
            mObjectReference = null;
            // PreventGCWrapper does not override Equals, so Remove matches this exact instance. A
            // second call finds nothing and leaves the list unchanged.
            PreventGCManager.ObjectList.Remove(this);
        }
    }

    [Guid("8B8B43F2-C151-4c35-82F7-00A74FB4238B")]
    [ClassInterface(ClassInterfaceType.None)]
    [ProgId("NationalInstruments.TestStand.TSDotNetUIControls.VariablesViewLocationDetails")]
    [ComVisible(true)]
    public class VariablesViewLocationDetails
    {
        private List<int> mPathToLocation;

        public List<int> PathToLocation
        {
            get
            {
               // Returns the list itself, not a copy, so callers fill it in place.
               return mPathToLocation;
            }
        }
        
        public VariablesViewLocationDetails()
        {
            mPathToLocation = new List<int>();
        }
    }

    [Guid("422B47E3-1EBC-4ce1-B052-9F85BD736A7C")]
    [ClassInterface(ClassInterfaceType.None)]
    [ProgId("NationalInstruments.TestStand.TSDotNetUIControls.VariablesViewLocationsDetails")]
    [ComVisible(true)]
    public class VariablesViewLocationsDetails
    {
        private List<VariablesViewLocationDetails> mLocations;

        public List<VariablesViewLocationDetails> Locations
        {
            get
            {
                // Returns the list itself, not a copy; callers add VariablesViewLocationDetails
                // entries to it directly.
                return mLocations;
            }
        }
        
        public VariablesViewLocationsDetails()
        {
            mLocations = new List<VariablesViewLocationDetails>();
        }
    }
} //end namespace NationalInstruments.TestStand.TSDotNetUIControls
