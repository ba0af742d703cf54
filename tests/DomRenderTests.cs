/*
 * Tests the Render(Stream, String) overload that reads the document and stylesheet from
 * XmlDomDocument and XmlDomStylesheet. It covers four cases on one object: an explicit stylesheet,
 * an xml-stylesheet processing instruction resolved from a file, a document that is already
 * XSL-FO, and a plain document with neither, which must throw.
 */
namespace XfoDotNetCtl.Tests
{
    using System.IO;
    using System.Xml;
    using Xunit;

    public class DomRenderTests
    {
        private static XmlDocument Doc(string xml)
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(xml);
            return doc;
        }

        private static string RenderDom(XfoObj xfo)
        {
            MemoryStream output = new MemoryStream();
            xfo.Render(output, "@PDF");
            return RenderTests.Text(output);
        }

        [Fact]
        public void RendersDomDocumentWithStylesheetEmbeddedOrAsFo()
        {
            using (XfoObj xfo = new XfoObj())
            {
                xfo.XmlDomDocument = Doc(RenderTests.Items);
                xfo.XmlDomStylesheet = Doc(RenderTests.Stylesheet);
                Assert.Equal("@PDF\nfirst\nsecond\n", RenderDom(xfo));

                // A random folder under the temp path gives the relative href 'items.xsl' a real
                // file to resolve against, through the base URI that Load(path) sets on the
                // document.
                string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
                Directory.CreateDirectory(folder);
                File.WriteAllText(Path.Combine(folder, "items.xsl"), RenderTests.Stylesheet);
                File.WriteAllText(Path.Combine(folder, "items.xml"),
                    "<?xml-stylesheet type='text/xsl' href='items.xsl'?>" + RenderTests.Items);
                XmlDocument embedded = new XmlDocument();
                embedded.Load(Path.Combine(folder, "items.xml"));
                xfo.XmlDomDocument = embedded;
                // With no stylesheet set, rendering has to find the stylesheet through the
                // document's own processing instruction.
                xfo.XmlDomStylesheet = null;
                Assert.Equal("@PDF\nfirst\nsecond\n", RenderDom(xfo));
                Directory.Delete(folder, true);

                xfo.XmlDomDocument = Doc(RenderTests.Fo);
                Assert.Equal("@PDF\nHello\n", RenderDom(xfo));

                // Items has no xml-stylesheet instruction and is not XSL-FO, so no stylesheet can
                // be found and the render is expected to throw.
                xfo.XmlDomDocument = Doc(RenderTests.Items);
                Assert.Throws<XfoException>(() => RenderDom(xfo));
            }
        }
    }
}
