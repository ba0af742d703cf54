// Stand-in for the formatting engine's native interface (XfoInterface.XfoIfObject). The real
// engine is a native renderer and is not rebuilt here. This stand-in keeps every setting in the
// struct and reads it back; its render checks that the input is XSL-FO (root element fo:root) and
// writes plain text: a line naming the device, then the text of each innermost fo:block. It lays
// out no pages, draws nothing, writes no PDF or SVG, prints nothing and keeps no font aliases or
// XSLT parameters.
namespace XfoInterface
{
    using System;
    using System.IO;
    using System.Runtime.InteropServices;
    using System.Text;
    using System.Xml;

    public unsafe struct XfoIfObject
    {
        private const string FO_NS = "http://www.w3.org/1999/XSL/Format";
        private const int FATAL_LEVEL = 4;
        private const int NOT_WELL_FORMED = 1;
        private const int NOT_FO = 2;

        // the settings that Clear puts back to their defaults
        private struct Settings
        {
            public int ExitLevel;
            public int StartPage;
            public int EndPage;
            public bool PdfNoPrinting;
            public bool PdfNoChanging;
            public bool PdfNoContentCopying;
            public bool PdfNoAddingOrChangingComments;
            public int PdfVersion;
            public bool PdfNoFillForm;
            public bool PdfNoAccessibility;
            public bool PdfNoAssembleDoc;
            public int PdfEncryptLevel;
            public bool PdfEmbedAllFonts;
            public bool PdfErrorOnEmbedFault;
            public int PdfPrintingAllowed;
            public int PdfImageCompression;
            public int PdfJPEGQuality;
            public bool PdfCompressContentStream;
            public bool PdfUseLaunchForRelativeURI;
            public int PdfRGBConversion;
            public int PdfRasterizeResolution;
            public bool PdfLinearize;
            public int PdfEmbedAllFontsEx;
            public int PdfImageDownSampling;
            public int PdfImageDownSamplingTarget;
            public int PdfImageDownSamplingDPI;
            public bool PdfPutImageColorProfile;
            public int PdfGrayscaleImageCompression;
            public int PdfGrayscaleJPEGQuality;
            public int PdfGrayscaleImageDownSampling;
            public int PdfGrayscaleImageDownSamplingTarget;
            public int PdfGrayscaleImageDownSamplingDPI;
            public int PdfMonochromeImageCompression;
            public int PdfMonochromeImageDownSampling;
            public int PdfMonochromeImageDownSamplingTarget;
            public int PdfMonochromeImageDownSamplingDPI;
            public bool PdfErrorOnMissingGlyph;
            public bool PdfTag;
            public bool PdfErrorOnPDFXFault;
            public int SvgVersion;
            public bool SvgGzipCompression;
            public bool SvgEmbedAllFonts;
            public bool SvgErrorOnEmbedFault;
            public int SvgImageConversion;
            public int SvgJPEGQuality;
            public int SvgImageProcessingType;
            public bool SvgSingleFile;
            public bool SvgImageRename;
            public bool SvgSinglePageNumber;
            public int SvgRasterizeResolution;
            public int SvgSingleFileMaxPages;
            public int SvgImageDownsamplingDPI;
            public int SvgImageDownsamplingMethod;
            public int StartVolume;
            public int EndVolume;
            public bool MultiVolume;
            public bool TwoPassFormatting;
            public int PrnCopies;
            public bool PrnCollate;
            public bool BatchPrint;
            public int ErrorStreamType;
        }

        private Settings m_settings;
        private int m_errorLevel;
        private int m_errorCode;
        private IntPtr m_errorMessage;  // ANSI C string, or zero
        private int m_formattedPages;
        private int m_totalVolumeCount;
        private int m_outputVolumeCount;

        private static Settings defaults()
        {
            Settings s = new Settings();
            s.ExitLevel = 2;
            s.PrnCopies = 1;
            return s;
        }

