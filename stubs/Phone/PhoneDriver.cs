// Stand-in for the phone itself: it creates the app, raises its lifetime events, delivers the user's actions
// (tap, set, select, pick, appbar, back, deactivate, activate) to the current page as the phone's touch screen
// and keys do, and prints the screen as text (show). A collapsed or disabled control, or a hidden app bar,
// takes no action, as on the phone. Both the start (Program) and the tests use it.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.IsolatedStorage;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Navigation;
using Microsoft.Devices;
using Microsoft.Devices.Radio;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using MyRadio;

namespace Phone
{
    public class PhoneDriver
    {
        private readonly TextWriter output;
        private App app;

        public PhoneDriver(TextWriter output)
        {
            this.output = output;
        }

        public bool Running { get; private set; }

        public PhoneApplicationPage Page
        {
            get
            {
                return app.RootFrame.Page;
            }
        }

        /// <summary>
        /// Starts the app as the phone does: a new App, Launching, then the start page (with its query, if any).
        /// </summary>
        public void Launch(string startUri)
        {
            FMRadio.Instance = new FMRadio();
            MediaHistory.Instance = new MediaHistory();
            IsolatedStorageSettings.Reload();
            app = new App();
            Running = true;
            Run(() =>
            {
                PhoneApplicationService.Current.OnLaunching();
                app.RootFrame.Navigate(new Uri(startUri, UriKind.Relative));
            });
        }

        /// <summary>
        /// Closes the app as the phone does when the user leaves it: the page is navigated from, Closing is raised
        /// and the application settings are saved.
        /// </summary>
        public void Close()
        {
            Run(() =>
            {
                Page.NavigatedFrom(new NavigationEventArgs());
                PhoneApplicationService.Current.OnClosing();
                IsolatedStorageSettings.ApplicationSettings.Save();
            });
            Running = false;
            output.WriteLine("closed");
        }

        /// <summary>
        /// Carries out one input line. Blank lines and lines starting with # are skipped.
        /// </summary>
        public void Do(string line)
        {
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith("#"))
            {
                return;
            }
            output.WriteLine("> " + line);
            string[] words = line.Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
            string name = words.Length > 1 ? words[1] : "";
            string value = words.Length > 2 ? words[2] : "";
            switch (words[0])
            {
                case "tap":
                    Act<ButtonBase>(name, button => button.Tap());
                    break;
                case "set":
                    // The whole value goes in with one Text assignment, so a TextBox raises
                    // TextChanged once. On the phone, typing changes Text and raises TextChanged
                    // key by key.
                    Act<Control>(name, control =>
                    {
                        if (control is Slider)
                        {
                            ((Slider)control).Value = double.Parse(value, CultureInfo.InvariantCulture);
                        }
                        else
                        {
                            ((TextBox)control).Text = value;
                        }
                    });
                    break;
                case "select":
                    Act<ListBox>(name, list => list.SelectedItem = list.ItemsSource.Cast<object>().ElementAt(int.Parse(value)));
                    break;
                case "pick":
                    // As the toolkit does it: the picker unloads for its own page, the new time is taken, and the
                    // page is loaded again on the way back.
                    Act<TimePicker>(name, picker =>
                    {
                        picker.OnUnloaded();
                        picker.Value = DateTime.Today.Add(TimeSpan.Parse(value, CultureInfo.InvariantCulture));
                        // The toolkit's picker actually leaves for a page of its own, so on the
                        // phone the host page also gets OnNavigatedFrom, and OnNavigatedTo on the
                        // way back. Here only its Loaded runs again.
                        Page.OnLoaded();
                    });
                    break;
                case "appbar":
                    AppBar(line.Substring(6).Trim());
                    break;
                case "back":
                    Run(() =>
                    {
                        if (!app.RootFrame.BackKey())
                        {
                            Close();
                        }
                    });
                    break;
                case "deactivate":
                    Run(() =>
                    {
                        Page.NavigatedFrom(new NavigationEventArgs());
                        PhoneApplicationService.Current.OnDeactivated();
                        IsolatedStorageSettings.ApplicationSettings.Save();
                    });
                    break;
                case "activate":
                    Run(() =>
                    {
                        PhoneApplicationService.Current.OnActivated();
                        Page.NavigatedTo(new NavigationEventArgs());
                    });
                    break;
                case "show":
                    Show();
                    break;
                default:
                    output.WriteLine("unknown action " + words[0]);
                    break;
            }
        }

