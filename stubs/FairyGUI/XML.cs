// Stand-in for FairyGUI: FairyGUI.Utils.XML, a small XML element reader over System.Xml.Linq.
using System.Collections.Generic;
using System.Xml.Linq;

namespace FairyGUI.Utils
{
    public class XML
    {
        readonly XElement _e;
        public XML(string text) { _e = XElement.Parse(text); }
        XML(XElement e) { _e = e; }
        public string name => _e.Name.LocalName;
        public string text { get => _e.Value; set => _e.Value = value ?? ""; }
        public bool HasAttribute(string attrName) => _e.Attribute(attrName) != null;
        public string GetAttribute(string attrName, string defValue = null) => _e.Attribute(attrName)?.Value ?? defValue;
        public XML GetNode(string selector) { var c = _e.Element(selector); return c == null ? null : new XML(c); }
        public List<XML> Elements() { var r = new List<XML>(); foreach (var c in _e.Elements()) r.Add(new XML(c)); return r; }
        public List<XML> Elements(string selector) { var r = new List<XML>(); foreach (var c in _e.Elements(selector)) r.Add(new XML(c)); return r; }
        public override string ToString() => _e.ToString();
    }
}
