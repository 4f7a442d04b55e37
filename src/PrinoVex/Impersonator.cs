using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Security.Principal;

namespace PrinoVex
{
    /// <summary>
    /// Impersonation of a user. Allows to execute code under another
    /// user context.
    /// </summary>
    public class Impersonator : IDisposable
    {
        #region Consts

        // ReSharper disable InconsistentNaming
        /// <summary>
        /// Logon type
        /// </summary>
        private const int LOGON32_LOGON_INTERACTIVE = 2;

        /// <summary>
        /// Logon provider
        /// </summary>
        private const int LOGON32_PROVIDER_DEFAULT = 0;
        // ReSharper restore InconsistentNaming

        #endregion

        #region Variables

        /// <summary>
        /// Pointer to user handle
        /// </summary>
        private IntPtr _userHandle;

        /// <summary>
        /// Pointer to user token
        /// </summary>
        private IntPtr _userToken;

        /// <summary>
        /// Windows impersonation context
        /// </summary>
        private WindowsImpersonationContext _impersonationContext;
        #endregion

        #region External calls

        /// <summary>
        /// Logon user
        /// </summary>
        /// <param name="lpszUsername">Username</param>
        /// <param name="lpszDomain">Domain</param>
        /// <param name="lpszPassword">Password</param>
        /// <param name="dwLogonType">Logon type</param>
        /// <param name="dwLogonProvider">Provider to use</param>
        /// <param name="phToken">User handle pointer</param>
        /// <returns></returns>
        [DllImport("advapi32.dll", SetLastError = true)]
        private static extern int LogonUser(string lpszUsername, string lpszDomain, string lpszPassword,
                                             int dwLogonType, int dwLogonProvider, ref IntPtr phToken);

        /// <summary>
        /// Duplicates user token
        /// </summary>
        /// <param name="hToken"></param>
        /// <param name="impersonationLevel"></param>
        /// <param name="hNewToken"></param>
        [DllImport("advapi32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern int DuplicateToken(IntPtr hToken, int impersonationLevel, ref IntPtr hNewToken);

        /// <summary>
        /// Undoes impersonation by impersonating current process
        /// </summary>
        /// <returns></returns>
        [DllImport("advapi32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern bool RevertToSelf();

        /// <summary>
        /// Closes handle
        /// </summary>
        /// <param name="handle"></param>
        /// <returns></returns>
        [DllImport("kernel32.dll", CharSet = CharSet.Auto)]
        private static extern bool CloseHandle(IntPtr handle);

        #endregion
            
        #region Constructors

        /// <summary>
        /// Constructor. Starts the impersonation with the given credentials.
        /// </summary>
        /// <param name="userName">Username</param>
        /// <param name="domainName">Domain</param>
        /// <param name="password">Password</param>
        public Impersonator(string userName, string domainName, string password)
        {
            // Starts the impersonation inside the constructor, so the caller runs as the given
            // user from the moment the object exists until Dispose is called. Wrap it in a using
            // block so that the revert is never skipped.
            ImpersonateValidUser(userName, domainName, password);
        }

        #endregion
    

        #region Implementation of IDisposable

        /// <summary>
        /// Disposes the class by undoing the impersonation
        /// </summary>
        public void Dispose()
        {
            // Calls UndoImpersonation, which does nothing when no context was set up, so calling
            // Dispose more than once, or after a failed constructor, has no effect.
            UndoImpersonation();
        }

        #endregion

        #region Non public methods

        /// <summary>
        /// Does the actual impersonation.
        /// </summary>
        /// <param name="userName">Username</param>
        /// <param name="domainName">Domain</param>
        /// <param name="password">Password</param>
        private void ImpersonateValidUser(String userName, String domainName, String password)
        {
            WindowsIdentity tempWindowsIdentity = null;
            var token = IntPtr.Zero;
            var tokenDuplicate = IntPtr.Zero;

            try
            {
                // Drops any impersonation already on this thread first, so that the logon and
                // token duplication run under the process identity. If this call fails, a
                // Win32Exception carrying the last error is thrown.
                if (RevertToSelf())
                {
                    // LogonUser returns zero on failure. In that case the last Win32 error becomes
                    // the exception, and the token stays IntPtr.Zero, so the finally block does
                    // not close it.
                    if (LogonUser(userName, domainName, password, LOGON32_LOGON_INTERACTIVE, LOGON32_PROVIDER_DEFAULT, ref token) != 0)
                    {
                        // The value 2 is passed as the impersonation level for the duplicated
                        // token. A zero result means failure, and the original logon token is
                        // still closed by the finally block.
                        if (DuplicateToken(token, 2, ref tokenDuplicate) != 0)
                        {
                            // Both handles are kept in fields and closed by UndoImpersonation once
                            // the impersonation has started.
                            _userHandle = token;
                            _userToken = tokenDuplicate;

                            // The identity is built from the duplicated token, and Impersonate
                            // switches the current thread only. Other threads keep running as the
                            // process user.
                            tempWindowsIdentity = new WindowsIdentity(tokenDuplicate);
                            _impersonationContext = tempWindowsIdentity.Impersonate();
                            token = IntPtr.Zero;
                            tokenDuplicate = IntPtr.Zero;
                        }
                        else
                        {
                            throw new Win32Exception(Marshal.GetLastWin32Error());
                        }
                    }
                    else
                    {
                        throw new Win32Exception(Marshal.GetLastWin32Error());
                    }
                }
                else
                {
                    throw new Win32Exception(Marshal.GetLastWin32Error());
                }
            }
            finally
            {
                // Closes the handles of a failed attempt, and the identity in every case; the
                // handles of a started impersonation are left to UndoImpersonation.
                if (tempWindowsIdentity != null)
                {
                    tempWindowsIdentity.Dispose();
                }

                if (token != IntPtr.Zero)
                {
                    CloseHandle(token);
                }

                if (tokenDuplicate != IntPtr.Zero)
                {
                    CloseHandle(tokenDuplicate);
                }
            }
        }

        /// <summary>
        /// Reverts the impersonation.
        /// </summary>
        public void UndoImpersonation()
        {
            // Everything is keyed on the context, so a second call or a call after a failed logon
            // closes nothing. The context is set to null right after Undo so that Undo runs only
            // once.
            if (_impersonationContext != null)
            {
                _impersonationContext.Undo();
                _impersonationContext = null;

                if (_userHandle != IntPtr.Zero)
                {
                    CloseHandle(_userHandle);
                }

                if (_userToken != IntPtr.Zero)
                {
                    CloseHandle(_userToken);
                }
            }
        }
        #endregion
    }
}
