/*
 * Carries the details of an edit already made: the row, the edit kind, the edited objects, their
 * file, and whether only values changed. CommentColumn raises it through OnFileEdited with
 * ValuesOnly true after a comment change that the undo creator recorded. The class is exposed to
 * COM through IFileEditedEventArgs.
 */
using System;
using System.Runtime.InteropServices;
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.Interop.UI;

namespace NationalInstruments.TestStand.TSDotNetUIControls
{
	[ComVisible(true)]
	[ClassInterface(ClassInterfaceType.None)]
	[Guid("C9B984F7-1BC9-448b-805F-3A49865F25A2")]
	[ProgId("NationalInstruments.TestStand.TSDotNetUIControls.FileEditedEventArgs")]
	public class FileEditedEventArgs:EventArgs, IFileEditedEventArgs
	{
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

		private bool mValuesOnly;
		public bool ValuesOnly
		{
			get
			{
				return mValuesOnly;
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

		public FileEditedEventArgs(bool valuesOnly, VariablesViewData data, EditKinds editKind, PropertyObject[] editedObjects)
		{
			mEditKind = editKind;
			mData = data;
			// File is taken from the row and can later be replaced through its setter; the other
			// fields stay read-only after construction.
			mFile = data.File;
			mValuesOnly = valuesOnly;
            mEditedObjects = editedObjects;
		}

	}
}
