namespace PrinoVex
{
    /// <summary>
    /// A file ticked in the search results: its folder, name and size as the grid shows them.
    /// </summary>
    class FileEntry
    {
        public string FilePath;
        public string FileName;
        public string FileSize;

        public FileEntry(string filePath, string fileName, string fileSize)
        {
            FilePath = filePath;
            FileName = fileName;
            FileSize = fileSize;
        }
    }
}
