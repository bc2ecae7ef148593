// Stand-in for the Windows Phone SDK's navigation (System.Windows.Navigation), its phone page and frame
// (Microsoft.Phone.Controls), the toolkit's TimePicker and the shell (Microsoft.Phone.Shell): the application
// service with its state and lifetime events, and the application bar. Plain objects, no drawing.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using Microsoft.Phone.Shell;

namespace System.Windows.Navigation
{
    public class NavigationEventArgs : EventArgs
    {
    }

    public class NavigationFailedEventArgs : EventArgs
    {
    }

    public class NavigationContext
    {
        public NavigationContext(IDictionary<string, string> queryString)
        {
            QueryString = queryString;
        }

        public IDictionary<string, string> QueryString { get; private set; }
    }

    public class NavigationService
    {
        private readonly Microsoft.Phone.Controls.PhoneApplicationFrame frame;

        internal NavigationService(Microsoft.Phone.Controls.PhoneApplicationFrame frame)
        {
            this.frame = frame;
        }

        public bool Navigate(Uri source)
        {
            return frame.Navigate(source);
        }

        public void GoBack()
        {
            frame.GoBack();
        }
    }
}

namespace Microsoft.Phone.Controls
{
    public class PhoneApplicationPage : Page
    {
        public ApplicationBar ApplicationBar { get; set; }

        protected virtual void OnBackKeyPress(CancelEventArgs e)
        {
        }

        internal void BackKeyPress(CancelEventArgs e)
        {
            OnBackKeyPress(e);
        }
    }

    /// <summary>
    /// Navigates to a page's XAML by its path (/X.xaml or /MyRadio;component/X.xaml, with an optional query), keeping
    /// the pages left behind on a back stack.
    /// </summary>
    public class PhoneApplicationFrame : FrameworkElement
    {
        private readonly Stack<PhoneApplicationPage> backStack = new Stack<PhoneApplicationPage>();

        public event EventHandler<NavigationEventArgs> Navigated;

        public event EventHandler<NavigationFailedEventArgs> NavigationFailed;

        internal PhoneApplicationPage Page { get; private set; }

        /// <summary>
        /// Navigation is complete before this returns, whereas the SDK's frame navigates
        /// asynchronously and returns at once. Only the file name after the last slash picks the
        /// XAML here, where the SDK resolves the whole path.
        /// </summary>
        public bool Navigate(Uri source)
        {
            string[] parts = source.OriginalString.Split('?');
            string path = parts[0].Substring(parts[0].LastIndexOf('/') + 1);
            Type pageType = XamlLoader.ClassOf(Application.Current.GetType().Assembly, path);
            if (pageType == null)
            {
                if (NavigationFailed != null)
                {
                    NavigationFailed(this, new NavigationFailedEventArgs());
                }
                throw new InvalidOperationException("No page at " + source);
            }
            Dictionary<string, string> query = new Dictionary<string, string>();
            if (parts.Length > 1)
            {
                foreach (string pair in parts[1].Split('&').Where(p => p.Length > 0))
                {
                    string[] kv = pair.Split(new[] { '=' }, 2);
                    query[Uri.UnescapeDataString(kv[0])] = kv.Length > 1 ? Uri.UnescapeDataString(kv[1]) : "";
                }
            }
            PhoneApplicationPage page = (PhoneApplicationPage)Activator.CreateInstance(pageType, BindingFlags.Instance | BindingFlags.Public | BindingFlags.DoNotWrapExceptions, null, null, null);
            page.NavigationContext = new NavigationContext(query);
            page.NavigationService = new NavigationService(this);
            NavigationEventArgs args = new NavigationEventArgs();
            if (Page != null)
            {
                Page.NavigatedFrom(args);
                backStack.Push(Page);
            }
            Arrive(page, args);
            return true;
        }

        public void GoBack()
        {
            NavigationEventArgs args = new NavigationEventArgs();
            Page.NavigatedFrom(args);
            Arrive(backStack.Pop(), args);
        }

        /// <summary>
        /// The Back key: the page may cancel it; otherwise the frame goes back, or returns false on the first page,
        /// where Back closes the app.
        /// </summary>
        internal bool BackKey()
        {
            CancelEventArgs e = new CancelEventArgs();
            Page.BackKeyPress(e);
            if (e.Cancel)
            {
                return true;
            }
            if (backStack.Count == 0)
            {
                return false;
            }
            GoBack();
            return true;
        }