        private void Act<T>(string name, Action<T> action) where T : FrameworkElement
        {
            T element = Page.FindName(name) as T;
            if (element == null)
            {
                output.WriteLine("no " + typeof(T).Name + " named " + name);
                return;
            }
            Control control = element as Control;
            if (control != null && !control.IsEnabled)
            {
                output.WriteLine("refused: " + name + " is disabled");
                return;
            }
            for (FrameworkElement e = element; e != null; e = e.Parent)
            {
                if (e.Visibility == Visibility.Collapsed)
                {
                    output.WriteLine("refused: " + name + " is collapsed");
                    return;
                }
            }
            Run(() => action(element));
        }

        private void AppBar(string text)
        {
            ApplicationBar bar = Page.ApplicationBar;
            List<ApplicationBarMenuItem> entries = bar == null ? new List<ApplicationBarMenuItem>()
                : bar.Buttons.Cast<ApplicationBarMenuItem>().Concat(bar.MenuItems.Cast<ApplicationBarMenuItem>()).ToList();
            ApplicationBarMenuItem entry = entries.FirstOrDefault(e => e.Text == text);
            if (entry == null)
            {
                output.WriteLine("no app bar entry " + text);
            }
            else if (!bar.IsVisible)
            {
                output.WriteLine("refused: the app bar is hidden");
            }
            else if (!entry.IsEnabled || (bar.MenuItems.Contains(entry) && !bar.IsMenuEnabled))
            {
                output.WriteLine("refused: " + text + " is disabled");
            }
            else
            {
                Run(entry.Tap);
            }
        }

        /// <summary>
        /// Runs the app's code; an exception out of it is raised as Application.UnhandledException and ends the app,
        /// since MyRadio's handler leaves it unhandled.
        /// </summary>
        private void Run(Action action)
        {
            try
            {
                action();
            }
            catch (Exception)
            {
                app.OnUnhandledException();
                Running = false;
                throw;
            }
        }

        private void Show()
        {
            output.WriteLine(Page.GetType().Name);
            foreach (KeyValuePair<string, object> named in Page.Names)
            {
                output.WriteLine("  " + named.Key + " " + Describe(named.Value));
            }
            ApplicationBar bar = Page.ApplicationBar;
            if (bar != null && bar.IsVisible)
            {
                Func<ApplicationBarMenuItem, string> entry = e => e.Text + (e.IsEnabled ? "" : " (disabled)");
                output.WriteLine("  app bar: " + string.Join(" | ", bar.Buttons.Cast<ApplicationBarMenuItem>().Select(entry))
                    + "; menu: " + string.Join(" | ", bar.MenuItems.Cast<ApplicationBarMenuItem>().Select(entry)));
            }
            output.WriteLine("  radio: " + FMRadio.Instance.PowerMode + " " + FMRadio.Instance.Frequency.ToString(CultureInfo.InvariantCulture));
            MediaHistoryItem playing = MediaHistory.Instance.NowPlaying;
            output.WriteLine("  now playing: " + (playing == null ? "nothing" : playing.Title));
        }

        private static string Describe(object element)
        {
            StringBuilder text = new StringBuilder(element.GetType().Name);
            if (element is TextBlock)
            {
                text.Append(" \"" + ((TextBlock)element).Text + "\"");
            }
            if (element is TextBox)
            {
                text.Append(" \"" + ((TextBox)element).Text + "\"");
            }
            if (element is ContentControl)
            {
                text.Append(" \"" + ((ContentControl)element).Content + "\"");
            }
            if (element is ToggleButton)
            {
                text.Append(((ToggleButton)element).IsChecked == true ? " checked" : " unchecked");
            }
            if (element is Slider)
            {
                text.Append(" " + ((Slider)element).Value.ToString(CultureInfo.InvariantCulture));
            }
            if (element is TimePicker)
            {
                text.Append(" " + ((TimePicker)element).ValueString);
            }
            if (element is UIElement && ((UIElement)element).Visibility == Visibility.Collapsed)
            {
                text.Append(" collapsed");
            }
            if (element is Control && !((Control)element).IsEnabled)
            {
                text.Append(" disabled");
            }
            ListBox list = element as ListBox;
            if (list != null && list.ItemsSource != null)
            {
                int index = 0;
                foreach (object item in list.ItemsSource)
                {
                    text.Append("\n    " + (item == list.SelectedItem ? "* " : "  ") + index++ + ": "
                        + string.Join(" ", item.GetType().GetProperties().Select(p => p.Name + "=" + Convert.ToString(p.GetValue(item), CultureInfo.InvariantCulture))));
                }
            }
            return text.ToString();
        }
    }
}
