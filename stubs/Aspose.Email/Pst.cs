// Part of the Aspose.Email stand-in. THIS IS NOT THE PST FORMAT: no served package writes PST, so
// PersonalStorage keeps its folders and messages in its own simple container, a zip with one
// directory per folder, one .eml entry per message and the store's display name in ".store".
// It is written when the storage is disposed; SplitInto writes several such containers.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using Aspose.Email.Mapi;

namespace Aspose.Email.Storage.Pst
{
    /// <summary>
    /// Messages live in memory in the FolderInfo tree under RootFolder and become .eml only when a
    /// container is written. Every write therefore converts every message again, and SplitInto
    /// converts each message twice: once to measure it and once to write it.
    /// </summary>
    public enum FileFormatVersion
    {
        Ansi,
        Unicode,
    }

    public enum StandardIpmFolder
    {
        Inbox,
        DeletedItems,
        Outbox,
        SentItems,
        Appointments,
        Contacts,
        Journal,
        Notes,
        Tasks,
    }

    public class StorageProcessedEventArgs : EventArgs
    {
        internal StorageProcessedEventArgs(string fileName)
        {
            this.FileName = fileName;
        }

        /// <summary>The part that has just been written.</summary>
        public string FileName { get; }
    }

    public class ItemMovedEventArgs : EventArgs
    {
    }

    public delegate void StorageProcessedEventHandler(object sender, StorageProcessedEventArgs e);

    public delegate void ItemMovedEventHandler(object sender, ItemMovedEventArgs e);

    public class FolderInfo
    {
        private readonly List<FolderInfo> subFolders = new List<FolderInfo>();
        private readonly List<MapiMessage> messages = new List<MapiMessage>();

        public FolderInfo()
            : this(string.Empty, "IPF.Note")
        {
        }

        internal FolderInfo(string name, string containerClass)
        {
            this.DisplayName = name;
            this.ContainerClass = containerClass;
        }

        public string DisplayName { get; private set; }

        public string EntryId { get; } = Guid.NewGuid().ToString("N");

        public int ContentCount => this.messages.Count;

        public string ContainerClass { get; }

        internal IEnumerable<FolderInfo> SubFolders => this.subFolders;

        /// <summary>Adds a subfolder; throws when one of that name is there already.</summary>
        public FolderInfo AddSubFolder(string name)
        {
            return this.AddSubFolder(name, "IPF.Note");
        }

        public FolderInfo GetSubFolder(string name)
        {
            return this.subFolders.FirstOrDefault(f => string.Equals(f.DisplayName, name, StringComparison.OrdinalIgnoreCase));
        }

        public void AddMessage(MapiMessage message)
        {
            this.messages.Add(message);
        }

        public IEnumerable<MapiMessage> EnumerateMapiMessages()
        {
            return this.messages;
        }

        public void ChangeDisplayName(string name)
        {
            this.DisplayName = name;
        }

        internal FolderInfo AddSubFolder(string name, string containerClass)
        {
            if (this.GetSubFolder(name) != null)
            {
                throw new InvalidOperationException("A folder named '" + name + "' already exists.");
            }

            FolderInfo folder = new FolderInfo(name, containerClass);
            this.subFolders.Add(folder);
            return folder;
        }

        /// <summary>Each message with the folder path it is stored under, depth first.</summary>
        internal IEnumerable<KeyValuePair<string, MapiMessage>> Walk(string path)
        {
            foreach (MapiMessage m in this.messages)
            {
                yield return new KeyValuePair<string, MapiMessage>(path, m);
            }

            foreach (FolderInfo f in this.subFolders)
            {
                foreach (KeyValuePair<string, MapiMessage> item in f.Walk(path + f.DisplayName + "/"))
                {
                    yield return item;
                }
            }
        }

        internal IEnumerable<string> FolderPaths(string path)
        {
            return this.subFolders.SelectMany(f => new[] { path + f.DisplayName + "/" }.Concat(f.FolderPaths(path + f.DisplayName + "/")));
        }

        internal FolderInfo Find(Func<FolderInfo, bool> match)
        {
            return match(this) ? this : this.subFolders.Select(f => f.Find(match)).FirstOrDefault(f => f != null);
        }
    }

    public class PersonalStorage : IDisposable
    {
        private static readonly Dictionary<StandardIpmFolder, string[]> Predefined = new Dictionary<StandardIpmFolder, string[]>
        {
            { StandardIpmFolder.Inbox, new[] { "Inbox", "IPF.Note" } },
            { StandardIpmFolder.DeletedItems, new[] { "Deleted Items", "IPF.Note" } },
            { StandardIpmFolder.Outbox, new[] { "Outbox", "IPF.Note" } },
            { StandardIpmFolder.SentItems, new[] { "Sent Items", "IPF.Note" } },
            { StandardIpmFolder.Appointments, new[] { "Calendar", "IPF.Appointment" } },
            { StandardIpmFolder.Contacts, new[] { "Contacts", "IPF.Contact" } },
            { StandardIpmFolder.Journal, new[] { "Journal", "IPF.Journal" } },
            { StandardIpmFolder.Notes, new[] { "Notes", "IPF.StickyNote" } },
            { StandardIpmFolder.Tasks, new[] { "Tasks", "IPF.Task" } },
        };

