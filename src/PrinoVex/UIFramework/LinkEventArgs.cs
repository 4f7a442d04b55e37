using System;

namespace PrinoVex.UIFramework
{
    /// <summary>
    /// Tells which link of the welcome page was clicked.
    /// </summary>
    public class LinkEventArgs : EventArgs
    {
        public string LinkName;

        public LinkEventArgs(string linkName)
        {
            LinkName = linkName;
        }
    }
}
