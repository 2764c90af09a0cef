// Stand-in for the WebView plug-in's WebViewBehavior, namespace WebView (the phone's native web
// view is not available here): keeps whether the web view overlay would be shown and the page it
// would show.
using UnityEngine;

namespace WebView
{
    public class WebViewBehavior : MonoBehaviour
    {
        bool mVisible;

        /// <summary>Shows or hides the web view overlay.</summary>
        public void SetVisibility(bool visibility)
        {
            mVisible = visibility;
        }
    }
}
