/*
 * Subclasses XmlHelper and adds no members, so it behaves as XmlHelper does.
 */
using renledorDB.Model;
using System.Windows.Markup;

namespace ralbeVia
{
    public class AccessDBHelper : XmlHelper
    {
    }
}
