/*
 * Two xunit tests drive the form's static controls from other threads. The first runs the form on
 * its own thread, starts one lookup thread per line as Scan does, and checks the resulting rows.
 * The second runs prob against fake nbtstat processes and samples the count label. Parallel runs
 * are off because both tests share the static fields.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using ListNetworkComputers;
using ManageNetworkComputers;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class JobTests
{
    /// <summary>
    /// CallerFilePath fills in this source file's compile-time path, so the result is the tests
    /// folder.
    /// </summary>
    static string Here([CallerFilePath] string path = "")
    {
        return Path.GetDirectoryName(path);
    }

    [Fact]
    public void ScanListsOneRowPerAddressAndNoneForABadLine()
    {
        // Prepends the tests folder with the Unix separator, so programs there are found first.
        Environment.SetEnvironmentVariable("PATH", Here() + ":" + Environment.GetEnvironmentVariable("PATH"));
        var form = new frmMain();
        var window = new Thread(() => System.Windows.Forms.Application.Run(form)) { IsBackground = true };
        window.Start();
        // The handle is created on the window thread, so the test polls until the list can take
        // rows.
        while (!frmMain.customlistView1.IsHandleCreated)
        {
            Thread.Sleep(10);
        }
        // A thread a line, as Scan starts them: the rows arrive together while the window draws.
        var addresses = Enumerable.Range(1, 20).Select(i => "127.0.0." + i).ToList();
        var lookups = addresses.Concat(new[] { "not an address" }).Select(line => new Thread(new UrlFetcher(line).Fetch) { IsBackground = true }).ToList();
        lookups.ForEach(lookup => lookup.Start());
        Assert.True(lookups.All(lookup => lookup.Join(10000)));
        var rows = frmMain.customlistView1.Items.Cast<System.Windows.Forms.ListViewItem>()
            .Select(row => row.Text.Trim() + " " + row.SubItems[1].Text);
        Assert.Equal(addresses.Select(address => "PC" + address.Split('.')[3] + " " + address).OrderBy(row => row), rows.OrderBy(row => row));
        // The form belongs to the window thread, so it is closed there.
        form.Invoke((System.Windows.Forms.MethodInvoker)form.Close);
        window.Join();
    }

    [Fact]
    public void ProbCountsRunningLookupsAndEmptiesTheBar()
    {
        new frmMain();
        var nbtstat = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString(), "nbtstat");
        Directory.CreateDirectory(Path.GetDirectoryName(nbtstat));
        // Each copy of sleep runs under the name nbtstat for eight seconds.
        File.Copy("/bin/sleep", nbtstat);
        var lookups = new[] { Process.Start(nbtstat, "8"), Process.Start(nbtstat, "8") };
        // Other processes come and go while prob reads the names of the running ones.
        var others = Process.Start("/bin/sh", "-c 'while :; do /bin/true; done'");
        var prob = new Thread(new Problem().prob);
        prob.Start();
        var counts = new List<string>();
        // Samples the label every 100 ms, for at most about 20 seconds.
        for (var i = 0; i < 200 && !prob.Join(100); i++)
        {
            counts.Add(frmMain.countlabel.Text);
        }
        others.Kill();
        Assert.False(prob.IsAlive);
        Assert.Contains("2", counts);
        Assert.All(lookups, lookup => Assert.True(lookup.HasExited));
        Assert.Equal(0, frmMain.progressBar1.Value);
    }
}
