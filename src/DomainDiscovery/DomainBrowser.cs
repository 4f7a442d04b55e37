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
        string strDomain;

        /// <summary>
        /// Returns the computer names as one string, each followed by a comma, for example
        /// "PC1,PC2,". It returns null when no computers are found or the search fails. The
        /// strOUName parameter is not used.
        /// </summary>
        public string GetComputerList(string strServer, string strOUName)
        {
            string strComputerName = null;
            try
            {
                string dirPath = "LDAP://" + strServer;
                DirectoryEntry AD = new DirectoryEntry(dirPath);
                DirectorySearcher searcher = new DirectorySearcher(AD);
                searcher.Filter = "(objectClass=computer)";
                foreach (SearchResult result in searcher.FindAll())
                {
                    string strNameSplitAD = null;
                    string[] hostName = null;
                    // The entry Name has the form "CN=host", so the part after the '=' is the host
                    // name.
                    strNameSplitAD = result.GetDirectoryEntry().Name.ToString();

                    hostName = strNameSplitAD.Split('=');
                    // The result of ToUpper is thrown away, so names keep the case stored in the
                    // directory.
                    hostName[1].ToUpper();

                    strComputerName = strComputerName + hostName[1].ToString() + ",";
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
                DirectoryEntry AD = new DirectoryEntry(dirPath);
                DirectorySearcher searcher = new DirectorySearcher(AD);
                searcher.Filter = "(ObjectClass=computer)";

                foreach (SearchResult result in searcher.FindAll())
                {
                    string strNameSplitAD = null;
                    string[] hostName = null;
                    strNameSplitAD = result.GetDirectoryEntry().Name.ToString();

                    hostName = strNameSplitAD.Split('=');
                    hostName[1].ToUpper();

                    hostNamesCollection.Add(hostName[1].ToString());
                }
            }
            catch (COMException ex)
            {
                Globals.RunState.ConnectionFailed = true;

                AppLogging.AppLogger.LogException("DomainBrowser", "GetHostNames", ex);

                Util.ShowAlert(Ui.AlertContext.OwnerForm, Ui.AlertContext.AlertCaption, "Unable to connect Active Directory, The specified domain either does not exist or could not be contacted.", Choice.OK, IconType.ERROR);

                Globals.RunState.DomainUnreachable = true;
                return hostNamesCollection;
            }
            catch (Exception exp)
            {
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
            try
            {
                string HostName = Dns.GetHostName().ToString();
                IPHostEntry myip = Dns.GetHostByName(Dns.GetHostName());

                // Takes the fully qualified host name and keeps every label except the first. For
                // example, "pc1.corp.example.com" gives "corp.example.com".
                string inetIP = myip.HostName.ToString();
                string[] parts = inetIP.Split('.');
                for (int i = 0; i < parts.Length; i++)
                {
                    // Compares values, not positions, so a later label equal to the host label is
                    // also skipped.
                    if (parts[i] != parts[0])
                    {
                        // strDomain is never cleared, so calling this method twice appends the
                        // domain onto the earlier result.
                        strDomain = strDomain + parts[i].ToString() + ".";
                    }
                }
                // If the host name has no dots, strDomain is still null here. TrimEnd then throws,
                // the exception is logged, and the method returns null.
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
