namespace ManagedModelSupport
{
    /// <summary>
    /// Encapsulates the results of a call to WriteConfiguration. Used to track user changes to configurations
    /// that were saved, in the result list, by another thread.
    /// </summary>
    public class WriteConfigurationResult
    {
        /// <summary>
        /// The name of the the configuration that was written.
        /// </summary>
        public string ConfigurationName { get; set; }

        /// <summary>
        /// The guid of the configuration that was written.
        /// </summary>
        public string ConfigurationGuid { get; set; }

        /// <summary>
        /// Values come from the configuration as the native library returned it, which may differ
        /// from the name that was requested.
        /// </summary>
        public WriteConfigurationResult( string configurationName, string configurationGuid )
        {
            this.ConfigurationGuid = configurationGuid;
            this.ConfigurationName = configurationName;
        }
    }
}
