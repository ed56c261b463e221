using System;
using System.Windows.Forms;

internal static class Program
{
    /// <summary>Starts the converter; OLM files named on the command line are opened at once.</summary>
    [STAThread]
    private static void Main(string[] args)
    {
        Application.EnableVisualStyles();
        Application.SetCompatibleTextRenderingDefault(false);
        MainForm mainForm = new MainForm();
        mainForm.AddArchives(args);
        Application.Run(mainForm);
    }
}
