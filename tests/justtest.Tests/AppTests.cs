/*
 * Starts the app on a Phone and checks it from outside: startup puts MainPage in the root frame
 * and registers the shared strings, and a round of the tap game scores each half of the screen.
 * The round test drives the app only by text commands and reads the screen back one line per
 * element, polling while the app's timers move the round on.
 */
using System;
using System.Diagnostics;
using System.Threading;
using GaltaVik.Resource.@string;
using PhoneConsole;
using Xunit;

// The phone has one UI thread and the app's state is static, as on a phone: one app runs at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace justtest.Tests
{
    public class AppTests
    {
        [Fact]
        public void StartShowsMainPageInTheRootFrame()
        {
            App app = null;
            // The asserts rely on Phone running the factory before its constructor returns, which
            // is what sets app.
            new Phone(() => app = new App());

            Assert.IsType<MainPage>(app.RootFrame.Content);
            Assert.Same(app.RootFrame, app.RootVisual);
            Assert.Same(StringsWrap.GetInstance(), app.Resources["strings"]);
        }

        [Fact]
        public void StringsComeFromTheResources()
        {
            new Phone(() => new App());

            Assert.Equal("HelloWorld", StringsWrap.GetStringByKey("hello"));
            // A null key gives an empty string, not an exception.
            Assert.Equal("", StringsWrap.GetStringByKey(null));
            Assert.Equal("Start!", StringsWrap.GetInstance().start);
        }

        [Fact]
        public void ARoundCountsEachPlayersTapsAndShowsTheWinner()
        {
            Phone phone = new Phone(() => new App());

            // A tap before Start must leave the screen readable, with the score line still there.
            phone.Do("tap 240 300");
            Assert.Contains("txtP1Score", Show(phone));
            phone.Do("click btnStart");
            string[] shown = Show(phone);
            Assert.Contains("txtP1Score 3", shown);
            Assert.Contains("txtP2Score 3", shown);

            // Right after Start both boxes read 3, so taps are sent only once the timers bring
            // player 1's box to 0.
            WaitFor(phone, "txtP1Score 0");
            // Three taps at Y 300 for player 1, one at Y 700 for player 2 and one at Y 50 for
            // nobody give 3 to 1.
            Do(phone, "tap 240 300", "tap 240 300", "tap 240 300", "tap 240 700", "tap 240 50");
            shown = Show(phone);
            Assert.Contains("txtP1Score 3", shown);
            Assert.Contains("txtP2Score 1", shown);

            WaitFor(phone, "panelStart");
            shown = Show(phone);
            // Once the round ends, the higher score turns into ^_^.
            Assert.Contains("txtP1Score ^_^", shown);
            Assert.Contains("txtP2Score 1", shown);
            Assert.Contains("btnStart Start!", shown);

            // A second round, on the borders: Y 500 counts for player 2, Y 101 for player 1, Y 100 for nobody.
            phone.Do("click btnStart");
            WaitFor(phone, "txtP1Score 0");
            Do(phone, "tap 240 500", "tap 240 101", "tap 240 100");
            WaitFor(phone, "panelStart");
            shown = Show(phone);
            Assert.Contains("txtP1Score ^_^", shown);
            // A 1 to 1 tie shows ^_^ in both boxes.
            Assert.Contains("txtP2Score ^_^", shown);
        }

        private static string[] Show(Phone phone)
        {
            // Split so that Contains matches whole lines only.
            return phone.Do("show").Split('\n');
        }

        private static void Do(Phone phone, params string[] commands)
        {
            foreach (string command in commands)
            {
                phone.Do(command);
            }
        }

        /// <summary>
        /// Waits, in real time, for the timers to bring the line.
        /// </summary>
        private static void WaitFor(Phone phone, string line)
        {
            Stopwatch clock = Stopwatch.StartNew();
            // Polls every 20 ms for an exact line, for up to 15 seconds; the Contains after the
            // loop turns a timeout into a failure.
            while (Array.IndexOf(Show(phone), line) < 0 && clock.Elapsed < TimeSpan.FromSeconds(15))
            {
                Thread.Sleep(20);
            }
            Assert.Contains(line, Show(phone));
        }
    }
}
