namespace NationalInstruments.TestStand.SeqEdit.Support
{
    // Definitions relevant to the data grid

    internal class RowInformation
    {
        private object[] _Values;

        /// <summary>
        /// If negative, the value of every column has changed
        /// </summary>
        public int FirstColumnIndexValueChanged { get; set; } = -1;
        /// <summary>
        /// Returns the stored array itself, so writes to its elements change this row's values.
        /// </summary>
        public object[] Values { get { return _Values; } }

        /// <summary>
        /// The array is stored as given, not copied, so later changes by the caller show through
        /// Values.
        /// </summary>
        public RowInformation(object[] values)
        {
            _Values = values;
        }
    }

    /// <summary>
    /// This class contains the assistant helper information used in the sweep table grid.<br />
    /// It contains information about the parameter's data type, numeric format, type of assignment,<br />
    /// the parameter's depth level in the table tree, cardinality errors,<br />
    /// and whether it is enabled or disabled.
    /// </summary>
    public class SweepParameterInformation
    {
        public string DataType { get; set; }
        public string NumericFormat { get; set; }
        public bool IsGetValue { get; set; }
        public bool IsStream { get; set; }
        public bool IsDynamic { get; set; }
        /// <summary>
        /// Depth of the parameter in the table tree.
        /// </summary>
        public int NestedLevel { get; set; }
        public bool HasCardinalityError { get; set; }
        public bool ErrorIsWarning { get; set; }
        public bool IsEnabled { get; set; }
    }
}
