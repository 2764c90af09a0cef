// Stand-in for the WebView plug-in's sample callback WebViewCallbackTest, namespace WebView (the
// plug-in is not available here): the object the web view would report page events to. The game
// only creates it.
namespace WebView
{
    public class WebViewCallbackTest
    {
        public WebViewCallbackTest() { }
    }
}
