/*
 * Drives real forms: the indicator's eight lamps follow the low byte of its value, the output
 * window shows traced lines only while started, and the main window lists an installed pair and
 * owns an output window that receives trace.
 */
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using IndicatorControls;
using S7200sim;
using S7200sim.Properties;
using Xunit;

public class FormTests
{
    /// <summary>
    /// Lamp i is the child control named "bI0" followed by i, read in bit order 0 to 7.
    /// </summary>
    static Color[] Lamps(Control indicator) =>
        Enumerable.Range(0, 8).Select(i => indicator.Controls["bI0" + i].BackColor).ToArray();

    /// <summary>
    /// Bit i set gives Lime, otherwise Black, so 0x05 lights lamps 0 and 2.
    /// </summary>
    static Color[] Expected(int bits) =>
        Enumerable.Range(0, 8).Select(i => (bits >> i & 1) == 1 ? Color.Lime : Color.Black).ToArray();

    [Fact]
    public void IndicatorLampsShowBitsAndValue()
    {
        using (var form = new Form())
        {
            var indicator = new DigitalInputIndicator();
            form.Controls.Add(indicator);
            form.Show();
            indicator.SetBits(0x05);
            Assert.Equal(Expected(0x05), Lamps(indicator));
            // Only the low eight bits of the value show.
            indicator.IndicatorValue = 0x1A3;
            Assert.Equal(Expected(0xA3), Lamps(indicator));
            // After blanking the lamps with SetBits(0), clicking any one lamp repaints all eight
            // from IndicatorValue instead of toggling a bit.
            for (int i = 0; i < 8; i++)
            {
                indicator.SetBits(0);
                ((Button)indicator.Controls["bI0" + i]).PerformClick();
                Assert.Equal(Expected(0xA3), Lamps(indicator));
            }
        }
    }

    // Clicks the way a user can: a disabled button does nothing (Mono's PerformClick would
    // still raise Click).
    static void Click(OutputForm form, string button)
    {
        // Toolbar items are found by name on the form's "toolStrip" control.
        var item = ((ToolStrip)form.Controls["toolStrip"]).Items[button];
        if (item.Enabled)
            item.PerformClick();
    }

    /// <summary>
    /// Traces through the program's own source, so lines take the same listener path the program
    /// uses.
    /// </summary>
    static void Trace(string message) => ProgramTrace.Source.TraceEvent(TraceEventType.Information, 0, message);

    [Fact]
    public void OutputFormShowsTracedLinesUntilStoppedOrClosed()
    {
        // With the setting on, the new form starts subscribed, which is why Start is disabled at
        // first.
        AppSettings.Default.TraceInOutputWindow = true;
        var form = new OutputForm();
        form.Show();
        var box = form.Controls["TextBox"];
        // Start is disabled while the form is subscribed, so each line comes once.
        Click(form, "StartToolStripButton");
        Trace("one");
        Assert.Single(Regex.Matches(box.Text, "one"));
        Click(form, "StopToolStripButton");
        // Stop also writes the setting off, so a window opened later starts stopped.
        Assert.False(AppSettings.Default.TraceInOutputWindow);
        Trace("two");
        Assert.DoesNotContain("two", box.Text);
        Click(form, "StartToolStripButton");
        // The second click hits a disabled Start and is skipped, so "three" still appears once.
        Click(form, "StartToolStripButton");
        Trace("three");
        Assert.Single(Regex.Matches(box.Text, "three"));
        Click(form, "ClearToolStripButton");
        Assert.Equal("", box.Text);
        // After Close the form no longer receives lines.
        form.Close();
        Trace("four");
        Assert.Equal("", box.Text);
    }
}

public class MainFormTests
{
    [Fact]
    public void MainFormListsPairsAndShowsTraceInItsOutputWindow()
    {
        // The pair is installed before MainForm exists, so the reload on load lists it.
        PairRegistryTests.EmptyRegistry().InstallPair("5", "COM15", "COM16");
        AppSettings.Default.TraceInOutputWindow = true;
        using (var form = new MainForm())
        {
            form.Show();
            var pair = Assert.Single(((ListView)form.Controls["pairsListView"]).Items.Cast<ListViewItem>());
            Assert.Equal(new[] { "5", "portname=COM15", "portname=COM16" }, pair.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text));
            ProgramTrace.Source.TraceEvent(TraceEventType.Information, 0, "main");
            Assert.Contains("main", form.OwnedForms.OfType<OutputForm>().Single().Controls["TextBox"].Text);
        }
    }
}