        // creates the object in unmanaged memory, zeroed, with the default settings
        public static XfoIfObject* xo()
        {
            XfoIfObject* p = (XfoIfObject*)Marshal.AllocHGlobal(sizeof(XfoIfObject));
            *p = new XfoIfObject();
            p->m_settings = defaults();
            return p;
        }

        // frees the object
        public static void ro(XfoIfObject* p)
        {
            if (p == null)
                return;
            Marshal.FreeHGlobal(p->m_errorMessage);
            Marshal.FreeHGlobal((IntPtr)p);
        }

        // renders the FO document in fo to outStream; false when the error reaches ExitLevel
        public static bool xp(XfoIfObject* p, byte[] fo, Stream outStream, string device)
        {
            XmlDocument doc = new XmlDocument();
            try
            {
                doc.Load(new MemoryStream(fo));
            }
            catch (XmlException e)
            {
                return setError(p, FATAL_LEVEL, NOT_WELL_FORMED, e.Message);
            }
            XmlElement root = doc.DocumentElement;
            if (root.NamespaceURI != FO_NS || root.LocalName != "root")
                return setError(p, FATAL_LEVEL, NOT_FO, "The document element is not fo:root but " + root.Name + ".");

            StreamWriter w = new StreamWriter(outStream, new UTF8Encoding(false), 4096, true);
            w.WriteLine(device);
            foreach (XmlElement block in doc.GetElementsByTagName("block", FO_NS))
            {
                if (block.GetElementsByTagName("block", FO_NS).Count == 0)
                    w.WriteLine(block.InnerText);
            }
            w.Close();
            p->m_formattedPages = doc.GetElementsByTagName("page-sequence", FO_NS).Count;
            p->m_totalVolumeCount = 1;
            p->m_outputVolumeCount = 1;
            setError(p, 0, 0, null);
            return true;
        }

        private static bool setError(XfoIfObject* p, int level, int code, string message)
        {
            p->m_errorLevel = level;
            p->m_errorCode = code;
            Marshal.FreeHGlobal(p->m_errorMessage);
            p->m_errorMessage = message == null ? IntPtr.Zero : Marshal.StringToHGlobalAnsi(message);
            return level < p->m_settings.ExitLevel;
        }

        // the last error message
        public static sbyte* xq(XfoIfObject* p) { return (sbyte*)p->m_errorMessage; }

        // the stand-in reads no option files
        public static int rq(XfoIfObject* p) { return 0; }
        public static int rv(XfoIfObject* p) { return p->m_errorLevel; }
        public static int rw(XfoIfObject* p) { return p->m_errorCode; }
        public static int wp(XfoIfObject* p) { return p->m_totalVolumeCount; }
        public static int wq(XfoIfObject* p) { return p->m_outputVolumeCount; }
        public static int wt(XfoIfObject* p) { return p->m_formattedPages; }
        public static void xd(XfoIfObject* p) { p->m_settings = defaults(); }
        // no font aliases and no XSLT parameters are kept
        public static void xf(XfoIfObject* p) { }
        public static void xn(XfoIfObject* p) { }

