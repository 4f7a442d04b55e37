// Stand-in for the maker's licence server, which cannot be reached from here. It refuses every
// product key, so the program always runs as the demo. It is built into the program.
namespace PrinoVex.ExportImport.Demo.Lic
{
    static class LicenceServer
    {
        public static bool IsKeyValid(string productKey)
        {
            return false;
        }
    }
}
