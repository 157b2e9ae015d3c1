/*
 * These xUnit tests drive Demo only through the IPlugin contract, except the last, which calls its
 * base64 helpers directly. They check that the page stage returns the page unchanged and that the
 * field stage cleans only the "内容" entry, leaving other keys alone. They also check that base64
 * decoding accepts input of an irregular length.
 */
using System.Collections;
using System.Net;
using System.Text;
using Xunit;

namespace DorvaVik.Plugins.Tests
{
    public class DemoTests
    {
        IPlugin plugin = new Demo();

        /// <summary>
        /// Runs the field stage with a fixed URL, UTF-8 and an empty cookie set.
        /// </summary>
        Hashtable Field(Hashtable ht)
        {
            return plugin.Run(ht, "http://localhost/page", Encoding.UTF8, new CookieCollection());
        }

        [Fact]
        public void PageStageReturnsPage()
        {
            string page = "<div class=\"x\"><span>Hi</span></div>";
            Assert.Equal(page, plugin.Run(page, "http://localhost/page", PageType.Html, Encoding.UTF8, new CookieCollection()));
        }

        [Fact]
        public void FieldStageCleansContent()
        {
            Hashtable ht = new Hashtable();
            ht["内容"] = "<div class=\"x\"><p style=\"a\">A<span>B</span><font color=\"red\">C</font></p><script>go()</script>"
                + "<table border=\"1\"><tr><td class=\"c\">D<br/>E<br />F</td></tr></table><a href=\"/a\">link</a><img src=\"/i.png\"></div>";
            // The expected result drops the attributes on div, p, table and td. It removes the
            // span, font and script tags but keeps their text, writes both br forms as <br>, and
            // leaves a and img as they are.
            Assert.Equal("<div><p>ABC</p>go()<table><tr><td>D<br>E<br>F</td></tr></table><a href=\"/a\">link</a><img src=\"/i.png\"></div>",
                Field(ht)["内容"]);
        }

        [Fact]
        public void FieldStageLeavesMissingOrEmptyContent()
        {
            Hashtable none = new Hashtable();
            none["标题"] = "<b>t</b>";
            Hashtable empty = new Hashtable();
            empty["内容"] = "";
            Assert.Equal("<b>t</b>", Field(none)["标题"]);
            // An absent "内容" key must stay absent, not be added as empty.
            Assert.False(none.ContainsKey("内容"));
            Assert.Equal("", Field(empty)["内容"]);
        }

        [Fact]
        public void Base64RoundTripsAndFixesLength()
        {
            Demo demo = new Demo();
            Assert.Equal("内容 a", demo.base64_decode(demo.base64_encode("内容 a")));
            // Unpadded input decodes as if it were padded. In "YWJjZ", five characters, the extra
            // trailing character is dropped and the result is "abc".
            Assert.Equal("ab", demo.base64_decode("YWI"));
            Assert.Equal("a", demo.base64_decode("YQ"));
            Assert.Equal("abc", demo.base64_decode("YWJjZ"));
            Assert.Equal("", demo.base64_encode(""));
            Assert.Equal("", demo.base64_decode(""));
        }
    }
}
