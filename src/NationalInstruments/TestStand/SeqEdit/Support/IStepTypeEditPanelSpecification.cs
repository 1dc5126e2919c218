namespace NationalInstruments.TestStand.SeqEdit.Support
{
    /// <summary>
    /// Specifies methods and properties that a step type should implement
    /// if it wants to provide a custom step editor UI instead of the
    /// default TestStand step editor.
    /// </summary>
    public interface IStepTypeEditPanelSpecification
    {
        /// <summary>
        /// Returns C# expression that evaluates to a string that is
        /// to be used to label the step in the TestStand UI.  Since
        /// the expression is evaluated in C#, you must enclose variable
        /// expressions in { and }.
        /// 
        /// If this expression is null or an empty string, the step's
        /// parent's name is used instead.
        /// </summary>
        string TextExpr
        {
            // A null or empty value makes the step's parent name appear instead.
            get;
        }

        /// <summary>
        /// Returns the name of the file containing the icon to use
        /// for this step in the TestStand UI.
        /// 
        /// If this expression is null or an empty string, it defaults
        /// to the name of the alias used in the Insertion palette to
        /// create the step.
        /// </summary>
        string IconName
        {
            // A null or empty value falls back to the alias name used in the Insertion palette.
            get;
        }

        /// <summary>
        /// Called when TestStand needs a UI to edit the step settings
        ///  of a step with this step type.
        /// </summary>
        /// <returns>
        /// Returns a specialized control that TestStand will
        /// use as the step edit UI.
        /// </returns>
        StepSettingsPanel CreatePanel();
    }
}
