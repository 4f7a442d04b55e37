/*
 * Plain data holder of public string fields for a user's credentials, server, domain, mail store,
 * home paths and OU path, with no behaviour; each field starts null.
 */
#region References
using PrinoVex.Gadgets;
#endregion

namespace PrinoVex.ExportImportMigration
{
    public class ExchangeInfoClass
    {
        public string m_strUserName;
        public string m_strPassword;
        public string m_strServerName;
        public string m_strDomainName;
        public string m_strMailStoreName;
        public string m_strHomeMDBPath;
        public string m_strHomeMTAPath;
        public string m_strExchHomeServerName;
        public string m_strUserOUPath;
    }
}
