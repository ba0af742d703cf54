/*
 * Holds the shared fixtures (Stylesheet, Items, Fo and the Stream and Text helpers) that
 * DomRenderTests also uses. Its tests cover the stream overload, the XmlDocument and XmlReader
 * overloads, the ExitLevel rule for throwing, and Clear. The expected strings assume the text
 * output written by the engine in this build: the device name on one line, then one line for each
 * innermost fo:block.
 */
namespace XfoDotNetCtl.Tests
{
    using System.IO;
    using System.Text;
    using System.Xml;
    using Xunit;

    public class RenderTests
    {
        /// <summary>
        /// Emits one fo:page-sequence with a single fo:block for each item. Items therefore yields
        /// two blocks, "first" and "second", and two page sequences.
        /// </summary>
        internal const string Stylesheet =
            "<xsl:stylesheet version='1.0' xmlns:xsl='http://www.w3.org/1999/XSL/Transform' xmlns:fo='http://www.w3.org/1999/XSL/Format'>" +
            "<xsl:template match='/'><fo:root><xsl:for-each select='items/item'><fo:page-sequence master-reference='p'>" +
            "<fo:flow flow-name='xsl-region-body'><fo:block><xsl:value-of select='.'/></fo:block></fo:flow>" +
            "</fo:page-sequence></xsl:for-each></fo:root></xsl:template></xsl:stylesheet>";
        internal const string Items = "<items><item>first</item><item>second</item></items>";
        /// <summary>
        /// The block nests another block, and only the inner one is written, so "Hello" appears
        /// once in the expected output rather than twice.
        /// </summary>
        internal const string Fo =
            "<fo:root xmlns:fo='http://www.w3.org/1999/XSL/Format'><fo:page-sequence master-reference='p'>" +
            "<fo:flow flow-name='xsl-region-body'><fo:block><fo:block>Hello</fo:block></fo:block></fo:flow></fo:page-sequence></fo:root>";

        internal static MemoryStream Stream(string text)
        {
            return new MemoryStream(Encoding.UTF8.GetBytes(text));
        }

        internal static string Text(MemoryStream output)
        {
            // WriteLine ends lines with Environment.NewLine, so CRLF is changed to LF to let the
            // expected strings match on every platform.
            return Encoding.UTF8.GetString(output.ToArray()).Replace("\r\n", "\n");
        }

        [Fact]
        public void RendersXmlWithStylesheet()
        {
            using (XfoObj xfo = new XfoObj())
            {
                MemoryStream output = new MemoryStream();
                xfo.Render(Stream(Items), Stream(Stylesheet), output, "@PDF");
                Assert.Equal("@PDF\nfirst\nsecond\n", Text(output));
                // The count of 2 comes from the two fo:page-sequence elements that the stylesheet
                // produces from Items.
                Assert.Equal(2, xfo.FormattedPages);
            }
        }

        [Fact]
        public void RendersFoFromDomAndReader()
        {
            using (XfoObj xfo = new XfoObj())
            {
                XmlDocument doc = new XmlDocument();
                doc.LoadXml(Fo);
                MemoryStream output = new MemoryStream();
                xfo.Render(doc, output, "@SVG");
                Assert.Equal("@SVG\nHello\n", Text(output));

                output = new MemoryStream();
                // The same FO arrives here through an XmlReader instead of a DOM, and must give
                // identical output.
                xfo.Render(new XmlTextReader(Stream(Fo)), output, "@SVG");
                Assert.Equal("@SVG\nHello\n", Text(output));
            }
        }

        [Fact]
        public void ErrorReachingExitLevelThrows()
        {
            using (XfoObj xfo = new XfoObj())
            {
                XmlDocument doc = new XmlDocument();
                doc.LoadXml(Items);
                // The root of Items is not fo:root, so the render fails. The test checks only that
                // the level reached ExitLevel, and that the exception and the object report the
                // same level and code.
                XfoException e = Assert.Throws<XfoException>(() => xfo.Render(doc, new MemoryStream(), "@PDF"));
                Assert.True(e.ErrorLevel >= xfo.ExitLevel);
                Assert.Equal(xfo.ErrorLevel, e.ErrorLevel);
                Assert.Equal(xfo.ErrorCode, e.ErrorCode);
                Assert.NotEqual(0, e.ErrorCode);

                // below ExitLevel the same error is recorded and not thrown
                xfo.ExitLevel = e.ErrorLevel + 1;
                xfo.Render(doc, new MemoryStream(), "@PDF");
                Assert.Equal(e.ErrorCode, xfo.ErrorCode);
            }
        }

        [Fact]
        public void ClearRestoresDefaults()
        {
            using (XfoObj fresh = new XfoObj())
            using (XfoObj xfo = new XfoObj())
            {
                xfo.ExitLevel = 9;
                xfo.StartPage = 3;
                // This sets the value under the name PdfNoAddingOrChangingCommnets, and the next
                // assertion reads it back through PdfNoAddingOrChangingComments.
                xfo.PdfNoAddingOrChangingCommnets = true;
                xfo.SvgVersion = 7;
                xfo.PrnCopies = 5;
                Assert.True(xfo.PdfNoAddingOrChangingComments);
                xfo.Clear();
                // Each value is compared with an untouched object instead of a literal, so the
                // test does not depend on what the default values are.
                Assert.Equal(fresh.ExitLevel, xfo.ExitLevel);
                Assert.Equal(fresh.StartPage, xfo.StartPage);
                Assert.False(xfo.PdfNoAddingOrChangingComments);
                Assert.Equal(fresh.SvgVersion, xfo.SvgVersion);
                Assert.Equal(fresh.PrnCopies, xfo.PrnCopies);
            }
        }
    }
}
