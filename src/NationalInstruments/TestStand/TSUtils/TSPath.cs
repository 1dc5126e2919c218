using System;
using System.IO;
using System.Windows.Forms;
using NationalInstruments.TestStand.Interop.UI;
using NationalInstruments.TestStand.Interop.API;

namespace NationalInstruments.TestStand.TSUtils
{
	/// <summary>
	/// Provides functions for dealing with TestStand paths.  Many of these functions
	/// are wrappers around the corresponding .NET Framework System.IO.Path/File functions.
	/// They provide additional functionality though, such as handling UNC paths.  In
	/// addition, they do additional error checking to avoid fatal errors.
	/// </summary>
	public static class TSPath
	{
		/// <summary>
		/// Returns the last write time of the file, or a zero DateTime if the file
		/// does not exist or its time could not be read.
		/// </summary>
		public static System.DateTime GetFileModificationTime(string path)
		{
			// Any failure from the existence check or the file info is swallowed, so callers only
			// ever see a real time or the zero value.
			try
			{
				if (System.IO.File.Exists(path))
				{
					FileInfo fileInfo = new FileInfo(path);
					return fileInfo.LastWriteTime;
				}
			}
			catch (Exception)
			{
			}
   
			// Zero ticks means 0001-01-01; callers can compare against new DateTime(0) to detect
			// "no time available".
			return new System.DateTime(0);
		}

		/// <summary>
		/// Return checksum for the file in the file path provided. 
		/// </summary>
		public static string GetFileChecksum(string path)
		{
			string hashString;
			if (File.Exists(path))
			{
				using (FileStream str = File.OpenRead(path))
				{
					// The hash bytes become uppercase hex with the dashes removed, e.g. bytes 0A
					// 1F give "0A1F"; the length depends on the algorithm held by
					// MiscUtil.HashAlgorithm.
					hashString = BitConverter.ToString(MiscUtil.HashAlgorithm.ComputeHash(str)).Replace("-", string.Empty);
				}
			}
			else
			{
				// A missing file yields an empty string rather than an exception, but a file that
				// exists and cannot be opened still throws.
				return string.Empty;
			}

			return hashString;
		}
		
		/// <summary>
		/// A case insensitive comparison.  Note, we do not use the string.Compare method
		/// because it does not allow the case insensitive comparison.
		/// </summary>
		public static int PathCompare(string path1, string path2)
		{
			// strings are considered equal
			// if the InvariantCultureIgnoreCase compare function returns 0.
			return MiscUtil.StringCompareIgnoreCase(path1, path2);
		}	
		
		/// <summary>
		/// A case insensitive comparison.  Note, we do not use the string.Compare method
		/// because it does not allow the case insensitive comparison.
		/// </summary>
		public static bool PathEquals(string path1, string path2)
		{
			// strings are considered equal
			// if the InvariantCultureIgnoreCase compare function returns 0.
			return MiscUtil.StringCompareIgnoreCase(path1, path2) == 0;
		}

		/// <summary>
		/// Returns whether a path has a particular extension.  The extension can either
		/// be: ".fileextension" or "fileextension".  This method uses a case insensitive
		/// compare, which is appropriate because Windows does not worry about case when
		/// dealing with extensions.
		/// </summary>
		public static bool HasExtension(string pathStr, string extension)
		{
			bool hasIt = false;
			if (InternalPath.HasExtension(pathStr))
			{
				//- Make sure the extension has a "." preceding it.
				string expected = ".";
				// Ordinal check so that both "seq" and ".seq" are accepted; "seq" becomes ".seq"
				// before the compare.
				if (!extension.StartsWith(expected, System.StringComparison.Ordinal))
				{
					extension = expected + extension;
				}
                
				// A path with no extension is never a match, even when the extension argument is
				// empty.
				hasIt = MiscUtil.StringEqualsIgnoreCase(extension, InternalPath.GetExtension(pathStr));
			}
    
			return hasIt;
		}

