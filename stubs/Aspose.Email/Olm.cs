// Stand-in for the OLM reader of the commercial Aspose.Email library (not served). It reads an
// Outlook for Mac archive for real: a zip of XML files, with messages under
// "…/com.microsoft.__Messages/<folder path>/*.xml" and contacts, appointments, tasks and notes in
// XML files of their own folders. Only the members this project calls are here.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Xml.Linq;
using Aspose.Email.Mapi;

namespace Aspose.Email.Storage.Olm
{
    /// <summary>An OLM archive opened for reading.</summary>
    public class OlmStorage : IDisposable
    {
        private const string MessagesFolder = "com.microsoft.__Messages";
        private const string AttachmentsFolder = "com.microsoft.__Attachments";

        private readonly ZipArchive zip;
        private readonly Stream ownStream;
        private readonly object sync = new object();
        private readonly Dictionary<string, OlmFolder> folders = new Dictionary<string, OlmFolder>();

        public OlmStorage(string path)
            : this(new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read), true)
        {
        }

        private OlmStorage(Stream stream, bool ownsStream)
        {
            this.ownStream = ownsStream ? stream : null;
            this.zip = new ZipArchive(stream, ZipArchiveMode.Read, true);
            this.FolderHierarchy = new List<OlmFolder>();
            foreach (ZipArchiveEntry entry in this.zip.Entries)
            {
                this.IndexEntry(entry);
            }
        }

        public static OlmStorage FromStream(Stream stream)
        {
            return new OlmStorage(stream, false);
        }

        /// <summary>The top-level folders; each holds its subfolders.</summary>
        public List<OlmFolder> FolderHierarchy { get; }

        public IEnumerable<OlmFolder> GetFolders()
        {
            return this.FolderHierarchy;
        }

        /// <summary>A top-level folder by name, or null.</summary>
        public OlmFolder GetFolder(string name, bool ignoreCase)
        {
            return OlmFolder.FindByName(this.FolderHierarchy, name, ignoreCase);
        }

        /// <summary>
        /// The items of a folder as fresh messages. The folder is found by its path, so a folder
        /// taken from another storage opened on the same archive also works.
        /// </summary>
        public IEnumerable<MapiMessage> EnumerateMessages(OlmFolder folder)
        {
            OlmFolder own;
            if (folder == null || !this.folders.TryGetValue(folder.Path, out own))
            {
                yield break;
            }

            foreach (string entryId in own.EntryIds)
            {
                yield return this.ExtractMapiMessage(entryId);
            }
        }

        public MapiMessage ExtractMapiMessage(OlmMessageInfo info)
        {
            return this.ExtractMapiMessage(info.EntryId);
        }

        /// <summary>Reads one item; its entry id is "zip entry name#index of the item in it".</summary>
        public MapiMessage ExtractMapiMessage(string entryId)
        {
            int hash = entryId.LastIndexOf('#');
            string entryName = entryId.Substring(0, hash);
            int index = int.Parse(entryId.Substring(hash + 1), System.Globalization.CultureInfo.InvariantCulture);
            lock (this.sync)
            {
                XElement item = this.LoadXml(entryName).Root.Elements().ElementAt(index);
                return OlmItemReader.Read(item, this.ReadEntry);
            }
        }

        public void Dispose()
        {
            this.zip.Dispose();
            this.ownStream?.Dispose();
        }

        internal IEnumerable<OlmMessageInfo> EnumerateInfos(OlmFolder folder)
        {
            return folder.EntryIds.Select(id => new OlmMessageInfo(id));
        }

        private void IndexEntry(ZipArchiveEntry entry)
        {
            string[] parts = entry.FullName.Replace('\\', '/').Split('/');
            if (!entry.FullName.EndsWith(".xml", StringComparison.OrdinalIgnoreCase) || parts.Contains(AttachmentsFolder))
            {
                return;
            }

            XDocument doc = this.LoadXml(entry.FullName);
            string kind = doc.Root.Name.LocalName;
            if (!OlmItemReader.IsItemList(kind))
            {
                return;
            }

            // Messages: the folders below com.microsoft.__Messages. Other items: the folders below
            // the account ("Accounts/<account>/"), or the whole directory when there is none.
            string[] dirs = parts.Take(parts.Length - 1).ToArray();
            int messages = Array.IndexOf(dirs, MessagesFolder);
            int accounts = Array.IndexOf(dirs, "Accounts");
            string[] path = messages >= 0 ? dirs.Skip(messages + 1).ToArray()
                : accounts >= 0 ? dirs.Skip(accounts + 2).ToArray()
                : dirs;
            if (path.Length == 0)
            {
                return;
            }

            OlmFolder folder = this.GetOrAddFolder(path);
            int count = doc.Root.Elements().Count();
            for (int i = 0; i < count; i++)
            {
                folder.EntryIds.Add(entry.FullName + "#" + i.ToString(System.Globalization.CultureInfo.InvariantCulture));
            }
        }

        private OlmFolder GetOrAddFolder(string[] path)
        {
            OlmFolder parent = null;
            for (int depth = 1; depth <= path.Length; depth++)
            {
                string key = string.Join("/", path, 0, depth);
                OlmFolder folder;
                if (!this.folders.TryGetValue(key, out folder))
                {
                    folder = new OlmFolder(this, path[depth - 1], key);
                    this.folders.Add(key, folder);
                    (parent == null ? this.FolderHierarchy : parent.SubFolders).Add(folder);
                }

                parent = folder;
            }

            return parent;
        }

        private XDocument LoadXml(string entryName)
        {
            using (Stream s = this.zip.GetEntry(entryName).Open())
            {
                return XDocument.Load(s);
            }
        }

        private byte[] ReadEntry(string entryName)
        {
            ZipArchiveEntry entry = this.zip.GetEntry(entryName.TrimStart('/'));
            if (entry == null)
            {
                return new byte[0];
            }

            using (Stream s = entry.Open())
            using (MemoryStream ms = new MemoryStream())
            {
                s.CopyTo(ms);
                return ms.ToArray();
            }
        }
    }

    /// <summary>A folder of an OLM archive, known by its path in the archive.</summary>
    public class OlmFolder
    {
        private readonly OlmStorage storage;

        internal OlmFolder(OlmStorage storage, string name, string path)
        {
            this.storage = storage;
            this.Name = name;
            this.Path = path;
            this.SubFolders = new List<OlmFolder>();
            this.EntryIds = new List<string>();
        }

        public string Name { get; }

        public int MessageCount => this.EntryIds.Count;

        public List<OlmFolder> SubFolders { get; }

        internal string Path { get; }

        internal List<string> EntryIds { get; }

        public IEnumerable<OlmMessageInfo> EnumerateMessages()
        {
            return this.storage.EnumerateInfos(this);
        }

        /// <summary>A direct subfolder by name, or null.</summary>
        public OlmFolder GetSubFolder(string name, bool ignoreCase)
        {
            return FindByName(this.SubFolders, name, ignoreCase);
        }

        internal static OlmFolder FindByName(IEnumerable<OlmFolder> list, string name, bool ignoreCase)
        {
            StringComparison comparison = ignoreCase ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal;
            return list.FirstOrDefault(f => string.Equals(f.Name, name, comparison));
        }
    }

    /// <summary>A light reference to one item, read with OlmStorage.ExtractMapiMessage.</summary>
    public class OlmMessageInfo
    {
        internal OlmMessageInfo(string entryId)
        {
            this.EntryId = entryId;
        }

        public string EntryId { get; }
    }
}
