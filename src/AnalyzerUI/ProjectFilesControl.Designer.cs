namespace AnalyzerUI
{
	partial class ProjectFilesControl
	{
		private System.ComponentModel.IContainer components = null;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		private void InitializeComponent()
		{
			this.mFilesDragon = new DragonNet.WndPropertyPanel();
			this.SuspendLayout();
			// 
			// mFilesDragon
			// 
			this.mFilesDragon.AllowDrop = true;
			this.mFilesDragon.BackColor = System.Drawing.SystemColors.Window;
			this.mFilesDragon.Dock = System.Windows.Forms.DockStyle.Fill;
			this.mFilesDragon.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			this.mFilesDragon.IndentLeafNodes = false;
			this.mFilesDragon.Location = new System.Drawing.Point(0, 0);
			this.mFilesDragon.MultiSelect = true;
			this.mFilesDragon.Name = "mFilesDragon";
			this.mFilesDragon.ScrollPosition = new System.Drawing.Point(0, 0);
			this.mFilesDragon.ShowLines = false;
			this.mFilesDragon.Size = new System.Drawing.Size(878, 383);
			this.mFilesDragon.TabIndex = 0;
			this.mFilesDragon.ReturnKeyPressed += new DragonNet.ReturnKeyPressedEventHandler(this.mDragon_ReturnKeyPressed);
			this.mFilesDragon.KeyDown += new System.Windows.Forms.KeyEventHandler(this.mDragon_KeyDown);
			this.mFilesDragon.DoubleClick += new System.EventHandler(this.mDragon_DoubleClick);
			this.mFilesDragon.DragDrop += new System.Windows.Forms.DragEventHandler(this.mDragon_DragDrop);
			this.mFilesDragon.ItemDrag += new System.Windows.Forms.ItemDragEventHandler(this.mDragon_ItemDrag);
			this.mFilesDragon.SelectedRowChanging += new DragonNet.SelectionChangeEventHandler(this.mDragon_SelectedRowChanging);
			// 
			// ProjectFilesControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.mFilesDragon);
			this.Name = "ProjectFilesControl";
			this.Size = new System.Drawing.Size(878, 383);
			this.ResumeLayout(false);
		}

		#endregion

		private DragonNet.WndPropertyPanel mFilesDragon;
	}
}
