namespace Box2015App
{
    partial class MainForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.portTextBox = new System.Windows.Forms.TextBox();
            this.connectButton = new System.Windows.Forms.Button();
            this.disconnectButton = new System.Windows.Forms.Button();
            this.boxStatusLabel = new System.Windows.Forms.Label();
            this.statusLabel = new System.Windows.Forms.Label();
            this.mapPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.commandsPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.readMapButton = new System.Windows.Forms.Button();
            this.sendMapButton = new System.Windows.Forms.Button();
            this.disabledButton = new System.Windows.Forms.Button();
            this.enabledButton = new System.Windows.Forms.Button();
            this.learnNoThrottleButton = new System.Windows.Forms.Button();
            this.learnFullThrottleButton = new System.Windows.Forms.Button();
            this.applyLearningsButton = new System.Windows.Forms.Button();
            this.programUpDown = new System.Windows.Forms.NumericUpDown();
            this.setProgramButton = new System.Windows.Forms.Button();
            this.readParamsButton = new System.Windows.Forms.Button();
            this.sendParamsButton = new System.Windows.Forms.Button();
            this.saveConfigButton = new System.Windows.Forms.Button();
            this.loadConfigButton = new System.Windows.Forms.Button();
            this.formatButton = new System.Windows.Forms.Button();
            this.evEnabledCheckBox = new System.Windows.Forms.CheckBox();
            this.evIceHeatStopCheckBox = new System.Windows.Forms.CheckBox();
            this.evParamsGrid = new System.Windows.Forms.DataGridView();
            this.statusTimer = new System.Windows.Forms.Timer(this.components);
            this.saveFileDialog = new System.Windows.Forms.SaveFileDialog();
            this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.commandsPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.programUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.evParamsGrid)).BeginInit();
            this.SuspendLayout();
            // 
            // portTextBox
            // 
            this.portTextBox.Location = new System.Drawing.Point(12, 14);
            this.portTextBox.Name = "portTextBox";
            this.portTextBox.Size = new System.Drawing.Size(100, 20);
            this.portTextBox.TabIndex = 0;
            this.portTextBox.Text = "COM1";
            // 
            // connectButton
            // 
            this.connectButton.Location = new System.Drawing.Point(118, 12);
            this.connectButton.Name = "connectButton";
            this.connectButton.Size = new System.Drawing.Size(75, 23);
            this.connectButton.TabIndex = 1;
            this.connectButton.Text = "Connect";
            this.connectButton.Click += new System.EventHandler(this.connectButton_Click);
            // 
            // disconnectButton
            // 
            this.disconnectButton.Location = new System.Drawing.Point(199, 12);
            this.disconnectButton.Name = "disconnectButton";
            this.disconnectButton.Size = new System.Drawing.Size(75, 23);
            this.disconnectButton.TabIndex = 2;
            this.disconnectButton.Text = "Disconnect";
            this.disconnectButton.Click += new System.EventHandler(this.disconnectButton_Click);
            // 
            // boxStatusLabel
            // 
            this.boxStatusLabel.AutoSize = true;
            this.boxStatusLabel.Location = new System.Drawing.Point(290, 17);
            this.boxStatusLabel.Name = "boxStatusLabel";
            this.boxStatusLabel.TabIndex = 3;
            this.boxStatusLabel.Text = "Disconnected";
            // 
            // statusLabel
            // 
            this.statusLabel.AutoSize = true;
            this.statusLabel.Location = new System.Drawing.Point(12, 45);
            this.statusLabel.Name = "statusLabel";
            this.statusLabel.TabIndex = 4;
            // 
            // mapPanel
            // 
            this.mapPanel.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.mapPanel.Location = new System.Drawing.Point(12, 95);
            this.mapPanel.Name = "mapPanel";
            this.mapPanel.Size = new System.Drawing.Size(610, 530);
            this.mapPanel.TabIndex = 5;
            // 
            // commandsPanel
            // 
            this.commandsPanel.Controls.Add(this.readMapButton);
            this.commandsPanel.Controls.Add(this.sendMapButton);
            this.commandsPanel.Controls.Add(this.disabledButton);
            this.commandsPanel.Controls.Add(this.enabledButton);
            this.commandsPanel.Controls.Add(this.learnNoThrottleButton);
            this.commandsPanel.Controls.Add(this.learnFullThrottleButton);
            this.commandsPanel.Controls.Add(this.applyLearningsButton);
            this.commandsPanel.Controls.Add(this.programUpDown);
            this.commandsPanel.Controls.Add(this.setProgramButton);
            this.commandsPanel.Controls.Add(this.readParamsButton);
            this.commandsPanel.Controls.Add(this.sendParamsButton);
            this.commandsPanel.Controls.Add(this.saveConfigButton);
            this.commandsPanel.Controls.Add(this.loadConfigButton);
            this.commandsPanel.Controls.Add(this.formatButton);
            this.commandsPanel.Controls.Add(this.evEnabledCheckBox);
            this.commandsPanel.Controls.Add(this.evIceHeatStopCheckBox);
            this.commandsPanel.Controls.Add(this.evParamsGrid);
            this.commandsPanel.Enabled = false;
            this.commandsPanel.Location = new System.Drawing.Point(630, 95);
            this.commandsPanel.Name = "commandsPanel";
            this.commandsPanel.Size = new System.Drawing.Size(380, 530);
            this.commandsPanel.TabIndex = 6;
            // 
            // readMapButton
            // 
            this.readMapButton.Name = "readMapButton";
            this.readMapButton.Size = new System.Drawing.Size(120, 23);
            this.readMapButton.TabIndex = 0;
            this.readMapButton.Text = "Read map";
            this.readMapButton.Click += new System.EventHandler(this.readMapButton_Click);
            // 
            // sendMapButton
            // 
            this.sendMapButton.Name = "sendMapButton";
            this.sendMapButton.Size = new System.Drawing.Size(120, 23);
            this.sendMapButton.TabIndex = 1;
            this.sendMapButton.Text = "Send map";
            this.sendMapButton.Click += new System.EventHandler(this.sendMapButton_Click);
            // 
            // disabledButton
            // 
            this.disabledButton.Name = "disabledButton";
            this.disabledButton.Size = new System.Drawing.Size(120, 23);
            this.disabledButton.TabIndex = 2;
            this.disabledButton.Text = "Disabled";
            this.disabledButton.Click += new System.EventHandler(this.disabledButton_Click);
            // 
            // enabledButton
            // 
            this.enabledButton.Name = "enabledButton";
            this.enabledButton.Size = new System.Drawing.Size(120, 23);
            this.enabledButton.TabIndex = 3;
            this.enabledButton.Text = "Enabled";
            this.enabledButton.Click += new System.EventHandler(this.enabledButton_Click);
            // 
            // learnNoThrottleButton
            // 
            this.learnNoThrottleButton.Name = "learnNoThrottleButton";
            this.learnNoThrottleButton.Size = new System.Drawing.Size(120, 23);
            this.learnNoThrottleButton.TabIndex = 4;
            this.learnNoThrottleButton.Text = "Learn no throttle";
            this.learnNoThrottleButton.Click += new System.EventHandler(this.learnNoThrottleButton_Click);
            // 
            // learnFullThrottleButton
            // 
            this.learnFullThrottleButton.Name = "learnFullThrottleButton";
            this.learnFullThrottleButton.Size = new System.Drawing.Size(120, 23);
            this.learnFullThrottleButton.TabIndex = 5;
            this.learnFullThrottleButton.Text = "Learn full throttle";
            this.learnFullThrottleButton.Click += new System.EventHandler(this.learnFullThrottleButton_Click);
            // 
            // applyLearningsButton
            // 
            this.applyLearningsButton.Name = "applyLearningsButton";
            this.applyLearningsButton.Size = new System.Drawing.Size(120, 23);
            this.applyLearningsButton.TabIndex = 6;
            this.applyLearningsButton.Text = "Apply learnings";
            this.applyLearningsButton.Click += new System.EventHandler(this.applyLearningsButton_Click);
            // 
            // programUpDown
            // 
            this.programUpDown.Maximum = new decimal(new int[] {
            8,
            0,
            0,
            0});
            this.programUpDown.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.programUpDown.Name = "programUpDown";
            this.programUpDown.Size = new System.Drawing.Size(50, 20);
            this.programUpDown.TabIndex = 7;
            this.programUpDown.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // setProgramButton
            // 
            this.setProgramButton.Name = "setProgramButton";
            this.setProgramButton.Size = new System.Drawing.Size(120, 23);
            this.setProgramButton.TabIndex = 8;
            this.setProgramButton.Text = "Set program";
            this.setProgramButton.Click += new System.EventHandler(this.setProgramButton_Click);
            // 
            // readParamsButton
            // 
            this.readParamsButton.Name = "readParamsButton";
            this.readParamsButton.Size = new System.Drawing.Size(120, 23);
            this.readParamsButton.TabIndex = 9;
            this.readParamsButton.Text = "Read params";
            this.readParamsButton.Click += new System.EventHandler(this.readParamsButton_Click);
            // 
            // sendParamsButton
            // 
            this.sendParamsButton.Name = "sendParamsButton";
            this.sendParamsButton.Size = new System.Drawing.Size(120, 23);
            this.sendParamsButton.TabIndex = 10;
            this.sendParamsButton.Text = "Send params";
            this.sendParamsButton.Click += new System.EventHandler(this.sendParamsButton_Click);
            // 
            // saveConfigButton
            // 
            this.saveConfigButton.Name = "saveConfigButton";
            this.saveConfigButton.Size = new System.Drawing.Size(120, 23);
            this.saveConfigButton.TabIndex = 11;
            this.saveConfigButton.Text = "Save config";
            this.saveConfigButton.Click += new System.EventHandler(this.saveConfigButton_Click);
            // 
            // loadConfigButton
            // 
            this.loadConfigButton.Name = "loadConfigButton";
            this.loadConfigButton.Size = new System.Drawing.Size(120, 23);
            this.loadConfigButton.TabIndex = 12;
            this.loadConfigButton.Text = "Load config";
            this.loadConfigButton.Click += new System.EventHandler(this.loadConfigButton_Click);
            // 
            // formatButton
            // 
            this.formatButton.Name = "formatButton";
            this.formatButton.Size = new System.Drawing.Size(120, 23);
            this.formatButton.TabIndex = 13;
            this.formatButton.Text = "Format";
            this.formatButton.Click += new System.EventHandler(this.formatButton_Click);
            // 
            // evEnabledCheckBox
            // 
            this.evEnabledCheckBox.AutoSize = true;
            this.evEnabledCheckBox.Name = "evEnabledCheckBox";
            this.evEnabledCheckBox.TabIndex = 14;
            this.evEnabledCheckBox.Text = "EV enabled";
            // 
            // evIceHeatStopCheckBox
            // 
            this.evIceHeatStopCheckBox.AutoSize = true;
            this.evIceHeatStopCheckBox.Name = "evIceHeatStopCheckBox";
            this.evIceHeatStopCheckBox.TabIndex = 15;
            this.evIceHeatStopCheckBox.Text = "EV ICE heat stop enabled";
            // 
            // evParamsGrid
            // 
            this.evParamsGrid.AllowUserToAddRows = false;
            this.evParamsGrid.AllowUserToDeleteRows = false;
            this.evParamsGrid.Name = "evParamsGrid";
            this.evParamsGrid.RowHeadersVisible = false;
            this.evParamsGrid.Size = new System.Drawing.Size(370, 240);
            this.evParamsGrid.TabIndex = 16;
            // 
            // statusTimer
            // 
            this.statusTimer.Interval = 500;
            this.statusTimer.Tick += new System.EventHandler(this.statusTimer_Tick);
            // 
            // saveFileDialog
            // 
            this.saveFileDialog.Filter = "Config files (*.xml)|*.xml";
            // 
            // openFileDialog
            // 
            this.openFileDialog.Filter = "Config files (*.xml)|*.xml";
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1020, 637);
            this.Controls.Add(this.commandsPanel);
            this.Controls.Add(this.mapPanel);
            this.Controls.Add(this.statusLabel);
            this.Controls.Add(this.boxStatusLabel);
            this.Controls.Add(this.disconnectButton);
            this.Controls.Add(this.connectButton);
            this.Controls.Add(this.portTextBox);
            this.Name = "MainForm";
            this.Text = "Box2015App";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainForm_FormClosing);
            this.commandsPanel.ResumeLayout(false);
            this.commandsPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.programUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.evParamsGrid)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.TextBox portTextBox;
        private System.Windows.Forms.Button connectButton;
        private System.Windows.Forms.Button disconnectButton;
        private System.Windows.Forms.Label boxStatusLabel;
        private System.Windows.Forms.Label statusLabel;
        private System.Windows.Forms.FlowLayoutPanel mapPanel;
        private System.Windows.Forms.FlowLayoutPanel commandsPanel;
        private System.Windows.Forms.Button readMapButton;
        private System.Windows.Forms.Button sendMapButton;
        private System.Windows.Forms.Button disabledButton;
        private System.Windows.Forms.Button enabledButton;
        private System.Windows.Forms.Button learnNoThrottleButton;
        private System.Windows.Forms.Button learnFullThrottleButton;
        private System.Windows.Forms.Button applyLearningsButton;
        private System.Windows.Forms.NumericUpDown programUpDown;
        private System.Windows.Forms.Button setProgramButton;
        private System.Windows.Forms.Button readParamsButton;
        private System.Windows.Forms.Button sendParamsButton;
        private System.Windows.Forms.Button saveConfigButton;
        private System.Windows.Forms.Button loadConfigButton;
        private System.Windows.Forms.Button formatButton;
        private System.Windows.Forms.CheckBox evEnabledCheckBox;
        private System.Windows.Forms.CheckBox evIceHeatStopCheckBox;
        private System.Windows.Forms.DataGridView evParamsGrid;
        private System.Windows.Forms.Timer statusTimer;
        private System.Windows.Forms.SaveFileDialog saveFileDialog;
        private System.Windows.Forms.OpenFileDialog openFileDialog;
    }
}
