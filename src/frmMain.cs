/*
 * Builds a window with a text box of addresses, a Scan button, a two-column list, a count label
 * and a progress bar. The list, label and bar sit in public static fields, so code outside the
 * form can reach them. Scan starts one thread per text box line running UrlFetcher.Fetch, then one
 * more running Problem.prob.
 */
using System;
using System.Threading;
using System.Windows.Forms;
using ManageNetworkComputers;

namespace ListNetworkComputers
{
    public class frmMain : Form
    {
        /// <summary>
        /// Static and reassigned by each new frmMain, so the latest form's controls win.
        /// </summary>
        public static ListView customlistView1;
        public static Label countlabel;
        public static ProgressBar progressBar1;
        private TextBox iptextBox;

        public frmMain()
        {
            Text = "List Network Computers";
            Width = 480;
            Height = 480;
            customlistView1 = new ListView { View = View.Details, Dock = DockStyle.Fill };
            customlistView1.Columns.Add("Name", 200);
            customlistView1.Columns.Add("IP Address", 200);
            iptextBox = new TextBox { Multiline = true, ScrollBars = ScrollBars.Vertical, Dock = DockStyle.Top, Height = 100 };
            var scanbutton = new Button { Text = "Scan", Dock = DockStyle.Top };
            scanbutton.Click += scanbutton_Click;
            countlabel = new Label { Text = "0", Dock = DockStyle.Bottom };
            progressBar1 = new ProgressBar { Maximum = 200, Dock = DockStyle.Bottom };
            // WinForms docks the last added control first, so the Fill list must come first to
            // take only the space the others leave.
            Controls.AddRange(new Control[] { customlistView1, scanbutton, iptextBox, countlabel, progressBar1 });
        }

        private void scanbutton_Click(object sender, EventArgs e)
        {
            // Every line gets its own thread, blank lines included.
            foreach (var line in iptextBox.Lines)
            {
                new Thread(new UrlFetcher(line).Fetch).Start();
            }
            // Started right after the lookup threads, without waiting for any of them.
            new Thread(new Problem().prob).Start();
        }
    }
}
