namespace XfoDotNetCtl
{
    using System;
    using System.IO;
    using System.Text.RegularExpressions;
    using System.Xml;
    using System.Xml.Xsl;
    using System.Xml.XPath;
    using XfoInterface;

    public partial class XfoObj
    {
        // creates the interface object
        public unsafe XfoObj()
        {
            m_pIfObj = XfoIfObject.xo();
        }

        // Render(InputStream, OutputStream, Device)
        public unsafe void Render(Stream inStream, Stream outStream, String outDevice)
        {
            // copyStream rewinds the input, so a buffer that a transform has just filled is
            // rendered from its start.
            MemoryStream ms = newMemoryStream();
            copyStream(ms, inStream);
            if (!XfoIfObject.xp(m_pIfObj, ms.ToArray(), outStream, outDevice))
            {
                throwDotNetException(ErrorLevel, ErrorCode, ptrToString(XfoIfObject.xq(m_pIfObj)));
            }
            ms.Close();
        }

        // Render(OutputStream, Device)
        public void Render(Stream outStream, String outDevice)
        {
            // Renders the document set in XmlDomDocument, with XmlDomStylesheet when one is set;
            // with none, the document's own stylesheet is used or the document is taken as FO.
            XslTransform xslt = null;
            if (!isNull(m_xmlDomStylesheet))
            {
                xslt = new XslTransform();
                xslt.Load(m_xmlDomStylesheet, null, null);
            }
            MemoryStream ms = newMemoryStream();
            xslTransform(m_xmlDomDocument, xslt, ms);
            Render(ms, outStream, outDevice);
            ms.Close();
        }

        private void xslTransform(XPathDocument xPathDoc, XslTransform xslt, Stream foStream)
        {
            xslt.Transform(xPathDoc, null, foStream, null);
        }

        private void searchEmbededStylesheet(XmlDocument xmlDom, Stream foStream)
        {
            if (parseXmlisFo(xmlDom))
            {
                xmlDom.Save(foStream);
                return;
            }
            XmlProcessingInstruction pi =
                (XmlProcessingInstruction)xmlDom.SelectSingleNode("processing-instruction('xml-stylesheet')");
            Match href = isNull(pi) ? Match.Empty : Regex.Match(pi.Data, "href\\s*=\\s*([\"'])(.*?)\\1");
            if (!href.Success)
            {
                throwDotNetException(ExitLevel, 0, "The document is not XSL-FO and names no stylesheet.");
            }
            // A relative href is resolved against the document's base URI; a document with none
            // (loaded from a stream) leaves it to Load, which takes the current folder.
            string url = href.Groups[2].Value;
            if (xmlDom.BaseURI.Length > 0)
            {
                url = new Uri(new Uri(xmlDom.BaseURI), url).AbsoluteUri;
            }
            XslTransform xslt = new XslTransform();
            xslt.Load(url);
            xslTransform(xmlDom, xslt, foStream);
        }
    }
}
