using System;
using System.Windows.Forms;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Reflection;

using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.Interop.Controls;
using NationalInstruments.TestStand.Interop.UI;
using NationalInstruments.TestStand.Interop.UI.Support;
using NationalInstruments.TestStand.SeqEdit.Support;
using NationalInstruments.TestStand.TSUtils;
using System.Windows.Forms.Design;

using NationalInstruments.TestStand.Interop.AdapterAPI;

namespace ModuleUI
{
	/// <summary>
	/// Path control for selecting a .NET assembly, either by path or from the GAC.
	/// </summary>
	public class DotNetPathControl : PathControl, NationalInstruments.TestStand.SeqEdit.Support.TSComboBox.IComboBoxValueConverter {

		public NationalInstruments.TestStand.Interop.AdapterAPI.DotNetAdapter DotNetAdapter {
			get {
				return mDotNetAdapter;
			}
			set {
				mDotNetAdapter = value;
			}
		}

		public TSButton GacBrowseButton {
			get {
				return mGacBrowseButton;
			}
		}

		/// <summary>
		/// Determines if the given path control contains the strongName of a GAC assembly, plus has failed to locate that GAC assembly
		/// but there are other GAC assemblies of the same name.
		/// </summary>
		/// <returns></returns>
		public bool GACAssemblyNotFoundButOtherVersionExists(out string otherVersionOfAssembly) {
			otherVersionOfAssembly = null;
			DotNetAssemblyInfo assemblyInfo = this.ControlPropertyInterface.PropertyValue as DotNetAssemblyInfo;
			if (assemblyInfo != null
				&& assemblyInfo.AssemblyLocation == DotNetModuleAssemblyLocations.DotNetModuleAssemblyLocation_GAC
				&& String.IsNullOrEmpty(mGacAssemblyList.GetAssemblyShortName(assemblyInfo.AssemblyName))
				&& !string.IsNullOrEmpty(assemblyInfo.AssemblyName)) {
				// The list here is the one built during the last RenewGacList, so newly installed
				// assemblies appear only after a refresh.
				string resultingGacAssembly = mGacAssemblyList.GetUpgradedAssembly(assemblyInfo.AssemblyName);
				if (!string.IsNullOrEmpty(resultingGacAssembly)) {
					otherVersionOfAssembly = resultingGacAssembly;
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// If the path control contains the strongName of a GAC assembly that is not exactly on the system, finds another GAC item that might match,
		/// and sets the Path Control to this other value.
		/// </summary>
		public void SetToAlternateVersionOfGACAssemblyIfPossible() {
			string otherVersionOfAssembly;
			if (GACAssemblyNotFoundButOtherVersionExists(out otherVersionOfAssembly)) {
				DotNetAssemblyInfo assemblyInfo = new DotNetAssemblyInfo(otherVersionOfAssembly, DotNetModuleAssemblyLocations.DotNetModuleAssemblyLocation_GAC);
				mComboBox.SetControlValue(assemblyInfo);
			}
		}

        // The remaining classes and methods in this section are necessary to properly implement the Gac broswer button

		private GacAssemblyList mGacAssemblyList;
        private GacListBox mGacListControl;
		private DotNetPopupContainer mGacPopupContainer;
        private System.ComponentModel.IContainer components;
		private DotNetAdapter mDotNetAdapter;
        private TSButton mGacBrowseButton;
		private Point mLastMouseMoveLocation;


		#region Public Methods
        [Category("TestStand"), Browsable(true), Description("Specifies the image to use for the GAC button.")]
		public Image GacButtonImage {
			get {
				return mGacBrowseButton.Image;
			}
			set {
				mGacBrowseButton.Image = value;
			}
		}

		public DotNetPathControl() {
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

            if (!ControlExtensions.InDesignMode(this))
            {
                GacButtonImage = TSImages.ImageList.Images["NI_SequenceEditor\\StepSettings\\ni_GAC.ico"];
            }

			mComboBox.ValueConverter = this;
			// An unspecified value is a file location with an empty name, so a cleared combo box
			// still yields a DotNetAssemblyInfo for the converters.
			mComboBox.UnspecifiedValue = new DotNetAssemblyInfo(string.Empty, DotNetModuleAssemblyLocations.DotNetModuleAssemblyLocation_File);

            // create the popup container for the control that is used when the GAC tool button is clicked.
			mGacPopupContainer = new DotNetPopupContainer(mGacBrowseButton, components, mGacListControl);
        }

		public override void Initialize(ITranslator translator, ITestStandControlData initializationData) {

			// The GAC list must exist before base initialization, because the value converter
			// below uses mGacAssemblyList to turn the stored value into display text.
			mDotNetAdapter = mDotNetAdapter ?? initializationData.Engine.GetAdapterByKeyName("DotNet Adapter") as NationalInstruments.TestStand.Interop.AdapterAPI.DotNetAdapter;
			RenewGacList();			
								
			base.Initialize (translator, initializationData);
		}


		#endregion
		
		#region Component Designer generated code
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing ) {
			if( disposing ) {
				if(components != null)
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// INTERNAL METHOD
		/// Inherited classes should override this method to update the control's UI based
		/// on the current state of the control.  The base method updates the BorderVisible
		/// and BorderThickness properties based on the values of the ShowBorder, Border,
		/// ContainerAdapter, ConfigurationFlags, and ReadOnly properties.
		/// </summary>
		protected override void UpdateControlState() {
			base.UpdateControlState ();
			// disable the GAC button if this control isn't Enabled or is ReadOnly
			mGacBrowseButton.Enabled = (Enabled && !ReadOnly);
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DotNetPathControl));
			this.mGacListControl = new GacListBox();
			this.mGacBrowseButton = new TSButton();
			((System.ComponentModel.ISupportInitialize)(this.mComboBox)).BeginInit();
			this.SuspendLayout();
			// 
			// mComboBox
			// 
			this.mComboBox.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("mComboBox.OcxState")));
			// 
			// mGacListControl
			// 
			this.mGacListControl.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.mGacListControl.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.mGacListControl.IntegralHeight = false;
			this.mGacListControl.Location = new System.Drawing.Point(440, 132);
			this.mGacListControl.Name = "mGacListControl";
			this.mGacListControl.Size = new System.Drawing.Size(320, 394);
			this.mGacListControl.TabIndex = 4;
			this.mGacListControl.Visible = false;
			this.mGacListControl.TabKeyPressed += new System.EventHandler(this.mGacListControl_TabKeyPressed);
			this.mGacListControl.MouseClick += new System.Windows.Forms.MouseEventHandler(this.mGacListControl_MouseClick);
			this.mGacListControl.KeyDown += new System.Windows.Forms.KeyEventHandler(this.mGacListControl_KeyDown);
			this.mGacListControl.MouseMove += new System.Windows.Forms.MouseEventHandler(this.mGacListControl_MouseMove);
			// 
			// mGacBrowseButton
			// 
			this.mGacBrowseButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.mGacBrowseButton.Location = new System.Drawing.Point(440, 0);
			this.mGacBrowseButton.Name = "mGacBrowseButton";
			this.mGacBrowseButton.Size = new System.Drawing.Size(24, 24);
			this.mGacBrowseButton.TabIndex = 5;
			this.mGacBrowseButton.UseVisualStyleBackColor = true;
			this.mGacBrowseButton.Click += new System.EventHandler(this.mGacBrowseButton_Click);
			// 
			// DotNetPathControl
			// 
			this.Controls.Add(this.mGacListControl);
			this.Controls.Add(this.mGacBrowseButton);
			this.Name = "DotNetPathControl";
			this.Size = new System.Drawing.Size(464, 44);
			this.CalculateAbsolutePath += new PathControl.CalculateAbsolutePathDelegate(this.DotNetPathControl_CalculateAbsolutePath);
			this.Controls.SetChildIndex(this.mGacBrowseButton, 0);
			this.Controls.SetChildIndex(this.mBrowseButton, 0);
			this.Controls.SetChildIndex(this.mGacListControl, 0);
			this.Controls.SetChildIndex(this.mComboBox, 0);
			this.Controls.SetChildIndex(this.mTextBoxContainer, 0);
			((System.ComponentModel.ISupportInitialize)(this.mComboBox)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
			

		#endregion

		#region GAC list handling

		private void mGacListControl_TabKeyPressed(object sender, EventArgs e) {
			CommitGacListSelection();
			GacBrowseButton.Focus();
		}

		private static bool IsMoveKey(Keys key) {
			switch (key) {
				case Keys.PageUp:
				case Keys.PageDown:
				case Keys.End:
				case Keys.Home:
				case Keys.Left:
				case Keys.Up:
				case Keys.Right:
				case Keys.Down:
					return true;
			}
			return false;
		}

		private void mGacListControl_KeyDown(object sender, KeyEventArgs e) {
			if (e.KeyCode == Keys.Return) {
				CommitGacListSelection();
			} else if (e.KeyCode == Keys.Escape) {
				mGacPopupContainer.Hide();
			} else if (IsMoveKey(e.KeyCode)) {
				mGacListControl.ClearPartialMatch();
			}
		}

		public void CommitGacListSelection() {
			GacListItem selectedItem = mGacListControl.SelectedItem as GacListItem;
			if (selectedItem == null) {
				return;
			}
			DotNetAssemblyInfo assemblyInfo = new DotNetAssemblyInfo(selectedItem.StrongName, DotNetModuleAssemblyLocations.DotNetModuleAssemblyLocation_GAC);
			mComboBox.SetControlValue(assemblyInfo);
			mGacPopupContainer.Hide();
		}

		private void mGacListControl_MouseClick(object sender, MouseEventArgs e) {
			CommitGacListSelection();
		}

		/// <summary>
		/// MouseMove can repeat without any real movement. Acting only on a changed position keeps
		/// the hover selection from overriding keyboard navigation.
		/// </summary>
		private void mGacListControl_MouseMove(object sender, MouseEventArgs e) {
			if (mLastMouseMoveLocation != e.Location) {
				mLastMouseMoveLocation = e.Location;
				int index = mGacListControl.IndexFromPoint(e.Location);
				// IndexFromPoint returns -1 below the last item, which clears the selection.
				if (index != mGacListControl.SelectedIndex) {
					mGacListControl.SelectedIndex = index;
					mGacListControl.ClearPartialMatch();
				}
			}
		}

		private void RenewGacList() {
			mGacListControl.Clear();
			mGacAssemblyList = new GacAssemblyList(mDotNetAdapter.GetGACAssemblyStrongNames(), mGacListControl, mGacPopupContainer);
		}

		private void DotNetPathControl_CalculateAbsolutePath(ref string absolutePath, ref string absolutePathLabel) {
			// A relative path that matches a short name is shown as the full strong name. File
			// paths are left for the base control to resolve.
			if (mGacAssemblyList.Contains(RelativePath)) {
				absolutePathLabel = absolutePath = mGacAssemblyList[RelativePath];
			}
		}

		private void mGacBrowseButton_Click(object sender, EventArgs e) {
			if (ConfirmEditable()) {
				RenewGacList();
				// The first point is the button's bottom right corner, for dropping down. The
				// second is its top left corner, for dropping up when there is no room below.
				mGacPopupContainer.Show(mGacBrowseButton.PointToScreen(new Point(mGacBrowseButton.Width, mGacBrowseButton.Height)), mGacBrowseButton.PointToScreen(new Point(0, 0)));
				mGacListControl.Focus();
				// Preselects the current value only when it is a GAC assembly whose exact strong
				// name is still listed.
				if (mComboBox.SelectedItemValue is DotNetAssemblyInfo) {
					DotNetAssemblyInfo assemblyInfo = mComboBox.SelectedItemValue as DotNetAssemblyInfo;
					if (assemblyInfo.AssemblyLocation == DotNetModuleAssemblyLocations.DotNetModuleAssemblyLocation_GAC) {
						// select the current assembly in the list
						foreach (GacListItem item in mGacListControl.Items) {
							if (item.StrongName == assemblyInfo.AssemblyName) {
								mGacListControl.SelectedItem = item;
								return;
							}
						}
					}
				}
			}
		}

		#endregion

		#region IComboBoxValueConverter Members

		public object ConvertComboBoxItemToPropertyValue(NationalInstruments.TestStand.Interop.Controls.TSComboBoxItem item) {
			return ConvertComboBoxTextToPropertyValue(item.Text);
		}

		/// <summary>
		/// Text that matches a short name becomes a GAC reference to its strong name. Any other
		/// text, including a typed strong name, is treated as a file path.
		/// </summary>
		public object ConvertComboBoxTextToPropertyValue(string comboText) {
			DotNetAssemblyInfo assemblyInfo = null;
			if (mGacAssemblyList.Contains(comboText)) {
				assemblyInfo = new DotNetAssemblyInfo(mGacAssemblyList[comboText], DotNetModuleAssemblyLocations.DotNetModuleAssemblyLocation_GAC);
			} else {
				assemblyInfo = new DotNetAssemblyInfo(comboText, DotNetModuleAssemblyLocations.DotNetModuleAssemblyLocation_File);
			}
			return assemblyInfo;
		}

		public bool ComparePropertyValueToComboBoxItem(object propertyValue, NationalInstruments.TestStand.Interop.Controls.TSComboBoxItem item, bool caseSensitive) {
			// Always false, so no combo box item is ever treated as matching a property value.
			return false;
		}

		public string ConvertPropertyValueToString(object propertyValue) {
			string result;
			DotNetAssemblyInfo assemblyInfo = propertyValue as DotNetAssemblyInfo;
			if (assemblyInfo.AssemblyLocation == DotNetModuleAssemblyLocations.DotNetModuleAssemblyLocation_GAC) {
				string shortName = mGacAssemblyList.GetAssemblyShortName(assemblyInfo.AssemblyName);
				// A GAC strong name that is no longer installed is shown in full, so the user can
				// still see what is referenced. An empty name shows as the empty short name.
				if (string.IsNullOrEmpty(shortName) && !string.IsNullOrEmpty(assemblyInfo.AssemblyName)) {
					result = assemblyInfo.AssemblyName;
				} else {
					result = shortName;
				}
			} else {
				result = assemblyInfo.AssemblyName;
			}
			return result;
		}

		#endregion
	}

        /// <summary>
        /// This control class overrides System.Windows.Forms.ListBox in order to provide the GAC browser button functionality.
        /// The primary reason for this is to provide GAC name matching functionality, due to the extremely long names common to GAC items.
        /// GacListBox provides the partial match name functionality that allows the user to type a few characters into the list control
        /// in a similar way to IntelliSense, and navigate to the appropriate assembly. The assembly is then selected by pressing enter,
        /// tab, or clicking on it with the mouse.
        /// </summary>
        public class GacListBox : System.Windows.Forms.ListBox {
		    public GacListBox() {
        }

        #region Partial String Searching Management

        private string mPartialMatch = "";

        #region Event definitions
        /// <summary>
        /// Raised when the control receives the tab keypress.
        /// </summary>
        public event EventHandler TabKeyPressed;
        #endregion

        #region Overridden protected ListBox methods

        /// <summary>
        /// Printable characters are reported as non-input so they reach ProcessDialogChar, where
        /// they extend the type-ahead match instead of triggering the list box's own first-letter
        /// search.
        /// </summary>
        protected override bool IsInputChar(char charCode) {
            if (Char.IsControl(charCode)) {
                return base.IsInputChar(charCode);
            }
            return false;
        }

		/// <summary>
		/// Tab is consumed and raised as TabKeyPressed. Backspace shortens the match, and if the
		/// shorter prefix no longer matches any item, the match is cleared completely.
		/// </summary>
		protected override bool ProcessDialogKey(Keys keyData) {
			KeyEventArgs e = new KeyEventArgs(keyData);
			if (e.KeyCode == System.Windows.Forms.Keys.Tab) {
				if (this.TabKeyPressed != null) {
					this.TabKeyPressed(this, EventArgs.Empty);
				}
			} else
				if (e.KeyCode == System.Windows.Forms.Keys.Back) {
					// backspace
					// Remove last letter from match string, find compare,
					// and update match string if compare successful.
					if (mPartialMatch.Length > 0) {
						string newMatch = mPartialMatch.Substring(0, mPartialMatch.Length - 1);
						int index = this.FindString(newMatch);
						if (index >= 0) {
							this.SelectedIndex = index;
						} else {
							newMatch = "";
						}
						UpdatePartialMatch(newMatch);
					} else {
						System.Media.SystemSounds.Beep.Play();
					}
				} else {
					return base.ProcessDialogKey(keyData);
				}
			return true;
        }

		protected override bool ProcessDialogChar(char charCode) {
			// This method allows us to respond to a dialog char without requiring the
			// control to have the focus
			if (!Char.IsControl(charCode)) {
				// FindString is a case-insensitive prefix search from the top of the list. A
				// character that matches nothing is rejected with a beep, and the match stays
				// unchanged.
				string newMatch = mPartialMatch + charCode;
				int index = this.FindString(newMatch);
				if (index >= 0) {
					this.SelectedIndex = index;
					UpdatePartialMatch(newMatch);
				} else {
					System.Media.SystemSounds.Beep.Play();
				}
			} else {
				return base.ProcessDialogChar(charCode);
			}
			return true;
		}
		
		protected override void OnDrawItem(DrawItemEventArgs e) {
		    e.DrawBackground();
		    if (e.Index < 0) {
			    e.DrawFocusRectangle();
			    return;
		    }
		    using (Brush textBrush = new SolidBrush(e.ForeColor)) {
			    var text = this.Items[e.Index].ToString();
			    // Bold is drawn only on the selected row, and only when its text really starts
			    // with the match. The case-insensitive check mirrors FindString.
			    if (mPartialMatch.Length > 0 && this.SelectedIndex == e.Index &&
				    text.IndexOf(mPartialMatch, StringComparison.OrdinalIgnoreCase) == 0) {
				    // draw the matching portion in bold
				    string boldPart = text.Substring(0, mPartialMatch.Length);
				    SizeF boldSize;
				    using (Font boldFont = new Font(e.Font, FontStyle.Bold)) {
					    e.Graphics.DrawString(boldPart, boldFont, textBrush, e.Bounds);
					    // The measured width of the bold prefix decides where the regular-weight
					    // remainder starts, so both parts read as one string.
					    boldSize = e.Graphics.MeasureString(boldPart, boldFont, e.Bounds.Width);
				    }
				    RectangleF boldBounds = e.Bounds;
				    boldBounds.X += boldSize.Width;
				    boldBounds.Width -= boldSize.Width;
				    var remainder = text.Substring(mPartialMatch.Length);
				    e.Graphics.DrawString(remainder, e.Font, textBrush, boldBounds);
			    } else {
				    e.Graphics.DrawString(text, e.Font, textBrush, e.Bounds);
			    }
			    e.DrawFocusRectangle();
		    }
		}
		
		#endregion
		
		
		/// <summary>
		/// Causes any partial-match data to be discarded. It does not change the value of the drop down list.
		/// This should be called whenever the drop down list opens or closes.
		/// </summary>
		public void ClearPartialMatch() {
			if (mPartialMatch.Length > 0) {
				UpdatePartialMatch(string.Empty);
			}
		}

		/// <summary>
		/// Clears the item list of this control
		/// </summary>
		public void Clear() {
			ClearPartialMatch();
			this.Items.Clear();
		}

		

	    /// <summary>
	    /// Invalidating the list redraws the bold prefix whenever the match changes.
	    /// </summary>
	    private void UpdatePartialMatch(string newMatch) {
		    mPartialMatch = newMatch;
		    this.Invalidate();
	    }
	
	    #endregion

    	}


        /// <summary>
        /// Stores a data structure of all installed assemblies in the GAC on the system, and provides methods for finding an assembly
        /// based on a string.  The data structure maps the short display names to the strong names.
        /// </summary>
        public class GacAssemblyList {
	        private Dictionary<string, string> mGacAssemblyList = new Dictionary<string, string>();
            /// <summary>
            /// Builds one list item per strong name, grouped by the text before the first comma,
            /// and sizes the popup so every item fits without horizontal scrolling. Items are added
            /// to the list box group by group, in dictionary enumeration order.
            /// </summary>
            public GacAssemblyList (string[] gacList, System.Windows.Forms.ListBox controlToPopulate, DotNetPopupContainer containerToSize) {
		        Dictionary<string, List<GacListItem>> itemsLookup = new Dictionary<string, List<GacListItem>>();
		        // preliminary sort
		        float requiredControlHeight = 0;
		        for (int i = 0; i < gacList.Length; i++) {
			        string[] parameters = gacList[i].Split(',');
			        if (!itemsLookup.ContainsKey(parameters[0])) {
				        itemsLookup.Add(parameters[0], new List<GacListItem>());
			        }
			        GacListItem newItem = new GacListItem(gacList[i]);
			        // The group key comes from parameters[0] and the item's AssemblyName from the
			        // same first comma field, so the lookup always hits the list created just
			        // above.
			        itemsLookup[newItem.AssemblyName].Add(newItem);
			        // Height grows by one ItemHeight per strong name; with 40 assemblies and
			        // ItemHeight 13 the list needs 520 pixels before borders are added.
			        requiredControlHeight += controlToPopulate.ItemHeight;
		        }
		        int maximumItemWidth = 0;
		        using (Graphics graphics = controlToPopulate.CreateGraphics())
		        {
			        foreach (var pair in itemsLookup) {
				        PopulateShortNames(pair.Value);
				        foreach (var item in pair.Value) {
                           int itemWidth = (int)TextRenderer.MeasureText(item.ShortName, controlToPopulate.Font).Width;
                            if (itemWidth > maximumItemWidth) {
						         maximumItemWidth = itemWidth;
					        }
					        controlToPopulate.Items.Add(item);
				        }
			        }
		        }
		        // Width is the widest short name plus both frame borders plus room for the
		        // vertical scroll bar, so the longest name is never clipped when the list scrolls.
		        containerToSize.Width = (int)maximumItemWidth + 2 * SystemInformation.FrameBorderSize.Width + SystemInformation.VerticalScrollBarWidth;
		        containerToSize.Height = (int)requiredControlHeight + 2 * SystemInformation.FrameBorderSize.Height;
		        // The padded border metric is added on both sides in each direction, which
		        // accounts for the extra frame padding of the sizable tool window.
		        int paddedBorder = 2 * Win32Interop.WindowsFunction.GetSystemMetrics(Win32Interop.WindowsFunction.SystemMetric.SM_CXPADDEDBORDER);
		        containerToSize.Width += paddedBorder;
		        containerToSize.Height += paddedBorder;
	        }

	        public bool Contains(string key) {
		        return mGacAssemblyList.ContainsKey(key);
	        }

	        /// <summary>
	        /// This is a linear reverse lookup from strong name to short name. It returns an empty
	        /// string when the strong name is not installed, and callers treat that as "not found".
	        /// </summary>
	        public string GetAssemblyShortName(string strongName) {
		        string shortName = string.Empty;
		        foreach (var pair in mGacAssemblyList) {
			        if (pair.Value == strongName){
				        shortName = pair.Key;
				        break;
			        }
		        }
		        return shortName;
	        }

	        /// <summary>
	        /// Returns the highest-version strong name whose simple name matches, or an empty
	        /// string if none does. Any version qualifies, including one older than the one
	        /// requested.
	        /// </summary>
	        public string GetUpgradedAssembly(string strongName) {
		        AssemblyName inputAssembly = new AssemblyName(strongName);
		        AssemblyName foundAssembly = null;
		        string foundStrongName = string.Empty;
		        foreach (string sn in mGacAssemblyList.Values) {
			        AssemblyName testAssembly = new AssemblyName(sn);
			        if (testAssembly.Name == inputAssembly.Name) {
				        // If two entries have the same version, the first one enumerated wins
				        // because the comparison is strict.
				        if (foundAssembly == null || testAssembly.Version > foundAssembly.Version) {
					        foundAssembly = testAssembly;
					        foundStrongName = sn;
				        }
			        }
		        }
		        return foundStrongName;
	        }
	        public string this[string shortName] {
		        get {
			        return mGacAssemblyList[shortName];
		        }
	        }

	        private void PopulateShortNames(List<GacListItem> gacListItems) {
		        if (gacListItems.Count == 1) {
			        gacListItems[0].ShortName = string.Format("{0}({1})", gacListItems[0].AssemblyName, gacListItems[0]["Version"]);
			        // Dictionary.Add throws on a duplicate key, so two strong names that produce
			        // the same short name would make construction fail.
			        mGacAssemblyList.Add(gacListItems[0].ShortName, gacListItems[0].StrongName);
			        return;
		        }

		        // Build a two-dimensional data structure that stores every property key/value pair in the list
		        Dictionary<string, List<string>> assemblyProperties = new Dictionary<string, List<string>>();
		        Dictionary<string, bool> propertyValueIsCommon = new Dictionary<string, bool>();

		        foreach (var item in gacListItems) {
			        string[] assemblyParams = item.StrongName.Split(',');
			        foreach (string pair in assemblyParams) {
				        string[] keyValuePair = pair.Split('=');
				        // length should be 2, unless the assembly name is empty
				        if (keyValuePair.Length == 2) {
					        keyValuePair[0] = keyValuePair[0].Trim();
					        if (!assemblyProperties.ContainsKey(keyValuePair[0])) {
						        assemblyProperties.Add(keyValuePair[0], new List<string>());
					        }
					        assemblyProperties[keyValuePair[0]].Add(keyValuePair[1]);
				        }
			        }
		        }

		        // do a pre-render to find out what properties are common to all items
		        foreach (var property in assemblyProperties) {
			        bool isCommon = true;
			        // A property that some items lack has fewer values than items and counts as
			        // not common, so it is shown for the items that have it.
			        if (property.Value.Count == gacListItems.Count) {
				        // Does every item have the same value for this property
				        string commonValue = property.Value[0];
				        foreach (string value in property.Value) {
					        if (commonValue != value) {
						        isCommon = false;
						        break;
					        }
				        }
			        } else {
				        isCommon = false;
			        }

			        propertyValueIsCommon.Add(property.Key, isCommon);
		        }
		        // Generate string values for this list

		        foreach (var item in gacListItems) {
			        string[] assemblyParams = item.StrongName.Split(',');

				        // The short name always begins with the assembly name and version. Version
				        // is skipped in the loop below so it never appears twice.
				        item.ShortName = item.AssemblyName + "(" + item["Version"];
				        // Cycle through the parameters, not including the first one (which contains the assembly name)
				        for (int i = 1; i < assemblyParams.Length; i++) {
					        string[] pair = assemblyParams[i].Split('=');
					        pair[0] = pair[0].Trim();
					        // This indexer throws if a key here was not recorded above, which
					        // happens when the fragment had no "key=value" shape.
					        if (pair[0] != "Version" && !propertyValueIsCommon[pair[0]]) {
						        item.ShortName = item.ShortName + ", " + pair[1];
					        }
				        }
				        item.ShortName += ")";
				        // The short name is the dictionary key used by the combo box text, so
				        // whatever is appended here also becomes what a user must type to reach
				        // the assembly.
				        mGacAssemblyList.Add(item.ShortName, item.StrongName);
		        }
	        }
        }

        /// <summary>
        /// Contains the short name, long name, and properties of GAC assemblies.  Utilized by the GAC browser button included
        /// within the DotNetPathControl.
        /// </summary>
        public class GacListItem {

	        private Dictionary<string, string> mAssemblyProperties = new Dictionary<string, string>(); 
	        private string mName;
	        private string mStrongName;
	        private string mShortName;

	        public string AssemblyName {
		        get {
			        return mName;
		        }
	        }

	        public string this[string key] {
		        get {
			        return mAssemblyProperties[key];
		        }
	        }
	        public string StrongName {
		        get {
			        return mStrongName;
		        }
	        }
	        public string ShortName {
		        get {
			        return mShortName;
		        }
		        set {
			        mShortName = value;
		        }
	        }

	        public override string ToString() {
		        return ShortName;
	        }

	        /// <summary>
	        /// Every comma field after the first must be "key=value" and a Version key must be
	        /// present. Otherwise the indexers below throw, because the split has no second element
	        /// or the dictionary has no Version entry.
	        /// </summary>
	        public GacListItem(string strongName) {
		        string[] assemblyParams = strongName.Split(',');
		        mStrongName = strongName;
		        mShortName = assemblyParams[0];
		        mName = assemblyParams[0];
		        // the ShortName must start with the assembly name.
		        mShortName += "(";
		        for (int i = 1; i < assemblyParams.Length; i++) {
			        string[] keyValue = assemblyParams[i].Split('=');
			        mAssemblyProperties.Add(keyValue[0].Trim(), keyValue[1]);
		        }
		        mShortName += mAssemblyProperties["Version"] + ")";
	        }
        }

        /// <summary>
        /// Represents a .NET API entry, as needed by both the IDotNetModule and the TestStand PathControl control.
        /// </summary>
        public class DotNetAssemblyInfo {
	        private string mAssemblyName;
	        private DotNetModuleAssemblyLocations mAssemblyLocation;

	        public string AssemblyName {
		        get {
			        return mAssemblyName;
		        }
		        set {
			        mAssemblyName = value;
		        }
	        }
	        public DotNetModuleAssemblyLocations AssemblyLocation {
		        get {
			        return mAssemblyLocation;
		        }
		        set {
			        mAssemblyLocation = value;
		        }
	        }

	        public DotNetAssemblyInfo(string assemblyName, DotNetModuleAssemblyLocations assemblyLocation) {
		        mAssemblyLocation = assemblyLocation;
		        mAssemblyName = assemblyName;
	        }

	        public override bool Equals(object obj) {
		        if (obj == null || this.GetType() != obj.GetType()) {
			        return false;
		        }
		        DotNetAssemblyInfo compareObj = (DotNetAssemblyInfo)obj;
		        return ( this.mAssemblyLocation == compareObj.AssemblyLocation && this.mAssemblyName == compareObj.AssemblyName);
	        }

	        // used to determine if a property has changed
	        public override int GetHashCode() {
		        // Equal values give equal hashes because both fields take part. A null
		        // AssemblyName throws here.
		        return this.mAssemblyName.GetHashCode() ^ this.mAssemblyLocation.GetHashCode();
	        }
        }

        /// <summary>
        /// Implements an IPropertySpecifier for dealing with .NET assembly locations.  Generally only used from within 
        /// the Dot Net Custom Data Type
        /// </summary>
        public class DotNetPathPropertySpecifier : DotNetModulePropertySpecifier, IPropertySpecifier {

	        public DotNetPathPropertySpecifier() : base("TS.SData.AssemblyLocation", new string[]{"TS.SData.AssemblyPath"} ) {
		
	        }

	        #region IPropertySpecifier Members

	        public object GetValue(object rootProperty) {
		        string assemblyString;
		        DotNetModuleAssemblyLocations location;
		        // The two assignments below repeat what the constructor has already set.
		        GetDotNetModule(rootProperty).GetAssembly(out location, out assemblyString);
                DotNetAssemblyInfo data = new DotNetAssemblyInfo(assemblyString, location);
		        data.AssemblyLocation = location;
		        data.AssemblyName = assemblyString;
		        return data;
	        }

	        public void SetValue(object rootProperty, object newValue) {
		        DotNetAssemblyInfo assemblyInfo = (DotNetAssemblyInfo)newValue;
		        GetDotNetModule(rootProperty).SetAssembly(assemblyInfo.AssemblyLocation, assemblyInfo.AssemblyName);
	        }

	        public bool IsEditable(object rootProperty) {
		        return IsPropertyEditable(rootProperty);
	        }

	        public object GetDefaultValue(object rootProperty) {
		        return this.GetValue(rootProperty);
	        }

	        public object GetStateForUndo(object rootProperty) {
		        return this.GetValue(rootProperty);
	        }

	        public void RestoreStateForUndo(object rootProperty, object stateObject) {
		        this.SetValue(rootProperty, stateObject);
	        }
	        #endregion
        }


        public class DotNetPopupContainer : System.ComponentModel.Component {
            #region DotNetPopupContainerCtrl class
		    private class DotNetPopupContainerCtrl : Form {

			    public bool ContainedControlFocused {
				    get {
					    return this.Controls[0].Focused;
				    }
			    }

			    private int mItemHeight;
			    public DotNetPopupContainerCtrl(System.Windows.Forms.Control controlToShow) {
				    Controls.Add(controlToShow);
				    controlToShow.Show();
				    controlToShow.Dock = DockStyle.Fill;
				    // Get the item height for ListBoxes (if appropriate), so we can round the height as needed.
				    mItemHeight = -1;
				    System.Windows.Forms.ListBox sourceListBox = controlToShow as System.Windows.Forms.ListBox;
				    if (sourceListBox != null) {
					    mItemHeight = sourceListBox.ItemHeight;
					    ClientSize = new Size(ClientSize.Width, controlToShow.Height);
				    }
				    
				    ShowInTaskbar = false;
				    ControlBox = false;
				    FormBorderStyle = FormBorderStyle.SizableToolWindow;
				    StartPosition = FormStartPosition.Manual;
				    SetStyle(ControlStyles.Selectable, false);
				    TopMost = true;
			    }

			    private int RoundToItemHeightMultiple(int height) {
				    // Integer division rounds down to a whole number of rows, so 100 with a row
				    // height of 13 gives 91. This throws if mItemHeight is 0.
				    return height / mItemHeight * mItemHeight;
			    }

			    protected override void OnSizeChanged(EventArgs e) {
    				base.OnSizeChanged (e);
			    }

			    public void SetLocation(Point dropDownPoint, Point dropUpPoint) {
				    Point location = dropDownPoint;
				    // Raises the popup by 2 pixels so it overlaps the button edge.
				    location.Y -= 2;

				    Rectangle boundaryRectangle = Screen.FromPoint(location).WorkingArea;

				    // Drop-down is tried first, then drop-up. If neither fits, the popup takes the
				    // larger side and shrinks its height to that space.
				    if( location.Y + Height > boundaryRectangle.Bottom ) {
					    // It would go off the bottom of the screen in drop-down position.
					    // Move it to drop-up position if it will fit, otherwise to the largest
					    // area of the available drop-down/up areas.
					    location.Y = dropUpPoint.Y - Height;
					    if( location.Y < boundaryRectangle.Top ) {
						    // It would go off the top of the screen in drop-up position.  Use the larger
						    // of the two areas and modify the height of this dropdown accordingly.
						    int dropUpArea = dropUpPoint.Y - boundaryRectangle.Top;
						    int dropDownArea = boundaryRectangle.Bottom - dropDownPoint.Y;
						    if( dropUpArea > dropDownArea ) {
							    location.Y = boundaryRectangle.Top;
							    Height = dropUpPoint.Y - location.Y;
						    } else {
							    location.Y = dropDownPoint.Y;
							    Height = boundaryRectangle.Bottom - dropDownPoint.Y;	
						    }
					    }
				    }
				    // make sure we're not too wide
				    if (Width > boundaryRectangle.Width) {
					    Width = boundaryRectangle.Width;
				    }
				    // A popup starting past the left edge is pulled back in. Only then is the
				    // right edge checked, and width was already capped to the screen.
				    if (location.X < boundaryRectangle.Left) {
					    location.X = boundaryRectangle.Left;
				    } else {
					    // make sure that the right edge doesn't go off the boundary, if our control is wider than from the right
					    // edge of the screen to the left edge of the PathControl.
					    if (location.X + Width > boundaryRectangle.Right) {
						    location.X = boundaryRectangle.Right - Width;
					    }
				    }

				    if (Location != location) {
					    Location = location;
    					
				    }
			    }

			    public void Show(Point dropDownPoint, Point dropUpPoint) {
				    SetLocation(dropDownPoint, dropUpPoint);

				    if (!Visible) {
					    this.Show();
				    }
			    }

		    }
		    #endregion
		    #region DotNetPopupContainer members
		    private DotNetPopupContainerCtrl mPopup;
		    private Control mOwner;
		    private Point mOwnerPoint;
		    private Timer mPopupRelocationTimer;		

		    private System.ComponentModel.IContainer components;

		    public DotNetPopupContainer(Control owner, System.ComponentModel.IContainer container, Control controlToShow) {
				    container.Add(this);

				    // The timer polls every 100 ms so that moving the owner window also moves the
				    // popup by the same amount, while the popup is shown.
				    mPopupRelocationTimer = new Timer(container);
				    mPopupRelocationTimer.Enabled = false;
				    mPopupRelocationTimer.Interval = 100; // milliseconds
				    mPopupRelocationTimer.Tick += new EventHandler(this.mPopupRelocationTimer_Tick);

				    mOwner = owner;
				    mOwnerPoint = owner.PointToScreen(owner.Location);
				    mPopup = new DotNetPopupContainerCtrl(controlToShow);
				    mPopup.ResizeEnd += new EventHandler(mPopup_ResizeEnd);
				    mPopup.LostFocus += new EventHandler(LostFocusHandler);
				    controlToShow.LostFocus += new EventHandler(LostFocusHandler);
				    // The popup hides when focus leaves the owner, the popup and the list. Each of
				    // these three raises the check, and it hides only if none of them still has
				    // focus.
				    owner.LostFocus += new EventHandler(this.LostFocusHandler);
				    InitializeComponent();
		    }
            private void mPopupRelocationTimer_Tick(object sender, EventArgs e){
	            // is our owner control's point different from what it was last iteration?
	            Point newPoint = mOwner.PointToScreen(mOwner.Location);
	            int deltaX = newPoint.X - mOwnerPoint.X;
	            int deltaY = newPoint.Y - mOwnerPoint.Y;
	            if (deltaX != 0 || deltaY != 0) {
		            // our control's location got moved, move ourselves accordingly
		            mPopup.Location = new Point(mPopup.Location.X + deltaX, mPopup.Location.Y + deltaY);
		            mOwnerPoint = newPoint;
	            }
            }

		    public bool Focused {
			    get {
				    return mPopup.Focused || mPopup.ContainedControlFocused;
			    }
		    }

		    private void LostFocusHandler(object sender, EventArgs e) {
			    // Asks the window system: under Mono the control taking the focus is not yet Focused here.
			    if (!mOwner.ContainsFocus && !mPopup.ContainsFocus) {
				    mPopup.Hide();
			    }
		    }

		    private void SendFocusBackToOwner() {
			    // The popup is Selectable=false, so after showing or resizing, focus goes back to
			    // the owner button if the popup took it.
			    if (this.Focused) {
				    mOwner.Focus();
			    }
		    }

		    private void mPopup_ResizeEnd(object sender, EventArgs e) {
			    SendFocusBackToOwner();
		    }

		    public void Show(Point dropDownPoint, Point dropUpPoint) {
			    mPopup.Show(dropDownPoint, dropUpPoint);
				    
			    // go through all controls, save their positions so we know if we've been moved
			    mOwnerPoint = mOwner.PointToScreen(mOwner.Location);
			    mPopupRelocationTimer.Enabled = true;
			    SendFocusBackToOwner();

		    }

		    public void Show() {
			    if(!mPopup.Visible) {
				    mPopup.Show();
			    }
			    // go through all controls, save their positions so we know if we've been moved
			    mOwnerPoint = mOwner.PointToScreen(mOwner.Location);
			    mPopupRelocationTimer.Enabled = true;
			    SendFocusBackToOwner();
		    }

		    public void SetLocation(Point dropDownPoint, Point dropUpPoint) {
			    mPopup.SetLocation(dropDownPoint, dropUpPoint);

			    mOwnerPoint = mOwner.PointToScreen(mOwner.Location);
			    SendFocusBackToOwner();
		    }

		    public void Hide() {
			    mPopup.Hide();
			    // The timer is stopped on hide, so a hidden popup is never moved.
			    mPopupRelocationTimer.Enabled = false;
		    }

		    public int Width {
			    get {
				    return mPopup.Width;
			    }
			    set {
				    mPopup.Width = value;
			    }
		    }

		    public int Height {
			    get {
				    return mPopup.Height;
			    }
			    set {
				    mPopup.Height = value;
			    }
		    }

		    protected override void Dispose( bool disposing ) {
			    if( disposing ) {
				    if(components != null) {
					    components.Dispose();
				    }
				    if (mPopupRelocationTimer != null) {
					    mPopupRelocationTimer.Dispose();
				    }
				    if (mPopup != null) {
					    mPopup.Dispose();
				    }
			    }
			    base.Dispose( disposing );
		    }

		    private void InitializeComponent() {
				    this.components = new System.ComponentModel.Container();

		    }
		    #endregion
	    }
}
