// Part of the Aspose.Email stand-in. THIS IS NOT AN EXCHANGE CLIENT: the server can't be had, so
// EWSClient keeps the mailbox in a local folder, whatever URL it is given. The folder is named by
// the environment variable OLM_EXCHANGE_MAILBOX (default: "exchange-mailbox" under the temp
// folder). Mail folders are directories, messages .eml files, contacts .vcf files and calendar
// items .ics files. A folder's URI is its path below the mailbox folder, "/" separated, with
// "root" for the mailbox itself. No network is used.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Aspose.Email.Mapi;
using MimeKit;

namespace Aspose.Email.Clients.Exchange
{
    public class ExchangeFolderInfo
    {
        public string Uri { get; set; }

        public string DisplayName { get; set; }
    }

    public class ExchangeFolderInfoCollection : List<ExchangeFolderInfo>
    {
    }

    public class ExchangeMailboxInfo
    {
        internal const string Root = "root";

        public string RootUri => Root;

        public string InboxUri => Root + "/Inbox";

        public string DraftsUri => Root + "/Drafts";

        public string OutboxUri => Root + "/Outbox";

        public string SentItemsUri => Root + "/Sent Items";

        public string JunkeMailsUri => Root + "/Junk Email";

        public string DeletedItemsUri => Root + "/Deleted Items";

        public string NotesUri => Root + "/Notes";

        public string TasksUri => Root + "/Tasks";

        public string JournalUri => Root + "/Journal";

        public string ContactsUri => Root + "/Contacts";

        public string CalendarUri => Root + "/Calendar";
    }
}

namespace Aspose.Email.Clients.Exchange.WebService
{
    public interface IEWSClient : IDisposable
    {
        ExchangeMailboxInfo MailboxInfo { get; }

        ExchangeFolderInfo GetFolderInfo(string folderUri);

        bool FolderExists(string parentFolderUri, string folderName);

        bool FolderExists(string parentFolderUri, string folderName, out ExchangeFolderInfo folderInfo);

        ExchangeFolderInfo CreateFolder(string parentFolderUri, string folderName);

        ExchangeFolderInfoCollection ListSubFolders(string folderUri);

        string AppendMessage(string folderUri, MailMessage message);

        string CreateContact(MapiContact contact);
    }

    public sealed class EWSClient : IEWSClient
    {
        private const string Root = ExchangeMailboxInfo.Root;
        private readonly string mailbox;

        private EWSClient(string mailbox)
        {
            this.mailbox = mailbox;
            Directory.CreateDirectory(mailbox);
            foreach (string uri in new[] { this.MailboxInfo.InboxUri, this.MailboxInfo.DraftsUri, this.MailboxInfo.OutboxUri, this.MailboxInfo.SentItemsUri, this.MailboxInfo.JunkeMailsUri, this.MailboxInfo.DeletedItemsUri, this.MailboxInfo.NotesUri, this.MailboxInfo.TasksUri, this.MailboxInfo.JournalUri, this.MailboxInfo.ContactsUri, this.MailboxInfo.CalendarUri })
            {
                Directory.CreateDirectory(this.PathOf(uri));
            }
        }

        public ExchangeMailboxInfo MailboxInfo { get; } = new ExchangeMailboxInfo();

        /// <summary>The local mailbox folder, named by OLM_EXCHANGE_MAILBOX.</summary>
        public static string MailboxFolder =>
            Environment.GetEnvironmentVariable("OLM_EXCHANGE_MAILBOX") is string folder && folder.Length > 0
                ? folder
                : Path.Combine(Path.GetTempPath(), "exchange-mailbox");

        /// <summary>Opens the local mailbox; the URL and the credentials are not used.</summary>
        public static IEWSClient GetEWSClient(string mailboxUri, string username, string password)
        {
            return new EWSClient(MailboxFolder);
        }

        /// <summary>A folder by URI, or by a well-known name such as "inbox"; null if it is not there.</summary>
        public ExchangeFolderInfo GetFolderInfo(string folderUri)
        {
            string uri = this.WellKnown(folderUri) ?? folderUri;
            return Directory.Exists(this.PathOf(uri)) ? Info(uri) : null;
        }

        public bool FolderExists(string parentFolderUri, string folderName)
        {
            return this.FolderExists(parentFolderUri, folderName, out _);
        }

        public bool FolderExists(string parentFolderUri, string folderName, out ExchangeFolderInfo folderInfo)
        {
            folderInfo = this.GetFolderInfo(parentFolderUri + "/" + folderName);
            return folderInfo != null;
        }

        public ExchangeFolderInfo CreateFolder(string parentFolderUri, string folderName)
        {
            string uri = parentFolderUri + "/" + folderName;
            Directory.CreateDirectory(this.PathOf(uri));
            return Info(uri);
        }

        public ExchangeFolderInfoCollection ListSubFolders(string folderUri)
        {
            ExchangeFolderInfoCollection list = new ExchangeFolderInfoCollection();
            list.AddRange(Directory.GetDirectories(this.PathOf(folderUri)).OrderBy(d => d, StringComparer.Ordinal)
                .Select(d => Info(folderUri + "/" + Path.GetFileName(d))));
            return list;
        }

        /// <summary>Stores the message as .eml, or as .ics when it carries a calendar item.</summary>
        public string AppendMessage(string folderUri, MailMessage message)
        {
            MimePart calendar = message.Mime.BodyParts.OfType<MimePart>().FirstOrDefault(p => p.ContentType.IsMimeType("text", "calendar"));
            string file = this.NewFile(folderUri, calendar != null ? ".ics" : ".eml");
            using (FileStream fs = File.Create(file))
            {
                if (calendar != null)
                {
                    calendar.Content.DecodeTo(fs);
                }
                else
                {
                    message.Mime.WriteTo(fs);
                }
            }

            return file;
        }

        /// <summary>Stores the contact as .vcf in the Contacts folder.</summary>
        public string CreateContact(MapiContact contact)
        {
            string file = this.NewFile(this.MailboxInfo.ContactsUri, ".vcf");
            contact.Save(file, ContactSaveFormat.VCard);
            return file;
        }

        public void Dispose()
        {
        }

        private static ExchangeFolderInfo Info(string uri)
        {
            return new ExchangeFolderInfo { Uri = uri, DisplayName = uri.Substring(uri.LastIndexOf('/') + 1) };
        }

        private string WellKnown(string name)
        {
            var known = typeof(ExchangeMailboxInfo).GetProperties().Select(p => (string)p.GetValue(this.MailboxInfo));
            return known.FirstOrDefault(uri => string.Equals(uri.Substring(uri.LastIndexOf('/') + 1), name, StringComparison.OrdinalIgnoreCase));
        }

        private string PathOf(string uri)
        {
            if (uri == null || (uri != Root && !uri.StartsWith(Root + "/", StringComparison.Ordinal)))
            {
                throw new ArgumentException("Not a folder of this mailbox: " + uri);
            }

            return Path.Combine(new[] { this.mailbox }.Concat(uri.Split('/').Skip(1)).ToArray());
        }

        private string NewFile(string folderUri, string extension)
        {
            string folder = this.PathOf(folderUri);
            int n = Directory.GetFiles(folder).Length;
            string file;
            do
            {
                file = Path.Combine(folder, (++n).ToString("D6") + extension);
            }
            while (File.Exists(file));
            return file;
        }
    }
}
