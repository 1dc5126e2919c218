using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;

using NationalInstruments.TestStand.Interop.API;

using NationalInstruments.TestStand.IOConfigurationFramework;
using NationalInstruments.TestStand.TSUtils;

namespace NationalInstruments.TestStand.IOConfigurationUI
{
	/// <summary>
	/// Contains helper methods for IOConfigurationUI class which contains code pertaining to managing the UI in various steps
	/// </summary>
	public static partial class IOConfigUIHelper
	{
		#region Internal Methods

		#region Step Related

		/// <summary>
		/// Gets the session object from this step given a session expression
		/// </summary>
		/// <param name="seqContext">SequenceContext </param>
		/// <param name="sessionExpression">Location of the IO session</param>
		/// <returns>IO Session Object if match the session expression is valid and match the IO session type</returns>
		internal static PropertyObject GetSessionObject(SequenceContext seqContext, string sessionExpression)
		{
			// Stays null when the expression fails to evaluate, evaluates to nothing, or evaluates
			// to something other than an NI_IOSession.
			PropertyObject ioSessionObject = null;
			try
			{
				PropertyObject evalResult = seqContext.AsPropertyObject().EvaluateEx(sessionExpression, 
					(int)PropertyOptions.PropOption_NoOptions);

				// Only the exact type name NI_IOSession passes; a property of any other type
				// yields null rather than an error.
				if (evalResult != null && evalResult.Type.TypeName == "NI_IOSession")
				{
					ioSessionObject = evalResult;
				}
			}
			catch (Exception)
			{
				//Failed to evaluate the session expression return null session object
			}

			return ioSessionObject;
		}

