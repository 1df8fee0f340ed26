// Stands in for the Windows Phone runtime (Microsoft.Phone): the page, the frame that navigates
// between pages, and the application service whose lifetime events the phone raises.

using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using System.Xml.Linq;

namespace Microsoft.Phone.Controls
{
    public class PhoneApplicationPage : ContentControl
    {
        public NavigationService NavigationService { get; internal set; }
        public NavigationContext NavigationContext { get; internal set; }

        protected internal virtual void OnNavigatedTo(NavigationEventArgs e)
        {
        }

        protected internal virtual void OnNavigatedFrom(NavigationEventArgs e)
        {
        }
    }

    /// <summary>
    /// Shows one page at a time as its Content, and keeps the pages left on its back stack.
    /// </summary>
    public class PhoneApplicationFrame : ContentControl
    {
        /// <summary>
        /// The frame that the phone navigates to the app's first page: the last one created.
        /// </summary>
        internal static PhoneApplicationFrame Latest;

        private readonly List<JournalEntry> backStack = new List<JournalEntry>();
        private readonly NavigationService navigationService;
        private Uri source;

        public PhoneApplicationFrame()
        {
            navigationService = new NavigationService(this);
            Latest = this;
        }

        public event EventHandler<NavigationEventArgs> Navigated;
        public event EventHandler<NavigationFailedEventArgs> NavigationFailed;

        /// <summary>
        /// Newest first.
        /// </summary>
        public IEnumerable<JournalEntry> BackStack
        {
            get { return backStack; }
        }

        public bool CanGoBack
        {
            get { return backStack.Count > 0; }
        }

        /// <summary>
        /// Creates the page class that the XAML at the URI names by x:Class (in the app's assembly,
        /// or the one that a "/Assembly;component/Path.xaml" URI names). A URI with no page raises
        /// NavigationFailed and gives false.
        /// </summary>
        public bool Navigate(Uri source)
        {
            PhoneApplicationPage page;
            try
            {
                Assembly assembly = Application.Current.GetType().Assembly;
                XElement root = Xaml.Read(source, ref assembly);
                page = (PhoneApplicationPage)Activator.CreateInstance(assembly.GetType(Xaml.ClassName(root), true));
            }
            catch (Exception ex)
            {
                if (NavigationFailed != null)
                {
                    NavigationFailed(this, new NavigationFailedEventArgs(source, ex));
                }
                return false;
            }
            page.NavigationService = navigationService;
            page.NavigationContext = new NavigationContext(source);
            if (Content != null)
            {
                backStack.Insert(0, new JournalEntry(this.source, (PhoneApplicationPage)Content));
            }
            Show(page, source, NavigationMode.New);
            return true;
        }

        /// <summary>
        /// Returns to the same page instance that was left.
        /// </summary>
        public void GoBack()
        {
            JournalEntry entry = RemoveBackEntry();
            Show(entry.Page, entry.Source, NavigationMode.Back);
        }

        public JournalEntry RemoveBackEntry()
        {
            if (backStack.Count == 0)
            {
                throw new InvalidOperationException("The back stack is empty.");
            }
            JournalEntry entry = backStack[0];
            backStack.RemoveAt(0);
            return entry;
        }

        private void Show(PhoneApplicationPage page, Uri source, NavigationMode mode)
        {
            PhoneApplicationPage left = Content as PhoneApplicationPage;
            Content = page;
            this.source = source;

            NavigationEventArgs e = new NavigationEventArgs(source, mode);
            if (Navigated != null)
            {
                Navigated(this, e);
            }
            if (left != null)
            {
                left.OnNavigatedFrom(e);
                left.RaiseLoaded(false);
            }
            page.OnNavigatedTo(e);
            page.RaiseLoaded(true);
        }
    }
}

namespace Microsoft.Phone.Shell
{
    public enum IdleDetectionMode
    {
        Enabled,
        Disabled
    }

    public class LaunchingEventArgs : EventArgs
    {
    }

    public class ClosingEventArgs : EventArgs
    {
    }

    public class ActivatedEventArgs : EventArgs
    {
    }

    public class DeactivatedEventArgs : EventArgs
    {
    }

    /// <summary>
    /// Created by the app's XAML among its ApplicationLifetimeObjects. This phone neither
    /// deactivates nor reactivates an app, so Activated and Deactivated are never raised.
    /// </summary>
    public class PhoneApplicationService
    {
        public PhoneApplicationService()
        {
            Current = this;
        }

        public static PhoneApplicationService Current { get; private set; }

        public IdleDetectionMode UserIdleDetectionMode { get; set; }

        public event EventHandler<LaunchingEventArgs> Launching;
        public event EventHandler<ClosingEventArgs> Closing;
#pragma warning disable 67
        public event EventHandler<ActivatedEventArgs> Activated;
        public event EventHandler<DeactivatedEventArgs> Deactivated;
#pragma warning restore 67

        internal void RaiseLaunching()
        {
            if (Launching != null)
            {
                Launching(this, new LaunchingEventArgs());
            }
        }

        internal void RaiseClosing()
        {
            if (Closing != null)
            {
                Closing(this, new ClosingEventArgs());
            }
        }
    }
}
