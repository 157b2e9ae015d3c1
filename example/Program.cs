// Does the collector's part: page stage, then field stage on "内容".
using System;
using System.Collections;
using System.Net;
using System.Text;
using DorvaVik.Plugins;

IPlugin plugin = new Demo();
string url = args.Length > 0 ? args[0] : "";
Hashtable ht = new Hashtable();
// The page-stage result is stored under "内容" because the field stage reads that key.
ht["内容"] = plugin.Run(Console.In.ReadToEnd(), url, PageType.Html, Encoding.UTF8, new CookieCollection());
Console.WriteLine(plugin.Run(ht, url, Encoding.UTF8, new CookieCollection())["内容"]);
