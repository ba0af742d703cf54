/*
 * Wraps a native formatter object, reached through an XfoIfObject pointer, in the managed class
 * XfoObj, and adds two small types that carry an error level, code and message. Almost every
 * XfoObj property forwards its get or set straight to a static XfoIfObject call on m_pIfObj, so no
 * setting is cached on the managed side. The Render overloads turn an XML stream plus a
 * stylesheet, an XmlDocument, or an XmlTextReader into a MemoryStream and pass it to the Stream
 * overload of Render. The stylesheet path first runs an XslTransform through xslTransform. The
 * private xslTransform helpers move URIs and DOM documents into an XPathDocument, or hand them to
 * searchEmbededStylesheet when no stylesheet is given. Dispose passes the pointer to
 * XfoIfObject.ro and then clears it, so it belongs after all other calls.
 */
namespace XfoDotNetCtl
{
    using System;
    using System.IO;
    using System.Runtime.InteropServices;
    using System.Xml;
    using System.Xml.Xsl;
    using System.Xml.XPath;
    using XfoInterface;

    // Exception class
    public class XfoException : Exception
    {
        /// <summary>
        /// Severity value taken from the constructor; it can only be read back through ErrorLevel
        /// and is fixed once the exception is built.
        /// </summary>
        private int m_errLevel; // e.g. 30
        /// <summary>
        /// Numeric code paired with m_errLevel; the message text is held by the Exception base
        /// class through the constructor chain.
        /// </summary>
        private int m_errCode;  // e.g. 3003

        /// <summary>
        /// Passes the message to Exception so that Message returns it, then stores level and code;
        /// throwDotNetException near the end of XfoObj builds instances this way.
        /// </summary>
        public XfoException(int errLevel, int errCode, string errMessage):base(errMessage)
        {
            m_errLevel = errLevel;
            m_errCode = errCode;
        }

        public int ErrorLevel
        {
            get
            {
                return m_errLevel;
            }
        }

        /// <summary>
        /// Getter only, so neither level nor code can be changed on a caught exception.
        /// </summary>
        public int ErrorCode
        {
            get
            {
                return m_errCode;
            }
        }
    }

    // Error Information class
    public class XfoErrorInformation
    {
        /// <summary>
        /// Same level and code pair as XfoException, plus the message, which this class has to hold
        /// itself because it has no Exception base.
        /// </summary>
        private int m_errLevel; // e.g. 30
        private int m_errCode;  // e.g. 3003
        private string m_errMessage; // e.g. error message

        /// <summary>
        /// All three values are set only here and exposed through getters, so an instance never
        /// changes after construction and can be passed around without being thrown.
        /// </summary>
        public XfoErrorInformation(int errLevel, int errCode, string errMessage)
        {
            m_errLevel = errLevel;
            m_errCode = errCode;
            m_errMessage = errMessage;
        }

        public int ErrorLevel
        {
            get
            {
                return m_errLevel;
            }
        }

        public int ErrorCode
        {
            get
            {
                return m_errCode;
            }
        }

        public string ErrorMessage
        {
            get
            {
                return m_errMessage;
            }
        }
    }

    // Main class of XfoDotNet Control
    public partial class XfoObj:IDisposable
    {
        /// <summary>
        /// Raw pointer handed to every XfoIfObject call in the class; once Dispose sets it to null,
        /// later property and method calls still pass it on, now as null.
        /// </summary>
        private unsafe XfoIfObject* m_pIfObj;   // pointer to interface object
        /// <summary>
        /// Filled only by the XmlDomDocument setter; the two setters are the only code here that
        /// touches these two fields.
        /// </summary>
        private XmlDocument m_xmlDomDocument;
        private XmlDocument m_xmlDomStylesheet;

        // releases the interface object (IDisposable)
        public virtual unsafe void Dispose()
        {
            // The field is cleared only after XfoIfObject.ro has received the old value; swapping
            // the two lines would pass null instead.
            XfoIfObject.ro(m_pIfObj);
            m_pIfObj = null;
        }

