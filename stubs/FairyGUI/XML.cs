// Stand-in for FairyGUI: FairyGUI.Utils.XML, a small XML element reader over System.Xml.Linq.
using System.Xml.Linq;

namespace FairyGUI.Utils
{
    public class XML
    {
        readonly XElement _e;
        public XML(string text) { _e = XElement.Parse(text); }
        public override string ToString() => _e.ToString();
    }
}
