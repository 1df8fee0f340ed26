/*
 * Provides a page base class that passes object arguments between pages through PageManager and
 * keeps PageManager's page list in step with navigation. GoToPage stores a BasePageArg under a
 * generated id and appends that id to the target URL. On a New arrival, the target page registers
 * itself, takes the argument out once, optionally pops the previous page and calls OnPageIn.
 * Leaving by Back removes the page from the list and calls OnPageOut, while leaving forward calls
 * OnPageForward; subclasses override these virtual hooks.
 */
using System;
using System.Windows.Controls;
using System.Windows.Navigation;
using Microsoft.Phone.Controls;
using GaltaVik.Resource.@string;
using System.Windows;
using System.IO.IsolatedStorage;

namespace GaltaVik.UI.Util
{
    public class QuitException : Exception
    {
        public QuitException()
            : base()
        {
        }
         
    }
    /// <summary>
    /// Carries the caller's data, plus a flag telling the target page to drop the page it came from
    /// once it has arrived.
    /// </summary>
    public class BasePageArg
    {
        public object[] UserData { get; set; }
        public Boolean IsRemoveLastPage { get; set; }
    }
    public class BasePage : PhoneApplicationPage
    {
        /// <summary>
        /// Starts true and is cleared on the first departure, so a Back arrival on an instance that
        /// has never left skips OnPageBack.
        /// </summary>
        private bool isBackFromTombstone = true;

        public BasePage()
        {
            this.Loaded += new RoutedEventHandler(BasePage_Loaded);
            this.Unloaded += new RoutedEventHandler(BasePage_Unloaded);
        }

        ~BasePage()
        {
        }

        void BasePage_Unloaded(object sender, RoutedEventArgs e)
        {
        }

        void BasePage_Loaded(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// The arguments are stored in PageManager, and only their id goes in the URL. The url must
        /// not already hold a query string, because a second "?" is appended. If navigation throws,
        /// the argument is dropped and the exception is passed on to the caller.
        /// </summary>
        public void GoToPage(string url, object[] arg, bool isRemoveMe = false)
        {
            string requestUrl = url;
            BasePageArg basePageArg = new BasePageArg();
            basePageArg.IsRemoveLastPage = isRemoveMe;
            basePageArg.UserData = arg;

            string argId = PageManager.PutArg(basePageArg);
            // For url "/Page2.xaml" and id 5 this yields "/Page2.xaml?ARGID=5".
            requestUrl += string.Format("?{0}={1}", PageManager.ArgPre, argId);

            try
            {
                this.NavigationService.Navigate(new Uri(requestUrl, UriKind.Relative));
            }
            catch (Exception e)
            {
                PageManager.GetArgOnce(argId);
                throw;
             }
         }


        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
            // Called for its side effect of creating the PageManager, which hooks the root frame
            // on first use.
            PageManager.getInstance();
            
            base.OnNavigatedTo(e);

            if (e.NavigationMode == NavigationMode.Back)
            {
                if (this.isBackFromTombstone)
                {
                    //继续压栈
                    return;
                }
                OnPageBack();
            }
            else if (e.NavigationMode == NavigationMode.New)
            {
                // Registering first matters: PopPage removes the second-to-last list entry, and
                // that entry is the previous page only once this page has been appended.
                PageManager.getInstance().Add(this);

                // The stored argument is removed as it is read, so a second read with the same id
                // returns null.
                BasePageArg basePageArg = PageManager.GetArgOnce(this) as BasePageArg;
                object[] arg = null;
                if (basePageArg != null)
                {
                    arg = basePageArg.UserData;
                    if (basePageArg.IsRemoveLastPage)
                    {
                        PageManager.getInstance().PopPage();
                    }
                }
                OnPageIn(arg);

                PageManager.getInstance().DumpPageStack();
             }
        }

        protected override void OnNavigatedFrom(NavigationEventArgs e)
        {
            // Cleared on every departure, so a later Back return to this same instance runs
            // OnPageBack.
            this.isBackFromTombstone = false;
            if (e.NavigationMode == NavigationMode.Back)
            {

                // RemovePage acts only when this page is the last list entry; otherwise the list
                // stays as it is.
                PageManager.getInstance().RemovePage(this);

                base.OnNavigatedFrom(e);
                
                //退栈时做一下操作
                OnPageOut();
            }
            else if (e.NavigationMode == NavigationMode.New)
            {
                OnPageForward(e.Uri);
            }
        }

        protected virtual void OnPageIn(Object[] obj)
        {

        }
        protected virtual void OnPageOut()
        {

        }
        protected virtual void OnPageForward(Uri targetPage)
        {

        }

        protected virtual void OnPageBack()
        {

        }
        /// <summary>
        /// Lets PageManager run the OnPageOut hook for pages it discards without a Back navigation.
        /// </summary>
        public void DoPageDestory()
        {
            this.OnPageOut();
        }

        public void GoBack()
        {
            // Does nothing when there is no back entry, and an exception thrown by GoBack is
            // caught and not passed on.
            if (NavigationService.CanGoBack)
            {
                try
                {
                    NavigationService.GoBack();

                }
                catch (Exception ex)
                {

                }
            }
        }
    }
}
