/*
 * Displays help in two web browser panes inside a split control: one for the selected module's
 * name, picture and description, and one for the selected parameter's description. Initialize must
 * run first, because it builds the translated fixed messages, adds the column headers, collapses
 * the parameter side in dialog mode and sets mInitialized. The page generators do nothing until
 * mInitialized is set. Assigning GVIDescription, ParameterSelected, ParameterDescription or
 * LoadingGVIInformation rebuilds pages immediately, while ModuleQualfiedName, HelpImage,
 * GVISelected and RefreshControlValue only store state for the next rebuild. Each pane cancels
 * every navigation except about:blank and opens http and https links outside the control.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using NationalInstruments.TestStand.Interop.UI;
using NationalInstruments.TestStand.SeqEdit.Support;
using System.IO;
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.TSUtils;
using System.Runtime.InteropServices;
using System.Diagnostics;
using System.Net;


namespace ModuleUI
{
    public class BLVHelpPaneControl : UserControl
    {
        /// <summary>
        /// Set only by RefreshControlValue; when true, both panes show the multiple-steps message
        /// unless loading is in progress.
        /// </summary>
        private bool mMultipleStepsSelected = false;
        private bool mIsDialogMode = false;
        private StepLabVIEWNXGModuleSettingsCtrl mStepLabVIEWNXGModuleSettingsControl = null;
        private Image mHelpImage = null;
        /// <summary>
        /// This and the other message fields hold HTML fragments already centred by CenterText in
        /// Initialize; they are empty strings before that call.
        /// </summary>
        private string mNoDescriptionPresent = String.Empty;
        /// <summary>
        /// Stored inverted behind GVISelected; it starts true, so no module counts as selected
        /// until GVISelected is set.
        /// </summary>
        private bool mNoGVISelected = true;
        private bool mLoadingGVIInformation = false;
        private string mLoadingGVIInformationDescription = String.Empty;
        private string mMultipleStepsSelectedDescription = String.Empty;
        private string mPictureNotAvailableDescription = String.Empty;
        private string mNoGVISelectedDescription = String.Empty;
        private string mSelectGVIDescription = String.Empty;
        private string mModuleQualfiedName = String.Empty;
        private string mGVIDescription = String.Empty;
        private string mNoParameterSelectedDescription = String.Empty;
        private string mNoParameterDescriptionPresent = String.Empty;
        private bool mNoParameterSelected = true;
        private string mParameterDescription = String.Empty;
        /// <summary>
        /// Guards both page generators, so property setters called before Initialize write nothing
        /// to the browsers.
        /// </summary>
        private bool mInitialized = false;
        private const Int32 MaximumImageWidth = 250;
        private const Int32 MaximumImageHeight = 150;

        /// <summary>
        /// Flag values for CoInternetSetFeatureEnabled; of these, only SET_FEATURE_ON_PROCESS is
        /// passed below.
        /// </summary>
        const uint SET_FEATURE_ON_THREAD = 0x00000001;
        const uint SET_FEATURE_ON_PROCESS = 0x00000002;
        const uint SET_FEATURE_IN_REGISTRY = 0x00000004;
        const uint SET_FEATURE_ON_THREAD_LOCALMACHINE = 0x00000008;
        const uint SET_FEATURE_ON_THREAD_INTRANET = 0x00000010;
        const uint SET_FEATURE_ON_THREAD_TRUSTED = 0x00000020;
        const uint SET_FEATURE_ON_THREAD_INTERNET = 0x00000040;
        const uint SET_FEATURE_ON_THREAD_RESTRICTED = 0x00000080;
        /// <summary>
        /// Both the target that WriteHTML navigates to and the one address that OpenURLInBrowser
        /// lets through.
        /// </summary>
        const string EmptyPage = "about:blank";

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.WebBrowser mGVIDescriptionImageWebBrowser;
        private NationalInstruments.TestStand.SeqEdit.Support.TSSplitContainer mHelpSplitContainer;
        private NationalInstruments.TestStand.SeqEdit.Support.PropertyPanelControl mGVIDescriptionPropertyPanelControl;
        private System.Windows.Forms.WebBrowser mParameterDescriptionWebBrowser;
        private NationalInstruments.TestStand.SeqEdit.Support.PropertyPanelControl mParameterDescriptionPropertyPanelControl;

        /// <summary>
        /// Mirrors the urlmon feature index list; the numeric values must match it for the native
        /// call, and only FEATURE_DISABLE_NAVIGATION_SOUNDS is used here.
        /// </summary>
        enum INTERNETFEATURELIST
        {
            FEATURE_OBJECT_CACHING = 0,
            FEATURE_ZONE_ELEVATION = 1,
            FEATURE_MIME_HANDLING = 2,
            FEATURE_MIME_SNIFFING = 3,
            FEATURE_WINDOW_RESTRICTIONS = 4,
            FEATURE_WEBOC_POPUPMANAGEMENT = 5,
            FEATURE_BEHAVIORS = 6,
            FEATURE_DISABLE_MK_PROTOCOL = 7,
            FEATURE_LOCALMACHINE_LOCKDOWN = 8,
            FEATURE_SECURITYBAND = 9,
            FEATURE_RESTRICT_ACTIVEXINSTALL = 10,
            FEATURE_VALIDATE_NAVIGATE_URL = 11,
            FEATURE_RESTRICT_FILEDOWNLOAD = 12,
            FEATURE_ADDON_MANAGEMENT = 13,
            FEATURE_PROTOCOL_LOCKDOWN = 14,
            FEATURE_HTTP_USERNAME_PASSWORD_DISABLE = 15,
            FEATURE_SAFE_BINDTOOBJECT = 16,
            FEATURE_UNC_SAVEDFILECHECK = 17,
            FEATURE_GET_URL_DOM_FILEPATH_UNENCODED = 18,
            FEATURE_TABBED_BROWSING = 19,
            FEATURE_SSLUX = 20,
            FEATURE_DISABLE_NAVIGATION_SOUNDS = 21,
            FEATURE_DISABLE_LEGACY_COMPRESSION = 22,
            FEATURE_FORCE_ADDR_AND_STATUS = 23,
            FEATURE_XMLHTTP = 24,
            FEATURE_DISABLE_TELNET_PROTOCOL = 25,
            FEATURE_FEEDS = 26,
            FEATURE_BLOCK_INPUT_PROMPTS = 27,
            FEATURE_ENTRY_COUNT = 28
        }
        /// <summary>
        /// With PreserveSig, the native HRESULT comes back as an int instead of being thrown;
        /// DisableClickSounds ignores it.
        /// </summary>
        [DllImport("urlmon.dll", EntryPoint = "CoInternetSetFeatureEnabled", ExactSpelling = true)]
        [PreserveSig]
        [return: MarshalAs(UnmanagedType.Error)]
        static extern int CoInternetSetFeatureEnabled(INTERNETFEATURELIST FeatureEntry, uint dwFlags, bool fEnable);

        /// <summary>
        /// To convert from Image to HTML format for display as Image
        /// </summary>
        /// <returns></returns>
        private byte[] GetHTMLHelpImageData()
        {
            // Returns null when there is no HelpImage; otherwise returns the image encoded as
            // bitmap bytes from the memory stream.
            byte[] imgBytes = null;
            using (MemoryStream stream = new MemoryStream())
            {
                if (HelpImage != null)
                {
                    HelpImage.Save(stream, System.Drawing.Imaging.ImageFormat.Bmp);
                    imgBytes = stream.ToArray();
                }
            }
            return imgBytes;
        }

        /// <summary>
        /// Produces an img tag carrying the image bytes as a base64 data URI, or the
        /// picture-not-available message when HelpImage is null; for example, 3 image bytes become
        /// 4 base64 characters.
        /// </summary>
        private String GetHelpImageHTMLTag()
        {
            string helpImageHtmlTag = String.Empty;
            if (HelpImage != null)
            {
                var imageData = GetHTMLHelpImageData();
                if (imageData != null)
                {
                    string bufferAsBase64 = Convert.ToBase64String(imageData);
                    helpImageHtmlTag = String.Format(@"<center>
                                        <img src =""data:image/png;base64,{0}"" />
                                   </center>", bufferAsBase64);
                }
            }
            else
            {
                helpImageHtmlTag = mPictureNotAvailableDescription;
            }

            return helpImageHtmlTag;
        }

        /// <summary>
        /// Stacks three blocks: the HTML-encoded module name, the image or its placeholder, and
        /// data, which is inserted without encoding so that HTML in a description or message is
        /// rendered.
        /// </summary>
        private string GetHTMLPage(string data)
        {
            return string.Format(@"
                                <html>
                                    <body style=""overflow: auto;padding:0;margin:0;font-size:12px;font-family: Segoe UI"">
                                        <center><div>{0}</div></center>
                                        <div style=""margin - top: 5px"">{1}</div>
                                        <div style=""margin - top: 3px"">{2}</div>
                                    </body>
                                </html>", WebUtility.HtmlEncode(ModuleQualfiedName), GetHelpImageHTMLTag(), data);
        }

        /// <summary>
        /// Example: "a\nb&lt;" becomes "a&lt;br/&gt;b&amp;lt;", encoding first so the inserted br
        /// tags themselves are not escaped.
        /// </summary>
        private String FormatPreDefinedMessage(string text)
        {
            // Encode the text and replace the '\n' with <br/>.It is because the Html document has a property ""WhiteSpace"" which defaulted to Normal
            // i.e.sequences of whitespace chars(spaces, tabs, and new lines) are condensed into a single whitespace char.
            // That does prevent '\n' to be visible in WebBrowser Control
            return WebUtility.HtmlEncode(text).Replace("\n", "<br/>");
        }

        /// <summary>
        /// Methods to format the pre-defined messages only. Used for No Module Selected, No Description, Desc not available, Picture not available
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        private String CenterText(string data)
        {
            // A null or empty message yields an empty string rather than an empty centre element.
            String htmlData = String.Empty;
            if(!String.IsNullOrEmpty(data))
            {
                htmlData = String.Format(@"<center style=""font-size:12px;font-family:Segoe UI;"">{0}</center>", FormatPreDefinedMessage(data));
            }
            return htmlData;
        }

        /// <summary>
        /// Assigning a value rebuilds the module pane at once, so any name or image meant to appear
        /// with it must be set before this.
        /// </summary>
        internal string GVIDescription
        {
            get { return mGVIDescription; }
            set
            {
                mGVIDescription = value;
                GenerateGVIDescriptionHTMLPage();
            }
        }

        /// <summary>
        /// Stores the name without rebuilding; it appears only on the next module page build that
        /// reaches GetHTMLPage.
        /// </summary>
        internal string ModuleQualfiedName
        {
            get
            {
                return mModuleQualfiedName;
            }

            set
            {
                mModuleQualfiedName = value;

            }
        }

        internal bool GVISelected
        {
            get { return !mNoGVISelected; }
            set
            {
                mNoGVISelected = !value;
            }
        }

        /// <summary>
        /// Read only when the module page is built; assigning it does not rebuild.
        /// </summary>
        internal Image HelpImage
        {
            get { return mHelpImage; }
            set { mHelpImage = value; }
        }

        public StepLabVIEWNXGModuleSettingsCtrl StepLabVIEWNXGModuleSettingsControl
        {
            get
            {
                return mStepLabVIEWNXGModuleSettingsControl;
            }

            internal set
            {
                mStepLabVIEWNXGModuleSettingsControl = value;
            }
        }

        /// <summary>
        /// Assigning any value clears HelpImage and rebuilds both panes; to show a picture
        /// afterwards, set HelpImage after this property and then trigger a rebuild, for example
        /// through GVIDescription.
        /// </summary>
        public bool LoadingGVIInformation
        {
            get { return mLoadingGVIInformation; }
            set
            {
                mLoadingGVIInformation = value;
                HelpImage = null; 
                GenerateGVIDescriptionHTMLPage();
                GenerateParameterDescriptionHTMLPage();
            }
        }

        public BLVHelpPaneControl()
        {
            // The empty DocumentText assignments give each browser an initial document before any
            // page is written.
            InitializeComponent();
            mGVIDescriptionImageWebBrowser.DocumentText = "";
            mParameterDescriptionWebBrowser.DocumentText = "";
            DisableClickSounds();
        }

        private static void DisableClickSounds()
        {
            // SET_FEATURE_ON_PROCESS turns off navigation sounds for every web browser control in
            // the process, not just these two.
            CoInternetSetFeatureEnabled(INTERNETFEATURELIST.FEATURE_DISABLE_NAVIGATION_SOUNDS, SET_FEATURE_ON_PROCESS, true);
        }

        private static void WriteHTML(WebBrowser webBrowser, string htmlText)
        {
            // A disposed browser is skipped, so late property updates during teardown write
            // nothing.
            if (!webBrowser.IsDisposed)
            {
                // This navigation passes OpenURLInBrowser because about:blank is exempt from
                // cancellation.
                webBrowser.Navigate(EmptyPage); // we need to navigate to something and "about:blank" worked best :)
                // The null-conditional skips the clear when no document exists yet.
                webBrowser.Document?.Write(String.Empty);
                webBrowser.DocumentText = htmlText;
            }
        }
        
        private void mParameterDescriptionWebBrowser_Navigating(object sender, WebBrowserNavigatingEventArgs e)
        {
            OpenURLInBrowser(sender, e);
        }

        /// <summary>
        /// The comparison ignores case. Any other address is cancelled so the pane keeps its
        /// content; http and https addresses are first handed to Process.Start, and addresses with
        /// other schemes are dropped silently.
        /// </summary>
        private void OpenURLInBrowser(object sender, WebBrowserNavigatingEventArgs e)
        {
            if (MiscUtil.StringCompareIgnoreCase(e.Url.OriginalString, EmptyPage) != 0)
            {
                if (IsWebLink(e.Url))
                {
                    System.Diagnostics.Process.Start(e.Url.AbsoluteUri);
                }
                e.Cancel = true;
            }

        }

        /// <summary>
        /// True only for absolute http or https addresses; relative addresses and schemes such as
        /// file or mailto return false.
        /// </summary>
        private static bool IsWebLink(Uri url)
        {
            return url != null && url.IsAbsoluteUri &&
                   (url.Scheme == Uri.UriSchemeHttp || url.Scheme == Uri.UriSchemeHttps);
        }

        private void mGVIDescriptionWebBrowser_Navigating(object sender, WebBrowserNavigatingEventArgs e)
        {
            OpenURLInBrowser(sender, e);
        }

        /// <summary>
        /// Only updates the flag and does not rebuild; for example, 1 step gives false and 3 steps
        /// give true, while null leaves the previous value.
        /// </summary>
        public virtual void RefreshControlValue(StepCollection selectedSteps)
        {
            if (selectedSteps != null)
            {
                mMultipleStepsSelected = (selectedSteps.Count > 1);
            }
        }

        public void Initialize(ITranslator translator,bool isDialogMode)
        {
            mNoDescriptionPresent = CenterText(translator.Translate("NO_DESCRIPTION", "STEP_MODULE_LVNXG_SETTINGS"));
            mLoadingGVIInformationDescription = CenterText(translator.Translate("LOADING_LVNXGVI_INFORMATION", "STEP_MODULE_LVNXG_SETTINGS"));
            mMultipleStepsSelectedDescription = CenterText(translator.Translate("MULTIPLE_STEPS_SELECTED", "STEP_MODULE_LVNXG_SETTINGS"));
            mPictureNotAvailableDescription = CenterText(translator.Translate("PICTURE_NOT_AVAILABLE", "STEP_MODULE_LVNXG_SETTINGS"));
            mNoGVISelectedDescription = CenterText(translator.Translate("NO_LVNXGVI_SELECTED", "STEP_MODULE_LVNXG_SETTINGS"));
            mSelectGVIDescription = CenterText(translator.Translate("SELECT_LVNXGVI", "STEP_MODULE_LVNXG_SETTINGS"));
            mNoParameterSelectedDescription = CenterText(translator.Translate("NO_PARAMETER_SELECTED", "STEP_MODULE_LVNXG_SETTINGS"));
            mNoParameterDescriptionPresent = CenterText(translator.Translate("NO_PARAMETER_DESCRIPTION", "STEP_MODULE_LVNXG_SETTINGS"));
            // Each pane gets one non-clickable header column, 500 wide, above its browser.
            mGVIDescriptionPropertyPanelControl.Columns.Add(translator.Translate("LVNXGVI_DESCRIPTION", "STEP_MODULE_LVNXG_SETTINGS"), 500, false, 0);
            mParameterDescriptionPropertyPanelControl.Columns.Add(translator.Translate("PARAMETER_DESCRIPTION", "STEP_MODULE_LVNXG_SETTINGS"), 500, false, 0);
            // Panel1 holds the parameter description controls, so dialog mode shows only the
            // module pane.
            mHelpSplitContainer.Panel1Collapsed = isDialogMode;
            mIsDialogMode = isDialogMode;
            mInitialized = true;
        }


        /// <summary>
        /// An empty description still produces a full page with the name and picture, and places
        /// the no-description message in the data block.
        /// </summary>
        private string FormatGVIDescription(string value)
        {
            string description = String.Empty;
            if(!String.IsNullOrEmpty(value))
            {
                description = GetHTMLPage(value);
            }
            else
            {
                description = GetHTMLPage(mNoDescriptionPresent);
            }

            return description;
        }

        /// <summary>
        /// Chooses the first case that applies: loading, then multiple steps, then no module
        /// selected, then the real description.
        /// </summary>
        private void GenerateGVIDescriptionHTMLPage()
        {
            if(mInitialized)
            { 
                string documentText = String.Empty;

                if (mLoadingGVIInformation)
                {
                    documentText = mLoadingGVIInformationDescription;

                }
                else if(mMultipleStepsSelected)
                {
                    documentText = mMultipleStepsSelectedDescription;
                }
                else if(mNoGVISelected)
                {
                    // Dialog mode shows a prompt to select a module instead of the plain
                    // no-selection message.
                    if(mIsDialogMode)
                    {
                        documentText = mSelectGVIDescription;
                    }
                    else
                    {
                        documentText = mNoGVISelectedDescription;
                    }
                    
                }
                else
                {
                    // The only branch that builds a full page with the name and picture; the
                    // others write a bare centred fragment.
                    documentText = FormatGVIDescription(GVIDescription);

                }

                WriteHTML(mGVIDescriptionImageWebBrowser, documentText);
            }
        }


        /// <summary>
        /// Stored inverted in mNoParameterSelected; assigning it rebuilds the parameter pane
        /// immediately.
        /// </summary>
        internal bool ParameterSelected
        {
            get { return !mNoParameterSelected; }
            set
            {
                mNoParameterSelected = !value;
                 GenerateParameterDescriptionHTMLPage();
            }
        }

        internal string ParameterDescription
        {
            get { return mParameterDescription; }
            set
            {
                mParameterDescription = value;
                GenerateParameterDescriptionHTMLPage();
            }
        }

        /// <summary>
        /// Follows the same order as the module pane, but has no dialog-mode branch and never shows
        /// the name or picture.
        /// </summary>
        private void GenerateParameterDescriptionHTMLPage()
        {
            if (mInitialized)
            {
                string documentText = String.Empty;

                if (mLoadingGVIInformation)
                {
                    documentText = mLoadingGVIInformationDescription;

                }
                else if (mMultipleStepsSelected)
                {
                    documentText = mMultipleStepsSelectedDescription;
                }
                else if (mNoParameterSelected)
                {
                    documentText = mNoParameterSelectedDescription;
                }
                else
                {
                    documentText = FormatParameterDescription(ParameterDescription);
                }
                WriteHTML(mParameterDescriptionWebBrowser, documentText);
            }

        }

        /// <summary>
        /// An empty value gives the centred no-description message; otherwise the value is wrapped
        /// in a page body without encoding, so it renders as HTML.
        /// </summary>
        private string FormatParameterDescription(string value)
        {
            string parameterDescription = String.Empty;
            if(String.IsNullOrEmpty(value))
            {
                parameterDescription = mNoParameterDescriptionPresent;
            }
            else
            {
                parameterDescription = String.Format(@"<html>
                                                    <body style=""overflow: auto;padding:0;margin:0;font-size:12px;font-family: Segoe UI"">
                                                        {0}
                                                    </body>
                                                </html>", value);
            }

            return parameterDescription;
        }

        /// <summary>
        /// Runs after each load, including the about:blank step in WriteHTML, so the settings are
        /// reapplied to every new page.
        /// </summary>
        private void mParameterDescriptionWebBrowser_Navigated(object sender, WebBrowserNavigatedEventArgs e)
        {
            SetWebBrowserPorperties(mParameterDescriptionWebBrowser);
        }

        private void mGVIDescriptionImageWebBrowser_Navigated(object sender, WebBrowserNavigatedEventArgs e)
        {
            SetWebBrowserPorperties(mGVIDescriptionImageWebBrowser);
        }

        /// <summary>
        /// Each property is written only while it is still true, so repeated navigations do not
        /// reassign values that are already false.
        /// </summary>
        private static void SetWebBrowserPorperties(WebBrowser webBrowser)
        {
            if (webBrowser.AllowWebBrowserDrop)
                webBrowser.AllowWebBrowserDrop = false;
            if (webBrowser.ScrollBarsEnabled)
                webBrowser.ScrollBarsEnabled = false;
        }

        #region Component Designer generated code
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary> 
        /// Required method for Designer support 
        /// </summary>
        private void InitializeComponent()
        {
            this.mHelpSplitContainer = new NationalInstruments.TestStand.SeqEdit.Support.TSSplitContainer();
            this.mParameterDescriptionWebBrowser = new System.Windows.Forms.WebBrowser();
            this.mParameterDescriptionPropertyPanelControl = new NationalInstruments.TestStand.SeqEdit.Support.PropertyPanelControl();
            this.mGVIDescriptionImageWebBrowser = new System.Windows.Forms.WebBrowser();
            this.mGVIDescriptionPropertyPanelControl = new NationalInstruments.TestStand.SeqEdit.Support.PropertyPanelControl();
            ((System.ComponentModel.ISupportInitialize)(this.mHelpSplitContainer)).BeginInit();
            this.mHelpSplitContainer.Panel1.SuspendLayout();
            this.mHelpSplitContainer.Panel2.SuspendLayout();
            this.mHelpSplitContainer.SuspendLayout();
            this.SuspendLayout();
            // 
            // mHelpSplitContainer
            // 
            this.mHelpSplitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mHelpSplitContainer.Location = new System.Drawing.Point(0, 0);
            this.mHelpSplitContainer.Margin = new System.Windows.Forms.Padding(0);
            this.mHelpSplitContainer.Name = "mHelpSplitContainer";
            // 
            // mHelpSplitContainer.Panel1
            // 
            this.mHelpSplitContainer.Panel1.Controls.Add(this.mParameterDescriptionWebBrowser);
            this.mHelpSplitContainer.Panel1.Controls.Add(this.mParameterDescriptionPropertyPanelControl);
            // 
            // mHelpSplitContainer.Panel2
            // 
            this.mHelpSplitContainer.Panel2.Controls.Add(this.mGVIDescriptionImageWebBrowser);
            this.mHelpSplitContainer.Panel2.Controls.Add(this.mGVIDescriptionPropertyPanelControl);
            this.mHelpSplitContainer.Size = new System.Drawing.Size(318, 236);
            this.mHelpSplitContainer.SplitterDistance = 124;
            this.mHelpSplitContainer.SplitterWidth = 1;
            this.mHelpSplitContainer.TabIndex = 15;
            // 
            // mParameterDescriptionWebBrowser
            // 
            this.mParameterDescriptionWebBrowser.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.mParameterDescriptionWebBrowser.IsWebBrowserContextMenuEnabled = false;
            this.mParameterDescriptionWebBrowser.Location = new System.Drawing.Point(3, 23);
            this.mParameterDescriptionWebBrowser.Margin = new System.Windows.Forms.Padding(0);
            this.mParameterDescriptionWebBrowser.MinimumSize = new System.Drawing.Size(20, 20);
            this.mParameterDescriptionWebBrowser.Name = "mParameterDescriptionWebBrowser";
            this.mParameterDescriptionWebBrowser.ScriptErrorsSuppressed = true;
            this.mParameterDescriptionWebBrowser.Size = new System.Drawing.Size(119, 211);
            this.mParameterDescriptionWebBrowser.TabIndex = 0;
            this.mParameterDescriptionWebBrowser.Navigated += new System.Windows.Forms.WebBrowserNavigatedEventHandler(this.mParameterDescriptionWebBrowser_Navigated);
            this.mParameterDescriptionWebBrowser.Navigating += new System.Windows.Forms.WebBrowserNavigatingEventHandler(this.mParameterDescriptionWebBrowser_Navigating);
            // 
            // mParameterDescriptionPropertyPanelControl
            // 
            this.mParameterDescriptionPropertyPanelControl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.mParameterDescriptionPropertyPanelControl.AutomaticStateHandling = false;
            this.mParameterDescriptionPropertyPanelControl.BackColor = System.Drawing.SystemColors.Window;
            this.mParameterDescriptionPropertyPanelControl.FullRowSelect = true;
            this.mParameterDescriptionPropertyPanelControl.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.mParameterDescriptionPropertyPanelControl.Location = new System.Drawing.Point(1, 0);
            this.mParameterDescriptionPropertyPanelControl.Name = "mParameterDescriptionPropertyPanelControl";
            this.mParameterDescriptionPropertyPanelControl.ScrollPosition = new System.Drawing.Point(0, 0);
            this.mParameterDescriptionPropertyPanelControl.Size = new System.Drawing.Size(122, 236);
            this.mParameterDescriptionPropertyPanelControl.TabIndex = 7;
            // 
            // mGVIDescriptionImageWebBrowser
            // 
            this.mGVIDescriptionImageWebBrowser.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.mGVIDescriptionImageWebBrowser.IsWebBrowserContextMenuEnabled = false;
            this.mGVIDescriptionImageWebBrowser.Location = new System.Drawing.Point(2, 23);
            this.mGVIDescriptionImageWebBrowser.Margin = new System.Windows.Forms.Padding(3, 0, 3, 0);
            this.mGVIDescriptionImageWebBrowser.MinimumSize = new System.Drawing.Size(20, 20);
            this.mGVIDescriptionImageWebBrowser.Name = "mGVIDescriptionImageWebBrowser";
            this.mGVIDescriptionImageWebBrowser.ScriptErrorsSuppressed = true;
            this.mGVIDescriptionImageWebBrowser.Size = new System.Drawing.Size(187, 211);
            this.mGVIDescriptionImageWebBrowser.TabIndex = 1;
            this.mGVIDescriptionImageWebBrowser.Url = new System.Uri("", System.UriKind.Relative);
            this.mGVIDescriptionImageWebBrowser.Navigated += new System.Windows.Forms.WebBrowserNavigatedEventHandler(this.mGVIDescriptionImageWebBrowser_Navigated);
            this.mGVIDescriptionImageWebBrowser.Navigating += new System.Windows.Forms.WebBrowserNavigatingEventHandler(this.mGVIDescriptionWebBrowser_Navigating);
            // 
            // mGVIDescriptionPropertyPanelControl
            // 
            this.mGVIDescriptionPropertyPanelControl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.mGVIDescriptionPropertyPanelControl.AutomaticStateHandling = false;
            this.mGVIDescriptionPropertyPanelControl.BackColor = System.Drawing.SystemColors.Window;
            this.mGVIDescriptionPropertyPanelControl.FullRowSelect = true;
            this.mGVIDescriptionPropertyPanelControl.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.mGVIDescriptionPropertyPanelControl.Location = new System.Drawing.Point(1, 0);
            this.mGVIDescriptionPropertyPanelControl.Name = "mGVIDescriptionPropertyPanelControl";
            this.mGVIDescriptionPropertyPanelControl.ScrollPosition = new System.Drawing.Point(0, 0);
            this.mGVIDescriptionPropertyPanelControl.Size = new System.Drawing.Size(189, 236);
            this.mGVIDescriptionPropertyPanelControl.TabIndex = 7;
            // 
            // BLVHelpPaneControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.mHelpSplitContainer);
            this.Name = "BLVHelpPaneControl";
            this.Size = new System.Drawing.Size(318, 236);
            this.mHelpSplitContainer.Panel1.ResumeLayout(false);
            this.mHelpSplitContainer.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.mHelpSplitContainer)).EndInit();
            this.mHelpSplitContainer.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

    }
}