        // for compatibility with legacy code
        public static void Initialize()
        {
        }

        // for compatibility with legacy code
        public static void Terminate()
        {
        }

        /// <summary>
        /// The U1 attribute describes the returned bool as a single byte wherever it is marshalled;
        /// the DOM overload of xslTransform uses this helper for its stylesheet check.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public static bool isNull(object obj) {
            return (obj == null);
        }

        /// <summary>
        /// Read-only count fetched from the interface object on every get; there is no managed copy
        /// to keep in sync.
        /// </summary>
        public unsafe int OptionFileCount
        {
            get
            {
                return XfoIfObject.rq(m_pIfObj);
            }
        }

        /// <summary>
        /// Read from the interface object each time, unlike XfoException.ErrorLevel, which is fixed
        /// when the exception is created.
        /// </summary>
        public unsafe int ErrorLevel
        {
            get
            {
                return XfoIfObject.rv(m_pIfObj);
            }
        }

        public unsafe int ErrorCode
        {
            get
            {
                return XfoIfObject.rw(m_pIfObj);
            }
        }

        /// <summary>
        /// The getter and setter call two different XfoIfObject functions, rx and ry, on the same
        /// pointer; each read/write property below follows this pattern with its own pair.
        /// </summary>
        public unsafe int ExitLevel
        {
            get
            {
                return XfoIfObject.rx(m_pIfObj);
            }
            set
            {
                XfoIfObject.ry(m_pIfObj, value);
            }
        }

        /// <summary>
        /// Passed through as a plain int: this wrapper does no range check, so zero, negatives or a
        /// StartPage above EndPage reach the interface object unchanged.
        /// </summary>
        public unsafe int StartPage
        {
            get
            {
                return XfoIfObject.rz(m_pIfObj);
            }
            set
            {
                XfoIfObject.sa(m_pIfObj, value);
            }
        }

        public unsafe int EndPage
        {
            get
            {
                return XfoIfObject.sb(m_pIfObj);
            }
            set
            {
                XfoIfObject.sc(m_pIfObj, value);
            }
        }

        /// <summary>
        /// The getter returns and the setter receives a bool marked U1, so it crosses any
        /// marshalling boundary as one byte; the other bool properties carry the same attributes.
        /// </summary>
        public unsafe bool PdfNoPrinting
        {
            [return: MarshalAs(UnmanagedType.U1)] get
            {
                return XfoIfObject.sf(m_pIfObj);
            }
            [param: MarshalAs(UnmanagedType.U1)] set
            {
                XfoIfObject.sg(m_pIfObj, value);
            }
        }

        public unsafe bool PdfNoChanging
        {
            [return: MarshalAs(UnmanagedType.U1)] get
            {
                return XfoIfObject.sh(m_pIfObj);
            }
            [param: MarshalAs(UnmanagedType.U1)] set
            {
                XfoIfObject.si(m_pIfObj, value);
            }
        }

        public unsafe bool PdfNoContentCopying
        {
            [return: MarshalAs(UnmanagedType.U1)] get
            {
                return XfoIfObject.sj(m_pIfObj);
            }
            [param: MarshalAs(UnmanagedType.U1)] set
            {
                XfoIfObject.sk(m_pIfObj, value);
            }
        }

