// Test data shared by both test projects: writes small OLM archives (a zip of XML files laid out
// as Outlook for Mac exports them) into a temp folder.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Security;
using System.Text;

namespace OlmTestData
{
    /// <summary>
    /// Collects archive entries in memory as entry path and text, and writes the zip only in Save;
    /// every public builder method returns the same instance, so calls chain.
    /// </summary>
    public sealed class OlmArchiveBuilder
    {
        /// <summary>
        /// Prefix shared by every entry path, so all items sit under one account folder.
        /// </summary>
        private const string Account = "Accounts/me@example.org/";
        /// <summary>
        /// Entry path to text; Mail sets a key once, while Item appends to what the key already
        /// holds.
        /// </summary>
        private readonly Dictionary<string, string> files = new Dictionary<string, string>();
        /// <summary>
        /// Entries whose text is a run of sibling elements with no single root; Save wraps them in
        /// an element of the stored name.
        /// </summary>
        private readonly Dictionary<string, string> listRoots = new Dictionary<string, string>();
        /// <summary>
        /// Shared by all folders, so message file numbers are unique across the whole archive
        /// rather than per folder.
        /// </summary>
        private int mailCount;

        /// <summary>A new empty folder under the temp folder, for one test.</summary>
        public static string NewTempFolder()
        {
            // The "N" format gives 32 hex digits without dashes, so each call gets a fresh folder
            // under one common parent.
            string dir = Path.Combine(Path.GetTempPath(), "olm-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        /// <summary>
        /// The standard archive of the tests: Inbox (read, unread, and one with an attachment),
        /// Inbox/Projects, Sent Items, and Contacts, Calendar, Tasks and Notes with two or more
        /// items each. No two messages share a subject.
        /// </summary>
        public static OlmArchiveBuilder Sample()
        {
            // Yields six message files, numbered 00001 to 00006 in call order, plus one list file
            // each for contacts, calendar, tasks and notes.
            return new OlmArchiveBuilder()
                .Mail("Inbox", "Quarterly report", "Bob Stone", "bob@example.org", "Numbers for the quarter", read: true, date: new DateTime(2024, 3, 5, 9, 30, 0))
                .Mail("Inbox", "Lunch on Friday", "Carol Diaz", "carol@example.org", "Shall we meet at noon?", read: false, date: new DateTime(2024, 3, 6, 12, 0, 0))
                .Mail("Inbox", "Signed contract", "Dan Brook", "dan@example.org", "The contract is attached.", read: true, date: new DateTime(2024, 3, 7, 16, 45, 0), attachment: "contract.txt")
                .Mail("Inbox/Projects", "Kickoff agenda", "Bob Stone", "bob@example.org", "Agenda for the kickoff meeting", read: false, date: new DateTime(2024, 4, 1, 8, 0, 0))
                .Mail("Inbox/Projects", "Budget draft", "Erin Fox", "erin@example.org", "First draft of the budget", read: true, date: new DateTime(2024, 4, 2, 10, 15, 0))
                .Mail("Sent Items", "Re: Lunch on Friday", "Me Myself", "me@example.org", "Noon is fine.", read: true, date: new DateTime(2024, 3, 6, 13, 0, 0))
                .Contact("Ada Lovelace", "Ada", "Lovelace", "ada@example.org", "Analytical Engines", "555-0100")
                .Contact("Alan Turing", "Alan", "Turing", "alan@example.org", "Bletchley Park", "555-0199")
                .Appointment("Design review", new DateTime(2024, 3, 12, 10, 0, 0), new DateTime(2024, 3, 12, 11, 0, 0), "Room 4")
                .Appointment("Team lunch", new DateTime(2024, 3, 12, 12, 30, 0), new DateTime(2024, 3, 12, 13, 30, 0), "Cafe")
                .Appointment("Release day", new DateTime(2024, 3, 20, 9, 0, 0), new DateTime(2024, 3, 20, 17, 0, 0), "Office")
                .Task("Ship release", "Verify the packages", new DateTime(2024, 3, 21, 17, 0, 0))
                .Task("Write minutes", "Minutes of the design review", new DateTime(2024, 3, 13, 12, 0, 0))
                .Note("Remember", "Use the shared owner.")
                .Note("Ideas", "A faster search.");
        }

        /// <summary>A message; to holds one address, or several separated by ';'.</summary>
        public OlmArchiveBuilder Mail(string folder, string subject, string fromName, string fromAddress, string body, bool read = false, DateTime? date = null, string attachment = null, string to = "me@example.org")
        {
            // A folder containing '/' becomes a nested path, so "Inbox/Projects" lands inside the
            // Inbox folder.
            string dir = Account + "com.microsoft.__Messages/" + folder + "/";
            // The body goes into the HTML escaped once, and Element escapes the whole HTML again,
            // so once the XML is parsed the element's text is HTML markup. Times use the invariant
            // "s" pattern, yyyy-MM-ddTHH:mm:ss. Each ';'-separated recipient serves as both name
            // and address.
            StringBuilder xml = new StringBuilder("<email>")
                .Append(Element("OPFMessageCopySubject", subject))
                .Append(Element("OPFMessageCopyReceivedTime", (date ?? new DateTime(2024, 1, 1)).ToString("s", CultureInfo.InvariantCulture)))
                .Append("<OPFMessageCopyFromAddresses>").Append(Address(fromName, fromAddress)).Append("</OPFMessageCopyFromAddresses>")
                .Append("<OPFMessageCopyToAddresses>").Append(string.Concat(Array.ConvertAll(to.Split(';'), a => Address(a, a)))).Append("</OPFMessageCopyToAddresses>")
                .Append(Element("OPFMessageCopyBody", body))
                .Append(Element("OPFMessageCopyHTMLBody", "<html><body><p>" + SecurityElement.Escape(body) + "</p></body></html>"))
                .Append(Element("OPFMessageGetIsRead", read ? "1" : "0"));
            if (attachment != null)
            {
                // The attachment is stored as an entry of its own beside the message, and the
                // message refers to it by this path.
                string url = dir + "com.microsoft.__Attachments/" + attachment;
                // The attachment's text is "Attached: " plus its name.
                this.files[url] = "Attached: " + attachment;
                xml.Append("<OPFMessageCopyAttachmentList><messageAttachment OPFAttachmentName=\"").Append(attachment)
                    .Append("\" OPFAttachmentContentType=\"text/plain\" OPFAttachmentURL=\"").Append(url).Append("\"/></OPFMessageCopyAttachmentList>");
            }

            // D5 pads the counter, so the third Mail call writes message_00003.xml.
            string name = dir + "message_" + (++this.mailCount).ToString("D5", CultureInfo.InvariantCulture) + ".xml";
            // Each message file holds one email inside an emails root, after an XML declaration.
            this.files[name] = "<?xml version=\"1.0\" encoding=\"UTF-8\"?><emails>" + xml.Append("</email>") + "</emails>";
            return this;
        }

        public OlmArchiveBuilder Contact(string displayName, string first, string last, string email, string company, string phone)
        {
            // Every contact goes into the same entry, and Item appends each one there.
            return this.Item("Contacts/Contacts.xml", "contacts", "<contact>" + Element("OPFContactCopyDisplayName", displayName)
                + Element("OPFContactCopyFirstName", first) + Element("OPFContactCopyLastName", last)
                + Element("OPFContactCopyBusinessCompany", company) + Element("OPFContactCopyBusinessPhone", phone)
                + "<OPFContactCopyEmailAddressList><contactEmailAddress OPFContactEmailAddressAddress=\"" + email + "\"/></OPFContactCopyEmailAddressList></contact>");
        }

        public OlmArchiveBuilder Appointment(string subject, DateTime start, DateTime end, string location)
        {
            // Start and end use the same invariant "s" format as message times.
            return this.Item("Calendar/Calendar.xml", "appointments", "<appointment>" + Element("OPFCalendarEventCopySummary", subject)
                + Element("OPFCalendarEventCopyStartTime", start.ToString("s", CultureInfo.InvariantCulture))
                + Element("OPFCalendarEventCopyEndTime", end.ToString("s", CultureInfo.InvariantCulture))
                + Element("OPFCalendarEventCopyLocation", location) + "</appointment>");
        }

        public OlmArchiveBuilder Task(string name, string notes, DateTime due)
        {
            // The due time uses the same invariant "s" format.
            return this.Item("Tasks/Tasks.xml", "tasks", "<task>" + Element("OPFTaskCopyName", name) + Element("OPFTaskCopyNotePlain", notes)
                + Element("OPFTaskCopyDueDateTime", due.ToString("s", CultureInfo.InvariantCulture)) + "</task>");
        }

        public OlmArchiveBuilder Note(string title, string text)
        {
            // Notes share one entry, like the other list items.
            return this.Item("Notes/Notes.xml", "notes", "<note>" + Element("OPFNoteCopyTitle", title) + Element("OPFNoteCopyText", text) + "</note>");
        }

        /// <summary>Writes the archive and returns its path.</summary>
        public string Save(string path)
        {
            using (ZipArchive zip = ZipFile.Open(path, ZipArchiveMode.Create))
            {
                foreach (KeyValuePair<string, string> file in this.files)
                {
                    string root;
                    // Disposing the writer closes the entry stream before the next CreateEntry,
                    // because a zip in create mode allows only one open entry at a time.
                    using (StreamWriter writer = new StreamWriter(zip.CreateEntry(file.Key).Open()))
                    {
                        // List files get their root here, so two Contact calls yield a contacts
                        // element holding two contact elements, with no XML declaration. Message
                        // and attachment entries are written unchanged.
                        writer.Write(this.listRoots.TryGetValue(file.Key, out root) ? "<" + root + ">" + file.Value + "</" + root + ">" : file.Value);
                    }
                }
            }

            return path;
        }

        private OlmArchiveBuilder Item(string file, string root, string xml)
        {
            string content;
            // Setting the root again for the same file just overwrites it with the same name.
            this.listRoots[Account + file] = root;
            // The first item starts from an empty string, and each later item is appended after
            // the ones already stored.
            this.files[Account + file] = (this.files.TryGetValue(Account + file, out content) ? content : string.Empty) + xml;
            return this;
        }

        private static string Element(string name, string value)
        {
            // SecurityElement.Escape turns the five XML special characters into entities, so
            // values such as "R&D" stay well formed.
            return "<" + name + ">" + SecurityElement.Escape(value) + "</" + name + ">";
        }

        private static string Address(string name, string address)
        {
            // Both values are escaped because they sit inside double-quoted attributes.
            return "<emailAddress OPFContactEmailAddressName=\"" + SecurityElement.Escape(name) + "\" OPFContactEmailAddressAddress=\"" + SecurityElement.Escape(address) + "\"/>";
        }
    }
}
