/*
 * PageManager
 * 管理页面入栈/出栈
 */

using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Navigation;
using System.Windows.Controls;

using Microsoft.Phone.Controls;
using justtest;

namespace GaltaVik.UI.Util
{
    /// <summary>
    /// A singleton that mirrors the frame's back stack in basePageList, oldest first with the
    /// current page last. It also holds navigation arguments in a static dictionary keyed by ArgPre
    /// plus a counter id. BasePage appends to the list on New arrivals and trims it on Back
    /// departures, and the Pop and Clear methods trim both the list and the frame's back entries.
    /// </summary>
    public class PageManager
    {
        private const string TAG = "PageManager";
        public const string ArgPre = "ARGID";

        private static PageManager mMgr;

        public List<BasePage> basePageList = new List<BasePage>();
        private PhoneApplicationFrame mRootFrame;

        #region Arg Funcs
        private static object argLock = new object();
        /// <summary>
        /// Incremented under argLock, so ids run 1, 2, 3 and onward for the life of the process.
        /// </summary>
        private static int argId = 0;
        private static Dictionary<string, object> ArgDic = new Dictionary<string, object>();

        private static string GenArgID()
        {
            int id;
            lock(argLock)
            {
                argId++;
                id = argId;
            }
            return id.ToString();
        }

        public static object GetArgOnce(string id)
        {
            // Dictionary keys carry the ARGID prefix, while the id in the URL does not, so id "7"
            // is looked up as "ARGID7". An unknown or already-taken id returns null.
            if (!ArgDic.ContainsKey(ArgPre + id))
                return null;

            object o = ArgDic[ArgPre + id];
            ArgDic[ArgPre + id] = null;
            ArgDic.Remove(ArgPre + id);

            return o;
        }

        /// <summary>
        /// Returns null when the page's query string has no ARGID parameter.
        /// </summary>
        public static object GetArgOnce(PhoneApplicationPage page)
        {
            object o = null;
            var dic = page.NavigationContext.QueryString;
            if (dic.ContainsKey(ArgPre))
            {
                o = GetArgOnce(dic[ArgPre]);
            }

            return o;
        }

        public static string PutArg(object obj)
        {
            string id = GenArgID();
            ArgDic[ArgPre + id] = obj;

            return id;
        }
        #endregion
        
        #region Instance Functions

        /// <summary>
        /// Returns the cached manager, or builds one from Application.Current.RootVisual on the
        /// first call. Any exception is swallowed and null is returned. If the root visual is not
        /// yet a PhoneApplicationFrame, the constructor fails on the null frame, mMgr stays null
        /// and the next call tries again.
        /// </summary>
        public static PageManager getInstance()
        {
            if (mMgr != null)
            {
                return mMgr;
            }

            PhoneApplicationFrame rootFrame = null;
            try
            {
                rootFrame = Application.Current.RootVisual as PhoneApplicationFrame;
                mMgr = new PageManager(rootFrame);
            }
            catch (Exception e)
            {

            }

            return mMgr;
        }
        

        private PageManager(PhoneApplicationFrame RootFrame)
        {
            mRootFrame = RootFrame;
            // Each frame navigation queues FrameNavigated on the dispatcher, so it runs after the
            // Navigated handlers have returned.
            RootFrame.Navigated += delegate(object sender, NavigationEventArgs e)
            {
                RootFrame.Dispatcher.BeginInvoke(
                    new Action(
                        () => 
                        {
                            FrameNavigated();
                        }
                    )
                );
            };
        }

        private void FrameNavigated()
        {
        }

        public void PopPage()
        {
            // 只有点击跳转，才会产生回退项
            if (mRootFrame.BackStack.Count() > 0)
            {
                try
                {
                    // A failing RemoveBackEntry is ignored, and the list entry below is still
                    // removed.
                    mRootFrame.RemoveBackEntry();
                }catch(Exception e)
                {
                }

                // Removes the page below the current one: with [A, B, C], B gets OnPageOut,
                // leaving [A, C]. With fewer than two entries, only the back entry is removed.
                if (basePageList.Count >= 2)
                {
                    BasePage basepage = basePageList[basePageList.Count - 2];
                    basepage.DoPageDestory();
                    basePageList.RemoveAt(basePageList.Count - 2);
                }
            }
        }

        /// <summary>
        /// 弹出所有页面
        /// </summary>
        public void PopAllPages(bool IsRemoveBackEntry = true)
        {
            // Counted before the loop because each RemoveBackEntry shortens BackStack.
            int backEntryCount = mRootFrame.BackStack.Count();

            if (IsRemoveBackEntry)
            {
                for (int i = 0; i < backEntryCount; i++)
                {
                    mRootFrame.RemoveBackEntry();
                }
            }
            
            // Walks down from the second-to-last index, so every page except the current one gets
            // OnPageOut and is removed; for example, [A, B, C] becomes [C].
            for (int i = basePageList.Count - 2; i >= 0; i--)
            {
                BasePage basePage = basePageList[i];
                basePage.DoPageDestory();
                basePageList.RemoveAt(i);
            }
        }

        public void ClearStackToChatPage()
        {
            // Returns unchanged when there is no back entry, no page below the current one, or the
            // current page is already MainPage.
            if (mRootFrame.BackStack.Count() <= 0)
            {
                return ;
            }
            if (basePageList.Count <= 1)
            {
                return;
            }
            if (basePageList[basePageList.Count - 1].GetType().Name == "MainPage")
            {
                return;
            }
            // Discards pages above the nearest MainPage below the current page, removing one back
            // entry per page, then goes back. For example, [MainPage, X, Y, Z] removes Y and X and
            // leaves [MainPage, Z], and Z's GoBack returns to MainPage. With no MainPage in the
            // list, every page below the current one is removed.
            for (int i = basePageList.Count - 2; i >= 0; i--)
            {
                BasePage basePage = basePageList[i];
                if (basePage.GetType().Name == "MainPage")
                    break;
                mRootFrame.RemoveBackEntry();
                basePage.DoPageDestory();
                basePageList.RemoveAt(i);
            }
            basePageList[basePageList.Count - 1].GoBack();
        }

        public int GetPageCount()
        {
            return mRootFrame.BackStack.Count();
        }

        public void TestCode()
        {
            var collect = mRootFrame.BackStack;
            foreach (var item in collect)
            {
                var item1 = item.Source;
            }
        }

        public void Add(BasePage basePage)
        {
            if (basePage == null)
            {
                return;
            }
            basePageList.Add(basePage);
        }

        public void RemovePage(BasePage basePage) 
        {
            if (basePage == null)
            {
                return;
            }

            if (basePageList.Count <= 0)
            {
                return;
            }

            // Only the top entry may be removed; for any other page the list is left unchanged.
            BasePage lastPage = basePageList[basePageList.Count - 1];
            if (lastPage != basePage)
            {
                DumpPageStack();
                return;
            }
            basePageList.RemoveAt(basePageList.Count - 1);
        }

        public void DumpPageStack() 
        {
            string pages = "";
            // Builds type names joined by commas, such as "MainPage,Page2,".
            foreach (BasePage basePage in basePageList)
            {
                pages += basePage.GetType().Name + ",";
            }
        }

        public static bool IsTalkingToUser(string username)
        {
            return false;
        }
        #endregion
    }
}
