namespace PrinoVex
{
    /// <summary>
    /// One file found: its name, its size in bytes and the folder that holds it.
    /// </summary>
    class SearchFileEntry
    {
        public string FileName;
        public string Folder;
        public int Size;

        public SearchFileEntry(string fileName, string folder, int size)
        {
            FileName = fileName;
            Folder = folder;
            Size = size;
        }
    }
}
