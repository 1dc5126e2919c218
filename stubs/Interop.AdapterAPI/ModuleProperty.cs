// Stand-in for the engine's module adapters API (can't be had here): a property that holds a GVI call's data (as a
// step's TS.SData does) and is its module, as the Run GVI Asynchronously step type's GVIModule property; kind="NXGModule" in files.
namespace NationalInstruments.TestStand.Interop.API
{
	using NationalInstruments.TestStand.Interop.AdapterAPI;

	internal sealed class NXGModuleProperty : PropObj, LabVIEWNXGModule
	{
		internal const string KindName = "NXGModule";

		internal NXGModuleProperty() : base(PropertyValueTypes.PropValType_Container)
		{
		}

		internal override string Kind { get { return KindName; } }

		protected override PropObj NewOfSameKind()
		{
			return new NXGModuleProperty();
		}

		LabVIEWNXGModule M { get { return new NXGModule(null, this); } }

		public Module AsModule() { return M.AsModule(); }
		public string GLLPath { get { return M.GLLPath; } set { M.GLLPath = value; } }
		public string ProjectPath { get { return M.ProjectPath; } set { M.ProjectPath = value; } }
		public string QualifiedName { get { return M.QualifiedName; } set { M.QualifiedName = value; } }
		public string ModuleQualifiedName { get { return M.ModuleQualifiedName; } set { M.ModuleQualifiedName = value; } }
		public string VIDescription { get { return M.VIDescription; } }
		public int VICallOptions { get { return M.VICallOptions; } set { M.VICallOptions = value; } }
		public string NodeTypeName { get { return M.NodeTypeName; } set { M.NodeTypeName = value; } }
		public string NodeClassName { get { return M.NodeClassName; } set { M.NodeClassName = value; } }
		public bool NodeIgnoresInternalErrors { get { return M.NodeIgnoresInternalErrors; } set { M.NodeIgnoresInternalErrors = value; } }
		public LabVIEWNXGNodeOperationModes NodeOperationMode { get { return M.NodeOperationMode; } set { M.NodeOperationMode = value; } }
		public LabVIEWNXGNodeProperties NodeProperties { get { return M.NodeProperties; } }
		/// <summary>
		/// Here BuildComponent, CreateProject, EditProject, DisplaySelectVIDialog, LoadVIInfo,
		/// HavePropertiesChanged and CreatePropertyNodeVI all throw a COM error through NXGModule,
		/// whereas the engine's module performs them with the NXG runtime.
		/// </summary>
		public bool BuildComponent() { return M.BuildComponent(); }
		public bool CreateProject() { return M.CreateProject(); }
		public bool EditProject() { return M.EditProject(); }
		public bool DisplaySelectVIDialog(out string qualifiedName, out string gllPath) { return M.DisplaySelectVIDialog(out qualifiedName, out gllPath); }
		public LabVIEWNXGProject GetProjectReference() { return M.GetProjectReference(); }
		public bool GetVIAbsolutePath(out string absolutePath) { return M.GetVIAbsolutePath(out absolutePath); }
		public bool HavePropertiesChanged(out int changedCount, int nodeIndex) { return M.HavePropertiesChanged(out changedCount, nodeIndex); }
		public bool IsProjectValid(out string description) { return M.IsProjectValid(out description); }
		public bool LoadVIInfo() { return M.LoadVIInfo(); }
		public bool CreatePropertyNodeVI() { return M.CreatePropertyNodeVI(); }
	}
}
