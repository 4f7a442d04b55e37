/*
 * Holds the settings for one import as public fields, filled by the constructor.
 */
namespace ImportSettings
{
    class ImportOptions
    {
        public string MailboxFolderPath;
        public string UserOuPath;
        public string MailStoreName;
        public string ServerName;
        public string UserName;
        public string DomainName;
        /// <summary>
        /// Not set by the constructor, so it stays 0 until assigned.
        /// </summary>
        public int ExchangeMode;

        public ImportOptions(string strMailboxFolderPath, string strUserOuPath, string strMailStoreName, string strServerName, string strUserName, string strDomainName)
        {
            MailboxFolderPath = strMailboxFolderPath;
            UserOuPath = strUserOuPath;
            MailStoreName = strMailStoreName;
            ServerName = strServerName;
            UserName = strUserName;
            DomainName = strDomainName;
        }
    }
}
