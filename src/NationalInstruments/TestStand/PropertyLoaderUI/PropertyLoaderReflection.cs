using System;
using System.Reflection;
using System.Windows.Forms;

using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.TSUtils;

namespace NationalInstruments.TestStand.PropertyLoaderUI
{
    /// <summary>
    /// Common reflection class. The dll loaded is property loader which is part of core systems
    /// </summary>
    public class PropertyLoaderReflection
    {
        /// <summary>
        /// Set by either LoadAssemblies overload; InvokeFunction and
        /// InvokeFunctionWithoutHandlingException both require it to be non-null before use.
        /// </summary>
        private static Assembly propertyLoaderDll;
        private static Engine engine;

        /// <summary>
        /// Load assembly using a path
        /// </summary>
        /// <param name="pathForDll"></param>
        public static void LoadAssemblies(string pathForDll, Engine eng)
        {
            // A missing file leaves the previously loaded assembly and engine untouched rather
            // than clearing them.
            if (System.IO.File.Exists(pathForDll))
            {
                propertyLoaderDll = Assembly.LoadFrom(pathForDll);
                engine = eng;
            }
        }

        /// <summary>
        /// Load Assembly from interface node
        /// </summary>
        public static void LoadAssemblies(Assembly propertyLoaderAssembly, Engine eng)
        {
            propertyLoaderDll = propertyLoaderAssembly;
            engine = eng;
        }

        /// <summary>
        /// Invoking Property loader function using reflection and parameters. The calling function is in Core System. 
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="name"></param>
        /// <param name="functionName"></param>
        /// <param name="parameters"></param>
        /// <returns></returns>
        public static object InvokeFunction(object obj, string name, string functionName, params object[] parameters)
        {
            try
            {
                // GetType with throwOnError true raises on an unknown type name, and a missing
                // method gives a null MethodInfo; both land in the catch below.
                return propertyLoaderDll.GetType(name, true).GetMethod(functionName).Invoke(obj, parameters);
            }
            catch (Exception err)
            {
                // Exceptions thrown inside the invoked method arrive wrapped in
                // TargetInvocationException, so the inner message is the one worth showing.
                Exception shownError = err.InnerException ?? err;
                if (engine != null)
                {
                    TSMessageBox.Show(engine, shownError.Message, MiscUtil.RString(engine, "IMPORT_EXPORT_TOOL", "ERROR"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                else
                {
                    // Here engine is null, so the title lookup receives a null engine.
                    MessageBox.Show(shownError.Message, MiscUtil.RString(engine, "IMPORT_EXPORT_TOOL", "ERROR"), MessageBoxButtons.OK, MessageBoxIcon.Error);

                }
                // Callers cannot tell a failed call from a method that returned null.
                return null;
            }
        }

        /// <summary>
        /// Invoking Property loader function using reflection and parameters. The calling function is in Core System. 
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="name"></param>
        /// <param name="functionName"></param>
        /// <param name="parameters"></param>
        /// <returns></returns>
        public static object InvokeFunctionWithoutHandlingException(object obj, string name, string functionName, object[] parameters)
        {
            // Any failure propagates to the caller, including TargetInvocationException wrapping
            // errors from the invoked method.
            return propertyLoaderDll.GetType(name, true).GetMethod(functionName).Invoke(obj, parameters);
        }
    }
}