		/// <summary>
		/// Sets the basename of a file.  The existing base name is discarded, and
		/// the specified name is put in its its place.  All other components of the path
		/// are preserved.  Note that if the input path has a file extension, it is
		/// preserved.
		/// </summary>
		public static string SetBaseName(string pathStr, string newBaseName)
		{
			// GetDirectoryName returns null for a root such as "C:\"; Combine then throws on the
			// null.
			string dirNameStr = System.IO.Path.GetDirectoryName(pathStr);
			string newNameStr = newBaseName;

			// Only the last extension is carried over, e.g. "a\b.tar.gz" with "x" gives "a\x.gz".
			if (System.IO.Path.HasExtension(pathStr))
			{
				string extStr = System.IO.Path.GetExtension(pathStr);
				newNameStr += extStr;
			}
    
			return System.IO.Path.Combine(dirNameStr, newNameStr);
		}

		/// <summary>
		/// Sets the file name component of a path.  The existing file name component is removed, and
		/// the specified file name is inserted into the path.  All other components of the
		/// path are preserved.
		/// </summary>
		public static string SetFileName(string pathStr, string newFileName)
		{
			return System.IO.Path.Combine(System.IO.Path.GetDirectoryName(pathStr), newFileName);
		}

		/// <summary>
		/// Returns an abbreviated form of the full name, where the file component is
		/// abbreviated in the DOS format xxx~1.yyy if the resulting path is longer
		/// than the specified number of pixels.  The name is an empty string if
		/// there were any errors formatting the string.
		/// </summary>
		public static string GetAbbreviatedNameToFit(Control ctrl, string pathStr, int maxNumPixels)
		{
			return Win32Interop.WindowsFunction.GetAbbreviatedPathNameToFit(ctrl, pathStr, maxNumPixels);
		}

		/// <summary>
		/// Determines whether the path starts with a UNC path prefix (\\).
		/// </summary>
		public static bool UsesUNC(string pathStr)
		{
			// Ordinal test of the first two characters only; the rest of the UNC form is checked
			// in IsValidPath.
			return pathStr.StartsWith(@"\\", System.StringComparison.Ordinal);
		}

		/// <summary>
		/// Returns whether the path specifies a drive letter, such as "C:\file.ext".
		/// </summary>
		public static bool UsesDriveLetter(string pathStr)
		{
			// Only "X:" is checked, so "C:file" also counts as using a drive letter.
			return (pathStr.Length >= 2 && 
					char.IsLetter(pathStr[0]) && 
					pathStr[1] == ':');
		}

		/// <summary>
		/// Determines whether the path contains characters that aren't allowed in a path,
		/// or is null.
		/// </summary>
		public static bool HasInvalidPathChars(string path)
		{
			return (path == null || path.IndexOfAny(System.IO.Path.GetInvalidPathChars()) >= 0);
		}

		/// <summary>
		/// Determines if the path has a file name component, and if so, returns the
		/// index and length of the component.
		/// </summary>
		public static bool FindFileName(string pathStr, out int index, out int length)
		{
			index = 0;
			// When no file name is found, index 0 and the full length are left in the outputs,
			// covering the whole string.
			length = pathStr.Length;

			string fileNameStr = InternalPath.GetFileName(pathStr);
			if (fileNameStr.Length > 0)
			{
				length = fileNameStr.Length;
				// The file name is the tail of the path, e.g. "C:\dir\a.seq" gives index 7, length
				// 5.
				index = (pathStr.Length - length);
				return true;
			}

			return false;
		}

		/// <summary>
		/// Strips trailing slashes from a path, unless it specifies a root directory
		/// in which case the trailing slash is preserved.
		/// </summary>
		public static string StripTrailingSeparatorIfNeeded(string pathStr)
		{
			bool stripSep = true;
			int length = pathStr.Length;

			// "C:\" and "\" are roots and keep their separator; any other single trailing
			// separator is removed.
			if (length == 3 && 
				char.IsLetter(pathStr[0]) &&
				pathStr[1] == ':' &&
				pathStr[2] == System.IO.Path.DirectorySeparatorChar)
			{
				stripSep = false;
			}

			if (length == 1 && pathStr[0] == System.IO.Path.DirectorySeparatorChar)
			{
				stripSep = false;
			}
			
			if (stripSep && 
				length > 0 && 
				pathStr[length - 1] == System.IO.Path.DirectorySeparatorChar)
			{
				// Only one separator is removed, so "a\\" becomes "a\".
				return pathStr.Remove(length - 1, 1);
			}

			return pathStr;
		}

