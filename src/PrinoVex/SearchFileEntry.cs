namespace PrinoVex
{
    /// <summary>
    /// One file found: Subject is its name, Size its bytes and Date the folder that holds it.
    /// </summary>
    class SearchFileEntry
    {
        public string Subject;
        public string Date;
        public int Size;

        public SearchFileEntry(string subject, string date, int size)
        {
            Subject = subject;
            Date = date;
            Size = size;
        }
    }
}