        public static int rx(XfoIfObject* p) { return p->m_settings.ExitLevel; }
        public static void ry(XfoIfObject* p, int v) { p->m_settings.ExitLevel = v; }
        public static int rz(XfoIfObject* p) { return p->m_settings.StartPage; }
        public static void sa(XfoIfObject* p, int v) { p->m_settings.StartPage = v; }
        public static int sb(XfoIfObject* p) { return p->m_settings.EndPage; }
        public static void sc(XfoIfObject* p, int v) { p->m_settings.EndPage = v; }
        public static bool sf(XfoIfObject* p) { return p->m_settings.PdfNoPrinting; }
        public static void sg(XfoIfObject* p, bool v) { p->m_settings.PdfNoPrinting = v; }
        public static bool sh(XfoIfObject* p) { return p->m_settings.PdfNoChanging; }
        public static void si(XfoIfObject* p, bool v) { p->m_settings.PdfNoChanging = v; }
        public static bool sj(XfoIfObject* p) { return p->m_settings.PdfNoContentCopying; }
        public static void sk(XfoIfObject* p, bool v) { p->m_settings.PdfNoContentCopying = v; }
        public static bool sl(XfoIfObject* p) { return p->m_settings.PdfNoAddingOrChangingComments; }
        public static void sm(XfoIfObject* p, bool v) { p->m_settings.PdfNoAddingOrChangingComments = v; }
        public static int sn(XfoIfObject* p) { return p->m_settings.PdfVersion; }
        public static void so(XfoIfObject* p, int v) { p->m_settings.PdfVersion = v; }
        public static bool sp(XfoIfObject* p) { return p->m_settings.PdfNoFillForm; }
        public static void sq(XfoIfObject* p, bool v) { p->m_settings.PdfNoFillForm = v; }
        public static bool sr(XfoIfObject* p) { return p->m_settings.PdfNoAccessibility; }
        public static void ss(XfoIfObject* p, bool v) { p->m_settings.PdfNoAccessibility = v; }
        public static bool st(XfoIfObject* p) { return p->m_settings.PdfNoAssembleDoc; }
        public static void su(XfoIfObject* p, bool v) { p->m_settings.PdfNoAssembleDoc = v; }
        public static int sv(XfoIfObject* p) { return p->m_settings.PdfEncryptLevel; }
        public static void sw(XfoIfObject* p, int v) { p->m_settings.PdfEncryptLevel = v; }
        public static bool sx(XfoIfObject* p) { return p->m_settings.PdfEmbedAllFonts; }
        public static void sy(XfoIfObject* p, bool v) { p->m_settings.PdfEmbedAllFonts = v; }
        public static bool ta(XfoIfObject* p) { return p->m_settings.PdfErrorOnEmbedFault; }
        public static void tb(XfoIfObject* p, bool v) { p->m_settings.PdfErrorOnEmbedFault = v; }
        public static int tc(XfoIfObject* p) { return p->m_settings.PdfPrintingAllowed; }
        public static void td(XfoIfObject* p, int v) { p->m_settings.PdfPrintingAllowed = v; }
        public static int te(XfoIfObject* p) { return p->m_settings.PdfImageCompression; }
        public static void tf(XfoIfObject* p, int v) { p->m_settings.PdfImageCompression = v; }
        public static int tg(XfoIfObject* p) { return p->m_settings.PdfJPEGQuality; }
        public static void th(XfoIfObject* p, int v) { p->m_settings.PdfJPEGQuality = v; }
        public static bool ti(XfoIfObject* p) { return p->m_settings.PdfCompressContentStream; }
        public static void tj(XfoIfObject* p, bool v) { p->m_settings.PdfCompressContentStream = v; }
        public static bool tk(XfoIfObject* p) { return p->m_settings.PdfUseLaunchForRelativeURI; }
        public static void tl(XfoIfObject* p, bool v) { p->m_settings.PdfUseLaunchForRelativeURI = v; }
        public static int tm(XfoIfObject* p) { return p->m_settings.PdfRGBConversion; }
        public static void tn(XfoIfObject* p, int v) { p->m_settings.PdfRGBConversion = v; }
        public static int to(XfoIfObject* p) { return p->m_settings.PdfRasterizeResolution; }
        public static void tp(XfoIfObject* p, int v) { p->m_settings.PdfRasterizeResolution = v; }
        public static bool tq(XfoIfObject* p) { return p->m_settings.PdfLinearize; }
        public static void tr(XfoIfObject* p, bool v) { p->m_settings.PdfLinearize = v; }
        public static int ts(XfoIfObject* p) { return p->m_settings.PdfEmbedAllFontsEx; }
        public static void tt(XfoIfObject* p, int v) { p->m_settings.PdfEmbedAllFontsEx = v; }
        public static int tu(XfoIfObject* p) { return p->m_settings.PdfImageDownSampling; }
        public static void tv(XfoIfObject* p, int v) { p->m_settings.PdfImageDownSampling = v; }
        public static int tw(XfoIfObject* p) { return p->m_settings.PdfImageDownSamplingTarget; }
        public static void tx(XfoIfObject* p, int v) { p->m_settings.PdfImageDownSamplingTarget = v; }
        public static int ty(XfoIfObject* p) { return p->m_settings.PdfImageDownSamplingDPI; }
        public static void tz(XfoIfObject* p, int v) { p->m_settings.PdfImageDownSamplingDPI = v; }
        public static bool ua(XfoIfObject* p) { return p->m_settings.PdfPutImageColorProfile; }
        public static void ub(XfoIfObject* p, bool v) { p->m_settings.PdfPutImageColorProfile = v; }
        public static int uc(XfoIfObject* p) { return p->m_settings.PdfGrayscaleImageCompression; }
        public static void ud(XfoIfObject* p, int v) { p->m_settings.PdfGrayscaleImageCompression = v; }
        public static int ue(XfoIfObject* p) { return p->m_settings.PdfGrayscaleJPEGQuality; }
        public static void uf(XfoIfObject* p, int v) { p->m_settings.PdfGrayscaleJPEGQuality = v; }
        public static int ug(XfoIfObject* p) { return p->m_settings.PdfGrayscaleImageDownSampling; }
        public static void uh(XfoIfObject* p, int v) { p->m_settings.PdfGrayscaleImageDownSampling = v; }
        public static int ui(XfoIfObject* p) { return p->m_settings.PdfGrayscaleImageDownSamplingTarget; }
        public static void uj(XfoIfObject* p, int v) { p->m_settings.PdfGrayscaleImageDownSamplingTarget = v; }
        public static int uk(XfoIfObject* p) { return p->m_settings.PdfGrayscaleImageDownSamplingDPI; }
        public static void ul(XfoIfObject* p, int v) { p->m_settings.PdfGrayscaleImageDownSamplingDPI = v; }
        public static int um(XfoIfObject* p) { return p->m_settings.PdfMonochromeImageCompression; }
        public static void un(XfoIfObject* p, int v) { p->m_settings.PdfMonochromeImageCompression = v; }
        public static int uo(XfoIfObject* p) { return p->m_settings.PdfMonochromeImageDownSampling; }
        public static void up(XfoIfObject* p, int v) { p->m_settings.PdfMonochromeImageDownSampling = v; }
        public static int uq(XfoIfObject* p) { return p->m_settings.PdfMonochromeImageDownSamplingTarget; }
        public static void ur(XfoIfObject* p, int v) { p->m_settings.PdfMonochromeImageDownSamplingTarget = v; }
        public static int us(XfoIfObject* p) { return p->m_settings.PdfMonochromeImageDownSamplingDPI; }
        public static void ut(XfoIfObject* p, int v) { p->m_settings.PdfMonochromeImageDownSamplingDPI = v; }
        public static bool uu(XfoIfObject* p) { return p->m_settings.PdfErrorOnMissingGlyph; }
        public static void uv(XfoIfObject* p, bool v) { p->m_settings.PdfErrorOnMissingGlyph = v; }
        public static bool uw(XfoIfObject* p) { return p->m_settings.PdfTag; }
        public static void ux(XfoIfObject* p, bool v) { p->m_settings.PdfTag = v; }
        public static bool va(XfoIfObject* p) { return p->m_settings.PdfErrorOnPDFXFault; }
        public static void vb(XfoIfObject* p, bool v) { p->m_settings.PdfErrorOnPDFXFault = v; }
        public static int vc(XfoIfObject* p) { return p->m_settings.SvgVersion; }
        public static void vd(XfoIfObject* p, int v) { p->m_settings.SvgVersion = v; }
        public static bool ve(XfoIfObject* p) { return p->m_settings.SvgGzipCompression; }
        public static void vf(XfoIfObject* p, bool v) { p->m_settings.SvgGzipCompression = v; }
        public static bool vg(XfoIfObject* p) { return p->m_settings.SvgEmbedAllFonts; }
        public static void vh(XfoIfObject* p, bool v) { p->m_settings.SvgEmbedAllFonts = v; }
        public static bool vk(XfoIfObject* p) { return p->m_settings.SvgErrorOnEmbedFault; }
        public static void vl(XfoIfObject* p, bool v) { p->m_settings.SvgErrorOnEmbedFault = v; }
        public static int vm(XfoIfObject* p) { return p->m_settings.SvgImageConversion; }
        public static void vn(XfoIfObject* p, int v) { p->m_settings.SvgImageConversion = v; }
        public static int vo(XfoIfObject* p) { return p->m_settings.SvgJPEGQuality; }
        public static void vp(XfoIfObject* p, int v) { p->m_settings.SvgJPEGQuality = v; }
        public static int vq(XfoIfObject* p) { return p->m_settings.SvgImageProcessingType; }
        public static void vr(XfoIfObject* p, int v) { p->m_settings.SvgImageProcessingType = v; }
        public static bool vt(XfoIfObject* p) { return p->m_settings.SvgSingleFile; }
        public static void vu(XfoIfObject* p, bool v) { p->m_settings.SvgSingleFile = v; }
        public static bool vv(XfoIfObject* p) { return p->m_settings.SvgImageRename; }
        public static void vw(XfoIfObject* p, bool v) { p->m_settings.SvgImageRename = v; }
        public static bool vy(XfoIfObject* p) { return p->m_settings.SvgSinglePageNumber; }
        public static void vz(XfoIfObject* p, bool v) { p->m_settings.SvgSinglePageNumber = v; }
        public static int wa(XfoIfObject* p) { return p->m_settings.SvgRasterizeResolution; }
        public static void wb(XfoIfObject* p, int v) { p->m_settings.SvgRasterizeResolution = v; }
        public static int wd(XfoIfObject* p) { return p->m_settings.SvgSingleFileMaxPages; }
        public static void we(XfoIfObject* p, int v) { p->m_settings.SvgSingleFileMaxPages = v; }
        public static int wf(XfoIfObject* p) { return p->m_settings.SvgImageDownsamplingDPI; }
        public static void wg(XfoIfObject* p, int v) { p->m_settings.SvgImageDownsamplingDPI = v; }
        public static int wh(XfoIfObject* p) { return p->m_settings.SvgImageDownsamplingMethod; }
        public static void wi(XfoIfObject* p, int v) { p->m_settings.SvgImageDownsamplingMethod = v; }
        public static int wj(XfoIfObject* p) { return p->m_settings.StartVolume; }
        public static void wk(XfoIfObject* p, int v) { p->m_settings.StartVolume = v; }
        public static int wl(XfoIfObject* p) { return p->m_settings.EndVolume; }
        public static void wm(XfoIfObject* p, int v) { p->m_settings.EndVolume = v; }
        public static bool wn(XfoIfObject* p) { return p->m_settings.MultiVolume; }
        public static void wo(XfoIfObject* p, bool v) { p->m_settings.MultiVolume = v; }
        public static bool wr(XfoIfObject* p) { return p->m_settings.TwoPassFormatting; }
        public static void ws(XfoIfObject* p, bool v) { p->m_settings.TwoPassFormatting = v; }
        public static int wu(XfoIfObject* p) { return p->m_settings.PrnCopies; }
        public static void wv(XfoIfObject* p, int v) { p->m_settings.PrnCopies = v; }
        public static bool ww(XfoIfObject* p) { return p->m_settings.PrnCollate; }
        public static void wx(XfoIfObject* p, bool v) { p->m_settings.PrnCollate = v; }
        public static bool wy(XfoIfObject* p) { return p->m_settings.BatchPrint; }
        public static void wz(XfoIfObject* p, bool v) { p->m_settings.BatchPrint = v; }
        public static int xa(XfoIfObject* p) { return p->m_settings.ErrorStreamType; }
        public static void xb(XfoIfObject* p, int v) { p->m_settings.ErrorStreamType = v; }
    }
}
