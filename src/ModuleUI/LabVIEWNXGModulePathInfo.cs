namespace ModuleUI
{
    /// <summary>
    /// Custom Class wrapper for handling data information of the opened Module file (either gvi in Editor mode or gli in RTE mode)
    /// and the gll within a built application or the project file within the Editor
    /// </summary>
    public class LabVIEWNXGModulePathInfo
    {
        private string mQualifiedName;
        private string mModuleQualifiedName;

        public LabVIEWNXGModulePathInfo(string qualifiedName, string moduleQualifiedName)
        {
            mQualifiedName = qualifiedName;
            mModuleQualifiedName = moduleQualifiedName;
        }

        public string QualifiedName
        {
            get { return mQualifiedName; }
        }

        public string ModuleQualifiedName
        {
            get { return mModuleQualifiedName; }
        }

        /// <summary>
        /// Two instances are equal only if they have the same exact type and both names match with
        /// ordinal, case-sensitive comparison.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null || this.GetType() != obj.GetType())
                return false;

            LabVIEWNXGModulePathInfo path = (LabVIEWNXGModulePathInfo)obj;
            return this.mQualifiedName == path.QualifiedName && this.mModuleQualifiedName == path.ModuleQualifiedName;
        }

        public override int GetHashCode()
        {
            // Both names must be non-null for hashing. Equal values give equal hashes, since the
            // hash combines the same two fields that Equals compares.
            return this.mQualifiedName.GetHashCode() ^ this.mModuleQualifiedName.GetHashCode();
        }
    }
}
