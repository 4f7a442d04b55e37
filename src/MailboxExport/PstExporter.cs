/*
 * Exports one Exchange mailbox into a new PST file through Redemption RDO sessions, and shows
 * progress in the grids of a StatusReport form. ConvertMailboxToPst runs the steps in order.
 * createPst opens a session and adds a PST store under a file name that is not yet taken, an
 * optional Dumpster folder is added, and logonToExchangeMailbox opens a second session on the
 * mailbox and walks its stores. Without date filtering, mail is copied folder by folder. With date
 * filtering, mail is gathered through a recursive search folder and written item by item into
 * matching PST folders. The default contacts, calendar, journal, tasks and notes folders are
 * copied next, and each folder's DeletedItems go under the Dumpster when requested. Item counts
 * build up in instance fields and move with the mailbox row to the completed grid; then the PST is
 * saved and removed from its session, both sessions log off and their COM objects are released.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using log4net;
using log4net.Config;
using Redemption;
using PrinoVex.ExportImportMigration;

namespace MailboxExport
{
    /// <summary>
    /// Holds the settings, open sessions, stores and per-type counters of an export run.
    /// Intermediate results also travel between methods in fields such as oDestFolder, itemsDeleted
    /// and oDumpsterSubFolder. ConvertMailboxToPst does not reset the counters, so an instance that
    /// is reused keeps adding to the previous totals.
    /// </summary>
    class PstExporter
    {
        #region Variable declarations

        /// <summary>
        /// These values are compared with RDOFolder.DefaultItemType to tell mail, appointment,
        /// contact, task, journal and note folders apart. They follow the Outlook item type
        /// numbering that Redemption reports.
        /// </summary>
        const int MailItemType = 0;
        const int AppointmentItemType = 1;
        const int ContactItemType = 2;
        const int TaskItemType = 3;
        const int JournalItemType = 4;
        const int NoteItemType = 5;
        /// <summary>
        /// This flag is passed to Delete wherever a source item is removed after it has been
        /// exported.
        /// </summary>
        const int HardDelete = 2;
        /// <summary>
        /// The same format value goes to both SaveAs and Import in addNewMailToPST, so the
        /// temporary file is written and read in one format.
        /// </summary>
        const int MsgFormat = 3;

        /// <summary>
        /// These counters fill the completed grid in removeRowStatus. The export steps and
        /// getSubFolderItemCount add to them, while ExportMails and the delete-after-export path
        /// overwrite mailItemCount.
        /// </summary>
        int mailItemCount = 0;
        int contactsItemCount = 0;
        int calenderItemCount = 0;
        int journalItemCount = 0;
        int tasksItemCount = 0;
        int notesItemCount = 0;
        /// <summary>
        /// Running total of the items counted and hard-deleted by deleteItemsRecursively, summed
        /// across every folder it visits.
        /// </summary>
        int totalItemCount = 0;
        string exchangeServerName;
        /// <summary>
        /// This is a folder, not a file: createPst joins it with the mailbox name plus ".pst".
        /// </summary>
        string destpstpath;
        /// <summary>
        /// The mailbox name is matched against the first cell of each status grid row, so it must
        /// equal the text shown in that row.
        /// </summary>
        string migSourceMailbox;
        /// <summary>
        /// When true, every export step also copies the folder's DeletedItems into a per-type
        /// subfolder of oDumpster.
        /// </summary>
        bool isDumpster;
        public bool exportNotes;
        bool filterByDate;
        string profileName;
        string startDate;
        string endDate;
        bool useSearchFolder;
        public bool exportContacts;
        public bool exportJournal;
        public bool exportCalendar;
        public bool exportTasks;
        bool deleteAfterExport;
        /// <summary>
        /// Session that owns the destination PST store. It is logged off and released at the end of
        /// ConvertMailboxToPst.
        /// </summary>
        private Redemption.RDOSession oMailBoxSession;
        /// <summary>
        /// Destination store. Every copy targets its IPMRootFolder or a folder beneath it, and
        /// FindFolder strips its Name out of folder paths.
        /// </summary>
        private Redemption.RDOPstStore oPSTToAddMB;
        /// <summary>
        /// The mailbox store currently being exported. logonToExchangeMailbox sets it once for each
        /// non-public store.
        /// </summary>
        private Redemption.RDOStore oSourceMailBoxStore;
        /// <summary>
        /// Stays null unless createDumpsterFolder succeeded; the dumpster steps rely on it being
        /// set whenever isDumpster is true.
        /// </summary>
        private Redemption.RDOFolder oDumpster;
        /// <summary>
        /// Output slot of FindFolder. createFolders clears it before each search and reads it
        /// afterwards; null means no match was found.
        /// </summary>
        private Redemption.RDOFolder oDestFolder;
        /// <summary>
        /// Session logged on to the Exchange mailbox; its Stores are the sources of the export.
        /// </summary>
        RDOSession oSessionPublicStore;
        /// <summary>
        /// The "Mail Migration" search folder. It is re-created in each source store and filled
        /// with containers and criteria by ExportMails.
        /// </summary>
        RDOSearchFolder oSearchFolder;
        /// <summary>
        /// The dumpster subfolder created most recently by any export step. logonToExchangeMailbox
        /// passes it on as the destination for deleted mail of sub folders.
        /// </summary>
        RDOFolder oDumpsterSubFolder;
        /// <summary>
        /// Scratch reference to the DeletedItems of whichever folder is being processed; each step
        /// overwrites it.
        /// </summary>
        Redemption.RDODeletedItems itemsDeleted;
        public static ILog logger = LogManager.GetLogger("ExportToPst class");
        /// <summary>
        /// Comma-separated message classes read from the CompactMessageClass app setting and
        /// excluded from the search.
        /// </summary>
        string excludedItems;
		/// <summary>
		/// Set to the source store's IPM root in logonToExchangeMailbox.
		/// </summary>
		private Redemption.RDOFolder oAllDestFolders;
        #endregion
        
        #region Properties
        public bool ExportNotes
        {
            get { return exportNotes; }
            set { exportNotes = value; }
        }
        /// <summary>
        /// When true, mail goes through the search folder with a ReceivedTime range built from
        /// StartDate and EndDate, instead of being copied as whole folders.
        /// </summary>
        public bool FilterByDate
        {
            get { return filterByDate; }
            set { filterByDate = value; }
        }
        public string ProfileName
        {
            get { return profileName; }
            set { profileName = value; }
        }
        /// <summary>
        /// Inserted into the search restriction between single quotes, with any single quote
        /// doubled by escapeSqlValue; no date parsing takes place.
        /// </summary>
        public string StartDate
        {
            get { return startDate; }
            set { startDate = value; }
        }
        public string EndDate
        {
            get { return endDate; }
            set { endDate = value; }
        }
        /// <summary>
        /// Read only inside ExportMails, where it also switches on the search folder path.
        /// </summary>
        public bool UseSearchFolder
        {
            get { return useSearchFolder; }
            set { useSearchFolder = value; }
        }
        public bool ExportContacts
        {
            get { return exportContacts; }
            set { exportContacts = value; }
        }
        public bool ExportJournal
        {
            get { return exportJournal; }
            set { exportJournal = value; }
        }
        public bool ExportCalendar
        {
            get { return exportCalendar; }
            set { exportCalendar = value; }
        }
        public bool ExportTasks
        {
            get { return exportTasks; }
            set { exportTasks = value; }
        }
        /// <summary>
        /// Copied into deleteAfterExportFlag at the start of each logonToExchangeMailbox call.
        /// </summary>
        public bool DeleteAfterExport
        {
            get { return deleteAfterExport; }
            set { deleteAfterExport = value; }
        }
        #endregion
        /// <summary>
        /// Form whose grdvwCurrent and grdvwComplete grids receive the status bitmaps and final
        /// counts; every update is sent through its Invoke.
        /// </summary>
        StatusReport statusReport;
        public PstExporter(StatusReport sr)
        {
     
            // Loads the log4net settings from the application configuration each time an exporter
            // is built.
            log4net.Config.XmlConfigurator.Configure(); 
            statusReport = sr;
        }

        /// <summary>
        /// Exports the given Exchange mailbox into a pst file in the destination folder.
        /// </summary>
        public void ConvertMailboxToPst(string migsourceMbox, string migDestination, string serverName, bool isDumpster)
        {
            // Order matters here: the PST and its Dumpster folder must exist before
            // logonToExchangeMailbox copies into them, and Save/Remove come only after the export.
            // If createPst throws, the outer catch logs it and skips everything else, including
            // logoff and release.
            try
            {
                this.isDumpster = isDumpster;
                migSourceMailbox = migsourceMbox;
                // This argument is stored in exchangeServerName. It becomes the second argument of
                // LogonExchangeMailbox unless the value in Ui.AlertContext is set.
                exchangeServerName = serverName;
                destpstpath = migDestination;

                // The mailbox name also becomes the PST file name. For example, mailbox "Sales"
                // gives "Sales.pst" in migDestination, or "Sales(1).pst" when that file already
                // exists.
                createPst(migsourceMbox);
                if (isDumpster)
                {
                    createDumpsterFolder();
                }
                logonToExchangeMailbox(migsourceMbox, isDumpster);
                try
                {
                    // Save flushes the PST, then Remove takes the store out of oMailBoxSession. A
                    // failure here has its own catch, so the logoffs below still run.
                    oPSTToAddMB.Save();
                    oPSTToAddMB.Remove();
                }
                catch (Exception ex)
                {
                    logger.Error("ExportToPst Class convertMailboxToPst()[RemovePstFromOutlook] : " + ex.Message);
                    logger.Error("Stack Strace ::" + ex.StackTrace);
                }
                // Both sessions log off before releaseResources drops their COM references.
                oSessionPublicStore.Logoff();
                oMailBoxSession.Logoff();
                releaseResources();
            }
            catch (Exception ex)
            {
                logger.Error("ExportToPst Class convertMailboxToPst() : " + ex.Message);
                logger.Error("Stack Strace ::" + ex.StackTrace);
            }
        }

        /// <summary>
        /// Release the COM objects
        /// </summary>
        private void releaseResources()
        {
            try
            {
                // Store objects are released before the sessions they came from. Each null check
                // lets this run even when a step never set its field.
                if (oSourceMailBoxStore != null)
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(oSourceMailBoxStore);
                }
                if (oPSTToAddMB != null)
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(oPSTToAddMB);
                }
                if (oMailBoxSession != null)
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(oMailBoxSession);
                }
                if (oSessionPublicStore != null)
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(oSessionPublicStore);
                }

                // Only the two store fields are cleared; the session fields keep their released
                // references.
                oSourceMailBoxStore = null;
                oPSTToAddMB = null;
            }
            catch (Exception ex)
            {
                logger.Error("ExportToPst Class releaseResources() : " + ex.Message);
                logger.Error("Stack Strace ::" + ex.StackTrace);
            }
        }

        /// <summary>
        /// creates pst
        /// </summary>
        /// <param name="pstName"></param>
        void createPst(string pstName)
        {
            string name = null;
            try
            {
                // A new session is made for every PST. It is logged on before AddPSTStore, which
                // works on the session's Stores collection.
                oMailBoxSession = new RDOSession();
                name = pstName;

                string pstPath = Path.Combine(destpstpath, name + ".pst");
                // A name clash makes getNewPstName choose the next free "name(n)". The same name
                // is used for both the file and the store's display name.
                if (File.Exists(pstPath))
                {
                    name = getNewPstName(destpstpath, name);
                    pstPath = Path.Combine(destpstpath, name + ".pst");
                }
                oMailBoxSession.Logon(null, null, null, null, null, null);
                oPSTToAddMB = oMailBoxSession.Stores.AddPSTStore(pstPath, 2, name);
                // Makes sure the PST has its IPM folder tree, since the later copies all go under
                // IPMRootFolder.
                oPSTToAddMB.ValidateIPMTree();
            }
            catch (Exception pstex)
            {
                logger.Error("ExportToPst Class createPst() : " + pstex.Message);
                logger.Error("Stack Strace ::" + pstex.StackTrace);
                // Without a PST nothing can be exported, so the mailbox is left untouched and its
                // row stays pending, which the caller reports as an error.
                throw;
            }
        }

        /// <summary>
        /// Creates a separate folder for deleted items.
        /// </summary>
        void createDumpsterFolder()
        {
            try
            {
                // Created under the PST root with the inbox folder type. Each export step adds one
                // subfolder per source folder beneath it. If this fails, oDumpster stays null, and
                // each later dumpster step throws inside its own try and is logged.
                oDumpster = oPSTToAddMB.IPMRootFolder.Folders.Add("Dumpster", (int)rdoDefaultFolders.olFolderInbox);
            }
            catch (Exception ex)
            {
                logger.Error("ExportToPst Class createDumpsterFolder() : " + ex.Message);
                logger.Error("Stack Strace ::" + ex.StackTrace);
            }
        }

        /// <summary>
        /// get a new name for the pst when a pst file with the same name already exists
        /// </summary>
        /// <param name="pathvalue"></param>
        /// <param name="pstFileName"></param>
        /// <returns></returns>
        private string getNewPstName(string pathvalue, string pstFileName)
        {
            string newFilename = null;
            try
            {
                // Tries "name(1)" through "name(99)" and stops at the first one that has no .pst
                // file. For example, if Box.pst and Box(1).pst exist, "Box(2)" is returned.
                for (int i = 1; i < 100; i++)
                {
                    newFilename = pstFileName + "(" + i + ")";
                    if (!File.Exists(Path.Combine(pathvalue, newFilename + ".pst")))
                        break;
                }
            }
            catch (Exception ex)
            {
                logger.Error("ExportToPst class -> getNewPstName():  On " + ex.StackTrace + ex.Message);
                logger.Error("Stack Strace ::" + ex.StackTrace);
            }
            // If every candidate up to (99) is taken, the loop ends holding "name(99)", even
            // though that file exists.
            return newFilename;
        }

        /// <summary>
        /// returns folder instance of destination provided. If no instance created, creates new folder
        /// </summary>
        /// <param name="destfolder"></param>
        /// <param name="destFolderPath"></param>
        /// <param name="defaultType"></param>
        /// <returns>RDOFolder</returns>
        RDOFolder createFolders(RDOFolder destfolder, string destFolderPath, int defaultType)
        {
            // Rebuilds the source folder path inside the PST: levels that already exist are reused
            // and missing ones are created. The deepest folder is returned.
            RDOFolder folderInstance = null;
            string[] foldersList = null;
            // The path built here must match the PST FolderPath after FindFolder removes the store
            // name. That path starts with two backslashes and keeps the separator in front of the
            // first folder, so it starts with three.
            string folderPath = "\\\\";

            try
            {
                folderInstance = destfolder; //just initializing

                // A source FolderPath such as "\\Mailbox - Sales\Inbox\Q1" splits into "", "",
                // "Mailbox - Sales", "Inbox" and "Q1". Starting at index 3 skips the two empty
                // parts and the store name.
                foldersList = destFolderPath.Split('\\');

                // A path with fewer than four parts skips the loop, so destfolder itself, the PST
                // root, comes back.
                for (int foldercounter = 3; foldercounter < foldersList.Length; foldercounter++)
                {
                    oDestFolder = null; string folderName = foldersList[foldercounter];
                    // For the example, folderPath becomes three backslashes plus "Inbox", then
                    // that plus "\Q1", matching the PST's "\\StoreName\Inbox\Q1" once StoreName is
                    // removed.
                    folderPath = folderPath + "\\" + folderName;
                    // FindFolder always searches from the PST root, and the full path comparison
                    // fixes the level. A folder named Q1 elsewhere in the tree therefore does not
                    // match.
                    FindFolder(destfolder, folderName, folderPath);
         
                    if (oDestFolder == null)
                    {
                        // The missing level is created under the folder reached so far, with the
                        // type given by the caller.
                        oDestFolder = folderInstance.Folders.Add(folderName, defaultType);//destination folder                     
                    }
                    folderInstance = oDestFolder;
                }
            }
            catch (Exception ex)
            {
                logger.Error("ExportToPst class -> createFolders() : " + ex.Message);
                logger.Error("Stack Strace :: " + ex.StackTrace);
            }
            // On an exception, the deepest folder reached before the failure is returned rather
            // than null.
            return folderInstance;
        }

        /// <summary>
        /// iterates all destination folders with same folder name.
        /// </summary>
        /// <param name="folderInstance"></param>
        /// <param name="folderName"></param>
        /// <param name="folderPath"></param>
        public void FindFolder(RDOFolder folderInstance, string folderName, string folderPath)
        {
            // Walks the tree under folderInstance depth first, using 1-based indexes. A match
            // needs both the name and the store-relative path to equal the given ones, ignoring
            // case; the result goes into oDestFolder and nothing is returned.
            RDOFolder2 gfoldInstance;
            try
            {
                int foldercount = folderInstance.Folders.Count;
                for (int foldercounter = 1; foldercounter <= foldercount; foldercounter++)
                {

                    gfoldInstance = (RDOFolder2)folderInstance.Folders[foldercounter];//dest folders     

                    String subFolderPath = gfoldInstance.FolderPath;
                    // Removes the PST's display name from the path, turning "\\StoreName\Inbox"
                    // into three backslashes plus "Inbox".
                    subFolderPath = subFolderPath.Replace(oPSTToAddMB.Name, "");
                    // Turns each "%2F" in the path back into "/".
                    subFolderPath = subFolderPath.Replace("%2F", "/");

                    if (gfoldInstance.Name.Equals(folderName, StringComparison.OrdinalIgnoreCase)
                        && subFolderPath.Equals(folderPath, StringComparison.OrdinalIgnoreCase))
                    {

                        oDestFolder = gfoldInstance;
                        break;
                    }
                    else if (gfoldInstance.Folders.Count > 0)
                    {
                        // Only a folder that does not match and has children is searched further.
                        // The break stops the current level only.
                        FindFolder(gfoldInstance, folderName, folderPath); //to check with child folders
                    }
                }
            }
            catch (Exception ex)
            {
                logger.Error(" ExportToPst -> getFolderInstance() : " + ex.Message);
                logger.Error("Stack Strace :: " + ex.StackTrace);
            }
        }

        /// <summary>
        /// Copies contacts from source mailbox to destination pst file
        /// </summary>
        private void ExportContactsFolder(RDOFolder rContactFolder)
        {
            try
            {
                // The default contacts folder is copied whole only when contacts are selected. Its
                // item count covers that folder alone; sub folders are counted in
                // getSubFolderItemCount.
                if (exportContacts)
                {
                    statusReport.Invoke(new MethodInvoker(delegate() { updateContactsStatus("Processing", migSourceMailbox); }));
                    rContactFolder.CopyTo(oPSTToAddMB.IPMRootFolder);
                    contactsItemCount += rContactFolder.Items.Count;
                }

                #region dumpster
                // The dumpster copy runs even when contacts are not selected, and the status is
                // still set to Completed afterwards.
                if (isDumpster)
                {
                    itemsDeleted = rContactFolder.DeletedItems;

                    contactsItemCount += itemsDeleted.Count;

                    oDumpsterSubFolder = oDumpster.Folders.Add(rContactFolder.Name, (int)rdoDefaultFolders.olFolderContacts);

                    // Each deleted item is cast to a contact item. An item that fails the cast
                    // throws, which ends the method in the catch before the Completed status is
                    // set.
                    foreach (RDOContactItem rContactItem in itemsDeleted)
                    {
                        rContactItem.CopyTo(oDumpsterSubFolder);
                    }
                }
                #endregion

                // Invoke hands the grid update to the thread that owns the status form and waits
                // until it has run.
                statusReport.Invoke(new MethodInvoker(delegate() { updateContactsStatus("Completed", migSourceMailbox); }));
            }
            catch (Exception ex)
            {
                logger.Error(" ExportToPst -> ExportContacts() : " + ex.Message);
                logger.Error("Stack Strace :: " + ex.StackTrace);
            }
        }

        /// <summary>
        /// Inserts source mailbox's calender items to destination pst file
        /// </summary>
        private void ExportCalendarFolder(RDOFolder rCalFolder)
        {
            try
            {
                // The calendar follows the same steps as contacts: the whole folder is copied and
                // its own item count added, while sub folders are counted elsewhere.
                if (exportCalendar)
                {
                    statusReport.Invoke(new MethodInvoker(delegate() { updateCalenderStatus("Processing", migSourceMailbox); }));
                    rCalFolder.CopyTo(oPSTToAddMB.IPMRootFolder);
                    calenderItemCount = calenderItemCount + rCalFolder.Items.Count;
                }

                #region dumpster
                //item deleted storage
                if (isDumpster)
                {
                    // Each step overwrites the shared itemsDeleted and oDumpsterSubFolder. After
                    // this call they refer to the calendar's deleted items and its dumpster
                    // folder.
                    itemsDeleted = rCalFolder.DeletedItems;
                    calenderItemCount = calenderItemCount + itemsDeleted.Count;
                    oDumpsterSubFolder = oDumpster.Folders.Add(rCalFolder.Name, (int)rdoDefaultFolders.olFolderCalendar);

                    foreach (RDOAppointmentItem rCalMail in itemsDeleted)
                    {
                        rCalMail.CopyTo(oDumpsterSubFolder);
                    }
                }
                #endregion

                statusReport.Invoke(new MethodInvoker(delegate() { updateCalenderStatus("Completed", migSourceMailbox); }));
            }
            catch (Exception ex)
            {
                logger.Error(" ExportToPst -> ExportCalendar() : " + ex.Message);
                logger.Error("Stack Strace :: " + ex.StackTrace);
            }
        }

        /// <summary>
        /// Inserts source mailbox's journal items to destination pst file
        /// </summary>
        private void ExportJournalFolder(RDOFolder rJournalFolder)
        {
            try
            {
                // Journal export is gated by exportJournal, but the dumpster part below depends
                // only on isDumpster.
                if (exportJournal)
                {
                    statusReport.Invoke(new MethodInvoker(delegate() { updateJournalStatus("Processing", migSourceMailbox); }));
                    rJournalFolder.CopyTo(oPSTToAddMB.IPMRootFolder);
                    journalItemCount += rJournalFolder.Items.Count;
                }

                #region dumpster
                if (isDumpster)
                {
                    itemsDeleted = rJournalFolder.DeletedItems;
                    journalItemCount += itemsDeleted.Count;
                    oDumpsterSubFolder = oDumpster.Folders.Add(rJournalFolder.Name, (int)rdoDefaultFolders.olFolderJournal);

                    foreach (RDOJournalItem rJournalItem in itemsDeleted)
                    {
                        rJournalItem.CopyTo(oDumpsterSubFolder);
                    }
                }
                #endregion

                statusReport.Invoke(new MethodInvoker(delegate() { updateJournalStatus("Completed", migSourceMailbox); }));
            }
            catch (Exception ex)
            {
                logger.Error(" ExportToPst -> ExportJournal() : " + ex.Message);
                logger.Error("Stack Strace :: " + ex.StackTrace);
            }
        }

        /// <summary>
        /// Inserts source mailbox's tasks to destination pst file
        /// </summary>
        private void ExportTasksFolder(RDOFolder rTaskFolder)
        {
            try
            {
                // The tasks folder is copied to the PST root, where the copy sits next to the
                // other default folders.
                if (exportTasks)
                {
                    statusReport.Invoke(new MethodInvoker(delegate() { updateTasksStatus("Processing", migSourceMailbox); }));
                    rTaskFolder.CopyTo(oPSTToAddMB.IPMRootFolder);
                    tasksItemCount += rTaskFolder.Items.Count;
                }

                #region dumpster
                if (isDumpster)
                {
                    itemsDeleted = rTaskFolder.DeletedItems;
                    tasksItemCount += itemsDeleted.Count;
                    oDumpsterSubFolder = oDumpster.Folders.Add(rTaskFolder.Name, (int)rdoDefaultFolders.olFolderTasks);

                    foreach (RDOTaskItem rTaskItem in itemsDeleted)
                    {
                        rTaskItem.CopyTo(oDumpsterSubFolder);
                    }
                }
                #endregion

                statusReport.Invoke(new MethodInvoker(delegate() { updateTasksStatus("Completed", migSourceMailbox); }));
            }
            catch (Exception ex)
            {
                logger.Error(" ExportToPst -> ExportTasks() : " + ex.Message);
                logger.Error("Stack Strace :: " + ex.StackTrace);
            }
        }

        /// <summary>
        /// Inserts source mailbox's notes to destination pst file
        /// </summary>
        private void ExportNotesFolder(RDOFolder rNoteFolder)
        {
            try
            {
                // Notes export runs last of the default folders, so the dumpster subfolder it
                // creates is the one left in oDumpsterSubFolder.
                if (exportNotes)
                {
                    statusReport.Invoke(new MethodInvoker(delegate() { updateNotesStatus("Processing", migSourceMailbox); }));
                    rNoteFolder.CopyTo(oPSTToAddMB.IPMRootFolder);
                    notesItemCount += rNoteFolder.Items.Count;
                }

                #region dumpster
                if (isDumpster)
                {
                    itemsDeleted = rNoteFolder.DeletedItems;
                    notesItemCount += itemsDeleted.Count;
                    oDumpsterSubFolder = oDumpster.Folders.Add(rNoteFolder.Name, (int)rdoDefaultFolders.olFolderNotes);

                    foreach (RDONoteItem rNoteItem in itemsDeleted)
                    {
                        rNoteItem.CopyTo(oDumpsterSubFolder);
                    }
                }
                #endregion

                statusReport.Invoke(new MethodInvoker(delegate() { updateNotesStatus("Completed", migSourceMailbox); }));
            }
            catch (Exception ex)
            {
                logger.Error(" ExportToPst -> ExportNotes() : " + ex.Message);
                logger.Error("Stack Strace :: " + ex.StackTrace);
            }
        }

        /// <summary>
        /// Counts the items of all sub folders and copies their deleted items
        /// </summary>
        /// <param name="processingFolder">RDOFolder</param>
        /// <param name="destFolder">RDOFolder</param>
        /// <param name="isDumpster">Boolean</param>
        private void getSubFolderItemCount(RDOFolder processingFolder, RDOFolder destFolder, bool isDumpster)
        {
            // Recursively walks the sub folders, adding their item counts to the per-type counters
            // and, with isDumpster, copying their deleted items. It copies no regular items.
            try
            {
                // refFolder carries the dumpster folder just created for rFolder down to its
                // children. Without isDumpster it stays null for every folder.
                RDOFolder refFolder = null;

                foreach (RDOFolder rFolder in processingFolder.Folders)
                {
                    switch (rFolder.DefaultItemType)
                    {
                        case ContactItemType:
                            contactsItemCount += rFolder.Items.Count;

                            if (isDumpster)
                            {
                                itemsDeleted = rFolder.DeletedItems;

                                contactsItemCount += itemsDeleted.Count;//ITEMS in DELETED ITEMS

                                // Deleted items of non-mail sub folders go to a new folder
                                // directly under oDumpster, so their nesting is flattened.
                                refFolder = (oDumpster.Folders.Add(rFolder.Name, (int)rdoDefaultFolders.olFolderContacts));

                                foreach (RDOContactItem rContactItem in itemsDeleted)
                                {
                                    rContactItem.CopyTo(refFolder);
                                }
                            }
                            break;
                        case AppointmentItemType:
                            calenderItemCount += rFolder.Items.Count;

                            if (isDumpster)
                            {
                                itemsDeleted = rFolder.DeletedItems;

                                calenderItemCount += itemsDeleted.Count;

                                refFolder = (oDumpster.Folders.Add(rFolder.Name, (int)rdoDefaultFolders.olFolderCalendar));

                                foreach (RDOAppointmentItem rCalMail in itemsDeleted)
                                {
                                    rCalMail.CopyTo(refFolder);
                                }
                            }
                            break;
                        case JournalItemType:
                            journalItemCount += rFolder.Items.Count;

                            if (isDumpster)
                            {
                                itemsDeleted = rFolder.DeletedItems;

                                journalItemCount += itemsDeleted.Count;

                                refFolder = (oDumpster.Folders.Add(rFolder.Name, (int)rdoDefaultFolders.olFolderJournal));

                                foreach (RDOJournalItem rJournalItem in itemsDeleted)
                                {
                                    rJournalItem.CopyTo(refFolder);
                                }
                            }
                            break;
                        case TaskItemType:
                            tasksItemCount += rFolder.Items.Count;

                            if (isDumpster)
                            {
                                itemsDeleted = rFolder.DeletedItems;

                                tasksItemCount += itemsDeleted.Count;

                                refFolder = (oDumpster.Folders.Add(rFolder.Name, (int)rdoDefaultFolders.olFolderTasks));

                                foreach (RDOTaskItem rTaskItem in itemsDeleted)
                                {
                                    rTaskItem.CopyTo(refFolder);
                                }
                            }
                            break;
                        case NoteItemType:
                            notesItemCount += rFolder.Items.Count;

                            if (isDumpster)
                            {
                                itemsDeleted = rFolder.DeletedItems;

                                notesItemCount += itemsDeleted.Count;

                                refFolder = oDumpster.Folders.Add(rFolder.Name, (int)rdoDefaultFolders.olFolderNotes);

                                foreach (RDONoteItem rNoteItem in itemsDeleted)
                                {
                                    rNoteItem.CopyTo(refFolder);
                                }
                            }
                            break;
                        case MailItemType:
                            // When items are deleted after export, the count gathered by deleteItemsRecursively
                            // replaces the mail count, because those items were already counted
                            // before being deleted.
                            if (deleteAfterExportFlag == 1)
                                mailItemCount = totalItemCount;

                            // Once ExportMails has run, isNoteExcludeProcess is 1 and sub folder
                            // mail counts are skipped, because mailItemCount already holds the
                            // search result count covering every mail folder.
                            if (isNoteExcludeProcess != 1)
                                mailItemCount += rFolder.Items.Count;

                            if (isDumpster)
                            {

                                itemsDeleted = rFolder.DeletedItems;

                                mailItemCount += itemsDeleted.Count;

                                // Mail sub folders are placed under destFolder, which is the
                                // dumpster folder of their parent, so deleted mail keeps the
                                // source nesting.
                                refFolder = destFolder.Folders.Add(rFolder.Name, (int)rdoDefaultFolders.olFolderInbox);

                                foreach (RDOMail rDeletedMail in itemsDeleted)
                                {
                                    rDeletedMail.CopyTo(refFolder);
                                }
                            }
                            break;
                    }
                    // Recursion happens for every folder with children, whatever its type.
                    if (rFolder.Folders.Count > 0)
                    {
                        getSubFolderItemCount(rFolder, refFolder, isDumpster);
                    }
                }
            }
            catch (Exception ex)
            {
                logger.Error("ExportToPst Class getSubFolderItemCount() : " + ex.Message);
                logger.Error("Stack Strace ::" + ex.StackTrace);
            }
        }

        /// <summary>
        /// initial row while migration starts
        /// </summary>
        /// <param name="mailbox">string</param>
        private void addInitialRow(string mailbox)
        {
            try
            {
                // The mailbox name goes in the first cell, and each of the following cells starts
                // with the pending bitmap.
                statusReport.grdvwCurrent.Rows.Add(mailbox, PrinoVex.ImportMigration.Properties.Resources.PendingBitmap(), PrinoVex.ImportMigration.Properties.Resources.PendingBitmap(), PrinoVex.ImportMigration.Properties.Resources.PendingBitmap(), PrinoVex.ImportMigration.Properties.Resources.PendingBitmap(), PrinoVex.ImportMigration.Properties.Resources.PendingBitmap());
            }
            catch (Exception ex)
            {
                logger.Error("ExportToPst Class addInitialRow() : " + ex.Message);
                logger.Error("Stack Strace ::" + ex.StackTrace);
            }
        }

        #region Delegate functions

        /// <summary>
        /// Updates the mails status column of the mailbox row.
        /// </summary>
        /// <param name="value"></param>
        /// <param name="mailbox"></param>
        private void updateMailsStatus(string value, String mailbox)
        {
            try
            {
                // Every row whose first cell text equals mailbox is updated, because the loop does
                // not stop at the first match.
                foreach (DataGridViewRow row in statusReport.grdvwCurrent.Rows)
                {
                    // A row whose first cell is empty makes ToString throw; the catch logs it and
                    // the remaining rows are skipped.
                    if (row.Cells[0].Value.ToString() == mailbox)
                    {
                        // Values other than "Processing" and "Completed" leave the cell unchanged.
                        switch (value)
                        {
                            case "Processing":
                                // Cell 1 is the mails column. The contacts, calendar, journal,
                                // tasks and notes updaters use cells 2 to 6 in that order.
                                row.Cells[1].Value = PrinoVex.ImportMigration.Properties.Resources.ProcessingBitmap();
                                break;

                            case "Completed":
                                row.Cells[1].Value = PrinoVex.ImportMigration.Properties.Resources.CompleteBitmap();
                                break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                logger.Error("ExportToPst Class updateMailsStatus() : " + ex.Message);
                logger.Error("Stack Strace ::" + ex.StackTrace);
            }
        }

        /// <summary>
        /// Updates the contacts status column of the mailbox row.
        /// </summary>
        /// <param name="value"></param>
        /// <param name="mailbox"></param>
        private void updateContactsStatus(string value, String mailbox)
        {
            try
            {
                // Same matching as updateMailsStatus, applied to the contacts cell.
                foreach (DataGridViewRow row in statusReport.grdvwCurrent.Rows)
                {
                    if (row.Cells[0].Value.ToString() == mailbox)
                    {
                        switch (value)
                        {
                            case "Processing":
                                row.Cells[2].Value = PrinoVex.ImportMigration.Properties.Resources.ProcessingBitmap();
                                break;

                            case "Completed":
                                row.Cells[2].Value = PrinoVex.ImportMigration.Properties.Resources.CompleteBitmap();
                                break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                logger.Error("ExportToPst Class updateContactsStatus() : " + ex.Message);
                logger.Error("Stack Strace ::" + ex.StackTrace);
            }
        }

        /// <summary>
        /// Updates the calendar status column of the mailbox row.
        /// </summary>
        /// <param name="value"></param>
        /// <param name="mailbox"></param>
        private void updateCalenderStatus(string value, String mailbox)
        {
            try
            {
                // Same matching as updateMailsStatus, applied to the calendar cell.
                foreach (DataGridViewRow row in statusReport.grdvwCurrent.Rows)
                {
                    if (row.Cells[0].Value.ToString() == mailbox)
                    {
                        switch (value)
                        {
                            case "Processing":
                                row.Cells[3].Value = PrinoVex.ImportMigration.Properties.Resources.ProcessingBitmap();
                                break;

                            case "Completed":
                                row.Cells[3].Value = PrinoVex.ImportMigration.Properties.Resources.CompleteBitmap();
                                break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                logger.Error("ExportToPst Class updateCalenderStatus() : " + ex.Message);
                logger.Error("Stack Strace ::" + ex.StackTrace);
            }
        }

        /// <summary>
        /// Updates the journal status column of the mailbox row.
        /// </summary>
        /// <param name="value"></param>
        /// <param name="mailbox"></param>
        private void updateJournalStatus(string value, String mailbox)
        {
            try
            {
                // Same matching as updateMailsStatus, applied to the journal cell.
                foreach (DataGridViewRow row in statusReport.grdvwCurrent.Rows)
                {
                    if (row.Cells[0].Value.ToString() == mailbox)
                    {
                        switch (value)
                        {
                            case "Processing":
                                row.Cells[4].Value = PrinoVex.ImportMigration.Properties.Resources.ProcessingBitmap();
                                break;

                            case "Completed":
                                row.Cells[4].Value = PrinoVex.ImportMigration.Properties.Resources.CompleteBitmap();
                                break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                logger.Error("ExportToPst Class updateJournalStatus() : " + ex.Message);
                logger.Error("Stack Strace ::" + ex.StackTrace);
            }
        }

        /// <summary>
        /// Updates the tasks status column of the mailbox row.
        /// </summary>
        /// <param name="value"></param>
        /// <param name="mailbox"></param>
        private void updateTasksStatus(string value, String mailbox)
        {
            try
            {
                // Same matching as updateMailsStatus, applied to the tasks cell.
                foreach (DataGridViewRow row in statusReport.grdvwCurrent.Rows)
                {
                    if (row.Cells[0].Value.ToString() == mailbox)
                    {
                        switch (value)
                        {
                            case "Processing":
                                row.Cells[5].Value = PrinoVex.ImportMigration.Properties.Resources.ProcessingBitmap();
                                break;

                            case "Completed":
                                row.Cells[5].Value = PrinoVex.ImportMigration.Properties.Resources.CompleteBitmap();
                                break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                logger.Error("ExportToPst Class updateTasksStatus() : " + ex.Message);
                logger.Error("Stack Strace ::" + ex.StackTrace);
            }
        }

        /// <summary>
        /// Updates the notes status column of the mailbox row.
        /// </summary>
        /// <param name="value"></param>
        /// <param name="mailbox"></param>
        private void updateNotesStatus(string value, String mailbox)
        {
            try
            {
                // Same matching as updateMailsStatus, applied to the notes cell.
                foreach (DataGridViewRow row in statusReport.grdvwCurrent.Rows)
                {
                    if (row.Cells[0].Value.ToString() == mailbox)
                    {
                        switch (value)
                        {
                            case "Processing":
                                row.Cells[6].Value = PrinoVex.ImportMigration.Properties.Resources.ProcessingBitmap();
                                break;

                            case "Completed":
                                row.Cells[6].Value = PrinoVex.ImportMigration.Properties.Resources.CompleteBitmap();
                                break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                logger.Error("ExportToPst Class updateNotesStatus() : " + ex.Message);
                logger.Error("Stack Strace ::" + ex.StackTrace);
            }
        }

        /// <summary>
        /// Moves the mailbox row with its item counts to the completed grid.
        /// </summary>
        /// <param name="sMBName"></param>
        private void removeRowStatus(string sMBName)
        {
            try
            {
                foreach (DataGridViewRow row in statusReport.grdvwCurrent.Rows)
                {
                    if (row.Cells[0].Value.ToString() == sMBName)
                    {
                        DataGridViewRowCollection addRows = statusReport.grdvwComplete.Rows;
                        // The completed row takes the name, then the mail, contact, calendar,
                        // journal, task and note counts, in the same column order as the status
                        // cells.
                        addRows.Add(new object[] { sMBName, mailItemCount.ToString(), contactsItemCount.ToString(), calenderItemCount.ToString(), journalItemCount.ToString(), tasksItemCount.ToString(), notesItemCount.ToString() });
                        statusReport.grdvwCurrent.Rows.Remove(row);
                        // The collection changed, so the walk must not go on.
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                logger.Error("ExportToPst Class removeRowStatus() : " + ex.Message);
                logger.Error("Stack Strace ::" + ex.StackTrace);
            }
        }

        /// <summary>
        /// These signatures match the status updaters (value, mailbox) and removeRowStatus
        /// (mailbox).
        /// </summary>
        public delegate void MailStatusUpdater(string value, string mailbox);
        public delegate void ContactStatusUpdater(string value, string mailbox);
        public delegate void TaskStatusUpdater(string value, string mailbox);
        public delegate void NoteStatusUpdater(string value, string mailbox);
        public delegate void RowRemovedHandler(string mailbox);
        public delegate void CalendarStatusUpdater(string value, string mailbox);
        public delegate void JournalStatusUpdater(string value, string mailbox);

        #endregion    
    
        /// <summary>
        /// Set to 1 from deleteAfterExport at the start of each logon. copyDefaultMailFolders,
        /// getSubFolderItemCount and ExportMails read it.
        /// </summary>
        int deleteAfterExportFlag = 0;
        /// <summary>
        /// ExportMails sets this to 1, and getSubFolderItemCount reads it to avoid adding sub
        /// folder mail counts on top of the search count.
        /// </summary>
        int isNoteExcludeProcess = 0;

        /// <summary>
        /// => Connects to exchange MBX
        /// =>Retrieves all content from source
        /// =>Calls Export mails, contacts and calendar
        /// </summary>
        /// <param name="mailFrom">string</param>
        /// <param name="isDumpster">bool</param>
        private void logonToExchangeMailbox(string mailFrom, bool isDumpster)
        {
            // Reset first, so a previous run's setting cannot carry over when deleteAfterExport is
            // now false.
            deleteAfterExportFlag = 0;
            try
            {
                // Declared outside the store loop, so once a mail folder has been handled it stays
                // set for later stores too.
                int mailFolderFlag = 0;

                if (deleteAfterExport)
                {
                    deleteAfterExportFlag = 1;
                }

                // A new session is made for every call; ConvertMailboxToPst logs it off and
                // releases it afterwards.
                oSessionPublicStore = new RDOSession();

                if (Ui.AlertContext.ExchangeServerName != "" && Ui.AlertContext.ExchangeServerName != null)
                {
                    oSessionPublicStore.LogonExchangeMailbox(mailFrom, Ui.AlertContext.ExchangeServerName);
                }
                else
                {
                    oSessionPublicStore.LogonExchangeMailbox(mailFrom, exchangeServerName); //Logon to mailbox
                }
                int flag = 0;
                // Every store whose name lacks "Public Folders" is exported in turn with the same
                // counters, so the counts build up across such stores.
                foreach (RDOStore rMailBox in oSessionPublicStore.Stores)
                {
                    if (!rMailBox.Name.Contains("Public Folders"))
                    {
                        flag = 0;
                        oSourceMailBoxStore = rMailBox; // source mailbox
                        // The row is looked up by mailFrom, the same name ConvertMailboxToPst
                        // stores in migSourceMailbox.
                        statusReport.Invoke(new MethodInvoker(delegate() { updateMailsStatus("Processing", mailFrom); }));

                        //Search folder

                        RDOFolder rSearchRootFolder = oSourceMailBoxStore.SearchRootFolder;
                        // Deletes search folders left from earlier runs, so AddSearchFolder below
                        // can reuse the name.
                        foreach (RDOFolder rFolder in oSourceMailBoxStore.SearchRootFolder.Folders)
                        {
                            if(rFolder.Name.Contains("Mail Migration"))
                                rFolder.Delete();
                        }
                        // Created with no criteria. ExportMails adds the containers and SQL
                        // restriction before starting the search.
                        oSearchFolder = rSearchRootFolder.Folders.AddSearchFolder("Mail Migration", null);

                        oAllDestFolders = oSourceMailBoxStore.IPMRootFolder;

                        foreach (RDOFolder rFolder in oSourceMailBoxStore.IPMRootFolder.Folders)//get default folders
                        {
                            flag++;
                            switch (rFolder.DefaultItemType)
                            {
                                // Without date filtering, every mail-type top folder (Inbox, Sent
                                // Items and the like) is copied whole. With filtering, only the
                                // first one triggers ExportMails, whose search covers all mail
                                // folders at once.
                                case MailItemType:
                                    if (!filterByDate)
                                    {
                                        copyDefaultMailFolders(rFolder);
                                        mailFolderFlag = 1;
                                    }

                                    // After the branch above, this is reached with the flag still
                                    // 0 only when filterByDate is true.
                                    if (mailFolderFlag == 0)
                                    {
                                        ExportMails(rFolder);
                                        mailFolderFlag = 1;
                                    }
                                    break;
                            }
                            if (rFolder.Folders.Count > 0)
                            {
                                // Runs for every top folder with children. It passes the dumpster
                                // subfolder made most recently, for example the one
                                // copyDefaultMailFolders just created for this folder, so deleted
                                // mail from the children nests beneath it.
                                getSubFolderItemCount(rFolder, oDumpsterSubFolder, isDumpster);
                            }
                        }

                        // The default non-mail folders are exported after the sub folder walk,
                        // each through its own method and switch.
                        RDOFolder rContactFolder = oSourceMailBoxStore.GetDefaultFolder(rdoDefaultFolders.olFolderContacts);//get Contacts
                        ExportContactsFolder(rContactFolder);

                        RDOFolder rCalFolder = oSourceMailBoxStore.GetDefaultFolder(rdoDefaultFolders.olFolderCalendar);//get Calendar
                        ExportCalendarFolder(rCalFolder);

                        RDOFolder rJournalFolder = oSourceMailBoxStore.GetDefaultFolder(rdoDefaultFolders.olFolderJournal);//get Journals
                        ExportJournalFolder(rJournalFolder);

                        RDOFolder rTaskFolder = oSourceMailBoxStore.GetDefaultFolder(rdoDefaultFolders.olFolderTasks);//get Tasks 
                        ExportTasksFolder(rTaskFolder);

                        RDOFolder rNoteFolder = oSourceMailBoxStore.GetDefaultFolder(rdoDefaultFolders.olFolderNotes);//get Notes
                        ExportNotesFolder(rNoteFolder);

                        statusReport.Invoke(new MethodInvoker(delegate() { updateMailsStatus("Completed", mailFrom); }));
                        // The row moves to the completed grid with the counts as they stand now;
                        // with more than one store, this happens once per store.
                        statusReport.Invoke(new MethodInvoker(delegate() { removeRowStatus(mailFrom); }));
                    }
                }
            }
            catch (Exception ex)
            {
                logger.Error("ExportToPst Class logonToExchangeMailbox() : " + ex.Message);
                logger.Error("Stack Strace : " + ex.StackTrace);
            }
        }

        /// <summary>
        /// Copies a default mail folder to the pst, removing its source items when they are to be deleted after export
        /// </summary>
        /// <param name="rFolder"></param>
        private void copyDefaultMailFolders(RDOFolder rFolder)
        {
            try
            {
                // Without delete after export, the folder is copied and its item count added. With
                // it, deleteItemsRecursively deletes and counts the source items after the copy, so the count is
                // taken before they are removed.
                if (deleteAfterExportFlag == 0)
                {
                    // Copies the folder to the PST root, then adds its item count, which does not
                    // include sub folders.
                    rFolder.CopyTo(oPSTToAddMB.IPMRootFolder);
                    mailItemCount = mailItemCount + rFolder.Items.Count;

                }
                if (deleteAfterExportFlag == 1)
                {
                    rFolder.CopyTo(oPSTToAddMB.IPMRootFolder);
                    // This runs after the copy, so items are removed only once the folder has been
                    // written. totalItemCount builds up over every folder handled this way and
                    // later becomes mailItemCount in getSubFolderItemCount.
                    deleteItemsRecursively(rFolder);


                }

                #region Dumpster
                //item deleted storage
                if (isDumpster)
                {
                    itemsDeleted = rFolder.DeletedItems;

                    mailItemCount = mailItemCount + itemsDeleted.Count;

                    // The dumpster folder is named after the source folder, and its reference
                    // stays in oDumpsterSubFolder for the caller's sub folder walk.
                    oDumpsterSubFolder = oDumpster.Folders.Add(rFolder.Name, (int)rdoDefaultFolders.olFolderInbox);

                    // With delete after export, each recovered item is removed from the source
                    // right after it is written to the PST, and kept when writing it failed.
                    foreach (RDOMail rDeletedMail in itemsDeleted)
                    {
                        bool bCopied = addNewMailToPST(rDeletedMail, oDumpsterSubFolder);

                        if (deleteAfterExportFlag == 1 && bCopied)
                        {
                            rDeletedMail.Delete(HardDelete);
                        }
                    }
                }
                #endregion
            }
            catch (Exception ex)
            {
                logger.Error("ExportToPst Class ExportMails_prev() : " + ex.Message);
                logger.Error("Stack Strace : " + ex.StackTrace);
            }
        }

        /// <summary>
        /// Deletes all items of the folder and of its sub folders recursively, counting them
        /// </summary>
        /// <param name="rFolder"></param>
        private void deleteItemsRecursively(RDOFolder rFolder)
        {
            try
            {
                // The count is taken before deleting, so the total reflects the items removed from
                // this folder.
                totalItemCount += rFolder.Items.Count;
                int count = rFolder.Items.Count;
                // Walks backwards with 1-based indexes, because deleting item i shifts later items
                // down. With 3 items, deleting 3, then 2, then 1 keeps every index valid.
                for (int i = count; i > 0; i--)
                {
                    RDOMail rMessage = rFolder.Items[i];
                    rMessage.Delete(HardDelete);

                }
                // Sub folders are handled after the folder's own items, and their counts are added
                // to totalItemCount too.
                foreach (RDOFolder rSubFolder in rFolder.Folders)
                {
                    deleteItemsRecursively(rSubFolder);
                }

            }
            catch (Exception ex)
            {
                logger.Error("ExportToPst class iterateMailboxFolderDeleteMails_prev() : " + ex.Message);
                logger.Error("Stack Strace ::" + ex.StackTrace);
            }
        }

        /// <summary>
        /// Doubles single quotes of a value used in a search restriction
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private static string escapeSqlValue(string value)
        {
            // A value such as O'Brien becomes O''Brien, so the quote cannot end the string literal
            // in the restriction. Null stays null, and the concatenation then produces an empty
            // quoted string.
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Migrates mail items into destination pst
        /// </summary>
        /// <param name="currentFolder"></param>
        private void ExportMails(RDOFolder currentFolder)
        {
            try
            {
                // Marks that the search path has run, so getSubFolderItemCount stops adding sub
                // folder mail counts.
                isNoteExcludeProcess = 1;

                String subString = null;

                // The date filter is applied through the search folder, so it needs the search too.
                if (useSearchFolder || filterByDate)
                {
                    oSourceMailBoxStore.GetDefaultFolder(rdoDefaultFolders.olFolderNotes);
                    RDOFolder rootFolder = oSourceMailBoxStore.IPMRootFolder;
                    // Adds every mail-type folder of the store, at any depth, as a search
                    // container before the criteria are set.
                    iterateMailboxFolders(rootFolder);

                    String dateRestriction = null;
                    if (filterByDate)
                    {
                        // For example, StartDate "01/01/2020" and EndDate "12/31/2020" give
                        // ((ReceivedTime>= '01/01/2020') and (ReceivedTime <= '12/31/2020')); the
                        // date text is passed on as it is.
                        dateRestriction = "((ReceivedTime>= '" + escapeSqlValue(startDate) + "')   and  ( ReceivedTime <= '" + escapeSqlValue(endDate) + "'))";
                    }
                    else
                    {
                        dateRestriction = null;
                        startDate = null;
                        endDate = null;
                    }

                    excludedItems = System.Configuration.ConfigurationManager.AppSettings["CompactMessageClass"];
                    // If the CompactMessageClass setting is missing, Split throws, and the outer
                    // catch logs it and skips the rest, including the dumpster copy.
                    string[] excludedClasses = excludedItems.Split(',');
                  
                    foreach (var excludedClass in excludedClasses)
                    {
                        // Each class is inserted exactly as written in the setting, with no quotes
                        // added. The settings "A,B" build "[MessageClass] <>A AND [MessageClass]
                        // <>B AND ".
                        subString = subString + "[MessageClass] <>" + excludedClass + " AND ";
                    }

                    // Drops the last four characters, "AND ", leaving the final clause with a
                    // trailing space. The date range is then joined with a new " AND ".
                    subString = subString.Substring(0, subString.Length - 4);

                    if (dateRestriction != null)
                    {
                        subString = subString + " AND " + dateRestriction;
                    }

                    oSearchFolder.SearchCriteria.AsSQL = subString;
                    oSearchFolder.IsForegroundSearch = true;
                    oSearchFolder.Start();
                    oSearchFolder.IsRecursiveSearch = true;
                    // Waits until the search folder has stopped rebuilding, so Items.Count below
                    // reflects the finished search.
                    do
                    {
                    } while (oSearchFolder.IsRebuild);

                    // Replaces any mail count gathered so far with the number of items the search
                    // found.
                    mailItemCount = oSearchFolder.Items.Count;

                    int oSearchItemsCount = oSearchFolder.Items.Count;

                    // Walks from the last result to the first, so deleting an item does not shift
                    // the index of any item still to be processed.
                    for (int itemIndex = oSearchItemsCount; itemIndex > 0; itemIndex--)
                    {
                        // A failure on one item is logged and the loop moves on to the next.
                        try
                        {
                            RDOMail rMail = oSearchFolder.Items[itemIndex];
                            RDOFolder2 rFolder2 = (RDOFolder2)rMail.Parent;
                           
                            string sPathstr = rFolder2.FolderPath;
                           
                            RDOFolder rDestFolder;
                            // The PST folder mirrors the item's source folder path; see
                            // createFolders for how levels are matched or created.
                            rDestFolder = createFolders(oPSTToAddMB.IPMRootFolder, sPathstr, (int)rdoDefaultFolders.olFolderInbox);

                            if (rDestFolder == null)
                            {
                                rMail.Sent = true;
                                rMail.Save();
                                RDOFolder rNewFolder = oAllDestFolders.Folders.Add(rFolder2.Name, (int)rdoDefaultFolders.olFolderInbox);
                                
                                addNewMailToPST(rMail, rNewFolder);
                            }

                            // The return value of addNewMailToPST decides the delete. Without
                            // delete-after-export it is ignored.
                            if (deleteAfterExportFlag == 1)
                            {
                                rMail.Sent = true;
                                rMail.Save();

                                // The source item is removed only once its copy is in the PST.
                                if (addNewMailToPST(rMail, rDestFolder))
                                    rMail.Delete(HardDelete);
                            }
                            else
                            {
                                rMail.Sent = true;
                                rMail.Save();
                                addNewMailToPST(rMail, rDestFolder);
                            }

                        }
                        catch (Exception exc)
                        {
                            logger.Error("ExportToPst class ITERATING THROUGH THE MAILITEMS() in ExportMails: " + exc.Message);
                            logger.Error("Stack Strace ::" + exc.StackTrace);
                        }
                    }
                }

                // Deleted items are copied here but, unlike in copyDefaultMailFolders, never
                // removed from the source.
                if (isDumpster)
                {
                    itemsDeleted = currentFolder.DeletedItems;

                    // Added on top of the search count, so the mail total includes the deleted
                    // items copied below.
                    mailItemCount = mailItemCount + itemsDeleted.Count;

                    oDumpsterSubFolder = oDumpster.Folders.Add(currentFolder.Name, (int)rdoDefaultFolders.olFolderInbox);

                    foreach (RDOMail rDeletedMail in itemsDeleted)
                    {
                        addNewMailToPST(rDeletedMail, oDumpsterSubFolder);
                    }
                }

            }
            catch (Exception ex)
            {
                logger.Error(" ExportToPst -> ExportMails() : " + ex.Message);
                logger.Error("Stack Strace :: " + ex.StackTrace);
            }
        }

        /// <summary>
        /// Common methord to write all type of mail items and their properties
        /// </summary>
        /// <param name="rmsg">RDOMail</param>
        /// <param name="sofolder">RDOFolder as reference folder</param>
        /// <returns>true when the item was written</returns>
        bool addNewMailToPST(RDOMail rmsg, RDOFolder sofolder)
        {
            try
            {
                RDOFolder2 destinationFolder = (RDOFolder2)sofolder;

                // Only these exact classes are copied directly. Any other class, including
                // variants such as IPM.Note.SMIME, goes through a temporary file.
                if (rmsg.MessageClass != "IPM.Note"
                     && rmsg.MessageClass != "IPM.Appointment"
                     && rmsg.MessageClass != "IPM.Task"
                     && rmsg.MessageClass != "IPM.TaskRequest.Accept"
                     && rmsg.MessageClass != "IPM.TaskRequest.Decline"
                     && rmsg.MessageClass != "IPM.TaskRequest"
                     && rmsg.MessageClass != "IPM.TaskRequest.Update"
                     && rmsg.MessageClass != "IPM.Contact"
                     )
                {


                    // The same file next to the executable is used for every item, so each item's
                    // file takes the place of the previous one.
                    string path = Application.StartupPath + @"\import.msg";
                    rmsg.SaveAs(path, MsgFormat);
                    // A new item of the folder's default type is created, then Import loads the
                    // saved content into it before it is saved.
                    RDOMail rMessageDest = destinationFolder.Items.Add(destinationFolder.DefaultItemType);
                    rMessageDest.Import(path, MsgFormat);
                    rMessageDest.Save();
                }
                else
                {
                    rmsg.CopyTo(destinationFolder);
                }
                // The result is true only when every call above returned without throwing; callers
                // use it to decide whether the source item may be deleted.
                return true;
            }
            catch (Exception ex)
            {
                logger.Error("ExportToPst    ->  copyMail    ->  " + ex.StackTrace + Environment.NewLine + ex.Message);
                // Any failure, such as a null destination folder or a failed save, is logged and
                // reported as false instead of being thrown.
                return false;
            }
        }



        /// <summary>
        /// Iterate all folders & add Search container
        /// </summary>
        /// <param name="rDefFolders"></param>
        void iterateMailboxFolders(RDOFolder rDefFolders)
        {
            try
            {
                // Non-mail folders are not added as containers, but they are still searched for
                // mail-type children.
                foreach (RDOFolder rFolder in rDefFolders.Folders)
                {
                    if (rFolder.DefaultItemType == MailItemType)
                    {
                        this.oSearchFolder.SearchContainers.Add(rFolder);
                    }
                    if (rFolder.Folders.Count > 0)
                    {
                        // Recursion covers every depth, so the search folder sees mail folders
                        // nested under any folder type.
                        iterateMailboxFolders(rFolder);
                    }
                }
            }
            catch (Exception ex)
            {
                logger.Error("ExportToPst class iterateMailboxFolders() : " + ex.Message);
                logger.Error("Stack Strace ::" + ex.StackTrace);
            }
        }


    }


}
