using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.SeqEdit.Support;
using NationalInstruments.TestStand.TSUtils;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using Win32Interop;

namespace NationalInstruments.TestStand.PropertyLoaderUI
{
    /// <summary>
    /// This class provides the user interface for configuring our Database connection
    /// </summary>
    public class PropertyLoaderDatabaseConfiguration : Form
    {
        /// <summary>
        /// Contains a reference to the TestStand engine
        /// </summary>
        private Engine mEngine;

        /// <summary>
        /// Contains a reference to the TestStand Sequence Context
        /// </summary>
        private SequenceContext mSequenceContext;

        /// <summary>
        /// Contains string associated with database connections
        /// </summary>
        public string ConnectionString { get; set; }

        /// <summary>
        /// Name of the default Connection with no name
        /// </summary>
        private String mUnnamedConnectionName;

        /// <summary>
        /// Connection string of the default Connection with no name
        /// </summary>
        private String mUnnamedConnectionString;

        /// <summary>
        /// Used to hold the ini details regarding the database connections
        /// </summary>
        private IniFunctions ConnectionDetails;

        /// <summary>
        /// Used to store which database connection is currently selected within the connection string file
        /// </summary>
        private int mCurrentlySelected;

        /// <summary>
        /// Used to store a connection string for copy paste operations
        /// </summary>
        private String mCopiedConnectionString;

        /// <summary>
        /// Stores whether the expression option is supported or not. Expressions aren't supported when this is opened from
        /// the DatabaseEditor UI
        /// </summary>
        private bool mIsExpressionSupported;

        /// <summary>
        /// Creates a new instance of the Connection Configuration form
        /// </summary>
        /// <param name="engine">TestStand Engine</param>
        /// <param name="sequenceContext">Sequence Context</param>
        /// <param name="isExpressionSupported">Whether the unnamed connection string may be an expression</param>
        public PropertyLoaderDatabaseConfiguration(Engine engine, SequenceContext sequenceContext, bool isExpressionSupported)
        {
            InitializeComponent();
            Icon = MiscUtil.GetIconFromTSIconFile(MiscUtil.IconStrings.TestStand, engine);
            mEngine = engine;
            mSequenceContext = sequenceContext;
            mIsExpressionSupported = isExpressionSupported;
            SetLayout();

            // Both the saved connection list and the written output use this one file in the
            // TestStand local cache. IniFunctions is created here, before any list access, so
            // ConnectionList is ready when LaunchDialog runs.
            string fullPath = mEngine.GetTestStandPath(TestStandPaths.TestStandLocalCache) + "\\ConnectionSource.ini";
            ConnectionDetails = new IniFunctions(fullPath);
            mCurrentlySelected = 0;
        }

        /// <summary>
        /// Sets the localised strings for the layout of the form
        /// </summary>
        private void SetLayout()
        {
            this.Text = MiscUtil.RString(mEngine, "PROPERTY_LOADER_STEP_TYPE", "CONFIGURE_DATABASE");
            this.mConnectionsLabel.Text = MiscUtil.RString(mEngine, "PROPERTY_LOADER_STEP_TYPE", "CONNECTIONS_LIST");
            this.mConnectionNameLabel.Text = MiscUtil.RString(mEngine, "PROPERTY_LOADER_STEP_TYPE", "CONNECTION_NAME");
            this.mConnectionStringLabel.Text = MiscUtil.RString(mEngine, "PROPERTY_LOADER_STEP_TYPE", "CONNECTION_STRING");
            this.mOkButton.Text = MiscUtil.RString(mEngine, "LEGACY_PL_PLUGIN", "OK");
            this.mCancelButton.Text = MiscUtil.RString(mEngine, "LEGACY_PL_PLUGIN", "CANCEL");
            this.mHelpButton.Text = MiscUtil.RString(mEngine, "LEGACY_PL_PLUGIN", "HELP");
            this.mToolTip.SetToolTip(this.mAddButton, MiscUtil.RString(mEngine, "PROPERTY_LOADER_STEP_TYPE", "ADD_DATABASE_CONNECTION_STRING"));
            this.mToolTip.SetToolTip(this.mRemoveButton, MiscUtil.RString(mEngine, "PROPERTY_LOADER_STEP_TYPE", "REMOVE_DATABASE_CONNECTION_STRING"));
            this.mToolTip.SetToolTip(this.mCopyButton, MiscUtil.RString(mEngine, "PROPERTY_LOADER_STEP_TYPE", "COPY_DATABASE_CONNECTION_STRING"));
            this.mToolTip.SetToolTip(this.mPasteButton, MiscUtil.RString(mEngine, "PROPERTY_LOADER_STEP_TYPE", "PASTE_DATABASE_CONNECTION_STRING"));
            this.mToolTip.SetToolTip(this.mLoadButton, MiscUtil.RString(mEngine, "PROPERTY_LOADER_STEP_TYPE", "SELECT_FILE_FOR_DATABASE"));
            this.mToolTip.SetToolTip(this.mBuildButton, MiscUtil.RString(mEngine, "PROPERTY_LOADER_STEP_TYPE", "BUILD_CONNECTION_STRING"));
            this.mToolTip.SetToolTip(this.mViewButton, MiscUtil.RString(mEngine, "PROPERTY_LOADER_STEP_TYPE", "VIEW_DATABASE_BUTTON"));
            this.mToolTip.SetToolTip(this.mExpressionEditButton, MiscUtil.RString(mEngine, "PROPERTY_LOADER_STEP_TYPE", "BROWSE_EXPRESSION_BUTTON"));

            this.mAddButton.Image = TSImages.ImageList.Images["insert.ico"];
            this.mRemoveButton.Image = TSImages.ImageList.Images["delete.ico"];
            this.mCopyButton.Image = TSImages.ImageList.Images["NI_UIControls\\edit_copy.ico"];
            this.mPasteButton.Image = TSImages.ImageList.Images["NI_UIControls\\edit_paste.ico"];
            this.mLoadButton.Image = TSImages.ImageList.Images["PropertyLoader\\load.ico"];
            this.mBuildButton.Image = TSImages.ImageList.Images["PropertyLoader\\BuildDatabase.ico"];
            this.mViewButton.Image = TSImages.ImageList.Images["PropertyLoader\\ViewDatabase.ico"];
            this.mExpressionEditButton.Image = TSImages.ImageList.Images["statement.ico"];

            //Disable paste since the copy buffer is initially empty
            this.mPasteButton.Enabled = false;
        }

