// Stand-in for the web-page collector program's plug-in contract: the host cannot be had here.
using System.Text;

namespace DorvaVik.Plugins
{
    public enum PageType
    {
        Html,
        Reg
    }

    public interface IPlugin
    {
        string Run(string str, string pageurl, PageType pagetype, Encoding encoding, System.Net.CookieCollection cookies);

        System.Collections.Hashtable Run(System.Collections.Hashtable ht, string pageurl, Encoding encoding, System.Net.CookieCollection cookies);
    }
}