        private readonly string path;
        private readonly Dictionary<StandardIpmFolder, FolderInfo> predefined = new Dictionary<StandardIpmFolder, FolderInfo>();

        private PersonalStorage(string path)
        {
            this.path = path;
            this.Store = new FolderInfo(Path.GetFileNameWithoutExtension(path), "IPF.Note");
            this.RootFolder = new FolderInfo("Top of Personal Folders", "IPF.Note");
        }

        public event StorageProcessedEventHandler StorageProcessed;

        public event ItemMovedEventHandler ItemMoved;

        public FolderInfo Store { get; }

        public FolderInfo RootFolder { get; }

        /// <summary>
        /// The version argument is ignored here, whereas Aspose.Email uses it to choose between
        /// writing an ANSI and a Unicode PST file.
        /// </summary>
        public static PersonalStorage Create(string path, FileFormatVersion version)
        {
            PersonalStorage pst = new PersonalStorage(path);
            pst.Write(path, pst.RootFolder.Walk(string.Empty));
            return pst;
        }

        public FolderInfo GetPredefinedFolder(StandardIpmFolder type)
        {
            FolderInfo folder;
            return this.predefined.TryGetValue(type, out folder) ? folder : this.CreatePredefinedFolder(Predefined[type][0], type);
        }

        /// <summary>A folder of the given kind under the root; the one of that name if it exists.</summary>
        public FolderInfo CreatePredefinedFolder(string name, StandardIpmFolder type)
        {
            FolderInfo folder = this.RootFolder.GetSubFolder(name) ?? this.RootFolder.AddSubFolder(name, Predefined[type][1]);
            if (!this.predefined.ContainsKey(type))
            {
                this.predefined[type] = folder;
            }

            return folder;
        }

        public FolderInfo GetFolderById(string entryId)
        {
            return this.RootFolder.Find(f => f.EntryId == entryId);
        }

        /// <summary>
        /// Writes the messages into parts of at most chunkSize bytes each (a part holds one message
        /// at least), named after this storage with "_part" and a number, in the given folder.
        /// </summary>
        public void SplitInto(long chunkSize, string directory)
        {
            List<KeyValuePair<string, MapiMessage>> part = new List<KeyValuePair<string, MapiMessage>>();
            long size = 0;
            int number = 1;
            foreach (KeyValuePair<string, MapiMessage> item in this.RootFolder.Walk(string.Empty))
            {
                long length = Eml(item.Value).Length;
                if (part.Count > 0 && size + length > chunkSize)
                {
                    this.WritePart(directory, number++, part);
                    part.Clear();
                    size = 0;
                }

                part.Add(item);
                size += length;
                this.ItemMoved?.Invoke(this, new ItemMovedEventArgs());
            }

            if (part.Count > 0)
            {
                this.WritePart(directory, number, part);
            }
        }

        public void Dispose()
        {
            this.Write(this.path, this.RootFolder.Walk(string.Empty));
        }

        private static byte[] Eml(MapiMessage message)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                MimeConversion.ToMime(message).WriteTo(ms);
                return ms.ToArray();
            }
        }

        private void WritePart(string directory, int number, List<KeyValuePair<string, MapiMessage>> items)
        {
            string file = Path.Combine(directory, Path.GetFileNameWithoutExtension(this.path) + "_part" + number + ".pst");
            this.Write(file, items);
            this.StorageProcessed?.Invoke(this, new StorageProcessedEventArgs(file));
        }

        private void Write(string file, IEnumerable<KeyValuePair<string, MapiMessage>> items)
        {
            using (FileStream fs = File.Create(file))
            using (ZipArchive zip = new ZipArchive(fs, ZipArchiveMode.Create))
            {
                using (Stream s = zip.CreateEntry(".store").Open())
                {
                    TextFormats.WriteText(s, this.Store.DisplayName);
                }

                foreach (string folder in this.RootFolder.FolderPaths(string.Empty))
                {
                    zip.CreateEntry(folder);
                }

                int n = 0;
                foreach (KeyValuePair<string, MapiMessage> item in items)
                {
                    using (Stream s = zip.CreateEntry(item.Key + (++n).ToString("D6") + ".eml").Open())
                    {
                        byte[] eml = Eml(item.Value);
                        s.Write(eml, 0, eml.Length);
                    }
                }
            }
        }
    }
}