        /// <summary>
        /// Finds the first name of the form New Connectioni, where 'i' is the lowest number
        /// not yet used by an existing connection (compared ignoring case).
        /// </summary>
        private string FindNewConnectionName()
        {
            string strNewConnectionName = "New Connection";
            int i = 1;
            string newConnectionNumber = "";

            while (true)
            {
                newConnectionNumber = strNewConnectionName + Convert.ToString(i);
                
                bool isConnectionNameFound = false;

                for (int j = 0; j < ConnectionDetails.ConnectionList.Count; j++)
                {
                    if (MiscUtil.StringEqualsIgnoreCase(ConnectionDetails.ConnectionList[j].Key, newConnectionNumber))
                    {
                        isConnectionNameFound = true;
                        break;
                    }
                }

                if (!isConnectionNameFound)
                {
                    break;
                }

                i++;

            }
            return newConnectionNumber;
        }

        /// <summary>
        /// Launches the database configuration window
        /// </summary>
        /// <param name="connectionString">The inputted connection string to set up the UI</param>
        public void LaunchDialog(string connectionString)
        {
            //Unsubscribe from these change events. mUnnamedConnectionName and mUnnamedConnectionString should keep their values
            mConnectionList.SelectedIndexChanged -= new EventHandler(mConnectionList_SelectedIndexChanged);
            mConnectionName.TextChanged -= new EventHandler(mConnectionName_TextChanged);
            mConnectionString.TextChanged -= new EventHandler(mConnectionString_TextChanged);

            //Set up the dialog with the inputted connection string
            mConnectionName.Text = MiscUtil.RString(mEngine, "PROPERTY_LOADER_STEP_TYPE", "UNSAVED_CONNECTION_STRING_NAME");
            mConnectionString.Text = connectionString;

            mUnnamedConnectionString = connectionString;
            mUnnamedConnectionName = mConnectionName.Text;
            // Index 0 is always the unnamed connection. Saved connection i appears at list index i
            // + 1, so code that reads ConnectionDetails.ConnectionList subtracts 1 from the list
            // index.
            DisplayConnectionStrings(0);

            //Resubscribe again to the events
            mConnectionList.SelectedIndexChanged += new EventHandler(mConnectionList_SelectedIndexChanged);
            mConnectionName.TextChanged += new EventHandler(mConnectionName_TextChanged);
            mConnectionString.TextChanged += new EventHandler(mConnectionString_TextChanged);
            EnableOrDisableControls();
            ShowDialog();
        }

        /// <summary>
        /// This method will be used to populate the list box on the left of the UI with saved connection strings
        /// and the unnamed connection string
        /// </summary>
        /// <param name="selectedIndex">Sets which connection should be selected when the UI first loads up</param>
        private void DisplayConnectionStrings(int selectedIndex)
        {
            //Add the unnamed connection string to the list
            mConnectionList.Items.Clear();
            mConnectionList.Items.Add(mUnnamedConnectionName);

            //Add saved connection strings to the list, as parsed using TestStand storage
            foreach (KeyValuePair<String, String> connection in ConnectionDetails.ConnectionList)
            {
                mConnectionList.Items.Add(connection.Key);
            }
            
            //By default unnamed connection string is selected
            mConnectionList.SelectedIndex = selectedIndex;
        }

        /// <summary>
        /// This method is automatically called when a user selects a connection name on the UI
        /// </summary>
        private void mConnectionList_SelectedIndexChanged(object sender, EventArgs e)
        {
            EnableOrDisableControls();
        }

        /// <summary>
        /// This method is called when a new connection is selected 
        /// </summary>
        private void EnableOrDisableControls()
        {
            //As the new connection data will be populated in the text boxes this method would otherwise trigger
            //the text change events
            mConnectionName.TextChanged -= new EventHandler(mConnectionName_TextChanged);
            mConnectionString.TextChanged -= new EventHandler(mConnectionString_TextChanged);

            //The first connection is not remove-able
            if (mConnectionList.SelectedIndex == 0)
            {
                this.mRemoveButton.Enabled = false;
                if (mIsExpressionSupported)
                {
                    this.mExpressionEditButton.Visible = true;
                }
                else
                {
                    this.mExpressionEditButton.Visible = false;
                }
                this.mConnectionName.Enabled = false;
                this.mConnectionName.Text = mUnnamedConnectionName;
                this.mConnectionString.Text = mUnnamedConnectionString;
            }
            //Other connections are removable and have there name and connectioString editable
            else
            {
                this.mRemoveButton.Enabled = true;
                this.mExpressionEditButton.Visible = false;
                this.mConnectionName.Enabled = true;
                this.mConnectionName.Text = ConnectionDetails.ConnectionList[mConnectionList.SelectedIndex - 1].Key;
                this.mConnectionString.Text = ConnectionDetails.ConnectionList[mConnectionList.SelectedIndex - 1].Value;
            }
            // The text handlers use this value to decide which entry an edit belongs to, so it
            // must match the entry whose text was just loaded.
            mCurrentlySelected = mConnectionList.SelectedIndex;

            //Resubscribe to change method events
            mConnectionName.TextChanged += new EventHandler(mConnectionName_TextChanged);
            mConnectionString.TextChanged += new EventHandler(mConnectionString_TextChanged);
        }

        /// <summary>
        /// Called when a user pressed the add button
        /// </summary>
        private void mAddButton_Click(object sender, EventArgs e)
        {
            String strNewConnectionName = FindNewConnectionName();
            ConnectionDetails.ConnectionList.Add(new KeyValuePair<string, string>(strNewConnectionName, ""));
            mConnectionList.Items.Add(strNewConnectionName);
            mConnectionList.SelectedIndex = mConnectionList.Items.Count - 1;
        }

