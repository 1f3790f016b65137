namespace MellaRa
{
    partial class Daltatra_Pane
    {
        private System.Windows.Forms.Panel pnlMain;
        private System.Windows.Forms.Button btnStart;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label lblComponent;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.CheckBox cbFixate;
        private System.Windows.Forms.CheckBox cbSelectUnplaceable;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.RichTextBox rtbResults;
        private System.Windows.Forms.Button btnClearResults;
        private System.Windows.Forms.CheckBox cbPointSelection;
        private System.Windows.Forms.CheckBox cbBoundingBox;
        private System.Windows.Forms.Label lblVersion;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.LinkLabel llBuy;
        private MyCombo cbxScope;
        private MyCombo cbxAlgorithm;
        private System.Windows.Forms.Button btnHelp;
        private System.Windows.Forms.Label lblAssemblyVersion;
        private System.Windows.Forms.Button btnReset;
        private System.Windows.Forms.CheckedListBox cbxLabelComponents;
        private System.Windows.Forms.Label lblScopeInfo;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Daltatra_Pane));
            this.pnlMain = new System.Windows.Forms.Panel();
            this.cbxLabelComponents = new System.Windows.Forms.CheckedListBox();
            this.btnReset = new System.Windows.Forms.Button();
            this.btnHelp = new System.Windows.Forms.Button();
            this.llBuy = new System.Windows.Forms.LinkLabel();
            this.label3 = new System.Windows.Forms.Label();
            this.lblVersion = new System.Windows.Forms.Label();
            this.btnClearResults = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.rtbResults = new System.Windows.Forms.RichTextBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.cbBoundingBox = new System.Windows.Forms.CheckBox();
            this.cbPointSelection = new System.Windows.Forms.CheckBox();
            this.cbFixate = new System.Windows.Forms.CheckBox();
            this.cbSelectUnplaceable = new System.Windows.Forms.CheckBox();
            this.label4 = new System.Windows.Forms.Label();
            this.lblComponent = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.btnStart = new System.Windows.Forms.Button();
            this.lblAssemblyVersion = new System.Windows.Forms.Label();
            this.cbxScope = new MyCombo();
            this.cbxAlgorithm = new MyCombo();
            this.lblScopeInfo = new System.Windows.Forms.Label();
            this.pnlMain.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlMain
            // 
            this.pnlMain.Controls.Add(this.lblScopeInfo);
            this.pnlMain.Controls.Add(this.cbxLabelComponents);
            this.pnlMain.Controls.Add(this.btnReset);
            this.pnlMain.Controls.Add(this.btnHelp);
            this.pnlMain.Controls.Add(this.llBuy);
            this.pnlMain.Controls.Add(this.label3);
            this.pnlMain.Controls.Add(this.lblVersion);
            this.pnlMain.Controls.Add(this.btnClearResults);
            this.pnlMain.Controls.Add(this.label1);
            this.pnlMain.Controls.Add(this.rtbResults);
            this.pnlMain.Controls.Add(this.groupBox1);
            this.pnlMain.Controls.Add(this.label4);
            this.pnlMain.Controls.Add(this.cbxScope);
            this.pnlMain.Controls.Add(this.lblComponent);
            this.pnlMain.Controls.Add(this.label2);
            this.pnlMain.Controls.Add(this.cbxAlgorithm);
            this.pnlMain.Controls.Add(this.btnStart);
            this.pnlMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlMain.Location = new System.Drawing.Point(0, 0);
            this.pnlMain.Name = "pnlMain";
            this.pnlMain.Size = new System.Drawing.Size(300, 602);
            this.pnlMain.TabIndex = 0;
            // 
            // cbxLabelComponents
            // 
            this.cbxLabelComponents.CheckOnClick = true;
            this.cbxLabelComponents.FormattingEnabled = true;
            this.cbxLabelComponents.Location = new System.Drawing.Point(16, 26);
            this.cbxLabelComponents.Name = "cbxLabelComponents";
            this.cbxLabelComponents.Size = new System.Drawing.Size(265, 79);
            this.cbxLabelComponents.TabIndex = 21;
            // 
            // btnReset
            // 
            this.btnReset.Location = new System.Drawing.Point(208, 507);
            this.btnReset.Name = "btnReset";
            this.btnReset.Size = new System.Drawing.Size(75, 23);
            this.btnReset.TabIndex = 20;
            this.btnReset.Text = "Reset";
            this.btnReset.UseVisualStyleBackColor = true;
            this.btnReset.Click += new System.EventHandler(this.btnReset_Click);
            // 
            // btnHelp
            // 
            this.btnHelp.FlatAppearance.BorderSize = 0;
            this.btnHelp.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnHelp.Image = ((System.Drawing.Image)(resources.GetObject("btnHelp.Image")));
            this.btnHelp.Location = new System.Drawing.Point(16, 562);
            this.btnHelp.Name = "btnHelp";
            this.btnHelp.Size = new System.Drawing.Size(28, 29);
            this.btnHelp.TabIndex = 12;
            this.btnHelp.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnHelp.UseVisualStyleBackColor = true;
            this.btnHelp.Click += new System.EventHandler(this.btnHelp_Click);
            // 
            // llBuy
            // 
            this.llBuy.AutoSize = true;
            this.llBuy.Location = new System.Drawing.Point(205, 546);
            this.llBuy.Name = "llBuy";
            this.llBuy.Size = new System.Drawing.Size(78, 13);
            this.llBuy.TabIndex = 11;
            this.llBuy.TabStop = true;
            this.llBuy.Text = "Buy full version";
            this.llBuy.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.llBuy_LinkClicked);
            // 
            // label3
            // 
            this.label3.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.label3.Location = new System.Drawing.Point(16, 541);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(267, 2);
            this.label3.TabIndex = 19;
            // 
            // lblVersion
            // 
            this.lblVersion.AutoSize = true;
            this.lblVersion.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblVersion.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.lblVersion.Location = new System.Drawing.Point(15, 546);
            this.lblVersion.Name = "lblVersion";
            this.lblVersion.Size = new System.Drawing.Size(48, 13);
            this.lblVersion.TabIndex = 18;
            this.lblVersion.Text = "version";
            this.lblVersion.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // btnClearResults
            // 
            this.btnClearResults.FlatAppearance.BorderSize = 0;
            this.btnClearResults.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnClearResults.Image = ((System.Drawing.Image)(resources.GetObject("btnClearResults.Image")));
            this.btnClearResults.Location = new System.Drawing.Point(255, 372);
            this.btnClearResults.Name = "btnClearResults";
            this.btnClearResults.Size = new System.Drawing.Size(28, 29);
            this.btnClearResults.TabIndex = 9;
            this.btnClearResults.UseVisualStyleBackColor = true;
            this.btnClearResults.Click += new System.EventHandler(this.btnClearResults_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(13, 388);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(42, 13);
            this.label1.TabIndex = 14;
            this.label1.Text = "Results";
            // 
            // rtbResults
            // 
            this.rtbResults.BackColor = System.Drawing.SystemColors.Window;
            this.rtbResults.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.rtbResults.Font = new System.Drawing.Font("Courier New", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.rtbResults.Location = new System.Drawing.Point(16, 407);
            this.rtbResults.Name = "rtbResults";
            this.rtbResults.ReadOnly = true;
            this.rtbResults.Size = new System.Drawing.Size(267, 94);
            this.rtbResults.TabIndex = 8;
            this.rtbResults.Text = "";
            this.rtbResults.WordWrap = false;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.cbBoundingBox);
            this.groupBox1.Controls.Add(this.cbPointSelection);
            this.groupBox1.Controls.Add(this.cbFixate);
            this.groupBox1.Controls.Add(this.cbSelectUnplaceable);
            this.groupBox1.Location = new System.Drawing.Point(16, 259);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(267, 92);
            this.groupBox1.TabIndex = 12;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Options";
            // 
            // cbBoundingBox
            // 
            this.cbBoundingBox.AutoSize = true;
            this.cbBoundingBox.Checked = true;
            this.cbBoundingBox.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbBoundingBox.Location = new System.Drawing.Point(6, 65);
            this.cbBoundingBox.Name = "cbBoundingBox";
            this.cbBoundingBox.Size = new System.Drawing.Size(135, 17);
            this.cbBoundingBox.TabIndex = 6;
            this.cbBoundingBox.Text = "Create bounding boxes";
            this.cbBoundingBox.UseVisualStyleBackColor = true;
            // 
            // cbPointSelection
            // 
            this.cbPointSelection.AutoSize = true;
            this.cbPointSelection.Checked = true;
            this.cbPointSelection.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbPointSelection.Location = new System.Drawing.Point(159, 42);
            this.cbPointSelection.Name = "cbPointSelection";
            this.cbPointSelection.Size = new System.Drawing.Size(95, 17);
            this.cbPointSelection.TabIndex = 7;
            this.cbPointSelection.Text = "Point selection";
            this.cbPointSelection.UseVisualStyleBackColor = true;
            this.cbPointSelection.Visible = false;
            // 
            // cbFixate
            // 
            this.cbFixate.AutoSize = true;
            this.cbFixate.Location = new System.Drawing.Point(6, 42);
            this.cbFixate.Name = "cbFixate";
            this.cbFixate.Size = new System.Drawing.Size(82, 17);
            this.cbFixate.TabIndex = 5;
            this.cbFixate.Text = "Fixate scale";
            this.cbFixate.UseVisualStyleBackColor = true;
            // 
            // cbSelectUnplaceable
            // 
            this.cbSelectUnplaceable.AutoSize = true;
            this.cbSelectUnplaceable.Location = new System.Drawing.Point(6, 19);
            this.cbSelectUnplaceable.Name = "cbSelectUnplaceable";
            this.cbSelectUnplaceable.Size = new System.Drawing.Size(147, 17);
            this.cbSelectUnplaceable.TabIndex = 4;
            this.cbSelectUnplaceable.Text = "Select unplaceable labels";
            this.cbSelectUnplaceable.UseVisualStyleBackColor = true;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(13, 170);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(38, 13);
            this.label4.TabIndex = 10;
            this.label4.Text = "Scope";
            // 
            // lblComponent
            // 
            this.lblComponent.AutoSize = true;
            this.lblComponent.Location = new System.Drawing.Point(13, 10);
            this.lblComponent.Name = "lblComponent";
            this.lblComponent.Size = new System.Drawing.Size(89, 13);
            this.lblComponent.TabIndex = 8;
            this.lblComponent.Text = "Label component";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(13, 118);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(50, 13);
            this.label2.TabIndex = 5;
            this.label2.Text = "Algorithm";
            // 
            // btnStart
            // 
            this.btnStart.Location = new System.Drawing.Point(16, 507);
            this.btnStart.Name = "btnStart";
            this.btnStart.Size = new System.Drawing.Size(75, 23);
            this.btnStart.TabIndex = 10;
            this.btnStart.Text = "Start";
            this.btnStart.UseVisualStyleBackColor = true;
            this.btnStart.Click += new System.EventHandler(this.btnStart_Click);
            // 
            // lblAssemblyVersion
            // 
            this.lblAssemblyVersion.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblAssemblyVersion.Location = new System.Drawing.Point(175, 10);
            this.lblAssemblyVersion.Name = "lblAssemblyVersion";
            this.lblAssemblyVersion.Size = new System.Drawing.Size(108, 13);
            this.lblAssemblyVersion.TabIndex = 22;
            this.lblAssemblyVersion.Text = "version info";
            this.lblAssemblyVersion.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // cbxScope
            // 
            this.cbxScope.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cbxScope.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxScope.FormattingEnabled = true;
            this.cbxScope.Items.AddRange(new object[] {
            "All labels ",
            "Selected labels",
            "Fixate unselected labels"});
            this.cbxScope.Location = new System.Drawing.Point(16, 189);
            this.cbxScope.Name = "cbxScope";
            this.cbxScope.Size = new System.Drawing.Size(267, 21);
            this.cbxScope.TabIndex = 3;
            this.cbxScope.SelectedIndexChanged += new System.EventHandler(this.cbxScope_SelectedIndexChanged);
            // 
            // cbxAlgorithm
            // 
            this.cbxAlgorithm.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cbxAlgorithm.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxAlgorithm.FormattingEnabled = true;
            this.cbxAlgorithm.Items.AddRange(new object[] {
            "Force Directed Labeling",
            "Simulated Annealing",
            "Hirsch Labeling",
            "Leftmost Heuristic",
            "Random Placement",
            "Resize labels",
            "Top Left",
            "Top Right",
            "Bottom Left",
            "Bottom Right"});
            this.cbxAlgorithm.Location = new System.Drawing.Point(16, 137);
            this.cbxAlgorithm.Name = "cbxAlgorithm";
            this.cbxAlgorithm.Size = new System.Drawing.Size(267, 21);
            this.cbxAlgorithm.TabIndex = 2;
            // 
            // lblScopeInfo
            // 
            this.lblScopeInfo.Location = new System.Drawing.Point(19, 213);
            this.lblScopeInfo.Name = "lblScopeInfo";
            this.lblScopeInfo.Size = new System.Drawing.Size(262, 43);
            this.lblScopeInfo.TabIndex = 22;
            this.lblScopeInfo.Text = "Info\r\nabout\r\nthe\r\nscope";
            // 
            // Daltatra_Pane
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.Controls.Add(this.lblAssemblyVersion);
            this.Controls.Add(this.pnlMain);
            this.MinimumSize = new System.Drawing.Size(300, 500);
            this.Name = "Daltatra_Pane";
            this.Size = new System.Drawing.Size(300, 602);
            this.Load += new System.EventHandler(this.Daltatra_Pane_Load);
            this.pnlMain.ResumeLayout(false);
            this.pnlMain.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
