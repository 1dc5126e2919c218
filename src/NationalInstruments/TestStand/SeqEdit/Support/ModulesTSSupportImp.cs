using System;
using System.Windows.Forms;
using System.IO;
using Microsoft.Win32;
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.Interop.Controls;
using NationalInstruments.TestStand.Interop.UI;
using FileDifferLib = TSFileDiffer.Interop;
using NationalInstruments.TestStand.Interop.UI.Support;
using NationalInstruments.TestStand.Interop.SequenceAnalyzer;
using NationalInstruments.TestStand.Interop.AdapterAPI;


using InfraWin = Infragistics.Win;

using System.Runtime.CompilerServices;
using NationalInstruments.TestStand.Interop.API.Support;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
    /// <summary>
    /// This is used to set and get properties on an Sequence Call module.
    /// </summary>
    public class SequenceCallModuleCollection : ModuleCollection
    {
        /// <summary>
        /// Specifiers hold no per-step state, so each one is created lazily on first use and shared
        /// by every SequenceCallModuleCollection.
        /// </summary>
        static IPropertySpecifier sTraceSettingSpecifier;
        static IPropertySpecifier sRemoteHostExprSpecifier;
        static IPropertySpecifier sMultithreadingAndRemoteExecOptionSpecifier;
        static IPropertySpecifier sNewExecutionTypeMaskExprSpecifier;
        static IPropertySpecifier sAutomaticallyWaitForCompletionSpecifier;
        static IPropertySpecifier sCustomCPUAffinityForNewThreadSpecifier;
        static IPropertySpecifier sUseSequenceParameterPrototypeSpecifier;
        static IPropertySpecifier sNewExecutionWaitForCompletionSpecifier;
        static IPropertySpecifier sCloseWindowWhenDoneSpecifier;
        static IPropertySpecifier sNewExecutionModelPathSpecifier;
        static IPropertySpecifier sCreateAsInitiallySuspendedSpecifier;
        static IPropertySpecifier sIgnoreTerminationSpecifier;
        static IPropertySpecifier sInitiallyHiddenAndDisableTracingSpecifier;
        static IPropertySpecifier sSpecifyHostByExpressionSpecifier;
        static IPropertySpecifier sSequenceFilePathSpecifier;
        static IPropertySpecifier sCPUAffinityForNewThreadOptionSpecifier;
        SequenceCallParametersCollection mParameters;
        static IPropertySpecifier sSequenceCommentSpecifier;
        static SequenceCallLoadPrototypeFromSequenceMethodSpecifier sLoadPrototypeFromSequenceSpecifier;
        static SequenceCallIsPrototypeUsingContainersMethodSpecifier sIsPrototypeUsingContainersSpecifier;
        static IPropertySpecifier sNewExecutionModelPathExprSpecifier;
        static IPropertySpecifier sRestartableSpecifier;
        static IPropertySpecifier sSequenceNameSpecifier;
        static IPropertySpecifier sNewExecutionModelOptionSpecifier;
        static IPropertySpecifier sSequenceFilePathExprSpecifier;
        static IPropertySpecifier sStoreActiveXReferenceExprSpecifier;
        static IPropertySpecifier sUseSingleThreadedApartmentSpecifier;
        static IPropertySpecifier sUseCurrentFileSpecifier;
        static IPropertySpecifier sSpecifyByExpressionSpecifier;
        static IPropertySpecifier sNewExecutionBreakOnEntryExprSpecifier;
        static IPropertySpecifier sInitiallySuspendedSpecifier;
        static IPropertySpecifier sRemoteHostSpecifier;
        #region internal
        /// <summary>
        /// This is the lookup string under which the step keeps its actual arguments; the
        /// parameters collection is built with it in the constructor.
        /// </summary>
        public const string ParametersLookupString = "TS.SData.ActualArgs";

        public SequenceCallModuleCollection(StepCollectionBase stepCollection)
            : base(stepCollection)
        {
            // The parameters collection is created once per module collection and shared through
            // Parameters and GetParameters.
            mParameters = new SequenceCallParametersCollection(stepCollection, SequenceCallModuleCollection.ParametersLookupString);

        }
        #endregion

        #region public
        /// <summary>
        /// Returns the parameters collection of the sequence call module.
        /// </summary>
        public virtual SequenceCallParametersCollection Parameters
        {
            get
            {
                return mParameters;
            }
        }

        /// <summary>
        /// Gets the sequence call property specifier for getting/setting the "Path to Sequence File" 
        /// property.
        /// </summary>
        public static IPropertySpecifier SequenceFilePathSpecifier
        {
            get
            {
                // Created on first access. Every later call returns the same instance, so
                // accessors built from it all refer to one specifier object.
                if (sSequenceFilePathSpecifier == null)
                    sSequenceFilePathSpecifier = new SequenceCallModuleSequenceFilePathPropertySpecifier();
                return sSequenceFilePathSpecifier;
            }
        }

        /// <summary>
        /// Gets the property value accessor for getting/setting the "Path to Sequence File" 
        /// property.
        /// 
        /// This property is the path to the sequence file to load and call.
        /// </summary>
        public virtual IPropertyValueAccessor SequenceFilePathAccessor
        {
            get
            {
                // The accessor pairs the shared specifier with this collection's steps; reads and
                // writes go through the specifier's methods.
                return GetPropertyAccessor(SequenceCallModuleCollection.SequenceFilePathSpecifier);
            }
        }

        /// <summary>
        /// Gets the sequence call property specifier for getting/setting the "Path to Sequence File
        /// Expression" property.
        /// </summary>
        public static IPropertySpecifier SequenceFilePathExprSpecifier
        {
            get
            {
                if (sSequenceFilePathExprSpecifier == null)
                    sSequenceFilePathExprSpecifier = new SequenceCallModuleSequenceFilePathExprPropertySpecifier();
                return sSequenceFilePathExprSpecifier;
            }
        }

        /// <summary>
        /// Gets the property value accessor for getting/setting the "Path to Sequence File
        /// Expression" property.
        /// 
        /// This property is an expression that resolves to the path of the sequence file to load and
        /// call.
        /// </summary>
        public virtual IPropertyValueAccessor SequenceFilePathExprAccessor
        {
            get
            {
                return GetPropertyAccessor(SequenceCallModuleCollection.SequenceFilePathExprSpecifier);
            }
        }

        /// <summary>
        /// Gets the sequence call property specifier for getting/setting the "Name of Sequence"
        /// property.
        /// </summary>
        public static IPropertySpecifier SequenceNameSpecifier
        {
            get
            {
                if (sSequenceNameSpecifier == null)
                    sSequenceNameSpecifier = new SequenceCallModuleSequenceNamePropertySpecifier();
                return sSequenceNameSpecifier;
            }
        }

        /// <summary>
        /// Gets the property value accessor for getting/setting the "Name of Sequence" property.
        /// 
        /// This property is the name of the sequence to call.
        /// </summary>
        public virtual IPropertyValueAccessor SequenceNameAccessor
        {
            get
            {
                return GetPropertyAccessor(SequenceCallModuleCollection.SequenceNameSpecifier);
            }
        }

        /// <summary>
        /// Gets the sequence call property specifier for getting/setting the "Sequence File Comment"
        /// property.
        /// </summary>
        public static IPropertySpecifier SequenceCommentSpecifier
        {
            get
            {
                if (sSequenceCommentSpecifier == null)
                    sSequenceCommentSpecifier = new SequenceCallModuleSequenceCommentPropertySpecifier();
                return sSequenceCommentSpecifier;
            }
        }

        /// <summary>
        /// Gets the property value accessor for getting/setting the "Sequence File Comment" property.
        /// </summary>
        public virtual IPropertyValueAccessor SequenceCommentAccessor
        {
            get
            {
                return GetPropertyAccessor(SequenceCallModuleCollection.SequenceCommentSpecifier);
            }
        }

        /// <summary>
        /// Gets the sequence call property specifier for getting/setting the "Call Sequences in the
        /// Current File" property.
        /// </summary>
        public static IPropertySpecifier UseCurrentFileSpecifier
        {
            get
            {
                if (sUseCurrentFileSpecifier == null)
                    sUseCurrentFileSpecifier = new SequenceCallModuleUseCurrentFilePropertySpecifier();
                return sUseCurrentFileSpecifier;
            }
        }

        /// <summary>
        /// Gets the property value accessor for getting/setting the "Call Sequences in the Current
        /// File" property.
        /// 
        /// Setting this property to True forces the sequence call module to reference sequences in
        /// the sequence file which contains this sequence call step. Setting this property to False
        /// reverts to using the sequence file specified in Sequence File Path.
        /// </summary>
        public virtual IPropertyValueAccessor UseCurrentFileAccessor
        {
            get
            {
                return GetPropertyAccessor(SequenceCallModuleCollection.UseCurrentFileSpecifier);
            }
        }

        /// <summary>
        /// Gets the sequence call property specifier for getting/setting the "Specify By Expression"
        /// property.
        /// </summary>
        public static IPropertySpecifier SpecifyByExpressionSpecifier
        {
            get
            {
                if (sSpecifyByExpressionSpecifier == null)
                    sSpecifyByExpressionSpecifier = new SequenceCallModuleSpecifyByExpressionPropertySpecifier();
                return sSpecifyByExpressionSpecifier;
            }
        }

        /// <summary>
        /// Gets the property value accessor for getting/setting the "Specify By Expression" property.
        /// 
        /// Setting this property to True allows sequence file and sequence name to be specified via
        /// an expression instead of a constant. Setting this property to False reverts to using the
        /// explicit sequence file and name.
        /// </summary>
        public virtual IPropertyValueAccessor SpecifyByExpressionAccessor
        {
            get
            {
                return GetPropertyAccessor(SequenceCallModuleCollection.SpecifyByExpressionSpecifier);
            }
        }

        /// <summary>
        /// Gets the sequence call property specifier for getting/setting the "Use Sequence Parameter
        /// Prototype" property.
        /// </summary>
        public static IPropertySpecifier UseSequenceParameterPrototypeSpecifier
        {
            get
            {
                if (sUseSequenceParameterPrototypeSpecifier == null)
                    sUseSequenceParameterPrototypeSpecifier = new SequenceCallModuleUseSequenceParameterPrototypePropertySpecifier();
                return sUseSequenceParameterPrototypeSpecifier;
            }
        }

        /// <summary>
        /// Gets the property value accessor for getting/setting the "Use Sequence Parameter
        /// Prototype" property.
        /// </summary>
        public virtual IPropertyValueAccessor UseSequenceParameterPrototypeAccessor
        {
            get
            {
                return GetPropertyAccessor(SequenceCallModuleCollection.UseSequenceParameterPrototypeSpecifier);
            }
        }

        /// <summary>
        /// Gets the sequence call property specifier for getting/setting the "Specify Host By
        /// Expression" property.
        /// </summary>
        public static IPropertySpecifier SpecifyHostByExpressionSpecifier
        {
            get
            {
                if (sSpecifyHostByExpressionSpecifier == null)
                    sSpecifyHostByExpressionSpecifier = new SequenceCallModuleSpecifyHostByExpressionPropertySpecifier();
                return sSpecifyHostByExpressionSpecifier;
            }
        }

        /// <summary>
        /// Gets the property value accessor for getting/setting the "Specify Host By Expression"
        /// property.
        /// 
        /// Setting this property to True allows the Remote Host Machine Name to be specified with an
        /// expression instead of a constant. Setting this property to False reverts to using the
        /// constant Remote Host Machine Name.
        /// </summary>
        public virtual IPropertyValueAccessor SpecifyHostByExpressionAccessor
        {
            get
            {
                return GetPropertyAccessor(SequenceCallModuleCollection.SpecifyHostByExpressionSpecifier);
            }
        }

        /// <summary>
        /// Gets the sequence call property specifier for getting/setting the "Multithreading and
        /// Remote Execution Options" property.
        /// </summary>
        public static IPropertySpecifier MultithreadingAndRemoteExecOptionSpecifier
        {
            get
            {
                if (sMultithreadingAndRemoteExecOptionSpecifier == null)
                    sMultithreadingAndRemoteExecOptionSpecifier = new SequenceCallModuleMultithreadingAndRemoteExecOptionPropertySpecifier();
                return sMultithreadingAndRemoteExecOptionSpecifier;
            }
        }

        /// <summary>
        /// Gets the property value accessor for getting/setting the "Multithreading and Remote
        /// Execution Options" property.
        /// </summary>
        public virtual IPropertyValueAccessor MultithreadingAndRemoteExecOptionAccessor
        {
            get
            {
                return GetPropertyAccessor(SequenceCallModuleCollection.MultithreadingAndRemoteExecOptionSpecifier);
            }
        }

        /// <summary>
        /// Gets the sequence call property specifier for getting/setting the "Name of Remote Host
        /// Machine" property.
        /// </summary>
        public static IPropertySpecifier RemoteHostSpecifier
        {
            get
            {
                if (sRemoteHostSpecifier == null)
                    sRemoteHostSpecifier = new SequenceCallModuleRemoteHostPropertySpecifier();
                return sRemoteHostSpecifier;
            }
        }

        /// <summary>
        /// Gets the property value accessor for getting/setting the "Name of Remote Host Machine"
        /// property.
        /// 
        /// This property is the name of the remote host machine.
        /// </summary>
        public virtual IPropertyValueAccessor RemoteHostAccessor
        {
            get
            {
                return GetPropertyAccessor(SequenceCallModuleCollection.RemoteHostSpecifier);
            }
        }

        /// <summary>
        /// Gets the sequence call property specifier for getting/setting the "Name of Remote Host
        /// Machine Expression" property.
        /// </summary>
        public static IPropertySpecifier RemoteHostExprSpecifier
        {
            get
            {
                if (sRemoteHostExprSpecifier == null)
                    sRemoteHostExprSpecifier = new SequenceCallModuleRemoteHostExprPropertySpecifier();
                return sRemoteHostExprSpecifier;
            }
        }

        /// <summary>
        /// Gets the property value accessor for getting/setting the "Name of Remote Host Machine
        /// Expression" property.
        /// 
        /// This property is an expression evaluating to the name of the remote host machine.
        /// </summary>
        public virtual IPropertyValueAccessor RemoteHostExprAccessor
        {
            get
            {
                return GetPropertyAccessor(SequenceCallModuleCollection.RemoteHostExprSpecifier);
            }
        }

        /// <summary>
        /// Gets the sequence call property specifier for getting/setting the "Store ActiveX Reference
        /// in Expression" property.
        /// </summary>
        public static IPropertySpecifier StoreActiveXReferenceExprSpecifier
        {
            get
            {
                if (sStoreActiveXReferenceExprSpecifier == null)
                    sStoreActiveXReferenceExprSpecifier = new SequenceCallModuleStoreActiveXReferenceExprPropertySpecifier();
                return sStoreActiveXReferenceExprSpecifier;
            }
        }

        /// <summary>
        /// Gets the property value accessor for getting/setting the "Store ActiveX Reference in
        /// Expression" property.
        /// 
        /// This property stores an expression referring to a property or variable where the sequence
        /// call module is to store an ActiveX reference to the newly created sequence execution.
        /// </summary>
        public virtual IPropertyValueAccessor StoreActiveXReferenceExprAccessor
        {
            get
            {
                return GetPropertyAccessor(SequenceCallModuleCollection.StoreActiveXReferenceExprSpecifier);
            }
        }

        /// <summary>
        /// Gets the sequence call property specifier for getting/setting the "Automatically wait for
        /// completion" property.
        /// </summary>
        public static IPropertySpecifier AutomaticallyWaitForCompletionSpecifier
        {
            get
            {
                if (sAutomaticallyWaitForCompletionSpecifier == null)
                    sAutomaticallyWaitForCompletionSpecifier = new SequenceCallModuleAutomaticallyWaitForCompletionPropertySpecifier();
                return sAutomaticallyWaitForCompletionSpecifier;
            }
        }

        /// <summary>
        /// Gets the property value accessor for getting/setting the "Automatically wait for
        /// completion" property.
        /// </summary>
        public virtual IPropertyValueAccessor AutomaticallyWaitForCompletionAccessor
        {
            get
            {
                return GetPropertyAccessor(SequenceCallModuleCollection.AutomaticallyWaitForCompletionSpecifier);
            }
        }

        /// <summary>
        /// Gets the sequence call property specifier for getting/setting the "Create New Thread
        /// Initially Suspended" property.
        /// </summary>
        public static IPropertySpecifier InitiallySuspendedSpecifier
        {
            get
            {
                if (sInitiallySuspendedSpecifier == null)
                    sInitiallySuspendedSpecifier = new SequenceCallModuleInitiallySuspendedPropertySpecifier();
                return sInitiallySuspendedSpecifier;
            }
        }

        /// <summary>
        /// Gets the property value accessor for getting/setting the "Create New Thread Initially
        /// Suspended" property.
        /// 
        /// This property controls whether the newly created thread is initially suspended or
        /// running.
        /// </summary>
        public virtual IPropertyValueAccessor InitiallySuspendedAccessor
        {
            get
            {
                return GetPropertyAccessor(SequenceCallModuleCollection.InitiallySuspendedSpecifier);
            }
        }

        /// <summary>
        /// Gets the sequence call property specifier for getting/setting the "Use a single-threaded
        /// apartment" property.
        /// </summary>
        public static IPropertySpecifier UseSingleThreadedApartmentSpecifier
        {
            get
            {
                if (sUseSingleThreadedApartmentSpecifier == null)
                    sUseSingleThreadedApartmentSpecifier = new SequenceCallModuleUseSingleThreadedApartmentPropertySpecifier();
                return sUseSingleThreadedApartmentSpecifier;
            }
        }

        /// <summary>
        /// Gets the property value accessor for getting/setting the "Use a single-threaded apartment"
        /// property.
        /// </summary>
        public virtual IPropertyValueAccessor UseSingleThreadedApartmentAccessor
        {
            get
            {
                return GetPropertyAccessor(SequenceCallModuleCollection.UseSingleThreadedApartmentSpecifier);
            }
        }

        /// <summary>
        /// Gets the sequence call property specifier for getting/setting the "New execution model
        /// option" property.
        /// </summary>
        public static IPropertySpecifier NewExecutionModelOptionSpecifier
        {
            get
            {
                if (sNewExecutionModelOptionSpecifier == null)
                    sNewExecutionModelOptionSpecifier = new SequenceCallModuleNewExecutionModelOptionPropertySpecifier();
                return sNewExecutionModelOptionSpecifier;
            }
        }

        /// <summary>
        /// Gets the property value accessor for getting/setting the "New execution model option"
        /// property.
        /// 
        /// This option controls which model the new execution uses.
        /// </summary>
        public virtual IPropertyValueAccessor NewExecutionModelOptionAccessor
        {
            get
            {
                return GetPropertyAccessor(SequenceCallModuleCollection.NewExecutionModelOptionSpecifier);
            }
        }

        /// <summary>
        /// Gets the sequence call property specifier for getting/setting the "Create the new
        /// execution as initially suspended" property.
        /// </summary>
        public static IPropertySpecifier CreateAsInitiallySuspendedSpecifier
        {
            get
            {
                if (sCreateAsInitiallySuspendedSpecifier == null)
                    sCreateAsInitiallySuspendedSpecifier = new SequenceCallModuleCreateAsInitiallySuspendedPropertySpecifier();
                return sCreateAsInitiallySuspendedSpecifier;
            }
        }

        /// <summary>
        /// Gets the property value accessor for getting/setting the "Create the new execution as
        /// initially suspended" property.
        /// 
        /// Causes the new execution to start out suspended.
        /// </summary>
        public virtual IPropertyValueAccessor CreateAsInitiallySuspendedAccessor
        {
            get
            {
                return GetPropertyAccessor(SequenceCallModuleCollection.CreateAsInitiallySuspendedSpecifier);
            }
        }

        /// <summary>
        /// Gets the sequence call property specifier for getting/setting the "Create the new
        /// execution as initially hidden and disable tracing" property.
        /// </summary>
        public static IPropertySpecifier InitiallyHiddenAndDisableTracingSpecifier
        {
            get
            {
                if (sInitiallyHiddenAndDisableTracingSpecifier == null)
                    sInitiallyHiddenAndDisableTracingSpecifier = new SequenceCallModuleInitiallyHiddenAndDisableTracingPropertySpecifier();
                return sInitiallyHiddenAndDisableTracingSpecifier;
            }
        }

        /// <summary>
        /// Gets the property value accessor for getting/setting the "Create the new execution as
        /// initially hidden and disable tracing" property.
        /// 
        /// Setting this property to True forces the execution to start out invisible and disables
        /// tracing of the execution's steps.
        /// </summary>
        public virtual IPropertyValueAccessor InitiallyHiddenAndDisableTracingAccessor
        {
            get
            {
                return GetPropertyAccessor(SequenceCallModuleCollection.InitiallyHiddenAndDisableTracingSpecifier);
            }
        }

        /// <summary>
        /// Gets the sequence call property specifier for getting/setting the "Enable Restart"
        /// property.
        /// </summary>
        public static IPropertySpecifier RestartableSpecifier
        {
            get
            {
                if (sRestartableSpecifier == null)
                    sRestartableSpecifier = new SequenceCallModuleRestartablePropertySpecifier();
                return sRestartableSpecifier;
            }
        }

        /// <summary>
        /// Gets the property value accessor for getting/setting the "Enable Restart" property.
        /// </summary>
        public virtual IPropertyValueAccessor RestartableAccessor
        {
            get
            {
                return GetPropertyAccessor(SequenceCallModuleCollection.RestartableSpecifier);
            }
        }

        /// <summary>
        /// Gets the sequence call property specifier for getting/setting the "Close execution window
        /// when done" property.
        /// </summary>
        public static IPropertySpecifier CloseWindowWhenDoneSpecifier
        {
            get
            {
                if (sCloseWindowWhenDoneSpecifier == null)
                    sCloseWindowWhenDoneSpecifier = new SequenceCallModuleCloseWindowWhenDonePropertySpecifier();
                return sCloseWindowWhenDoneSpecifier;
            }
        }

        /// <summary>
        /// Gets the property value accessor for getting/setting the "Close execution window when
        /// done" property.
        /// </summary>
        public virtual IPropertyValueAccessor CloseWindowWhenDoneAccessor
        {
            get
            {
                return GetPropertyAccessor(SequenceCallModuleCollection.CloseWindowWhenDoneSpecifier);
            }
        }

        /// <summary>
        /// Gets the sequence call property specifier for getting/setting the "New execution type
        /// mask expression" property.
        /// </summary>
        public static IPropertySpecifier NewExecutionTypeMaskExprSpecifier
        {
            get
            {
                if (sNewExecutionTypeMaskExprSpecifier == null)
                    sNewExecutionTypeMaskExprSpecifier = new SequenceCallModuleNewExecutionTypeMaskExprPropertySpecifier();
                return sNewExecutionTypeMaskExprSpecifier;
            }
        }

        /// <summary>
        /// Gets the property value accessor for getting/setting the "New execution type mask
        /// expression" property.
        /// 
        /// This expression is used to provide the type mask to use when creating the new execution.
        /// </summary>
        public virtual IPropertyValueAccessor NewExecutionTypeMaskExprAccessor
        {
            get
            {
                return GetPropertyAccessor(SequenceCallModuleCollection.NewExecutionTypeMaskExprSpecifier);
            }
        }

        /// <summary>
        /// Gets the sequence call property specifier for getting/setting the "Break On Entry
        /// Expression" property of the new execution.
        /// </summary>
        public static IPropertySpecifier NewExecutionBreakOnEntryExprSpecifier
        {
            get
            {
                if (sNewExecutionBreakOnEntryExprSpecifier == null)
                    sNewExecutionBreakOnEntryExprSpecifier = new SequenceCallModuleNewExecutionBreakOnEntryExprPropertySpecifier();
                return sNewExecutionBreakOnEntryExprSpecifier;
            }
        }

        /// <summary>
        /// Gets the property value accessor for getting/setting the "Break On Entry Expression"
        /// property of the new execution.
        /// </summary>
        public virtual IPropertyValueAccessor NewExecutionBreakOnEntryExprAccessor
        {
            get
            {
                return GetPropertyAccessor(SequenceCallModuleCollection.NewExecutionBreakOnEntryExprSpecifier);
            }
        }

        /// <summary>
        /// Gets the sequence call property specifier for getting/setting the "Path of New Execution
        /// Model" property.
        /// </summary>
        public static IPropertySpecifier NewExecutionModelPathSpecifier
        {
            get
            {
                if (sNewExecutionModelPathSpecifier == null)
                    sNewExecutionModelPathSpecifier = new SequenceCallModuleNewExecutionModelPathPropertySpecifier();
                return sNewExecutionModelPathSpecifier;
            }
        }

        /// <summary>
        /// Gets the property value accessor for getting/setting the "Path of New Execution Model"
        /// property.
        /// 
        /// This property specifies the execution model to be used by the new execution.
        /// </summary>
        public virtual IPropertyValueAccessor NewExecutionModelPathAccessor
        {
            get
            {
                return GetPropertyAccessor(SequenceCallModuleCollection.NewExecutionModelPathSpecifier);
            }
        }

        /// <summary>
        /// Gets the sequence call property specifier for getting/setting the "Path of New Execution
        /// Model Expression" property.
        /// </summary>
        public static IPropertySpecifier NewExecutionModelPathExprSpecifier
        {
            get
            {
                if (sNewExecutionModelPathExprSpecifier == null)
                    sNewExecutionModelPathExprSpecifier = new SequenceCallModuleNewExecutionModelPathExprPropertySpecifier();
                return sNewExecutionModelPathExprSpecifier;
            }
        }

        /// <summary>
        /// Gets the property value accessor for getting/setting the "Path of New Execution Model
        /// Expression" property.
        /// 
        /// This property is an expression evaluating to the path of the new execution model.
        /// </summary>
        public virtual IPropertyValueAccessor NewExecutionModelPathExprAccessor
        {
            get
            {
                return GetPropertyAccessor(SequenceCallModuleCollection.NewExecutionModelPathExprSpecifier);
            }
        }

        /// <summary>
        /// Gets the sequence call property specifier for getting/setting the "New Execution - Wait
        /// For Completion" property.
        /// </summary>
        public static IPropertySpecifier NewExecutionWaitForCompletionSpecifier
        {
            get
            {
                if (sNewExecutionWaitForCompletionSpecifier == null)
                    sNewExecutionWaitForCompletionSpecifier = new SequenceCallModuleNewExecutionWaitForCompletionPropertySpecifier();
                return sNewExecutionWaitForCompletionSpecifier;
            }
        }

        /// <summary>
        /// Gets the property value accessor for getting/setting the "New Execution - Wait For
        /// Completion" property.
        /// </summary>
        public virtual IPropertyValueAccessor NewExecutionWaitForCompletionAccessor
        {
            get
            {
                return GetPropertyAccessor(SequenceCallModuleCollection.NewExecutionWaitForCompletionSpecifier);
            }
        }

        /// <summary>
        /// Gets the sequence call property specifier for getting/setting the "Trace behavior of
        /// Sequence File to Call" property.
        /// </summary>
        public static IPropertySpecifier TraceSettingSpecifier
        {
            get
            {
                if (sTraceSettingSpecifier == null)
                    sTraceSettingSpecifier = new SequenceCallModuleTraceSettingPropertySpecifier();
                return sTraceSettingSpecifier;
            }
        }

        /// <summary>
        /// Gets the property value accessor for getting/setting the "Trace behavior of Sequence File
        /// to Call" property.
        /// </summary>
        public virtual IPropertyValueAccessor TraceSettingAccessor
        {
            get
            {
                return GetPropertyAccessor(SequenceCallModuleCollection.TraceSettingSpecifier);
            }
        }

        /// <summary>
        /// Gets the sequence call property specifier for getting/setting the "Ignore termination"
        /// property.
        /// </summary>
        public static IPropertySpecifier IgnoreTerminationSpecifier
        {
            get
            {
                if (sIgnoreTerminationSpecifier == null)
                    sIgnoreTerminationSpecifier = new SequenceCallModuleIgnoreTerminationPropertySpecifier();
                return sIgnoreTerminationSpecifier;
            }
        }

        /// <summary>
        /// Gets the property value accessor for getting/setting the "Ignore termination" property.
        /// </summary>
        public virtual IPropertyValueAccessor IgnoreTerminationAccessor
        {
            get
            {
                return GetPropertyAccessor(SequenceCallModuleCollection.IgnoreTerminationSpecifier);
            }
        }
        #endregion

        /// <summary>
        /// Gets the sequence call method specifier for the LoadPrototypeFromSequence method.
        /// </summary>
        static SequenceCallLoadPrototypeFromSequenceMethodSpecifier LoadPrototypeFromSequenceSpecifier
        {
            get
            {
                // This specifier is private to the class; callers reach the method only through
                // the invoker below.
                if (sLoadPrototypeFromSequenceSpecifier == null)
                    sLoadPrototypeFromSequenceSpecifier = new SequenceCallLoadPrototypeFromSequenceMethodSpecifier();
                return sLoadPrototypeFromSequenceSpecifier;
            }
        }

        /// <summary>
        /// Gets a method invoker for the LoadPrototypeFromSequence method.
        /// </summary>
        public virtual ModifyingMethodInvoker LoadPrototypeFromSequenceInvoker
        {
            get
            {
                // A modifying invoker is used because loading the prototype changes the step's
                // parameters.
                return GetModifyingMethodInvoker(SequenceCallModuleCollection.LoadPrototypeFromSequenceSpecifier);
            }
        }

        /// <summary>
        /// Gets the sequence call method specifier for the IsPrototypeUsingContainers method.
        /// </summary>
        static SequenceCallIsPrototypeUsingContainersMethodSpecifier IsPrototypeUsingContainersSpecifier
        {
            get
            {
                if (sIsPrototypeUsingContainersSpecifier == null)
                    sIsPrototypeUsingContainersSpecifier = new SequenceCallIsPrototypeUsingContainersMethodSpecifier();
                return sIsPrototypeUsingContainersSpecifier;
            }
        }

        /// <summary>
        /// Gets a method invoker for the IsPrototypeUsingContainers method.
        /// </summary>
        public virtual NonModifyingMethodInvoker IsPrototypeUsingContainersInvoker
        {
            get
            {
                // A non-modifying invoker is used because this method only queries the prototype.
                return GetNonModifyingMethodInvoker(SequenceCallModuleCollection.IsPrototypeUsingContainersSpecifier);
            }
        }

        #region internal

        /// <summary>
        /// Gets the sequence call property specifier for getting/setting the "Override default new
        /// thread CPU affinity" property.
        /// </summary>
        public static IPropertySpecifier CPUAffinityForNewThreadOptionSpecifier
        {
            get
            {
                if (sCPUAffinityForNewThreadOptionSpecifier == null)
                    sCPUAffinityForNewThreadOptionSpecifier = new SequenceCallModuleCPUAffinityForNewThreadOptionPropertySpecifier();
                return sCPUAffinityForNewThreadOptionSpecifier;
            }
        }

        /// <summary>
        /// Gets the property value accessor for getting/setting the "Override default new thread CPU
        /// affinity" property.
        /// </summary>
        public virtual IPropertyValueAccessor CPUAffinityForNewThreadOptionAccessor
        {
            get
            {
                return GetPropertyAccessor(SequenceCallModuleCollection.CPUAffinityForNewThreadOptionSpecifier);
            }
        }

        /// <summary>
        /// Gets the sequence call property specifier for getting/setting the "Custom CPU affinity
        /// mask" property.
        /// </summary>
        public static IPropertySpecifier CustomCPUAffinityForNewThreadSpecifier
        {
            get
            {
                if (sCustomCPUAffinityForNewThreadSpecifier == null)
                    sCustomCPUAffinityForNewThreadSpecifier = new SequenceCallModuleCustomCPUAffinityForNewThreadPropertySpecifier();
                return sCustomCPUAffinityForNewThreadSpecifier;
            }
        }

        /// <summary>
        /// Gets the property value accessor for getting/setting the "Custom CPU affinity mask"
        /// property.
        /// 
        /// Specifies the processors on which to run the new thread.
        /// </summary>
        public virtual IPropertyValueAccessor CustomCPUAffinityForNewThreadAccessor
        {
            get
            {
                return GetPropertyAccessor(SequenceCallModuleCollection.CustomCPUAffinityForNewThreadSpecifier);
            }
        }
        #endregion
        #region Implementation

        /// <summary>
        /// Returns the virtual Parameters property rather than the field, so a subclass that
        /// overrides Parameters is used by the base class as well.
        /// </summary>
        protected override ParametersCollectionBase GetParameters()
        {
            return Parameters;
        }

        #endregion

    }

    /// <summary>
    /// Specifies which CPUs a new thread created by the sequence call module runs on.
    /// </summary>
    public class SequenceCallModuleCPUAffinityForNewThreadOptionPropertySpecifier : SequenceCallModulePropertySpecifier, IPropertySpecifier
    {
        public SequenceCallModuleCPUAffinityForNewThreadOptionPropertySpecifier()
            : base("TS.SData.ThreadAffinityOption") { }

        public virtual System.Object GetValue(System.Object stepObject)
        {
            return GetSequenceCallModule(stepObject).CPUAffinityForNewThreadOption;
        }

        public virtual System.Object GetDefaultValue(System.Object stepObject)
        {
            // The default comes from the module type rather than this step's module, which lets
            // the editor reset the option to the type's value.
            return GetSequenceCallModuleType(stepObject).CPUAffinityForNewThreadOption;
        }

        public virtual void SetValue(System.Object stepObject, System.Object newValue)
        {
            // The newValue argument must be a boxed CPUAffinityForNewThreadOptions value; any
            // other type throws when it is cast.
            GetSequenceCallModule(stepObject).CPUAffinityForNewThreadOption = (CPUAffinityForNewThreadOptions)newValue;
        }

        public virtual bool IsEditable(System.Object stepObject)
        {
            return IsPropertyEditable(stepObject);
        }

        /// <summary>
        /// Undo saves the plain option value and restores it through SetValue, so it follows the
        /// same cast rules as an ordinary edit.
        /// </summary>
        public virtual System.Object GetStateForUndo(System.Object stepObject)
        {
            return GetValue(stepObject);
        }

        public virtual void RestoreStateForUndo(System.Object stepObject, System.Object stateObject)
        {
            SetValue(stepObject, stateObject);
        }
    }

    /// <summary>
    /// "Step Property" specifier for getting and setting the the initial execution state.
    /// </summary>
    public class SequenceCallModuleCreateAsInitiallySuspendedPropertySpecifier : SequenceCallModulePropertySpecifier, IPropertySpecifier
    {
        public SequenceCallModuleCreateAsInitiallySuspendedPropertySpecifier()
            : base("TS.SData.ExecTypeMask")
        {
        }

        public virtual System.Object GetValue(System.Object stepObject)
        {
            // True when bit 4 of the new execution type mask is set; other bits in the same mask
            // are ignored. Example: a mask of 7 reads as True, and a mask of 3 reads as False.
            return (GetSequenceCallModule(stepObject).NewExecutionTypeMask & ((short)4)) != 0;
        }

        public virtual System.Object GetDefaultValue(System.Object stepObject)
        {
            return (GetSequenceCallModuleType(stepObject).NewExecutionTypeMask & ((short)4)) != 0;
        }

        public virtual void SetValue(System.Object stepObject, System.Object newValue)
        {
            // Only bit 4 changes, because the hidden and tracing specifier keeps its own flags in
            // the same "TS.SData.ExecTypeMask" property. Example: with a mask of 7, setting False
            // gives 7 & ~4 = 3, and setting True on 3 gives 7 again. A null or non-Boolean
            // newValue throws on the unbox.
            if ((System.Boolean)newValue)
                GetSequenceCallModule(stepObject).NewExecutionTypeMask |= ((short)4);
            else
                GetSequenceCallModule(stepObject).NewExecutionTypeMask &= unchecked((short)(~4));
        }

        public virtual bool IsEditable(System.Object stepObject)
        {
            return IsPropertyEditable(stepObject);
        }

        public virtual System.Object GetStateForUndo(System.Object stepObject)
        {
            // Undo keeps only the Boolean, so restoring it goes through SetValue and touches bit 4
            // alone, leaving the bits the other specifier owns as they are.
            return GetValue(stepObject);
        }

        public virtual void RestoreStateForUndo(System.Object stepObject, System.Object stateObject)
        {
            SetValue(stepObject, stateObject);
        }
    }

    /// <summary>
    /// "Step Property" specifier for getting and setting the "CustomThreadAffinity" property.
    /// </summary>
    public class SequenceCallModuleCustomCPUAffinityForNewThreadPropertySpecifier : SequenceCallModulePropertySpecifier, IPropertySpecifier
    {
        public SequenceCallModuleCustomCPUAffinityForNewThreadPropertySpecifier()
            : base("TS.SData.CustomThreadAffinity")
        {
        }

        public virtual System.Object GetValue(System.Object stepObject)
        {
            return GetSequenceCallModule(stepObject).CustomCPUAffinityForNewThread;
        }

        public virtual System.Object GetDefaultValue(System.Object stepObject)
        {
            return GetSequenceCallModuleType(stepObject).CustomCPUAffinityForNewThread;
        }

        public virtual void SetValue(System.Object stepObject, System.Object newValue)
        {
            // The affinity mask is kept as a string, and no format check is made here. A null
            // newValue casts without error.
            GetSequenceCallModule(stepObject).CustomCPUAffinityForNewThread = (System.String)newValue;
        }

        public virtual bool IsEditable(System.Object stepObject)
        {
            return IsPropertyEditable(stepObject);
        }

        public virtual System.Object GetStateForUndo(System.Object stepObject)
        {
            return GetValue(stepObject);
        }

        public virtual void RestoreStateForUndo(System.Object stepObject, System.Object stateObject)
        {
            SetValue(stepObject, stateObject);
        }
    }

    #region SequenceCallModuleIgnoreTerminationPropertySpecifier
    /// <summary>
    /// "Step Property" specifier for getting and setting the IgnoreTermination property.
    /// </summary>
    public class SequenceCallModuleIgnoreTerminationPropertySpecifier : SequenceCallModulePropertySpecifier, IPropertySpecifier
    {
        public SequenceCallModuleIgnoreTerminationPropertySpecifier()
            : base("TS.SData.IgnoreTerminate")
        {
        }
        public virtual System.Object GetValue(System.Object stepObject)
        {
            return GetSequenceCallModule(stepObject).IgnoreTermination;
        }

        public virtual System.Object GetDefaultValue(System.Object stepObject)
        {
            return GetSequenceCallModuleType(stepObject).IgnoreTermination;
        }

        public virtual void SetValue(System.Object stepObject, System.Object newValue)
        {
            // A null or non-Boolean newValue throws when it is unboxed.
            GetSequenceCallModule(stepObject).IgnoreTermination = (System.Boolean)newValue;
        }

        public virtual bool IsEditable(System.Object stepObject)
        {
            return IsPropertyEditable(stepObject);
        }

        public virtual System.Object GetStateForUndo(System.Object stepObject)
        {
            return GetValue(stepObject);
        }

        public virtual void RestoreStateForUndo(System.Object stepObject, System.Object stateObject)
        {
            SetValue(stepObject, stateObject);
        }
    }
    #endregion

    /// <summary>
    /// "Step Property" specifier for getting and setting the Create New Execution As Initially Hidden
    /// and Disable Tracing property.
    /// </summary>
    public class SequenceCallModuleInitiallyHiddenAndDisableTracingPropertySpecifier : SequenceCallModulePropertySpecifier, IPropertySpecifier
    {
        public SequenceCallModuleInitiallyHiddenAndDisableTracingPropertySpecifier()
            : base("TS.SData.ExecTypeMask")
        {
        }

        public virtual System.Object GetValue(System.Object stepObject)
        {
            // True if either bit 1 or bit 2 of the mask is set, so a mask of 1 or 2 reads as True
            // even though SetValue always sets or clears both bits together.
            return (GetSequenceCallModule(stepObject).NewExecutionTypeMask & ((short)3)) != 0;
        }

        public virtual System.Object GetDefaultValue(System.Object stepObject)
        {
            return (GetSequenceCallModuleType(stepObject).NewExecutionTypeMask & ((short)3)) != 0;
        }

        public virtual void SetValue(System.Object stepObject, System.Object newValue)
        {
            // Bits 1 and 2 are set or cleared together, and bit 4, which belongs to the initially
            // suspended specifier, is left alone. Example: with a mask of 7, setting False gives 7
            // & ~3 = 4, and setting True on 4 gives 7.
            if ((System.Boolean)newValue)
                GetSequenceCallModule(stepObject).NewExecutionTypeMask |= ((short)3);
            else
                GetSequenceCallModule(stepObject).NewExecutionTypeMask &= unchecked((short)(~3));
        }

        public virtual bool IsEditable(System.Object stepObject)
        {
            return IsPropertyEditable(stepObject);
        }

        public virtual System.Object GetStateForUndo(System.Object stepObject)
        {
            // The saved state is the Boolean rather than the raw mask. If only one of the two bits
            // was set before the edit, undo sets both bits instead of restoring that exact value.
            return GetValue(stepObject);
        }

        public virtual void RestoreStateForUndo(System.Object stepObject, System.Object stateObject)
        {
            SetValue(stepObject, stateObject);
        }
    }

    /// <summary>
    /// "Step Property" specifier for getting and setting the InitiallySuspended property.
    /// </summary>
    public class SequenceCallModuleInitiallySuspendedPropertySpecifier : SequenceCallModulePropertySpecifier, IPropertySpecifier
    {
        public SequenceCallModuleInitiallySuspendedPropertySpecifier()
            : base("TS.SData.CreateThreadSuspended")
        {
        }

        public virtual System.Object GetValue(System.Object stepObject)
        {
            // Reads bit 2 of NewThreadOptions; any other thread option bits don't affect the
            // result.
            return (GetSequenceCallModule(stepObject).NewThreadOptions & (short)2) != 0;
        }

        public virtual System.Object GetDefaultValue(System.Object stepObject)
        {
            return (GetSequenceCallModuleType(stepObject).NewThreadOptions & (short)2) != 0;
        }

        public virtual void SetValue(System.Object stepObject, System.Object newValue)
        {
            // Only bit 2 changes, so other new thread options survive. Example: options of 3
            // become 3 & ~2 = 1 when set to False.
            if ((System.Boolean)newValue)
                GetSequenceCallModule(stepObject).NewThreadOptions |= (short)2;
            else
                GetSequenceCallModule(stepObject).NewThreadOptions &= unchecked((short)(~2));
        }

        public virtual bool IsEditable(System.Object stepObject)
        {
            return IsPropertyEditable(stepObject);
        }

        public virtual System.Object GetStateForUndo(System.Object stepObject)
        {
            return GetValue(stepObject);
        }

        public virtual void RestoreStateForUndo(System.Object stepObject, System.Object stateObject)
        {
            SetValue(stepObject, stateObject);
        }
    }

    /// <summary>
    /// "Step Property" specifier for getting and setting the MultithreadingAndRemoteExecOption property.
    /// </summary>
    public class SequenceCallModuleMultithreadingAndRemoteExecOptionPropertySpecifier : SequenceCallModulePropertySpecifier, IPropertySpecifier
    {
        public SequenceCallModuleMultithreadingAndRemoteExecOptionPropertySpecifier()
            : base("TS.SData.ThreadOpt", new string[] { "TS.SData.RemoteHost", "TS.LoadOpt", "TS.SData.RemoteExecution" })
        {
        }

        public virtual System.Object GetValue(System.Object stepObject)
        {
            return GetSequenceCallModule(stepObject).MultithreadingAndRemoteExecOption;
        }

        public virtual System.Object GetDefaultValue(System.Object stepObject)
        {
            return GetSequenceCallModuleType(stepObject).MultithreadingAndRemoteExecOption;
        }

        public virtual void SetValue(System.Object stepObject, System.Object newValue)
        {
            // The newValue argument must be a boxed SeqCallMultithreadOptions value; any other
            // type throws when it is cast.
            GetSequenceCallModule(stepObject).MultithreadingAndRemoteExecOption = (SeqCallMultithreadOptions)newValue;
        }

        public virtual bool IsEditable(System.Object stepObject)
        {
            return IsPropertyEditable(stepObject);
        }

        public virtual System.Object GetStateForUndo(System.Object stepObject)
        {
            // Undo captures the property objects themselves instead of the enum value, because
            // restoring only the option would not bring back the remote host, load option and
            // remote execution values it is tied to.
            return GetPropertyObjectValues(stepObject);
        }

        public virtual void RestoreStateForUndo(System.Object stepObject, System.Object stateObject)
        {
            // Restores the captured property objects directly and does not go through SetValue, so
            // the option setter's side effects don't run again during undo.
            SetPropertyObjectValues(stepObject, stateObject);
        }
    }

    /// <summary>
    /// "Step Property" specifier for getting and setting the NewExecutionBreakOnEntryExpr property.
    /// </summary>
    public class SequenceCallModuleNewExecutionBreakOnEntryExprPropertySpecifier : SequenceCallModulePropertySpecifier, IPropertySpecifier
    {
        public SequenceCallModuleNewExecutionBreakOnEntryExprPropertySpecifier()
            : base("TS.SData.ExecBreakOnEntryExpr")
        {
        }

        public virtual System.Object GetValue(System.Object stepObject)
        {
            return GetSequenceCallModule(stepObject).NewExecutionBreakOnEntryExpr;
        }

        public virtual System.Object GetDefaultValue(System.Object stepObject)
        {
            return GetSequenceCallModuleType(stepObject).NewExecutionBreakOnEntryExpr;
        }

        public virtual void SetValue(System.Object stepObject, System.Object newValue)
        {
            // A null newValue casts without error and is passed on to the module unchanged.
            GetSequenceCallModule(stepObject).NewExecutionBreakOnEntryExpr = ((System.String)newValue);
        }

        public virtual bool IsEditable(System.Object stepObject)
        {
            return IsPropertyEditable(stepObject);
        }

        public virtual System.Object GetStateForUndo(System.Object stepObject)
        {
            return GetValue(stepObject);
        }

        public virtual void RestoreStateForUndo(System.Object stepObject, System.Object stateObject)
        {
            SetValue(stepObject, stateObject);
        }
    }

    /// <summary>
    /// "Step Property" specifier for getting and setting the NewExecutionModelOption property.
    /// </summary>
    public class SequenceCallModuleNewExecutionModelOptionPropertySpecifier : SequenceCallModulePropertySpecifier, IPropertySpecifier
    {
        public SequenceCallModuleNewExecutionModelOptionPropertySpecifier()
            : base("TS.SData.ExecModelOpt")
        {
        }

        public virtual System.Object GetValue(System.Object stepObject)
        {
            return GetSequenceCallModule(stepObject).NewExecutionModelOption;
        }

        public virtual System.Object GetDefaultValue(System.Object stepObject)
        {
            return GetSequenceCallModuleType(stepObject).NewExecutionModelOption;
        }

        public virtual void SetValue(System.Object stepObject, System.Object newValue)
        {
            // The newValue argument must be a boxed SeqCallNewExecModelOptions value; any other
            // type throws when it is cast.
            GetSequenceCallModule(stepObject).NewExecutionModelOption = (SeqCallNewExecModelOptions)newValue;
        }

        public virtual bool IsEditable(System.Object stepObject)
        {
            return IsPropertyEditable(stepObject);
        }

        public virtual System.Object GetStateForUndo(System.Object stepObject)
        {
            // Like the multithreading option, undo saves and restores the property objects rather
            // than the enum, so setter side effects are not replayed during undo.
            return GetPropertyObjectValues(stepObject);
        }

        public virtual void RestoreStateForUndo(System.Object stepObject, System.Object stateObject)
        {
            SetPropertyObjectValues(stepObject, stateObject);
        }
    }

    /// <summary>
    /// "Step Property" specifier for getting and setting the new execution model path expression.
    /// </summary>
    public class SequenceCallModuleNewExecutionModelPathExprPropertySpecifier : ModuleGenericLookupStringPropertySpecifier
    {
        /// <summary>
        /// The get, set, default and undo behaviour all come from the generic lookup-string
        /// specifier, keyed by "TS.SData.ExecModelPathExpr".
        /// </summary>
        public SequenceCallModuleNewExecutionModelPathExprPropertySpecifier()
            : base("TS.SData.ExecModelPathExpr")
        {
        }
    }

    /// <summary>
    /// "Step Property" specifier for getting and setting the new execution model path.
    /// </summary>
    public class SequenceCallModuleNewExecutionModelPathPropertySpecifier : ModuleGenericLookupStringPropertySpecifier
    {
        /// <summary>
        /// The get, set, default and undo behaviour all come from the generic lookup-string
        /// specifier, keyed by "TS.SData.ExecModelPath".
        /// </summary>
        public SequenceCallModuleNewExecutionModelPathPropertySpecifier()
            : base("TS.SData.ExecModelPath")
        {
        }
    }

    /// <summary>
    /// "Step Property" specifier for getting and setting the new execution type mask expression.
    /// </summary>
    public class SequenceCallModuleNewExecutionTypeMaskExprPropertySpecifier : SequenceCallModulePropertySpecifier, IPropertySpecifier
    {
        public SequenceCallModuleNewExecutionTypeMaskExprPropertySpecifier()
            : base("TS.SData.ExecTypeMaskExpr")
        {
        }

        public virtual System.Object GetValue(System.Object stepObject)
        {
            return GetSequenceCallModule(stepObject).NewExecutionTypeMaskExpr;
        }

        public virtual System.Object GetDefaultValue(System.Object stepObject)
        {
            return GetSequenceCallModuleType(stepObject).NewExecutionTypeMaskExpr;
        }

        public virtual void SetValue(System.Object stepObject, System.Object newValue)
        {
            // The expression is stored as text; nothing here evaluates it or checks it against the
            // mask bits.
            GetSequenceCallModule(stepObject).NewExecutionTypeMaskExpr = (System.String)newValue;
        }

        public virtual bool IsEditable(System.Object stepObject)
        {
            // Editability follows the shared step rule; the expression is not locked when the type
            // mask flags are used.
            return (IsPropertyEditable(stepObject));
        }

        public virtual System.Object GetStateForUndo(System.Object stepObject)
        {
            return GetValue(stepObject);
        }

        public virtual void RestoreStateForUndo(System.Object stepObject, System.Object stateObject)
        {
            SetValue(stepObject, stateObject);
        }
    }
}