		/// <summary>
		/// Removes the file name component from the path.
		/// </summary>
		public static string RemoveFileComponent(string pathStr)
		{
			int fileIndex, fileLength;
			string newPathStr = pathStr;
			if (FindFileName(pathStr, out fileIndex, out fileLength))
			{
				newPathStr = pathStr.Remove(fileIndex, fileLength);
			}
			// Removing the file leaves its separator behind, e.g. "C:\dir\a.seq" becomes "C:\dir\"
			// and then "C:\dir".
			return StripTrailingSeparatorIfNeeded(newPathStr);
		}

		/// <summary>
		// Determines whether the path refers to an existing LLB file.
		/// </summary>
		public static bool IsPathAndInAnLLB(string pathStr)
		{
			// returns whether the path refers to an existing LLB file.
			string pathStrLLB = RemoveFileComponent(pathStr);
			// A path such as "C:\x.llb\seq.seq" points inside an archive file; the parent must
			// exist as a file, not a directory.
			return HasExtension(pathStrLLB, "llb") && File.Exists(pathStrLLB);
		}

		/// <summary>
		/// Returns whether the specified string has characters that aren't allowed in
		/// a single path component, and whether wildcards are allowed.
		///
		/// Assumptions: none
		/// </summary>
		public static bool IsValidPathComponent(string pathStr, bool allowWildcards)
		{
    
			bool isValid = true;

			// Check for common errors:
			//  - invalid characters
			char[] invalidChars = { '<', '>', '|', ':', '/', '\\', '\"' };
			char[] wildcardChars = { '*', '?' };
			// ':' and the separators are rejected, so this checks a single component, never a full
			// path.
			if (pathStr.IndexOfAny(invalidChars, 0) >= 0)
			{
				isValid = false;
			}
			else if (!allowWildcards)
			{
				if (pathStr.IndexOfAny(wildcardChars) >= 0)
				{
					isValid = false;
				}
			}

			return isValid;
		}

		/// <summary>
		/// If the specified path has invalid characters it, would return a corrected
		/// path with invalid characters replaced with underscores.  The returned
		/// pathStr is not checked for invalid paths or semantic issues, so the
		/// corrected path might still be invalid.
		/// </summary>
		public static string MakeValidPath(string pathStr)
		{
			// remove distracting prefix if any, and leave it alone
			if (!string.IsNullOrEmpty(pathStr))
			{
				// the end is the thing we will fix
				string pathEnd = InternalPath.GetFileName(pathStr);
				// The first part should be left alone.
				string prefixStr = pathStr.Substring(0, pathStr.Length - pathEnd.Length);
				// Will the filter parse break if we adjust the name?
				if (IsValidPathComponent(pathEnd, false) == false
					&& prefixStr.EndsWith(".llb" + System.IO.Path.DirectorySeparatorChar, System.StringComparison.OrdinalIgnoreCase) == false)
				{
					// Only the last component is rewritten; the prefix is kept as is, and paths
					// inside an ".llb" are left untouched.
					char[] invalidChars = System.IO.Path.GetInvalidFileNameChars();
					
					// replace invalid chars
					for (int pos; (pos = pathEnd.IndexOfAny(invalidChars, 0)) >= 0; )
					{
						// Each invalid character becomes one underscore, so the length is kept,
						// e.g. "a?b" gives "a_b".
						pathEnd = pathEnd.Substring(0, pos) + "_" + pathEnd.Substring(pos + 1);
					}
					if (!string.IsNullOrEmpty(prefixStr))
					{
						return prefixStr + pathEnd;
					}
					else
					{
						return pathEnd;
					}
				}
			}
    
			return pathStr;
		}

