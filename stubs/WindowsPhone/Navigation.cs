// Stands in for the Windows Phone runtime (System.Windows.Navigation): what a page and the frame
// hand each other on a navigation. The frame itself is Microsoft.Phone.Controls.PhoneApplicationFrame.

using System.Collections.Generic;
using Microsoft.Phone.Controls;

namespace System.Windows.Navigation
{
    /// <summary>
    /// Only New and Back exist in this stub; the platform's NavigationMode also has Forward and
    /// Refresh.
    /// </summary>
    public enum NavigationMode
    {
        New,
        Back
    }

    public class NavigationEventArgs : EventArgs
    {
        internal NavigationEventArgs(Uri uri, NavigationMode navigationMode)
        {
            Uri = uri;
            NavigationMode = navigationMode;
        }

        public Uri Uri { get; private set; }
        public NavigationMode NavigationMode { get; private set; }
    }

    public class NavigationFailedEventArgs : EventArgs
    {
        internal NavigationFailedEventArgs(Uri uri, Exception exception)
        {
            Uri = uri;
            Exception = exception;
        }

        public Uri Uri { get; private set; }
        public Exception Exception { get; private set; }
        public bool Handled { get; set; }
    }

    public class JournalEntry
    {
        internal readonly PhoneApplicationPage Page;

        internal JournalEntry(Uri source, PhoneApplicationPage page)
        {
            Source = source;
            Page = page;
        }

        public Uri Source { get; private set; }
    }

    public class NavigationContext
    {
        /// <summary>
        /// The query of the URI that the page was reached by, unescaped: "?a=1&amp;b" gives a = 1, b = "".
        /// </summary>
        internal NavigationContext(Uri source)
        {
            QueryString = new Dictionary<string, string>();
            string uri = source.OriginalString;
            int query = uri.IndexOf('?');
            if (query < 0)
            {
                return;
            }
            foreach (string pair in uri.Substring(query + 1).Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string[] keyValue = pair.Split(new[] { '=' }, 2);
                QueryString[Uri.UnescapeDataString(keyValue[0])] = keyValue.Length > 1 ? Uri.UnescapeDataString(keyValue[1]) : "";
            }
        }

        public IDictionary<string, string> QueryString { get; private set; }
    }

    /// <summary>
    /// A page's way to its frame.
    /// </summary>
    public class NavigationService
    {
        private readonly PhoneApplicationFrame frame;

        internal NavigationService(PhoneApplicationFrame frame)
        {
            this.frame = frame;
        }

        public bool CanGoBack
        {
            get { return frame.CanGoBack; }
        }

        public bool Navigate(Uri source)
        {
            // Here the frame shows the new page and calls OnNavigatedTo before this returns,
            // whereas on the phone navigation is asynchronous and finishes after the call.
            return frame.Navigate(source);
        }

        public void GoBack()
        {
            frame.GoBack();
        }
    }
}
