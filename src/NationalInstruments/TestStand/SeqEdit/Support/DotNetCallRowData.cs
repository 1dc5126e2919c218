/*
 * Shows one call accessor as a row in the property panel tree, with the call's parameter rows as
 * its first children and any unmapped argument rows after them. The constructor points the
 * inherited CollectionAccessor at the call's parameters, so the base class supplies and counts the
 * regular parameter rows, and GetNumChildren and CreateChildData add the unmapped arguments after
 * that range. Location lookups inside the row are parsed with the panel manager's parameter lookup
 * string, and column 0 shows the call's member name.
 */
#region Using Directives

using System.Runtime.Versioning;
using DragonNet;
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.Interop.AdapterAPI;
using ModuleUI;

#endregion

namespace NationalInstruments.TestStand.SeqEdit.Support
{
	public class DotNetCallRowData : PropertyArrayRootData
	{
		#region Private Fields

		private DotNetCallAccessor mCallAccessor;
		private UnmappedArgumentsCollection mUnmappedArgumentsCollection;
		StepDotNetModuleSettingsCtrl mParentPanel;

		#endregion

		#region Constructors

		public DotNetCallRowData(StepDotNetModuleSettingsCtrl parentPanel, DotNetCallAccessor callAccessor, DotNetCallsPropertyPanelManager propertyPanelManager, DragonNet.Data parentData)
			: base(propertyPanelManager, parentData)
		{
			mParentPanel = parentPanel;
			mCallAccessor = callAccessor;
			// The base class counts and indexes children through CollectionAccessor, so this
			// assignment is what makes the parameters the row's first children.
			CollectionAccessor = callAccessor.Parameters;
		}
		
		#endregion

		#region Data Methods

		public override DragonNet.RowOptionFlags RowOptions
		{
			get
			{
				return RowOptionFlags.SpanAllColumns;
			}
		}
		#endregion

		DotNetCallsPropertyPanelManager CallsPropertyPanelManager
		{
			// An as-cast, so this is null when the row was built with a manager of another type.
			get { return PropertyPanelManager as DotNetCallsPropertyPanelManager; }
		}

		public UnmappedArgumentsCollection UnmappedArgumentsCollection
		{
			get { return mUnmappedArgumentsCollection; }
			set { mUnmappedArgumentsCollection = value; }
		}

		#region Unmapped Arguments Support

		private int GetNumUnmappedArguments()
		{
			// A null collection counts as zero, so the child count stays valid after the root sets
			// every row's collection to null.
			return UnmappedArgumentsCollection != null ? UnmappedArgumentsCollection.Count : 0;
		}

		private UnmappedArgumentRowData GetUnmappedArgumentRowData(int index)
		{
			// The second argument is true only for the first unmapped argument, at index 0.
			return new UnmappedArgumentRowData(UnmappedArgumentsCollection[index], index == 0, CallsPropertyPanelManager);
		}

		#endregion

		#region ParameterArraySupport

		protected override int ParseLocation(string lookupString, out string remainingLookupString)
		{
			// Parses with the parameter lookup string, while the root row parses call indices with
			// the manager's calls lookup string.
			return CallsPropertyPanelManager.ParseParamsLocation(lookupString, out remainingLookupString);
		}

		protected override DragonNet.Data CreateRowData(IPropertyObjectAccessor rowAccessor)
		{
			return new DotNetParameterRowData(mParentPanel, rowAccessor, this);
		}

		protected override DragonNet.Data CreateIncompatibleItemRowData()
		{
			int firstColumnID = PropertyPanelManager.PropertyPanelControl.SelectionColumnID;
			return new DotNetParameterIncompatibleRowData(PropertyPanelManager.PropertyPanelControl.Translator, this, firstColumnID);
		}

		public override int GetNumChildren()
		{
			// For example, 3 parameters and 2 unmapped arguments give 5 children.
			return base.GetNumChildren() + GetNumUnmappedArguments();
		}

		public override DragonNet.Data CreateChildData(int index)
		{
			int numRegularParameters = base.GetNumChildren();

			// With 3 regular parameters, indices 0 to 2 come from the base class, and index 4 maps
			// to unmapped argument 4 - 3 = 1.
			if (index < numRegularParameters)
				return base.CreateChildData(index);
			else
				return GetUnmappedArgumentRowData(index - numRegularParameters);
		}

		#endregion

		#region DotNetParameterWndProcExtension

		public override void MessageItem(ref TIWMsg msg)
		{
			TextInputWindow.GetSink().Message(ref msg);
		}

		#endregion

		#region Helper functions

		public override string GetStringValue(TIWValueArgs args)
		{
			if (args.ColumnID == 0) {
				string memberName;
				// When the member name accessor gives no single value, the translated
				// MULTIPLE_VALUES text is shown in its place.
				if (!mCallAccessor.MemberNameAccessor.TryGetValue(out memberName))
					memberName = mParentPanel.Translator.Translate("MULTIPLE_VALUES", "PROPERTY_PANEL");
				return memberName;
			} else
				return base.GetStringValue(args);
		}

		#endregion
		#region Support classes

		class DotNetParameterIncompatibleRowData : IncompatibleItemRowData
		{
			string mIncompatibleParamsText;

			public DotNetParameterIncompatibleRowData(ITranslator translator, DragonNet.Data parent, int firstColumnID)
				: base(translator, parent, firstColumnID)
			{
				// The text is translated once, when the row is constructed, and
				// IncompatibleValuesText returns it from then on.
				mIncompatibleParamsText = translator.Translate("ADDITIONAL_INCOMPATIBLE_PARAMS", "STEP_MODULE_DOTNET_SETTINGS");
			}

			public override string IncompatibleValuesText
			{
				get { return mIncompatibleParamsText; }
			}
		}

		#endregion
	}
}
