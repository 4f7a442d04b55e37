using System;
using System.Collections;
using System.Threading;
using PrinoVex;
namespace SearchNotification
{
	/// <summary>
	/// Queues search results for a background thread that raises ResultFound once per item.
	/// Producers enqueue and the consumer reads the queue under the same queueLock.
	/// </summary>
	class SearchNotifier
	{
		private Queue pendingQueue;
		private ArrayList storeList;
		private object queueLock = new object();
		/// <summary>
		/// Static, so every SearchNotifier instance shares this signal. Nothing shown resets it
		/// before the consumer loop exits.
		/// </summary>
		internal static ManualResetEvent dataAvailable = new ManualResetEvent(false);
		public event SearchResultHandler ResultFound;
		public SearchNotifier()
		{
			pendingQueue = new Queue();
			storeList = new ArrayList();
			AppLogging.AppLogger.ConfigureLogging();
			// Started from the constructor, so the consumer is waiting before any result is added.
			// A background thread, so it does not keep the program running once it closes.
			Thread thrd = new Thread(new ThreadStart(ProcessQueue));
			thrd.IsBackground = true;
			thrd.Start();
		}
		/// <summary>
		/// Store Mailbox
		/// </summary>
		public void StorePstList(ArrayList StoreLst)
		{
			string strName = null;
			try {
				lock (queueLock) {
					for (int i = 0; i < StoreLst.Count; i++) {
						try {
							strName = StoreLst[i].ToString();
							storeList.Add(strName);
							// Duplicate names go into storeList but are queued only once.
							if (!pendingQueue.Contains(strName)) {
								pendingQueue.Enqueue(strName);
								dataAvailable.Set();
							}
						} catch (Exception ex) {
							
							AppLogging.AppLogger.LogException("SearchNotifier", "StorePSTList", ex);
						}
					}
				}
			} catch (Exception ex) {
				
				AppLogging.AppLogger.LogException("SearchNotifier", "StorePSTList", ex);
			}
		}
		private void ProcessQueue()
		{
			try {
				// WaitOne with no timeout blocks until a producer sets the event. The loop leaves
				// on cancel, or through the break when Globals.RunState.IsEnabled is true.
				while (dataAvailable.WaitOne()) {
					if (SearchManager.searchCancelEvt.WaitOne(0))
						return;
					lock (queueLock) {
						if (Globals.RunState.IsEnabled)
							break;
						// The loop re-reads Count after each Dequeue. With 3 queued groups, i=0
						// dequeues one (Count 2), i=1 dequeues one (Count 1), and the loop stops
						// with one group still queued.
						for (int i = 0; i < pendingQueue.Count; i++) {
							if (pendingQueue.Count != 0) {
								Object obj = pendingQueue.Dequeue();
								// Only a SearchResultGroup carries results. A plain name queued by
								// StorePstList is passed over.
								if (!(obj is SearchResultGroup))
									continue;
								SearchResultGroup searchNtf = (SearchResultGroup)obj;
								String strName = searchNtf.StoreName;
								ArrayList entries = searchNtf.Items;
								for (int j = 0; j < entries.Count; j++) {
									try {
										if (SearchManager.searchCancelEvt.WaitOne(0))
											return;
										SearchFileEntry entry = (SearchFileEntry)entries[j];
										string fileName = entry.FileName;
										string folder = entry.Folder;
										int itemSize = entry.Size;
										string strsize = null;
										// Integer division runs before the float conversion, so
										// 1536 bytes gives 1 and 1023 gives 0.
										float size = itemSize / 1024;
										// Items under 1024 bytes are shown as "1 KB" rather than
										// "0 KB".
										if (size == 0) {
											strsize = "1 KB";
										} else {
											strsize = size.ToString() + " KB";
										}
										
										// ResultFound runs on this worker thread, so a UI handler
										// must marshal to the form's thread.
										if (ResultFound != null)
											ResultFound(strName, fileName, strsize, folder);
									} catch (Exception ex) {
										AppLogging.AppLogger.LogException("SearchNotifier", "UpdateUI", ex);
									}
								}
							}
						}
					}
				}
				dataAvailable.Reset();
			} catch (Exception ex) {
				AppLogging.AppLogger.LogException("SearchNotifier", "UpdateUI", ex);
			}
		}
		/// <summary>
		/// The group is enqueued as a reference, so changes the caller makes later are visible to
		/// the consumer.
		/// </summary>
		internal void AddSearchResult(ref SearchResultGroup searchNtf)
		{
			lock (queueLock) {
				try {
					pendingQueue.Enqueue(searchNtf);
					dataAvailable.Set();
				} catch (Exception ex) {
					AppLogging.AppLogger.LogException("SearchNotifier", "AddSearchResult", ex);
				}
			}
		}
		public delegate void SearchResultHandler(string storeName, string fileName, string size, string folder);
	}
}
