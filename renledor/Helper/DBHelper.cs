using ralbeVia;
using renledorDB;

namespace renledor.Helper
{
    /// <summary>
    /// The data source the program reads through: ralbeVia's XmlHelper over the XML data files.
    /// </summary>
    public static class DBHelper
    {
        public static readonly IDBHelper Helper = new XmlHelper();
    }
}
