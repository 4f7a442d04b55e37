// Stands in for the Redemption library and the Exchange server (not the real library): folders,
// items and search folders, kept in memory and written by their store.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;

namespace Redemption
{
    public class RDOFolder
    {
        internal readonly RDOStore store;
        internal RDOFolder parent;
        internal readonly List<RDOFolder> folders = new List<RDOFolder>();
        internal readonly List<RDOMail> items = new List<RDOMail>(), deleted = new List<RDOMail>();

        internal RDOFolder(RDOStore s, RDOFolder p, string name, int type)
        {
            store = s; parent = p; Name = name; DefaultItemType = type;
            Folders = new RDOFolders(this);
            DeletedItems = new RDODeletedItems(() => deleted);
        }

        public string Name { get; set; }
        public int DefaultItemType { get; private set; }
        public RDOFolders Folders { get; private set; }
        public virtual RDOItems Items { get { return new RDOItems(this, () => items); } }
        /// <summary>The folder's recoverable (soft deleted) items.</summary>
        public RDODeletedItems DeletedItems { get; private set; }

        /// <summary>Copies the folder with its items and subfolders under the destination (not its recoverable items);
        /// a folder of the same name there receives the contents instead of a second folder.</summary>
        public RDOFolder CopyTo(RDOFolder DestinationFolder)
        {
            for (var d = DestinationFolder; d != null; d = d.parent)
                if (d == this) throw new InvalidOperationException("A folder cannot be copied into itself");
            var copy = DestinationFolder.folders.FirstOrDefault(f => string.Equals(f.Name, Name, StringComparison.OrdinalIgnoreCase));
            if (copy == null)
            {
                copy = new RDOFolder2(DestinationFolder.store, DestinationFolder, Name, DefaultItemType);
                DestinationFolder.folders.Add(copy);
            }
            foreach (var i in items.ToList()) i.Clone(copy, copy.items);
            foreach (var f in folders.ToList()) f.CopyTo(copy);
            return copy;
        }

        public void Delete()
        {
            if (parent == null) throw new InvalidOperationException("A root folder cannot be deleted");
            parent.folders.Remove(this);
            parent = null;
        }

        /// <summary>Item type of a folder made with an rdoDefaultFolders value.</summary>
        internal static int TypeOf(int folderType)
        {
            switch (folderType)
            {
                case 9: return rdoItemType.olAppointmentItem;
                case 10: return rdoItemType.olContactItem;
                case 11: return rdoItemType.olJournalItem;
                case 12: return rdoItemType.olNoteItem;
                case 13: return rdoItemType.olTaskItem;
                default: return rdoItemType.olMailItem;
            }
        }
    }

    public class RDOFolder2 : RDOFolder
    {
        internal RDOFolder2(RDOStore s, RDOFolder p, string name, int type) : base(s, p, name, type) { }

        /// <summary>\\&lt;store name&gt;\&lt;folder&gt;\&lt;subfolder&gt;, the names from the IPM root down.</summary>
        public string FolderPath
        {
            get
            {
                var names = new List<string>();
                for (RDOFolder f = this; f.parent != null; f = f.parent) names.Insert(0, "\\" + f.Name);
                return "\\\\" + store.Name + string.Concat(names);
            }
        }
    }

    public class RDOFolders : RDOList<RDOFolder>
    {
        readonly RDOFolder owner;
        internal RDOFolders(RDOFolder f) : base(() => f.folders) { owner = f; }

        /// <summary>Adds a subfolder; Type is an rdoDefaultFolders value (6 mail, 9 calendar, 10 contacts, ...).</summary>
        public RDOFolder Add(string Name, object Type = null)
        {
            return Attach(new RDOFolder2(owner.store, owner, Name, RDOFolder.TypeOf(Type == null ? 6 : Convert.ToInt32(Type))));
        }

        public RDOSearchFolder AddSearchFolder(string Name, object Type = null)
        {
            return (RDOSearchFolder)Attach(new RDOSearchFolder(owner.store, owner, Name));
        }

        RDOFolder Attach(RDOFolder f)
        {
            if (string.IsNullOrEmpty(f.Name) || owner.folders.Any(x => string.Equals(x.Name, f.Name, StringComparison.OrdinalIgnoreCase)))
                throw new InvalidOperationException("Cannot create the folder '" + f.Name + "': the name is empty or already used");
            owner.folders.Add(f);
            return f;
        }
    }

