/*
 * Holds the mailbox import settings in a form that .NET serialization can save and restore. It has
 * seven stored strings, each exposed through a get/set property that only stores and returns its
 * field, so null and empty values pass through unchanged. The constructor clears all seven to
 * null.
 */
using System;

namespace PrinoVex.ExportImportMigration
{
    /// <summary>
    /// Every field not marked NonSerialized becomes part of the saved form. Renaming a field means
    /// data saved under the old name no longer fills it.
    /// </summary>
    [Serializable]
    public class SerializationImport
    {
        #region variable's declaration

        private string strSrzSystmMailbxFldrPath;
        private string strSrzUserOUPath;
        private string strSrzMailStorename;
        private string strSrzServerName;
        private string strSrzUserName;
        private string strSrzDomainName;

        /// <summary>
        /// Left out of the saved form. After deserialization it is null, because formatter-based
        /// deserialization runs no field initializers.
        /// </summary>
        [NonSerialized]
        private string strLocalStoreName = "Local Import Store";

        private string strSrzExchServerName;
        #endregion

        #region Constructor

        /// <summary>
        /// Clears each stored field through its property. Formatter-based deserialization does not
        /// call this constructor.
        /// </summary>
        public SerializationImport()
        {
            StrSrzUserName = null;
            StrSrzDomainName = null;
            StrSrzMailStorename = null;
            StrSrzServerName = null;
            StrSrzUserOUPath = null;
            StrSrzSystmMailbxFldrPath = null;
            StrSrzExchServerName = null;
        }

        #endregion

        #region getter & setter

        public String StrSrzSystmMailbxFldrPath
        {
            get
            {
                return strSrzSystmMailbxFldrPath;
            }
            set
            {
                strSrzSystmMailbxFldrPath = value;
            }
        }
        public String StrSrzUserOUPath
        {
            get
            {
                return strSrzUserOUPath;
            }
            set
            {
                strSrzUserOUPath = value;
            }
        }

        public String StrSrzMailStorename
        {
            get
            {
                return strSrzMailStorename;
            }
            set
            {
                strSrzMailStorename = value;
            }
        }

        public String StrSrzServerName
        {
            get
            {
                return strSrzServerName;
            }
            set
            {
                strSrzServerName = value;
            }
        }

        public String StrSrzUserName
        {
            get
            {
                return strSrzUserName;
            }
            set
            {
                strSrzUserName = value;
            }
        }

        public String StrSrzDomainName
        {
            get
            {
                return strSrzDomainName;
            }
            set
            {
                strSrzDomainName = value;
            }
        }

        public String StrSrzExchServerName
        {
            get
            {
                return strSrzExchServerName;
            }
            set
            {
                strSrzExchServerName = value;
            }
        }

        #endregion
    }
}