        /// <summary>
        /// Called when a user pressed the remove button
        /// </summary>
        private void mRemoveButton_Click(object sender, EventArgs e)
        {
            //Remove connection from the current list
            ConnectionDetails.ConnectionList.RemoveAt(mConnectionList.SelectedIndex - 1);

            // The list index of the removed row is saved before the selection moves, because that
            // row is deleted by this index further down.
            int selectedExpression = mConnectionList.SelectedIndex;
            int selectedIndex = mConnectionList.SelectedIndex - 1;
            // This runs while the selection handler is still attached, so the controls are
            // refreshed for the previous entry. For example, removing list item 3 selects item 2
            // and then deletes row 3.
            mConnectionList.SelectedIndex = selectedIndex;
            mCurrentlySelected = selectedIndex;
            // The handler is detached before the row is removed, so deleting the row does not run
            // EnableOrDisableControls again. The boxes and buttons are set by hand below instead.
            mConnectionList.SelectedIndexChanged -= new EventHandler(mConnectionList_SelectedIndexChanged);
            
            //Remove connection from the list
            mConnectionList.Items.RemoveAt(selectedExpression);
            
            //Show the name and connection string of the newly selected connection
            if (selectedIndex != 0)
            {
                mConnectionName.Text = ConnectionDetails.ConnectionList.ElementAt(selectedIndex - 1).Key;
                mConnectionString.Text = ConnectionDetails.ConnectionList.ElementAt(selectedIndex - 1).Value;
                this.mExpressionEditButton.Visible = false;
                this.mRemoveButton.Enabled = true;
                this.mConnectionName.Enabled = true;
            }
            else
            {
                mConnectionName.Text = mUnnamedConnectionName;
                mConnectionString.Text = mUnnamedConnectionString;
                if (mIsExpressionSupported)
                {
                    this.mExpressionEditButton.Visible = true;
                }
                else
                {
                    this.mExpressionEditButton.Visible = false;
                }
                this.mRemoveButton.Enabled = false;
                this.mConnectionName.Enabled = false;
            }

            //Resubscribe to the selectedIndexChange to allow the UI to rebuild
            mConnectionList.SelectedIndexChanged += new EventHandler(mConnectionList_SelectedIndexChanged);
        }

        /// <summary>
        /// Called when a user selects the copy button
        /// </summary>
        private void mCopyButton_Click(object sender, EventArgs e)
        {
            // The unnamed entry is copied from the text box, because while it is selected its
            // value lives in mUnnamedConnectionString and not in ConnectionList.
            if (mConnectionList.SelectedIndex == 0)
            {
                mCopiedConnectionString = mConnectionString.Text; 
            }
            else
            {
                mCopiedConnectionString = ConnectionDetails.ConnectionList[mConnectionList.SelectedIndex - 1].Value;
            }
            // Paste stays disabled until something has been copied, so mCopiedConnectionString is
            // set before any paste. Copying an empty string still enables Paste.
            this.mPasteButton.Enabled = true;
        }
        /// <summary>
        /// Called when a user selects the paste button
        /// </summary>
        private void mPasteButton_Click(object sender, EventArgs e)
        {
            // A paste always adds a new saved entry under a fresh name. It never overwrites the
            // selected entry.
            String strNewConnectionName = FindNewConnectionName();
            ConnectionDetails.ConnectionList.Add(new KeyValuePair<string,string>(strNewConnectionName, mCopiedConnectionString));
            mConnectionList.Items.Add(strNewConnectionName);
            mConnectionList.SelectedIndex = mConnectionList.Items.Count - 1;
        }

        /// <summary>
        /// This lists the positions of saved names that appear more than once, grouped by exact,
        /// case-sensitive match. Names that are empty or whitespace are left to
        /// CheckForEmptyConnectionNames. The result is an empty string when there is nothing to
        /// report.
        /// </summary>
        private string CheckForNonUniqueConnectionName()
        {
            var duplicateConnectionNames = ConnectionDetails.ConnectionList.GroupBy(key => key.Key).Where(key => key.Count() > 1).ToList();
            var seenDuplicatedFirstTime = true;
            var duplicateNames = string.Empty;
            var totalConnections = ConnectionDetails.ConnectionList.Count;
            var count = 0;
            if (duplicateConnectionNames.Count != 0)
            {
                foreach (var duplicatename in duplicateConnectionNames)
                {
                    if (!String.IsNullOrWhiteSpace(duplicatename.Key))
                    {
                        if (seenDuplicatedFirstTime)
                        {
                            duplicateNames = MiscUtil.RString(mEngine, "PROPERTY_LOADER_STEP_TYPE", "NON_UNIQUE_CONNECTION_NAME_ERROR") + Environment.NewLine;
                            seenDuplicatedFirstTime = false;
                        }
                        duplicateNames += MiscUtil.RString(mEngine, "PROPERTY_LOADER_STEP_TYPE", "CONNECTIONS_POSITION");
                        count = 0;
                        while (count < totalConnections)
                        {
                            if (duplicatename.Key == ConnectionDetails.ConnectionList[count].Key)
                            {
                                // Positions are counted from 1 and include the unnamed row. For
                                // example, ConnectionList[0] and ConnectionList[3] with the same
                                // name are reported as "2,5".
                                duplicateNames = duplicateNames + (count + 2).ToString() + ",";
                            }
                            count++;
                        }

                        // This removes the trailing comma left by the loop. At least one position
                        // is always written, because the name came from the list itself.
                        duplicateNames = duplicateNames.Remove(duplicateNames.Length - 1);
                        duplicateNames = duplicateNames + "\t" + MiscUtil.RString(mEngine, "PROPERTY_LOADER_STEP_TYPE", "CONNECTION_NAME") + duplicatename.Key + Environment.NewLine;
                    }
                }
            }
            return duplicateNames;
        }

