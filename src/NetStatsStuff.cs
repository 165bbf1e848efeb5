/*
 * Runs the Windows nbtstat tool with -A against the address passed to the constructor, and turns
 * its output into rows of frmMain.customlistView1, each row a name with the address as its
 * subitem. Fetch and mapstat parse in the same way: only output lines containing <20> are used,
 * each is split on that marker, and each non-empty piece without UNIQUE becomes a row. Any
 * exception ends the method silently, and rows already added stay.
 */
using System;
using System.Text.RegularExpressions;

namespace ManageNetworkComputers
{
    public class tester
    {
        public void test(string ip)
        {
        }
    }
    public class UrlFetcher
    {

        private string url;

        /// <summary>
        /// This is set while the object is constructed, so frmMain and its customlistView1 must
        /// already exist when a UrlFetcher is created.
        /// </summary>
        private System.Windows.Forms.ListView.ListViewItemCollection breakfast = ListNetworkComputers.frmMain.customlistView1.Items;

        /// <summary>
        /// The argument is an IP address in text form, which Fetch and mapstat parse.
        /// </summary>
        public UrlFetcher(string url)
        {
            this.url = url;
        }

        public void Fetch()
        {
            var breakfast = ListNetworkComputers.frmMain.customlistView1.Items;
            var ip = this.url;
            try
            {
                System.Net.IPAddress address;
                // Text that is not a valid IP address returns before any process starts, and only
                // the address as the parsed object formats it reaches the command line.
                if (!System.Net.IPAddress.TryParse(ip, out address))
                {
                    return;
                }
                var process = new System.Diagnostics.Process();
                process.StartInfo.Arguments = " -A " + address.ToString();
                process.EnableRaisingEvents = false;
                process.StartInfo.UseShellExecute = false;
                process.StartInfo.RedirectStandardOutput = true;
                process.StartInfo.RedirectStandardError = true;
                process.StartInfo.CreateNoWindow = true;
                process.StartInfo.FileName = "nbtstat";
                process.Start();
                var myStreamReader = process.StandardOutput;

                string textStream;
                while ((textStream = myStreamReader.ReadLine()) != null)
                {
                    if (textStream.Contains("<20>"))
                    {
                        // Example: the line '  HOST  <20>  UNIQUE  Registered' splits into '  HOST
                        // ' and '  UNIQUE  Registered'. Only the first piece is added, with its
                        // spaces kept.
                        var strResult = Regex.Split(textStream, "<20>");

                        foreach (var a in strResult)
                        {
                            if (!(a == ""))
                            {
                                if ((a.Contains("UNIQUE")))
                                {
                                }
                                else
                                {
                                    // Invoke runs the add on the list view's own thread and blocks
                                    // until it is done, so Fetch can run on a worker thread and
                                    // rows appear in output order.
                                    ListNetworkComputers.frmMain.customlistView1.Invoke((System.Windows.Forms.MethodInvoker)(() => breakfast.Add(a, 0).SubItems.Add(ip)));
                                }
                            }
                        }
                    }
                }
                // The wait comes only after stdout has been read to its end, so the tool cannot
                // block on a full output pipe while this call waits for it.
                process.WaitForExit();
                process.Dispose();
            }
            catch (Exception)
            {
            }
        }

        public void mapstat()
        {
            var breakfast = ListNetworkComputers.frmMain.customlistView1.Items;
            var ip = this.url;
            try
            {
                System.Net.IPAddress address;
                if (!System.Net.IPAddress.TryParse(ip, out address))
                {
                    return;
                }
                var process = new System.Diagnostics.Process();
                process.StartInfo.Arguments = " -A " + address.ToString();
                process.EnableRaisingEvents = false;
                process.StartInfo.UseShellExecute = false;
                process.StartInfo.RedirectStandardOutput = true;
                process.StartInfo.RedirectStandardError = true;
                process.StartInfo.CreateNoWindow = true;

                process.StartInfo.FileName = "nbtstat";
                process.Start();

                var myStreamReader = process.StandardOutput;

                string textStream;
                while ((textStream = myStreamReader.ReadLine()) != null)
                {
                    if (textStream.Contains("<20>"))
                    {
                        var s = textStream;
                        var strResult = Regex.Split(s, "<20>");

                        foreach (var a in strResult)
                        {
                            if (!(a == ""))
                            {
                                if ((a.Contains("UNIQUE")))
                                {
                                }
                                else
                                {
                                    // Rows are added directly, without Invoke, so this method has
                                    // to be called on the thread that owns the list view.
                                    breakfast.Add(a, 0).SubItems.Add(ip);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
