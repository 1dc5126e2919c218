/*
 * Lets the user pick the code module for an analyzer module: a file path, plus either a DLL
 * function, a .NET class and method, a LabVIEW run-time-engine flag, or a LabVIEW NXG module name,
 * depending on the file. The path's extension, and for .dll whether the file is a .NET assembly,
 * sets a mode. The mode chooses the adapter, the icon, which fields are visible, and how the combo
 * boxes are filled through the matching TestStand adapter. Initialize must run first; it loads an
 * existing module's values, and path-change events are ignored until it finishes. Each edit reruns
 * UpdateErrorProviders, which sets an error on at most one control, and ApplyChanges writes the
 * current selection back to a module.
 */
namespace AnalyzerUI
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using System.IO;
    using NationalInstruments.TestStand.Interop.UI.Support;
    using NationalInstruments.TestStand.SeqEdit.Support;
    using NationalInstruments.TestStand.Interop.API;
    using NationalInstruments.TestStand.Interop.AdapterAPI;
    using NationalInstruments.TestStand.Interop.SequenceAnalyzer;
    using NationalInstruments.TestStand.TSUtils;

	/// <summary>
	/// Summary description for SpecifyModule.
	/// </summary>
	public class SpecifyModuleControl : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.Label mFunctionLabel;
		private System.Windows.Forms.PictureBox mPictureBox;
		private System.Windows.Forms.Label mPathLabel;
		/// <summary>
		/// Holds the module file. Its extension drives mode detection, and its absolute path is the
		/// file the adapters read to list functions, classes, methods or project items.
		/// </summary>
		private NationalInstruments.TestStand.SeqEdit.Support.PathControl mPathControl;
		private NationalInstruments.TestStand.SeqEdit.Support.TSErrorProvider mErrorProvider;
		/// <summary>
		/// Shown only in Dll mode. Items show a function's unique display name and carry its symbol
		/// name as their value, and the user may also type free text.
		/// </summary>
		private NationalInstruments.TestStand.SeqEdit.Support.TSComboBox mFunctionNameComboBox;
		private System.Windows.Forms.CheckBox mUseLVRTECheckBox;
		private System.Windows.Forms.Label mUseLVRTELabel;
		/// <summary>
		/// Shown only in DotNet mode. Each item's value is the full class name. Index 0 may hold a
		/// TSComboBoxInvalidItem for a stored class that the assembly no longer lists.
		/// </summary>
		private NationalInstruments.TestStand.SeqEdit.Support.TSComboBox mClassNameComboBox;
		/// <summary>
		/// Shown only in DotNet mode. Each item's value is a member signature, and index 0 may hold
		/// a TSComboBoxInvalidItem, as in the class list.
		/// </summary>
		private NationalInstruments.TestStand.SeqEdit.Support.TSComboBox mMethodNameComboBox;
		private System.Windows.Forms.Label mClassLabel;
		private System.Windows.Forms.Label mMethodLabel;
		private NationalInstruments.TestStand.SeqEdit.Support.TSLabel mModuleNameLabel;
        private NationalInstruments.TestStand.SeqEdit.Support.TSComboBox mModuleNameCombobox;

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

        /// <summary>
        /// The kind of module the current path points to, as decided by UpdateMode from the path's
        /// extension. None means no supported module is specified.
        /// </summary>
        enum ModuleMode
        {
            None,
            Dll,
            LabVIEW,
            DotNet,
            LabVIEWNXG
        }

        /// <summary>
        /// Every fill, select and get method checks this mode first and does nothing, or returns an
        /// empty string, when its own mode is not active.
        /// </summary>
        ModuleMode mMode = ModuleMode.None;
        bool mReadOnly = false;
        /// <summary>
        /// Passed to NewAnalyzerModule, so that validation builds a scratch module of the same type
        /// as the one being edited.
        /// </summary>
        ModuleType mModuleType;
        /// <summary>
        /// Stays false until the end of Initialize. The path-changed and function-changed handlers
        /// check it so that they do nothing during setup.
        /// </summary>
        bool mInitialized;
		
		public SpecifyModuleControl()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		/// <summary>
		/// Sets up the path dialog, the error icons and localization, then loads the given module,
		/// which may be null for a blank control. The path must be set before UpdateMode, because
		/// the mode comes from the path. UpdateMode must run before the Select calls, because it
		/// fills the lists those calls search.
		/// </summary>
		public void Initialize(AnalyzerModule module, ModuleType moduleType)
		{
            mModuleType = moduleType;

            // initialize the path control
            string filter = "%1 (*.dll;*.vi;*.llb;*.lvlibp;*.lvproject)|*.dll;*.vi;*.llb;*.lvlibp;*.lvproject||";
            filter = filter.Replace("%1", LocalizeString("MODULE_FILES"));
            mPathControl.FileDialogOptions.Filter = filter;
            mPathControl.FileDialogOptions.DefaultExt = "dll";
            mPathControl.FileDialogOptions.FileMustExist = true;
            // Extra dialog flags, combined with bitwise OR and passed through as they are.
            mPathControl.FileDialogOptions.AdditionalFlags = 32 | 256;

            var translator = Utilities.GetTranslator(ResourceString);
            mPathControl.Initialize(translator, new InitData());

			// Initialize the error provider
            mErrorProvider.Initialize(translator);
            mErrorProvider.SetIconAlignment(mPathControl, ErrorIconAlignment.BottomLeft);
			mErrorProvider.SetIconAlignment(mFunctionNameComboBox, ErrorIconAlignment.MiddleLeft);
			mErrorProvider.SetIconAlignment(mClassNameComboBox, ErrorIconAlignment.MiddleLeft);
			mErrorProvider.SetIconAlignment(mMethodNameComboBox, ErrorIconAlignment.MiddleLeft);
			mErrorProvider.SetIconPadding(mFunctionNameComboBox, 4);
			mErrorProvider.SetIconPadding(mPathControl, 4);
			mErrorProvider.SetIconPadding(mClassNameComboBox, 4);
			mErrorProvider.SetIconPadding(mMethodNameComboBox, 4);

			// Localize the UI
            Utilities.LocalizeStrings(this, ResourceString);

			// Initialize the module path and use RTE flag.
			if (module != null)
			{
				mUseLVRTECheckBox.Checked = module.RunInLabVIEWRunTimeEngine;
				// Any AbsolutePathChanged raised by this assignment is ignored because
				// mInitialized is still false. UpdateMode below does the same work once, in order.
				mPathControl.RelativePath = module.Path;
			}

			UpdateMode();

			if (module != null)
			{
                // The class must be selected before the method list is filled, because the methods
                // are read from the selected class. Both SelectMethod and SelectFunction get
                // module.Function, and only the one whose mode is active uses it.
                SelectClass(module.ClassName);
				FillMethodNameComboBox();
				SelectMethod(module.Function);
				SelectFunction(module.Function);
                SelectModuleName(module.ModuleName);
            }

			UpdateErrorProviders();

            // Set initialized flag last
            mInitialized = true;
		}

		private static string ResourceString
		{
            get { return "ANALYZER_SPECIFY_MODULE_CONTROL"; }
		}

		private static string LocalizeString(string text)
		{
			return Utilities.LocalizeString(text, ResourceString);
		}

		/// <summary>
		/// Setting this takes effect at once through EnableControls.
		/// </summary>
		public bool ReadOnly
		{
            get { return mReadOnly; }
            set
            {
                mReadOnly = value;
                EnableControls();
            }
		}

		private void EnableControls()
		{
			// Plain enable/disable state. UpdateMode and UpdateErrorProviders can still force the
			// NXG module name list to read-only on their own.
			mFunctionNameComboBox.ReadOnly = mReadOnly;
			mPathControl.ReadOnly = mReadOnly;
			mUseLVRTECheckBox.Enabled = !mReadOnly;
			mMethodNameComboBox.ReadOnly = mReadOnly;
			mClassNameComboBox.ReadOnly = ReadOnly;
			mModuleNameCombobox.ReadOnly = ReadOnly;
		}

		/// <summary>
		/// True as soon as the path has a recognized extension, even if no function, class or
		/// method is chosen yet.
		/// </summary>
		public bool ModuleIsSpecified
		{
            get { return mMode != ModuleMode.None; }
		}

        /// <summary>
        /// Maps the mode to a TestStand adapter. None falls back to the DLL adapter, the same as
        /// Dll.
        /// </summary>
        ModuleAdapter GetCurrentModuleAdapter()
        {
            ModuleAdapter adapter = ModuleAdapter.moduleAdapterDLL;
            switch (mMode)
            {
                case ModuleMode.None:
                case ModuleMode.Dll:
                    adapter = ModuleAdapter.moduleAdapterDLL;
                    break;
                case ModuleMode.LabVIEW:
                    adapter = ModuleAdapter.moduleAdapterLabVIEW;
                    break;
                case ModuleMode.DotNet:
                    adapter = ModuleAdapter.moduleAdapterDotNet;
                    break;
                case ModuleMode.LabVIEWNXG:
                    adapter = ModuleAdapter.moduleAdapterLabVIEWNXG;
                    break;
            }
            return adapter;
        }

		/// <summary>
		/// Unlike the check in UpdateErrorProviders, this stores the relative path. The getters
		/// return empty strings for fields that do not apply to the mode, so stale class, function
		/// or module names are cleared on the module.
		/// </summary>
		public void ApplyChanges(AnalyzerModule module)
		{
            module.Adapter = GetCurrentModuleAdapter();
			module.Path = mPathControl.RelativePath;
            module.ClassName = GetClassName();
			module.Function = GetFunction();
			module.RunInLabVIEWRunTimeEngine = mUseLVRTECheckBox.Checked;
            module.ModuleName = GetModuleName();
		}

        /// <summary>
        /// True when the stored class was not found in the assembly and the placeholder inserted by
        /// SelectClass is selected.
        /// </summary>
        bool IsClassNameInvalid
        {
            get { return mClassNameComboBox.SelectedItem is TSComboBoxInvalidItem; }
        }

        private string GetModuleName()
        {
            string moduleName = string.Empty;
            if (mMode == ModuleMode.LabVIEWNXG)
            {
                // Reads the selected item's Text, not its Value. When nothing is selected, the
                // result stays empty even if SelectModuleName put text in the box.
                TSComboBoxItem tsItem = mModuleNameCombobox.SelectedItem as TSComboBoxItem;
                if (tsItem != null)
                {
                    moduleName = tsItem.Text; 
                }
            }
            return moduleName;
        }

        private string GetClassName()
        {
            string className = string.Empty;
            if (mMode == ModuleMode.DotNet)
            {
                TSComboBoxItem tsItem = mClassNameComboBox.SelectedItem as TSComboBoxItem;
                if (tsItem != null)
                {
                    className = (string)tsItem.Value;
                }
            }
            return className;
        }

        /// <summary>
        /// In Dll mode, a typed name is used when no list item is selected. In DotNet mode, the
        /// result is the selected method's signature, which can be the invalid placeholder's text.
        /// </summary>
        private string GetFunction()
		{
			string function = string.Empty;
            
            if (mMode == ModuleMode.Dll)
            {
                var tsItem = mFunctionNameComboBox.SelectedItem as TSComboBoxItem;
                function = tsItem != null ? (string)tsItem.Value : mFunctionNameComboBox.Text;
            }
            else if (mMode == ModuleMode.DotNet)
            {
                TSComboBoxItem tsItem = mMethodNameComboBox.SelectedItem as TSComboBoxItem;
                if (tsItem != null)
                {
                    function = (string)tsItem.Value;
                }
            }

			return function;
		}

        /// <summary>
        /// The placeholder is only ever inserted at index 0, so checking that slot is enough to
        /// find it.
        /// </summary>
        void RemoveInvalidItem(TSComboBox comboBox)
        {
            // Remove the invalid item if it's there
            if (comboBox.Items.Count > 0 && comboBox.Items[0] is TSComboBoxInvalidItem)
            {
                comboBox.Items.Remove(0);
            }
        }

		/// <summary>
		/// Finds the item whose value equals className and selects it. An unmatched non-empty name
		/// is kept as a selected TSComboBoxInvalidItem at index 0, so the stored value stays
		/// visible and is flagged. For example, a saved "A.B" missing from the assembly becomes
		/// item 0 and makes IsClassNameInvalid true.
		/// </summary>
		void SelectClass(string className)
        {
            if (mMode == ModuleMode.DotNet)
            {
                bool classFound = false;

                RemoveInvalidItem(mClassNameComboBox);

                //Search for the token in the combo box
                for (int i = 0; i < mClassNameComboBox.Items.Count; i++)
                {
                    // The cast assumes every item is a TSComboBoxItem; the placeholder was removed
                    // just above.
                    if ((string)((TSComboBoxItem)mClassNameComboBox.Items[i]).Value == className)
                    {
                        mClassNameComboBox.SelectedIndex = i;
                        classFound = true;
                        break;
                    }
                }

                // Invalid value stored in reference?
                if (!classFound && !string.IsNullOrEmpty(className))
                {
                    // Token not found, add the invalid item
                    mClassNameComboBox.Items.InsertItem(0,
                        new TSComboBoxInvalidItem(className));
                    mClassNameComboBox.SelectedIndex = 0;
                }
            }
        }

		/// <summary>
		/// Same matching and placeholder rule as SelectClass, applied to method signatures. It also
		/// refreshes the error icons, which makes it the point where a class change ends up
		/// revalidated.
		/// </summary>
		void SelectMethod(string methodSignature)
        {
            if (mMode == ModuleMode.DotNet)
            {
                bool functionFound = false;

                RemoveInvalidItem(mMethodNameComboBox);

                //Search for the token in the combo box
                for (int i = 0; i < mMethodNameComboBox.Items.Count; i++)
                {
                    if ((string)((TSComboBoxItem)mMethodNameComboBox.Items[i]).Value == methodSignature)
                    {
                        mMethodNameComboBox.SelectedIndex = i;
                        functionFound = true;
                        break;
                    }
                }

                // Invalid value stored in reference?
                if (!functionFound && !string.IsNullOrEmpty(methodSignature))
                {
                    // Token not found, add the invalid item
                    mMethodNameComboBox.Items.InsertItem(0,
                        new TSComboBoxInvalidItem(methodSignature));
                    mMethodNameComboBox.SelectedIndex = 0;
                }

                UpdateErrorProviders();
            }
        }

        /// <summary>
        /// An unmatched name is put in the box's text instead of being added as a placeholder item.
        /// Unlike the class and method lists, this box has no invalid-item handling.
        /// </summary>
        void SelectModuleName(string moduleName)
        {
            if (mMode == ModuleMode.LabVIEWNXG)
            {
                bool found = false;
                // Search for the token in the combo box
                for (int i = 0; i < mModuleNameCombobox.Items.Count; i++)
                {
                    if ((string)((TSComboBoxItem)mModuleNameCombobox.Items[i]).Value == moduleName)
                    {
                        mModuleNameCombobox.SelectedIndex = i;
                        found = true;
                        break;
                    }
                }
                // Selection not found, set Text to specified moduleName
                if (!found)
                {
                    mModuleNameCombobox.Text = moduleName;
                }
            }
        }

        /// <summary>
        /// An unmatched function is put in the editable text, so GetFunction falls back to it when
        /// no item is selected. A null or empty function leaves the box empty.
        /// </summary>
        void SelectFunction(string function)
        {
            if (mMode == ModuleMode.Dll)
            {
                bool found = false;

                // Search for the token in the combo box
                for (int i = 0; i < mFunctionNameComboBox.Items.Count; i++)
                {
                    if ((string)((TSComboBoxItem)mFunctionNameComboBox.Items[i]).Value == function)
                    {
                        mFunctionNameComboBox.SelectedIndex = i;
                        found = true;
                        break;
                    }
                }

                // Selection not found, set Text to specified function
                if (!found)
                {
                    mFunctionNameComboBox.Text = function;
                }
            }
        }

        bool ShouldIncludeClass(string classDisplayName)
        {
            // Filter out interfaces - nothing uses them right now and Application.RunTime.CreateObject is not set up to deal with them
            return !classDisplayName.EndsWith("(interface)", StringComparison.Ordinal);
        }

        /// <summary>
        /// Rejects members by signature text: the "Create Remote Object" and "Use Existing Object"
        /// entries, anything containing "- Get" or "- Set", and Equals or ReferenceEquals. It also
        /// rejects members whose name before "(" matches the last segment of the class name. For
        /// example, class "Ns.Widget" with signature "Widget(Int32 x)" gives method name "Widget",
        /// and "Ns.Widget" ends with ".Widget", so it is rejected.
        /// </summary>
        bool ShouldIncludeMember(string className, string memberSignature, out string memberName)
        {
            bool isConstructorOrInternalMethod = false;

            /*
                Filter out constructors,
                get/set accessors, 
                methods inherited from Object (Equals,ReferenceEquals,...)
            */
            bool shouldBeFiltered = memberSignature.StartsWith("Create Remote Object", StringComparison.Ordinal) ||
                                    memberSignature.StartsWith("Use Existing Object", StringComparison.Ordinal) ||
                                    memberSignature.Contains("- Get") || memberSignature.Contains("- Set") ||
                                    memberSignature.StartsWith("Equals(", StringComparison.Ordinal) ||
                                    memberSignature.StartsWith("ReferenceEquals(", StringComparison.Ordinal);

            if (!shouldBeFiltered)
            {
                int funcIndex = memberSignature.IndexOf('(');
                if (funcIndex != -1)
                {
                    string methodName = memberSignature.Substring(0, funcIndex);
                    isConstructorOrInternalMethod = className.EndsWith("." + methodName, StringComparison.Ordinal);
                }
            }

            // memberName is always set, even for rejected members: the text before the first "(",
            // or the whole signature when there is none. "Add(Int32 a)" gives "Add".
            int i = memberSignature.IndexOf('(');
            memberName = (i >= 0) ? memberSignature.Substring(0, i) : memberSignature;

            return !shouldBeFiltered && !isConstructorOrInternalMethod;
        }

        /// <summary>
        /// Rebuilds the method list for the selected class while keeping the current selection. The
        /// old signature is read before Clear and passed to SelectMethod afterwards. If the class
        /// is a placeholder or nothing is selected, the list stays empty, and SelectMethod turns
        /// the old signature into a placeholder.
        /// </summary>
        void FillMethodNameComboBox()
        {
            if (mMode == ModuleMode.DotNet)
            {
                string selectedFunction = GetFunction();
                mMethodNameComboBox.Items.Clear();

                var item = mClassNameComboBox.SelectedItem as TSComboBoxItem;
                // don't try to get names of an invalid item
                if (item != null && !(item is TSComboBoxInvalidItem))
                {
                    string assemblyPath = mPathControl.AbsolutePath;
                    string dotNetClass = (string)item.Value;

                    DotNetAdapter dotNetAdapter = (DotNetAdapter)Utilities.Engine.GetAdapterByKeyName("DotNet Adapter");
                    dotNetAdapter.GetMemberNames(DotNetModuleAssemblyLocations.dotNetModuleAssemblyLocAll, assemblyPath, dotNetClass, (int)DotNetMemberSelectorFlags.dotNetMembersPublic, out string[] memberSignatures, out string[] memberDisplayNames);

                    // gather the method descriptions to include
                    var methodInfos = new System.Collections.Generic.List<MethodInfo>();
                    for (int i = 0; i < memberSignatures.GetLength(0); ++i)
                    {
                        if (ShouldIncludeMember(dotNetClass, memberSignatures[i], out string methodName))
                        {
                            var methodInfo = new MethodInfo(memberDisplayNames[i], memberSignatures[i], methodName);
                            // Checked before the new entry is added, so the check finds an earlier
                            // entry with the same short name, such as a second overload of Add.
                            bool nameNeedsToChange = methodInfos.FindIndex(existing => existing.Name == methodInfo.Name) != -1;
                            methodInfos.Add(methodInfo);
                            // need to mark the first instance of this method with one of the others we didn't know about before
                            if (nameNeedsToChange)
                            {
                                // Marks every entry with that name, including the first one, so
                                // that all overloads show their full display name. A name with no
                                // overloads shows only the short name. For example, Add(Int32) and
                                // Add(Double) both show their display names, while Reset shows
                                // "Reset".
                                var infosToChange = methodInfos.FindAll(existing => existing.Name == methodInfo.Name);
                                foreach (MethodInfo info in infosToChange)
                                    info.IsDuplicate = true;
                            }
                        }
                    }

                    // fill in the combo box
                    int j = 0;
                    foreach (MethodInfo methodInfo in methodInfos)
                    {
                        mMethodNameComboBox.Items.InsertItem(j++,
                            new TSComboBoxItem(methodInfo.ComboBoxName, methodInfo.Signature));
                    }
                }

                SelectMethod(selectedFunction);
            }
        }

        /// <summary>
        /// Runs only when the project file exists. It lists only project items of the code-module
        /// type and then reselects the previous module name. When the file is missing, the list is
        /// left cleared.
        /// </summary>
        void FillModuleNameComboBox()
        {
            if (mMode == ModuleMode.LabVIEWNXG)
            {
                string selectedModuleName = GetModuleName();
                mModuleNameCombobox.Items.Clear();
                string projectPath = mPathControl.AbsolutePath;
                if (File.Exists(projectPath))
                {
                    LabVIEWNXGAdapter labVIEWNXGAdapter = (LabVIEWNXGAdapter)Utilities.Engine.GetAdapterByKeyName("LabVIEW NXG Adapter");
                    LabVIEWNXGModule module = labVIEWNXGAdapter.NewModule();
                    module.ProjectPath = projectPath;
                    LabVIEWNXGProject p = module.GetProjectReference();
                    LabVIEWNXGProjectItems items = p.GetProjectItems();
                    int count = items.Count;
                    int j = 0;
                    for (int i = 0; i < count; ++i)
                    {
                        LabVIEWNXGProjectItem item = items.Item(i);
                        if (item.Type == LabVIEWNXGProjectItemTypes.LabVIEWNXGProjectItemType_CodeModule)
                            mModuleNameCombobox.Items.InsertItem(j++, new TSComboBoxItem(item.ModuleQualifiedName));
                    }

                    SelectModuleName(selectedModuleName);
                }
            }
        }

        /// <summary>
        /// Lists the public classes of the assembly, minus those filtered out by
        /// ShouldIncludeClass. It reselects the previous class, or adds a placeholder for it, and
        /// then refills the methods. The method fill also runs when the file is missing, which
        /// leaves both lists showing only placeholders, if any.
        /// </summary>
        void FillClassNameComboBox()
        {
            if (mMode == ModuleMode.DotNet)
            {
                string selectedTypeName = GetClassName();
                mClassNameComboBox.Items.Clear();
                string assemblyPath = mPathControl.AbsolutePath;
                if (File.Exists(assemblyPath))
                {
                    DotNetAdapter dotNetAdapter = (DotNetAdapter)Utilities.Engine.GetAdapterByKeyName("DotNet Adapter");
                    dotNetAdapter.GetClassNames(DotNetModuleAssemblyLocations.dotNetModuleAssemblyLocAll, assemblyPath, (int)DotNetClassSelectorFlags.dotNetClassPublic, out string[] fullNames, out string[] classDisplayNames);

                    int index = 0;
                    for (int i = 0; i < fullNames.GetLength(0); ++i)
                    {
                        if (ShouldIncludeClass(classDisplayNames[i]))
                        {
                            mClassNameComboBox.Items.InsertItem(index++,
                                new TSComboBoxItem(classDisplayNames[i], fullNames[i]));
                        }
                    }
                }

                SelectClass(selectedTypeName);
                FillMethodNameComboBox();
            }
        }

		/// <summary>
		/// Saves the typed or selected text before Clear, then reapplies it with SelectFunction,
		/// whether or not the DLL could be read.
		/// </summary>
		void FillFunctionComboBox()
		{
            if (mMode == ModuleMode.Dll)
			{
				string saveText = mFunctionNameComboBox.Text;
				mFunctionNameComboBox.Items.Clear();

				string dllPath = mPathControl.AbsolutePath;
				if (File.Exists(dllPath))
				{
                    DllAdapter dllAdapter = (DllAdapter)Utilities.Engine.GetAdapterByKeyName("DLL Flexible Prototype Adapter");
                    AdapterCommonC cAdapter = dllAdapter.AsCommonCAdapter();
                    DllFunctions functions = cAdapter.GetDllFunctions(dllPath);
                    for (int i = 0; i < functions.Count; ++i)
						mFunctionNameComboBox.Items.InsertItem(i, new DllFunctionComboBoxItem(functions[i]));
				}

				SelectFunction(saveText);
			}            
		}

        /// <summary>
        /// Shows the function's UniqueDisplayName but stores its SymbolName as the value.
        /// GetFunction therefore returns the symbol name, and SelectFunction matches by symbol
        /// name.
        /// </summary>
        class DllFunctionComboBoxItem : TSComboBoxItem
        {
            public DllFunctionComboBoxItem(DllFunction function) : 
                base(function.UniqueDisplayName, function.SymbolName)
            {
            }
        }

		/// <summary>
		/// Recomputes the mode from the path, then updates the icon, field visibility and combo box
		/// contents. A .dll becomes DotNet or Dll depending on whether the engine reports the file
		/// as a .NET assembly. Any other extension gives None.
		/// </summary>
		void UpdateMode()
		{
            // Determine the module adapter
            string path = mPathControl.AbsolutePath;
            string ext = System.IO.Path.GetExtension(path);
            if (MiscUtil.StringEqualsIgnoreCase(ext, ".vi"))
                mMode = ModuleMode.LabVIEW;
			else if (MiscUtil.StringEqualsIgnoreCase(ext, ".dll"))
            {
                bool isManaged = Utilities.Engine.GetFileInformation(path).IsDotNetAssembly;
				mMode = isManaged ? ModuleMode.DotNet : ModuleMode.Dll;
            }
            else if (MiscUtil.StringEqualsIgnoreCase(ext, ".lvproject"))
                mMode = ModuleMode.LabVIEWNXG;
            else
				mMode = ModuleMode.None;

			// Adapter icon
            switch (mMode)
            {
                case ModuleMode.None:
                    mPictureBox.Image = Utilities.GetImage("unknown.ico");
                    break;
                case ModuleMode.Dll:
                    mPictureBox.Image = Utilities.GetImage("flexdll.ico");
                    break;
                case ModuleMode.LabVIEW:
                    mPictureBox.Image = Utilities.GetImage("lvadapt.ico");
                    break;
                case ModuleMode.DotNet:
                    mPictureBox.Image = Utilities.GetImage("dotnet.ico");
                    break;
                case ModuleMode.LabVIEWNXG:
                    mPictureBox.Image = Utilities.GetImage("LVNXGAdapt.ico");
                    break;
            }

			// Visiblity.
            mFunctionNameComboBox.Visible = mMode == ModuleMode.Dll;
            mFunctionLabel.Visible = mMode == ModuleMode.Dll;
            // Each Fill call returns at once unless its mode is active, so calling all of them
            // here is how the inactive lists stay untouched.
            FillFunctionComboBox();

            mClassLabel.Visible = (mMode == ModuleMode.DotNet);
            mClassNameComboBox.Visible = mMode == ModuleMode.DotNet;
			mMethodLabel.Visible = (mMode == ModuleMode.DotNet);
			mMethodNameComboBox.Visible = (mMode == ModuleMode.DotNet);
			FillClassNameComboBox();

			mUseLVRTECheckBox.Visible = mMode == ModuleMode.LabVIEW;
			mUseLVRTELabel.Visible = mMode == ModuleMode.LabVIEW;

            mModuleNameLabel.Visible = mMode == ModuleMode.LabVIEWNXG;
            mModuleNameCombobox.Visible = mMode == ModuleMode.LabVIEWNXG;
            // Module names are only read from the project when LabVIEW NXG is installed and the
            // current server is an editor. Otherwise the list is locked read-only.
            var nxgAdapter = (LabVIEWNXGAdapter)Utilities.Engine.GetAdapterByKeyName("LabVIEW NXG Adapter");
            if (nxgAdapter.IsLabVIEWNXGInstalled(out string niInstallRootDir, out string nxgExePath, out string nxgVersion)
                && nxgAdapter.IsCurrentServerAnEditor)
                FillModuleNameComboBox();
            else
                mModuleNameCombobox.ReadOnly = true;
		}

		/// <summary>
		/// Clears all five error icons, then sets at most one, in priority order. First come empty
		/// DLL function, class or method fields, then NXG being unavailable (shown on the path) or
		/// an empty module name. Last, for any other specified mode, comes the module's own
		/// prototype check.
		/// </summary>
		void UpdateErrorProviders()
		{
			// Clear the errors
			mErrorProvider.SetError(mPathControl, string.Empty, true);
			mErrorProvider.SetError(mFunctionNameComboBox, string.Empty, true);
			mErrorProvider.SetError(mClassNameComboBox, string.Empty, true);
			mErrorProvider.SetError(mMethodNameComboBox, string.Empty, true);
            mErrorProvider.SetError(mModuleNameCombobox, string.Empty, true);

            LabVIEWNXGAdapter nxgAdapter = (LabVIEWNXGAdapter)Utilities.Engine.GetAdapterByKeyName("LabVIEW NXG Adapter");
            // Computed on every call, whatever the mode, because it decides the NXG branch below.
            bool nxgUnavailable = nxgAdapter.IsLabVIEWNXGInstalled(out string niInstallRootDir, out string nxgExePath, out string nxgVersion)
                == false
                || nxgAdapter.IsCurrentServerAnEditor == false;

            bool isModuleNameEmpty = string.IsNullOrEmpty(mModuleNameCombobox.Text);

			// Check for empty fields first.
			if (mMode == ModuleMode.Dll && string.IsNullOrEmpty(mFunctionNameComboBox.Text))
				mErrorProvider.SetError(mFunctionNameComboBox, LocalizeString("NO_FUNCTION_SELECTED"), true);
			else if (mMode == ModuleMode.DotNet && string.IsNullOrEmpty(mClassNameComboBox.Text))
				mErrorProvider.SetError(mClassNameComboBox, LocalizeString("NO_CLASS_SELECTED"), true);
			else if (mMode == ModuleMode.DotNet && string.IsNullOrEmpty(mMethodNameComboBox.Text))
				mErrorProvider.SetError(mMethodNameComboBox, LocalizeString("NO_METHOD_SELECTED"), true);
            else if (mMode == ModuleMode.LabVIEWNXG && (nxgUnavailable || isModuleNameEmpty))
            {
                if (nxgUnavailable)
                {
                    // Display the warning before the error
                    mErrorProvider.SetError(mPathControl, LocalizeString("LV_NXG_UNAVAILABLE"), true);
                    mModuleNameCombobox.ReadOnly = true;
                }
                else if (isModuleNameEmpty)
                {
                    mErrorProvider.SetError(mModuleNameCombobox, LocalizeString("NO_MODULE_NAME_SELECTED"), true);
                }
            }
			// Let the analyzer module verification them out.
			else if (mMode != ModuleMode.None)
			{
				// Builds a throwaway module from the current UI values to check it. It uses the
				// absolute path so the check can find the file, while ApplyChanges stores the
				// relative path.
				AnalyzerModule module = Utilities.Analyzer.NewAnalyzerModule(mModuleType);
				module.Adapter = GetCurrentModuleAdapter();
				module.Path = mPathControl.AbsolutePath;
                module.Function = GetFunction();
                module.ClassName = GetClassName();
				module.RunInLabVIEWRunTimeEngine = mUseLVRTECheckBox.Checked;
                module.ModuleName = GetModuleName();

                module.VerifyPrototype(out string message);

                // The message goes next to the field most likely at fault. In DotNet mode that is
                // the class box while a placeholder class is selected, and the method box
                // otherwise. LabVIEW and NXG use the path control.
                Control c;
				if (mMode == ModuleMode.Dll)
					c = mFunctionNameComboBox;
				else if (mMode == ModuleMode.DotNet)
					c = IsClassNameInvalid ? mClassNameComboBox : mMethodNameComboBox;
				else
                    c = mPathControl;

				mErrorProvider.SetError(c, message, true);
			}
		}

		/// <summary>
		/// A new path can change the mode, so the lists and visibility are rebuilt before errors
		/// are checked.
		/// </summary>
		private void mPathControl_AbsolutePathChanged()
		{
            if (mInitialized)
            {
                UpdateMode();
                UpdateErrorProviders();
            }
		}

		private void mFunctionNameComboBox_Changed(
            object sender, NationalInstruments.TestStand.Interop.Controls.Ax._TSComboBoxEvents_ChangedEvent e)
		{
            if (mInitialized)
            {
                UpdateErrorProviders();
            }
		}

		/// <summary>
		/// Refilling the methods ends in SelectMethod, which also refreshes the error icons.
		/// </summary>
		private void mClassNameComboBox_UserChange(object sender, EventArgs e)
		{
			FillMethodNameComboBox();
		}

		private void mMethodNameComboBox_UserChange(
            object sender, EventArgs e)
		{
			UpdateErrorProviders();
		}

		private void mModuleNameCombobox_UserChange(object sender, EventArgs e)
		{
            UpdateErrorProviders();
		}

        /// <summary>
        /// Re-reads the project each time the list opens, so project items added since the last
        /// fill appear.
        /// </summary>
        private void mModuleNameCombobox_DropDown(object sender, System.EventArgs e)
        {
            UpdateMode();
        }

        /// <summary>
        /// One listed .NET member: the adapter's display name and signature, plus the short name
        /// from ShouldIncludeMember. IsDuplicate switches the shown text from the short name to the
        /// display name.
        /// </summary>
        class MethodInfo
        {
            public MethodInfo(string displayName, string signature, string name)
            {
                mDisplayName = displayName;
                mName = name;
                mSignature = signature;
                mIsDuplicate = false;
            }
            public string Signature { get { return mSignature; } }
            public string Name { get { return mName; } }
            public string DisplayName { get { return mDisplayName; } }
            public bool IsDuplicate { get { return mIsDuplicate; } set { mIsDuplicate = value; } }
            public string ComboBoxName
            {
                get {
                    if (mIsDuplicate)
                        return mDisplayName;
                    else
                        return mName; }
            }
                
            private string mSignature, mName, mDisplayName;
            private bool mIsDuplicate;
        };

    #region Component Designer generated code
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // Only the designer container's components are released here, and only on an explicit
            // dispose.
            if( disposing )
            {
                if(components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SpecifyModuleControl));
            this.mFunctionLabel = new System.Windows.Forms.Label();
            this.mPictureBox = new System.Windows.Forms.PictureBox();
            this.mPathLabel = new System.Windows.Forms.Label();
            this.mUseLVRTECheckBox = new System.Windows.Forms.CheckBox();
            this.mUseLVRTELabel = new System.Windows.Forms.Label();
            this.mClassLabel = new System.Windows.Forms.Label();
            this.mMethodLabel = new System.Windows.Forms.Label();
            this.mModuleNameCombobox = new NationalInstruments.TestStand.SeqEdit.Support.TSComboBox();
            this.mModuleNameLabel = new NationalInstruments.TestStand.SeqEdit.Support.TSLabel();
            this.mMethodNameComboBox = new NationalInstruments.TestStand.SeqEdit.Support.TSComboBox();
            this.mClassNameComboBox = new NationalInstruments.TestStand.SeqEdit.Support.TSComboBox();
            this.mFunctionNameComboBox = new NationalInstruments.TestStand.SeqEdit.Support.TSComboBox();
            this.mPathControl = new NationalInstruments.TestStand.SeqEdit.Support.PathControl();
            this.mErrorProvider = new NationalInstruments.TestStand.SeqEdit.Support.TSErrorProvider(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.mPictureBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.mModuleNameCombobox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.mMethodNameComboBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.mClassNameComboBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.mFunctionNameComboBox)).BeginInit();
            this.SuspendLayout();
            // 
            // mFunctionLabel
            // 
            this.mFunctionLabel.AutoSize = true;
            this.mFunctionLabel.Location = new System.Drawing.Point(23, 60);
            this.mFunctionLabel.Name = "mFunctionLabel";
            this.mFunctionLabel.Size = new System.Drawing.Size(114, 13);
            this.mFunctionLabel.TabIndex = 2;
            this.mFunctionLabel.Text = "MODULE_FUNCTION";
            // 
            // mPictureBox
            // 
            this.mPictureBox.Location = new System.Drawing.Point(3, 11);
            this.mPictureBox.Name = "mPictureBox";
            this.mPictureBox.Size = new System.Drawing.Size(16, 16);
            this.mPictureBox.TabIndex = 3;
            this.mPictureBox.TabStop = false;
            // 
            // mPathLabel
            // 
            this.mPathLabel.AutoSize = true;
            this.mPathLabel.Location = new System.Drawing.Point(23, 3);
            this.mPathLabel.Name = "mPathLabel";
            this.mPathLabel.Size = new System.Drawing.Size(88, 13);
            this.mPathLabel.TabIndex = 4;
            this.mPathLabel.Text = "MODULE_PATH";
            this.mPathLabel.Visible = false;
            // 
            // mUseLVRTECheckBox
            // 
            this.mUseLVRTECheckBox.AutoSize = true;
            this.mUseLVRTECheckBox.Location = new System.Drawing.Point(26, 60);
            this.mUseLVRTECheckBox.Name = "mUseLVRTECheckBox";
            this.mUseLVRTECheckBox.Size = new System.Drawing.Size(194, 17);
            this.mUseLVRTECheckBox.TabIndex = 5;
            this.mUseLVRTECheckBox.Text = "USE_LABVIEW_RTE_CHECKBOX";
            this.mUseLVRTECheckBox.UseVisualStyleBackColor = true;
            // 
            // mUseLVRTELabel
            // 
            this.mUseLVRTELabel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.mUseLVRTELabel.Location = new System.Drawing.Point(43, 81);
            this.mUseLVRTELabel.Name = "mUseLVRTELabel";
            this.mUseLVRTELabel.Size = new System.Drawing.Size(463, 54);
            this.mUseLVRTELabel.TabIndex = 6;
            this.mUseLVRTELabel.Text = "USE_LABVIEW_RTE_DESCRIPTION";
            // 
            // mClassLabel
            // 
            this.mClassLabel.AutoSize = true;
            this.mClassLabel.Location = new System.Drawing.Point(23, 60);
            this.mClassLabel.Name = "mClassLabel";
            this.mClassLabel.Size = new System.Drawing.Size(93, 13);
            this.mClassLabel.TabIndex = 9;
            this.mClassLabel.Text = "MODULE_CLASS";
            // 
            // mMethodLabel
            // 
            this.mMethodLabel.AutoSize = true;
            this.mMethodLabel.Location = new System.Drawing.Point(23, 101);
            this.mMethodLabel.Name = "mMethodLabel";
            this.mMethodLabel.Size = new System.Drawing.Size(106, 13);
            this.mMethodLabel.TabIndex = 10;
            this.mMethodLabel.Text = "MODULE_METHOD";
            // 
            // mModuleNameCombobox
            // 
            this.mModuleNameCombobox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.mModuleNameCombobox.Location = new System.Drawing.Point(26, 75);
            this.mModuleNameCombobox.Name = "mModuleNameCombobox";
            this.mModuleNameCombobox.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("mModuleNameCombobox.OcxState")));
            this.mModuleNameCombobox.Size = new System.Drawing.Size(480, 19);
            this.mModuleNameCombobox.TabIndex = 13;
            this.mModuleNameCombobox.UserChange += new System.EventHandler(this.mModuleNameCombobox_UserChange);
            this.mModuleNameCombobox.DropDown += new System.EventHandler(this.mModuleNameCombobox_DropDown);
            // 
            // mModuleNameLabel
            // 
            this.mModuleNameLabel.Location = new System.Drawing.Point(24, 59);
            this.mModuleNameLabel.Name = "mModuleNameLabel";
            this.mModuleNameLabel.Size = new System.Drawing.Size(90, 13);
            this.mModuleNameLabel.TabIndex = 12;
            this.mModuleNameLabel.Text = "MODULE_NAME";
            // 
            // mMethodNameComboBox
            // 
            this.mMethodNameComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.mMethodNameComboBox.Location = new System.Drawing.Point(26, 117);
            this.mMethodNameComboBox.Name = "mMethodNameComboBox";
            this.mMethodNameComboBox.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("mMethodNameComboBox.OcxState")));
            this.mMethodNameComboBox.Size = new System.Drawing.Size(480, 19);
            this.mMethodNameComboBox.TabIndex = 8;
            this.mMethodNameComboBox.UserChange += new System.EventHandler(this.mMethodNameComboBox_UserChange);
            // 
            // mClassNameComboBox
            // 
            this.mClassNameComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.mClassNameComboBox.Location = new System.Drawing.Point(26, 77);
            this.mClassNameComboBox.Name = "mClassNameComboBox";
            this.mClassNameComboBox.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("mClassNameComboBox.OcxState")));
            this.mClassNameComboBox.Size = new System.Drawing.Size(480, 19);
            this.mClassNameComboBox.TabIndex = 7;
            this.mClassNameComboBox.UserChange += new System.EventHandler(this.mClassNameComboBox_UserChange);
            // 
            // mFunctionNameComboBox
            // 
            this.mFunctionNameComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.mFunctionNameComboBox.Location = new System.Drawing.Point(26, 77);
            this.mFunctionNameComboBox.Name = "mFunctionNameComboBox";
            this.mFunctionNameComboBox.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("mFunctionNameComboBox.OcxState")));
            this.mFunctionNameComboBox.Size = new System.Drawing.Size(480, 19);
            this.mFunctionNameComboBox.TabIndex = 2;
            this.mFunctionNameComboBox.Changed += new NationalInstruments.TestStand.Interop.Controls.Ax._TSComboBoxEvents_ChangedEventHandler(this.mFunctionNameComboBox_Changed);
            // 
            // mPathControl
            // 
            this.mPathControl.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.mPathControl.BackColor = System.Drawing.Color.Transparent;
            this.mPathControl.EnableErrorProvider = true;
            this.mPathControl.Location = new System.Drawing.Point(26, 9);
            this.mPathControl.MRULookupString = "";
            this.mPathControl.Name = "mPathControl";
            this.mPathControl.RelativePath = "";
            this.mPathControl.Size = new System.Drawing.Size(506, 42);
            this.mPathControl.TabIndex = 1;
            this.mPathControl.UseProcessModelMRUList = false;
            this.mPathControl.AbsolutePathChanged += new NationalInstruments.TestStand.SeqEdit.Support.PathControl.AbsolutePathChangedDelegate(this.mPathControl_AbsolutePathChanged);
            // 
            // mErrorProvider
            // 
            this.mErrorProvider.BlinkingRate = 250;
            this.mErrorProvider.ControlName = "";
            // 
            // SpecifyModuleControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.mModuleNameCombobox);
            this.Controls.Add(this.mModuleNameLabel);
            this.Controls.Add(this.mMethodLabel);
            this.Controls.Add(this.mClassLabel);
            this.Controls.Add(this.mMethodNameComboBox);
            this.Controls.Add(this.mClassNameComboBox);
            this.Controls.Add(this.mUseLVRTELabel);
            this.Controls.Add(this.mUseLVRTECheckBox);
            this.Controls.Add(this.mFunctionNameComboBox);
            this.Controls.Add(this.mPathControl);
            this.Controls.Add(this.mPathLabel);
            this.Controls.Add(this.mPictureBox);
            this.Controls.Add(this.mFunctionLabel);
            this.Name = "SpecifyModuleControl";
            this.Size = new System.Drawing.Size(536, 143);
            ((System.ComponentModel.ISupportInitialize)(this.mPictureBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.mModuleNameCombobox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.mMethodNameComboBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.mClassNameComboBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.mFunctionNameComboBox)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
		#endregion

        /// <summary>
        /// Supplies the path control with the shared engine. It returns null for the parent form
        /// and the property source.
        /// </summary>
        class InitData : ITestStandControlData
        {
            #region ITestStandControlData Members

            public Engine Engine
            {
                get { return Utilities.Engine; }
            }

            public System.Windows.Forms.Form ParentForm
            {
                get { return null; }
            }

            public IPropertySource PropertySource
            {
                get { return null; }
            }

            #endregion
        }
    }
}
