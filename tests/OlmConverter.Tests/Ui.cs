using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using OlmTestData;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace OlmConverter.Tests
{
    /// <summary>
    /// Drives the forms as a user does. The modal dialogs that the code opens are found by a timer
    /// on the test's thread (it ticks inside their modal loops): each form is given to the handler
    /// of its type once, and message boxes are closed. Every form handled is recorded.
    /// </summary>
    internal sealed class Ui : IDisposable
    {
        private readonly System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 20 };
        private readonly List<KeyValuePair<Func<Form, bool>, Action<Form>>> handlers = new List<KeyValuePair<Func<Form, bool>, Action<Form>>>();
        private readonly HashSet<Form> handled = new HashSet<Form>();

        public Ui()
        {
            this.timer.Tick += this.Tick;
            this.timer.Start();
        }

        /// <summary>"Type" for each form handled, "MessageBox: text" for each message box, "Error: text" for a handler that failed.</summary>
        public List<string> Shown { get; } = new List<string>();

        public Ui On<T>(Action<T> handler)
            where T : Form
        {
            this.handlers.Add(new KeyValuePair<Func<Form, bool>, Action<Form>>(f => f is T, f => handler((T)f)));
            return this;
        }

        /// <summary>Answers Mono's save-file dialog: the file name typed is path, then Save.</summary>
        public Ui OnSaveDialog(string path)
        {
            this.handlers.Add(new KeyValuePair<Func<Form, bool>, Action<Form>>(f => f.GetType().Name == "DialogForm", f =>
            {
                f.Controls.OfType<ComboBox>().Single(c => c.DropDownStyle != ComboBoxStyle.DropDownList).Text = path;
                f.Controls.OfType<Button>().Single(b => b.Text == "Save").PerformClick();
            }));
            return this;
        }

        public void Dispose()
        {
            this.timer.Dispose();
        }

        public static T Find<T>(Control root, string name)
            where T : Control
        {
            return (T)root.Controls.Find(name, true).Single();
        }

        public static void Click(Control root, string name)
        {
            Find<Button>(root, name).PerformClick();
        }

        /// <summary>Pumps the test thread's messages until the condition holds (one minute at most).</summary>
        public static void WaitFor(Func<bool> condition)
        {
            DateTime end = DateTime.Now.AddMinutes(1);
            while (!condition())
            {
                Assert.True(DateTime.Now < end, "timed out");
                Application.DoEvents();
                Thread.Sleep(10);
            }
        }

        /// <summary>A new temp folder with the standard sample archive in it, as "sample.olm".</summary>
        public static string Sample(out string dir)
        {
            dir = OlmArchiveBuilder.NewTempFolder();
            return OlmArchiveBuilder.Sample().Save(Path.Combine(dir, "sample.olm"));
        }

        /// <summary>The tree the start form builds for the archives.</summary>
        public static TreeView Tree(params string[] archives)
        {
            MainForm mainForm = new MainForm();
            mainForm.AddArchives(archives);
            return Find<TreeView>(mainForm, "archiveTree");
        }

        private void Tick(object sender, EventArgs e)
        {
            foreach (Form form in Application.OpenForms.Cast<Form>().ToArray())
            {
                Action<Form> handler = this.handlers.Where(h => h.Key(form)).Select(h => h.Value).FirstOrDefault();
                bool messageBox = form.GetType().Name == "MessageBoxForm";
                if (!form.Visible || this.handled.Contains(form) || (handler == null && !messageBox))
                {
                    continue;
                }

                this.handled.Add(form);
                this.Shown.Add(messageBox ? "MessageBox: " + form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form) : form.GetType().Name);
                // Posted, not run here: Mono's timer does not tick again until its handler returns,
                // and the handler may open a dialog of its own.
                form.BeginInvoke(new Action(() =>
                {
                    try
                    {
                        (handler ?? (f => f.Close()))(form);
                    }
                    catch (Exception exception)
                    {
                        this.Shown.Add("Error: " + exception.Message);
                    }
                }));
            }
        }
    }
}
