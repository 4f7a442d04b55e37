/*
 * Finds the computers in Active Directory and the local machine's domain. GetDomainName derives
 * the domain from the local host's DNS name and stores it in strDomain, which GetHostNames then
 * uses as its LDAP path, so GetDomainName must run first on the same instance. Both searches look
 * for objects of class computer and keep the upper-cased text after '=' in each entry's name.
 * GetComputerList joins these names into one string for a given server, and GetHostNames returns
 * them as a list.
 */
using System;
using System.Collections;
using System.DirectoryServices;
using System.Runtime.InteropServices;
using System.Net;
using PrinoVex.Gadgets;

namespace DomainDiscovery
{
    class DomainBrowser
    {
        /// <summary>
        /// Set only by GetDomainName and read only by GetHostNames.
        /// </summary>
        string strDomain;

        public string GetComputerList(string strServer, string strOUName)
        {
            // Starts as null, so the first name is appended to nothing. The method returns null if
            // nothing is found, or whatever was gathered before an exception.
            string strComputerName = null;
            try
            {
                string dirPath = "LDAP://" + strServer;
                using (DirectoryEntry AD = new DirectoryEntry(dirPath))
                using (DirectorySearcher searcher = new DirectorySearcher(AD))
                {
                    searcher.Filter = "(objectClass=computer)";
                    using (SearchResultCollection results = searcher.FindAll())
                    foreach (SearchResult result in results)
                    {
                        string strNameSplitAD = null;
                        string[] hostName = null;
                        strNameSplitAD = result.GetDirectoryEntry().Name;

                        // An entry name such as "CN=pc01" splits into "CN" and "pc01", so index 1
                        // becomes "PC01". A name without '=' throws here, and the catch ends the
                        // search.
                        hostName = strNameSplitAD.Split('=');
                        // Names are upper-cased, whatever case the directory stores.
                        hostName[1] = hostName[1].ToUpper();

                        // Every name gets a trailing comma, so two hosts give "PC01,PC02,".
                        strComputerName = strComputerName + hostName[1] + ",";
                    }
                }
            }
            catch (Exception exp)
            {
                AppLogging.AppLogger.LogException("DomainBrowser", "searcher", exp);
            }
            return strComputerName;
        }
        /// <summary>
        /// This function used to get host names in a domain
        /// </summary>
        /// <returns>Host name array list</returns>
        public ArrayList GetHostNames()
        {
            ArrayList hostNamesCollection = new ArrayList();
            try
            {
                string dirPath = "LDAP://" + strDomain;
                using (DirectoryEntry AD = new DirectoryEntry(dirPath))
                using (DirectorySearcher searcher = new DirectorySearcher(AD))
                {
                    searcher.Filter = "(ObjectClass=computer)";

                    using (SearchResultCollection results = searcher.FindAll())
                    foreach (SearchResult result in results)
                    {
                        string strNameSplitAD = null;
                        string[] hostName = null;
                        strNameSplitAD = result.GetDirectoryEntry().Name;

                        hostName = strNameSplitAD.Split('=');
                        hostName[1] = hostName[1].ToUpper();

                        hostNamesCollection.Add(hostName[1]);
                    }
                }
            }
            catch (COMException ex)
            {
                // A COM error is treated as an unreachable directory: both RunState flags are set,
                // the user sees an alert, and the names gathered so far are returned.
                Globals.RunState.ConnectionFailed = true;

                AppLogging.AppLogger.LogException("DomainBrowser", "GetHostNames", ex);

                Util.ShowAlert(Ui.AlertContext.OwnerForm, Ui.AlertContext.AlertCaption, "Unable to connect Active Directory, The specified domain either does not exist or could not be contacted.", Choice.OK, IconType.ERROR);

                Globals.RunState.DomainUnreachable = true;
                return hostNamesCollection;
            }
            catch (Exception exp)
            {
                // Other failures are only logged, and the list may be partial.
                AppLogging.AppLogger.LogException("DomainBrowser", "GetHostNames", exp);
            }
            return hostNamesCollection;
        }
        /// <summary>
        /// This fuction used to get domain name
        /// </summary>
        /// <returns>Domain name as string</returns>
        public string GetDomainName()
        {
            // Built anew on each call.
            strDomain = null;
            try
            {
                // Resolves the local host name to its fully qualified form, such as
                // "pc01.example.local".
                IPHostEntry hostEntry = Dns.GetHostByName(Dns.GetHostName());

                string fullHostName = hostEntry.HostName;
                string[] parts = fullHostName.Split('.');
                for (int i = 0; i < parts.Length; i++)
                {
                    // Skips the first label only, the host's.
                    if (i != 0)
                    {
                        // For "pc01.example.local" this builds "example.local.", and the trailing
                        // dot is trimmed below. With a single-label name nothing is added,
                        // strDomain stays null, TrimEnd throws, the catch logs it, and the method
                        // returns null.
                        strDomain = strDomain + parts[i] + ".";
                    }
                }
                strDomain = strDomain.TrimEnd('.');
            }
            catch (Exception exp)
            {
                AppLogging.AppLogger.LogException("DomainBrowser", "Domain", exp);
            }
            return strDomain;
        }
    }
}
