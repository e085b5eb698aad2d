namespace SevenDeskBar
{
    partial class FormSettings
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

        /// <summary>
        /// Names and places a control, applies its texts from the resources and adds it to the form.
        /// </summary>
        private void AddControl(System.Windows.Forms.Control NewControl, string Name, int X, int Y, int Width, int Height, System.ComponentModel.ComponentResourceManager Resources)
        {
            NewControl.Name = Name;
            NewControl.Location = new System.Drawing.Point(X, Y);
            NewControl.Size = new System.Drawing.Size(Width, Height);
            Resources.ApplyResources(NewControl, Name);
            this.Controls.Add(NewControl);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormSettings));
            this.folderBrowserDialog = new System.Windows.Forms.FolderBrowserDialog();
            this.SuspendLayout();
            AddControl(this.labelFolders = new System.Windows.Forms.Label(), "labelFolders", 12, 12, 300, 18, resources);
            AddControl(this.listBoxFolders = new System.Windows.Forms.ListBox(), "listBoxFolders", 12, 32, 300, 100, resources);
            AddControl(this.buttonAdd = new System.Windows.Forms.Button(), "buttonAdd", 320, 32, 90, 25, resources);
            AddControl(this.buttonRemove = new System.Windows.Forms.Button(), "buttonRemove", 320, 62, 90, 25, resources);
            AddControl(this.checkBoxLargeIcons = new System.Windows.Forms.CheckBox(), "checkBoxLargeIcons", 12, 142, 190, 22, resources);
            AddControl(this.checkBoxShowText = new System.Windows.Forms.CheckBox(), "checkBoxShowText", 12, 166, 190, 22, resources);
            AddControl(this.checkBoxFolderCaption = new System.Windows.Forms.CheckBox(), "checkBoxFolderCaption", 12, 190, 190, 22, resources);
            AddControl(this.checkBoxShowHidden = new System.Windows.Forms.CheckBox(), "checkBoxShowHidden", 12, 214, 190, 22, resources);
            AddControl(this.checkBoxFolderActiveControl = new System.Windows.Forms.CheckBox(), "checkBoxFolderActiveControl", 210, 142, 200, 22, resources);
            AddControl(this.checkBoxGlassStyleEffect = new System.Windows.Forms.CheckBox(), "checkBoxGlassStyleEffect", 210, 166, 200, 22, resources);
            AddControl(this.checkBoxAutoHide = new System.Windows.Forms.CheckBox(), "checkBoxAutoHide", 210, 190, 200, 22, resources);
            AddControl(this.labelDockPosition = new System.Windows.Forms.Label(), "labelDockPosition", 12, 253, 190, 18, resources);
            AddControl(this.comboBoxDockPosition = new System.Windows.Forms.ComboBox(), "comboBoxDockPosition", 210, 250, 120, 21, resources);
            AddControl(this.labelToolbarHeightWidth = new System.Windows.Forms.Label(), "labelToolbarHeightWidth", 12, 283, 190, 18, resources);
            AddControl(this.numericToolbarHeightWidth = new System.Windows.Forms.NumericUpDown(), "numericToolbarHeightWidth", 210, 280, 80, 20, resources);
            AddControl(this.labelAutoHideInterval = new System.Windows.Forms.Label(), "labelAutoHideInterval", 12, 313, 190, 18, resources);
            AddControl(this.numericAutoHideInterval = new System.Windows.Forms.NumericUpDown(), "numericAutoHideInterval", 210, 310, 80, 20, resources);
            AddControl(this.labelLanguage = new System.Windows.Forms.Label(), "labelLanguage", 12, 343, 190, 18, resources);
            AddControl(this.comboBoxLanguage = new System.Windows.Forms.ComboBox(), "comboBoxLanguage", 210, 340, 120, 21, resources);
            AddControl(this.buttonOK = new System.Windows.Forms.Button(), "buttonOK", 230, 375, 85, 25, resources);
            AddControl(this.buttonCancel = new System.Windows.Forms.Button(), "buttonCancel", 325, 375, 85, 25, resources);
            this.buttonAdd.Click += new System.EventHandler(this.buttonAdd_Click);
            this.buttonRemove.Click += new System.EventHandler(this.buttonRemove_Click);
            this.comboBoxDockPosition.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxLanguage.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxLanguage.Items.AddRange(new object[] { "English", "Italiano" });
            this.numericToolbarHeightWidth.Minimum = 4;
            this.numericToolbarHeightWidth.Maximum = 1000;
            this.numericAutoHideInterval.Increment = 100;
            this.numericAutoHideInterval.Maximum = 100000;
            this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.AcceptButton = this.buttonOK;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(422, 412);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormSettings";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            resources.ApplyResources(this, "$this");
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Label labelFolders;
        private System.Windows.Forms.ListBox listBoxFolders;
        private System.Windows.Forms.Button buttonAdd;
        private System.Windows.Forms.Button buttonRemove;
        private System.Windows.Forms.CheckBox checkBoxLargeIcons;
        private System.Windows.Forms.CheckBox checkBoxShowText;
        private System.Windows.Forms.CheckBox checkBoxFolderCaption;
        private System.Windows.Forms.CheckBox checkBoxShowHidden;
        private System.Windows.Forms.CheckBox checkBoxFolderActiveControl;
        private System.Windows.Forms.CheckBox checkBoxGlassStyleEffect;
        private System.Windows.Forms.CheckBox checkBoxAutoHide;
        private System.Windows.Forms.Label labelDockPosition;
        private System.Windows.Forms.ComboBox comboBoxDockPosition;
        private System.Windows.Forms.Label labelToolbarHeightWidth;
        private System.Windows.Forms.NumericUpDown numericToolbarHeightWidth;
        private System.Windows.Forms.Label labelAutoHideInterval;
        private System.Windows.Forms.NumericUpDown numericAutoHideInterval;
        private System.Windows.Forms.Label labelLanguage;
        private System.Windows.Forms.ComboBox comboBoxLanguage;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.FolderBrowserDialog folderBrowserDialog;
    }
}
