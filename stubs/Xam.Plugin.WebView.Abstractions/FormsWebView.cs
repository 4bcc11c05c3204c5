// Stand-in for the FormsWebView of the web view plug-in, which no registry serves here. It is a web
// view with no browser: it keeps what the pages hand it (source, scripts, local callbacks), and
// whoever plays the browser raises its navigation events and calls its callbacks.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xam.Plugin.WebView.Abstractions.Delegates;
using Xam.Plugin.WebView.Abstractions.Enumerations;
using Xamarin.Forms;

namespace Xam.Plugin.WebView.Abstractions
{
    public class FormsWebView : View
    {
        private readonly Dictionary<string, Action<string>> callbacks = new Dictionary<string, Action<string>>();
        private readonly List<string> scripts = new List<string>();

        public WebViewContentType ContentType { get; set; }

        public string Source { get; set; }

        public event EventHandler<DecisionHandlerDelegate> OnNavigationStarted;

        public event EventHandler<string> OnNavigationCompleted;

        public void AddLocalCallback(string functionName, Action<string> action) => callbacks[functionName] = action;

        public Task<string> InjectJavascriptAsync(string js)
        {
            lock (scripts)
            {
                scripts.Add(js);
            }
            return Task.FromResult<string>(null);
        }

        #region The browser's side

        public IReadOnlyList<string> ScriptsInjetados
        {
            get
            {
                lock (scripts)
                {
                    return scripts.ToArray();
                }
            }
        }

        public void IniciaNavegacao(string uri) => OnNavigationStarted?.Invoke(this, new DecisionHandlerDelegate { Uri = uri });

        public void ConcluiNavegacao(string uri) => OnNavigationCompleted?.Invoke(this, uri);

        public void ChamaCallbackLocal(string functionName, string data) => callbacks[functionName](data);

        #endregion
    }
}

namespace Xam.Plugin.WebView.Abstractions.Delegates
{
    public class DecisionHandlerDelegate
    {
        public string Uri { get; set; }
    }
}

namespace Xam.Plugin.WebView.Abstractions.Enumerations
{
    public enum WebViewContentType
    {
        Internet,
        Url
    }
}