        private void Arrive(PhoneApplicationPage page, NavigationEventArgs args)
        {
            Page = page;
            page.Parent = this;
            if (Navigated != null)
            {
                Navigated(this, args);
            }
            page.NavigatedTo(args);
            page.OnLoaded();
        }
    }

    /// <summary>
    /// The toolkit's time picker. Value starts at the present time; ValueString is its short time.
    /// </summary>
    public class TimePicker : Control
    {
        private DateTime? value = DateTime.Now;

        public DateTime? Value
        {
            get
            {
                return value;
            }
            set
            {
                DateTime? old = this.value;
                if (old != value)
                {
                    this.value = value;
                    if (ValueChanged != null)
                    {
                        ValueChanged(this, new DateTimeValueChangedEventArgs(old, value));
                    }
                }
            }
        }

        public string ValueString
        {
            get
            {
                return value.HasValue ? value.Value.ToShortTimeString() : "";
            }
        }

        public event EventHandler<DateTimeValueChangedEventArgs> ValueChanged;
    }

    public class DateTimeValueChangedEventArgs : EventArgs
    {
        public DateTimeValueChangedEventArgs(DateTime? oldDateTime, DateTime? newDateTime)
        {
            OldDateTime = oldDateTime;
            NewDateTime = newDateTime;
        }

        public DateTime? OldDateTime { get; private set; }

        public DateTime? NewDateTime { get; private set; }
    }
}

namespace Microsoft.Phone.Shell
{
    /// <summary>
    /// The application's service: State lives as long as the app, and the lifetime events are raised by the phone.
    /// </summary>
    public class PhoneApplicationService
    {
        public PhoneApplicationService()
        {
            Current = this;
            State = new Dictionary<string, object>();
        }

        public static PhoneApplicationService Current { get; private set; }

        public IDictionary<string, object> State { get; private set; }

        public event EventHandler<LaunchingEventArgs> Launching;

        public event EventHandler<ClosingEventArgs> Closing;

        public event EventHandler<ActivatedEventArgs> Activated;

        public event EventHandler<DeactivatedEventArgs> Deactivated;

        internal void OnLaunching()
        {
            if (Launching != null)
            {
                Launching(this, new LaunchingEventArgs());
            }
        }

        internal void OnClosing()
        {
            if (Closing != null)
            {
                Closing(this, new ClosingEventArgs());
            }
        }

        internal void OnActivated()
        {
            if (Activated != null)
            {
                Activated(this, new ActivatedEventArgs());
            }
        }

        internal void OnDeactivated()
        {
            if (Deactivated != null)
            {
                Deactivated(this, new DeactivatedEventArgs());
            }
        }
    }

    public class LaunchingEventArgs : EventArgs
    {
    }

    public class ClosingEventArgs : EventArgs
    {
    }

    /// <summary>
    /// Carries no IsApplicationInstancePreserved here, unlike the SDK's ActivatedEventArgs.
    /// </summary>
    public class ActivatedEventArgs : EventArgs
    {
    }

    public class DeactivatedEventArgs : EventArgs
    {
    }

    public class ApplicationBar
    {
        public ApplicationBar()
        {
            Buttons = new List<object>();
            MenuItems = new List<object>();
            IsVisible = true;
            IsMenuEnabled = true;
        }

        /// <summary>
        /// No limit here, whereas the SDK's application bar holds at most four icon buttons.
        /// </summary>
        public IList Buttons { get; private set; }

        public IList MenuItems { get; private set; }

        public bool IsVisible { get; set; }

        public bool IsMenuEnabled { get; set; }
    }

    public class ApplicationBarMenuItem
    {
        public ApplicationBarMenuItem()
        {
            IsEnabled = true;
        }

        public string Text { get; set; }

        public bool IsEnabled { get; set; }

        public event EventHandler Click;

        internal void Tap()
        {
            if (Click != null)
            {
                Click(this, EventArgs.Empty);
            }
        }
    }

    /// <summary>
    /// Derives from ApplicationBarMenuItem here. In the SDK the two are separate classes that share
    /// IApplicationBarMenuItem, so treating a button as an ApplicationBarMenuItem works only in
    /// this stub.
    /// </summary>
    public class ApplicationBarIconButton : ApplicationBarMenuItem
    {
        public Uri IconUri { get; set; }
    }
}
