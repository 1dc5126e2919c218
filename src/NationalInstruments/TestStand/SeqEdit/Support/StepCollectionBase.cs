/*
 * Extends the property-object collection with step-specific views: an indexer over the selected
 * steps, the shared step type and adapter supplied by subclasses, and lazily built module and
 * additional-results accessors. Modules picks a module collection by the adapter's key name, and
 * DoClearCachedData drops that choice so the next access picks again and follows any adapter
 * change.
 */
using T = NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.TSUtils;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
	///<summary>A collection of steps that can be queried and modified en masse.</summary>
	public abstract class StepCollectionBase : PropertyObjectCollectionBase
    {
		#region Private data members

		/// <summary>
		/// The module collection chosen for the current adapter; it points at one of the
		/// per-adapter fields below or is null.
		/// </summary>
		private ModuleCollectionBase mModules;
		/// <summary>
		/// One lazily created collection per adapter kind; these survive DoClearCachedData, so
		/// switching back to an adapter reuses its collection.
		/// </summary>
		private DllModuleCollection mDllModuleCollection;
		private DotNetModuleCollection mDotNetModuleCollection;
		private SequenceCallModuleCollection mSequenceCallModuleCollection;
		private HTBasicModuleCollection mHTBasicModuleCollection;
		private LabVIEWModuleCollection mLabVIEWModuleCollection;
		private CVIModuleCollection mCVIModuleCollection;
		private ActiveXModuleCollection mActiveXModuleCollection;
        private LabVIEWNXGModuleCollection mLabVIEWNXGModuleCollection;
        private PythonModuleCollection mPythonModuleCollection;
		/// <summary>
		/// Created on first access and kept; DoClearCachedData clears their contents but keeps the
		/// instances.
		/// </summary>
		private ParameterAdditionalResultsCollectionAccessor mParameterAdditionalResultsAccessor;
		private CustomAdditionalResultsCollectionAccessor mCustomAdditionalResultsAccessor;

		#endregion
        
		#region Construction/Destruction and Initialization

		///<summary>Initializes a new instance of this class with the specified arguments.</summary>
		protected StepCollectionBase(IIndexedSelectedObjects steps, IEditManager editManager) : base(steps, editManager)
		{
		}

		#endregion
        
		#region Public properties

		///<summary>Provides access to the T.Step contained in this collection at the specified index.</summary>
		public T.Step this [int index]
		{
			get
			{
				// Since we know that this collection's SelectedObjects are an IIndexedSelectedObjects, we can
				// cast SelectedObjects to IIndexedSelectedObjects then index it.
				return (SelectedObjects as IIndexedSelectedObjects)[index] as T.Step;
			}
		}

		public T.StepType StepType
        {
			get
            {
				return GetStepType();
			}
		}

        /// <summary>
        /// Both come from the subclass and may be null; a null adapter makes Modules null.
        /// </summary>
        public T.Adapter Adapter
        {
            get
            {
                return GetAdapter();
            }
        }
        
        #endregion

        #region Private methods

        /// <summary>
        /// Subclasses decide how the step type and adapter of the whole collection are found.
        /// </summary>
        protected abstract T.StepType GetStepType();
        protected abstract T.Adapter GetAdapter();
        
        protected override void DoClearCachedData()
        {
            base.DoClearCachedData();

            if (mModules != null)
				mModules.ClearCachedData();
			// Forgetting the choice lets the next Modules access pick again by adapter, since the
			// steps' adapter may have changed.
			mModules = null;

			if (mCustomAdditionalResultsAccessor != null)
				mCustomAdditionalResultsAccessor.ClearCachedData();

			if (mParameterAdditionalResultsAccessor != null)
				mParameterAdditionalResultsAccessor.ClearCachedData();

		}

		private ModuleCollectionBase GetModuleCollection()
		{
			ModuleCollectionBase modules = null;
			T.Adapter adapter = this.Adapter;
			if (adapter != null)
			{
				// Key names are matched exactly; the None adapter and any key not listed give
				// null.
				switch (adapter.KeyName)
				{
					case "None Adapter":
						modules = null;
						break;
					case "DLL Flexible Prototype Adapter":
						if (mDllModuleCollection == null)
							mDllModuleCollection = new DllModuleCollection(this);
						modules = mDllModuleCollection;
						break;
					case "DotNet Adapter":
						if (mDotNetModuleCollection == null)
							mDotNetModuleCollection = new DotNetModuleCollection(this);
						modules = mDotNetModuleCollection;
						break;
					case "Sequence Adapter":
						if (mSequenceCallModuleCollection == null)
							mSequenceCallModuleCollection = new SequenceCallModuleCollection(this);
						modules = mSequenceCallModuleCollection;
						break;
					case "HTBasic Adapter":
						if (mHTBasicModuleCollection == null)
							mHTBasicModuleCollection = new HTBasicModuleCollection(this);
						modules = mHTBasicModuleCollection;
						break;
					case "G Flexible VI Adapter":
						if (mLabVIEWModuleCollection == null)
							mLabVIEWModuleCollection = new LabVIEWModuleCollection(this);
						modules = mLabVIEWModuleCollection;
						break;
					case "C/CVI Flexible Prototype Adapter":
						if (mCVIModuleCollection == null)
							mCVIModuleCollection = new CVIModuleCollection(this);
						modules = mCVIModuleCollection;
						break;
					case "Automation Adapter":
						if (mActiveXModuleCollection == null)
							mActiveXModuleCollection = new ActiveXModuleCollection(this);
						modules = mActiveXModuleCollection;
						break;
					case "LabVIEW NXG Adapter":
						if (mLabVIEWNXGModuleCollection == null)
							mLabVIEWNXGModuleCollection = new LabVIEWNXGModuleCollection(this);
						modules = mLabVIEWNXGModuleCollection;
						break;
                    case "Python Adapter":
                        if (mPythonModuleCollection == null)
                            mPythonModuleCollection = new PythonModuleCollection(this);
                        modules = mPythonModuleCollection;
                        break;
                }
			}
			// The chosen collection's cached data is cleared on every pick, so a reused collection
			// rereads the current steps.
			if (modules != null)
				modules.ClearCachedData();
			return modules;
		}

		#endregion

		public ModuleCollectionBase Modules
		{
			get
			{
				// A null result isn't cached, so with no adapter or an unmatched one each access
				// repeats the lookup.
				if (mModules == null)
					mModules = GetModuleCollection();
				return mModules;
			}
		}

		public CustomAdditionalResultsCollectionAccessor CustomAdditionalResults
		{
			get
			{
				// Built over the same selected objects and edit manager as this collection.
				if (mCustomAdditionalResultsAccessor == null)
					mCustomAdditionalResultsAccessor = new CustomAdditionalResultsCollectionAccessor(this.SelectedObjects, this.EditManager);
				return mCustomAdditionalResultsAccessor;
			}
		}

		public ParameterAdditionalResultsCollectionAccessor ParameterAdditionalResults
		{
			get
			{
				if (mParameterAdditionalResultsAccessor == null)
					mParameterAdditionalResultsAccessor = new ParameterAdditionalResultsCollectionAccessor(this.SelectedObjects, this.EditManager);
				return mParameterAdditionalResultsAccessor;
			}
		}
	}
}
