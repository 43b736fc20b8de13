using System;
using System.Windows.Forms;

using IndicatorControls;

/// <summary>
/// Example host of IndicatorControls: a window with a DigitalInputIndicator showing the byte
/// given on the command line.
/// </summary>
internal static class Program
{
    [STAThread]
    private static void Main(string[] args)
    {
        var value = args.Length > 0 ? int.Parse(args[0]) : 0;
        var form = new Form
        {
            Text = "IndicatorValue " + value,
            AutoSize = true,
            AutoSizeMode = AutoSizeMode.GrowAndShrink
        };
        form.Controls.Add(new DigitalInputIndicator { IndicatorValue = value });
        Application.Run(form);
    }
}
