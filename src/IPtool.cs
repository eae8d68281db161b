/*
 * Lists the machine's network interfaces in a window, shows the chosen one's first default
 * gateway, and hands gateway pings and a per-second traffic readout to a SystemLog window created
 * once in the constructor and kept for the form's life. Choosing an adapter sets selectedAdapter,
 * which ShowNetworkTraffic and the timer later read. ShowNetworkTraffic records starting byte
 * counters before starting the timer. Each tick then writes the growth since the last sample and
 * moves the baseline forward.
 */
namespace myIPtool
{
    using System;
    using System.Linq;
    using System.Net.NetworkInformation;
    using System.Windows.Forms;

    public class IPtool : System.Windows.Forms.Form
    {
        /// <summary>
        /// Holds the traffic timer, so Dispose releases it together with the form.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox adapterBox;
        private System.Windows.Forms.Label label2;
        public System.Windows.Forms.TextBox currGWbox;
        public System.Windows.Forms.Button pingGWbtn;
        private System.Windows.Forms.Timer trafficTimer;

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
            this.label1 = new System.Windows.Forms.Label();
            this.adapterBox = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.currGWbox = new System.Windows.Forms.TextBox();
            this.pingGWbtn = new System.Windows.Forms.Button();
            this.trafficTimer = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 15);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(52, 15);
            this.label1.TabIndex = 0;
            this.label1.Text = "Adapter:";
            // 
            // adapterBox
            // 
            this.adapterBox.DisplayMember = "Name";
            this.adapterBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.adapterBox.Location = new System.Drawing.Point(110, 12);
            this.adapterBox.Name = "adapterBox";
            this.adapterBox.Size = new System.Drawing.Size(200, 23);
            this.adapterBox.TabIndex = 1;
            this.adapterBox.SelectedIndexChanged += new System.EventHandler(this.adapterBox_SelectedIndexChanged);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(12, 44);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(92, 15);
            this.label2.TabIndex = 2;
            this.label2.Text = "Default Gateway:";
            // 
            // currGWbox
            // 
            this.currGWbox.Location = new System.Drawing.Point(110, 41);
            this.currGWbox.Name = "currGWbox";
            this.currGWbox.ReadOnly = true;
            this.currGWbox.Size = new System.Drawing.Size(200, 23);
            this.currGWbox.TabIndex = 3;
            // 
            // pingGWbtn
            // 
            this.pingGWbtn.Location = new System.Drawing.Point(110, 70);
            this.pingGWbtn.Name = "pingGWbtn";
            this.pingGWbtn.Size = new System.Drawing.Size(200, 23);
            this.pingGWbtn.TabIndex = 4;
            this.pingGWbtn.Text = "Default Gateway";
            this.pingGWbtn.UseVisualStyleBackColor = true;
            this.pingGWbtn.Click += new System.EventHandler(this.pingGWbtn_Click);
            // 
            // trafficTimer
            // 
            this.trafficTimer.Interval = 1000;
            this.trafficTimer.Tick += new System.EventHandler(this.trafficTimer_Tick);
            // 
            // IPtool
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(324, 105);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.adapterBox);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.currGWbox);
            this.Controls.Add(this.pingGWbtn);
            this.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Name = "IPtool";
            this.Text = "IPTool";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        /// <summary>
        /// Set only by the adapter list's change handler; the traffic code assumes it is not null.
        /// </summary>
        public NetworkInterface selectedAdapter;
        /// <summary>
        /// Built with a reference to this form so the log can call back into it and use its public
        /// controls.
        /// </summary>
        public SystemLog systemLog;
        /// <summary>
        /// Counters from the previous sample; each tick subtracts them from the current totals.
        /// </summary>
        private long lastBytesSent;
        private long lastBytesReceived;

        public IPtool()
        {
            InitializeComponent();
            // Created after InitializeComponent, so the form's controls already exist when the log
            // receives this form.
            systemLog = new SystemLog(this);
            adapterBox.Items.AddRange(NetworkInterface.GetAllNetworkInterfaces());
            if (adapterBox.Items.Count > 0)
            {
                // Selecting the first adapter runs adapterBox_SelectedIndexChanged, so the gateway
                // box is filled at start; with no adapters, selectedAdapter stays null.
                adapterBox.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Shows the chosen adapter's first default gateway, or nothing where it has none.
        /// </summary>
        private void adapterBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The list holds only NetworkInterface objects, so the cast holds for any selection.
            selectedAdapter = (NetworkInterface)adapterBox.SelectedItem;
            GatewayIPAddressInformation gateway = selectedAdapter.GetIPProperties().GatewayAddresses.FirstOrDefault();
            currGWbox.Text = gateway == null ? "" : gateway.Address.ToString();
        }

        /// <summary>
        /// The log is shown before the ping: its Load event creates the list the ping worker uses.
        /// It has no owner, so closing this window ends the program.
        /// </summary>
        private void pingGWbtn_Click(object sender, EventArgs e)
        {
            systemLog.Show();
            pingGWbtn.Enabled = false;
            systemLog.myPingGWbtn_Click();
        }

        /// <summary>
        /// Only the Up status counts as connected; every other status, such as Down or Dormant,
        /// gives false.
        /// </summary>
        public bool isMediaConnected(NetworkInterface adapter)
        {
            return adapter.OperationalStatus == OperationalStatus.Up;
        }

        /// <summary>
        /// Called by the log's speed button after it flips speedStopped: the timer runs while the
        /// speed check is on.
        /// </summary>
        public void ShowNetworkTraffic()
        {
            if (systemLog.speedStopped)
            {
                trafficTimer.Stop();
            }
            else
            {
                // Seeding the counters here means the first tick reports one interval only; for
                // example, 5000 bytes sent now and 5600 a second later prints 600.
                IPv4InterfaceStatistics stats = selectedAdapter.GetIPv4Statistics();
                lastBytesSent = stats.BytesSent;
                lastBytesReceived = stats.BytesReceived;
                trafficTimer.Start();
            }
        }

        /// <summary>
        /// Writes the bytes the selected adapter sent and received in the last second.
        /// </summary>
        private void trafficTimer_Tick(object sender, EventArgs e)
        {
            IPv4InterfaceStatistics stats = selectedAdapter.GetIPv4Statistics();
            // The timer interval is 1000 ms, so each difference is read as bytes per second; a
            // Windows Forms timer ticks on the UI thread, which lets it append to the log's text
            // box directly.
            systemLog.MainText.Text += "Sent = " + (stats.BytesSent - lastBytesSent) + " bytes/s, Received = "
                + (stats.BytesReceived - lastBytesReceived) + " bytes/s" + Environment.NewLine;
            // Moving the baseline forward keeps each line to one interval instead of a running
            // total.
            lastBytesSent = stats.BytesSent;
            lastBytesReceived = stats.BytesReceived;
        }
    }
}