		/// <summary>
		/// Edit the IO configuration
		/// </summary>
		/// <param name="config">IO Configuration file</param>
		internal static void EditIOConfiguration(IOConfiguration config)
		{
			// Any failure while showing or refreshing is reported to the user here and never
			// propagates to the caller.
			try
			{
				config.ShowSfPAndRefresh(config.Engine, true);
			}
			catch (Exception ex)
			{
				// Engine can be null at this point, in which case the localized TestStand dialog
				// cannot be used.
				if (config.Engine != null)
				{
					IOConfigUIHelper.DisplayErrorMessage(config.Engine, ex.Message);
				}
				else
				{
					// If the engine is still null, fall-back to a message box.
					System.Windows.Forms.MessageBox.Show(ex.Message, @"Error",
						MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
			}
		}

		/// <summary>
		/// Displays an error message dialog box.
		/// </summary>
		/// <param name="engine">TestStand engine instance.</param>
		/// <param name="errMsg">The error message to be displayed in the dialog.</param>
		internal static void DisplayErrorMessage(Engine engine, string errMsg)
		{
			string windowTitle = MiscUtil.RStringFormat(engine, @"ENGINE", @"ENGINE_GENERIC_TITLE");
			MiscUtil.DisplayErrorMessage(null, engine, windowTitle, errMsg);
		}

		/// <summary>
		/// Computes the new name of the io config file and renames the file on disk
		/// </summary>
		/// <param name="newName">New filename without extension.</param>
		/// <param name="oldPath"></param>
		/// <param name="engine"></param>
		internal static void RenameIOConfigOnDisk(string newName, string oldPath, Engine engine)
		{
			// This holds the containing directory, not a file; the renamed file stays in the same
			// folder as the old one.
			string ioConfigFile = Path.GetDirectoryName(oldPath);
			string extension = Path.GetExtension(oldPath);
			string oldConfigName = Path.GetFileName(oldPath);
			
			//Set a new name which is not used before
			string cmpName = newName + extension;
			// Tries the plain name, then suffixes _1 to _10. Example: with "Cfg.xml", "Cfg_1.xml"
			// and "Cfg_2.xml" all present, the result is "Cfg_3.xml".
			for (int i = 1; i <= 10; i++)
			{
				// If all ten suffixed names are taken, the loop ends with "_10" still in use, and
				// the File.Move below then fails.
				if (File.Exists(Path.Combine(ioConfigFile, cmpName)))
				{
					cmpName = newName + "_" + i + extension;
				}
				else
				{
					break;
				}
			}

			// Only the extension is added here, so the comparison below shows whether a suffix had
			// to be appended.
			newName = newName + extension;

			//do not prompt the user if the requested file name is not already in use
			if (!MiscUtil.StringEqualsIgnoreCase(newName, cmpName))
			{
				string windowTitle = MiscUtil.RStringFormat(engine, @"ENGINE", @"ENGINE_GENERIC_TITLE");
				if (MessageBox.Show(IOConfigFrameworkUtil.GetLocalizedErrorMessage(engine, "IO_CONFIG_RENAME_PROMPT", oldConfigName, cmpName), windowTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
				{
					File.Move(oldPath, Path.Combine(ioConfigFile, cmpName));
				}
			}
			else
			{
				File.Move(oldPath, Path.Combine(ioConfigFile, cmpName));
			}
		}

		/// <summary>
		/// Used when parsing the Apply Configuration step's lookup string for an identifying the affected IO session.
		/// The input string is expected to start with IOSessions[x].
		/// </summary>
		/// <param name="lookupString">Lookup string from substep or one of its parameters (e.g. "Parameters[0].lookupstring")</param>
		/// <param name="remainingLookupString">Portion of lookupString that comes after the array index brackets</param>
		/// <returns>Index of the IO session</returns>
		internal static int ParseSessionIndex(string lookupString, out string remainingLookupString)
		{
			// -1 is returned for anything that does not start with IOSessions followed by a
			// parsable [index].
			int sessionIndex = -1;
			remainingLookupString = lookupString;

			if (MiscUtil.LookupStringStartsWith(remainingLookupString, "IOSessions"))
			{
				// Example: "IOSessions[2].Parameters[0].x" becomes "[2].Parameters[0].x", then
				// index 2 with remainder "Parameters[0].x".
				remainingLookupString = remainingLookupString.Substring("IOSessions".Length);
				if(remainingLookupString.Length > 0)
				{   
					// remove and get the IOSessions[x] index
					sessionIndex = IOConfigUIHelper.ParseArrayIndex(remainingLookupString);
					if (sessionIndex != -1)
					{
						// Cuts at the first ']', which is the session index bracket because the
						// string begins with '[' at this point.
						remainingLookupString = remainingLookupString.Substring(remainingLookupString.IndexOf(']') + 1);
						if (remainingLookupString.StartsWith(".", StringComparison.Ordinal))
						{
							remainingLookupString = remainingLookupString.Substring(1);
						}
					}
				}
			}

			return sessionIndex;
		}

		/// <summary>
		/// Gets the step description of this step
		/// </summary>
		/// <param name="step">Step to get the step type</param>
		/// <param name="engine">Engine pointer</param>
		/// <returns>String containing the step description</returns>
		public static string GetIOConfigurationStepDesc(Step step, Engine engine)
		{
			string stepPropName;
			var stepPropObj = step.AsPropertyObject().GetPropertyObject("IOConfigurations", 
				(int)PropertyOptions.PropOption_NoOptions);
			// stepPropName receives the display name of the last configuration, including when
			// that name is empty.
			string stepDesc = GetIOConfigurationsDesc(engine, stepPropObj, out stepPropName);
			
			string translatedDescLine;
			if (IOConfigFrameworkUtil.IsStepOfCreateSessionType(step))
			{
				translatedDescLine = "CREATE_SESSION_UPDATED_NAME";
			}
			else if (IOConfigFrameworkUtil.IsStepOfApplySessionType(step))
			{
				translatedDescLine = "APPLY_CONFIGURATION_UPDATED_NAME";
			}                
			else
			{
				translatedDescLine = "APPLY_CONFIGURATION_AND_TAKE_MEASUREMENTS_UPDATED_NAME";
			}

			// With no configuration name the step's current name is used as the first line; the
			// trailing newline of the last description line is trimmed.
			return (string.IsNullOrWhiteSpace(stepPropName)
				? step.Name
				: IOConfigFrameworkUtil.GetLocalizedStr(engine, "IO_CONFIGURATION_STEPTYPE", translatedDescLine, stepPropName))
				+ Environment.NewLine
				+ stepDesc.TrimEnd();
		}

		/// <summary>
		/// Returns a string representing the ".ioconfigs" component of an IO session file.
		/// </summary>
		/// <param name="engine">TestStand Engine instance</param>
		/// <param name="ioConfigsPropObj">Property object that houses the names of the IO configurations</param>
		/// <param name="configName">Display name of the last configuration in the IO configs property</param>
		/// <returns>a string representing the ".ioconfigs" component of an IO session file</returns>
		private static string GetIOConfigurationsDesc(Engine engine, PropertyObject ioConfigsPropObj, out string configName)
		{
			// With no configurations this returns an empty string and configName stays empty.
			int numConfigs = ioConfigsPropObj.GetNumElements();
			configName = string.Empty;
			System.Text.StringBuilder ioConfigData = new System.Text.StringBuilder();
			for (int i = 0; i < numConfigs; i++)
			{
				PropertyObject configPropObj = ioConfigsPropObj.GetPropertyObjectByOffset(i, 0);
				// configName is overwritten on every pass, so after the loop it holds the last
				// configuration's DisplayName, which may be empty.
				configName = configPropObj.GetValString("DisplayName", (int)PropertyOptions.PropOption_NoOptions);
				// Configurations without a display name add no lines at all, but their offset i is
				// still used as the number in later lines.
				if (!string.IsNullOrEmpty(configName))
				{
					PropertyObject ioSessionsPropObj = configPropObj.GetPropertyObject("IOSessions", 
						(int)PropertyOptions.PropOption_NoOptions);
					int numIOSessions = ioSessionsPropObj.GetNumElements();
					ioConfigData.AppendLine(TranslateCreateSessionStepTypeString(engine, "CONFIG_DESC_LINE", i, configName, numIOSessions));
					for (int j = 0; j < numIOSessions; j++)
					{
						PropertyObject ioSessionPropObj = ioSessionsPropObj.GetPropertyObjectByOffset(j, 0);
						PropertyObject sessionDataPropObj = ioSessionPropObj.Attributes.GetPropertyObject("SessionData", 
							(int)PropertyOptions.PropOption_NoOptions);

						string logicalName = sessionDataPropObj.GetValString("SessionInfo.LogicalName", (int)PropertyOptions.PropOption_NoOptions);
						string instrType = sessionDataPropObj.GetValString("SessionInfo.InstrumentType", (int)PropertyOptions.PropOption_NoOptions);
						string instrModel = sessionDataPropObj.GetValString("SessionInfo.ModelName", (int)PropertyOptions.PropOption_NoOptions);

						// Description is optional in session info and is read only when present;
						// otherwise an empty description is passed on.
						string sessionDesc = String.Empty;
						//Make sure the session info contain Description "field"
						if (sessionDataPropObj.Exists("SessionInfo.Description", (int)PropertyOptions.PropOption_NoOptions))
						{
							sessionDesc = sessionDataPropObj.GetValString("SessionInfo.Description", (int)PropertyOptions.PropOption_NoOptions);
						}
						string location = sessionDataPropObj.GetValString("SessionInfo.Location", (int)PropertyOptions.PropOption_NoOptions);
						string chanList = sessionDataPropObj.GetValString("SessionInfo.ChannelList", (int)PropertyOptions.PropOption_NoOptions);

						// Custom panels supply their own description; all others get a truncated
						// description built from the session info fields.
						string desc = sessionDataPropObj.GetValBoolean(@"IsCustomPanel", (int)PropertyOptions.PropOption_NoOptions) ?
							sessionDataPropObj.GetValString(@"CustomPanelInfo.Description", (int)PropertyOptions.PropOption_NoOptions) :
							IOConfigFrameworkUtil.GetFormattedSessionDescription(IOConfigFrameworkUtil.DescriptionType.Truncated, logicalName, instrType, instrModel, location, chanList, sessionDesc);

						ioConfigData.AppendLine(TranslateCreateSessionStepTypeString(engine, "SESSION_DESC_LINE", j, desc));
					}
				}
			}

			return ioConfigData.ToString();
		}
		#endregion //Step Related

		/// <summary>
		/// Gets the index of the specified icon in the bitmap list
		/// </summary>
		/// <param name="engine">Engine instance</param>
		/// <param name="iconPath">File path to the icon</param>
		/// <param name="errorMsg">Error message is an error occurred accessing icon</param>
		/// <returns>The index of the specified icon</returns>
		public static int GetIconIndex(Engine engine, string iconPath, out string errorMsg)
		{
			errorMsg = string.Empty;
			// A missing path falls back to the icon used when no editor plug-in supplies one.
			if (string.IsNullOrEmpty(iconPath))
			{
				iconPath = @"IOConfigurationSteps\NoIOConfigEditorPlugin.ico";
			}

			// The path is the image list key, so each icon file is loaded from disk at most once.
			if (!TSImages.ImageList.Images.ContainsKey(iconPath))
			{
				try
				{
					// The image is disposed after Add, so the list has to hold its own copy rather
					// than a reference to this image.
					using (System.Drawing.Image image = System.Drawing.Image.FromFile(iconPath))
					{
						TSImages.ImageList.Images.Add(iconPath, image);
					}
				}
				catch (Exception)
				{
					errorMsg = IOConfigFrameworkUtil.GetLocalizedErrorMessage(engine, @"FAILED_TO_LOAD_ICON", iconPath);
					// On a load failure the placeholder index is returned and nothing is cached,
					// so the next call tries the file again.
					return TSImages.ImageList.Images.IndexOfKey(@"NoIcon.ico");
				}
			}
			return TSImages.ImageList.Images.IndexOfKey(iconPath);
		}

		#endregion //Internal Methods

		#region Private Methods

		/// <summary>
		/// Translates a string defined in a string resource file and inserts the supplied arguments into the specified positions in the string.
		/// </summary>
		/// <param name="engine">TestStand engine instance</param>
		/// <param name="key">String resource identifier</param>
		/// <param name="args">Object arguments to be inserted into the resource string</param>
		/// <returns>Translated string</returns>
		private static string TranslateCreateSessionStepTypeString(Engine engine, string key, params object[] args)
		{
			return MiscUtil.RStringFormat(engine, "CREATE_SESSION_STEPTYPE", key, args);
		}

		/// <summary>
		/// Parse the array index from the given string
		/// </summary>
		/// <param name="lookupString">String to try and parse the bracket index from</param>
		/// <returns>Array index if the array character exist or -1</returns>
		private static int ParseArrayIndex(string lookupString)
		{
			// -1 is returned when either bracket is missing or the text between them is not an
			// integer.
			int index = -1;

			int startBracket = lookupString.IndexOf('[');
			int stopBracket = lookupString.IndexOf(']');

			if (startBracket != -1 && stopBracket != -1)
			{
				// Takes the text from the first '[' to the first ']'. If ']' comes before '[', the
				// length is negative and Substring throws ArgumentOutOfRangeException, which is
				// not caught here.
				string arrayIndex = lookupString.Substring(startBracket + 1, (stopBracket - startBracket) - 1);

				try
				{
					// Overflowing values throw OverflowException, which is not caught here.
					index = Convert.ToInt32(arrayIndex, CultureInfo.InvariantCulture);
				}
				catch (FormatException)
				{
					index = -1;
				}
			}
			return index;
		}
		#endregion //PrivateMethods
	}
}
