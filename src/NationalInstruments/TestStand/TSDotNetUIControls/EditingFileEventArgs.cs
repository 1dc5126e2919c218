/*
 * Carries the details of an edit about to be made to a file: the row, the edit kind, the objects
 * being edited and their file, with AllowEdit for handlers to set. CommentColumn builds one with
 * EditKind_SetComment and the selected objects before changing any comment. The class is exposed
 * to COM through IEditingFileEventArgs.
 */
using System;
using System.Runtime.InteropServices;
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.Interop.UI;

namespace NationalInstruments.TestStand.TSDotNetUIControls
{
	[ComVisible(true)]
	[ClassInterface(ClassInterfaceType.None)]
	[Guid("543F0730-6C02-494a-87C6-C18BC2C67003")]
	[ProgId("NationalInstruments.TestStand.TSDotNetUIControls.EditingFileEventArgs")]
	public class EditingFileEventArgs:EventArgs, IEditingFileEventArgs
	{
		private bool mAllowEdit;
		public bool AllowEdit
		{
			get
			{
				return mAllowEdit;
			}
			set
			{
				mAllowEdit = value;
			}
		}

		private PropertyObjectFile mFile;
		public PropertyObjectFile File
		{
			get
			{
				return mFile;
			}
			set
			{
				mFile = value;
			}
		}

		private VariablesViewData mData;
		public VariablesViewData Data
		{
			get
			{
				return mData;
			}
		}

		private EditKinds mEditKind;
		public EditKinds EditKind
		{
			get
			{
				return mEditKind;
			}
		}

        private PropertyObject[] mEditedObjects;
        public PropertyObject[] EditedObjects
        {
            get
            {
                return mEditedObjects;
            }
        }

		public EditingFileEventArgs(VariablesViewData data, EditKinds editKind, PropertyObject[] editedObjects)
		{
			mEditKind = editKind;
			mData = data;
			// File is copied from the row here but stays settable, and AllowEdit starts false
			// until a handler sets it.
			mFile = data.File;
			mAllowEdit = false;
            mEditedObjects = editedObjects;
		}

	}
}
