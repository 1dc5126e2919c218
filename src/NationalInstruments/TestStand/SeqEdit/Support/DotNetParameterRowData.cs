/*
 * Represents a parameter row, or a nested element row under a parameter, in the calls panel. Rows
 * climb the parent chain to find the enclosing call row, which serves as their array root, and the
 * top-level parameter row, whose position gives the parameter index. The child count depends on
 * the parameter's type, flags and array dimensions. Columns 3 to 5 are disabled for unmapped
 * parameters, and for the first parameter of a property call the first column becomes a choice
 * between the property's Get and Set accessors.
 */
#region Using directives

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using DragonNet;
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.Interop.AdapterAPI;
using ModuleUI;

#endregion

namespace NationalInstruments.TestStand.SeqEdit.Support
{
	public class DotNetParameterRowData : ParameterArrayRowData
	{
		StepDotNetModuleSettingsCtrl mParentPanel;
	
		protected override PropertyArrayRootData RootData
		{
			get
			{
				DragonNet.Data parent = GetParentData();
				// Climbs past nested parameter rows to the enclosing call row; the result is null
				// if no call row is found.
				while (parent != null && !(parent is DotNetCallRowData))
					parent = parent.GetParentData();

				return parent as PropertyArrayRootData;
			}
		}

		public DotNetParameterRowData(StepDotNetModuleSettingsCtrl parentPanel, IPropertyObjectAccessor rowAccessor, DragonNet.Data parentData)
			: base(rowAccessor, parentData)
		{
			mParentPanel = parentPanel;
		}

		public DotNetParameterRowData GetParentDotNetData()
		{
			// Null when the parent is the call row itself, which ends the climb in
			// GetTopMostParameterData.
			return GetParentData() as DotNetParameterRowData;
		}

		public DotNetParameterRowData GetTopMostParameterData()
		{
			DotNetParameterRowData topMostData = this;
			DotNetParameterRowData parentData = topMostData.GetParentDotNetData();
			while (parentData != null)
			{
				topMostData = parentData;
				parentData = topMostData.GetParentDotNetData();
			}
			return topMostData; 
		}

		public void GetCallAndParameterIndices(out int callIndex, out int paramIndex)
		{
			DotNetParameterRowData topMostParameterData = GetTopMostParameterData();
			DotNetCallRowData callData = topMostParameterData.GetParentData() as DotNetCallRowData;

			// Nested element rows report the index of their top-level parameter, not their own.
			callIndex = callData.GetIndex();
			paramIndex = topMostParameterData.GetIndex();
		}


		private DotNetParameterAccessor ParameterAccessor { get { return PropertyObjectAccessor as DotNetParameterAccessor; } }

		public DotNetParametersCollection Elements { get { return ParameterAccessor.Elements; } }

		public override int GetNumChildren()
		{
			bool itemHasNameAndValueSubitems = DotNetParameterTypes.Class.Equals(ParameterAccessor.TypeAccessor.Value);

			bool theParamsOptionIsPassExpression = (((int)ParameterAccessor.FlagsAccessor.Value & (int)DotNetParameterFlags.ParamArray) != 0);

			// No children are shown when the ParamArray flag is set and either the type is Class
			// or the array has more than one dimension; for example, ParamArray with 2 dimensions
			// gives 0, and ParamArray with 1 dimension on a non-Class type gives Elements.Count.
			if ((itemHasNameAndValueSubitems &&
				theParamsOptionIsPassExpression)
				||
				(theParamsOptionIsPassExpression && (int)ParameterAccessor.ArrayDimensionsAccessor.Value > 1))
				return 0;
			else
				return Elements.Count;
		}

		public override DragonNet.Data CreateChildData(int num)
		{
			return new DotNetParameterRowData(mParentPanel, Elements[num], this);
		}

		public override bool GetEnabled(int columnId)
		{
			bool unmapped;
			// Columns 3, 4 and 5 are disabled when the non-default ignored flag cannot be read or
			// reads true.
			if (!ParameterAccessor.GetPropertyAccessor(StepDotNetModuleSettingsCtrl.DotNetParameterNonDefaultIngoredValueSpecifier).TryGetValue(out unmapped) || unmapped)
				if (columnId == 3 || columnId == 4 || columnId == 5)
					return false;
			return true;
		}

		protected override PropertyPanelCell GetPropertyCellBinder(int columnID)
		{
			int callIndex;
			int parameterIndex;
			GetCallAndParameterIndices(out callIndex, out parameterIndex);

			//When showing the first column of the first parameter of a property call, offer the
			//property's get and set accessors as choices.
			if (columnID == 0 && parameterIndex == 0)
			{

				// The call index is checked against the selected modules' call count before
				// indexing.
				if (mParentPanel.SelectedModules.Calls.Count > callIndex)
				{
					DotNetCallAccessor callAccessor = mParentPanel.SelectedModules.Calls[callIndex];
					String theOperationString;
					if (StepDotNetModuleSettingsCtrl.CallIsProperty(callAccessor) && (callAccessor.SignatureAccessor.TryGetValue(out theOperationString)))
					{
						// Drops the last 6 characters of the signature to get the property name; a
						// 10-character signature keeps its first 4.
						String theNameofProperty = theOperationString.Remove(theOperationString.Length - 6);
						ReadOnlyCollection<String> theMemberSignatures = mParentPanel.ContainingClassMemberSignatures(callIndex);
						// The property name plus " - Get" or " - Set" is looked up among the
						// member signatures of the call's containing class.
						bool thePropertyGetExists = theMemberSignatures.Contains(theNameofProperty + " - Get");
						bool thePropertySetExists = theMemberSignatures.Contains(theNameofProperty + " - Set");
						if (thePropertyGetExists || thePropertySetExists)
						{
							// Column 6's binder is fetched and given the accessor items, and the
							// final return also asks the base for column 6.
							columnID = 6;
							//if one of the parameters is a set or get, add them here so the user can pick one
							ComboBoxPropertyPanelCellBinder thePropertyCellBinder = base.GetPropertyCellBinder(columnID) as ComboBoxPropertyPanelCellBinder;
							List<EnumerationItem> theEnumerationItems = new List<EnumerationItem>();
							if (thePropertyGetExists)
								theEnumerationItems.Add(new EnumerationItem(mParentPanel.Translator.Translate("PROPERTY_GET"), theNameofProperty + " - Get"));

							if (thePropertySetExists)
								theEnumerationItems.Add(new EnumerationItem(mParentPanel.Translator.Translate("PROPERTY_SET"), theNameofProperty + " - Set"));

							// The list holds only the accessors that exist, with Get before Set.
							thePropertyCellBinder.ComboBoxProperties.ComboBoxItems = theEnumerationItems;

						}
					}
				}

			}
			// In every other case the base binder for the original column is returned.
			return base.GetPropertyCellBinder(columnID);
		}

	}
}
