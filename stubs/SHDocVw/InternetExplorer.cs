// Stand-in for SHDocVw (Microsoft Internet Controls): Internet Explorer, a host program that mini drives
// through COM ("InternetExplorer.Application"). A plain stand-in: it only declares the members that mini
// calls (Void.miniWindow, TistoryApiPanel), so that mini builds; the window and its pages are IE's own.
namespace SHDocVw
{
    /// <summary>DocumentComplete: a page (pDisp, the frame or the window) has loaded the address URL.</summary>
    public delegate void DWebBrowserEvents2_DocumentCompleteEventHandler(object pDisp, ref object URL);

    /// <summary>OnQuit: the Internet Explorer window is closing.</summary>
    public delegate void DWebBrowserEvents2_OnQuitEventHandler();

    /// <summary>An Internet Explorer window.</summary>
    public interface InternetExplorer
    {
        // 창
        bool Visible { get; set; }
        bool MenuBar { get; set; }
        int ToolBar { get; set; }
        bool StatusBar { get; set; }
        bool AddressBar { get; set; }
        bool Resizable { get; set; }
        int Left { get; set; }
        int Top { get; set; }
        int Width { get; set; }
        int Height { get; set; }

        // 페이지
        /// <summary>Address of the page shown.</summary>
        string LocationURL { get; }
        /// <summary>Title of the page shown.</summary>
        string LocationName { get; }
        /// <summary>Document model of the page shown (an mshtml document).</summary>
        object Document { get; }

        void Navigate(string URL);
        void Quit();

        event DWebBrowserEvents2_DocumentCompleteEventHandler DocumentComplete;
        event DWebBrowserEvents2_OnQuitEventHandler OnQuit;
    }
}
