using System.Collections;

namespace PrinoVex
{
    /// <summary>
    /// The files of one folder of one machine, queued to the SearchNotifier as one result.
    /// </summary>
    class SearchResultGroup
    {
        public string StoreName;
        public ArrayList Items = new ArrayList();
    }
}
