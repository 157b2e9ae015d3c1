using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;

namespace DorvaVik.Plugins
{
    public class Demo:IPlugin
    {
        /// <returns>返回值为html和reg类型时，只返回字符串，不返回错误信息，在这种情况下遇到错误情况，返回源内容</returns>
        public string Run(string str, string pageurl, PageType pagetype, Encoding encoding,System.Net.CookieCollection cookies)
        {
            // Returns the page content unchanged; the page URL, page type, encoding and cookies
            // are not used.
            return str;
        }

        /// <returns>返回值为hashtable类型，出现错误时可加入一项name为_message的项，作为错误信息返回。</returns>
        public System.Collections.Hashtable Run(System.Collections.Hashtable ht, string pageurl, Encoding encoding,System.Net.CookieCollection cookies)
        {
            // These tag names are kept in the output without attributes, and the same list drives
            // the restore loop further down.
            List<string> tags = new List<string>();
            if (ht.ContainsKey("内容"))
            {
                //采集某字段的值
                string value = ht["内容"].ToString();
                // Empty content is returned as is.
                if (string.IsNullOrEmpty(value))
                {
                    return ht;
                }
                tags.Add("div");
                tags.Add("ul");

                tags.Add("dt");
                tags.Add("dl");
                tags.Add("dd");

                tags.Add("table");
                tags.Add("tbody");
                tags.Add("tr");
                tags.Add("td");

                tags.Add("p");

                // Each kept tag is first reduced to a bare tag, then turned into a marker so the
                // later removal of all remaining tags leaves it alone. For example, <DIV
                // class="x"> becomes <div> and then ASDFGHJKLdiv, while </div> becomes
                // ASDFGHJKL/div.
                foreach (var tag in tags)
                {
                    //去除标签的属性
                    value = Regex.Replace(value, "<(/?)" + tag + @"[^>]*?>", "<$1" + tag + ">", RegexOptions.IgnoreCase);

                    //替换无属性的标签
                    value = Regex.Replace(value, "<(/?)" + tag + ">", @"ASDFGHJKL$1" + tag, RegexOptions.IgnoreCase);
                }
                // Matches <br>, <br/> and <br /> in any case; all of them come back as <br>.
                value = Regex.Replace(value, @"<br(\s)?/?>", "QWERTYUIOPB", RegexOptions.IgnoreCase);
                //保留a标签
                #region 

                List<KeyValuePair<string, string>> keyvalues = new List<KeyValuePair<string, string>>();
                // Only links whose inner text holds no further tags are kept.
                Regex myreg = new Regex(@"<a[^>]*?>[^<]*?</a>", RegexOptions.IgnoreCase);
                MatchCollection mymc = myreg.Matches(value);
                
                foreach (Match m in mymc)
                {
                    // Base64 text has no angle brackets, so the swapped-in value survives the tag
                    // removal, and the stored pair lets the restore step swap it back.
                    keyvalues.Add(new KeyValuePair<string, string>(m.Value, base64_encode(m.Value)));
                    // Replace swaps every copy of the same link at once.
                    value = value.Replace(m.Value, base64_encode(m.Value));
                }
                #endregion

                //替换有属性的img标签
                myreg = new Regex(@"<img\s+[^>]*?>", RegexOptions.IgnoreCase);
                mymc = myreg.Matches(value);

                foreach (Match m in mymc)
                {
                    keyvalues.Add(new KeyValuePair<string, string>(m.Value, base64_encode(m.Value)));
                    value = value.Replace(m.Value, base64_encode(m.Value));
                }

                //删除剩余标签
                value = Regex.Replace(value, @"<[^>]*?>", "");//将剩余标签全部替换掉

                #region 还原原有标签

                // Puts the protected links and images back first, then turns the markers back into
                // tags.
                foreach (var v in keyvalues)
                {
                    value = value.Replace(v.Value, v.Key);
                }
                foreach (var tag in tags)
                {
                    // An opening marker never matches a closing one, because the closing marker
                    // has a slash after the prefix.
                    value = value.Replace("ASDFGHJKL" + tag, "<" + tag + ">");
                    value = value.Replace("ASDFGHJKL/" + tag, "</" + tag + ">");
                }
                value = value.Replace("QWERTYUIOPB", "<br>");
                #endregion

                // The cleaned text replaces the field in the same table, which is then returned.
                ht["内容"] = value;
            }
            return ht;
        }

        /// <summary>
        /// Encodes with the system default encoding; null or empty input gives an empty string.
        /// </summary>
        public string base64_encode(string s)
        {
            string r = "";
            if (s != null && s != "")
            {
                r = Convert.ToBase64String(Encoding.Default.GetBytes(s));
            }
            return r;
        }

        public string base64_decode(string s)
        {
            string r = "";
            if (s != null && s != "")
            {
                // Pads the input to a multiple of four, so "QQ" becomes "QQ==" and decodes to "A";
                // a remainder of one drops the last character instead.
                int m = s.Length % 4;
                if (m == 3)
                {
                    s += "=";
                }
                else if (m == 2)
                {
                    s += "==";
                }
                else if (m == 1)
                {
                    s = s.Substring(0, (s.Length - 1));
                }
                r = Encoding.Default.GetString(Convert.FromBase64String(s));
            }
            return r;
        }
    }
}
