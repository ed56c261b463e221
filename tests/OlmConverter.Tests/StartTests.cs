/*
 * Tests the start form. The first test loads a generated sample archive and checks the archive
 * tree: a node for the file, its folders (including a nested one), and folder objects on the
 * folder nodes. It then clicks the export and filter buttons and checks that both forms open,
 * letting a Ui helper close them. The second test feeds a file that is not a zip and expects one
 * message box naming the file, an empty tree and disabled buttons.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Aspose.Email.Storage.Olm;
using DorneRex;
using Xunit;

namespace OlmConverter.Tests
{
    public class StartTests
    {
        [Fact]
        public void OpenedArchivesShowTheirNestedFoldersAndOpenBothForms()
        {
            string archive = Ui.Sample(out _);
            MainForm mainForm = new MainForm();
            mainForm.AddArchives(new[] { archive });
            // The tree's first root node holds the loaded archive files, and Single also asserts
            // that exactly one was added.
            TreeNode file = Ui.Find<TreeView>(mainForm, "archiveTree").Nodes[0].Nodes.Cast<TreeNode>().Single();
            Assert.Equal(archive, file.Name);
            Assert.Null(file.Tag);
            TreeNode inbox = file.Nodes.Cast<TreeNode>().Single(n => n.ToolTipText == "Inbox");
            TreeNode projects = inbox.Nodes.Cast<TreeNode>().Single();
            // A nested folder node is named after its archive's path, not its folder, and its Tag
            // carries the folder object.
            Assert.Equal(new[] { archive, "Projects", "Projects" }, new[] { projects.Name, projects.ToolTipText, ((OlmFolder)projects.Tag).Name });
            // Both sides are sorted, so the order in which the tree lists folders does not matter.
            Assert.Equal(new[] { "Inbox", "Sent Items", "Contacts", "Calendar", "Tasks", "Notes" }.OrderBy(n => n), file.Nodes.Cast<TreeNode>().Select(n => n.ToolTipText).OrderBy(n => n));

            mainForm.Show();
            // Each handler closes its form so that the modal loop started by the click returns and
            // the next click can run.
            using (Ui ui = new Ui().On<ExportForm>(f => f.Close()).On<MailSearchForm>(f => f.Close()))
            {
                Ui.Click(mainForm, "exportButton");
                Ui.Click(mainForm, "filterButton");
                Assert.Equal(new[] { "ExportForm", "MailSearchForm" }, ui.Shown);
            }

            mainForm.Dispose();
        }

        [Fact]
        public void AFileThatIsNoArchiveIsReportedAndLeavesTheFormsClosed()
        {
            string dir;
            Ui.Sample(out dir);
            string notAnArchive = Path.Combine(dir, "notes.olm");
            // Plain text with an .olm extension makes the archive fail to open as a zip.
            File.WriteAllText(notAnArchive, "not a zip");
            using (Ui ui = new Ui())
            using (MainForm mainForm = new MainForm())
            {
                mainForm.Show();
                mainForm.AddArchives(new[] { notAnArchive });
                Assert.Single(ui.Shown);
                Assert.StartsWith("MessageBox: " + notAnArchive + ": ", ui.Shown[0]);
                Assert.Empty(Ui.Find<TreeView>(mainForm, "archiveTree").Nodes[0].Nodes);
                Assert.False(Ui.Find<Button>(mainForm, "exportButton").Enabled);
                Assert.False(Ui.Find<Button>(mainForm, "filterButton").Enabled);
            }
        }
    }
}