    public class RDOItems : RDOList<RDOMail>
    {
        readonly RDOFolder owner;
        internal RDOItems(RDOFolder f, Func<List<RDOMail>> source) : base(source) { owner = f; }

        /// <summary>A new item of the given item type (or message class); it joins the folder on Save().</summary>
        public RDOMail Add(object Type = null)
        {
            string cls = Type as string ?? RDOMail.Classes[Type == null ? owner.DefaultItemType : Convert.ToInt32(Type)];
            return new RDOMail(owner, null) { MessageClass = cls };
        }
    }

    public class RDODeletedItems : RDOList<RDOMail>
    {
        internal RDODeletedItems(Func<List<RDOMail>> source) : base(source) { }
    }

    public interface RDOContactItem { RDOMail CopyTo(RDOFolder Folder); }
    public interface RDOAppointmentItem { RDOMail CopyTo(RDOFolder Folder); }
    public interface RDOJournalItem { RDOMail CopyTo(RDOFolder Folder); }
    public interface RDOTaskItem { RDOMail CopyTo(RDOFolder Folder); }
    public interface RDONoteItem { RDOMail CopyTo(RDOFolder Folder); }

    public class RDOMail : RDOContactItem, RDOAppointmentItem, RDOJournalItem, RDOTaskItem, RDONoteItem
    {
        internal static readonly string[] Classes = { "IPM.Note", "IPM.Appointment", "IPM.Contact", "IPM.Task", "IPM.Activity", "IPM.StickyNote" };
        RDOFolder folder;
        List<RDOMail> list;

        internal RDOMail(RDOFolder f, List<RDOMail> l)
        {
            folder = f; list = l;
            if (l != null) l.Add(this);
        }

        public string MessageClass { get; set; }
        public string Subject { get; set; }
        public DateTime ReceivedTime { get; set; }
        public bool Sent { get; set; }
        public RDOFolder Parent { get { return folder; } }

        public void Save()
        {
            if (list == null) { list = folder.items; list.Add(this); }
        }

        /// <summary>2 removes the item for good; other modes move it to its folder's recoverable items.</summary>
        public void Delete(int DeleteFlags = 0)
        {
            if (list == null) return;
            list.Remove(this);
            // Only flag 2 removes the item for good. Any other value, 1 included, moves a live
            // item to its folder's recoverable items, and deleting an item that is already there
            // drops it. In Redemption, 1 moves the item to the Deleted Items folder instead.
            list = DeleteFlags != 2 && list != folder.deleted ? folder.deleted : null;
            if (list != null) list.Add(this);
        }

        public RDOMail CopyTo(RDOFolder Folder) { return Clone(Folder, Folder.items); }

        /// <summary>
        /// The Type argument is ignored, and the file gets an XML element holding only class,
        /// subject, received time and sent flag. Redemption writes the format asked for, such as
        /// MSG, with all of the item's properties; Import here reads back only this XML.
        /// </summary>
        public void SaveAs(string Path, object Type = null) { System.IO.File.WriteAllText(Path, ToXml().ToString()); }

        public void Import(string Path, object Type = null) { Load(XDocument.Load(Path).Root); }

        /// <summary>
        /// A copy carries only the four properties that ToXml keeps, whereas a Redemption copy
        /// keeps all of the item's properties.
        /// </summary>
        internal RDOMail Clone(RDOFolder f, List<RDOMail> l) { var c = new RDOMail(f, l); c.Load(ToXml()); return c; }

        internal static void FromXml(XElement e, RDOFolder f, List<RDOMail> l) { new RDOMail(f, l).Load(e); }

        internal XElement ToXml()
        {
            var e = new XElement("item", new XAttribute("class", MessageClass ?? ""), new XAttribute("subject", Subject ?? ""));
            if (ReceivedTime != DateTime.MinValue) e.Add(new XAttribute("received", ReceivedTime.ToString("s", CultureInfo.InvariantCulture)));
            if (Sent) e.Add(new XAttribute("sent", true));
            return e;
        }

        void Load(XElement e)
        {
            MessageClass = (string)e.Attribute("class") ?? "IPM.Note";
            Subject = (string)e.Attribute("subject") ?? "";
            var r = (string)e.Attribute("received");
            ReceivedTime = r == null ? DateTime.MinValue : DateTime.Parse(r, CultureInfo.InvariantCulture);
            Sent = (bool?)e.Attribute("sent") ?? false;
        }
    }