		/// <summary>
		/// Determines whether the specified strings refers to a share directory name.
		/// </summary>
		private static bool IsValidShareDirName(string shareDirNameString)
		{
			// "." and ".." would point back up the tree rather than naming a share.
			if (shareDirNameString == "." || shareDirNameString == "..")
			{
				return false;
			}

			return IsValidPathComponent(shareDirNameString, false);
		}

		/// <summary>
		/// Determines whether the specified strings refers to a network name.
		/// </summary>
		private static bool IsValidNetworkName(string networkNameString)
		{
			if (networkNameString == "." || networkNameString == "..")
			{
				return false;
			}

			return IsValidPathComponent(networkNameString, false);
		}

		/// <summary>
		/// Return true if the given string is in a valid path form.  Returns in errorDescString
		/// the error description if the assertion is false.
		/// </summary>
		public static bool IsValidPath(string pathStr, bool allowWildCards, out string errorDescString)
		{
			string errorSZ = "";
			int pathLength = pathStr.Length;
			int chunkStart = -1;
			bool isValid = true;
			bool checkShareDir = false;
    
			errorDescString = "";

			// Path has no components to check
			if (pathLength == 0)
			{
				isValid = false;
				errorSZ = "PATH_IS_EMPTY";
			}
			// Path begins with a drive letter
			else if (UsesDriveLetter(pathStr))
			{
				// Does it start with C:\?
				if (pathLength > 2)
				{
					// Only "C:" alone or "C:\..." are allowed; "C:" alone leaves chunkStart at -1
					// so no components are checked.
					if (pathStr[2] != System.IO.Path.DirectorySeparatorChar)
					{
						isValid = false;
						errorSZ = "PATH_SEP_MUST_FOLLOW_DRIVE_SPEC";
					}
					else
					{
						// Set chunkStart to point to remaining part of path;
						// if path only contains a drive letter, this will
						// remain at -1, as there are no path components to check.
						if (pathLength > 3)
						{
							chunkStart = 3;
						}
					}
				}
			}
			else if (UsesUNC(pathStr))
			{
				checkShareDir = true;
				int prefixChars = @"\\".Length;

				// Length must be at least 2 to hold "\\".
				if (pathLength == prefixChars)
				{
					isValid = false;
					errorSZ = "UNC_PATH_MISSING_NETWORK_NAME";
				}
				else
				{
					// Make sure network name doesn't have invalid characters.
					int netNameEnd = pathStr.IndexOf(System.IO.Path.DirectorySeparatorChar, prefixChars);
					// The network name needs a separator after it with something still following,
					// so "\\srv" and "\\srv\" both report a missing directory.
					if ((netNameEnd != -1) && (netNameEnd < pathLength - 1))
					{
						// Substring spans from after "\\" up to the separator, e.g. "\\srv\share"
						// gives "srv".
						if (IsValidNetworkName(pathStr.Substring(prefixChars, (netNameEnd - prefixChars))
							))
						{
							// Point to \share directory\file path.
							chunkStart = (netNameEnd + 1);
						}
						else
						{
							isValid = false;
							errorSZ = "UNC_PATH_INVALID_NETWORK_NAME";
						}
					}
					else
					{
						isValid = false;
						errorSZ = "UNC_PATH_MISSING_DIRECTORY";
					}
				}
			}
			// Can't start with a separator, unless the platform roots paths there: then its
			// components after the root are checked, as after a drive spec.
			else if (pathStr[0] == System.IO.Path.DirectorySeparatorChar)
			{
				if (System.IO.Path.VolumeSeparatorChar != System.IO.Path.DirectorySeparatorChar)
				{
					isValid = false;
					errorSZ = "PATH_BEGINS_WITH_SEPARATOR";
				}
				else if (pathLength > 1)
				{
					chunkStart = 1;
				}
			}
			else
			{
				chunkStart = 0;
			}

			// chunkStart of -1 means there is nothing left to check, as with a bare drive spec.
			if (isValid && (chunkStart != -1))
			{
				// Check for empty path components in the middle of the path.
				bool isLastComponent = false;
				int counter;
				int chunkEnd;
				for (counter = chunkStart; counter < pathLength; counter = chunkEnd)
				{
					int chunkLength;
					int sepPos;

					// Find next separator in string
					sepPos = pathStr.IndexOf(System.IO.Path.DirectorySeparatorChar, counter);
					if (sepPos != -1)
					{
						chunkLength = sepPos - counter;
						// chunkEnd skips past the separator; a trailing separator ends the loop
						// without an empty final component.
						chunkEnd = sepPos + 1;
					}
					else
					{
						chunkLength = pathLength - counter;
						chunkEnd = pathLength;
						isLastComponent = true;
					}

					// Found an empty path component, return an error.
					if (chunkLength == 0)
					{
						isValid = false;
						errorSZ = "PATH_HAS_EMPTY_COMPONENT";
						break;
					}

					string subpath = pathStr.Substring(counter, chunkLength);

					// If it's a UNC path, then the 2nd path component after the 2 slashes is the
					// Share folder name, which cannot be "." or "..".
					
					if (checkShareDir == true)
					{
						if (IsValidShareDirName(subpath) == false)
						{
							errorSZ = "UNC_PATH_INVALID_SHAREDIR";
							isValid = false;
							break;
						}
						checkShareDir = false;
					}
					// Check whether the path chunk is valid.
					else if (IsValidPathComponent(subpath, isLastComponent ? allowWildCards : false))
					{
						// The path component is valid.
					}
						// Ok, let's make an exception for "c:/adir/something.llb/otherthing.seq".
						// This is not a valid file std path, but we could still get a request to handle
						// a path like this for example when configuring a config file search directory.
						// No other path in a file std would make sense as there is no file attached to it.
					else if ((isLastComponent == true)
						&& counter >= 5
						&& string.Compare(pathStr, counter - 5, @".llb", 0, 4, System.StringComparison.OrdinalIgnoreCase) == 0)
					{
						// allow anything afterwards, because the components before are probably not actual files
						continue;
					}
					// Nope, path component is invalid.
					else
					{
						isValid = false;
						errorSZ = "PATH_HAS_INVALID_CHARS";
						break;
					}

				}

			}

			// If error, output localized error string
			if (isValid == false)
			{
				errorDescString = errorSZ;
			}

			return isValid;
		}

