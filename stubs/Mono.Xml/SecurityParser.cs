// Stand-in for Mono.Xml.SecurityParser: parses XML text into a System.Security.SecurityElement tree.
using System.IO;
using System.Security;
using System.Text;
using System.Xml;

namespace Mono.Xml
{
    public class SecurityParser
    {
        private SecurityElement m_Root;

        public void LoadXml(string xml)
        {
            XmlReaderSettings settings = new XmlReaderSettings();
            settings.DtdProcessing = DtdProcessing.Ignore;
            settings.IgnoreComments = true;
            settings.IgnoreProcessingInstructions = true;
            XmlDocument doc = new XmlDocument();
            doc.PreserveWhitespace = true;
            using (XmlReader reader = XmlReader.Create(new StringReader(xml.TrimStart('\uFEFF')), settings))
            {
                doc.Load(reader);
            }
            m_Root = Convert(doc.DocumentElement);
        }

        public SecurityElement ToXml()
        {
            return m_Root;
        }

        private static SecurityElement Convert(XmlElement node)
        {
            SecurityElement element = new SecurityElement(node.Name);
            foreach (XmlAttribute attribute in node.Attributes)
            {
                element.AddAttribute(attribute.Name, SecurityElement.Escape(attribute.Value));
            }
            StringBuilder text = null;
            bool hasChildren = false;
            foreach (XmlNode child in node.ChildNodes)
            {
                if (child is XmlElement)
                {
                    element.AddChild(Convert((XmlElement)child));
                    hasChildren = true;
                }
                else if (child is XmlText || child is XmlCDataSection || child is XmlWhitespace || child is XmlSignificantWhitespace)
                {
                    if (text == null)
                    {
                        text = new StringBuilder();
                    }
                    text.Append(child.Value);
                }
            }
            // whitespace between child elements is layout, not text
            if (text != null && (!hasChildren || text.ToString().Trim().Length > 0))
            {
                element.Text = SecurityElement.Escape(text.ToString());
            }
            return element;
        }
    }
}
