/*
 * Pages that record each BasePage hook call in one static log. Only the class name differs between
 * them, and that name is what each entry records.
 */
using System;
using System.Collections.Generic;
using GaltaVik.UI.Util;

namespace justtest.Tests.Pages
{
    /// <summary>
    /// Writes down what BasePage hands to its hooks, for the navigation test.
    /// </summary>
    public class TestPage : BasePage
    {
        /// <summary>
        /// The log is shared by every page and every test, which is why test parallelization is
        /// turned off.
        /// </summary>
        public static readonly List<string> Log = new List<string>();

        protected override void OnPageIn(Object[] obj)
        {
            // Null arguments log as "-", and others are joined with commas, so { "a", 1 } gives
            // "PageA in a,1".
            Log.Add(GetType().Name + " in " + (obj == null ? "-" : string.Join(",", obj)));
        }

        protected override void OnPageOut()
        {
            Log.Add(GetType().Name + " out");
        }

        protected override void OnPageBack()
        {
            Log.Add(GetType().Name + " back");
        }
    }

    public class MainPage : TestPage
    {
    }

    public class PageA : TestPage
    {
    }

    public class PageB : TestPage
    {
    }
}
