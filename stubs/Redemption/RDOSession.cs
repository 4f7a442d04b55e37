// Stands in for the Redemption library and the Exchange server (not the real library): sessions and
// stores. A store is one XML file: a PST at its own path, a mailbox at $EXCHANGE_ROOT/<server>/<mailbox>.xml.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Redemption
{
    public static class rdoItemType
    {
        public const int olMailItem = 0, olAppointmentItem = 1, olContactItem = 2, olTaskItem = 3, olJournalItem = 4, olNoteItem = 5;
    }

    public enum rdoDefaultFolders
    {
        olFolderDeletedItems = 3, olFolderOutbox = 4, olFolderSentMail = 5, olFolderInbox = 6, olFolderCalendar = 9,
        olFolderContacts = 10, olFolderJournal = 11, olFolderNotes = 12, olFolderTasks = 13
    }

    /// <summary>1-based collection over a live list; foreach walks a snapshot, so items may be removed meanwhile.</summary>
    public class RDOList<T> : IEnumerable<T>
    {
        internal readonly Func<List<T>> Source;
        internal RDOList(Func<List<T>> source) { Source = source; }
        public int Count { get { return Source().Count; } }
        public T this[int index] { get { return Source()[index - 1]; } }
        public IEnumerator<T> GetEnumerator() { return Source().ToList().GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    public class RDOSession
    {
        internal readonly List<RDOStore> stores = new List<RDOStore>();
        public RDOSession() { Stores = new RDOStores(this); }
        public RDOStores Stores { get; private set; }
        public bool LoggedOn { get; private set; }

        public void Logon(object ProfileName = null, object Password = null, object ShowDialog = null,
            object NewSession = null, object ParentWindowHandle = null, object NoMailbox = null)
        {
            // Every argument is ignored and no store is added, so this log-on always succeeds.
            // Redemption's Logon opens a MAPI profile and can fail.
            LoggedOn = true;
        }

        public void LogonExchangeMailbox(string User, string ServerName)
        {
            string root = Environment.GetEnvironmentVariable("EXCHANGE_ROOT");
            if (string.IsNullOrEmpty(root) || !Directory.Exists(root))
                throw new InvalidOperationException("EXCHANGE_ROOT does not name a folder");
            string server = Directory.GetDirectories(root).FirstOrDefault(d =>
                string.Equals(Path.GetFileName(d), ServerName, StringComparison.OrdinalIgnoreCase));
            if (server == null)
                throw new InvalidOperationException("The Exchange server " + ServerName + " is not available");
            if (string.IsNullOrEmpty(User) || User.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0)
                throw new ArgumentException("Invalid mailbox name: " + User);
            string file = Directory.GetFiles(server, "*.xml").FirstOrDefault(f =>
                string.Equals(Path.GetFileNameWithoutExtension(f), User, StringComparison.OrdinalIgnoreCase));
            var store = new RDOStore(this, "Mailbox - " + (file == null ? User : Path.GetFileNameWithoutExtension(file)),
                file ?? Path.Combine(server, User + ".xml"), "Top of Information Store");
            // A mailbox without a file is created with eight default folders and written at once,
            // whereas a real server refuses a mailbox it does not have.
            if (file == null)
            {
                foreach (var f in new[] { "Inbox:6", "Sent Items:5", "Deleted Items:3", "Calendar:9", "Contacts:10", "Journal:11", "Notes:12", "Tasks:13" })
                    store.IPMRootFolder.Folders.Add(f.Split(':')[0], int.Parse(f.Split(':')[1]));
                store.Write();
            }
            stores.Add(store);
            LoggedOn = true;
        }

        /// <summary>Writes every attached store back to its file and closes the session.</summary>
        public void Logoff()
        {
            // Stores reach their files only here, in RDOPstStore.Save and when a store is first
            // created. Items saved with RDOMail.Save therefore stay in memory until then, whereas
            // Redemption commits an item on its Save.
            foreach (var s in stores) s.Write();
            stores.Clear();
            LoggedOn = false;
        }
    }

    public class RDOSessionClass : RDOSession { }

    public class RDOStores : RDOList<RDOStore>
    {
        readonly RDOSession session;
        internal RDOStores(RDOSession s) : base(() => s.stores) { session = s; }

        public RDOPstStore AddPSTStore(string Path, object Format = null, object DisplayName = null)
        {
            var pst = new RDOPstStore(session, DisplayName as string ?? System.IO.Path.GetFileNameWithoutExtension(Path), Path);
            if (!File.Exists(Path)) pst.Write();
            session.stores.Add(pst);
            return pst;
        }
    }

    public class RDOStore
    {
        internal readonly RDOSession session;
        internal readonly string file;
        const string Mark = " Stands in for an Exchange mailbox or a PST file: a store of the Redemption stand-in (not the real format). ";

        internal RDOStore(RDOSession s, string name, string path, string rootName)
        {
            session = s; Name = name; file = path;
            IPMRootFolder = new RDOFolder2(this, null, rootName, 0);
            SearchRootFolder = new RDOFolder2(this, null, "Finder", 0);
            if (File.Exists(path)) ReadFolder(XDocument.Load(path).Root, IPMRootFolder);
        }

        public string Name { get; private set; }
        public RDOFolder IPMRootFolder { get; internal set; }
        public RDOFolder SearchRootFolder { get; private set; }

        /// <summary>The first folder under the IPM root of the item type of f (mail folders by their usual name first).</summary>
        public RDOFolder GetDefaultFolder(rdoDefaultFolders f)
        {
            var all = new List<RDOFolder>();
            Collect(IPMRootFolder, all);
            string name = f == rdoDefaultFolders.olFolderInbox ? "Inbox" : f == rdoDefaultFolders.olFolderSentMail ? "Sent Items"
                : f == rdoDefaultFolders.olFolderDeletedItems ? "Deleted Items" : f == rdoDefaultFolders.olFolderOutbox ? "Outbox" : null;
            int type = RDOFolder.TypeOf((int)f);
            return all.FirstOrDefault(x => name != null && string.Equals(x.Name, name, StringComparison.OrdinalIgnoreCase))
                ?? all.FirstOrDefault(x => x.DefaultItemType == type);
        }

        static void Collect(RDOFolder folder, List<RDOFolder> all)
        {
            foreach (var f in folder.folders) { all.Add(f); Collect(f, all); }
        }

        internal void Write()
        {
            string dir = Path.GetDirectoryName(Path.GetFullPath(file));
            if (!Directory.Exists(dir)) throw new DirectoryNotFoundException("Folder not found: " + dir);
            File.WriteAllText(file, new XDocument(new XComment(Mark), WriteFolder(IPMRootFolder, "store")).ToString() + "\n");
        }

        static XElement WriteFolder(RDOFolder f, string tag)
        {
            var e = new XElement(tag);
            if (tag == "folder") e.Add(new XAttribute("name", f.Name), new XAttribute("type", f.DefaultItemType));
            e.Add(f.items.Select(i => i.ToXml()));
            if (f.deleted.Count > 0) e.Add(new XElement("deleted", f.deleted.Select(i => i.ToXml())));
            e.Add(f.folders.Select(c => WriteFolder(c, "folder")));
            return e;
        }

        void ReadFolder(XElement e, RDOFolder f)
        {
            foreach (var i in e.Elements("item")) RDOMail.FromXml(i, f, f.items);
            foreach (var i in e.Elements("deleted").Elements("item")) RDOMail.FromXml(i, f, f.deleted);
            foreach (var c in e.Elements("folder"))
            {
                var sub = new RDOFolder2(this, f, (string)c.Attribute("name"), (int?)c.Attribute("type") ?? 0);
                f.folders.Add(sub);
                ReadFolder(c, sub);
            }
        }
    }

    public class RDOPstStore : RDOStore
    {
        internal RDOPstStore(RDOSession s, string name, string path) : base(s, name, path, "Top of Personal Folders") { }

        /// <summary>Makes sure the store has its IPM root folder (no default folders are added).</summary>
        public void ValidateIPMTree()
        {
            if (IPMRootFolder == null) IPMRootFolder = new RDOFolder2(this, null, "Top of Personal Folders", 0);
        }

        public void Save() { Write(); }

        /// <summary>
        /// Nothing is written on removal, so changes made since the last Save are lost.
        /// </summary>
        public void Remove() { session.stores.Remove(this); }
    }
}
