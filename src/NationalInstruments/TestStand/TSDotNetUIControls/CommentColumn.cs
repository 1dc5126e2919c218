/*
 * Backs a variables-view column that shows and edits comments. Reads pass through
 * GetDisplayString, which, when several steps are selected, asks the sequence context whether
 * their comments differ and then shows a placeholder. SetStringValue raises OnEditingFile first.
 * It then writes the comment to one object, or to the same property in every selected step,
 * through the undo item creator. OnFileEdited is raised and undo is posted only if edits were
 * made.
 */
using System.Runtime.InteropServices;
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.Interop.UI;

namespace NationalInstruments.TestStand.TSDotNetUIControls
{
	[ComVisible(false)]
	public class CommentColumn:VariablesViewColumn
	{
		public CommentColumn(string name, int width, bool inPlaceEditable, int index): base(name, width, inPlaceEditable, index) {}
		/// <summary>
		/// Only rows that GetInputWindow classes as text rows get the text editor; every other row
		/// falls back to the base column's input window.
		/// </summary>
		public override DragonNet.InputWindow CreateInputWindow(VariablesViewData data, DragonNet.TIWCreate createStruct)
		{
			if (GetInputWindow(data) != InputWindowType.TextInputWindow)
				return base.CreateInputWindow(data, createStruct);

			var editorArgs = new DragonNet.TIWEditorArgs(false, true, false);
			return new VariablesViewTextInputWindow(data.VariablesViewControl.Engine, createStruct, editorArgs);
		}
		public override bool IsEditable(VariablesViewData data)
		{
			// A row is editable only if it is an editable object row whose flags, read by an
			// empty-path GetFlags call, have bit 0x1000000 clear.
			return data.IsEditable && data.IsObject && (((data.PropertyObject.GetFlags("", 0)) & 0x1000000) == 0);
		}
		public override InputWindowType GetInputWindow(VariablesViewData data)
		{
			// Insertion lines, and group-name rows that are not steps, get no editor;
			// GetStringValue applies the same test, so these rows also show empty text.
			if(data.IsInsertionLine || (data.IsGroupName && !(data.PropertyObject.GetPropertyObject("", 0) is Step)))
				return InputWindowType.None;

			return data.IsObject ? InputWindowType.TextInputWindow : InputWindowType.None;
		}
		public override string GetStringValue(VariablesViewData data, DragonNet.TIWValueArgs args)
		{
			if (data.IsInsertionLine || (data.IsGroupName && !(data.PropertyObject.GetPropertyObject("", 0) is Step)))
				return "";

			return GetDisplayString(data.PropertyObject, args.ValueContext);
		}
		private string GetDisplayString(PropertyObject propertyObject, DragonNet.ValueContext valueContext)
		{
			PropertyObject stepObject = null;
			// Display and permit Modifying comments as a collection if multiple steps are selected
			if (VariablesView.NumberSelectedSteps > 1)
			{
				stepObject = propertyObject.GetPropertyObject("", 0); // Chase up the enclosing step
				// Stops at the first ancestor that is a Step, so a property nested deep inside a
				// step still resolves to that step.
				for (; !(stepObject == null) && !(stepObject is Step); stepObject = stepObject.Parent); // If propertyObject is not in a step, stepObject will be null
			}
			if (!(stepObject == null))
			{
				// Builds the path checked in the sequence context: a property at Limits.High
				// relative to its step is checked as Step.Limits.High, while the step's own row
				// checks Step.
				string multiCheckPath = "Step";
				// Only append a location suffix if this is not a description
				if (!(propertyObject.GetPropertyObject("", 0) is Step))
					multiCheckPath = (multiCheckPath) + "." + (propertyObject.GetLocation(stepObject));
				// Check to ensure the specified property is multi or not
				SequenceContext context = VariablesView.GetSequenceContext(propertyObject);
				// A nonzero multiple-values result means the selected steps disagree, so the
				// editor opens empty and the cell shows the localized placeholder instead of one
				// step's comment.
				if (context.AsPropertyObject().Exists( multiCheckPath, 0) && context.GetMultipleValues(multiCheckPath, PropertyObjectElements.PropertyObjectElement_Comment) != 0)
				{
					if (valueContext == DragonNet.ValueContext.EditValue)
					{
						return "";
					}
					else
					{
						return TSUtils.MiscUtil.RString(VariablesView.Engine, "VARIABLES_VIEW_CONTROL", "MULTIPLE_VALUES");
					}
				}
			}
			return propertyObject.Comment;

		}
		public override string GetSortString(PropertyObject obj)
		{
			// Uses the edit context, so rows with differing comments sort as empty text rather
			// than by the placeholder.
			return GetDisplayString(obj, DragonNet.ValueContext.EditValue);
		}
		public override long GetNumericValue(VariablesViewData data, DragonNet.TIWValueArgs args)
		{
			// The column holds only text, so numeric reads give 0, object reads give null, and the
			// numeric and object setters return false.
			return 0;
		}
		public override object GetObjectValue(VariablesViewData data, DragonNet.TIWValueArgs args)
		{
			return null;
		}
		public override bool SetStringValue(VariablesViewData data, string str, DragonNet.TIWValueArgs args)
		{
			// If OnEditingFile returns false, the method still returns true without changing
			// anything or posting undo.
			if (!data.VariablesViewControl.OnEditingFile(new EditingFileEventArgs(data, EditKinds.EditKind_SetComment, data.VariablesViewControl.GetSelectedObjects())))
				return true;

			VariablesViewNet.VariablesViewUndoItemCreator undoItemCreator = new VariablesViewNet.VariablesViewUndoItemCreator(EditKinds.EditKind_SetComment, data.File, "", data.VariablesViewControl.Engine, data.VariablesViewControl.SupportUndo);
			PropertyObject propertyObject = data.PropertyObject;
			// An alias row is replaced by the object from an empty-path lookup, and that object is
			// what the single-step branch hands to BeginEdit.
			if (propertyObject.IsAliasObject("", 0))
				propertyObject = propertyObject.GetPropertyObject("", 0);

			// Handle Multiple edits
			PropertyObject stepObject = null;
			if (data.VariablesViewControl.NumberSelectedSteps > 1)
			{
				stepObject = data.PropertyObject; // Chase up the Step object to check for multi-step comment edits
				for (; (!(stepObject == null)) && (!(stepObject is Step)); stepObject = stepObject.Parent);
			}
			if (!(stepObject == null))
			{
				// Do the "multi" step value edit
				// Get Path of this specific step property
				string multiPropertyPath = data.PropertyObject.GetLocation(stepObject);
				// Each selected step gets the comment at the same relative path, and each change
				// is bracketed by BeginEdit and EndEdit before the one undo item is posted below.
				foreach (PropertyObject step in data.VariablesViewControl.SelectedSteps)
				{
					PropertyObject stepPropertyObject = step.GetPropertyObject(multiPropertyPath, 0);
					undoItemCreator.BeginEdit(stepPropertyObject);
					stepPropertyObject.Comment = str;
					undoItemCreator.EndEdit();
				}				
				// Prepare and change if step property is multi state
				if (!(data.PropertyObject.GetPropertyObject("", 0) is Step))
					multiPropertyPath = (("Step")) + "." + multiPropertyPath;
				// Clears the multiple-values marker using the same Step-prefixed path that
				// GetDisplayString checks, so the cell stops showing the placeholder.
				data.VariablesViewControl.GetSequenceContext(data.PropertyObject).SetMultipleValues(multiPropertyPath, PropertyObjectElements.PropertyObjectElement_Comment, 0);
				// Do the local edit
				data.PropertyObject.Comment = str;
			}
			else
			{
				// Do a single-step comment edit
				undoItemCreator.BeginEdit(propertyObject);
				data.PropertyObject.Comment = str;
				undoItemCreator.EndEdit();
			}

			// The values-only file-edited event, undo posting and the sort refresh happen only
			// when the undo creator saw a change.
			if (undoItemCreator.HaveEditsBeenMade)
			{
				data.VariablesViewControl.OnFileEdited(new FileEditedEventArgs(true, data, EditKinds.EditKind_SetComment, data.VariablesViewControl.GetSelectedObjects()));

				undoItemCreator.CreateAndPostUndoItem(0, data.ApplicationSite, data.LocationDetails);

				// Update if sorting
				data.RefreshParentIfSortingThisColumn(this);

			}
			return true;

		}
		public override bool SetNumericValue(VariablesViewData data, long dwValue, DragonNet.TIWValueArgs args)
		{
			return false;
		}
		public override bool SetObjectValue(VariablesViewData data, object itemData, DragonNet.TIWValueArgs args)
		{
			return false;
		}
	}
}