    public class RDOSearchCriteria
    {
        public string AsSQL { get; set; }
    }

    public class RDOSearchContainersList : RDOList<RDOFolder>
    {
        readonly List<RDOFolder> list;
        internal RDOSearchContainersList(List<RDOFolder> l) : base(() => l) { list = l; }
        public void Add(RDOFolder Folder) { list.Add(Folder); }
    }

    /// <summary>Its Items are the items of its containers (and their subfolders when recursive) that meet
    /// the restriction, found when Items is read after Start().</summary>
    public class RDOSearchFolder : RDOFolder2
    {
        readonly List<RDOFolder> containers = new List<RDOFolder>();
        Func<RDOMail, bool> filter;

        internal RDOSearchFolder(RDOStore s, RDOFolder p, string name) : base(s, p, name, 0)
        {
            SearchContainers = new RDOSearchContainersList(containers);
            SearchCriteria = new RDOSearchCriteria();
        }

        public RDOSearchContainersList SearchContainers { get; private set; }
        public RDOSearchCriteria SearchCriteria { get; private set; }
        public bool IsForegroundSearch { get; set; }
        public bool IsRecursiveSearch { get; set; }
        /// <summary>Always false: the search runs when Items is read.</summary>
        public bool IsRebuild { get { return false; } }

        public void Start() { filter = Parse(SearchCriteria.AsSQL); }

        public override RDOItems Items { get { return new RDOItems(this, Search); } }

        List<RDOMail> Search()
        {
            var result = new List<RDOMail>();
            var seen = new HashSet<RDOFolder>();
            if (filter != null) foreach (var c in containers) Walk(c, seen, result);
            return result;
        }

        void Walk(RDOFolder f, HashSet<RDOFolder> seen, List<RDOMail> result)
        {
            if (!seen.Add(f)) return;
            result.AddRange(f.items.Where(filter));
            if (IsRecursiveSearch) foreach (var c in f.folders) Walk(c, seen, result);
        }

        /// <summary>Conditions joined by AND: [MessageClass] or ReceivedTime, compared with &lt;&gt; = &gt;= &lt;= &gt; &lt;.</summary>
        static Func<RDOMail, bool> Parse(string sql)
        {
            var tests = new List<Func<RDOMail, bool>>();
            string text = (sql ?? "").Replace("(", " ").Replace(")", " ").Trim();
            foreach (var part in text.Length == 0 ? new string[0] : Regex.Split(text, @"\s+AND\s+", RegexOptions.IgnoreCase))
            {
                // Only [MessageClass] and ReceivedTime conditions joined by AND are understood,
                // and anything else throws ArgumentException. Redemption accepts SQL restrictions
                // on any property, with OR, NOT and LIKE as well.
                var m = Regex.Match(part.Trim(), @"^\[?(\w+)\]?\s*(<>|>=|<=|=|>|<)\s*(.*)$");
                if (!m.Success) throw new ArgumentException("Invalid restriction: " + part);
                string field = m.Groups[1].Value, op = m.Groups[2].Value, value = m.Groups[3].Value.Trim();
                if (value.Length >= 2 && (value[0] == '\'' || value[0] == '"') && value[value.Length - 1] == value[0])
                    value = value.Substring(1, value.Length - 2).Replace("''", "'");
                Func<RDOMail, int> compare;
                if (field.Equals("MessageClass", StringComparison.OrdinalIgnoreCase))
                    compare = x => string.Compare(x.MessageClass ?? "", value, StringComparison.OrdinalIgnoreCase);
                else if (field.Equals("ReceivedTime", StringComparison.OrdinalIgnoreCase))
                {
                    DateTime date = DateTime.Parse(value, CultureInfo.InvariantCulture);
                    compare = x => x.ReceivedTime.CompareTo(date);
                }
                else throw new ArgumentException("Unknown property in restriction: " + field);
                tests.Add(x =>
                {
                    int c = compare(x);
                    return op == "<>" ? c != 0 : op == "=" ? c == 0 : op == ">=" ? c >= 0 : op == "<=" ? c <= 0 : op == ">" ? c > 0 : c < 0;
                });
            }
            return x => tests.All(t => t(x));
        }
    }
}
