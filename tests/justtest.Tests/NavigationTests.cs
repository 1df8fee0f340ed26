/*
 * Walks the PageManager and BasePage navigation through a set of logging test pages. Each step
 * navigates, then compares the hooks the pages logged and the manager's page count against the
 * step before. The manager's base count is read once at the start, and every later count is
 * checked against it.
 */
using System;
using GaltaVik.UI.Util;
using justtest.Tests.Pages;
using Microsoft.Phone.Controls;
using PhoneConsole;
using Xunit;

namespace justtest.Tests
{
    public class NavigationTests
    {
        /// <summary>
        /// A component path into the test assembly, so the Pages folder's pages are the ones
        /// loaded.
        /// </summary>
        private const string PagesUrl = "/justtest.Tests;component/Pages/";

        [Fact]
        public void PagesPassArgumentsAndKeepThePageListInStepWithTheBackStack()
        {
            App app = null;
            Phone phone = new Phone(() => app = new App());
            PhoneApplicationFrame frame = app.RootFrame;
            phone.Run(() =>
            {
                frame.Navigate(new Uri(PagesUrl + "MainPage.xaml", UriKind.Relative));
                Expect("MainPage in -");
                PageManager manager = PageManager.getInstance();
                int count = manager.GetPageCount();

                Current(frame).GoToPage(PagesUrl + "PageA.xaml", new object[] { "a", 1 });
                Expect("PageA in a,1");
                // Arguments are handed over once: after PageA received them, none are left under
                // its id.
                Assert.Null(PageManager.GetArgOnce(Current(frame)));
                Assert.Equal(count + 1, manager.GetPageCount());

                // With the third argument true, PageB replaces PageA, so the count stays at count
                // + 1.
                Current(frame).GoToPage(PagesUrl + "PageB.xaml", new object[] { "b" }, true);
                Expect("PageA out", "PageB in b");
                Assert.Equal(count + 1, manager.GetPageCount());

                Current(frame).GoToPage(PagesUrl + "PageA.xaml", null);
                Current(frame).GoBack();
                // Going back from the new PageA lands on PageB, which gets OnPageBack instead of
                // OnPageIn.
                Expect("PageA in -", "PageA out", "PageB back");
                Assert.IsType<PageB>(frame.Content);

                Current(frame).GoToPage(PagesUrl + "PageA.xaml", null);
                manager.ClearStackToChatPage();
                // Pages are left from the top down until MainPage is reached again, and the count
                // returns to its starting value.
                Expect("PageA in -", "PageB out", "PageA out", "MainPage back");
                Assert.IsType<Pages.MainPage>(frame.Content);
                Assert.Equal(count, manager.GetPageCount());

                Current(frame).GoToPage(PagesUrl + "PageA.xaml", null);
                manager.PopAllPages();
                Expect("PageA in -", "MainPage out");
                // After PopAllPages the count is 0, yet basePageList still holds one page.
                Assert.Equal(0, manager.GetPageCount());
                Assert.Single(manager.basePageList);

                // PutArg hands out ids one at a time, so the next id is the one the failing
                // navigation gets.
                int failedArgId = int.Parse(PageManager.PutArg(null)) + 1;
                Assert.Throws<UriFormatException>(() => Current(frame).GoToPage("http://example.com/PageA.xaml", new object[] { "c" }));
                // The absolute Uri throws, and no argument is left behind under that id; PageA
                // stays shown.
                Assert.Null(PageManager.GetArgOnce(failedArgId.ToString()));
                Assert.IsType<PageA>(frame.Content);
            });
        }

        private static BasePage Current(PhoneApplicationFrame frame)
        {
            return (BasePage)frame.Content;
        }

        private static void Expect(params string[] entries)
        {
            // Comparing the whole log and then clearing it lets each step check only its own hook
            // calls.
            Assert.Equal(entries, TestPage.Log);
            TestPage.Log.Clear();
        }
    }
}
