namespace myIPtool
{
    using System;
    using System.ComponentModel;
    using System.Data;
    using System.Drawing;
    using System.IO;
    using System.Linq;
    using System.Management;
    using System.Net;
    using System.Net.BITS;
    using System.Net.NetworkInformation;
    using System.Net.Sockets;
    using System.Text;
    using System.Threading;
    using System.Windows.Forms;
    using IPAddressControlLib;
    using Microsoft.VisualBasic;

    public class SystemLog : System.Windows.Forms.Form
    {
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.TextBox logWindow;
        public System.Int32 packetsSent;
        public System.Int32 packetsRxd;
        public System.Int32 packetsLost;
        public System.Collections.Generic.List<long> tripTimes;
        public System.Net.NetworkInformation.PingReply bgReply;
        public bool pingCancelled;
        public bool speedStopped;
        public System.Net.Sockets.NetworkStream sendNetStream;
        public System.Net.Sockets.Socket serversocket;
        public System.Net.Sockets.Socket clientsock;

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
        ///  Required method for Designer support - do not modify
        ///  the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SystemLog));
            this.logWindow = new System.Windows.Forms.TextBox();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.toolStripSplitButton1 = new System.Windows.Forms.ToolStripSplitButton();
            this.saveToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.clearToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.statusBarText = new System.Windows.Forms.ToolStripStatusLabel();
            this.udpCountersBox = new System.Windows.Forms.ToolStripStatusLabel();
            this.saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
            this.pingAddressControl = new IPAddressControlLib.IPAddressControl();
            this.pingCountUpDown = new System.Windows.Forms.NumericUpDown();
            this.pingGWbtn = new System.Windows.Forms.Button();
            this.pingWorker = new System.ComponentModel.BackgroundWorker();
            this.speedButton = new System.Windows.Forms.Button();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.pingGoogleBtn = new System.Windows.Forms.Button();
            this.pingIPbtn = new System.Windows.Forms.Button();
            this.pingURLbtn = new System.Windows.Forms.Button();
            this.label4 = new System.Windows.Forms.Label();
            this.udpSendBtn = new System.Windows.Forms.Button();
            this.udpListen = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.pingURLbox = new System.Windows.Forms.TextBox();
            this.pingGroupBox = new System.Windows.Forms.GroupBox();
            this.speedGroupBox = new System.Windows.Forms.GroupBox();
            this.label1 = new System.Windows.Forms.Label();
            this.trafficGroupBox = new System.Windows.Forms.GroupBox();
            this.label5 = new System.Windows.Forms.Label();
            this.dlFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.statusStrip1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pingCountUpDown)).BeginInit();
            this.pingGroupBox.SuspendLayout();
            this.speedGroupBox.SuspendLayout();
            this.trafficGroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // logWindow
            // 
            this.logWindow.Font = new System.Drawing.Font("Courier New", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.logWindow.Location = new System.Drawing.Point(181, 7);
            this.logWindow.Multiline = true;
            this.logWindow.Name = "logWindow";
            this.logWindow.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.logWindow.Size = new System.Drawing.Size(472, 320);
            this.logWindow.TabIndex = 0;
            this.logWindow.TextChanged += new System.EventHandler(this.logWindow_TextChanged);
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripSplitButton1,
            this.statusBarText,
            this.udpCountersBox});
            this.statusStrip1.Location = new System.Drawing.Point(0, 331);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new System.Drawing.Size(653, 22);
            this.statusStrip1.TabIndex = 3;
            this.statusStrip1.Text = "statusStrip1";
            // 
            // toolStripSplitButton1
            // 
            this.toolStripSplitButton1.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripSplitButton1.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.saveToolStripMenuItem,
            this.clearToolStripMenuItem});
            this.toolStripSplitButton1.Image = ((System.Drawing.Image)(resources.GetObject("toolStripSplitButton1.Image")));
            this.toolStripSplitButton1.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripSplitButton1.Name = "toolStripSplitButton1";
            this.toolStripSplitButton1.Size = new System.Drawing.Size(32, 20);
            this.toolStripSplitButton1.Text = "toolStripSplitButton1";
            // 
            // saveToolStripMenuItem
            // 
            this.saveToolStripMenuItem.Name = "saveToolStripMenuItem";
            this.saveToolStripMenuItem.Size = new System.Drawing.Size(101, 22);
            this.saveToolStripMenuItem.Text = "Save";
            this.saveToolStripMenuItem.Click += new System.EventHandler(this.saveToolStripMenuItem_Click);
            // 
            // clearToolStripMenuItem
            // 
            this.clearToolStripMenuItem.Name = "clearToolStripMenuItem";
            this.clearToolStripMenuItem.Size = new System.Drawing.Size(101, 22);
            this.clearToolStripMenuItem.Text = "Clear";
            this.clearToolStripMenuItem.Click += new System.EventHandler(this.clearToolStripMenuItem_Click);
            // 
            // statusBarText
            // 
            this.statusBarText.Name = "statusBarText";
            this.statusBarText.Size = new System.Drawing.Size(303, 17);
            this.statusBarText.Spring = true;
            this.statusBarText.Text = "Log Window";
            this.statusBarText.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // udpCountersBox
            // 
            this.udpCountersBox.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.udpCountersBox.Name = "udpCountersBox";
            this.udpCountersBox.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.udpCountersBox.Size = new System.Drawing.Size(303, 17);
            this.udpCountersBox.Spring = true;
            this.udpCountersBox.Text = "Ctrl + C to Cancel";
            this.udpCountersBox.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // saveFileDialog1
            // 
            this.saveFileDialog1.DefaultExt = "txt";
            this.saveFileDialog1.Filter = "Text Files|*.txt|All Files|*.*";
            // 
            // pingAddressControl
            // 
            this.pingAddressControl.AllowInternalTab = false;
            this.pingAddressControl.AutoHeight = true;
            this.pingAddressControl.BackColor = System.Drawing.SystemColors.Window;
            this.pingAddressControl.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.pingAddressControl.Cursor = System.Windows.Forms.Cursors.IBeam;
            this.pingAddressControl.Font = new System.Drawing.Font("Courier New", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.pingAddressControl.Location = new System.Drawing.Point(9, 108);
            this.pingAddressControl.MinimumSize = new System.Drawing.Size(123, 22);
            this.pingAddressControl.Name = "pingAddressControl";
            this.pingAddressControl.ReadOnly = false;
            this.pingAddressControl.Size = new System.Drawing.Size(123, 22);
            this.pingAddressControl.TabIndex = 4;
            this.pingAddressControl.Text = "...";
            this.pingAddressControl.KeyDown += new System.Windows.Forms.KeyEventHandler(this.pingAddressControl_KeyDown);
            // 
            // pingCountUpDown
            // 
            this.pingCountUpDown.Location = new System.Drawing.Point(75, 25);
            this.pingCountUpDown.Name = "pingCountUpDown";
            this.pingCountUpDown.Size = new System.Drawing.Size(57, 23);
            this.pingCountUpDown.TabIndex = 7;
            this.pingCountUpDown.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.pingCountUpDown.Value = new decimal(new int[] {
            4,
            0,
            0,
            0});
            // 
            // pingGWbtn
            // 
            this.pingGWbtn.Location = new System.Drawing.Point(6, 58);
            this.pingGWbtn.Name = "pingGWbtn";
            this.pingGWbtn.Size = new System.Drawing.Size(126, 23);
            this.pingGWbtn.TabIndex = 8;
            this.pingGWbtn.Text = "Default Gateway";
            this.pingGWbtn.UseVisualStyleBackColor = true;
            this.pingGWbtn.Click += new System.EventHandler(this.pingGWbtn_Click);
            // 
            // pingWorker
            // 
            this.pingWorker.WorkerReportsProgress = true;
            this.pingWorker.WorkerSupportsCancellation = true;
            this.pingWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(this.pingWorker_DoWork);
            this.pingWorker.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.pingWorker_ProgressChanged);
            this.pingWorker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.pingWorker_RunWorkerCompleted);
            // 
            // speedButton
            // 
            this.speedButton.FlatAppearance.BorderSize = 0;
            this.speedButton.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.speedButton.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.speedButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.speedButton.Image = global::myIPtool.Properties.Resources.playIcon;
            this.speedButton.Location = new System.Drawing.Point(135, 18);
            this.speedButton.Margin = new System.Windows.Forms.Padding(0);
            this.speedButton.Name = "speedButton";
            this.speedButton.Size = new System.Drawing.Size(16, 16);
            this.speedButton.TabIndex = 9;
            this.toolTip1.SetToolTip(this.speedButton, "Click to Start/Stop Speed Checker");
            this.speedButton.UseVisualStyleBackColor = true;
            this.speedButton.Click += new System.EventHandler(this.speedButton_Click);
            // 
            // toolTip1
            // 
            this.toolTip1.ToolTipTitle = "System Log";
            // 
            // pingGoogleBtn
            // 
            this.pingGoogleBtn.FlatAppearance.BorderSize = 0;
            this.pingGoogleBtn.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.pingGoogleBtn.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.pingGoogleBtn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.pingGoogleBtn.Image = global::myIPtool.Properties.Resources.IconGoogle;
            this.pingGoogleBtn.Location = new System.Drawing.Point(138, 61);
            this.pingGoogleBtn.Name = "pingGoogleBtn";
            this.pingGoogleBtn.Size = new System.Drawing.Size(16, 16);
            this.pingGoogleBtn.TabIndex = 10;
            this.toolTip1.SetToolTip(this.pingGoogleBtn, "Ping www.google.com");
            this.pingGoogleBtn.UseVisualStyleBackColor = true;
            this.pingGoogleBtn.Click += new System.EventHandler(this.pingGoogleBtn_Click);
            // 
            // pingIPbtn
            // 
            this.pingIPbtn.FlatAppearance.BorderSize = 0;
            this.pingIPbtn.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.pingIPbtn.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.pingIPbtn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.pingIPbtn.Image = global::myIPtool.Properties.Resources.playIcon;
            this.pingIPbtn.Location = new System.Drawing.Point(135, 110);
            this.pingIPbtn.Margin = new System.Windows.Forms.Padding(0);
            this.pingIPbtn.Name = "pingIPbtn";
            this.pingIPbtn.Size = new System.Drawing.Size(16, 16);
            this.pingIPbtn.TabIndex = 14;
            this.toolTip1.SetToolTip(this.pingIPbtn, "Click to Start/Stop Speed Checker");
            this.pingIPbtn.UseVisualStyleBackColor = true;
            this.pingIPbtn.Click += new System.EventHandler(this.pingIPbtn_Click);
            // 
            // pingURLbtn
            // 
            this.pingURLbtn.FlatAppearance.BorderSize = 0;
            this.pingURLbtn.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.pingURLbtn.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.pingURLbtn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.pingURLbtn.Image = global::myIPtool.Properties.Resources.playIcon;
            this.pingURLbtn.Location = new System.Drawing.Point(135, 162);
            this.pingURLbtn.Margin = new System.Windows.Forms.Padding(0);
            this.pingURLbtn.Name = "pingURLbtn";
            this.pingURLbtn.Size = new System.Drawing.Size(16, 16);
            this.pingURLbtn.TabIndex = 16;
            this.toolTip1.SetToolTip(this.pingURLbtn, "Click to Start/Stop Speed Checker");
            this.pingURLbtn.UseVisualStyleBackColor = true;
            this.pingURLbtn.Click += new System.EventHandler(this.pingURLbtn_Click);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(6, 27);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(68, 15);
            this.label4.TabIndex = 18;
            this.label4.Text = "# of Pings:*";
            this.toolTip1.SetToolTip(this.label4, "Set to 0 for continuous Ping.  Ctrl + C to Cancel");
            // 
            // udpSendBtn
            // 
            this.udpSendBtn.Location = new System.Drawing.Point(95, 22);
            this.udpSendBtn.Name = "udpSendBtn";
            this.udpSendBtn.Size = new System.Drawing.Size(25, 23);
            this.udpSendBtn.TabIndex = 11;
            this.udpSendBtn.Text = "S";
            this.udpSendBtn.UseVisualStyleBackColor = true;
            this.udpSendBtn.Click += new System.EventHandler(this.udpSendBtn_Click);
            // 
            // udpListen
            // 
            this.udpListen.Location = new System.Drawing.Point(126, 22);
            this.udpListen.Name = "udpListen";
            this.udpListen.Size = new System.Drawing.Size(25, 23);
            this.udpListen.TabIndex = 12;
            this.udpListen.Text = "L";
            this.udpListen.UseVisualStyleBackColor = true;
            this.udpListen.Click += new System.EventHandler(this.udpListen_Click);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(6, 90);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(65, 15);
            this.label2.TabIndex = 13;
            this.label2.Text = "IP Address:";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(6, 142);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(31, 15);
            this.label3.TabIndex = 15;
            this.label3.Text = "URL:";
            // 
            // pingURLbox
            // 
            this.pingURLbox.Font = new System.Drawing.Font("Courier New", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.pingURLbox.Location = new System.Drawing.Point(9, 160);
            this.pingURLbox.Name = "pingURLbox";
            this.pingURLbox.Size = new System.Drawing.Size(123, 21);
            this.pingURLbox.TabIndex = 17;
            this.pingURLbox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.pingURLbox_KeyDown);
            // 
            // pingGroupBox
            // 
            this.pingGroupBox.Controls.Add(this.pingAddressControl);
            this.pingGroupBox.Controls.Add(this.label4);
            this.pingGroupBox.Controls.Add(this.pingCountUpDown);
            this.pingGroupBox.Controls.Add(this.pingURLbox);
            this.pingGroupBox.Controls.Add(this.pingGWbtn);
            this.pingGroupBox.Controls.Add(this.pingURLbtn);
            this.pingGroupBox.Controls.Add(this.pingGoogleBtn);
            this.pingGroupBox.Controls.Add(this.label3);
            this.pingGroupBox.Controls.Add(this.label2);
            this.pingGroupBox.Controls.Add(this.pingIPbtn);
            this.pingGroupBox.Location = new System.Drawing.Point(12, 7);
            this.pingGroupBox.Name = "pingGroupBox";
            this.pingGroupBox.Size = new System.Drawing.Size(163, 210);
            this.pingGroupBox.TabIndex = 19;
            this.pingGroupBox.TabStop = false;
            this.pingGroupBox.Text = "Ping";
            // 
            // speedGroupBox
            // 
            this.speedGroupBox.Controls.Add(this.label1);
            this.speedGroupBox.Controls.Add(this.speedButton);
            this.speedGroupBox.Location = new System.Drawing.Point(12, 224);
            this.speedGroupBox.Name = "speedGroupBox";
            this.speedGroupBox.Size = new System.Drawing.Size(163, 44);
            this.speedGroupBox.TabIndex = 20;
            this.speedGroupBox.TabStop = false;
            this.speedGroupBox.Text = "Speed Check";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(6, 19);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(131, 15);
            this.label1.TabIndex = 10;
            this.label1.Text = "Start/Stop Speed Check";
            // 
            // trafficGroupBox
            // 
            this.trafficGroupBox.Controls.Add(this.label5);
            this.trafficGroupBox.Controls.Add(this.udpListen);
            this.trafficGroupBox.Controls.Add(this.udpSendBtn);
            this.trafficGroupBox.Enabled = false;
            this.trafficGroupBox.Location = new System.Drawing.Point(12, 274);
            this.trafficGroupBox.Name = "trafficGroupBox";
            this.trafficGroupBox.Size = new System.Drawing.Size(163, 54);
            this.trafficGroupBox.TabIndex = 21;
            this.trafficGroupBox.TabStop = false;
            this.trafficGroupBox.Text = "Traffic Generator";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label5.Location = new System.Drawing.Point(6, 27);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(87, 13);
            this.label5.TabIndex = 11;
            this.label5.Text = "COMING SOON";
            // 
            // SystemLog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(653, 353);
            this.Controls.Add(this.trafficGroupBox);
            this.Controls.Add(this.speedGroupBox);
            this.Controls.Add(this.pingGroupBox);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.logWindow);
            this.DoubleBuffered = true;
            this.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.Name = "SystemLog";
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "IPTool - by PridaLin";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.SystemLog_FormClosing);
            this.Load += new System.EventHandler(this.SystemLog_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.SystemLog_KeyDown);
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pingCountUpDown)).EndInit();
            this.pingGroupBox.ResumeLayout(false);
            this.pingGroupBox.PerformLayout();
            this.speedGroupBox.ResumeLayout(false);
            this.speedGroupBox.PerformLayout();
            this.trafficGroupBox.ResumeLayout(false);
            this.trafficGroupBox.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        public TextBox MainText
        {
            get
            {
                return logWindow;
            }
            set
            {
                logWindow = value;
            }
        }

        public string pingString = "";
        public int myPingCount = 4;
        private StatusStrip statusStrip1;
        private ToolStripSplitButton toolStripSplitButton1;
        private ToolStripMenuItem saveToolStripMenuItem;
        private ToolStripMenuItem clearToolStripMenuItem;
        private SaveFileDialog saveFileDialog1;
        private ToolStripStatusLabel statusBarText;
        private IPAddressControl pingAddressControl;
        private NumericUpDown pingCountUpDown;
        private Button pingGWbtn;
        private BackgroundWorker pingWorker;
        private Button speedButton;
        private ToolTip toolTip1;
        private Button pingGoogleBtn;
        public IPAddressControl _PingAddressControl
        {
            get { return pingAddressControl; }
            set { pingAddressControl = value; }
        }
        public Button _SpeedBtn
        {
            get { return speedButton; }
            set { speedButton = value; }
        }
        public ToolStripStatusLabel _udpCountersBox
        {
            get { return udpCountersBox; }
            set { udpCountersBox = value; }
        }
        private ToolStripStatusLabel udpCountersBox;
        private Button udpSendBtn;
        private Button udpListen;
        private Label label2;
        public string pingDestination = "";
        private Button pingIPbtn;
        private Button pingURLbtn;
        private Label label3;
        private TextBox pingURLbox;
        private Label label4;
        private GroupBox pingGroupBox;
        private GroupBox speedGroupBox;
        private Label label1;
        private GroupBox trafficGroupBox;
        private Label label5;
        private OpenFileDialog dlFileDialog;
        public IPtool form1;

        public SystemLog(IPtool Parent)
        {
            InitializeComponent();
            form1 = Parent;
        }

        private void SystemLog_Load(object sender, EventArgs e)
        {
            // The list must exist before the first run, because DoWork clears it.
            tripTimes = new System.Collections.Generic.List<long>();
            // Both flags start true, meaning no ping and no speed check is running.
            pingCancelled = true;
            speedStopped = true;
        }

        /// <summary>
        /// KeyPreview is on, so these shortcuts work even when a child control has focus.
        /// </summary>
        private void SystemLog_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode.ToString() == "C" && e.Control)
            {
                pingCancelled = true;
            }
            if (e.KeyCode == Keys.Escape)
            {
                this.Hide();
            }
            // Ctrl+T shows or hides the traffic group, which the designer starts disabled.
            if (e.KeyCode.ToString() == "T" && e.Control == true)
            {
                if (trafficGroupBox.Enabled == true)
                {
                    trafficGroupBox.Enabled = false;
                }
                else
                    trafficGroupBox.Enabled = true;
            }
        }

        private void clrLogBtn_Click(object sender, EventArgs e)
        {
            logWindow.Clear();
        }

        /// <summary>
        /// Closing is cancelled and the form only hidden, so the same instance and its ping state
        /// are reused. The main window's gateway button is enabled again.
        /// </summary>
        private void SystemLog_FormClosing(object sender, FormClosingEventArgs e)
        {
            e.Cancel = true;
            this.Hide();
            form1.pingGWbtn.Enabled = true;
        }

        private void saveBtn_Click(object sender, EventArgs e)
        {

        }

        private void saveToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (saveFileDialog1.ShowDialog() == DialogResult.OK)
            {
                FileInfo fileIO = new FileInfo(saveFileDialog1.FileName);
                StreamWriter sw = fileIO.CreateText();
                sw.WriteLine(logWindow.Text);
                sw.Close();
                statusBarText.Text = "Log information saved to " + saveFileDialog1.FileName;
            }
        }

        private void clearToolStripMenuItem_Click(object sender, EventArgs e)
        {
            logWindow.Clear();
        }

        /// <summary>
        /// Moving the caret to the end keeps the newest line in view. Refresh repaints at once
        /// rather than waiting for idle.
        /// </summary>
        private void logWindow_TextChanged(object sender, EventArgs e)
        {
            logWindow.SelectionStart = logWindow.Text.Length;
            logWindow.ScrollToCaret();
            logWindow.Refresh();
        }

        /// <summary>
        /// Only acts when no ping is running. The flag is flipped before the main window is told,
        /// and while speedStopped is false every ping start handler does nothing.
        /// </summary>
        private void speedButton_Click(object sender, EventArgs e)
        {
            if (pingCancelled)
            {
                if (speedStopped)
                {
                    speedStopped = false;
                    form1.ShowNetworkTraffic();
                }
                else
                {
                    speedStopped = true;
                    form1.ShowNetworkTraffic();
                }
            }

        }

        delegate int TestDelegate();
        private void udpSendBtn_Click(object sender, EventArgs e)
        {
        }

        private void udpListen_Click(object sender, EventArgs e)
        {
            // The chosen path is passed to WebRequest as the remote name. The copy is written to
            // "testfile.avi" in the current directory, and the byte count is shown.
            if (dlFileDialog.ShowDialog() == DialogResult.OK && dlFileDialog.FileName.Length > 0)
            {
                MessageBox.Show(DownloadFile(dlFileDialog.FileName, "testfile.avi").ToString());
            }
        }

        private void pingGWbtn_Click(object sender, EventArgs e)
        {
            myPingGWbtn_Click();
        }

        public void myPingGWbtn_Click()
        {
            // The ping goes to the gateway text shown in the main window for its selected adapter.
            if (form1.isMediaConnected(form1.selectedAdapter))
            {
                if ((pingCancelled) && (speedStopped))
                {
                    logWindow.Text = "Pinging " + form1.currGWbox.Text + " with 32 bytes of data:" + Environment.NewLine;
                    pingWorker.RunWorkerAsync(form1.currGWbox.Text);
                }
            }
            else
            {
                MessageBox.Show("There is no default gateway set for the selected adapter."
                    + Environment.NewLine + "Please select another adapter in the main window");
            }

        }

        private void pingURLbtn_Click(object sender, EventArgs e)
        {
            if ((pingCancelled) && (speedStopped))
            {
                logWindow.Text = "Pinging " + pingURLbox.Text + " with 32 bytes of data:" + Environment.NewLine;
                pingWorker.RunWorkerAsync(pingURLbox.Text);
            }
        }

        private void pingURLbox_KeyDown(object sender, KeyEventArgs e)
        {
            if ((pingCancelled) && (speedStopped) && (e.KeyCode == Keys.Enter))
            {
                logWindow.Text = "Pinging " + pingURLbox.Text + " with 32 bytes of data:" + Environment.NewLine;
                pingWorker.RunWorkerAsync(pingURLbox.Text);
            }
        }

        private void pingGoogleBtn_Click(object sender, EventArgs e)
        {
            myPingGoogleBtn_Click();
        }

        public void myPingGoogleBtn_Click()
        {
            if ((pingCancelled) && (speedStopped))
            {
                logWindow.Text = "Pinging www.google.com with 32 bytes of data:" + Environment.NewLine;
                pingWorker.RunWorkerAsync("www.google.com");
            }
        }

        private void pingIPbtn_Click(object sender, EventArgs e)
        {
            myPingAddressBtn_Click();
        }

        private void pingAddressControl_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                myPingAddressBtn_Click();
            }
        }

        public void myPingAddressBtn_Click()
        {
            if ((pingCancelled) && (speedStopped))
            {
                if (validateIP(pingAddressControl.Text))
                {
                    logWindow.Text = "Pinging " + pingAddressControl.Text + " with 32 bytes of data:" + Environment.NewLine;
                    pingWorker.RunWorkerAsync(pingAddressControl.Text);
                }
                else
                    MessageBox.Show("The IP address is invalid", "Invalid IP", MessageBoxButtons.OK);
            }
        }

        public bool validateIP(string ip2Validate)
        {
            // "..." is the address control's text when no octet has been typed.
            if (ip2Validate == "...")
            { return false; }
            string[] items = new string[4] {"", "", "", ""};
            // The parts are peeled off from the right. Each Substring keeps its leading dot, which
            // the loop below strips before the emptiness test.
            items[3] = ip2Validate.Substring(ip2Validate.LastIndexOf("."), ip2Validate.Length - ip2Validate.LastIndexOf("."));
            ip2Validate = ip2Validate.Remove(ip2Validate.LastIndexOf("."));
            items[2] = ip2Validate.Substring(ip2Validate.LastIndexOf("."), ip2Validate.Length - ip2Validate.LastIndexOf("."));
            ip2Validate = ip2Validate.Remove(ip2Validate.LastIndexOf("."));
            items[1] = ip2Validate.Substring(ip2Validate.LastIndexOf("."), ip2Validate.Length - ip2Validate.LastIndexOf("."));
            ip2Validate = ip2Validate.Remove(ip2Validate.LastIndexOf("."));
            items[0] = ip2Validate;
            for (int i = 0; i < 4; i++)
            {
                items[i] = items[i].Replace(".", "");
                if (items[i] == "")
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Sends one echo request with a 32-byte ASCII payload, a 120 ms timeout and DontFragment
        /// set. Any exception, such as a name that does not resolve, is logged here and turns into
        /// null.
        /// </summary>
        public PingReply singlePing(string ipAddress)
        {
            try
            {
                Ping pingSender = new Ping();
                PingOptions options = new PingOptions();
                options.DontFragment = true;
                string data = "aaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaa";
                byte[] buffer = Encoding.ASCII.GetBytes(data);
                int timeout = 120;
                return pingSender.Send(ipAddress, timeout, buffer, options);
            }
            catch (Exception)
            {
                // This runs on the ping worker, so the log is written on the UI thread.
                logWindow.Invoke((MethodInvoker)delegate { logWindow.Text += " Address not found." + Environment.NewLine; });
                return null;
            }
        }

        public void DisplayReply(PingReply reply)
        {
            // Failed lookups (null) and non-success statuses both count as sent and print as timed
            // out. Only successful replies add a round-trip time, so the statistics cover answered
            // pings only.
            packetsSent++;
            if (reply == null || reply.Status != IPStatus.Success)
            {
                logWindow.Text += "Request timed out." + Environment.NewLine;
                return;
            }
            if (reply.Status == IPStatus.Success)
            {
                packetsRxd++;
                // "bytes=32" matches the 32-byte payload built in singlePing.
                // An IPv6 reply has no options, so it shows no TTL.
                logWindow.Text += "Reply from " + reply.Address.ToString() + ": bytes=32 time="
                    + reply.RoundtripTime + "ms" + (reply.Options != null ? " TTL=" + reply.Options.Ttl : "") + Environment.NewLine;
            }
            tripTimes.Add(reply.RoundtripTime);
        }



        private void pingWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // pingCancelled doubles as the idle flag: false while a run is active, and set back to
            // true in RunWorkerCompleted. The start handlers require it to be true.
            pingCancelled = false;
            packetsLost = 0;
            packetsSent = 0;
            packetsRxd = 0;
            tripTimes.Clear();
            pingDestination = e.Argument.ToString();

            if (pingCountUpDown.Value > 0)
            {
                // The count is read again on every pass, so changing the spinner during a run
                // changes how many pings are sent.
                for (int i = 0; i < System.Convert.ToInt32(pingCountUpDown.Value); i++)
                {
                    // Cancellation is checked once per ping. Returning still raises
                    // RunWorkerCompleted, so statistics are printed for the pings already sent.
                    if (pingCancelled)
                    { return; }
                    // The one-second pause comes before each ping, including the first, which
                    // spaces pings like the command-line tool.
                    Thread.Sleep(1000);
                    bgReply = singlePing(e.Argument.ToString());
                    // The worker calls ReportProgress only to run DisplayReply on the UI thread
                    // with the reply just stored in bgReply. The percentage argument is never
                    // read.
                    pingWorker.ReportProgress(((i / Math.Max(1, System.Convert.ToInt32(pingCountUpDown.Value))) * 100));
                }
            }
            else
            {
                // A count of 0 means ping continuously. The loop only ends when Ctrl+C sets
                // pingCancelled.
                while (true)
                {
                    if (pingCancelled)
                    { return; }
                    Thread.Sleep(1000);
                    bgReply = singlePing(e.Argument.ToString());
                    pingWorker.ReportProgress(10);
                }
            }
        }

        private void pingWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            pingGroupBox.Enabled = true;
            // Every attempt counts as sent. For example, 4 sent and 3 received gives 1 lost and
            // "25" percent; 1 lost out of 3 gives "33.33".
            packetsLost = packetsSent - packetsRxd;
            decimal packetLoss = (Convert.ToDecimal(packetsLost) / Convert.ToDecimal(packetsSent)) * 100;
            string percentLost = "";
            if (packetsLost == 0)
            {
                percentLost = "0";
            }
            else
            {
                percentLost = packetLoss.ToString("##.##");
            }
            // Min, Max and Average throw on an empty list, so the round-trip line is written only
            // when at least one reply succeeded.
            if (tripTimes.Count > 0)
            {
                logWindow.Text += Environment.NewLine + "Ping statistics for " + pingDestination + ":" + Environment.NewLine
                + "     Packets: Sent = " + packetsSent + ", Received = " + packetsRxd + ", Lost = " + packetsLost
                + " (" + percentLost + "% loss)," + Environment.NewLine + "Approximate round trip times in milli-seconds:" + Environment.NewLine
                + "     Minimum = " + tripTimes.Min().ToString("0") + "ms, Maximum = "
                + tripTimes.Max().ToString("0") + "ms, Average = " + tripTimes.Average().ToString("0.##") + "ms";
            }
            else
            {
                logWindow.Text += Environment.NewLine + "Ping statistics for " + pingDestination + ":" + Environment.NewLine
                + "     Packets: Sent = " + packetsSent + ", Received = " + packetsRxd + ", Lost = " + packetsLost
                + " (" + percentLost + "% loss)";
            }
            // Marks the window idle again so a new ping or the speed check can start.
            pingCancelled = true;

        }

        private void pingWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            DisplayReply(bgReply);
        }

        public void bitsTest()
        {
            Manager bitsManager = new Manager();
            Job myFile = new Job("Simple Job");
            myFile.Files.Add("http://www.someplace.com/download/file.zip", @"c:\file.zip");
            bitsManager.Jobs.Add(myFile);
            myFile.Resume();
        }


        /// <summary>
        /// No exception reaches the caller. On failure it returns the bytes copied so far, 0 if
        /// nothing was read.
        /// </summary>
        public static int DownloadFile(String remoteFilename, String localFilename)
        {
            // Function will return the number of bytes processed
            // to the caller. Initialize to 0 here.
            int bytesProcessed = 0;

            // Assign values to these objects here so that they can
            // be referenced in the finally block
            Stream remoteStream = null;
            Stream localStream = null;
            WebResponse response = null;

            // Use a try/catch/finally block as both the WebRequest and Stream
            // classes throw exceptions upon error
            try
            {
                // Create a request for the specified remote file name
                WebRequest request = WebRequest.Create(remoteFilename);
                if (request != null)
                {
                    // Send the request to the server and retrieve the
                    // WebResponse object
                    response = request.GetResponse();
                    if (response != null)
                    {
                        // Once the WebResponse object has been retrieved,
                        // get the stream object associated with the response's data
                        remoteStream = response.GetResponseStream();

                        // Create the local file
                        localStream = File.Create(localFilename);

                        // Allocate a 1k buffer
                        byte[] buffer = new byte[1024];
                        int bytesRead;

                        // Simple do/while loop to read from stream until
                        // no bytes are returned
                        do
                        {
                            // Read data (up to 1k) from the stream
                            bytesRead = remoteStream.Read(buffer, 0, buffer.Length);

                            // Write the data to the local file
                            localStream.Write(buffer, 0, bytesRead);

                            // Increment total bytes processed
                            bytesProcessed += bytesRead;

                        } while (bytesRead > 0);
                    }
                }
            }
            catch (Exception e)
            {
                // Errors only go to the console, which a Windows Forms app normally does not show.
                Console.WriteLine(e.Message);
            }
            finally
            {
                // Close the response and streams objects here
                // to make sure they're closed even if an exception
                // is thrown at some point
                if (response != null) response.Close();
                if (remoteStream != null) remoteStream.Close();
                if (localStream != null) localStream.Close();
            }

            // Return total bytes processed to caller.
            return bytesProcessed;
        }
    }





}
