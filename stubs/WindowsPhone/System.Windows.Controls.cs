// Stand-in for the Windows Phone SDK's controls (System.Windows.Controls and its Primitives): plain objects with
// the properties MyRadio or its XAML set and the events its XAML wires. The phone stand-in (stubs/Phone) taps
// them through the internal Tap methods. No layout, styles, templates or drawing.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Navigation;

namespace System.Windows.Controls
{
    public class Control : FrameworkElement
    {
        public Control()
        {
            IsEnabled = true;
        }

        /// <summary>
        /// Each control keeps its own flag here, whereas in the SDK a disabled parent also disables
        /// the controls inside it.
        /// </summary>
        public bool IsEnabled { get; set; }

        public Thickness BorderThickness { get; set; }
    }

    public class ContentControl : Control
    {
        public object Content { get; set; }
    }

    public class UserControl : Control
    {
        public UIElement Content { get; set; }
    }

    public class Page : UserControl
    {
        public NavigationService NavigationService { get; internal set; }

        public NavigationContext NavigationContext { get; internal set; }

        protected virtual void OnNavigatedTo(NavigationEventArgs e)
        {
        }

        protected virtual void OnNavigatedFrom(NavigationEventArgs e)
        {
        }

        internal void NavigatedTo(NavigationEventArgs e)
        {
            OnNavigatedTo(e);
        }

        internal void NavigatedFrom(NavigationEventArgs e)
        {
            OnNavigatedFrom(e);
        }
    }

    public class Button : ButtonBase
    {
    }

    public class CheckBox : ToggleButton
    {
    }

    /// <summary>
    /// Checking a radio button unchecks the others with the same GroupName under the same parent.
    /// </summary>
    public class RadioButton : ToggleButton
    {
        public string GroupName { get; set; }

        protected override void OnIsCheckedChanged()
        {
            Panel parent = Parent as Panel;
            if (IsChecked == true && parent != null)
            {
                foreach (UIElement sibling in parent.Children)
                {
                    RadioButton other = sibling as RadioButton;
                    // Only siblings under the same parent are unchecked here. In the SDK a
                    // GroupName groups radio buttons across the whole page, whatever their
                    // parents.
                    if (other != null && other != this && other.GroupName == GroupName)
                    {
                        other.IsChecked = false;
                    }
                }
            }
            base.OnIsCheckedChanged();
        }

        /// <summary>
        /// A tap checks a radio button; it never unchecks it.
        /// </summary>
        internal override void Tap()
        {
            IsChecked = true;
            OnClick();
        }
    }

    public class TextBlock : FrameworkElement
    {
        public TextBlock()
        {
            Text = "";
        }

        public string Text { get; set; }
    }

    public class TextChangedEventArgs : RoutedEventArgs
    {
    }

    public delegate void TextChangedEventHandler(object sender, TextChangedEventArgs e);

    /// <summary>
    /// With a {Binding P, Mode=TwoWay} on Text, each change of Text sets property P of the DataContext.
    /// </summary>
    public class TextBox : Control
    {
        private string text = "";

        /// <summary>
        /// The property named by the Text binding in the XAML, or null.
        /// </summary>
        internal string BindingPath;

        public string Text
        {
            get
            {
                return text;
            }
            set
            {
                if (text == value)
                {
                    return;
                }
                text = value;
                object source = null;
                for (FrameworkElement e = this; e != null && source == null; e = e.Parent)
                {
                    source = e.DataContext;
                }
                // The source is set on every change here, whereas the SDK's TwoWay binding on a
                // TextBox's Text updates the source only when the box loses focus.
                if (BindingPath != null && source != null)
                {
                    source.GetType().GetProperty(BindingPath).SetValue(source, value, BindingFlags.DoNotWrapExceptions, null, null, null);
                }
                if (TextChanged != null)
                {
                    TextChanged(this, new TextChangedEventArgs());
                }
            }
        }

        public event TextChangedEventHandler TextChanged;
    }

    /// <summary>
    /// Keeps Value within Minimum..Maximum and raises ValueChanged when it changes.
    /// </summary>
    public class Slider : Control
    {
        private double minimum;
        private double maximum = 10;
        private double current;

        public double Minimum
        {
            get
            {
                return minimum;
            }
            set
            {
                minimum = value;
                maximum = Math.Max(maximum, minimum);
                Value = current;
            }
        }

        public double Maximum
        {
            get
            {
                return maximum;
            }
            set
            {
                maximum = Math.Max(value, minimum);
                Value = current;
            }
        }

        public double Value
        {
            get
            {
                return current;
            }
            set
            {
                double old = current;
                current = Math.Min(Math.Max(value, minimum), maximum);
                if (current != old && ValueChanged != null)
                {
                    ValueChanged(this, new RoutedPropertyChangedEventArgs<double>(old, current));
                }
            }
        }

        public event RoutedPropertyChangedEventHandler<double> ValueChanged;
    }

    /// <summary>
    /// A new ItemsSource clears the selection.
    /// </summary>
    public class ListBox : Control
    {
        private IEnumerable itemsSource;

        public IEnumerable ItemsSource
        {
            get
            {
                return itemsSource;
            }
            set
            {
                itemsSource = value;
                SelectedItem = null;
            }
        }

        /// <summary>
        /// Setting this raises no SelectionChanged here, unlike the SDK's ListBox.
        /// </summary>
        public object SelectedItem { get; set; }
    }

    public class Panel : FrameworkElement
    {
        public Panel()
        {
            Children = new List<UIElement>();
        }

        public List<UIElement> Children { get; private set; }

        public Brush Background { get; set; }
    }

    public class Grid : Panel
    {
    }

    public class StackPanel : Panel
    {
    }

    public class Canvas : Panel
    {
    }

    public class Border : FrameworkElement
    {
        public UIElement Child { get; set; }
    }

    public enum ValidationErrorEventAction
    {
        Added,
        Removed
    }

    public class ValidationErrorEventArgs : RoutedEventArgs
    {
        public ValidationErrorEventAction Action { get; private set; }
    }
}

namespace System.Windows.Controls.Primitives
{
    public class ButtonBase : ContentControl
    {
        public event RoutedEventHandler Click;

        protected void OnClick()
        {
            if (Click != null)
            {
                Click(this, new RoutedEventArgs());
            }
        }

        internal virtual void Tap()
        {
            OnClick();
        }
    }

    /// <summary>
    /// A tap flips IsChecked, raising Checked when it turns true, then raises Click.
    /// </summary>
    public class ToggleButton : ButtonBase
    {
        private bool? isChecked = false;

        public bool? IsChecked
        {
            get
            {
                return isChecked;
            }
            set
            {
                if (isChecked != value)
                {
                    isChecked = value;
                    OnIsCheckedChanged();
                }
            }
        }

        /// <summary>
        /// There is no Unchecked event here, unlike the SDK's ToggleButton, so unchecking notifies
        /// nothing.
        /// </summary>
        public event RoutedEventHandler Checked;

        protected virtual void OnIsCheckedChanged()
        {
            if (isChecked == true && Checked != null)
            {
                Checked(this, new RoutedEventArgs());
            }
        }

        internal override void Tap()
        {
            IsChecked = IsChecked != true;
            OnClick();
        }
    }
}
