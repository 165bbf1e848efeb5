/*
 * Drives frmMain's progress display while nbtstat processes run. After a two-second pause it polls
 * the process list every half second. Each pass shows in countlabel how many process names contain
 * nbtstat, and it steps progressBar1 by 10 while a process named exactly nbtstat exists. Once no
 * such process is found, it fills the bar to 100 and then empties it to 0 in steps of 10.
 */
using System.Diagnostics;
using System.Collections;

namespace ManageNetworkComputers
{
    public class Problem
    {
        /// <summary>
        /// Holds the names from one snapshot. It is cleared at the end of each pass, so the
        /// exact-name check sees only the current processes.
        /// </summary>
        ArrayList processesBook = new ArrayList();
        public void prob()
        {
            System.Threading.Thread.Sleep(2000);
            bool check_;

            var howmanyprocesses = 0;
            do
            {
                var processlist = Process.GetProcesses();
                foreach (var theprocess in processlist)
                {
                    // Mono reads the name only now, and throws for a process that has ended since
                    // the list was taken: it no longer runs, so it is passed over.
                    string processname;
                    try
                    {
                        processname = theprocess.ProcessName;
                    }
                    catch (System.InvalidOperationException)
                    {
                        continue;
                    }
                    if (processname.Contains("nbtstat"))
                    {
                        howmanyprocesses += 1;
                    }
                    processesBook.Add(processname);
                }
                ListNetworkComputers.frmMain.countlabel.Text = howmanyprocesses.ToString();
                howmanyprocesses = 0;
                // The count above matches any name containing nbtstat, but polling goes on only
                // while some name equals nbtstat exactly.
                if (processesBook.Contains("nbtstat"))
                {
                    check_ = true;
                    if (ListNetworkComputers.frmMain.progressBar1.Value > 200)
                    {
                    }
                    else
                    {
                        ListNetworkComputers.frmMain.progressBar1.Value += 10;
                    }
                    // The bar wraps: from 190 the step gives 200, which resets to 0, so while
                    // polling it cycles from 0 to 190.
                    if (ListNetworkComputers.frmMain.progressBar1.Value >= 200)
                    {
                        ListNetworkComputers.frmMain.progressBar1.Value = 0;
                    }
                }
                else
                {
                    check_ = false;
                }
                System.Threading.Thread.Sleep(500);
                processesBook.Clear();
            }
            while (check_);
           

            // Starting from 30, this steps through 40, 50 and on up to 100, and the loop below
            // then steps back down to 0. Starting from 0 it still ends at 100.
            do
            {
                ListNetworkComputers.frmMain.progressBar1.Value += 10;
            }
            while (ListNetworkComputers.frmMain.progressBar1.Value < 100);

            do
            {
                ListNetworkComputers.frmMain.progressBar1.Value -= 10;
            }
            while (ListNetworkComputers.frmMain.progressBar1.Value > 0);
        }
        
    }
}
