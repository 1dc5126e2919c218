using System;
using System.Windows.Forms;
using System.Collections;
using Win32Interop;
using System.Runtime.InteropServices;
using System.ComponentModel;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
    /// <summary>
    /// This class stores the path to the location of a control that may not 
    /// yet have been created.  For example when sequence editor displays errors 
    /// in a panel, it stores the location of the control in the panel.  When the panel
    /// is closed, it deletes the controls.  Later, when the user goes to the error, we create
    /// the controls and call this function to restore the focus to the correct control.
    /// </summary>
    [ComVisible(true)]
    public abstract class ControlLocation
    {
        private const int WM_CHANGEUISTATE = 0x0127;
        private const int UIS_CLEAR = 2;
        private const int UISF_HIDEFOCUS = 1;

        public bool CanDisplayDialog { get; set; }
        /// <summary>
        /// This function brings up the owning dialog if need be and sets focus to the control
        /// specified by this class.  This is a public function for convenience.
        /// </summary>
        public bool FocusControl(int selectionStart, int selectionLength, string relativeLookupString)
        {
            Component control = mTopControl;
            bool retVal = true;

            // Each stored location is resolved one level at a time, from the top control down. If
            // any level cannot be found, the result is false, and the walk stops at the first null
            // control.
            for (IEnumerator iEnum = mControlLocations.GetEnumerator(); iEnum.MoveNext();)
            {
                object childControlLocation = iEnum.Current;
                bool expandDialog = true;
                Component nextControl = null;

                if (control == null)
                    break;

                StepSettingsPanel stepSettingsPanel = control as StepSettingsPanel;
                if (stepSettingsPanel != null)
                {
                    // A StepSettingsPanel may decline to open its child, for example when no
                    // dialog may be shown. The walk then ends on null with the result still true.
                    expandDialog = stepSettingsPanel.PreGotoChildControl(this, selectionStart, selectionLength, relativeLookupString);
                }
                if (expandDialog)
                {
                    // first try ISupportsGotoChild
                    ISupportsGotoChild gotoChild = control as ISupportsGotoChild;
                    if (gotoChild != null)
                    {
                        nextControl = gotoChild.GotoChildControl(childControlLocation, ref selectionStart, ref selectionLength);
                    }

                    // then standard method
                    if (nextControl == null)
                    {
                        nextControl = GetChildControl(control as Control, childControlLocation);
                    }

                    // always return yourself if nextControl is null
                    if (nextControl == control)
                    {
                        nextControl = null;
                    }
                    else if (nextControl == null)
                    {
                        retVal = false;
                    }
                }
                control = nextControl;
            }
            // Focus is set only on a resolved control below the panel level. Reaching only a
            // StepSettingsPanel means nothing is focused.
            if (control != null && !(control is StepSettingsPanel))
            {
                bool bWindowVisible = true;
                Control ctrl = control as Control;
                if (ctrl != null)
                {
                    // clear the hide-focus UI state so that the focus cue is drawn.
                    WindowsFunction.SendMessage(new HandleRef(ctrl, ctrl.Handle),
                        WM_CHANGEUISTATE,
                        new IntPtr(WindowsFunction.MakeLong(UIS_CLEAR, UISF_HIDEFOCUS)),
                        IntPtr.Zero);

                    // Visibility is read before the focus rectangle is drawn, so no rectangle is
                    // drawn for a control that is not on screen.
                    bWindowVisible = ctrl.Visible;

                    // In a radio group, focus goes to the checked button, not to the button that
                    // was resolved.
                    if (ctrl is TSRadioButton)
                    {
                        Control checkButton = ((TSRadioButton)ctrl).GetCheckButtonInRadioButtonGroup();
                        if (checkButton != null)
                        {
                            checkButton.Focus();
                        }
                    }
                    else if (ctrl.CanFocus)
                    {
                        ctrl.Focus();
                    }

                    ITextSelectable textSelectable = ctrl as ITextSelectable;
                    if (textSelectable != null)
                    {
                        textSelectable.SelectText(selectionStart, selectionLength);
                    }
                }
                if (HighlightWithFocusRect && control != null && bWindowVisible)
                {
                    new FocusRectControl(control, true);
                }
                if (ctrl != null)
                {
                    ISupportsCustomExpand supportsCustomExpand = ctrl as ISupportsCustomExpand;
                    if (supportsCustomExpand != null)
                    {
                        supportsCustomExpand.ExpandFocusControl(selectionStart, selectionLength, relativeLookupString, CanDisplayDialog);
                    }
                }
            }
            return retVal;
        }
        bool mHighlightWithFocusRect = true;
        /// <summary>
        /// Indicates whether or not calling FocusControl should draw an XOR dotted rectangle around the
        /// control.  This property is currently used in the ActiveX control popup panel.  We don't want the
        /// control to get a focus/XOR rect when it isn't actually shown on the screen.
        /// </summary>
        public bool HighlightWithFocusRect
        {
            get { return mHighlightWithFocusRect; }
            set { mHighlightWithFocusRect = value; }
        }

        Control mTopControl;
        /// <summary>
        /// The path is the top-down chain of names from topControl to the spec's control, followed
        /// by any extra locations in the spec.
        /// </summary>
        protected ControlLocation(Control topControl, LocationSpec locationSpec)
        {
            mControlLocations = new ArrayList();
            mTopControl = topControl;
            BuildLocation(locationSpec.Control);
            mControlLocations.AddRange(locationSpec.Locations);
        }
        Control GetChildControl(Control parent, object childLocation)
        {
            string childLocationString = childLocation as string;
            foreach (Control control in parent.Controls)
            {
                if (control.Name == childLocationString)
                {
                    return control;
                }
            }
            return null;
        }

        /// <summary>
        /// Specialized function to get the parent of control for purposes of BuildLocation.
        /// StepSettingsForms return their associated StepSettingsPanel rather than the weird Form.Parent
        /// property that would normally be returned.
        /// </summary>
        private Control GetParentControl(Control control)
        {
            Control parent;
            // The walk stops at the top control even when it has a parent, so paths are relative
            // to it.
            if (control == mTopControl)
            {
                parent = null;
            }
            else
            {
                parent = control.Parent;
                if (parent == null)
                {
                    StepSettingsForm form = control as StepSettingsForm;
                    if (form != null)
                    {
                        parent = form.OwningSettingsPanel; // The form is the child of the panel
                    }
                }
            }
            return parent;
        }
        private void BuildLocation(Component component)
        {
            Stack controlHierarchy = new Stack();

            Control control = component as Control;
            // A non-Control component is assumed to be a ToolBarButton. It is pushed as the final
            // step and its toolbar is used as the start of the climb.
            if (control == null)
            {
                ToolBarButton toolBarButton = component as ToolBarButton;
                controlHierarchy.Push(toolBarButton);
                control = toolBarButton.Parent;
            }

            Control parentControl = GetParentControl(control);
            while (parentControl != null)
            {
                controlHierarchy.Push(control);
                control = parentControl;
                parentControl = GetParentControl(control);
            }
            // The stack holds the chain from top to bottom. At each level the parent may give a
            // custom location for the rest of the chain; otherwise the next child's name is used.
            while (controlHierarchy.Count > 0)
            {
                object childLocation = null;
                ISupportsGotoChild supportsGotoChild = control as ISupportsGotoChild;
                if (supportsGotoChild != null)
                {
                    childLocation = supportsGotoChild.GetChildLocation(controlHierarchy);
                }
                if (childLocation == null && controlHierarchy.Count > 0)
                {
                    childLocation = (controlHierarchy.Peek() as Control).Name;
                }
                if (childLocation != null)
                {
                    AppendChildLocation(childLocation);
                }
                if (controlHierarchy.Count > 0)
                {
                    control = controlHierarchy.Pop() as Control;
                }
            }
        }
        ArrayList mControlLocations;
        public void AppendChildLocation(object childLocation)
        {
            mControlLocations.Add(childLocation);
        }
    }
    public class LocationSpec
    {
        System.ComponentModel.Component mControl;
        System.Collections.ArrayList mControlLocations;
        public LocationSpec(Component control)
        {
            mControl = control;
            mControlLocations = new System.Collections.ArrayList();
        }
        public void AppendLocation(object location)
        {
            mControlLocations.Add(location);
        }
        public System.ComponentModel.Component Control
        {
            get { return mControl; }
        }
        public System.Collections.ArrayList Locations
        {
            get { return mControlLocations; }
        }
    }
}
