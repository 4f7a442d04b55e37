/*
 * Pairs an ArrayList with a name; Position is left for callers and starts at zero.
 */
using System.Collections;

namespace Utilities
{
    internal class FileListHolder
    {
        public ArrayList Items;
        public string Name;
        public int Position;

        public FileListHolder(ArrayList items, string name)
        {
            Items = items;
            Name = name;
        }
    }
}
