/*
 * Computes a bit-flag status word for the LabVIEW module settings panel and supplies the row model
 * for its parameter tree. LVPanelState.UpdateState reads the selected steps, the combined module
 * accessors and the panel's path controls, and sets or clears each StatusFlags bit through
 * SetState and SetStatePair. GetState and Mask let callers query those bits. LVParameterRootData
 * builds LVParameterRowData rows, which map lookup strings and row indexes to child parameters,
 * with two extra leading rows for the real and imaginary parts of complex values, and choose per
 * column the cell binder and whether a cell is editable. Nested specifiers and helpers format
 * captions and directions with translated text and insert or delete array elements through the
 * parent parameter under an undo control.
 */
using Microsoft.Win32;
using NationalInstruments;
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.Interop.AdapterAPI;
using NationalInstruments.TestStand.SeqEdit.Support;
using NationalInstruments.TestStand.Shared.TSDotNetLib;
using ThemeServices = NationalInstruments.TestStand.Shared.TSDotNetLib.ThemeServices;
using NationalInstruments.TestStand.TSUtils;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace ModuleUI
{
	public partial class StepLVModuleSettingsCtrl : StepModuleSettingsCtrlBase, IHelpSupport
	{
		internal partial class LVPanelState
		{
			/// <summary>
			/// Recomputes every flag below from the current selection; LVNotResponding and
			/// LVRTENotFound are not touched here and change only through their own setters. The
			/// argument is passed on to the property node and class support queries.
			/// </summary>
			public virtual void UpdateState(bool useCachedLabVIEWFeatureSupportValue)
			{
				LabVIEWModuleCollection modules = this.mPanel.Modules;
				StepCollection selectedSteps = this.mPanel.SelectedSteps;
				LabVIEWCallTypes moduleCallType = this.mPanel.ModuleCallType;
				// Scratch holder reused for each accessor's combined Value; every read is
				// null-checked before ToString or a cast.
				object value = null;

				this.SetState(StepLVModuleSettingsCtrl.StatusFlags.ReadOnly, selectedSteps.EditManager.ReadOnly);

				value = modules.NodeLibraryNameAccessor.Value;
				// Set only for property node calls whose node library name is missing or differs
				// from CLASS_IDENTIFIER; for a VI or class member call it is always cleared.
				this.SetState(StepLVModuleSettingsCtrl.StatusFlags.PropertyNodeNotUsingLVClass, moduleCallType == LabVIEWCallTypes.PropertyNode && (value == null || value.ToString() != StepLVModuleSettingsCtrl.CLASS_IDENTIFIER));
				// For a VI call, NotVICall is cleared and the other two are set, so two of these
				// three bits are set for each of the three call types; any other call type sets
				// all three.
				this.SetState(StepLVModuleSettingsCtrl.StatusFlags.CallType_NotVICall, moduleCallType != LabVIEWCallTypes.VI);
				this.SetState(StepLVModuleSettingsCtrl.StatusFlags.CallType_NotClassMemberCall, moduleCallType != LabVIEWCallTypes.ClassMember);
				this.SetState(StepLVModuleSettingsCtrl.StatusFlags.CallType_NotPropertyNodeCall, moduleCallType != LabVIEWCallTypes.PropertyNode);

				// Project support
				bool bUsingProject = this.mPanel.LVProjectSupportIsEnabled();
				// Keeps ProjectInUse and ProjectNotInUse as exact complements.
				this.SetStatePair(StepLVModuleSettingsCtrl.StatusFlags.ProjectInUse, bUsingProject, StepLVModuleSettingsCtrl.StatusFlags.ProjectNotInUse);
				// Check if path is valid
				bool isValidProjPath = this.mPanel.mProjectPathControl.ContainsValidAbsolutePath && this.mPanel.mProjectPathControl.AbsolutePath.EndsWith("." + this.mPanel.Translator.Translate("LV_PROJECT_EXTENSION", "FLEXG_ADAPTER"));
				this.SetState(StepLVModuleSettingsCtrl.StatusFlags.InvalidProjectPath, !isValidProjPath);
				// InvalidProjectPath is set whenever the path is bad, but ProjectNotFound only
				// when project support is also enabled.
				this.SetState(StepLVModuleSettingsCtrl.StatusFlags.ProjectNotFound, bUsingProject && !isValidProjPath);

				bool isValidVIPath = this.mPanel.mVIPathControl.ContainsValidAbsolutePath;
				value = modules.VIPathAccessor.Value;
				string viPath = (value != null) ? value.ToString() : string.Empty;
				string llbPath;
				// Short-circuit means IsFileInLVLIBP is only consulted when the VI path control
				// holds a valid absolute path.
				bool isVIInPackedLibrary = isValidVIPath && this.mPanel.IsFileInLVLIBP(viPath, out llbPath);
				this.SetState(StepLVModuleSettingsCtrl.StatusFlags.VIInPackedLibrary, isVIInPackedLibrary);
				// Non-short-circuit & on two bools gives the same result as && here; both operands
				// are already computed.
				this.SetState(StepLVModuleSettingsCtrl.StatusFlags.VIInPackedLibraryWithoutProject, !bUsingProject & isVIInPackedLibrary);

				bool isValidClassPath = this.mPanel.mClassPathControl.ContainsValidAbsolutePath;
				value = modules.ClassPathAccessor.Value;
				string classPath = (value != null) ? value.ToString() : string.Empty;
				// Same packed-library test as for the VI path, applied to the class path; llbPath
				// is simply overwritten.
				bool isClassInPackedLibrary = isValidClassPath && this.mPanel.IsFileInLVLIBP(classPath, out llbPath);
				this.SetState(StepLVModuleSettingsCtrl.StatusFlags.VIInClassInPackedLibrary, isClassInPackedLibrary);
				this.SetState(StepLVModuleSettingsCtrl.StatusFlags.VIInClassInPackedLibraryWithoutProject, !bUsingProject & isClassInPackedLibrary);

				// Determine if the LabVIEW version supports property nodes
				bool bSupported = false;
				// bSupported is reset to false before each query, so if the call leaves it
				// unchanged the flag reports "not supported".
				this.mPanel.GetPropertyNodeSupport(useCachedLabVIEWFeatureSupportValue, ref bSupported);
				this.SetState(StepLVModuleSettingsCtrl.StatusFlags.LVVersion_PropertyNodeNotSupported, !bSupported);

				// Determine if the LabVIEW version supports classes
				bSupported = false;
				this.mPanel.GetClassSupport(useCachedLabVIEWFeatureSupportValue, ref bSupported);
				this.SetState(StepLVModuleSettingsCtrl.StatusFlags.LVVersion_ClassNotSupported, !bSupported);

				// Check to see if the path is valid
				isValidClassPath = this.mPanel.mClassPathControl.ContainsValidAbsolutePath;
				// Re-reads the class path control; the result matches the value read earlier since
				// nothing between changes the control.
				this.SetState(StepLVModuleSettingsCtrl.StatusFlags.InvalidClassPath, !isValidClassPath);

				// Check if the member is valid
				bool isInvalidClassMember = this.mPanel.mMemberNameComboBox.Text.Length == 0;
				// Based only on whether the member combo box text is empty, regardless of call
				// type.
				this.SetState(StepLVModuleSettingsCtrl.StatusFlags.InvalidClassMember, isInvalidClassMember);

				// A property node call never counts as a valid VI, so InvalidVIPath is always set
				// for it; e.g. ClassMember with a valid class path but an empty member name also
				// sets it.
				bool isValidVI = (moduleCallType == LabVIEWCallTypes.VI && isValidVIPath) ||
								 (moduleCallType == LabVIEWCallTypes.ClassMember && isValidClassPath && !isInvalidClassMember);
				this.SetState(StepLVModuleSettingsCtrl.StatusFlags.InvalidVIPath, !isValidVI);

				value = modules.HelpFilePathAccessor.Value;
				string helpFile = (value != null) ? value.ToString() : string.Empty;
				value = modules.HelpContextAccessor.Value;
				string helpContext = (value != null) ? value.ToString() : string.Empty;
				// Documentation counts as missing if either the help file or the help context is
				// empty or null.
				this.SetState(StepLVModuleSettingsCtrl.StatusFlags.NoVIHelpDocumentation, string.IsNullOrEmpty(helpFile) || string.IsNullOrEmpty(helpContext));

				value = modules.VITypeAccessor.Value;
				bool isVIx = (value != null) && ((LabVIEWVITypes)value == LabVIEWVITypes.vitExpress);
				this.SetStatePair(StepLVModuleSettingsCtrl.StatusFlags.ContainsExpressVI, isVIx, StepLVModuleSettingsCtrl.StatusFlags.NoExpressVI);

				bool canCreateCode;
				// CannotCreateCode becomes the negation of whatever TryGetValue writes to
				// canCreateCode.
				selectedSteps.CanCreateCodeAccessor.TryGetValue<bool>(out canCreateCode);
				this.SetState(StepLVModuleSettingsCtrl.StatusFlags.CannotCreateCode, !canCreateCode);

				bool isMultipleStepsSelected = selectedSteps.Count > 1;
				this.SetState(StepLVModuleSettingsCtrl.StatusFlags.MultipleStepsSelected, isMultipleStepsSelected);

				bool canEditCode;
				selectedSteps.CanEditCodeAccessor.TryGetValue<bool>(out canEditCode);
				this.SetState(StepLVModuleSettingsCtrl.StatusFlags.CannotEditCode, !canEditCode);

				// A null combined call type value sets this flag.
				this.SetState(StepLVModuleSettingsCtrl.StatusFlags.MultipleDifferentCallTypesSelected, modules.CallTypeAccessor.Value == null);

				// Example: ClassMember call, two steps with the same class path but different call
				// names gives a null CallNameAccessor value, so this flag is set while
				// MultipleClassPathSelected below stays cleared.
				bool isMultipleViPathSelected = (moduleCallType == LabVIEWCallTypes.VI && isMultipleStepsSelected && modules.VIPathAccessor.Value == null) ||
												(moduleCallType == LabVIEWCallTypes.ClassMember && isMultipleStepsSelected && (modules.ClassPathAccessor.Value == null || modules.CallNameAccessor.Value == null));
				this.SetState(StepLVModuleSettingsCtrl.StatusFlags.MultipleVIPathSelected, isMultipleViPathSelected);

				bool isMultipleClassPathSelected = moduleCallType == LabVIEWCallTypes.ClassMember && isMultipleStepsSelected && modules.ClassPathAccessor.Value == null;
				this.SetState(StepLVModuleSettingsCtrl.StatusFlags.MultipleClassPathSelected, isMultipleClassPathSelected);

				// Project support
				bool isMultipleProjPathSelected = isMultipleStepsSelected && modules.ProjectPathAccessor.Value == null;
				this.SetState(StepLVModuleSettingsCtrl.StatusFlags.MultipleProjectPathSelected, isMultipleProjPathSelected);

				// The adapter is looked up by key name on every update.
				LabVIEWAdapter engine = this.mPanel.Engine.GetAdapterByKeyName("G Flexible VI Adapter") as LabVIEWAdapter;
				this.SetState(StepLVModuleSettingsCtrl.StatusFlags.LVServerNotAnEditor, !engine.IsCurrentLabVIEWServerAnEditor);

				// Short-circuit guarantees selectedSteps[0] is only read when exactly one step is
				// selected.
				bool isPropertyNodeCallWithViSelected = moduleCallType == LabVIEWCallTypes.PropertyNode && selectedSteps.Count == 1 && mPanel.ModuleContainsVI((selectedSteps[0].Module) as LabVIEWModule);
				this.SetState(StepLVModuleSettingsCtrl.StatusFlags.NoPropertyNodeVI, !isPropertyNodeCallWithViSelected);

				// VILaunchable is set when AllowEditingVI returns false.
				this.SetState(StepLVModuleSettingsCtrl.StatusFlags.VILaunchable, !this.mPanel.AllowEditingVI());

				// Scans the per-step values and stops at the first non-empty host; an all-empty or
				// empty list leaves the flag cleared.
				var valueList = modules.RemoteHostAccessor.GetValues();
				var isContainsRemoteHostValue = false;
				foreach (string hostValue in valueList)
				{
					if (!string.IsNullOrEmpty(hostValue))
					{
						isContainsRemoteHostValue = true;
						break;
					}
				}
				this.SetState(StepLVModuleSettingsCtrl.StatusFlags.ContainsRemoteHost, isContainsRemoteHostValue);
			}

			/// <summary>
			/// Set only from outside UpdateState, so the value persists across updates until
			/// changed here.
			/// </summary>
			public void SetLVNotResponding(bool state)
			{
				this.SetState(StepLVModuleSettingsCtrl.StatusFlags.LVNotResponding, state);
			}

			public void SetLVRTENotFound(bool state)
			{
				this.SetState(StepLVModuleSettingsCtrl.StatusFlags.LVRTENotFound, state);
			}

			/// <summary>
			/// ORs the bits in to set and ANDs with the complement to clear, leaving all other bits
			/// unchanged.
			/// </summary>
			protected void SetState(StepLVModuleSettingsCtrl.StatusFlags flag, bool state)
			{
				if (state)
				{
					this.mCurrentState |= flag;
				}
				else
				{
					this.mCurrentState &= ~flag;
				}
			}

			/// <summary>
			/// Sets primaryFlag to primaryState and complementaryFlag to its opposite, so exactly
			/// one of the pair is set afterwards.
			/// </summary>
			private void SetStatePair(StepLVModuleSettingsCtrl.StatusFlags primaryFlag, bool primaryState, StepLVModuleSettingsCtrl.StatusFlags complementaryFlag)
			{
				this.SetState(primaryFlag, primaryState);
				this.SetState(complementaryFlag, !primaryState);
			}

			public bool GetState(StepLVModuleSettingsCtrl.StatusFlags flag)
			{
				// True if any bit of flag is set, which matters when flag combines several bits.
				return (this.mCurrentState & flag) != 0;
			}

			/// <summary>
			/// Returns only the current bits that are also in mask; e.g. ReadOnly plus
			/// MultipleStepsSelected masked with ReadOnly yields just ReadOnly.
			/// </summary>
			public StepLVModuleSettingsCtrl.StatusFlags Mask(StepLVModuleSettingsCtrl.StatusFlags mask)
			{
				return this.mCurrentState & mask;
			}
		} // class LVPanelState

		/// <summary>
		/// Its only override makes every top-level row an LVParameterRowData whose parent is this
		/// root.
		/// </summary>
		private class LVParameterRootData : ParameterArrayRootData
		{
			public LVParameterRootData(CommonLabVIEWPropertyPanelManager propertyPanelManager) : base(propertyPanelManager)
			{
			}

			protected override DragonNet.Data CreateRowData(IPropertyObjectAccessor rowPropertyAccessor)
			{
				return new StepLVModuleSettingsCtrl.LVParameterRowData(rowPropertyAccessor, this);
			}
		} // class LVParameterRootData

		private class LVParameterRowData : ParameterArrayRowData
		{
			public LVParameterRowData(IPropertyObjectAccessor rowPropertySource, DragonNet.Data parentData) : base(rowPropertySource, parentData)
			{
			}

			public StepLVModuleSettingsCtrl.LVParameterRowData GetParentLVData()
			{
				// Returns null for top-level rows, since their parent is the root data, which is
				// not an LVParameterRowData.
				return this.GetParentData() as StepLVModuleSettingsCtrl.LVParameterRowData;
			}

			private LabVIEWParameterAccessor ParameterAccessor
			{
				get { return this.PropertyObjectAccessor as LabVIEWParameterAccessor; }
			}

			public IPropertyValueAccessor CaptionAccessor
			{
				get { return this.ParameterAccessor.ParameterCaptionAccessor;  }
			}

			public IPropertyValueAccessor UseDefaultValueAccessor
			{
				get { return this.ParameterAccessor.UseDefaultValueAccessor; }
			}

			public IPropertyValueAccessor CategoryAccessor
			{
				get { return this.ParameterAccessor.CategoryAccessor; }
			}

			public IPropertyValueAccessor TypeAccessor
			{
				get { return this.ParameterAccessor.TypeAccessor; }
			}

			public IPropertyValueAccessor ValueExprAccessor
			{
				get { return this.ParameterAccessor.ValueExprAccessor; }
			}

			public LabVIEWParametersCollection Elements
			{
				get { return this.ParameterAccessor.Elements; }
			}

			public int DefaultArraySize
			{
				get { return LVParameterUtils.GetDefaultArraySize(this.ParameterAccessor); }
			}

			public override void Expand()
			{
				// Expansion proceeds only if the changing event returns true; the changed event
				// then reports the new expanded state.
				if (this.PropertyPanelManager.PropertyPanelControl.RaiseExpandStateChanging(this, this.IsExpanded()))
				{
					base.Expand();
					this.PropertyPanelManager.PropertyPanelControl.RaiseExpandStateChanged(this, this.IsExpanded());
				}
			}

			public override int GetNumChildren()
			{
				// GetChildCount already adds the two complex part rows, so a complex array with no
				// elements returns 2 and skips the default size.
				int numChildren = this.GetChildCount();
				// Example: an array using its default value with no elements yet and a default
				// size of 5 reports 5 children although GetChildCount returns 0.
				if (numChildren == 0 && this.IsArray && LVParameterUtils.GetUseDefaultValue(this.ParameterAccessor))
				{
					// the array elements have not been created yet, so
					// display the implied number of elements.
					numChildren = this.DefaultArraySize;
				}

				return numChildren;
			}

			public bool CreateDefaultArrayElements()
			{
				bool proceedWithCreation = true;

				int defaultArraySize = this.DefaultArraySize;
				// Above the threshold the user must confirm; the Yes/No prompt defaults to No, so
				// pressing Enter cancels creation.
				if (defaultArraySize > StepLVModuleSettingsCtrl.sMaxNumberOfArrayElementsToCreateByDefault)
				{
					string questionMsg = this.PropertyPanelManager.PropertyPanelControl.Translator.Translate("EXPANDING_ARRAY_WARNING", "FLEXG_ADAPTER");
					string questionCaption = this.PropertyPanelManager.PropertyPanelControl.Translator.Translate("CREATE_DEFAULT_ARRAY_ELEMENTS_CAPTION");
					// %1 is replaced by the threshold and %2 by the actual default array size.
					questionMsg = questionMsg.Replace("%1", MiscUtil.IntToString(StepLVModuleSettingsCtrl.sMaxNumberOfArrayElementsToCreateByDefault, true)).Replace("%2", MiscUtil.IntToString(defaultArraySize, true));
					DialogResult response = MessageBox.Show(questionMsg, questionCaption, MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2);

					proceedWithCreation = response == DialogResult.Yes;
				}

				if (proceedWithCreation)
				{
					// Creation goes through an undo control with the same caption; the result is
					// false if the user declined or the invoker reports failure.
					IUndoControl undoControl = this.GetExpandControl(this.PropertyPanelManager.PropertyPanelControl.Translator.Translate("CREATE_DEFAULT_ARRAY_ELEMENTS_CAPTION"));
					proceedWithCreation = this.ParameterAccessor.CreateDefaultArrayElementsInvoker.Invoke(undoControl);
				}

				return proceedWithCreation;
			}

			public LabVIEWParameterCategories Category
			{
				get
				{
					// Unlike the category checks below, this casts without a null check.
					return (LabVIEWParameterCategories)this.CategoryAccessor.Value;
				}
			}

			public bool IsArray
			{
				get
				{
					// A null category counts as not an array; the nine listed categories include
					// ComplexArray, so complex arrays pass this test too.
					object value = this.CategoryAccessor.Value;
					if (value != null)
					{
						LabVIEWParameterCategories category = (LabVIEWParameterCategories)value;
						return category == LabVIEWParameterCategories.BooleanArrayType ||
								category == LabVIEWParameterCategories.NumericArray ||
								category == LabVIEWParameterCategories.ComplexArray ||
								category == LabVIEWParameterCategories.StringArray ||
								category == LabVIEWParameterCategories.EnumArray ||
								category == LabVIEWParameterCategories.WaveformArray ||
								category == LabVIEWParameterCategories.DigitalWaveformArray ||
								category == LabVIEWParameterCategories.TimestampArray ||
								category == LabVIEWParameterCategories.DigitalDataArray;
					}

					return false;
				}
			}

			public bool IsWaveformArray
			{
				get
				{
					object categoryValue = this.CategoryAccessor.Value;
					// Requires both the WaveformArray category and one of the four waveform types.
					if (categoryValue != null && ((LabVIEWParameterCategories)categoryValue == LabVIEWParameterCategories.WaveformArray) && this.TypeAccessor.Value != null)
					{
						LabVIEWParameterTypes typeValue = (LabVIEWParameterTypes)this.TypeAccessor.Value;
						return typeValue == LabVIEWParameterTypes.WaveformType ||
								typeValue == LabVIEWParameterTypes.WaveformPointerType ||
								typeValue == LabVIEWParameterTypes.DigitalWaveformType ||
								typeValue == LabVIEWParameterTypes.DigitalWaveformPointerType;
					}

					return false;
				}
			}

			public bool IsCluster
			{
				get
				{
					return this.Category == LabVIEWParameterCategories.Cluster;
				}
			}

			public bool IsComplexArray
			{
				get
				{
					object value = this.CategoryAccessor.Value;
					return value != null && ((LabVIEWParameterCategories)value == LabVIEWParameterCategories.ComplexArray);
				}
			}

			public bool IsComplex
			{
				get
				{
					object value = this.CategoryAccessor.Value;
					return value != null && (LabVIEWParameterCategories)value == LabVIEWParameterCategories.Complex;
				}
			}

			/// <summary>
			/// Resolves a lookup string to a child row index; for multi-dimensional arrays the
			/// leading index group is parsed here, and otherwise or on failure the base class
			/// parses the whole string.
			/// </summary>
			private int GetArrayElementRowIndex(String lookupString, out String remainingLookupString)
			{
				int rowIndex = -1;
				remainingLookupString = lookupString;

				int numArrayDimensions = 0;
				if (this.IsArray && this.ParameterAccessor.ArrayDimensionsAccessor.TryGetValue<int>(out numArrayDimensions) && numArrayDimensions > 1)
				{
					// array is multi-dimensional, so the child index needs to be parsed from
					// firstIndex.secondIndex...
					String childArrayLookupString = this.PropertyPanelManager.ChildArrayLookupString;
					if (MiscUtil.LookupStringStartsWith(lookupString, childArrayLookupString))
					{
						remainingLookupString = lookupString.Substring(childArrayLookupString.Length);
						// Example: a remainder of "[1][2].Foo" yields firstIndex "[1][2]" and
						// leaves "Foo" as the remaining lookup string.
						if (remainingLookupString[0] == '[' && remainingLookupString.IndexOf('.') > 0)
						{
							String firstIndex = remainingLookupString.Substring(0, remainingLookupString.IndexOf('.'));
							remainingLookupString = remainingLookupString.Substring(remainingLookupString.IndexOf('.') + 1);
							// Only the first selected object is used to compute the flat array
							// offset.
							IEnumerator en = this.PropertyObjectAccessor.SelectedObjects.GetEnumerator();
							if (en.MoveNext())
							{
								PropertyObject pobj = en.Current as PropertyObject;
								try
								{
									// A COMException is swallowed, leaving rowIndex at -1 so the
									// fallback below runs.
									rowIndex = pobj.GetArrayOffset(childArrayLookupString, 0, firstIndex);
								}
								catch (COMException)
								{
								}
							}
						}
					}
				}

				if (rowIndex == -1)
				{
					// The base call rewrites remainingLookupString from the original lookup
					// string, discarding any partial parse above.
					rowIndex = base.GetRowIndexFromLookupString(lookupString, out remainingLookupString);
				}

				return rowIndex;
			}

			/// <summary>
			/// For complex values rows 0 and 1 are the real and imaginary parts and array elements
			/// follow from row 2; this numbering must match CreateChildData and GetChildCount.
			/// </summary>
			protected override int GetRowIndexFromLookupString(String lookupString, out String remainingLookupString)
			{
				int rowIndex;

				if (this.IsComplex || this.IsComplexArray)
				{
					if (MiscUtil.LookupStringStartsWith(lookupString, "ComplexParts.Real."))
					{
						remainingLookupString = lookupString.Substring("ComplexParts.Real.".Length);
						rowIndex = 0;
					}
					else if (MiscUtil.LookupStringStartsWith(lookupString, "ComplexParts.Imaginary."))
					{
						remainingLookupString = lookupString.Substring("ComplexParts.Imaginary.".Length);
						rowIndex = 1;
					}
					else
					{
						rowIndex = GetArrayElementRowIndex(lookupString, out remainingLookupString);
						if (rowIndex >= 0)
						{
							// Example: element index 3 becomes row 5; a -1 (not found) is left
							// unshifted.
							rowIndex += 2;
						}
					}
				}
				else
				{
					rowIndex = GetArrayElementRowIndex(lookupString, out remainingLookupString);
				}

				return rowIndex;
			}

			public override DragonNet.Data CreateChildData(int rowIndex)
			{
				// Mirrors GetRowIndexFromLookupString: rows 0 and 1 are the parts and row 5 maps
				// back to Elements[3].
				if (this.IsComplexArray || this.IsComplex)
				{
					LabVIEWParameterAccessor parameterAccessor = this.PropertyObjectAccessor as LabVIEWParameterAccessor;

					if (rowIndex == 0)
					{
						return new StepLVModuleSettingsCtrl.LVParameterRowData(parameterAccessor.ComplexRealPartAccessor, this);
					}
					else if (rowIndex == 1)
					{
						return new StepLVModuleSettingsCtrl.LVParameterRowData(parameterAccessor.ComplexImaginaryPartAccessor, this);
					}
					else
					{
						rowIndex -= 2;
					}
				}

				return new StepLVModuleSettingsCtrl.LVParameterRowData(this.Elements[rowIndex], this);
			}

			public override int GetChildCount()
			{
				int count = this.Elements.Count;
				if (this.IsComplex || this.IsComplexArray)
				{
					count += 2;
				}

				return count;
			}

			/// <summary>
			/// Replaces the column's binder in three cases and otherwise falls back to the base
			/// binder for the requested column.
			/// </summary>
			protected override PropertyPanelCell GetPropertyCellBinder(int columnId)
			{
				LabVIEWParameterCategories cat = this.Category;
				switch ((ColumnId)columnId)
				{
					case ColumnId.Type:
						{
							LabVIEWParameterTypes paramType = LabVIEWParameterTypes.None;
							object obj = this.TypeAccessor.Value;
							if (obj != null)
							{
								paramType = (LabVIEWParameterTypes)this.TypeAccessor.Value;
							}
							switch (cat)
							{
								case LabVIEWParameterCategories.BooleanType:
									// Example: a Boolean typed neither as refnum nor variant,
									// whose parent is not an array, uses the String column binder;
									// as an array element it keeps the default Type binder.
									if ((obj == null || (paramType != LabVIEWParameterTypes.RefnumType &&
															paramType != LabVIEWParameterTypes.VariantType)) &&
										(this.GetParentLVData() == null || !this.GetParentLVData().IsArray))
									{
										return GetPropertyCellBinder(ColumnId.String);
									}
									else
									{
										break;
									}

								case LabVIEWParameterCategories.BooleanArrayType:
									if (obj == null || (paramType != LabVIEWParameterTypes.RefnumType &&
															paramType != LabVIEWParameterTypes.VariantType))
									{
										return GetPropertyCellBinder(ColumnId.StringArray);
									}
									else
									{
										break;
									}
							}
						}
						break;

					case ColumnId.Value:
						if (cat == LabVIEWParameterCategories.Complex ||
							cat == LabVIEWParameterCategories.ComplexArray)
						{
							// Complex scalars and complex arrays both edit their Value through the
							// Complex binder.
							return GetPropertyCellBinder(ColumnId.Complex);
						}
						break;
				}

				return base.GetPropertyCellBinder(columnId);
			}

			/// <summary>
			/// Checks run in order: hard locks on error and TI element parameters, then
			/// restrictions imposed by the parent row, then restrictions on top-level rows, and
			/// finally the base result.
			/// </summary>
			public override bool GetEnabled(int columnId)
			{
				LabVIEWParameterCategories cat = this.Category;
				if (this.TypeAccessor.Value != null)
				{
					// TIElementType parameters are locked unless the category is ClusterElement or
					// DigitalWaveformArray.
					if (cat == LabVIEWParameterCategories.ErrorType ||
						(((LabVIEWParameterTypes)this.TypeAccessor.Value) == LabVIEWParameterTypes.TIElementType &&
						cat != LabVIEWParameterCategories.ClusterElement &&
						cat != LabVIEWParameterCategories.DigitalWaveformArray))
					{
						// cannot modify these values at all
						return false;
					}
				}

				DragonNet.Data parentData = this.GetParentData();
				if (parentData != null && parentData is StepLVModuleSettingsCtrl.LVParameterRowData)
				{
					StepLVModuleSettingsCtrl.LVParameterRowData parentLVData = parentData as StepLVModuleSettingsCtrl.LVParameterRowData;
					String arrayOrClusterValueExpression = parentLVData.ValueExprAccessor.Value as String;
					if (parentLVData.IsArray)
					{
						// if array and element has value expression then cannot modify default value field
						if (parentLVData.IsComplexArray)
						{
							// Child rows 0 and 1 of a complex array are its real and imaginary
							// parts, per the numbering in CreateChildData.
							StepLVModuleSettingsCtrl.LVParameterRowData complexRealPart = parentLVData.GetChild(0) as StepLVModuleSettingsCtrl.LVParameterRowData;
							StepLVModuleSettingsCtrl.LVParameterRowData complexImaginaryPart = parentLVData.GetChild(1) as StepLVModuleSettingsCtrl.LVParameterRowData;
							// Only array element rows take the parent's expression from the parts,
							// real part first and the imaginary part if the real one is empty.
							if (this != complexRealPart && this != complexImaginaryPart)
							{
								arrayOrClusterValueExpression = complexRealPart.ValueExprAccessor.Value as String;
								if (arrayOrClusterValueExpression == String.Empty)
								{
									arrayOrClusterValueExpression = complexImaginaryPart.ValueExprAccessor.Value as String;
								}
							}
						}

						// An array parent with a value expression that is not using its default
						// value locks every column of its elements.
						if (arrayOrClusterValueExpression != String.Empty && !LVParameterUtils.GetUseDefaultValue(parentLVData.ParameterAccessor))
						{
							return false;
						}
					}

					switch (columnId)
					{
						// Name and Direction stay editable even when the parent cluster has a
						// value expression.
						case ((Int32)ColumnId.Name):
						case ((Int32)ColumnId.Direction):
							break;

						default:
							if (parentLVData.IsCluster && !String.IsNullOrEmpty(arrayOrClusterValueExpression))
							{
								// if the parent cluster has a value expression, then user can't edit this cell
								return false;
							}
							break;
					}

					// Recursing up the parent chain means a disabled ancestor disables the same
					// column in all its descendants.
					if (!parentLVData.GetEnabled(columnId))
					{
						return false;
					}
				}
				else
				{
					if (this.TypeIsTestData())
					{
						// test data not supported, so cannot modify any cells
						return false;
					}
					else if (this.IsWaveformArray && ((int)this.ParameterAccessor.ArrayDimensionsAccessor.Value) != 1)
					{
						return false;
					}
				}

				return base.GetEnabled(columnId);
			}

			private bool TypeIsTestData()
			{
				// Checks every value across the selected steps; one TDMS file refnum type is
				// enough to report true.
				foreach (Object obj in this.TypeAccessor.GetValues())
				{
					LabVIEWParameterTypes type = (LabVIEWParameterTypes)obj;
					if (type == LabVIEWParameterTypes.TDMSFileRefnumType)
					{
						return true;
					}
				}
				return false;
			}

			public override void GetTextAttributes(DragonNet.TIWTextAttributes textAttr)
			{
				base.GetTextAttributes(textAttr);

				if (textAttr.ColumnID == (int)ColumnId.Value)
				{
					String valueExpr;
					this.ValueExprAccessor.TryGetValue<String>(out valueExpr);

					bool useDefaultValue;
					this.UseDefaultValueAccessor.TryGetValue<bool>(out useDefaultValue);

					// The Value text turns the error color only when the parameter is not using
					// its default and the expression equals the translated unspecified-argument
					// placeholder.
					if (!useDefaultValue && valueExpr == this.PropertyPanelManager.PropertyPanelControl.Translator.Translate("STEP_DESC_UNSPECIFIED_ARG", "FLEXG_ADAPTER"))
					{
						textAttr.color = ThemeServices.UITheme.ErrorTextForegroundColor;
					}
				}
			}
		} // class LVParameterRowData

		private class ParameterParameterCaptionPropertySpecifier : LabVIEWParameterParameterCaptionPropertySpecifier
		{
			private ITranslator mTranslator;

			public ParameterParameterCaptionPropertySpecifier(ITranslator translator)
			{
				this.mTranslator = translator;
			}

			public override Object GetValue(Object paramObject)
			{
				LVParameter param = this.GetLabVIEWParameter(paramObject);
				String result = param.ParameterCaption;
				// Array bounds are appended to the caption unless the parameter has no parent or
				// its parent is named "ComplexParts".
				if (param.IsArray)
				{
					PropertyObject parent = param.AsPropertyObject().Parent;
					if (parent != null && parent.Name != "ComplexParts")
					{
						result += " " + LVParameterUtils.GetArrayBoundsDisplayString(param, this.mTranslator);
					}
				}

				return result;
			}
		} // class ParameterParameterCaptionPropertySpecifier

		private class ParameterDirectionPropertySpecifier : LabVIEWParameterDirectionPropertySpecifier
		{
			/// <summary>
			/// Translated once in the constructor and reused for every cell value.
			/// </summary>
			private String directionIn;
			private String directionOut;
			private String directionDefault;

			public ParameterDirectionPropertySpecifier(ITranslator translator)
			{
				this.directionIn = translator.Translate("PARAMETER_DIRECTION_IN", "FLEXG_ADAPTER");
				this.directionOut = translator.Translate("PARAMETER_DIRECTION_OUT", "FLEXG_ADAPTER");
				this.directionDefault = translator.Translate("PARAMETER_DIRECTION_DEFAULT", "FLEXG_ADAPTER");
			}

			public String ConvertDirection(LabVIEWParameterDirections direction)
			{
				switch (direction)
				{
					case LabVIEWParameterDirections.DIR_IN:
						return this.directionIn;

					case LabVIEWParameterDirections.DIR_OUT:
						return this.directionOut;

					default:
						// Directions other than In and Out display as an empty string.
						return String.Empty;
				}
			}

			public override Object GetValue(Object paramObject)
			{
				LabVIEWParameterDirections direction = this.GetLabVIEWParameter(paramObject).Direction;
				// A node using its default value shows the default label regardless of its actual
				// direction.
				if (this.GetLabVIEWParameter(paramObject).IsNodeUsingDefault())
				{
					return this.directionDefault;
				}
				else
				{
					return this.ConvertDirection(direction);
				}
			}
		} // class ParameterDirectionPropertySpecifier

		private partial class ParameterTypeCellBinder : VariableImageTextButtonPropertyPanelCellBinder
		{
			private StepLVModuleSettingsCtrl mParentControl;

			public ParameterTypeCellBinder(StepLVModuleSettingsCtrl parentControl, IPropertySpecifier propertySpecifier, String commandDescription)
			: base(propertySpecifier, commandDescription)
			{
				this.mParentControl = parentControl;
			}

			private ITranslator Translator
			{
				get { return this.mParentControl.Translator; }
			}

			private static LabVIEWParameterAccessor GetParameterAccessor(IPropertySource propertySource)
			{
				return propertySource as LabVIEWParameterAccessor;
			}

			private static bool DeleteArrayElement(IUndoControl control, LabVIEWParameterAccessor parameterAccessor)
			{
				// Removes the element at this parameter's own index from its parent; returns false
				// without acting when there is no parent parameter.
				int ixNode = parameterAccessor.Index;

				LabVIEWParameterAccessor parentParameter = parameterAccessor.ParentParameter;
				return (parentParameter != null) && parentParameter.DeleteArrayElementInvoker.Invoke(control, ixNode);
			}

			private static bool InsertArrayElement(IUndoControl control, LabVIEWParameterAccessor parameterAccessor)
			{
				// Inserts after this element; e.g. index 2 inserts before index 3, so the new
				// element becomes index 3.
				int ixNodeInsertBefore = parameterAccessor.Index + 1;

				LabVIEWParameterAccessor parentParameter = parameterAccessor.ParentParameter;
				return (parentParameter != null) && parentParameter.InsertArrayElementInvoker.Invoke(control, ixNodeInsertBefore);
			}
		} // class ParameterTypeCellBinder

	} // class StepLVModuleSettingsCtrl

} // namespace ModuleUI
