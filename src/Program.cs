/*
 * Starts the Windows Forms message loop with the main form.
 */
using System;
using System.Windows.Forms;

namespace ListNetworkComputers
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.Run(new frmMain());
        }
    }
}