		/// <summary>
		/// Simple wrapper around a delete file function that handles read-only files.
		/// It's not an error to attempt to delete a nonexistent file.
		/// Returns false if the file exists but could not be deleted.
		/// </summary>
		public static bool DeleteFileIfExists(string pathStr, bool throwExceptionOnError)
		{
			// Let's ignore other exceptions, like if a file doesn't exist.
			bool rval = true;
			// A missing file is not an error and returns true without touching anything.
			if (System.IO.File.Exists(pathStr))
			{
				// Remove the read-only flag on the file
				System.IO.FileAttributes attributes = System.IO.File.GetAttributes(pathStr);
				if ((attributes & System.IO.FileAttributes.ReadOnly) != 0)
				{
					// Read-only files cannot be deleted, so the flag is cleared first; this call
					// and GetAttributes sit outside the try and can throw whatever the flag says.
					System.IO.File.SetAttributes(pathStr, (attributes & ~System.IO.FileAttributes.ReadOnly));
				}
				try
				{
					System.IO.File.Delete(pathStr);
				}
				catch
				{
					if (throwExceptionOnError)
					{
						// throw; keeps the original exception and stack.
						throw;
					}
					rval = false;
				}
			}
			return rval;
		}
		/// <summary>
		/// A file is considered read-only if it is has a file system attribute set
		/// that indicates the file is read-only to the user who called this function.
		/// </summary>
		/// <remarks>This function checks if the file is readonly.  It does not check if we
		/// have permissions to write to the file.</remarks>
		public static bool FileIsReadOnly(string path)
		{
			// Missing files count as not read-only rather than raising an error.
			return File.Exists(path) && (File.GetAttributes(path) & FileAttributes.ReadOnly) != 0;
		}
	}
}
