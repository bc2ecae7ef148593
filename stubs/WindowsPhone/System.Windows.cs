// Stand-in for the Windows Phone SDK's System.Windows core (Silverlight for Windows Phone): the application
// object, the element base classes and the small types around them that MyRadio and its XAML use. Elements
// are plain objects: no layout, styles, templates or drawing.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Resources;

[assembly: InternalsVisibleTo("Phone")]
[assembly: InternalsVisibleTo("MyRadio.Tests")]

namespace System.Windows
{
    public class Application
    {
        public Application()
        {
            Current = this;
            Resources = new ResourceDictionary();
            // The phone's theme resources, as a phone set to the dark theme has them.
            Resources["PhoneDarkThemeVisibility"] = Visibility.Visible;
            Resources["PhoneLightThemeVisibility"] = Visibility.Collapsed;
            ApplicationLifetimeObjects = new List<object>();
            Host = new SilverlightHost();
        }

        public static Application Current { get; private set; }

        public ResourceDictionary Resources { get; private set; }

        public IList ApplicationLifetimeObjects { get; private set; }

        public UIElement RootVisual { get; set; }

        public SilverlightHost Host { get; private set; }

        public event EventHandler<ApplicationUnhandledExceptionEventArgs> UnhandledException;

        internal void OnUnhandledException()
        {
            if (UnhandledException != null)
            {
                UnhandledException(this, new ApplicationUnhandledExceptionEventArgs());
            }
        }

        public static void LoadComponent(object component, Uri resourceLocator)
        {
            XamlLoader.Load(component, resourceLocator);
        }

        /// <summary>
        /// Opens the content file of that name beside the app, or returns null when there is none.
        /// </summary>
        public static StreamResourceInfo GetResourceStream(Uri uriResource)
        {
            string path = Path.Combine(AppContext.BaseDirectory, uriResource.OriginalString.TrimStart('/'));
            if (!File.Exists(path))
            {
                return null;
            }
            return new StreamResourceInfo(new MemoryStream(File.ReadAllBytes(path)));
        }
    }

    public class ApplicationUnhandledExceptionEventArgs : EventArgs
    {
    }

    /// <summary>
    /// A lookup that misses in a page's or element's resources falls back to the application's.
    /// </summary>
    public class ResourceDictionary : Dictionary<object, object>
    {
        public new object this[object key]
        {
            get
            {
                object value;
                if (TryGetValue(key, out value) || this == Application.Current.Resources)
                {
                    return base[key];
                }
                return Application.Current.Resources[key];
            }
            set
            {
                base[key] = value;
            }
        }
    }

    public enum Visibility
    {
        Visible,
        Collapsed
    }

    public struct Thickness
    {
        /// <summary>
        /// This stub ignores the length and keeps no sides, unlike Silverlight, whose
        /// Thickness(double) sets Left, Top, Right and Bottom all to that length.
        /// </summary>
        public Thickness(double uniformLength)
        {
        }
    }

    public class RoutedEventArgs : EventArgs
    {
    }

    public delegate void RoutedEventHandler(object sender, RoutedEventArgs e);

    public class RoutedPropertyChangedEventArgs<T> : RoutedEventArgs
    {
        public RoutedPropertyChangedEventArgs(T oldValue, T newValue)
        {
            OldValue = oldValue;
            NewValue = newValue;
        }

        public T OldValue { get; private set; }

        public T NewValue { get; private set; }
    }

    public delegate void RoutedPropertyChangedEventHandler<T>(object sender, RoutedPropertyChangedEventArgs<T> e);

    public class UIElement
    {
        public UIElement()
        {
            Opacity = 1;
        }

        public Visibility Visibility { get; set; }

        public double Opacity { get; set; }
    }

    public class FrameworkElement : UIElement
    {
        /// <summary>
        /// The names the XAML loader registered under this element when it is the root of a XAML file.
        /// </summary>
        internal readonly Dictionary<string, object> Names = new Dictionary<string, object>();

        public FrameworkElement()
        {
            Resources = new ResourceDictionary();
        }

        public FrameworkElement Parent { get; internal set; }

        public object DataContext { get; set; }

        public ResourceDictionary Resources { get; private set; }

        public event RoutedEventHandler Loaded;

        public event RoutedEventHandler Unloaded;

        public event EventHandler<ValidationErrorEventArgs> BindingValidationError;

        public object FindName(string name)
        {
            object element;
            Names.TryGetValue(name, out element);
            return element;
        }

        internal void OnLoaded()
        {
            if (Loaded != null)
            {
                Loaded(this, new RoutedEventArgs());
            }
        }

        internal void OnUnloaded()
        {
            if (Unloaded != null)
            {
                Unloaded(this, new RoutedEventArgs());
            }
        }
    }
}

namespace System.Windows.Interop
{
    public class SilverlightHost
    {
        public SilverlightHost()
        {
            Settings = new Settings();
        }

        public Settings Settings { get; private set; }
    }

    public class Settings
    {
        public bool EnableFrameRateCounter { get; set; }
    }
}

namespace System.Windows.Resources
{
    public class StreamResourceInfo
    {
        public StreamResourceInfo(Stream stream)
        {
            Stream = stream;
        }

        public Stream Stream { get; private set; }
    }
}

namespace System.Windows.Media
{
    public class Brush
    {
    }

    public class SolidColorBrush : Brush
    {
        /// <summary>
        /// This stub drops the color and has no Color property, unlike Silverlight, whose
        /// SolidColorBrush keeps the given color in its Color property.
        /// </summary>
        public SolidColorBrush(Color color)
        {
        }
    }

    public struct Color
    {
        public byte A { get; set; }

        public byte R { get; set; }

        public byte G { get; set; }

        public byte B { get; set; }

        public static Color FromArgb(byte a, byte r, byte g, byte b)
        {
            return new Color { A = a, R = r, G = g, B = b };
        }
    }
}

// Namespaces the files name only in a using directive.
namespace System.Windows.Ink
{
}

namespace System.Windows.Media.Animation
{
}

namespace System.Windows.Media.Effects
{
}

namespace System.Windows.Documents
{
}

namespace System.Device.Location
{
}
