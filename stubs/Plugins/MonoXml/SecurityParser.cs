// Stand-in for Mono's Mono.Xml.SecurityParser (Mono's internal parser is not available on .NET):
// parses XML text (with System.Xml) into a System.Security.SecurityElement tree of tags,
// attributes, texts and children.
using System.Security;
using System.Text;
using System.Xml;

namespace Mono.Xml
{
    public class SecurityParser
    {
        SecurityElement root;

        public SecurityParser() { }

        /// <summary>Parses the document; ToXml then returns its root element.</summary>
        public void LoadXml(string xml)
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(xml);
            root = doc.DocumentElement == null ? null : Convert(doc.DocumentElement);
        }

        public SecurityElement ToXml()
        {
            return root;
        }

        static SecurityElement Convert(XmlElement element)
        {
            SecurityElement se = new SecurityElement(element.Name);
            foreach (XmlAttribute attr in element.Attributes)
                se.AddAttribute(attr.Name, SecurityElement.Escape(attr.Value));
            StringBuilder text = null;
            foreach (XmlNode node in element.ChildNodes)
            {
                if (node is XmlElement)
                {
                    se.AddChild(Convert((XmlElement)node));
                }
                else if (node is XmlText || node is XmlCDataSection || node is XmlSignificantWhitespace)
                {
                    if (text == null) text = new StringBuilder();
                    text.Append(node.Value);
                }
            }
            if (text != null)
            {
                string t = text.ToString().Trim();
                if (t.Length > 0) se.Text = SecurityElement.Escape(t);
            }
            return se;
        }
    }
}
