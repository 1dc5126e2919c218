using AdapterAPI = NationalInstruments.TestStand.Interop.AdapterAPI;
using System;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
	using TestStand = NationalInstruments.TestStand.Interop.API;

	//This IModifyingMethodSpecifier implementation handles the ConvertExpressVIToStandardVI method action.
	internal class LabVIEWConvertExpressVIToStandardVIMethodSpecifier : ModuleMethodSpecifierBase, IModifyingMethodSpecifier, IModifyingMethodSpecifier<TestStand.PropertyObject>
	{
		#region IModifyingMethodSpecifier Methods

		/// <summary>
		/// Requires exactly one argument, a string passed to the conversion. Short-circuit order
		/// means conversion is attempted only for Express VIs.
		/// </summary>
		public bool Invoke(int index, TestStand.PropertyObject stepObject, ref object invokeData, object[] arguments)
		{
			AdapterAPI.LabVIEWModule labVIEWModule = GetModule(stepObject) as AdapterAPI.LabVIEWModule;

			return arguments.Length == 1 
				&& labVIEWModule.VIType == AdapterAPI.LabVIEWVITypes.LabVIEWVIType_ExpressVI
				&& labVIEWModule.ConvertExpressVIToStandardVI((string)arguments[0]);
		}

		#endregion
	}	//class LabVIEWConvertExpressVIToStandardVIMethodSpecifier

	//This IModifyingMethodSpecifier implementation handles the ConvertToStandardVI method action.
	internal class LabVIEWConvertToStandardVIMethodSpecifier : ModuleMethodSpecifierBase, IModifyingMethodSpecifier, IModifyingMethodSpecifier<TestStand.PropertyObject>
	{
		#region IModifyingMethodSpecifier Methods

		public bool Invoke(int index, TestStand.PropertyObject stepObject, ref object invokeData, object[] arguments)
		{
			AdapterAPI.LabVIEWModule labVIEWModule = GetModule(stepObject) as AdapterAPI.LabVIEWModule;

			// Expects a string and an int argument. With any other count, nothing is converted and
			// no change is reported.
			return arguments.Length == 2 && labVIEWModule.ConvertToStandardVI((string)arguments[0], (int)arguments[1]);
		}

		#endregion
	}	//class LabVIEWConvertToStandardVIMethodSpecifier

	//This IModifyingMethodSpecifier specifier implementation handles the LoadPrototype method action.
	internal class LabVIEWLoadPrototypeMethodSpecifier : ModuleMethodSpecifierBase, IModifyingMethodSpecifier, IModifyingMethodSpecifier<TestStand.PropertyObject>
	{
		/// <summary>
		/// State carried from the first invocation to later ones through invokeData. It holds the
		/// VI path that the first load produced.
		/// </summary>
		private struct sInvokeData
		{
			public bool PathChanged;
			public string ModulePath;
		}

		public override bool UseUndoStateForRedo()
		{
			return true;
		}

		#region IModifyingMethodSpecifier Methods

		/// <summary>
		/// Optional arguments are two bools: [0] is a predeclared-setting change and [1] asks for
		/// resynchronizing with LabVIEW. If any arguments are given, both must be present or
		/// indexing throws.
		/// </summary>
		public bool Invoke(int index, TestStand.PropertyObject stepObject, ref object invokeData, object[] arguments)
		{
			AdapterAPI.LabVIEWModule labVIEWModule = GetModule(stepObject) as AdapterAPI.LabVIEWModule;
			bool predeclaredSettingChanged = false;
			bool resynchronizeWithLabVIEW = true;

			if (arguments.Length != 0)
			{
				predeclaredSettingChanged = (bool)arguments[0];
				resynchronizeWithLabVIEW = (bool)arguments[1];
			}

			sInvokeData callData;
			if (index == 0)
			{
				//First call to this method handler.
				callData = new sInvokeData();
				// Record the path before the load so a path change made by LoadPrototype can be
				// detected.
				callData.ModulePath = labVIEWModule.VIPath;
			}
			else
			{
				// Later invocations reapply the path the first load produced, so repeated runs
				// reach the same state.
				callData = (sInvokeData)invokeData;
				if (callData.PathChanged)
				{
					labVIEWModule.VIPath = callData.ModulePath;	//Restore the path to the saved value.
				}
			}

			int nResynchronizeWithLabVIEW = 1;	//1 means TRUE and 0 represents FALSE.
			if (!resynchronizeWithLabVIEW)
				nResynchronizeWithLabVIEW = 0;

			// The adapter expects an int flag rather than a bool.
			bool prototypesChanged = labVIEWModule.AsModule().LoadPrototype(nResynchronizeWithLabVIEW);

			//The path may have been modified, store it in the invokeData.
			if (index == 0)
			{
				// Only the first invocation stores the result. Later calls reuse it unchanged.
				callData.PathChanged = (labVIEWModule.VIPath != callData.ModulePath);
				if (callData.PathChanged)
					callData.ModulePath = labVIEWModule.VIPath;

				invokeData = (object)callData;	//This value will be returned on the next call.
			}

			// The step counts as modified when the prototypes changed or the caller reports a
			// predeclared setting change, even if prototypes did not change.
			return prototypesChanged || predeclaredSettingChanged;
		}

		#endregion
	}	//class LabVIEWLoadPrototypeMethodSpecifier

	//This IModifyingMethodSpecifier implementation handles the CreateProject method action.
	internal class LabVIEWCreateProjectMethodSpecifier : ModuleMethodSpecifierBase, IModifyingMethodSpecifier, IModifyingMethodSpecifier<TestStand.PropertyObject>
	{
		#region IModifyingMethodSpecifier Methods

		public bool Invoke(int index, TestStand.PropertyObject stepObject, ref object invokeData, object[] arguments)
		{
			AdapterAPI.LabVIEWModule labVIEWModule = GetModule(stepObject) as AdapterAPI.LabVIEWModule;

			// The single argument slot is an out value. It receives the same changed flag that is
			// returned.
			if (arguments.Length == 1)
			{
				Boolean changed = labVIEWModule.CreateProject();
				arguments[0] = changed;
				return changed;
			}

			return false;
		}

		#endregion

		public override bool UseUndoStateForRedo()
		{
			return true;
		}
	}	//class LabVIEWCreateProjectMethodSpecifier

	//This IModifyingMethodSpecifier implementation handles the EditProject method action.
	internal class LabVIEWEditProjectMethodSpecifier : ModuleMethodSpecifierBase, IModifyingMethodSpecifier, IModifyingMethodSpecifier<TestStand.PropertyObject>
	{
		#region IModifyingMethodSpecifier Methods

		public bool Invoke(int index, TestStand.PropertyObject stepObject, ref object invokeData, object[] arguments)
		{
			AdapterAPI.LabVIEWModule labVIEWModule = GetModule(stepObject) as AdapterAPI.LabVIEWModule;

			if (arguments.Length == 1)
			{
				Boolean changed = labVIEWModule.EditProject();
				arguments[0] = changed;
				return changed;
			}

			return false;
		}

		#endregion

		public override bool UseUndoStateForRedo()
		{
			return true;
		}
	}	//class LabVIEWEditProjectMethodSpecifier

	//This IModifyingMethodSpecifier implementation handles the EditClass method action.
	internal class LabVIEWEditClassMethodSpecifier : ModuleMethodSpecifierBase, IModifyingMethodSpecifier, IModifyingMethodSpecifier<TestStand.PropertyObject>
	{
		#region IModifyingMethodSpecifier Methods

		public bool Invoke(int index, TestStand.PropertyObject stepObject, ref object invokeData, object[] arguments)
		{
			AdapterAPI.LabVIEWModule labVIEWModule = GetModule(stepObject) as AdapterAPI.LabVIEWModule;

			if (arguments.Length == 1)
			{
				Boolean changed = labVIEWModule.EditClass();
				arguments[0] = changed;
				return changed;
			}

			return false;
		}

		#endregion

		public override bool UseUndoStateForRedo()
		{
			return true;
		}
	}	//class LabVIEWEditClassMethodSpecifier

	// This IModifyingMethodSpecifier implementation handles the DisplaySelectVIFromProjectDialog method action.
	internal class LabVIEWDisplaySelectVIFromProjectDialogMethodSpecifier : ModuleMethodSpecifierBase, IModifyingMethodSpecifier, IModifyingMethodSpecifier<TestStand.PropertyObject>
	{
		/// <summary>
		/// Returns the override binary VI path for the BinaryFile override type, and the normal VI
		/// path for any other type.
		/// </summary>
		private string GetModulePath(AdapterAPI.LabVIEWModule lvModule, AdapterAPI.LabVIEWModuleOverrideTypes pathContolType)
		{
			string path = "";	//Initialize to a common value for failure cases.
			if (pathContolType == AdapterAPI.LabVIEWModuleOverrideTypes.LabVIEWModuleOverride_BinaryFile)
			{
				path = lvModule.OverrideBinaryVIPath;
			}
			else
			{
				path = lvModule.VIPath;
			}

			return path;
		}	//GetModulePath()
		#region IModifyingMethodSpecifier Methods

		/// <summary>
		/// The first invocation shows the dialog and reports results through arguments. Later
		/// invocations reapply the path stored in arguments[1] to the module, so redo or another
		/// thread can reproduce the change without the dialog.
		/// </summary>
		public bool Invoke(int index, TestStand.PropertyObject stepObject, ref object invokeData, object[] arguments)
		{
			AdapterAPI.LabVIEWModule labVIEWModule = GetModule(stepObject) as AdapterAPI.LabVIEWModule;
			/// The method specifier is being invoked.
			/// This method specifier has the following arguments:
			/// [in] long pathType												Source or target.
			/// [out] string url or remote path									Path selected or updated.
			/// [in,out] VARIANT_BOOL pathSelected								A path was or was selected.
			/// [in,out] VARIANT_BOOL stepModified								The step was or has been modified.
			/// [in] VARIANT_BOOL pertainsToSourceBinary						TRUE when pAliasClassStep->OverrideBinaryVI is part of the ConvertAliasClass module's step settings.
			if (arguments.Length == 5)
			{
				bool modified = false;
				// The arguments are unboxed as enums. The boxed values must therefore be of the
				// enum type or its underlying int type.
				AdapterAPI.LabVIEWProjectPathTypes pathType = (AdapterAPI.LabVIEWProjectPathTypes)arguments[0];
				AdapterAPI.LabVIEWModuleOverrideTypes pathContolType = (AdapterAPI.LabVIEWModuleOverrideTypes)arguments[4];
				if (index == 0)
				{
					string startPath = GetModulePath(labVIEWModule, pathContolType);
					string startRemotePath = labVIEWModule.RemoteVIPath;

					// The dialog's return only says a selection was made. Whether the step changed
					// is decided below by comparing paths.
					modified = labVIEWModule.DisplaySelectVIFromProjectDialogEx(pathType, pathContolType);
					arguments[2] = modified;	//Indicate if the path source was selected.

					if (pathType == AdapterAPI.LabVIEWProjectPathTypes.LabVIEWProjectPath_Filename)
					{
						arguments[1] = GetModulePath(labVIEWModule, pathContolType);	//Return the selected LabVIEW VI path.

						if (modified)	//Determine if the LabVIEW VI path or VI Type was modified.
						{
							// An unchanged path is not treated as a modification, even when the
							// dialog reports a selection.
							if (startPath == GetModulePath(labVIEWModule, pathContolType))
							{
								//The user may have cancelled the dialog or did not change the VI Type.
								modified = false;
							}
							else if (labVIEWModule.VIType != AdapterAPI.LabVIEWVITypes.LabVIEWVIType_StandardVI)
							{
								//Ensure the VI type is set to Standard VI when the Locate dialog selects a VI.
								labVIEWModule.VIType = AdapterAPI.LabVIEWVITypes.LabVIEWVIType_StandardVI;
							}
						}
					}
					else
					{
						// For non-filename path types, only the remote VI path is returned and
						// compared.
						arguments[1] = labVIEWModule.RemoteVIPath;			//Return the selected RemoteVIPath.
						if (modified && startRemotePath == labVIEWModule.RemoteVIPath)
						{
							modified = false;
						}
					}

					//This method specifier handles modifying the step view of the alias step
					//and setting any VIPath and RemoteVIPath modifications made to the ConvertAliasClass module.
					arguments[3] = modified;	//Indicate if the step view has been modified
				}
				else
				{
					//Subsequent calls on the main thread to determine if the ConvertAlias class module path or
					//RemoteVIPath was changed.  This is necessary since we are using the method specifier system
					//to select from the project dialog on the UI thread.

					modified = (bool)(arguments[2]);	//Check if the file was selected.
					// A path is applied only if the first pass reported a selection. Without one,
					// the step is left as is.
					if (modified)
					{
						modified = false;	//Reset to false.
						if (pathType == AdapterAPI.LabVIEWProjectPathTypes.LabVIEWProjectPath_Filename)
						{
							if (GetModulePath(labVIEWModule, pathContolType) != (string)(arguments[1]))
							{
								if (pathContolType == AdapterAPI.LabVIEWModuleOverrideTypes.LabVIEWModuleOverride_BinaryFile)
								{
									labVIEWModule.OverrideBinaryVIPath = (string)arguments[1];
								}
								else
								{
									labVIEWModule.VIPath = (string)arguments[1];
								}
								//Ensure the VI type is set to Standard VI when the Locate dialog selects a VI
								if (labVIEWModule.VIType != AdapterAPI.LabVIEWVITypes.LabVIEWVIType_StandardVI)
								{
									labVIEWModule.VIType = AdapterAPI.LabVIEWVITypes.LabVIEWVIType_StandardVI;
								}
								modified = true;
							}
						}
						else
						{
							if (labVIEWModule.RemoteVIPath != (string)(arguments[1]))
							{
								labVIEWModule.RemoteVIPath = (string)(arguments[1]);
								modified = true;	//Indicate that RemoteVIPath was modified.
							}
						}
					}

					//Update the return value to include the RemoteVIPath or VIPath settings just sent to this handler.
					bool previousReturnValue = (bool)(arguments[3]);	//Check if the ConvertAlias module settings were previously modified.
					// arguments[3] accumulates across invocations, so once any pass reported a
					// change, it stays true.
					previousReturnValue |= modified;
					arguments[3] = previousReturnValue;					//Update the returned value
				}

				return modified;
			}

			return false;
		}

		#endregion

		public override bool UseUndoStateForRedo()
		{
			// Return true so that a call to Redo() find the same state as what was present prior to the undo.
			return true;
		}
	}   // class LabVIEWDisplaySelectVIFromProjectDialogMethodSpecifier

	// This IModifyingMethodSpecifier implementation handles the DisplaySelectClassFromProjectDialog method action.
	internal class LabVIEWDisplaySelectClassFromProjectDialogMethodSpecifier : ModuleMethodSpecifierBase, IModifyingMethodSpecifier, IModifyingMethodSpecifier<TestStand.PropertyObject>
	{
		/// <summary>
		/// isSource is an override type, not a bool. BinaryFile selects the override binary class
		/// path, and any other value selects the normal class path.
		/// </summary>
		private string GetModuleClassPath(AdapterAPI.LabVIEWModule lvModule, AdapterAPI.LabVIEWModuleOverrideTypes isSource)
		{
			string path = "";	//Initialize to a common value for failure cases.
			if (isSource == AdapterAPI.LabVIEWModuleOverrideTypes.LabVIEWModuleOverride_BinaryFile)
			{
				path = lvModule.OverrideBinaryClassPath;
			}
			else
			{
				path = lvModule.ClassPath;
			}

			return path;
		}	//GetModuleClassPath()

		#region IModifyingMethodSpecifier Methods
		/// <summary>
		/// Same two-phase protocol as the VI-from-project handler, with the class path in
		/// arguments[0] and the selection flag in arguments[1].
		/// </summary>
		public bool Invoke(int index, TestStand.PropertyObject stepObject, ref object invokeData, object[] arguments)
		{
			AdapterAPI.LabVIEWModule labVIEWModule = GetModule(stepObject) as AdapterAPI.LabVIEWModule;

			/// The method specifier is being invoked.
			/// This method specifier has the following arguments:
			/// [out] string url												Path selected.
			/// [out] VARIANT_BOOL classSelected								A path has been selected.
			/// [in,out] VARIANT_BOOL stepModified								The step was or has been modified.
			/// [in] VARIANT_BOOL pertainsToSourceBinary						TRUE when pAliasClassStep->OverrideBinaryClass is part of the ConvertAliasClass module's step settings.
			if (arguments.Length == 4)
			{
				bool modified = false;
				AdapterAPI.LabVIEWModuleOverrideTypes pathContolType = (AdapterAPI.LabVIEWModuleOverrideTypes)arguments[3];
				if (index == 0)
				{
					string startPath = GetModuleClassPath(labVIEWModule, pathContolType);

					int globalClassesOnly = 0;	//Allow Project and Global classes.

					modified = labVIEWModule.DisplaySelectClassFromProjectDialogEx(globalClassesOnly, pathContolType);
					arguments[0] = GetModuleClassPath(labVIEWModule, pathContolType);	//Return the selected LabVIEW class path.
					arguments[1] = modified;	//Indicate if the path source was selected.

					if (modified)	//Determine if the LabVIEW class path was modified.
					{
						if (startPath == GetModuleClassPath(labVIEWModule, pathContolType))
						{
							//The user may have cancelled the dialog or did not change the Class.
							modified = false;
						}
					}

					//This method specifier handles modifying the step view of the alias step
					//and setting any VIPath and RemoteVIPath modifications made to the ConvertAliasClass module.
					arguments[2] = modified;	//Indicate if the step view has been modified
				}
				else
				{
					//Subsequent calls on the main thread to determine if the ConvertAlias class module path or
					//RemoteVIPath was changed.  This is necessary since we are using the method specifier system
					//to select from the project dialog on the UI thread.

					modified = ((bool)arguments[1]);	//Check if the file was selected.
					// Unlike the VI handler, arguments[2] is updated only when a selection was
					// reported.
					if (modified)
					{
						modified = false;	//Reset to false.
						if (GetModuleClassPath(labVIEWModule, pathContolType) != (string)(arguments[0]))
						{
							if (pathContolType == AdapterAPI.LabVIEWModuleOverrideTypes.LabVIEWModuleOverride_BinaryFile)
							{
								labVIEWModule.OverrideBinaryClassPath = (string)(arguments[0]);
							}
							else
							{
								labVIEWModule.ClassPath = (string)(arguments[0]);
							}

							modified = true;
						}

						//Update the return value to include the ClassPath or OverrideBinaryClassPath settings just sent to this handler.
						bool previousReturnValue = ((bool)arguments[2]);	//Check if the ConvertAlias module settings were previously modified.
						previousReturnValue |= modified;
						arguments[2] = previousReturnValue;					//Update the returned value
					}
				}

				return modified;
			}

			return false;
		}

		#endregion

		public override bool UseUndoStateForRedo()
		{
			// Return true so that a call to Redo() find the same state as what was present prior to the undo.
			return true;
		}
	}   // class LabVIEWDisplaySelectClassFromProjectDialogMethodSpecifier

	//This IModifyingMethodSpecifier implementation handles the DisplaySelectClassMemberFromProjectDialog method action.
	internal class LabVIEWDisplaySelectClassMemberFromProjectDialogMethodSpecifier : ModuleMethodSpecifierBase, IModifyingMethodSpecifier, IModifyingMethodSpecifier<TestStand.PropertyObject>
	{
		#region IModifyingMethodSpecifier Methods

		/// <summary>
		/// Two-phase protocol: a change to either the class path or the call name counts as a
		/// modification.
		/// </summary>
		public bool Invoke(int index, TestStand.PropertyObject stepObject, ref object invokeData, object[] arguments)
		{
			AdapterAPI.LabVIEWModule labVIEWModule = GetModule(stepObject) as AdapterAPI.LabVIEWModule;

			/// The method specifier is being invoked.
			/// This method specifier has the following arguments:
			/// [out] string path												Class path.
			/// [out] string prototype											Class prototype selected.
			/// [out] VARIANT_BOOL classMemberSelected							A class member has been selected.
			/// [in,out] VARIANT_BOOL stepModified								The step was or has been modified.
			if (arguments.Length == 4)
			{
				bool modified = false;
				if (index == 0)
				{
					string startClassPath = labVIEWModule.ClassPath;
					string startCallName = labVIEWModule.CallName;

					int nGlobalClassesOnly = 0;	//Allow Project and Global classes.

					modified = labVIEWModule.DisplaySelectClassMemberFromProjectDialog(nGlobalClassesOnly);

					arguments[0] = labVIEWModule.ClassPath;	//Return the selected LabVIEW class path.
					arguments[1] = labVIEWModule.CallName;	//Return the selected LabVIEW class member.
					arguments[2] = modified;	//Indicate if the class member was selected.

					if (modified)	//Determine if the LabVIEW class path or class member was modified.
					{
						// Modified only if at least one of the two values differs from its value
						// before the dialog.
						if (startClassPath == labVIEWModule.ClassPath && startCallName == labVIEWModule.CallName)
						{
							//The user may have cancelled the dialog or did not change the class member.
							modified = false;
						}
					}

					arguments[3] = modified;	//Update the step modified status.
				}
				else
				{
					//StepSupport is handling a change to the Class Path or Call Name manually.
					modified = (bool)(arguments[2]);	//Check if the file was selected.
					if (modified)
					{
						modified = false;	//Reset to false.
						// The two fields are compared and set independently, so one may change
						// while the other is kept.
						if (labVIEWModule.ClassPath != (string)(arguments[0]))
						{
							labVIEWModule.ClassPath = (string)(arguments[0]);
							modified = true;	//Indicate that the class path was modified.
						}

						if (labVIEWModule.CallName != (string)(arguments[1]))
						{
							labVIEWModule.CallName = (string)(arguments[1]);
							modified = true;	//Indicate that the call name was modified.
						}
					}

					bool previousReturnValue = (bool)(arguments[3]);	//Check if the step module settings were previously modified.
					previousReturnValue |= modified;
					arguments[3] = previousReturnValue;					//Update the returned value.
				}

				return modified;
			}

			return false;
		}

		#endregion

		public override bool UseUndoStateForRedo()
		{
			// Return true so that a call to Redo() find the same state as what was present prior to the undo.
			return true;
		}
	}   // class LabVIEWDisplaySelectClassMemberFromProjectDialogMethodSpecifier

	//This IModifyingMethodSpecifier implementation handles the DisplaySelectMemberFromClassDialog method action.
	internal class LabVIEWDisplaySelectMemberFromClassDialogMethodSpecifier : ModuleMethodSpecifierBase, IModifyingMethodSpecifier, IModifyingMethodSpecifier<TestStand.PropertyObject>
	{
		#region IModifyingMethodSpecifier Methods

		/// <summary>
		/// Two-phase protocol that involves only the call name. arguments[2] is touched on later
		/// passes only when a selection was reported.
		/// </summary>
		public bool Invoke(int index, TestStand.PropertyObject stepObject, ref object invokeData, object[] arguments)
		{
			AdapterAPI.LabVIEWModule labVIEWModule = GetModule(stepObject) as AdapterAPI.LabVIEWModule;

			/// The method specifier is being invoked.
			/// This method specifier has the following arguments:
			/// [out] string prototype											Class prototype selected.
			/// [out] VARIANT_BOOL classMemberSelected							A class member has been selected.
			/// [in,out] VARIANT_BOOL stepModified								The step was or has been modified.
			if (arguments.Length == 3)
			{
				bool modified = false;
				if (index == 0)
				{
					//First call to determine if the current class has been modified.
					string startCallName = labVIEWModule.CallName;

					int nGlobalClassesOnly = 0;	//Allow Project and Global classes.

					modified = labVIEWModule.DisplaySelectMemberFromClassDialog(nGlobalClassesOnly);

					arguments[0] = labVIEWModule.CallName;	//Return the selected LabVIEW class member.
					arguments[1] = modified;	//Indicate if the class member was selected.

					if (modified)	//Determine if the LabVIEW class member was modified.
					{
						if (startCallName == labVIEWModule.CallName)
						{
							//The user may have cancelled the dialog or did not change the class member.
							modified = false;
						}
					}

					arguments[2] = modified;	//Update the step modified status.
				}
				else
				{
					//StepSupport is handling a change to the Call Name manually.
					modified = (bool)(arguments[1]);	//Check if the call name was selected.
					if (modified)
					{
						modified = false;	//Reset to false.
						if (labVIEWModule.CallName != (string)(arguments[0]))
						{
							labVIEWModule.CallName = (string)(arguments[0]);
							modified = true;	//Indicate that the call name was modified.
						}

						bool previousReturnValue = (bool)(arguments[2]);	//Check if the step module settings were previously modified.
						previousReturnValue |= modified;
						arguments[2] = previousReturnValue;					//Update the returned value.
					}
				}

				return modified;
			}

			return false;
		}

		#endregion

		public override bool UseUndoStateForRedo()
		{
			// Return true so that a call to Redo() find the same state as what was present prior to the undo.
			return true;
		}
	}   // class LabVIEWDisplaySelectMemberFromClassDialogMethodSpecifier

	//This IModifyingMethodSpecifier implementation handles the DisplayParameterMappingDialog method action.
	internal class LabVIEWDisplayParameterMappingDialogMethodSpecifier : ModuleMethodSpecifierBase, IModifyingMethodSpecifier, IModifyingMethodSpecifier<TestStand.PropertyObject>
	{
		/// <summary>
		/// The first invocation shows the mapping dialog. Later invocations just replay the
		/// accepted result stored in arguments[1], without showing the dialog again.
		/// </summary>
		public bool Invoke(int index, TestStand.PropertyObject stepObject, ref object invokeData, object[] arguments)
		{
			AdapterAPI.LabVIEWModule labVIEWModule = GetModule(stepObject) as AdapterAPI.LabVIEWModule;
			/// The method specifier is being invoked.
			/// This method specifier has the following arguments:
			/// [in] Boolean selectedItemOnly									Show only parameters for the selection.
			/// [out] Boolean success											Parameter mapping dialog accepted.
			if (arguments.Length == 2)
			{
				bool success = false;
				if (index == 0)
				{
					int flags = 0;	//Default is to display all parameters.
					bool selectedOnly = (bool)arguments[0];
					if (selectedOnly)
					{
						//Option to display parameters just for the selected item.
						flags = 0x20000;
					}

					success = labVIEWModule.DisplayParameterMappingDialog(flags);
					arguments[1] = success;	//Indicate if the parameter mapping dialog was accepted.
				}
				else
				{
					success = (bool)(arguments[1]);
				}

				return success;
			}

			return false;
		}	//Invoke()
		public override bool UseUndoStateForRedo()
		{
			return true;
		}
	}	//class LabVIEWDisplayParameterMappingDialogMethodSpecifier

	//This INonModifyingMethodSpecifier implementation handles the GetProjectUrlPathsForVIs method action.
	internal class LabVIEWGetProjectUrlPathsForVIsMethodSpecifier : ModuleMethodSpecifierBase, INonModifyingMethodSpecifier
	{
		/// <summary>
		/// Fills arguments[1] with the project URL paths for the requested path type. Only the
		/// first invocation queries. Later ones leave the arguments untouched.
		/// </summary>
		public void Invoke(int index, TestStand.PropertyObject stepObject, ref object returnValue, ref object invokeData, object[] arguments)
		{
			AdapterAPI.LabVIEWModule labVIEWModule = GetModule(stepObject) as AdapterAPI.LabVIEWModule;

			/// The method specifier is being invoked.
			/// This method specifier has the following arguments:
			/// [in] long pathType												Source or target.
			/// [out] Safearray paths	OPTIONAL								Path selected or updated.
			if (arguments.Length == 2)
			{
				AdapterAPI.LabVIEWProjectPathTypes pathType = (AdapterAPI.LabVIEWProjectPathTypes)arguments[0];
				if (index == 0)
				{
					labVIEWModule.GetProjectUrlPathsForVIs(pathType, out string[] paths);

					arguments[1] = paths;
				}
			}
		}
	}	//class LabVIEWGetProjectUrlPathsForVIsMethodSpecifier

	//This INonModifyingMethodSpecifier implementation handles the GetProjectUrlPathsForClasses method action.
	internal class LabVIEWGetProjectUrlPathsForClassesMethodSpecifier : ModuleMethodSpecifierBase, INonModifyingMethodSpecifier
	{
		public void Invoke(int index, TestStand.PropertyObject stepObject, ref object returnValue, ref object invokeData, object[] arguments)
		{
			AdapterAPI.LabVIEWModule labVIEWModule = GetModule(stepObject) as AdapterAPI.LabVIEWModule;

			/// The method specifier is being invoked.
			/// This method specifier has the following arguments:
			/// [out] Safearray paths	OPTIONAL							Path selected or updated.
			if (arguments.Length == 1 && index == 0)
			{
				// The class variant takes no path type and needs exactly one out slot.
				string[] paths = labVIEWModule.GetProjectUrlPathsForClasses();

				arguments[0] = paths;
			}
		}
	}	//class LabVIEWGetProjectUrlPathsForClassesMethodSpecifier

	//This INonModifyingMethodSpecifier implementation handles the FindVIUrlUsingVIPath method action.
	internal class LabVIEWFindVIUrlUsingVIPathMethodSpecifier : ModuleMethodSpecifierBase, INonModifyingMethodSpecifier
	{
		public void Invoke(int index, TestStand.PropertyObject stepObject, ref object returnValue, ref object invokeData, object[] arguments)
		{
			AdapterAPI.LabVIEWModule labVIEWModule = GetModule(stepObject) as AdapterAPI.LabVIEWModule;

			/// The method specifier is being invoked.
			/// This method specifier has the following arguments:
			/// [in] long estimatedPathType										Source or target.
			/// [out] BSTR							url
			/// [in] long overrideType
			if (arguments.Length == 3)
			{
				AdapterAPI.LabVIEWModuleOverrideTypes overrideType = (AdapterAPI.LabVIEWModuleOverrideTypes)arguments[2];
				AdapterAPI.LabVIEWProjectPathTypes pathType = (AdapterAPI.LabVIEWProjectPathTypes)arguments[0];
				if (index == 0)
				{
					// Note the argument order: the override type comes from arguments[2] but is
					// passed first.
					labVIEWModule.FindVIUrlUsingVIPathEx(overrideType, pathType, out string url);

					arguments[1] = url;
				}
			}
		}	//Invoke()
	}	//class LabVIEWFindVIUrlUsingVIPathMethodSpecifier

	//This INonModifyingMethodSpecifier implementation handles the FindClassUrlUsingClassPath method action.
	internal class LabVIEWFindClassUrlUsingClassPathMethodSpecifier : ModuleMethodSpecifierBase, INonModifyingMethodSpecifier
	{
		public void Invoke(int index, TestStand.PropertyObject stepObject, ref object returnValue, ref object invokeData, object[] arguments)
		{
			AdapterAPI.LabVIEWModule labVIEWModule = GetModule(stepObject) as AdapterAPI.LabVIEWModule;

			/// The method specifier is being invoked.
			/// This method specifier has the following arguments:
			/// [out] BSTR							url
			/// [in] long overrideType
			if (arguments.Length == 2)
			{
				AdapterAPI.LabVIEWModuleOverrideTypes overrideType = (AdapterAPI.LabVIEWModuleOverrideTypes)arguments[1];
				if (index == 0)
				{
					labVIEWModule.FindClassUrlUsingClassPathEx(overrideType, out string url);

					arguments[0] = url;
				}
			}
		}	//Invoke()
	}	//class LabVIEWFindClassUrlUsingClassPathMethodSpecifier

	//This IModifyingMethodSpecifier implementation handles the CreateCode method action.
	internal class LabVIEWCreateVIMethodSpecifier : ModuleMethodSpecifierBase, IModifyingMethodSpecifier, IModifyingMethodSpecifier<TestStand.PropertyObject>
	{
		#region IModifyingMethodSpecifier Methods

		public bool Invoke(int index, TestStand.PropertyObject stepObject, ref object invokeData, object[] arguments)
		{
			TestStand.Module module = GetModule(stepObject);

			if (arguments.Length == 1)
			{
				bool changed = module.CreateCode();
				arguments[0] = changed;
				return changed;
			}

			return false;
		}

		#endregion

		public override bool UseUndoStateForRedo()
		{
			return true;
		}
	}	//class LabVIEWCreateVIMethodSpecifier

	//This IModifyingMethodSpecifier implementation handles the EditCode method action.
	internal class LabVIEWEditVIMethodSpecifier : ModuleMethodSpecifierBase, IModifyingMethodSpecifier, IModifyingMethodSpecifier<TestStand.PropertyObject>
	{
		#region IModifyingMethodSpecifier Methods

		public bool Invoke(int index, TestStand.PropertyObject stepObject, ref object invokeData, object[] arguments)
		{
			TestStand.Module module = GetModule(stepObject);

			if (arguments.Length == 1)
			{
				bool changed = module.EditCode();
				arguments[0] = changed;
				return changed;
			}

			return false;
		}

		#endregion

		public override bool UseUndoStateForRedo()
		{
			return true;
		}
	}	//class LabVIEWEditVIMethodSpecifier

	//This INonModifyingMethodSpecifier implementation handles the BuildBinary method action.
	internal class LabVIEWBuildPPLMethodSpecifier : ModuleMethodSpecifierBase, INonModifyingMethodSpecifier
	{
		/// <summary>
		/// Builds only once. A non-null returnValue means a previous invocation already built, so
		/// the build is skipped.
		/// </summary>
		public void Invoke(int index, TestStand.PropertyObject rootPropertyObject, ref object returnValue, ref object invokeData, params object[] arguments)
		{
			AdapterAPI.LabVIEWModule labVIEWModule = GetModule(rootPropertyObject) as AdapterAPI.LabVIEWModule;

			if (returnValue == null)
			{
				//Use the instance method in the module to determine which to call.
				returnValue = labVIEWModule.BuildBinary();
			}

			return;
		}
	}	//class LabVIEWBuildPPLMethodSpecifier

	//This INonModifyingMethodSpecifier implementation handles the ValidateOverrideSettings method action.
	internal class LabVIEWValidateOverrideSettingsMethodSpecifier : ModuleMethodSpecifierBase, INonModifyingMethodSpecifier
	{
		public void Invoke(int index, TestStand.PropertyObject rootPropertyObject, ref object returnValue, ref object invokeData, params object[] arguments)
		{
			AdapterAPI.LabVIEWModule labVIEWModule = GetModule(rootPropertyObject) as AdapterAPI.LabVIEWModule;

			// Validation runs only when returnValue is still null, there are exactly two
			// arguments, and this is the first invocation. The build spec string is replaced by
			// the out value.
			if (returnValue == null)
			{
				if (arguments.Length == 2 && index == 0)
				{
					int onlyNamesNeedUpdating = (int)(arguments[0]);
					string vi_Or_clxnBuildSpec = (string)(arguments[1]);

					//Use the instance method in the module to determine which to call.
					returnValue = labVIEWModule.ValidateOverrideSettings(onlyNamesNeedUpdating, out vi_Or_clxnBuildSpec);

					arguments[1] = vi_Or_clxnBuildSpec;
				}
			}
		}
	}	//class LabVIEWValidateOverrideSettingsMethodSpecifier

	//This IModifyingMethodSpecifier implementation handles the StorePropertyNodeSettings method action.
	internal class LabVIEWStorePropertyNodeSettingsMethodSpecifier : ModuleMethodSpecifierBase, IModifyingMethodSpecifier, IModifyingMethodSpecifier<TestStand.PropertyObject>
	{
		#region IModifyingMethodSpecifier Methods

		/// <summary>
		/// Replaces the node settings and the full property list with the supplied values. It
		/// always reports a change.
		/// </summary>
		public bool Invoke(int index, TestStand.PropertyObject stepObject, ref object invokeData, object[] arguments)
		{
			AdapterAPI.LabVIEWModule labVIEWModule = GetModule(stepObject) as AdapterAPI.LabVIEWModule;

			//The mandatory parameter array contains an entry for each of the following items and must always contain 11 items:
			//[in]	BSTR nodeClassDataName,
			//[in]	BSTR nodeLibraryName,
			//[in]	BSTR nodeLibraryGenericTypeName,
			//[in]	VARIANT_BOOL nodeIgnoresInternalErrors,
			//[in]	VARIANT_BOOL nodeUsesDataValueReference,
			//[in]	SAFEARRAY(BSTR) nodePropertyNames,
			//[in]	SAFEARRAY(BSTR) nodePropertySubPropertyNames,
			//[in]	SAFEARRAY(BSTR) nodePropertyUniqueIDs,
			//[in]	SAFEARRAY(long) nodePropertyDirections,
			//[in]	BSTR enum_BinaryFile_TypeDef_PathAndFile,										Only when used with overrides
			//[in]	BSTR enum_ClassFile_TypeDef_PathAndFile

			string node_ClassData_Name = (string)arguments[0];
			string node_Library_Name = (string)arguments[1];
			string node_Library_Generic_Type = (string)arguments[2];
			bool node_ignores_internal_errors = (bool)arguments[3];
			bool node_uses_data_value_ref = (bool)arguments[4];
			string[] Arr_Node_Property_Names = (string[])arguments[5];
			string[] Arr_Node_Property_Subpropertys = (string[])arguments[6];
			string[] Arr_Node_Property_Datatypes = (string[])arguments[7];
			AdapterAPI.LabVIEWNodePropertyDirections[] Arr_Node_Property_Directions = (AdapterAPI.LabVIEWNodePropertyDirections[])arguments[8];
			string vi_enum_BinaryFile_TypeDef_PathAndFile = (string)arguments[9];
			string enum_ClassFile_TypeDef_PathAndFile = (string)arguments[10];

			labVIEWModule.NodeClassDataName = node_ClassData_Name;
			labVIEWModule.NodeLibraryName = node_Library_Name;
			labVIEWModule.NodeLibraryGenericTypeName = node_Library_Generic_Type;
			labVIEWModule.NodeIgnoresInternalErrors = node_ignores_internal_errors;
			labVIEWModule.NodeUsesDataValueReference = node_uses_data_value_ref;
			// The binary type-def path is stored in ProjectPath and the class type-def path in
			// ClassPath.
			labVIEWModule.ProjectPath = vi_enum_BinaryFile_TypeDef_PathAndFile;
			labVIEWModule.ClassPath = enum_ClassFile_TypeDef_PathAndFile;

			AdapterAPI.LabVIEWNodeProperties properties = labVIEWModule.NodeProperties;
			// The list is cleared first so that properties from an earlier call never remain mixed
			// with the new ones.
			properties.Clear();
			// The loop length comes from the subproperty array. The names, data types and
			// directions arrays must be at least as long, or indexing throws. A null subproperty
			// array leaves the list empty.
			if (Arr_Node_Property_Subpropertys != null)
				for (int i = 0; i < Arr_Node_Property_Subpropertys.Length; ++i)
					properties.New(-1, Arr_Node_Property_Names[i], Arr_Node_Property_Subpropertys[i], Arr_Node_Property_Datatypes[i], Arr_Node_Property_Directions[i]);

			return true;
		}

		#endregion

		public override bool UseUndoStateForRedo()
		{
			return true;
		}
	}	//class LabVIEWStorePropertyNodeSettingsMethodSpecifier

	//This IModifyingMethodSpecifier implementation handles the ScriptLabVIEWPropertyNodeVI method action.
	internal class ScriptLabVIEWPropertyNodeVIMethodSpecifier : ModuleMethodSpecifierBase, IModifyingMethodSpecifier, IModifyingMethodSpecifier<TestStand.PropertyObject>
	{
		#region IModifyingMethodSpecifier Methods

		/// <summary>
		/// Scripts both default property node VIs, plain and class I/O. It always reports a change.
		/// </summary>
		public bool Invoke(int index, TestStand.PropertyObject stepObject, ref object invokeData, object[] arguments)
		{
			AdapterAPI.LabVIEWModule labVIEWModule = GetModule(stepObject) as AdapterAPI.LabVIEWModule;

			//Call ImportVI() twice to instantiate the 
			//__vi_instantiateDefault_IOPropertyNode and __vi_instantiateDefault_ClassIOPropertyNode VIs respectively.
			labVIEWModule.ImportVI("", AdapterAPI.ImportVITypes.ImportVI_InstantiateDefault_IOPropertyNodeVI, 0);
			labVIEWModule.ImportVI("", AdapterAPI.ImportVITypes.ImportVI_InstantiateDefault_ClassIOPropertyNodeVI, 0);

			return true;
		}

		#endregion

		public override bool UseUndoStateForRedo()
		{
			// Return true so that a call to Redo() find the same state as what was present prior to the undo.
			return true;
		}
	}   // class ScriptLabVIEWPropertyNodeVIMethodSpecifier
}
