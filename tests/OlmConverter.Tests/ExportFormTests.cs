/*
 * Drives the export form through its controls, which are found by name, and through button clicks.
 * It checks the dialogs and message boxes that the Ui helper records in Shown, then the files that
 * each job leaves on disk. Open and Fill prepare a shown form with a destination, the log turned
 * off and one output type picked. Output lists what a job wrote as relative paths in ordinal
 * order, so assertions compare stable sequences. Handlers registered with On<T> answer each dialog
 * as it appears, so the expected Shown list in a test also fixes the order in which the form opens
 * its dialogs. The upload tests point the process-wide OLM_EXCHANGE_MAILBOX variable at a folder
 * and then read the mailbox as plain folders of files.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using OlmTestData;
using Xunit;

namespace OlmConverter.Tests
{
    /// <summary>
    /// The export form (ExportForm, then MailExportForm) on the start form's tree. Control names,
    /// output folders and file extensions are hidden strings, so they read as numbers here.
    /// </summary>
    public class ExportFormTests
    {
        /// <summary>
        /// These are names of the form's controls, including the radio buttons that pick the output
        /// type. Done is the Shown entry for the message box that closes each job that finishes
        /// writing files.
        /// </summary>
        private const string Convert = "592795570";
        private const string Destination = "592790233";
        private const string Log = "592795538";
        private const string Pst = "592796869";
        private const string Eml = "592796735";
        private const string Done = "MessageBox: 592795885";
        private const string LogFolder = "592795500";
        private const string FirstUpload = "592795982";
        private const string SecondUpload = "592795994";

        /// <summary>
        /// Shows a new form for the given tree and trial flag, then fills it. The caller owns the
        /// returned form and disposes it.
        /// </summary>
        private static ExportForm Open(TreeView tree, bool trial, string destination, string type)
        {
            ExportForm form = new ExportForm(tree, trial);
            form.Show();
            return Fill(form, destination, type);
        }

        /// <summary>Sets the destination, turns the log off and picks the type's radio button.</summary>
        private static ExportForm Fill(ExportForm form, string destination, string type)
        {
            // The log is unchecked so that a job writes no log file. A test that wants a log
            // checks the box again after Fill, as LogRecordsTheConversion does.
            Ui.Find<CheckBox>(form, Log).Checked = false;
            Ui.Find<TextBox>(form, Destination).Text = destination;
            Ui.Find<RadioButton>(form, type).Checked = true;
            return form;
        }

        /// <summary>The files that a job wrote below the destination (the job appends 592796563 to it).</summary>
        private static string[] Output(string destination)
        {
            // The suffix is joined by string concatenation, not Path.Combine, so it attaches to
            // the destination's last name: a destination of dir/out gives dir/out592796563.
            // Substring(root.Length + 1) drops the root and its separator. A missing root gives an
            // empty array, so tests can assert that nothing was written.
            string root = destination + "592796563";
            return Directory.Exists(root) ? Directory.GetFiles(root, "*", SearchOption.AllDirectories).Select(f => f.Substring(root.Length + 1)).OrderBy(f => f, StringComparer.Ordinal).ToArray() : new string[0];
        }

        /// <summary>
        /// Returns names only, without subfolders, in ordinal order so that expected arrays can be
        /// written in a fixed order.
        /// </summary>
        private static string[] Files(string folder)
        {
            return Directory.GetFiles(folder).Select(Path.GetFileName).OrderBy(f => f, StringComparer.Ordinal).ToArray();
        }

        [Fact]
        public void ConvertAsksForAFolderADestinationAndALogFolder()
        {
            string dir;
            using (Ui ui = new Ui())
            using (ExportForm form = new ExportForm(Ui.Tree(Ui.Sample(out dir)), false))
            {
                form.Show();
                Ui.Find<RadioButton>(form, "592797270").Checked = true; // pick folders: none is ticked
                Ui.Click(form, Convert);
                Ui.Find<RadioButton>(form, "592797319").Checked = true; // the whole archive
                Ui.Click(form, Convert);
                Ui.Find<TextBox>(form, Destination).Text = Path.Combine(dir, "out");
                Ui.Click(form, Convert);
                // Three clicks give three different message boxes, one for each input the test
                // name lists. No job starts, so the output root never appears.
                Assert.Equal(new[] { "MessageBox: 592796335", "MessageBox: 592796430", "MessageBox: 592796485" }, ui.Shown);
                Assert.Empty(Output(Path.Combine(dir, "out")));
            }
        }

        [Fact]
        public void PstJobWritesOnePstPerArchive()
        {
            string dir;
            string sample = Ui.Sample(out dir);
            string second = OlmArchiveBuilder.Sample().Save(Path.Combine(dir, "second.olm"));
            string destination = Path.Combine(dir, "out");
            // The image settings dialog is confirmed with its defaults, which give one PST per
            // archive.
            using (Ui ui = new Ui().On<ImageSettingsDialog>(d => Ui.Click(d, "okButton")))
            using (ExportForm form = Open(Ui.Tree(sample, second), false, destination, Pst))
            {
                Ui.Click(form, Convert);
                Assert.Equal(new[] { "ImageSettingsDialog", Done }, ui.Shown);
                string[] files = Output(destination);
                // Each file name starts with its archive's name and an underscore, and the ordinal
                // sort puts sample before second.
                Assert.Equal(new[] { "sample_", "second_" }, files.Select(f => f.Substring(0, f.IndexOf('_') + 1)));
                // The PST is opened as a zip archive. Entries with an empty Name are folder
                // entries, so the second count keeps only the two messages under Inbox/Projects.
                using (ZipArchive pst = ZipFile.OpenRead(destination + "592796563/" + files[0]))
                {
                    Assert.Equal(15, pst.Entries.Count(e => e.Name.EndsWith(".eml")));
                    Assert.Equal(2, pst.Entries.Count(e => e.FullName.StartsWith("Inbox/Projects/") && e.Name != string.Empty));
                }
            }
        }

        [Fact]
        public void PstJobWritesOnePstForAllArchivesAndSplitsItBySize()
        {
            string dir;
            string sample = Ui.Sample(out dir);
            // Each body is 400000 characters. With a split size of 1 in the combo box's first
            // unit, the two messages yield one PST plus two part files.
            string body = new string('x', 400000);
            string big = new OlmArchiveBuilder().Mail("Inbox", "First", "Bob", "bob@example.org", body).Mail("Inbox", "Second", "Bob", "bob@example.org", body).Save(Path.Combine(dir, "big.olm"));
            string destination = Path.Combine(dir, "out");
            using (Ui ui = new Ui().On<ImageSettingsDialog>(d =>
            {
                Ui.Find<CheckBox>(d, "onePstCheckBox").Checked = true;
                Ui.Find<CheckBox>(d, "splitCheckBox").Checked = true;
                Ui.Find<NumericUpDown>(d, "splitSizeUpDown").Value = 1;
                Ui.Find<ComboBox>(d, "splitUnitComboBox").SelectedIndex = 0;
                Ui.Click(d, "okButton");
            }))
            using (ExportForm form = Open(Ui.Tree(big, sample), false, destination, Pst))
            {
                Ui.Click(form, Convert);
                string[] files = Output(destination);
                Assert.Equal(3, files.Length);
                // For a name containing _part, the suffix is cut at the last underscore and gives
                // _part1.pst. For any other name it is cut at the last dot and gives .pst.
                Assert.Equal(new[] { ".pst", "_part1.pst", "_part2.pst" }, files.Select(f => f.Substring(f.LastIndexOf(f.Contains("_part") ? '_' : '.'))));
                using (ZipArchive pst = ZipFile.OpenRead(destination + "592796563/" + files[0]))
                {
                    // When one PST holds all archives, each archive's folders sit under a top
                    // folder named after that archive.
                    Assert.Contains(pst.Entries, e => e.FullName.StartsWith("big/Inbox/"));
                    Assert.Contains(pst.Entries, e => e.FullName.StartsWith("sample/Inbox/Projects/"));
                }
            }
        }

        /// <summary>
        /// Each row pairs an output-type radio button with the extension that the job gives to each
        /// message file.
        /// </summary>
        [Theory]
        [InlineData("592796926", "592805887")] // MSG
        [InlineData(Eml, "592798588")] // EML
        [InlineData("592796825", "592792443")] // EMLX
        [InlineData("592796797", "592805529")] // HTML
        [InlineData("592796693", "592798648")] // MHTML
        [InlineData("592796764", "592805519")] // body text
        public void FileJobsWriteAFilePerMessageInTheArchivesFolders(string type, string extension)
        {
            string dir;
            string sample = Ui.Sample(out dir);
            string destination = Path.Combine(dir, "out");
            using (Ui ui = new Ui())
            using (ExportForm form = Open(Ui.Tree(sample), false, destination, type))
            {
                Ui.Click(form, Convert);
                Assert.Equal(new[] { Done }, ui.Shown);
                string[] files = Output(destination);
                // Only files directly in sample/Inbox are compared here, which is why the path
                // must contain exactly two slashes. Output's ordinal sort matches the order of the
                // expected subjects.
                Assert.Equal(new[] { "Lunch on Friday", "Quarterly report", "Signed contract" }.Select(s => "sample/Inbox/" + s + extension), files.Where(f => f.StartsWith("sample/Inbox/") && f.Count(c => c == '/') == 2));
                Assert.Contains("sample/Inbox/Projects/Kickoff agenda" + extension, files);
                // The colon of the reply subject becomes a hyphen in the file name.
                Assert.Contains("sample/Sent Items/Re- Lunch on Friday" + extension, files);
                // Calendar and contact items go to suffixed folders and keep the same names
                // whichever message format is chosen.
                Assert.Contains("sample/Calendar592792346/Design review592797707", files);
                Assert.Contains("sample/Contacts592790629/Ada Lovelace592790642", files);
                // Opening each file read-write with FileShare.None fails if any handle on it is
                // still open. This checks that the job closed every file it wrote.
                Assert.All(files, f => File.Open(destination + "592796563/" + f, FileMode.Open, FileAccess.ReadWrite, FileShare.None).Dispose());
            }
        }

        /// <summary>
        /// The expected value lists output paths in Output's order, separated by |. A * stands for
        /// the rest of a name.
        /// </summary>
        [Theory]
        [InlineData("592797461", "sample/sample*.mbox")] // one mbox per archive
        // one mbox per folder; contacts to vCard and calendars to iCalendar beside the archive's folder
        [InlineData("592797404", "sample/Inbox.mbox|sample/Inbox592792407/Projects.mbox|sample/Notes.mbox|sample/Sent Items.mbox|sample/Tasks.mbox|sample592790629/Ada Lovelace592790642|sample592790629/Alan Turing592790642|sample592792346/Design review592797707|sample592792346/Release day592797707|sample592792346/Team lunch592797707")]
        public void MboxJobsWriteOneMboxPerArchiveOrPerFolder(string type, string expected)
        {
            string dir;
            string sample = Ui.Sample(out dir);
            string destination = Path.Combine(dir, "out");
            using (Ui ui = new Ui())
            using (ExportForm form = Open(Ui.Tree(sample), false, destination, type))
            {
                if (type == "592797404")
                {
                    // A longer Inbox.mbox of an earlier export is replaced, not written over in part.
                    Directory.CreateDirectory(destination + "592796563/sample");
                    // The 5000 lines make the old file longer than the new one. A write that only
                    // overwrote from the start would leave a tail containing the text the last
                    // assertion looks for.
                    File.WriteAllText(destination + "592796563/sample/Inbox.mbox", string.Concat(Enumerable.Repeat("Subject: earlier export\n", 5000)));
                }

                Ui.Click(form, Convert);
                Assert.Equal(new[] { Done }, ui.Shown);
                string[] files = Output(destination);
                // The counts are checked first because Zip stops at the shorter sequence and would
                // hide a missing or extra file. Each pattern is anchored, and * becomes .*.
                Assert.Equal(expected.Split('|').Length, files.Length);
                Assert.All(expected.Split('|').Zip(files, (e, f) => new[] { e, f }), p => Assert.Matches("^" + p[0].Replace("*", ".*") + "$", p[1]));
                string mbox = File.ReadAllText(destination + "592796563/" + files[0]);
                Assert.Contains("Subject: Quarterly report", mbox);
                // Kickoff agenda lives in Inbox/Projects. It therefore appears in the first file
                // only when a single mbox holds the whole archive.
                Assert.Equal(type == "592797461", mbox.Contains("Subject: Kickoff agenda"));
                Assert.DoesNotContain("earlier export", mbox);
            }
        }
    
        /// <summary>
        /// These jobs are only checked to end with the done message and to create the archive's
        /// folder under the output root.
        /// </summary>
        [Theory]
        [InlineData("592797518")] // contacts to vCard
        [InlineData("592797660")] // contacts to CSV
        [InlineData("592797612")] // calendars to iCalendar
        public void ContactAndCalendarJobsRunToTheEnd(string type)
        {
            string dir;
            string sample = Ui.Sample(out dir);
            using (Ui ui = new Ui())
            using (ExportForm form = Open(Ui.Tree(sample), false, Path.Combine(dir, "out"), type))
            {
                Ui.Click(form, Convert);
                Assert.Equal(new[] { Done }, ui.Shown);
                // This is the same path that Output reads, which is destination plus suffix, then
                // the archive name.
                Assert.True(Directory.Exists(Path.Combine(dir, "out592796563", "sample")));
            }
        }

        /// <summary>The mailbox of the Exchange stand-in, in a new folder; the log-on dialog is answered.</summary>
        private static Ui Exchange(out string mailbox, Action connected = null)
        {
            // The variable is process-wide, so it stays set for later tests in the same process
            // until one of them sets it again.
            mailbox = OlmArchiveBuilder.NewTempFolder();
            Environment.SetEnvironmentVariable("OLM_EXCHANGE_MAILBOX", mailbox);
            // The options dialog is confirmed as shown. The log-on dialog is filled and confirmed,
            // and the optional callback runs right after its OK click.
            return new Ui().On<OptionsDialog>(d => Ui.Click(d, "okButton")).On<TreeSelectionDialog>(d =>
            {
                Ui.Find<TextBox>(d, "serverTextBox").Text = "https://mail.example.org/EWS/Exchange.asmx";
                Ui.Find<TextBox>(d, "userTextBox").Text = "me@example.org";
                Ui.Find<TextBox>(d, "passwordTextBox").Text = "secret";
                Ui.Click(d, "okButton");
                connected?.Invoke();
            });
        }

        [Fact]
        public void FirstUploadPutsEachFolderIntoTheMailboxsOwnFolder()
        {
            string dir;
            string sample = Ui.Sample(out dir);
            string mailbox;
            using (Ui ui = Exchange(out mailbox).On<SourceSelectionDialog>(d => Ui.Click(d, "okButton")))
            using (ExportForm form = Open(Ui.Tree(sample), true, Path.Combine(dir, "out"), FirstUpload))
            {
                Ui.Click(form, Convert);
                // The first upload passes through the options, source selection and log-on dialogs
                // before its result message.
                Assert.Equal(new[] { "OptionsDialog", "SourceSelectionDialog", "TreeSelectionDialog", "MessageBox: 592796612" }, ui.Shown);
                // Sample's Inbox holds three messages directly, Sent Items holds one and Calendar
                // holds three items.
                Assert.Equal(3, Files(Path.Combine(mailbox, "Inbox")).Length);
                Assert.Single(Files(Path.Combine(mailbox, "Sent Items")));
                Assert.Equal(3, Files(Path.Combine(mailbox, "Calendar")).Length);
                // Files sorts ordinally, so index 2 is the last of the three Inbox files.
                Assert.Contains("Subject: Signed contract", File.ReadAllText(Path.Combine(mailbox, "Inbox", Files(Path.Combine(mailbox, "Inbox"))[2])));
            }
        }

        [Fact]
        public void SecondUploadPutsTheFoldersIntoANewFolderUnderTheInbox()
        {
            string dir;
            string sample = Ui.Sample(out dir);
            string mailbox;
            using (Ui ui = Exchange(out mailbox).On<SourceSelectionDialog>(d =>
            {
                // Choosing the Inbox with a folder name makes the upload rebuild the archive's
                // tree under Inbox/Backup/sample.
                Ui.Find<RadioButton>(d, "inboxRadioButton").Checked = true;
                Ui.Find<TextBox>(d, "folderTextBox").Text = "Backup";
                Ui.Click(d, "okButton");
            }))
            using (ExportForm form = Open(Ui.Tree(sample), true, Path.Combine(dir, "out"), SecondUpload))
            {
                Ui.Click(form, Convert);
                // This path shows FileListDialog where the first upload showed the log-on dialog,
                // and it ends with a different message.
                Assert.Equal(new[] { "OptionsDialog", "SourceSelectionDialog", "FileListDialog", "MessageBox: 592795696" }, ui.Shown);
                string folder = Path.Combine(mailbox, "Inbox", "Backup", "sample", "Inbox");
                Assert.Equal(3, Files(folder).Length);
                Assert.Equal(2, Files(Path.Combine(folder, "Projects")).Length);
                Assert.Single(Files(Path.Combine(mailbox, "Inbox", "Backup", "sample", "Sent Items")));
            }
        }

        [Fact]
        public void LogOnThatFailsIsReportedAndCancelLeavesTheUpload()
        {
            string dir;
            string sample = Ui.Sample(out dir);
            // The mailbox path is an existing file, so it cannot serve as a folder.
            string blocked = Path.Combine(dir, "mailbox-is-a-file");
            File.WriteAllText(blocked, string.Empty);
            Environment.SetEnvironmentVariable("OLM_EXCHANGE_MAILBOX", blocked);
            using (Ui ui = new Ui().On<OptionsDialog>(d => Ui.Click(d, "okButton")).On<SourceSelectionDialog>(d => Ui.Click(d, "okButton")).On<TreeSelectionDialog>(d =>
            {
                // The OK click fails and leaves the dialog open. Cancel then closes it, and the
                // upload goes no further.
                Ui.Click(d, "okButton");
                Ui.Click(d, "cancelButton");
            }))
            using (ExportForm form = Open(Ui.Tree(sample), true, Path.Combine(dir, "out"), FirstUpload))
            {
                Ui.Click(form, Convert);
                Assert.Equal(new[] { "OptionsDialog", "SourceSelectionDialog", "TreeSelectionDialog" }, ui.Shown.Take(3));
                // The failure text is not fixed. The test only checks that exactly one message box
                // follows and nothing comes after it.
                Assert.StartsWith("MessageBox: ", ui.Shown[3]);
                Assert.Equal(4, ui.Shown.Count);
            }
        }

        [Fact]
        public void UploadUnderAMissingInboxAsksForTheSettings()
        {
            string dir;
            string sample = Ui.Sample(out dir);
            // Directory.Delete without the recursive flag succeeds only while that folder is
            // empty.
            using (Ui ui = Exchange(out _, () => Directory.Delete(Path.Combine(Environment.GetEnvironmentVariable("OLM_EXCHANGE_MAILBOX"), "Inbox"))).On<SourceSelectionDialog>(d =>
            {
                Ui.Find<RadioButton>(d, "inboxRadioButton").Checked = true;
                Ui.Click(d, "okButton");
            }).On<SettingsDialog>(d => d.Close()))
            using (ExportForm form = Open(Ui.Tree(sample), true, Path.Combine(dir, "out"), SecondUpload))
            {
                Ui.Click(form, Convert);
                // The sequence ends at the settings dialog, which the handler closes, and no
                // result message follows.
                Assert.Equal(new[] { "OptionsDialog", "SourceSelectionDialog", "FileListDialog", "SettingsDialog" }, ui.Shown);
            }
        }

        [Fact]
        public void DateRangeKeepsTheMessagesOfThoseDays()
        {
            string dir;
            string sample = Ui.Sample(out dir);
            string destination = Path.Combine(dir, "out");
            using (Ui ui = new Ui())
            using (ExportForm form = Open(Ui.Tree(sample), false, destination, Eml))
            {
                Ui.Find<CheckBox>(form, "592794018").Checked = true; // date range, from and to
                Ui.Find<DateTimePicker>(form, "592795387").Value = new DateTime(2024, 3, 6);
                Ui.Find<DateTimePicker>(form, "592795322").Value = new DateTime(2024, 3, 7);
                Ui.Click(form, Convert);
                // Only messages dated 6 or 7 March 2024 are written, so both ends count. The
                // Projects folder is still created but stays empty.
                Assert.Equal(new[] { "Lunch on Friday592798588", "Signed contract592798588" }, Files(destination + "592796563/sample/Inbox"));
                Assert.Empty(Files(destination + "592796563/sample/Inbox/Projects"));
                Assert.Single(Files(destination + "592796563/sample/Sent Items"));
            }
        }

        [Fact]
        public void LogRecordsTheConversion()
        {
            string dir;
            string sample = Ui.Sample(out dir);
            using (Ui ui = new Ui())
            using (ExportForm form = Open(Ui.Tree(sample), false, Path.Combine(dir, "out"), Eml))
            {
                Ui.Find<CheckBox>(form, Log).Checked = true;
                Ui.Find<TextBox>(form, LogFolder).Text = dir;
                Ui.Click(form, Convert);
                // Single fails unless exactly one file named Log_*.txt exists below dir.
                string log = File.ReadAllText(Directory.GetFiles(dir, "Log_*.txt", SearchOption.AllDirectories).Single());
                Assert.Contains(" Conversion Start", log);
                Assert.Contains(" Conversion Completed Successfully.", log);
            }
        }

        /// <summary>A new temp folder with an archive of 1000 messages in its Inbox, as "big.olm".</summary>
        private static string Big(out string dir)
        {
            dir = OlmArchiveBuilder.NewTempFolder();
            OlmArchiveBuilder builder = new OlmArchiveBuilder();
            // A thousand messages keep the job running long enough to be paused, resumed and
            // cancelled partway through.
            for (int i = 0; i < 1000; i++)
            {
                builder.Mail("Inbox", "Message " + i, "Bob", "bob@example.org", "Body " + i);
            }

            return builder.Save(Path.Combine(dir, "big.olm"));
        }

        [Fact]
        public void RunningConversionPausesResumesAndCancels()
        {
            string dir;
            string big = Big(out dir);
            string inbox = Path.Combine(dir, "out592796563", "big", "Inbox");
            // Returns 0 until the job has created the Inbox folder.
            Func<int> count = () => Directory.Exists(inbox) ? Directory.GetFiles(inbox).Length : 0;
            using (Ui ui = new Ui().On<MailExportForm>(f =>
            {
                Button stop = Ui.Find<Button>(f, "stopButton");
                // The test waits for the first file so that the pause falls in the middle of the
                // job.
                Ui.WaitFor(() => count() > 0);
                stop.PerformClick();
                // After the first click, the button's text changes to the text that resumes the
                // job.
                Assert.Equal("Run Conversion", stop.Text);
                int paused = count();
                // Events are pumped for half a second. A changed count would mean the job kept
                // writing while paused.
                Thread.Sleep(500);
                Application.DoEvents();
                Assert.Equal(paused, count());
                stop.PerformClick();
                Ui.WaitFor(() => count() > paused);
                // The third click pauses again, so Cancel is tried on a paused job.
                stop.PerformClick();
                Ui.Click(f, "cancelButton");
                // Should Cancel not take while paused, the conversion runs to its end: the test fails, not hangs.
                if (f.Visible)
                {
                    stop.PerformClick();
                }
            }))
            using (ExportForm form = Open(Ui.Tree(big), false, Path.Combine(dir, "out"), Eml))
            {
                Ui.Find<CheckBox>(form, Log).Checked = true;
                Ui.Find<TextBox>(form, LogFolder).Text = dir;
                Ui.Click(form, Convert);
                // Only the progress form is recorded, because a cancelled job shows no done
                // message.
                Assert.Equal(new[] { "MailExportForm" }, ui.Shown);
                int cancelled = count();
                Thread.Sleep(300);
                Assert.Equal(cancelled, count());
                // A count between 1 and 999 means the job had started but did not reach its end.
                Assert.InRange(cancelled, 1, 999);
                string log = File.ReadAllText(Directory.GetFiles(dir, "Log_*.txt", SearchOption.AllDirectories).Single());
                // The log records each step: pause, resume and abort.
                Assert.Contains(" Conversion Paused", log);
                Assert.Contains(" Conversion Resumed", log);
                Assert.Contains(" Conversion Aborted.", log);
            }
        }

        [Fact]
        public void ClosingTheWindowStopsTheRunningConversion()
        {
            string dir;
            string big = Big(out dir);
            string inbox = Path.Combine(dir, "out592796563", "big", "Inbox");
            Func<int> count = () => Directory.Exists(inbox) ? Directory.GetFiles(inbox).Length : 0;
            using (Ui ui = new Ui().On<MailExportForm>(f =>
            {
                Ui.WaitFor(() => count() > 0);
                // The progress form is closed directly rather than with its cancel button.
                f.Close();
            }))
            using (ExportForm form = Open(Ui.Tree(big), false, Path.Combine(dir, "out"), Eml))
            {
                Ui.Click(form, Convert);
                Assert.Equal(new[] { "MailExportForm" }, ui.Shown);
                int closed = count();
                Thread.Sleep(300);
                Application.DoEvents();
                // The count must not grow after closing, and the range check shows the job stopped
                // before its end.
                Assert.Equal(closed, count());
                Assert.InRange(closed, 1, 999);
            }
        }

        [Fact]
        public void FromTheStartTheTrialAsksFirstAndConvertsTwentyItemsAFolder()
        {
            string dir = OlmArchiveBuilder.NewTempFolder();
            OlmArchiveBuilder builder = new OlmArchiveBuilder();
            // These are 25 messages (numbered 10 to 34), more than the 20 that the trial converts
            // per folder.
            for (int i = 10; i < 35; i++)
            {
                builder.Mail("Inbox", "Message " + i, "Bob", "bob@example.org", "Body " + i);
            }

            MainForm mainForm = new MainForm();
            mainForm.AddArchives(new[] { builder.Save(Path.Combine(dir, "big.olm")) });
            mainForm.Show();
            string destination = Path.Combine(dir, "out");
            // Tells the options handler how to answer on each opening. cancelButton cancels; any
            // other name is ticked as a radio button and confirmed with OK.
            string choice = "cancelButton";
            using (Ui ui = new Ui().On<NoticeDialog>(d => d.Close()).On<OptionsDialog>(d =>
            {
                if (choice != "cancelButton")
                {
                    Ui.Find<RadioButton>(d, choice).Checked = true;
                }

                Ui.Click(d, choice == "cancelButton" ? choice : "okButton");
            }).On<ExportForm>(form =>
            {
                // The first Convert is cancelled in the options dialog. The second picks buy,
                // which brings the notice dialog and writes nothing. The third continues the trial
                // and runs the job.
                Ui.Click(Fill(form, destination, Eml), Convert);
                choice = "buyRadioButton";
                Ui.Click(form, Convert);
                Assert.Empty(Output(destination));
                choice = "continueTrialRadioButton";
                Ui.Click(form, Convert);
                form.Close();
            }))
            {
                Ui.Click(mainForm, "exportButton");
                Assert.Equal(new[] { "ExportForm", "OptionsDialog", "OptionsDialog", "NoticeDialog", "OptionsDialog", Done }, ui.Shown);
                // The job writes 20 files rather than 25, which is the trial's limit for the
                // folder.
                Assert.Equal(20, Output(destination).Length);
            }

            // The main form is not in a using block, so it is disposed here after the handlers are
            // done.
            mainForm.Dispose();
        }

        [Fact]
        public void BasicLicenceTurnsTheUploadsBackToPst()
        {
            string dir;
            using (Ui ui = new Ui())
            using (ExportForm form = Open(Ui.Tree(Ui.Sample(out dir)), false, dir, FirstUpload))
            {
                // With false as the second constructor argument, checking the first upload's radio
                // button in Fill shows this message at once. The form then moves the choice back
                // to Pst.
                Assert.Equal(new[] { "MessageBox: 592796009" }, ui.Shown);
                Assert.True(Ui.Find<RadioButton>(form, Pst).Checked);
            }
        }
}
}
