// Stand-in for a web renderer control (not served). It renders no HTML: it shows the text of the
// HTML it is given. It never navigates, so NavigationStarting is never raised.
using System;
using System.Net;
using System.Text.RegularExpressions;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Media;
using WebViewCore.Events;

namespace AvaloniaWebView
{
    public class WebView : ContentControl
    {
        public static readonly StyledProperty<string?> HtmlContentProperty =
            AvaloniaProperty.Register<WebView, string?>(nameof(HtmlContent));

        private readonly TextBlock text = new TextBlock { TextWrapping = TextWrapping.Wrap };

        public WebView()
        {
            this.Content = new ScrollViewer { Content = this.text };
        }

        public event EventHandler<WebViewUrlLoadingEventArg>? NavigationStarting;

        public string? HtmlContent
        {
            get => this.GetValue(HtmlContentProperty);
            set => this.SetValue(HtmlContentProperty, value);
        }

        /// <summary>The text the control shows.</summary>
        public string? Text => this.text.Text;

        protected override void OnPropertyChanged(AvaloniaPropertyChangedEventArgs change)
        {
            base.OnPropertyChanged(change);
            if (change.Property == HtmlContentProperty)
            {
                string html = change.GetNewValue<string?>() ?? string.Empty;
                html = Regex.Replace(html, @"<(script|style|head)[^>]*>.*?</\1>", string.Empty, RegexOptions.Singleline | RegexOptions.IgnoreCase);
                html = Regex.Replace(html, @"<br\s*/?>|</p>|</div>|</tr>", "\n", RegexOptions.IgnoreCase);
                // Unlike a real web view, the stub shows plain text: "<p>a &amp; b</p><br>c"
                // becomes "<p>a &amp; b", two newlines, "c" after the break step, then "a & b",
                // two newlines, "c" here.
                this.text.Text = WebUtility.HtmlDecode(Regex.Replace(html, "<[^>]+>", string.Empty)).Trim();
            }
        }
    }
}

namespace WebViewCore.Events
{
    public class WebViewUrlLoadingEventArg : EventArgs
    {
        public object? RawArgs { get; set; }

        public bool Cancel { get; set; }

        public Uri? Url { get; set; }
    }
}
