/*
 * Tests the filter form by ticking the sample archive's mail folders, filling one field or
 * checkbox, clicking Filter and reading the subjects from the hit list. Search waits for a new
 * Shown entry, because each search ends with a message box, and returns the subjects joined with |
 * in ordinal order. Later tests act on the hits: saving all of them through ExportForm2, saving
 * one from the context menu, previewing with a double-click, and getting the trial notice when the
 * form is opened from MainForm. Expected messages come from StringResources rather than literal
 * text.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using DorneRex;
using OlmTestData;
using Xunit;

namespace OlmConverter.Tests
{
    /// <summary>The filter form (MailSearchForm) on the start form's tree of the sample archive.</summary>
    public class FilterFormTests
    {
        /// <summary>
        /// AllSubjects lists the six mail subjects in ordinal order, joined the way Search returns
        /// them.
        /// </summary>
        private const string Filter = "Button1";
        private const string AllSubjects = "Budget draft|Kickoff agenda|Lunch on Friday|Quarterly report|Re: Lunch on Friday|Signed contract";

        /// <summary>The form with the mail folders (Inbox and Projects, Sent Items) ticked.</summary>
        private static MailSearchForm Open(bool trial)
        {
            MailSearchForm form = new MailSearchForm(Ui.Tree(Ui.Sample(out _)), trial);
            form.Show();
            return TickMailFolders(form);
        }

        private static MailSearchForm TickMailFolders(MailSearchForm form)
        {
            // The children of the first node under the root are the archive's folders. Any folder
            // whose tool tip is neither Inbox nor Sent Items is unticked explicitly.
            foreach (TreeNode folder in Ui.Find<TreeView>(form, "tvFold_ol").Nodes[0].Nodes[0].Nodes)
            {
                folder.Checked = folder.ToolTipText == "Inbox" || folder.ToolTipText == "Sent Items";
            }

            return form;
        }

        /// <summary>Clicks Filter and waits for the message that ends it; returns the subjects listed.</summary>
        private static string Search(MailSearchForm form, Ui ui)
        {
            // Counting before the click lets WaitFor react to the message that ends this search,
            // not to an earlier one.
            int shown = ui.Shown.Count;
            Ui.Click(form, Filter);
            Ui.WaitFor(() => ui.Shown.Count > shown);
            // The subject is read from the fourth column of each hit.
            return string.Join("|", Ui.Find<ListView>(form, "auiList").Items.Cast<ListViewItem>().Select(i => i.SubItems[3].Text).OrderBy(s => s, StringComparer.Ordinal));
        }

        private static void Check(Form form, string name)
        {
            Ui.Find<CheckBox>(form, name).Checked = true;
        }

        /// <summary>
        /// ME@example and bob match recipients and senders written in another case. A To text that
        /// fits every message returns all six.
        /// </summary>
        [Theory]
        [InlineData("rbtTo", "To", "ME@example", AllSubjects)]
        [InlineData("rbtFrom", "txtFrm", "bob", "Kickoff agenda|Quarterly report")]
        [InlineData("RBSubject", "txtSbjct", "lunch", "Lunch on Friday|Re: Lunch on Friday")]
        [InlineData("RBmsgbdy", "MsgBDY", "draft", "Budget draft")]
        public void FiltersByTheTextOfOneField(string radio, string textBox, string text, string expected)
        {
            using (Ui ui = new Ui())
            using (MailSearchForm form = Open(false))
            {
                Ui.Find<RadioButton>(form, radio).Checked = true;
                Ui.Find<TextBox>(form, textBox).Text = text;
                Assert.Equal(expected, Search(form, ui));
                // The closing message is the hit count followed by the completed text, for example
                // 2 and then that text for the lunch row.
                Assert.Equal("MessageBox: " + expected.Split('|').Length + StringResources.Txt_Int_FilterCompletedMsg, ui.Shown.Last());
            }
        }

        /// <summary>
        /// With the field left empty, these checkboxes alone give hits. The first gives four
        /// messages and the second the other two, so together they cover all six.
        /// </summary>
        [Theory]
        [InlineData("chbUnread", "Budget draft|Quarterly report|Re: Lunch on Friday|Signed contract")]
        [InlineData("chbonlyUnread", "Kickoff agenda|Lunch on Friday")]
        [InlineData("chbWithATFls", "Signed contract")]
        public void FiltersByReadStateOrAttachmentWithAnEmptyField(string checkBox, string expected)
        {
            using (Ui ui = new Ui())
            using (MailSearchForm form = Open(false))
            {
                Check(form, checkBox);
                Assert.Equal(expected, Search(form, ui));
            }
        }

        [Fact]
        public void FiltersByDateRangeWithBothEndsIncluded()
        {
            using (Ui ui = new Ui())
            using (MailSearchForm form = Open(false))
            {
                // This box turns the date pickers on. The range 6 to 7 March gives three hits, one
                // of them from Sent Items.
                Check(form, "chbDuplicateMsg");
                Ui.Find<DateTimePicker>(form, "DtpFrmData").Value = new DateTime(2024, 3, 6);
                Ui.Find<DateTimePicker>(form, "DtpToData").Value = new DateTime(2024, 3, 7);
                Assert.Equal("Lunch on Friday|Re: Lunch on Friday|Signed contract", Search(form, ui));
            }
        }

        [Fact]
        public void AsksForTheFieldTextAFolderAndARealDateRange()
        {
            using (Ui ui = new Ui())
            using (MailSearchForm form = Open(false))
            {
                // The first search, with nothing filled in, gives the field error and no hits.
                Assert.Equal(string.Empty, Search(form, ui));
                Check(form, "chbDuplicateMsg");
                // With the box checked but the pickers left as they are, the range is rejected.
                Search(form, ui);
                TreeNode root = Ui.Find<TreeView>(form, "tvFold_ol").Nodes[0];
                // Ticking and then unticking the root leaves no folder ticked, which gives the
                // third error.
                root.Checked = true;
                root.Checked = false;
                Search(form, ui);
                Assert.Equal(new[] { StringResources.Txt_Err_To_Field, StringResources.Txt_Err_Valid_Date_or_Range, StringResources.Txt_Err_Valid_Filter }.Select(t => "MessageBox: " + t), ui.Shown);
            }
        }

        [Fact]
        public void CancelStopsTheSearchAndResetClearsTheFilter()
        {
            using (Ui ui = new Ui())
            using (MailSearchForm form = Open(false))
            {
                Ui.Find<TextBox>(form, "To").Text = "example";
                Check(form, "chbUnread");
                Ui.Click(form, Filter);
                // Button2 cancels the search at once. Only the no-match message appears, the list
                // stays empty, and the cancel button is disabled again.
                Ui.Click(form, "Button2");
                Thread.Sleep(300);
                Application.DoEvents();
                ListView list = Ui.Find<ListView>(form, "auiList");
                Assert.Equal(new[] { "MessageBox: " + StringResources.Txt_Int_FilterNoMatchMsg }, ui.Shown);
                Assert.Empty(list.Items);
                Assert.False(Ui.Find<Button>(form, "Button2").Enabled);

                Search(form, ui);
                // Button4 resets the form, clearing the text, the checkbox and the hit list.
                Ui.Click(form, "Button4");
                Assert.Equal(string.Empty, Ui.Find<TextBox>(form, "To").Text);
                Assert.False(Ui.Find<CheckBox>(form, "chbUnread").Checked);
                Assert.Empty(list.Items);

                // Reset also stops a search that waits on the form's thread: no hit comes in after.
                int shown = ui.Shown.Count;
                Ui.Find<TextBox>(form, "To").Text = "me@";
                Ui.Click(form, Filter);
                // The pause lets the search start before the reset.
                Thread.Sleep(200);
                Ui.Click(form, "Button4");
                Ui.WaitFor(() => !Ui.Find<Button>(form, "Button2").Enabled);
                Assert.Empty(list.Items);
                Assert.Equal(shown, ui.Shown.Count);

                // A second click on Filter while the search runs starts no second search.
                Ui.Find<TextBox>(form, "To").Text = "me@";
                Ui.Click(form, Filter);
                Ui.Click(form, Filter);
                Ui.WaitFor(() => ui.Shown.Count > shown);
                Thread.Sleep(300);
                Application.DoEvents();
                // Six hits and exactly one new message show that only one search ran.
                Assert.Equal(6, list.Items.Count);
                Assert.Equal(shown + 1, ui.Shown.Count);

                // Closing the form stops a search that still runs, which would go on calling the
                // closed form and end the program.
                Ui.Click(form, Filter);
                form.Close();
                Thread.Sleep(300);
                Application.DoEvents();
                // No further message arrives after the form is closed.
                Assert.Equal(shown + 1, ui.Shown.Count);
            }
        }

        [Fact]
        public void SelectAllThenSaveExportsEveryHit()
        {
            string folder = OlmArchiveBuilder.NewTempFolder();
            using (Ui ui = new Ui().On<ExportForm2>(f =>
            {
                Ui.Find<TextBox>(f, "folderTextBox").Text = folder;
                Ui.Click(f, "exportButton");
            }))
            using (MailSearchForm form = Open(false))
            {
                Ui.Find<TextBox>(form, "To").Text = "me@";
                Search(form, ui);
                // CheckBox1 selects every hit before saving.
                Check(form, "CheckBox1");
                Ui.Click(form, "btnConvert");
                // Skip(1) drops the message that ended the search.
                Assert.Equal(new[] { "ExportForm2", "MessageBox: 6 message(s) saved." }, ui.Shown.Skip(1));
                // Files are named after subjects, with the colon replaced by a hyphen.
                Assert.Equal(AllSubjects.Replace(":", "-").Split('|').Select(s => s + ".eml"), Directory.GetFiles(folder).Select(Path.GetFileName).OrderBy(s => s, StringComparer.Ordinal));
            }
        }

        /// <summary>
        /// Each row is a context menu index, the extension that item saves with, and a text that
        /// opens or fills that format.
        /// </summary>
        [Theory]
        [InlineData(0, ".eml", "Subject: Quarterly report")]
        [InlineData(1, ".msg", "\u00d0\u00cf\u0011\u00e0")]
        [InlineData(2, ".rtf", "{\\rtf")]
        [InlineData(3, ".html", "<title>Quarterly report</title>")]
        [InlineData(4, ".mht", "multipart/related")]
        public void ContextMenuSavesTheSelectedHit(int item, string extension, string content)
        {
            string folder = OlmArchiveBuilder.NewTempFolder();
            // The save dialog is answered with the base name hit, and each format adds its own
            // extension.
            using (Ui ui = new Ui().OnSaveDialog(Path.Combine(folder, "hit")))
            using (MailSearchForm form = Open(false))
            {
                Ui.Find<RadioButton>(form, "RBSubject").Checked = true;
                Ui.Find<TextBox>(form, "txtSbjct").Text = "quarterly";
                Search(form, ui);
                ListView list = Ui.Find<ListView>(form, "auiList");
                list.Items[0].Selected = true;
                list.ContextMenuStrip.Items[item].PerformClick();
                string file = Directory.GetFiles(folder, "hit*" + extension).Single();
                // ISO-8859-1 maps each byte to one character, so binary headers can be matched as
                // text.
                Assert.Contains(content, File.ReadAllText(file, Encoding.GetEncoding("ISO-8859-1")));
            }
        }

        [Fact]
        public void DoubleClickPreviewsTheSelectedHit()
        {
            string header = null;
            using (Ui ui = new Ui().On<MessagePreviewForm>(f =>
            {
                header = Ui.Find<Label>(f, "headerLabel").Text + Ui.Find<TextBox>(f, "bodyTextBox").Text;
                f.Close();
            }))
            using (MailSearchForm form = Open(false))
            {
                Ui.Find<RadioButton>(form, "RBSubject").Checked = true;
                Ui.Find<TextBox>(form, "txtSbjct").Text = "contract";
                Search(form, ui);
                ListView list = Ui.Find<ListView>(form, "auiList");
                list.Items[0].Selected = true;
                // OnMouseDoubleClick is protected, so reflection is used to raise the list's
                // double-click just as a real click would.
                typeof(Control).GetMethod("OnMouseDoubleClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(list, new object[] { new MouseEventArgs(MouseButtons.Left, 2, 10, 10, 0) });
                Assert.Contains("Subject: Signed contract", header);
                Assert.Contains("Attachments: contract.txt", header);
                Assert.Contains("The contract is attached.", header);
            }
        }

        [Fact]
        public void FromTheStartTheTrialShowsTheNoticeInsteadOfSaving()
        {
            MainForm mainForm = new MainForm();
            mainForm.AddArchives(new[] { Ui.Sample(out _) });
            mainForm.Show();
            // ui is created before the using statement so that the form handler can pass it to
            // Search.
            Ui ui = new Ui().On<NoticeDialog>(f => f.Close());
            using (ui.On<MailSearchForm>(form =>
            {
                Ui.Find<TextBox>(TickMailFolders(form), "To").Text = "me@";
                Search(form, ui);
                ListView list = Ui.Find<ListView>(form, "auiList");
                // The hit is both checked and selected, so the save button and the context menu
                // items each have a target.
                list.Items[0].Checked = true;
                list.Items[0].Selected = true;
                Ui.Click(form, "btnConvert");
                foreach (ToolStripItem item in list.ContextMenuStrip.Items)
                {
                    item.PerformClick();
                }

                form.Close();
            }))
            {
                Ui.Click(mainForm, "filterButton");
                // The six notices come from the save button and the context menu items, and no
                // file dialog appears.
                Assert.Equal(new[] { "MailSearchForm", "MessageBox: 6" + StringResources.Txt_Int_FilterCompletedMsg }.Concat(Enumerable.Repeat("NoticeDialog", 6)), ui.Shown);
            }

            mainForm.Dispose();
        }
    }
}
