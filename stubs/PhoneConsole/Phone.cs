// Stands in for the phone: it starts the app as the phone does and gives it clicks and taps on the
// UI thread. Program.cs reads its commands from the console; the tests start the app through it too.

using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using System.Xml.Linq;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;

namespace PhoneConsole
{
    public class Phone
    {
        private PhoneApplicationFrame frame;

        /// <summary>
        /// Creates the app on the UI thread, raises Launching, then navigates the app's root frame
        /// to the first page that the app's manifest names.
        /// </summary>
        public Phone(Func<Application> createApp)
        {
            Run(() =>
            {
                Application app = createApp();
                frame = PhoneApplicationFrame.Latest;
                PhoneApplicationService.Current.RaiseLaunching();
                XElement manifest = XElement.Load(app.GetType().Assembly.GetManifestResourceStream("Properties/WMAppManifest.xml"));
                string page = (string)manifest.Descendants("DefaultTask").First().Attribute("NavigationPage");
                frame.Navigate(new Uri("/" + page, UriKind.Relative));
            });
        }

        /// <summary>
        /// Runs the action on the UI thread and waits for it; what it throws is thrown here.
        /// </summary>
        public void Run(Action action)
        {
            TaskCompletionSource<bool> done = new TaskCompletionSource<bool>();
            Dispatcher.Main.BeginInvoke(() =>
            {
                try
                {
                    action();
                    done.SetResult(true);
                }
                catch (Exception ex)
                {
                    done.SetException(ex);
                }
            });
            done.Task.GetAwaiter().GetResult();
        }

        /// <summary>
        /// Carries out one command: "click NAME", "tap X Y" or "show". Gives what it prints.
        /// </summary>
        public string Do(string command)
        {
            string[] words = command.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            string output = "";
            Run(() =>
            {
                FrameworkElement page = (FrameworkElement)frame.Content;
                switch (words.Length == 0 ? "" : words[0])
                {
                    case "":
                        break;
                    case "click":
                        Button button = page.FindName(words[1]) as Button;
                        if (button == null)
                        {
                            output = "no button " + words[1] + "\n";
                            break;
                        }
                        button.RaiseClick();
                        break;
                    case "tap":
                        Point position = new Point(double.Parse(words[1], CultureInfo.InvariantCulture), double.Parse(words[2], CultureInfo.InvariantCulture));
                        Touch.ReportFrame(new TouchFrameEventArgs(new TouchPoint(TouchAction.Down, position)));
                        Touch.ReportFrame(new TouchFrameEventArgs(new TouchPoint(TouchAction.Up, position)));
                        break;
                    case "show":
                        output = Show(page);
                        break;
                    default:
                        output = "unknown command: " + command + "\n";
                        break;
                }
            });
            return output;
        }

        /// <summary>
        /// Raises Closing, as the phone does when the app is left for good.
        /// </summary>
        public void Close()
        {
            Run(() => PhoneApplicationService.Current.RaiseClosing());
        }

        /// <summary>
        /// A line for each named element of the page: its name, its text or content where that is
        /// text, and "Collapsed" when it is collapsed.
        /// </summary>
        private static string Show(FrameworkElement page)
        {
            StringBuilder text = new StringBuilder();
            foreach (KeyValuePair<string, object> named in page.Names)
            {
                text.Append(named.Key);
                TextBlock block = named.Value as TextBlock;
                ContentControl control = named.Value as ContentControl;
                string value = block != null ? block.Text : control != null ? control.Content as string : null;
                if (!string.IsNullOrEmpty(value))
                {
                    text.Append(' ').Append(value);
                }
                if (((UIElement)named.Value).Visibility == Visibility.Collapsed)
                {
                    text.Append(" Collapsed");
                }
                text.Append('\n');
            }
            return text.ToString();
        }
    }
}