        /// <summary>
        /// This reports the positions of saved entries whose names are empty or only whitespace, as
        /// "pos, pos, ..." after a single header. The result is an empty string when every name is
        /// valid.
        /// </summary>
        private string CheckForEmptyConnectionNames()
        {
            bool seenDuplicatedFirstTime = true;
            string emptyConnectionNameSpaces = string.Empty;

            for (int TotalConnectionCount = ConnectionDetails.ConnectionList.Count, i = 0; i < TotalConnectionCount; i++)
            {
                if (string.IsNullOrWhiteSpace(ConnectionDetails.ConnectionList[i].Key))
                {
                    if (seenDuplicatedFirstTime)
                    {
                        // i + 2 turns a ConnectionList index into the visible position: +1 for the
                        // unnamed row and +1 for counting from 1. For example, i = 0 is shown as
                        // 2.
                        emptyConnectionNameSpaces = MiscUtil.RString(mEngine, "PROPERTY_LOADER_STEP_TYPE", "EMPTY_CONNECTION_NAME_ERROR") + Environment.NewLine + MiscUtil.RString(mEngine, "PROPERTY_LOADER_STEP_TYPE", "CONNECTIONS_POSITION") + Convert.ToString(i + 2);
                        seenDuplicatedFirstTime = false;
                    }
                    else
                    {
                        emptyConnectionNameSpaces = emptyConnectionNameSpaces + ", " + (i + 2).ToString();
                    }
                }
            }
            return emptyConnectionNameSpaces;
        }

