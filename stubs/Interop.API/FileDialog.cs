// Stand-in for the engine's API (can't be had here): the engine's file dialog, shown as a plain WinForms Open, Save As or folder dialog.
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace NationalInstruments.TestStand.Interop.API
{
	public partial class EngineClass
	{
		// Option bits as the callers use them: 0x200 selects a directory, 0x40 asks for the save style (an open dialog when
		// the file must exist); the Win32 word is OFN_*: 0x2 overwrite prompt, 0x200 multi-select, 0x800 path must exist,
		// 0x1000 file must exist.
		static bool ShowFileDialog(string title, string initialPath, out string[] selectedPaths, out string[] absolutePaths, int options, string defaultExtension, int win32Flags, string fileFilter, ref object fileFilterIndex)
		{
			selectedPaths = absolutePaths = new string[0];
			string directory = initialPath = (initialPath ?? "").Replace('\\', Path.DirectorySeparatorChar), fileName = "";
			if (!string.IsNullOrEmpty(initialPath) && initialPath.IndexOfAny(Path.GetInvalidPathChars()) < 0 && !Directory.Exists(initialPath))
			{
				directory = Path.GetDirectoryName(initialPath);
				fileName = Path.GetFileName(initialPath);
			}
			if (string.IsNullOrEmpty(directory) || !Directory.Exists(directory))
				directory = Directory.GetCurrentDirectory();
			if ((options & (int)FileDialogFlags.FDF_SELECT_DIRECTORY) != 0)
				using (FolderBrowserDialog folder = new FolderBrowserDialog { Description = title ?? "", SelectedPath = Path.GetFullPath(directory) })
				{
					if (folder.ShowDialog() != DialogResult.OK)
						return false;
					selectedPaths = absolutePaths = new[] { folder.SelectedPath };
					return true;
				}
			bool save = (options & 0x40) != 0 && (win32Flags & WinFileDialogFlags.OFN_FILEMUSTEXIST) == 0 && (win32Flags & 0x802) != 0;
			using (FileDialog dialog = save ? (FileDialog)new SaveFileDialog { OverwritePrompt = (win32Flags & 0x2) != 0 }
				: new OpenFileDialog { CheckFileExists = (win32Flags & WinFileDialogFlags.OFN_FILEMUSTEXIST) != 0, Multiselect = (win32Flags & 0x200) != 0 || (options & (int)FileDialogOptions.OpenStyle_AllowMultiSelect) != 0 })
			{
				if (!string.IsNullOrEmpty(title))
					dialog.Title = title;
				dialog.InitialDirectory = Path.GetFullPath(directory);
				dialog.FileName = fileName;
				dialog.DefaultExt = (defaultExtension ?? "").TrimStart('.');
				// The engine's filter is "label|pattern|" pairs closed by one more "|"; WinForms takes the pairs without it.
				string filter = (fileFilter ?? "").TrimEnd('|');
				if (filter.Split('|').Length % 2 == 0)
					dialog.Filter = filter;
				if (fileFilterIndex is int && (int)fileFilterIndex > 0)
					dialog.FilterIndex = (int)fileFilterIndex;
				if (dialog.ShowDialog() != DialogResult.OK)
					return false;
				if (fileFilterIndex is int)
					fileFilterIndex = dialog.FilterIndex;
				selectedPaths = absolutePaths = dialog.FileNames.Select(Path.GetFullPath).ToArray();
				return true;
			}
		}
	}
}
