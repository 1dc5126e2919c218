using System;
using System.Windows.Forms;
using Win32Interop;
using NationalInstruments.TestStand.TSUtils;


namespace ModuleUI
{
    /// <summary>
    /// Represent items in the DotNetListBox used by the DotNetCallEditCtrl.
    /// </summary>
    public class DotNetListBoxItem
    {
        public string Signature { get { return mSignature; } }

        public string ListBoxDisplayName { get { return mListboxDisplayName; } }

        /// <summary>
        /// The part of the signature before the first '-', trimmed; "Run(x) - int" gives "Run(x)".
        /// An empty signature falls back to the list display name.
        /// </summary>
        public string InvocationDisplayName
        {
            get 
            {
                if (mSignature.Length == 0)
                    return mListboxDisplayName;

                return mSignature.Split('-')[0].Trim();
            }
        }

        private string mSignature = string.Empty;
        private string mListboxDisplayName = string.Empty;

        /// <summary>
        /// Construct a Listbox item known to be invokable.
        /// </summary>
        public DotNetListBoxItem(string signature, string displayName)
        {
            mSignature = signature;
            mListboxDisplayName = displayName;
        }

        /// <summary>
        /// Construct a Listbox item which may not be invokable.
        /// </summary>
        public DotNetListBoxItem(string displayName)
        {
            mListboxDisplayName = displayName;
        }

        /// <summary>
        /// The Listbox's representation of the item.
        /// </summary>
        public override string ToString()
        {
            return ListBoxDisplayName;
        }
    }
}
