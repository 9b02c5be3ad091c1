// Stand-in for mshtml (Microsoft HTML Object Library): the document model of Internet Explorer's pages, part of
// a host program. A plain stand-in: it only declares the members that mini calls (TistoryApiPanel on the IE
// login page, 성경 on its WebBrowser page), so that mini builds. A collection's item comes back as dynamic, as
// with embedded interop types, because the callers take it straight into an IHTMLElement.
using System.Collections;

namespace mshtml
{
    /// <summary>An element of a page.</summary>
    public interface IHTMLElement
    {
        string innerText { get; }
        void setAttribute(string strAttributeName, object AttributeValue, int lFlags);
        void click();
    }

    /// <summary>Elements found in a page; enumerating it gives the IHTMLElement objects.</summary>
    public interface IHTMLElementCollection : IEnumerable
    {
        /// <summary>The element named name (or the index-th of those so named); with name missing, the index-th element.</summary>
        dynamic item(object name, object index);
    }

    /// <summary>A page, looked up by the name attribute of its elements.</summary>
    public interface IHTMLDocument3
    {
        IHTMLElementCollection getElementsByName(string v);
    }

    /// <summary>A page, looked up by the tag of its elements.</summary>
    public interface HTMLDocument
    {
        IHTMLElementCollection getElementsByTagName(string v);
    }
}