        /// <summary>
        /// Uses sl and sm, the same pair as PdfNoAddingOrChangingCommnets further down, so both
        /// property names read and write one setting.
        /// </summary>
        public unsafe bool PdfNoAddingOrChangingComments
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return XfoIfObject.sl(m_pIfObj);
            }
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                XfoIfObject.sm(m_pIfObj, value);
            }
        }

        /// <summary>
        /// An int handed over unchanged; which numbers are accepted is decided by the interface
        /// object, not here.
        /// </summary>
        public unsafe int PdfVersion
        {
            get
            {
                return XfoIfObject.sn(m_pIfObj);
            }
            set
            {
                XfoIfObject.so(m_pIfObj, value);
            }
        }

        public unsafe bool PdfNoFillForm
        {
            [return: MarshalAs(UnmanagedType.U1)] get
            {
                return XfoIfObject.sp(m_pIfObj);
            }
            [param: MarshalAs(UnmanagedType.U1)] set
            {
                XfoIfObject.sq(m_pIfObj, value);
            }
        }

        public unsafe bool PdfNoAccessibility
        {
            [return: MarshalAs(UnmanagedType.U1)] get
            {
                return XfoIfObject.sr(m_pIfObj);
            }
            [param: MarshalAs(UnmanagedType.U1)] set
            {
                XfoIfObject.ss(m_pIfObj, value);
            }
        }

        public unsafe bool PdfNoAssembleDoc
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return XfoIfObject.st(m_pIfObj);
            }
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                XfoIfObject.su(m_pIfObj, value);
            }
        }

        public unsafe int PdfEncryptLevel
        {
            get
            {
                return XfoIfObject.sv(m_pIfObj);
            }
            set
            {
                XfoIfObject.sw(m_pIfObj, value);
            }
        }

        public unsafe bool PdfEmbedAllFonts
        {
            [return: MarshalAs(UnmanagedType.U1)] get
            {
                return XfoIfObject.sx(m_pIfObj);
            }
            [param: MarshalAs(UnmanagedType.U1)] set
            {
                XfoIfObject.sy(m_pIfObj, value);
            }
        }

        public unsafe bool PdfErrorOnEmbedFault
        {
            [return: MarshalAs(UnmanagedType.U1)] get
            {
                return XfoIfObject.ta(m_pIfObj);
            }
            [param: MarshalAs(UnmanagedType.U1)] set
            {
                XfoIfObject.tb(m_pIfObj, value);
            }
        }

        public unsafe int PdfPrintingAllowed
        {
            get
            {
                return XfoIfObject.tc(m_pIfObj);
            }
            set
            {
                XfoIfObject.td(m_pIfObj, value);
            }
        }

        public unsafe int PdfImageCompression
        {
            get
            {
                return XfoIfObject.te(m_pIfObj);
            }
            set
            {
                XfoIfObject.tf(m_pIfObj, value);
            }
        }

        public unsafe int PdfJPEGQuality
        {
            get
            {
                return XfoIfObject.tg(m_pIfObj);
            }
            set
            {
                XfoIfObject.th(m_pIfObj, value);
            }
        }

        public unsafe bool PdfCompressContentStream
        {
            [return: MarshalAs(UnmanagedType.U1)] get
            {
                return XfoIfObject.ti(m_pIfObj);
            }
            [param: MarshalAs(UnmanagedType.U1)] set
            {
                XfoIfObject.tj(m_pIfObj, value);
            }
        }

        public unsafe bool PdfUseLaunchForRelativeURI
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return XfoIfObject.tk(m_pIfObj);
            }
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                XfoIfObject.tl(m_pIfObj, value);
            }
        }

        public unsafe int PdfRGBConversion
        {
            get
            {
                return XfoIfObject.tm(m_pIfObj);
            }
            set
            {
                XfoIfObject.tn(m_pIfObj, value);
            }
        }

        public unsafe int PdfRasterizeResolution
        {
            get
            {
                return XfoIfObject.to(m_pIfObj);
            }
            set
            {
                XfoIfObject.tp(m_pIfObj, value);
            }
        }

        public unsafe bool PdfLinearize
        {
            [return: MarshalAs(UnmanagedType.U1)] get
            {
                return XfoIfObject.tq(m_pIfObj);
            }
            [param: MarshalAs(UnmanagedType.U1)] set
            {
                XfoIfObject.tr(m_pIfObj, value);
            }
        }

        /// <summary>
        /// An int setting next to the bool PdfEmbedAllFonts; the two go through different pairs,
        /// sx/sy and ts/tt, so nothing on the managed side keeps them consistent.
        /// </summary>
        public unsafe int PdfEmbedAllFontsEx
        {
            get
            {
                return XfoIfObject.ts(m_pIfObj);
            }
            set
            {
                XfoIfObject.tt(m_pIfObj, value);
            }
        }

        public unsafe int PdfImageDownSampling
        {
            get
            {
                return XfoIfObject.tu(m_pIfObj);
            }
            set
            {
                XfoIfObject.tv(m_pIfObj, value);
            }
        }

        public unsafe int PdfImageDownSamplingTarget
        {
            get
            {
                return XfoIfObject.tw(m_pIfObj);
            }
            set
            {
                XfoIfObject.tx(m_pIfObj, value);
            }
        }

        public unsafe int PdfImageDownSamplingDPI
        {
            get
            {
                return XfoIfObject.ty(m_pIfObj);
            }
            set
            {
                XfoIfObject.tz(m_pIfObj, value);
            }
        }

        public unsafe bool PdfPutImageColorProfile
        {
            [return: MarshalAs(UnmanagedType.U1)] get
            {
                return XfoIfObject.ua(m_pIfObj);
            }
            [param: MarshalAs(UnmanagedType.U1)] set
            {
                XfoIfObject.ub(m_pIfObj, value);
            }
        }

        /// <summary>
        /// The grayscale group mirrors PdfImageCompression, PdfJPEGQuality and the down-sampling
        /// trio above, each with its own getter/setter pair, so changing one of those leaves these
        /// values untouched here.
        /// </summary>
        public unsafe int PdfGrayscaleImageCompression
        {
            get
            {
                return XfoIfObject.uc(m_pIfObj);
            }
            set
            {
                XfoIfObject.ud(m_pIfObj, value);
            }
        }

        public unsafe int PdfGrayscaleJPEGQuality
        {
            get
            {
                return XfoIfObject.ue(m_pIfObj);
            }
            set
            {
                XfoIfObject.uf(m_pIfObj, value);
            }
        }

        public unsafe int PdfGrayscaleImageDownSampling
        {
            get
            {
                return XfoIfObject.ug(m_pIfObj);
            }
            set
            {
                XfoIfObject.uh(m_pIfObj, value);
            }
        }

        public unsafe int PdfGrayscaleImageDownSamplingTarget
        {
            get
            {
                return XfoIfObject.ui(m_pIfObj);
            }
            set
            {
                XfoIfObject.uj(m_pIfObj, value);
            }
        }

        public unsafe int PdfGrayscaleImageDownSamplingDPI
        {
            get
            {
                return XfoIfObject.uk(m_pIfObj);
            }
            set
            {
                XfoIfObject.ul(m_pIfObj, value);
            }
        }

        /// <summary>
        /// Monochrome settings have compression and down-sampling pairs but no JPEG quality
        /// property.
        /// </summary>
        public unsafe int PdfMonochromeImageCompression
        {
            get
            {
                return XfoIfObject.um(m_pIfObj);
            }
            set
            {
                XfoIfObject.un(m_pIfObj, value);
            }
        }

        public unsafe int PdfMonochromeImageDownSampling
        {
            get
            {
                return XfoIfObject.uo(m_pIfObj);
            }
            set
            {
                XfoIfObject.up(m_pIfObj, value);
            }
        }

        public unsafe int PdfMonochromeImageDownSamplingTarget
        {
            get
            {
                return XfoIfObject.uq(m_pIfObj);
            }
            set
            {
                XfoIfObject.ur(m_pIfObj, value);
            }
        }

        public unsafe int PdfMonochromeImageDownSamplingDPI
        {
            get
            {
                return XfoIfObject.us(m_pIfObj);
            }
            set
            {
                XfoIfObject.ut(m_pIfObj, value);
            }
        }

        public unsafe bool PdfErrorOnMissingGlyph
        {
            [return: MarshalAs(UnmanagedType.U1)] get
            {
                return XfoIfObject.uu(m_pIfObj);
            }
            [param: MarshalAs(UnmanagedType.U1)] set
            {
                XfoIfObject.uv(m_pIfObj, value);
            }
        }

        public unsafe bool PdfTag
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return XfoIfObject.uw(m_pIfObj);
            }
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                XfoIfObject.ux(m_pIfObj, value);
            }
        }

        public unsafe bool PdfErrorOnPDFXFault
        {
            [return: MarshalAs(UnmanagedType.U1)] get
            {
                return XfoIfObject.va(m_pIfObj);
            }
            [param: MarshalAs(UnmanagedType.U1)] set
            {
                XfoIfObject.vb(m_pIfObj, value);
            }
        }

        /// <summary>
        /// The SVG settings start here; like the PDF ones, each is a thin forward with no
        /// validation in managed code.
        /// </summary>
        public unsafe int SvgVersion
        {
            get
            {
                return XfoIfObject.vc(m_pIfObj);
            }
            set
            {
                XfoIfObject.vd(m_pIfObj, value);
            }
        }

        public unsafe bool SvgGzipCompression
        {
            [return: MarshalAs(UnmanagedType.U1)] get
            {
                return XfoIfObject.ve(m_pIfObj);
            }
            [param: MarshalAs(UnmanagedType.U1)] set
            {
                XfoIfObject.vf(m_pIfObj, value);
            }
        }

        public unsafe bool SvgEmbedAllFonts
        {
            [return: MarshalAs(UnmanagedType.U1)] get
            {
                return XfoIfObject.vg(m_pIfObj);
            }
            [param: MarshalAs(UnmanagedType.U1)] set
            {
                XfoIfObject.vh(m_pIfObj, value);
            }
        }

        public unsafe bool SvgErrorOnEmbedFault
        {
            [return: MarshalAs(UnmanagedType.U1)] get
            {
                return XfoIfObject.vk(m_pIfObj);
            }
            [param: MarshalAs(UnmanagedType.U1)] set
            {
                XfoIfObject.vl(m_pIfObj, value);
            }
        }

        public unsafe int SvgImageConversion
        {
            get
            {
                return XfoIfObject.vm(m_pIfObj);
            }
            set
            {
                XfoIfObject.vn(m_pIfObj, value);
            }
        }

        public unsafe int SvgJPEGQuality
        {
            get
            {
                return XfoIfObject.vo(m_pIfObj);
            }
            set
            {
                XfoIfObject.vp(m_pIfObj, value);
            }
        }

        public unsafe int SvgImageProcessingType
        {
            get
            {
                return XfoIfObject.vq(m_pIfObj);
            }
            set
            {
                XfoIfObject.vr(m_pIfObj, value);
            }
        }

        public unsafe bool SvgSingleFile
        {
            [return: MarshalAs(UnmanagedType.U1)] get
            {
                return XfoIfObject.vt(m_pIfObj);
            }
            [param: MarshalAs(UnmanagedType.U1)] set
            {
                XfoIfObject.vu(m_pIfObj, value);
            }
        }

        public unsafe bool SvgImageRename
        {
            [return: MarshalAs(UnmanagedType.U1)] get
            {
                return XfoIfObject.vv(m_pIfObj);
            }
            [param: MarshalAs(UnmanagedType.U1)] set
            {
                XfoIfObject.vw(m_pIfObj, value);
            }
        }

        public unsafe bool SvgSinglePageNumber
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
           {
                return XfoIfObject.vy(m_pIfObj);
            }
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                XfoIfObject.vz(m_pIfObj, value);
            }
        }

        public unsafe int SvgRasterizeResolution
        {
            get
            {
                return XfoIfObject.wa(m_pIfObj);
            }
            set
            {
                XfoIfObject.wb(m_pIfObj, value);
            }
        }

        /// <summary>
        /// An int passed as is; zero or negative values are not rejected by this wrapper.
        /// </summary>
        public unsafe int SvgSingleFileMaxPages
        {
            get
            {
                return XfoIfObject.wd(m_pIfObj);
            }
            set
            {
                XfoIfObject.we(m_pIfObj, value);
            }
        }

        public unsafe int SvgImageDownsamplingDPI
        {
            get
            {
                return XfoIfObject.wf(m_pIfObj);
            }
            set
            {
                XfoIfObject.wg(m_pIfObj, value);
            }
        }

        public unsafe int SvgImageDownsamplingMethod
        {
            get
            {
                return XfoIfObject.wh(m_pIfObj);
            }
            set
            {
                XfoIfObject.wi(m_pIfObj, value);
            }
        }

        /// <summary>
        /// StartVolume and EndVolume are independent ints; nothing here checks that the start is
        /// not after the end.
        /// </summary>
        public unsafe int StartVolume
        {
            get
            {
                return XfoIfObject.wj(m_pIfObj);
            }
            set
            {
                XfoIfObject.wk(m_pIfObj, value);
            }
        }

        public unsafe int EndVolume
        {
            get
            {
                return XfoIfObject.wl(m_pIfObj);
            }
            set
            {
                XfoIfObject.wm(m_pIfObj, value);
            }
        }

        public unsafe bool MultiVolume
        {
            [return: MarshalAs(UnmanagedType.U1)] get
            {
                return XfoIfObject.wn(m_pIfObj);
            }
            [param: MarshalAs(UnmanagedType.U1)] set
            {
                XfoIfObject.wo(m_pIfObj, value);
            }
        }

        /// <summary>
        /// Getter only, like OutputVolumeCount and FormattedPages: these are values the interface
        /// object reports, with no setter to change them from managed code.
        /// </summary>
        public unsafe int TotalVolumeCount
        {
            get
            {
                return XfoIfObject.wp(m_pIfObj);
            }
        }

        public unsafe int OutputVolumeCount
        {
            get
            {
                return XfoIfObject.wq(m_pIfObj);
            }
        }

        public unsafe bool TwoPassFormatting
        {
            [return: MarshalAs(UnmanagedType.U1)] get
            {
                return XfoIfObject.wr(m_pIfObj);
            }
            [param: MarshalAs(UnmanagedType.U1)] set
            {
                XfoIfObject.ws(m_pIfObj, value);
            }
        }

        public unsafe int FormattedPages
        {
            get
            {
                return XfoIfObject.wt(m_pIfObj);
            }
        }

        public unsafe int PrnCopies
        {
            get
            {
                return XfoIfObject.wu(m_pIfObj);
            }
            set
            {
                XfoIfObject.wv(m_pIfObj, value);
            }
        }

        public unsafe bool PrnCollate
        {
            [return: MarshalAs(UnmanagedType.U1)] get
            {
                return XfoIfObject.ww(m_pIfObj);
            }
            [param: MarshalAs(UnmanagedType.U1)] set
            {
                XfoIfObject.wx(m_pIfObj, value);
            }
        }

        public unsafe bool BatchPrint
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return XfoIfObject.wy(m_pIfObj);
            }
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                XfoIfObject.wz(m_pIfObj, value);
            }
        }

        /// <summary>
        /// Another plain int forward; its accepted values are not checked in this class.
        /// </summary>
        public unsafe int ErrorStreamType
        {
            get
            {
                return XfoIfObject.xa(m_pIfObj);
            }
            set
            {
                XfoIfObject.xb(m_pIfObj, value);
            }
        }

        // void Clear()
        public unsafe void Clear()
        {
            // Only calls xd on the pointer; the two XmlDocument fields set through XmlDomDocument
            // and XmlDomStylesheet are not reset here.
            XfoIfObject.xd(m_pIfObj);
        }

        // void ClearFontAlias()
        public unsafe void ClearFontAlias()
        {
            // Calls xf on the pointer; no managed state is touched.
            XfoIfObject.xf(m_pIfObj);
        }

        // Render(InputXML, Stylesheet, OutputStream, Device)
        public void Render(Stream xmlStream, Stream xslStream, Stream outStream, String outDevice)
        {
            // The stylesheet stream must support seeking because it is rewound to the start, while
            // the XML input stream is not rewound and is read from its current position.
            xslStream.Position = 0;
            XslTransform xslt = new XslTransform();
            XmlTextReader xtr = new XmlTextReader(xslStream);
            // With XmlResolver set to null the reader does not fetch external resources, such as a
            // DTD, while reading the stylesheet.
            xtr.XmlResolver = null;
            // Load also gets a null resolver, so xsl:import and xsl:include references are not
            // resolved through one, and null evidence.
            xslt.Load(xtr, null, null);
            // Load has already read the whole stylesheet, so the reader can be closed before the
            // transform runs.
            xtr.Close();
            // The XPathDocument is the read-only input form taken by the XPathDocument overload of
            // xslTransform.
            XPathDocument xPathDoc = new XPathDocument(xmlStream);

            MemoryStream ms = new MemoryStream();
            // The transform output is written into ms, which then becomes the input of the Stream
            // overload of Render.
            xslTransform(xPathDoc, xslt, ms);
            // ms is a MemoryStream and not an XmlDocument or XmlTextReader, so this calls the
            // Stream overload and not back into these overloads.
            Render(ms, outStream, outDevice);
            // ms is closed only after Render returns; an exception from Render skips this line.
            ms.Close();
        }

        // Render(DOMDocument, OutputStream, Device)
        public void Render(XmlDocument inDocument, Stream outStream, String outDevice)
        {
            MemoryStream ms = new MemoryStream();
            // With PreserveWhitespace true, Save writes the document's whitespace as it is instead
            // of indenting, so no extra text nodes are added; the flag stays set on the caller's
            // document afterwards.
            inDocument.PreserveWhitespace = true;
            inDocument.Save(ms);
            // Save leaves the position at the end; rewinding lets Render read the serialized bytes
            // from the start.
            ms.Position = 0;
            Render(ms, outStream, outDevice);
            ms.Close();
        }

        // Render(XMLTextReader, OutputStream, Device);
        public void  Render(XmlTextReader reader, Stream outStream, String outDevice)
        {
            MemoryStream ms = new MemoryStream();
            // A null encoding makes XmlTextWriter write UTF-8 and leave out the encoding attribute
            // of the XML declaration.
            XmlTextWriter xw = new XmlTextWriter(ms, null);
            // WriteNode copies from the reader's current node and also writes default attributes;
            // a reader still in its initial state is copied whole and left at end of file, so it
            // cannot be reused for another render.
            xw.WriteNode(reader, true);
            // Flush pushes buffered output into ms before the rewind; without it Render could read
            // a truncated document.
            xw.Flush();
            ms.Position = 0;
            Render(ms, outStream, outDevice);
            ms.Close();
            xw.Close();
        }

        // property XmlDOMDocument
        public XmlDocument XmlDomDocument
        {
            // Write-only: the value is stored in m_xmlDomDocument and there is no getter to read
            // it back.
            set
            {
                m_xmlDomDocument = value;
            }
        }

        // property XmlDOMStylesheet
        public XmlDocument XmlDomStylesheet
        {
            // Write-only as well, storing into m_xmlDomStylesheet.
            set
            {
                 m_xmlDomStylesheet = value;
            }
        }

        // property AddingOrChangingComments(PDF only)
        public unsafe bool PdfNoAddingOrChangingCommnets
        {
            // Reads and writes through sl and sm, so a value set under this name is what
            // PdfNoAddingOrChangingComments returns, and the reverse.
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return XfoIfObject.sl(m_pIfObj);
            }
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                XfoIfObject.sm(m_pIfObj, value);
            }
        }

        // void ClearXSLTParam()
        public unsafe void ClearXSLTParam()
        {
            // Calls xn on the pointer; no field of this class holds XSLT parameters.
            XfoIfObject.xn(m_pIfObj);
        }

        // internal functions
        private void xslTransform(XmlDocument xmlDom, XslTransform xslt, Stream foStream)
        {
            // A null stylesheet selects searchEmbededStylesheet, which receives the DOM and the
            // output stream directly, with no serialization step.
            if (XfoObj.isNull(xslt))
            {
                searchEmbededStylesheet(xmlDom, foStream);
            }
            else
            {
                // Otherwise the DOM is saved to a fresh MemoryStream so it can be reparsed as an
                // XPathDocument for the XPathDocument overload.
                MemoryStream tmpStrm = newMemoryStream();
                xmlDom.Save(tmpStrm);
                // Save leaves the position at the end, and XPathDocument reads from the current
                // position, so without the rewind it would find no content.
                tmpStrm.Position = 0;
                XPathDocument docIn =
                   new XPathDocument(tmpStrm);
                xslTransform(docIn, xslt, foStream);
                // Closed after the transform; the result lives in foStream, not in tmpStrm.
                tmpStrm.Close();
            }
        }

        private void xslTransform(string docUri, XslTransform xslt, Stream foStream)
        {
            // With no stylesheet, the URI is loaded into an XmlDocument and passed to the DOM
            // overload with null, which sends it on to searchEmbededStylesheet.
            if (xslt == null)
            {
                XmlDocument xmlDom = new XmlDocument();
                xmlDom.Load(docUri);
                xslTransform(xmlDom, null, foStream);
            }
            else
            {
                // With a stylesheet the URI is parsed straight into an XPathDocument, skipping the
                // DOM.
                XPathDocument docIn =
                   new XPathDocument(docUri);
                xslTransform(docIn, xslt, foStream);
            }
        }

        // check document element
        [return: MarshalAs(UnmanagedType.U1)]
        private bool parseXmlisFo(XmlDocument xmlDom)
        {
            // A document with no root element has a null DocumentElement, and reading NamespaceURI
            // on it then throws NullReferenceException.
            XmlElement foElement = xmlDom.DocumentElement;

            string TARGET_NS    = "http://www.w3.org/1999/XSL/Format";
            string TARGET_TOP= "root";
            // Both the namespace and the local name must match, and the prefix is ignored: fo:root
            // and x:root bound to the Format namespace both give true, while a root element with
            // no namespace gives false.
            return foElement.NamespaceURI.CompareTo(TARGET_NS) == 0 &&
                foElement.LocalName.CompareTo(TARGET_TOP) == 0;
        }

        private unsafe string ptrToString(sbyte* szStr)
        {
            // The String(sbyte*) constructor reads bytes up to the first zero byte and decodes
            // them with the system's default code page.
            return new String(szStr);
        }

        private void throwDotNetException(int errLevel, int errCode, String msg)
        {
            // Always throws, so this method never returns normally and code after a call to it
            // does not run.
            throw new XfoException(errLevel, errCode, msg);
        }

        private void copyStream(Stream dstStream, Stream srcStream)
        {
            int size;
            // The buffer size only limits how much each Read returns.
            byte[] buf = new byte[4096];

            // The source must support seeking because it is rewound to the start; dstStream is not
            // rewound and receives bytes at its current position.
            srcStream.Position = 0;
            //Copy srcStream to dstStream until srcStream.EOF
            if((size = srcStream.Read(buf, 0, buf.Length)) > 0 ){
                do{
                    dstStream.Write(buf, 0, size);
                }while((size = srcStream.Read(buf, 0, buf.Length))>0);
            }
        }

        private MemoryStream newMemoryStream()
        {
            // Returns a new, empty stream on each call; the DOM overload of xslTransform uses it
            // for its temporary copy.
            return new MemoryStream();
        }
    }
}
