// Stand-in for Mono.Xml (Mono's runtime library that Unity ships): SecurityParser reads XML text into a System.Security.SecurityElement tree.
using System.Security;
using System.Xml;

namespace Mono.Xml
{
    public class SecurityParser
    {
        SecurityElement root;

        public void LoadXml(string xml)
        {
            var doc = new XmlDocument();
            doc.LoadXml(xml);
            root = Convert(doc.DocumentElement);
        }

        public SecurityElement ToXml() => root;

        static SecurityElement Convert(XmlElement e)
        {
            var s = new SecurityElement(e.Name);
            foreach (XmlAttribute a in e.Attributes) s.AddAttribute(a.Name, SecurityElement.Escape(a.Value));
            string text = null;
            foreach (XmlNode n in e.ChildNodes)
            {
                if (n is XmlElement c) s.AddChild(Convert(c));
                else if (n is XmlText || n is XmlCDataSection) text += n.Value;
            }
            if (!string.IsNullOrEmpty(text)) s.Text = SecurityElement.Escape(text);
            return s;
        }
    }
}
