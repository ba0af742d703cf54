/*
 * Command-line entry point that checks for exactly four arguments, opens the XML and stylesheet
 * files, creates the output file and passes all three with the device name to XfoObj.Render. It
 * maps the outcome to exit codes: 0 on success, 1 on an XfoException, 2 on a usage error.
 */
namespace XfoDotNetCtlExample
{
    using System;
    using System.IO;
    using XfoDotNetCtl;

    // Renders an XML file with an XSLT stylesheet to a device and prints the number of pages.
    public class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length != 4)
            {
                Console.Error.WriteLine("usage: XfoDotNetCtlExample.exe <xml> <xsl> <output> <device>");
                return 2;
            }
            XfoObj xfo = new XfoObj();
            try
            {
                // The output file is created before rendering starts, and all three streams are
                // closed before FormattedPages is read.
                using (Stream xml = File.OpenRead(args[0]), xsl = File.OpenRead(args[1]), output = File.Create(args[2]))
                {
                    xfo.Render(xml, xsl, output, args[3]);
                }
                Console.WriteLine("FormattedPages: " + xfo.FormattedPages);
                return 0;
            }
            catch (XfoException e)
            {
                Console.Error.WriteLine("ErrorLevel " + e.ErrorLevel + ", ErrorCode " + e.ErrorCode + ": " + e.Message);
                return 1;
            }
            finally
            {
                // Runs on every path out of the try block, including exceptions other than
                // XfoException, such as a missing input file, which are not caught and propagate.
                xfo.Dispose();
            }
        }
    }
}