        /// <summary>
        /// Both checks run before anything is written. All problems are shown together in one
        /// message box, and OK is refused while any remain.
        /// </summary>
        private bool ValidateConnectionNames()
        {
            bool isValidConnectionNames = true;
            // Returns empty strings when no invalid names available
            string emptyNames = CheckForEmptyConnectionNames();
            string duplicateNames = CheckForNonUniqueConnectionName();
            string invalidNames = string.Empty;

            // Append all the error conditions and show as single error to users
            if (!string.IsNullOrEmpty(emptyNames))
            {
                invalidNames += emptyNames;
            }
            if (!string.IsNullOrEmpty(duplicateNames))
            {
                if (!string.IsNullOrEmpty(emptyNames))
                {
                    // A blank line separates the empty-name block from the duplicate-name block,
                    // and only when both are present.
                    invalidNames = invalidNames + Environment.NewLine + Environment.NewLine;
                }
                invalidNames += duplicateNames;
            }
            if (!string.IsNullOrEmpty(invalidNames))
            {
                TSMessageBox.Show(mEngine, invalidNames, MiscUtil.RString(mEngine, "PROPERTY_LOADER_STEP_TYPE", "ERROR"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                isValidConnectionNames = false;
            }

            return isValidConnectionNames;
        }

        /// <summary>
        /// Called when a user pressed the OK button
        /// </summary>
        private void mOkButton_Click(object sender, EventArgs e)
        {
            // The file is rewritten only after validation, so a rejected OK leaves the saved file
            // unchanged and keeps the dialog open.
            if (ValidateConnectionNames())
            {
                // Empty all the connection strings stored in ini file
                ConnectionDetails.ClearFileContents();
                // Re write the connection strings again
                foreach (KeyValuePair<String, String> connection in ConnectionDetails.ConnectionList)
                {
                    ConnectionDetails.WriteConnectionString(connection.Key, connection.Value);
                }

                //Write the header section to the file
                ConnectionDetails.WriteHeaderSection();
                
                // The unnamed entry returns the text as typed. A saved entry returns its stored
                // value.
                if (this.mConnectionList.SelectedIndex == 0)
                {
                    ConnectionString = this.mConnectionString.Text;
                }
                else
                {
                    KeyValuePair<String, String> connection = ConnectionDetails.ConnectionList[this.mConnectionList.SelectedIndex - 1];
                    if (!mIsExpressionSupported)
                    {
                        ConnectionString = connection.Value;
                    }
                    else //a saved connection string is escaped so that it can be used as an expression
                    {
                        // Saved strings are stored as plain text. When the caller treats the
                        // result as an expression, the value is escaped here so it evaluates back
                        // to that same text.
                        ConnectionString = StringUtility.EscapeString(connection.Value);
                    }
                }
                DialogResult = DialogResult.OK;
                Close();
            }
        }

        /// <summary>
        /// Called when a user clicks on the new connection button
        /// </summary>
        private void mLoadButton_Click(object sender, EventArgs e)
        {
            string[] filenames;
            object extraData;
            string udl = mEngine.GetResourceString("DATABASE_VIEWER_DLG", "UDL_FILES", null, out extraData);
            string dsn = MiscUtil.RString(mEngine, "PROPERTY_LOADER_STEP_TYPE", "DSN_FILES");
            string database = MiscUtil.RString(mEngine, "PROPERTY_LOADER_STEP_TYPE", "DATABASE_FILES");
            int options = 1155;
            int filterIndex = 4100;
            var currentDirectory = string.Empty;
            var filterBuilder = new StringBuilder();

            //Filter for loading database files
            filterBuilder.Append(database + "|*.udl;*.dsn;|"); // Database files(*.udl; *.dsn;)
            filterBuilder.Append(dsn + "|*.dsn|"); // Dsn File (*.dsn)
            filterBuilder.Append(udl + "|*.udl|"); //Udl To show any udl file

            if (mEngine.DisplayFileDialog("", "", currentDirectory, out filenames, out _, options, "udl", filterIndex, filterBuilder.ToString(), null, null, null))
            {
                string fileName = ("FILE NAME=" + filenames[0] + ";");
                // Only the unnamed entry, and only when expressions are supported, is turned into
                // a quoted expression literal. For example, C:\a.udl becomes "FILE
                // NAME=C:\\a.udl;" with the quotes included. Saved entries keep plain text.
                if (this.mIsExpressionSupported && this.mConnectionList.SelectedIndex == 0)
                {
                    fileName = fileName.Replace("\\", "\\\\"); //Since expressions use 'C' style escape sequences
                    fileName = "\"" + fileName + "\"";
                }
                mConnectionString.Text = fileName;
            }
        }

        /// <summary>
        /// Called when a user clicks on the Expression button
        /// </summary>
        private void mExpressionEditButton_Click(object sender, EventArgs e)
        {
            string expression;
            int start;
            int end;
            if (mEngine.DisplayBrowseExprDialogEx("Select Property", mSequenceContext.AsPropertyObject(),
                mConnectionString.Text, 0, 1, "", 0, out expression, out start, out end))
            {
                    this.mConnectionString.Text = expression;
            }
        }

        /// <summary>
        /// Called when a user clicks the cancel button
        /// </summary>
        private void mCancelButton_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        /// <summary>
        /// Displays the Build Connection String Dialog
        /// </summary>
        /// <remarks>
        /// This method originated from the Property Loader External viewer
        /// </remarks>
        /// <param name="engine">TestStand Engine</param>
        /// <param name="hWnd">Handle to window</param>
        /// <param name="connectionString">Connection string to edit</param>
        /// <param name="selectedConnectionString">Value of the edited connection string. Returns string.empty if an error occurs.</param>
        /// <returns>True if the Build Connection String Dialog did not fail. Otherwise false.</returns>
        public bool DisplayBuildConnectionStringDialog(Engine engine, HandleRef hWnd, string connectionString, out string selectedConnectionString)
        {
            // The current DLL search directory is saved first and then pointed at the DatabaseView
            // tools folder, so the native builder can load. It is restored on both return paths
            // below.
            GetOriginalDllDirectory();
            SetDllDirectory(engine);
            object connectionStringObj = connectionString;
            int result = NativeMethods.BuildConnectionString(hWnd, ref connectionStringObj);
            // A nonzero result covers both cancel and failure. The caller then receives an empty
            // string and false, and the text box is left unchanged.
            if (result != 0)
            {
                //User either closed the BuildConnectionString window using the X or cancel button or an error occured.
                //Either way, return an empty string
                SetOriginalDllDirectory();
                selectedConnectionString = String.Empty;
                return false;
            }
            Marshal.ThrowExceptionForHR(result);
            SetOriginalDllDirectory();
            selectedConnectionString = connectionStringObj.ToString();
            return true;
        }

        private string CurrentDLLPath;
        /// <summary>
        /// When querying data using the buildstring dialog the current directory needs to be stored.
        /// The reason why this is needed is because Buildstring uses the current directory instead of setting a full path.
        /// If it fails to build connections strings, then try setting your path using System.Environment.CurrentDirectory.
        /// </summary>
        private void GetOriginalDllDirectory()
        {
            // The buffer holds 260 characters. The saved value is whatever GetDllDirectoryW places
            // in it, and it is restored later with SetDllDirectoryW.
            StringBuilder dllDir = new StringBuilder(260); //260 = MAX_PATH
            WindowsFunction.GetDllDirectoryW((uint)dllDir.Capacity, dllDir);
            CurrentDLLPath = dllDir.ToString();
        }

        /// <summary>
        /// This method returns the temporary directory to its original DLL path after the querydialog has been called.
        /// </summary>
        private void SetOriginalDllDirectory()
        {
            WindowsFunction.SetDllDirectoryW(CurrentDLLPath);
        }

        /// <summary>
        /// Uses Win32Functions to set a temporary DLL path to allow access to the buildConnectionString.dll 
        /// </summary>
        /// <param name="engine"></param>
        private static void SetDllDirectory(Engine engine)
        {
            String tsBinPath = engine.GetTestStandPath(TestStandPaths.TestStandBin);
            bool result;
            // The x64 component folder is used only for a 64-bit process on a dev build. Every
            // other case uses the Components folder.
            if (Environment.Is64BitProcess && TEFwk.IsDevBuild())
            {
                result = WindowsFunction.SetDllDirectoryW(Path.Combine(tsBinPath, @"Components_x64\Tools\DatabaseView\"));
            }
            else
            {
                result = WindowsFunction.SetDllDirectoryW(Path.Combine(tsBinPath, @"Components\Tools\DatabaseView\"));
            }
            // When the search directory cannot be set, the native dialog cannot be loaded, so an
            // exception is thrown and it is never shown.
            if (!result)
            {
                object extraData = null;
                throw new DllNotFoundException(engine.GetResourceString("DATABASEOPTIONS", "DLL_LOAD_ERROR", "Could not load file BuildConnectionString.dll or missing function, error number ", out extraData) + (-17004).ToString());
            }
        }

        /// <summary>
        /// Called when the User is typing into the connection name field
        /// </summary>
        private void mConnectionName_TextChanged(object sender, EventArgs e)
        {
            // This is reached only for list indexes above 0 in practice, because the name box is
            // disabled for the unnamed entry and the handler is detached while boxes are seeded
            // programmatically.
            if (mCurrentlySelected < mConnectionList.Items.Count && mCurrentlySelected >= 0)
            {
                //Rebuild name string
                mConnectionList.SelectedIndexChanged -= new EventHandler(mConnectionList_SelectedIndexChanged);
                mConnectionList.Items[mCurrentlySelected] = mConnectionName.Text;

                string connectionString = ConnectionDetails.ConnectionList[mCurrentlySelected - 1].Value;
                // KeyValuePair is immutable, so the entry is replaced at the same index to keep
                // the list and the rows paired.
                ConnectionDetails.ConnectionList.RemoveAt(mCurrentlySelected - 1);
                ConnectionDetails.ConnectionList.Insert(mCurrentlySelected - 1, new KeyValuePair<string, string>(mConnectionName.Text, connectionString));
                
                mConnectionList.SelectedIndexChanged += new EventHandler(mConnectionList_SelectedIndexChanged);
                // The same row is selected again, because replacing a row's text in the list box
                // can clear its selection.
                mConnectionList.SelectedIndex = mCurrentlySelected;
            }
        }

        /// <summary>
        /// Called when a user presses a key down on the connection list
        /// This method handles all the shortcut keys used for remove/copy/paste operations
        /// </summary>
        private void mConnectionList_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete)
            {
                // Each shortcut checks the matching button's Enabled state, so Delete never
                // removes the unnamed entry and Ctrl+V does nothing before a copy.
                if (this.mRemoveButton.Enabled)
                {
                    this.mRemoveButton_Click(sender, e);
                }
            }
            else if (e.Control && e.KeyCode == Keys.C)
            {
                if (this.mCopyButton.Enabled)
                {
                    this.mCopyButton_Click(sender, e);
                }
            }
            else if (e.Control && e.KeyCode == Keys.V)
            {
                if (this.mPasteButton.Enabled)
                {
                    this.mPasteButton_Click(sender, e);
                }
            }
        }

        /// <summary>
        /// Called when a user presses the mBuildButton
        /// </summary>
        private void mBuildButton_Click(object sender, EventArgs e)
        {
            string connStringTemp;
            // The builder always starts from an empty string, not from the text currently in the
            // box.
            if (DisplayBuildConnectionStringDialog(mEngine, new HandleRef(this, this.Handle), "", out connStringTemp))
            {
                if (this.mIsExpressionSupported && this.mConnectionList.SelectedIndex == 0)
                {
                    // This applies the same expression quoting as the file loader, and only for
                    // the unnamed entry when expressions are supported.
                    connStringTemp = "\"" + connStringTemp.Replace("\\", "\\\\") + "\"";
                    this.mConnectionString.Text = connStringTemp;
                }
                else
                {
                    this.mConnectionString.Text = connStringTemp;
                }
            }
        }

        /// <summary>
        /// Called when a user changes the connection string text
        /// </summary>
        private void mConnectionString_TextChanged(object sender, EventArgs e)
        {
            if (mCurrentlySelected < mConnectionList.Items.Count && mCurrentlySelected >= 0)
            {
                // The unnamed value is kept in a field and not in ConnectionList, so it is never
                // saved to the file.
                if (mCurrentlySelected == 0)
                {
                    //If it's the Unnamed connection rebuild the unnamed connection string
                    mUnnamedConnectionString = mConnectionString.Text;
                }
                else
                {
                    // The name is kept and only the value is replaced, at the same index, so the
                    // list order and row positions are preserved.
                    string selectedName = ConnectionDetails.ConnectionList[mCurrentlySelected - 1].Key;
                    ConnectionDetails.ConnectionList.RemoveAt(mCurrentlySelected - 1);
                    ConnectionDetails.ConnectionList.Insert(mCurrentlySelected - 1, new KeyValuePair<string, string>(selectedName, mConnectionString.Text));
                }
            }
        }

        /// <summary>
        /// When the user presses the help button
        /// </summary>
        private void mHelpButton_Click(object sender, EventArgs e)
        {
            DisplayConfigDialogHelp();
        }

        /// <summary>
        /// Launches the help information when the user presses the Help
        /// or the F1 key. When launched the help shows the topic on
        /// configuring connection strings
        /// </summary>
        private void DisplayConfigDialogHelp()
        {
            TSHelpManager.DisplayHelpTopic(mEngine, 2815);
        }

        /// <summary>
        /// Executed when the user presses the Help button or hits the F1 key while the
        /// dialog is active
        /// </summary>
        private void PropertyLoaderDatabaseConfiguration_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            DisplayConfigDialogHelp();
        }

        /// <summary>
        /// Select all text when the user presses ctrl - A in the connection string text area
        /// </summary>
        private void mConnectionString_KeyDown(object sender, KeyEventArgs e)
        {
            // The multiline box does not select all text on Ctrl+A here without this handler.
            // Handled stops the key from being processed further.
            if (e.Control && e.KeyCode == Keys.A)
            {
                mConnectionString.SelectAll();
                e.Handled = true;
            }
        }

        /// <summary>
        /// Launch the Database Viewer UI.
        /// </summary>
        private void mViewButton_Click(object sender, EventArgs e)
        {
            string connectionStr = this.mConnectionString.Text;
            if (!connectionStr.Equals(string.Empty))
            {
                bool wasError = false;
                // Only the unnamed entry with expression support is evaluated in the sequence
                // context first. Saved entries are passed to the viewer as literal text.
                if (this.mIsExpressionSupported && this.mConnectionList.SelectedIndex == 0)
                {
                    try
                    {
                        PropertyObject resultObj = mSequenceContext.AsPropertyObject().EvaluateEx(connectionStr, 0);
                        // When evaluation returns null, the raw expression text is kept and passed
                        // to the viewer.
                        if (resultObj != null)
                        {
                            connectionStr = resultObj.GetValString("", 0);
                        }
                    }
                    catch
                    {
                        // A failed evaluation is reported with its own message and is kept apart
                        // from a string that is simply empty.
                        connectionStr = string.Empty;
                        wasError = true; // if the expression was not evaluated an exception is thrown but we want to set an error
                    }
                }
                if (!connectionStr.Equals(string.Empty))
                {
                    //Show db view with connection string, if entered string is an expression then its evaluated value is used
                    NI_PropertyLoaderConfigurationControl.LaunchDatabaseViewer(connectionStr, mEngine);
                }
                else if (wasError == true)
                {
                    TSMessageBox.Show(mEngine, MiscUtil.RString(mEngine, "PROPERTY_LOADER_STEP_TYPE", "DATABASE_STRING_NOT_EVALUATED"), MiscUtil.RString(mEngine, "PROPERTY_LOADER_STEP_TYPE", "ERROR"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                else
                {
                    TSMessageBox.Show(mEngine, MiscUtil.RString(mEngine, "PROPERTY_LOADER_STEP_TYPE", "DATABASE_STRING_EMPTY"), MiscUtil.RString(mEngine, "PROPERTY_LOADER_STEP_TYPE", "ERROR"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                }

            }
            else
            {
                TSMessageBox.Show(mEngine, MiscUtil.RString(mEngine, "PROPERTY_LOADER_STEP_TYPE", "DATABASE_STRING_EMPTY"), MiscUtil.RString(mEngine, "PROPERTY_LOADER_STEP_TYPE", "ERROR"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.SplitContainer mSplitContainer;
        private System.Windows.Forms.ListBox mConnectionList;
        private TSButton mOkButton;
        private TSButton mCancelButton;
        private TSButton mHelpButton;
        private System.Windows.Forms.Label mConnectionsLabel;
        private TSButton mAddButton;
        private TSButton mPasteButton;
        private TSButton mRemoveButton;
        private TSButton mCopyButton;
        private TSButton mLoadButton;
        private TSButton mBuildButton;
        private System.Windows.Forms.TextBox mConnectionName;
        private System.Windows.Forms.Label mConnectionNameLabel;
        private System.Windows.Forms.Label mConnectionStringLabel;
        private System.Windows.Forms.TextBox mConnectionString;
        private TSButton mViewButton;
        private TSButton mExpressionEditButton;
        private System.Windows.Forms.ToolTip mToolTip;

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PropertyLoaderDatabaseConfiguration));
            this.mSplitContainer = new System.Windows.Forms.SplitContainer();
            this.mPasteButton = new TSButton();
            this.mRemoveButton = new TSButton();
            this.mCopyButton = new TSButton();
            this.mAddButton = new TSButton();
            this.mConnectionsLabel = new System.Windows.Forms.Label();
            this.mConnectionList = new System.Windows.Forms.ListBox();
            this.mExpressionEditButton = new TSButton();
            this.mLoadButton = new TSButton();
            this.mBuildButton = new TSButton();
            this.mConnectionName = new System.Windows.Forms.TextBox();
            this.mConnectionNameLabel = new System.Windows.Forms.Label();
            this.mConnectionStringLabel = new System.Windows.Forms.Label();
            this.mConnectionString = new System.Windows.Forms.TextBox();
            this.mViewButton = new TSButton();
            this.mOkButton = new TSButton();
            this.mCancelButton = new TSButton();
            this.mHelpButton = new TSButton();
            this.mToolTip = new System.Windows.Forms.ToolTip(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.mSplitContainer)).BeginInit();
            this.mSplitContainer.Panel1.SuspendLayout();
            this.mSplitContainer.Panel2.SuspendLayout();
            this.mSplitContainer.SuspendLayout();
            this.SuspendLayout();
            // 
            // mSplitContainer
            // 
            this.mSplitContainer.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.mSplitContainer.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.mSplitContainer.Location = new System.Drawing.Point(6, 3);
            this.mSplitContainer.Name = "mSplitContainer";
            // 
            // mSplitContainer.Panel1
            // 
            this.mSplitContainer.Panel1.Controls.Add(this.mPasteButton);
            this.mSplitContainer.Panel1.Controls.Add(this.mRemoveButton);
            this.mSplitContainer.Panel1.Controls.Add(this.mCopyButton);
            this.mSplitContainer.Panel1.Controls.Add(this.mAddButton);
            this.mSplitContainer.Panel1.Controls.Add(this.mConnectionsLabel);
            this.mSplitContainer.Panel1.Controls.Add(this.mConnectionList);
            // 
            // mSplitContainer.Panel2
            // 
            this.mSplitContainer.Panel2.Controls.Add(this.mExpressionEditButton);
            this.mSplitContainer.Panel2.Controls.Add(this.mLoadButton);
            this.mSplitContainer.Panel2.Controls.Add(this.mBuildButton);
            this.mSplitContainer.Panel2.Controls.Add(this.mConnectionName);
            this.mSplitContainer.Panel2.Controls.Add(this.mConnectionNameLabel);
            this.mSplitContainer.Panel2.Controls.Add(this.mConnectionStringLabel);
            this.mSplitContainer.Panel2.Controls.Add(this.mConnectionString);
            this.mSplitContainer.Panel2.Controls.Add(this.mViewButton);
            this.mSplitContainer.Size = new System.Drawing.Size(748, 351);
            this.mSplitContainer.SplitterDistance = 277;
            this.mSplitContainer.TabIndex = 0;
            // 
            // mPasteButton
            // 
            this.mPasteButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.mPasteButton.Location = new System.Drawing.Point(242, 121);
            this.mPasteButton.Name = "mPasteButton";
            this.mPasteButton.Size = new System.Drawing.Size(24, 24);
            this.mPasteButton.TabIndex = 5;
            this.mPasteButton.UseVisualStyleBackColor = true;
            this.mPasteButton.Click += new System.EventHandler(this.mPasteButton_Click);
            // 
            // mRemoveButton
            // 
            this.mRemoveButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.mRemoveButton.Location = new System.Drawing.Point(242, 61);
            this.mRemoveButton.Name = "mRemoveButton";
            this.mRemoveButton.Size = new System.Drawing.Size(24, 24);
            this.mRemoveButton.TabIndex = 3;
            this.mRemoveButton.UseVisualStyleBackColor = true;
            this.mRemoveButton.Click += new System.EventHandler(this.mRemoveButton_Click);
            // 
            // mCopyButton
            // 
            this.mCopyButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.mCopyButton.Location = new System.Drawing.Point(242, 91);
            this.mCopyButton.Name = "mCopyButton";
            this.mCopyButton.Size = new System.Drawing.Size(24, 24);
            this.mCopyButton.TabIndex = 4;
            this.mCopyButton.UseVisualStyleBackColor = true;
            this.mCopyButton.Click += new System.EventHandler(this.mCopyButton_Click);
            // 
            // mAddButton
            // 
            this.mAddButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.mAddButton.Location = new System.Drawing.Point(242, 31);
            this.mAddButton.Name = "mAddButton";
            this.mAddButton.Size = new System.Drawing.Size(24, 24);
            this.mAddButton.TabIndex = 2;
            this.mAddButton.UseVisualStyleBackColor = true;
            this.mAddButton.Click += new System.EventHandler(this.mAddButton_Click);
            // 
            // mConnectionsLabel
            // 
            this.mConnectionsLabel.AutoSize = true;
            this.mConnectionsLabel.Location = new System.Drawing.Point(5, 5);
            this.mConnectionsLabel.Name = "mConnectionsLabel";
            this.mConnectionsLabel.Size = new System.Drawing.Size(66, 13);
            this.mConnectionsLabel.TabIndex = 0;
            this.mConnectionsLabel.Text = "Connections";
            // 
            // mConnectionList
            // 
            this.mConnectionList.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.mConnectionList.FormattingEnabled = true;
            this.mConnectionList.Location = new System.Drawing.Point(8, 31);
            this.mConnectionList.Name = "mConnectionList";
            this.mConnectionList.Size = new System.Drawing.Size(226, 316);
            this.mConnectionList.TabIndex = 1;
            this.mConnectionList.SelectedIndexChanged += new System.EventHandler(this.mConnectionList_SelectedIndexChanged);
            this.mConnectionList.KeyDown += new System.Windows.Forms.KeyEventHandler(this.mConnectionList_KeyDown);
            // 
            // mExpressionEditButton
            // 
            this.mExpressionEditButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.mExpressionEditButton.Location = new System.Drawing.Point(433, 181);
            this.mExpressionEditButton.Name = "mExpressionEditButton";
            this.mExpressionEditButton.Size = new System.Drawing.Size(24, 24);
            this.mExpressionEditButton.TabIndex = 7;
            this.mExpressionEditButton.UseVisualStyleBackColor = true;
            this.mExpressionEditButton.Click += new System.EventHandler(this.mExpressionEditButton_Click);
            // 
            // mLoadButton
            // 
            this.mLoadButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.mLoadButton.Location = new System.Drawing.Point(433, 91);
            this.mLoadButton.Name = "mLoadButton";
            this.mLoadButton.Size = new System.Drawing.Size(24, 24);
            this.mLoadButton.TabIndex = 4;
            this.mLoadButton.UseVisualStyleBackColor = true;
            this.mLoadButton.Click += new System.EventHandler(this.mLoadButton_Click);
            // 
            // mBuildButton
            // 
            this.mBuildButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.mBuildButton.Location = new System.Drawing.Point(433, 151);
            this.mBuildButton.Name = "mBuildButton";
            this.mBuildButton.Size = new System.Drawing.Size(24, 24);
            this.mBuildButton.TabIndex = 6;
            this.mBuildButton.UseVisualStyleBackColor = true;
            this.mBuildButton.Click += new System.EventHandler(this.mBuildButton_Click);
            // 
            // mConnectionName
            // 
            this.mConnectionName.Location = new System.Drawing.Point(15, 31);
            this.mConnectionName.Name = "mConnectionName";
            this.mConnectionName.Size = new System.Drawing.Size(412, 20);
            this.mConnectionName.TabIndex = 1;
            this.mConnectionName.TextChanged += new System.EventHandler(this.mConnectionName_TextChanged);
            // 
            // mConnectionNameLabel
            // 
            this.mConnectionNameLabel.AutoSize = true;
            this.mConnectionNameLabel.Location = new System.Drawing.Point(12, 5);
            this.mConnectionNameLabel.Name = "mConnectionNameLabel";
            this.mConnectionNameLabel.Size = new System.Drawing.Size(95, 13);
            this.mConnectionNameLabel.TabIndex = 0;
            this.mConnectionNameLabel.Text = "Connection Name:";
            // 
            // mConnectionStringLabel
            // 
            this.mConnectionStringLabel.AutoSize = true;
            this.mConnectionStringLabel.Location = new System.Drawing.Point(12, 67);
            this.mConnectionStringLabel.Name = "mConnectionStringLabel";
            this.mConnectionStringLabel.Size = new System.Drawing.Size(94, 13);
            this.mConnectionStringLabel.TabIndex = 2;
            this.mConnectionStringLabel.Text = "Connection String:";
            // 
            // mConnectionString
            // 
            this.mConnectionString.AcceptsReturn = true;
            this.mConnectionString.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.mConnectionString.Location = new System.Drawing.Point(15, 91);
            this.mConnectionString.Multiline = true;
            this.mConnectionString.Name = "mConnectionString";
            this.mConnectionString.Size = new System.Drawing.Size(412, 255);
            this.mConnectionString.TabIndex = 3;
            this.mConnectionString.TextChanged += new System.EventHandler(this.mConnectionString_TextChanged);
            this.mConnectionString.KeyDown += new System.Windows.Forms.KeyEventHandler(this.mConnectionString_KeyDown);
            // 
            // mViewButton
            // 
            this.mViewButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.mViewButton.Location = new System.Drawing.Point(433, 121);
            this.mViewButton.Name = "mViewButton";
            this.mViewButton.Size = new System.Drawing.Size(24, 24);
            this.mViewButton.TabIndex = 5;
            this.mViewButton.UseVisualStyleBackColor = true;
            this.mViewButton.Click += new System.EventHandler(this.mViewButton_Click);
            // 
            // mOkButton
            // 
            this.mOkButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.mOkButton.FlatAppearance.BorderSize = 1;
            this.mOkButton.Location = new System.Drawing.Point(598, 360);
            this.mOkButton.Name = "mOkButton";
            this.mOkButton.Size = new System.Drawing.Size(75, 23);
            this.mOkButton.TabIndex = 1;
            this.mOkButton.Text = "OK";
            this.mOkButton.UseVisualStyleBackColor = true;
            this.mOkButton.Click += new System.EventHandler(this.mOkButton_Click);
            // 
            // mCancelButton
            // 
            this.mCancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.mCancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.mCancelButton.FlatAppearance.BorderSize = 1;
            this.mCancelButton.Location = new System.Drawing.Point(679, 360);
            this.mCancelButton.Name = "mCancelButton";
            this.mCancelButton.Size = new System.Drawing.Size(75, 23);
            this.mCancelButton.TabIndex = 2;
            this.mCancelButton.Text = "Cancel";
            this.mCancelButton.UseVisualStyleBackColor = true;
            this.mCancelButton.Click += new System.EventHandler(this.mCancelButton_Click);
            // 
            // mHelpButton
            // 
            this.mHelpButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.mHelpButton.FlatAppearance.BorderSize = 1;
            this.mHelpButton.Location = new System.Drawing.Point(6, 360);
            this.mHelpButton.Name = "mHelpButton";
            this.mHelpButton.Size = new System.Drawing.Size(75, 23);
            this.mHelpButton.TabIndex = 0;
            this.mHelpButton.Text = "Help";
            this.mHelpButton.UseVisualStyleBackColor = true;
            this.mHelpButton.Click += new System.EventHandler(this.mHelpButton_Click);
            // 
            // PropertyLoaderDatabaseConfiguration
            // 
            this.AcceptButton = this.mOkButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.mCancelButton;
            this.ClientSize = new System.Drawing.Size(758, 391);
            this.Controls.Add(this.mHelpButton);
            this.Controls.Add(this.mCancelButton);
            this.Controls.Add(this.mOkButton);
            this.Controls.Add(this.mSplitContainer);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "PropertyLoaderDatabaseConfiguration";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Configure Database";
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.PropertyLoaderDatabaseConfiguration_HelpRequested);
            this.mSplitContainer.Panel1.ResumeLayout(false);
            this.mSplitContainer.Panel1.PerformLayout();
            this.mSplitContainer.Panel2.ResumeLayout(false);
            this.mSplitContainer.Panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.mSplitContainer)).EndInit();
            this.mSplitContainer.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
