// Stand-in for the Windows Phone SDK's XAML loader behind Application.LoadComponent. It reads a page's embedded
// XAML, creates the elements it knows, sets the attributes that match a stand-in property, wires events to the
// component's methods by name, registers x:Name for FindName and adds children. Unknown elements are skipped
// with their subtree, unknown attributes and markup extensions other than a TextBox's {Binding} are skipped.
using System;
using System.Collections;
using System.Globalization;
using System.Reflection;
using System.Windows.Controls;
using System.Xml.Linq;
using Microsoft.Phone.Shell;

namespace System.Windows
{
    internal static class XamlLoader
    {
        private static readonly XNamespace X = "http://schemas.microsoft.com/winfx/2006/xaml";
        private static readonly string[] PresentationNamespaces = { "System.Windows.Controls", "System.Windows.Controls.Primitives" };

        internal static void Load(object component, Uri resourceLocator)
        {
            string path = resourceLocator.OriginalString;
            int split = path.IndexOf(";component/");
            Assembly assembly = Assembly.Load(path.Substring(1, split - 1));
            Fill(component, Read(assembly, path.Substring(split + 11)), component);
        }

        /// <summary>
        /// The x:Class of the embedded XAML of that name, or null when there is no such XAML.
        /// </summary>
        internal static Type ClassOf(Assembly assembly, string resource)
        {
            XElement root = Read(assembly, resource);
            return root == null ? null : assembly.GetType((string)root.Attribute(X + "Class"));
        }

        private static XElement Read(Assembly assembly, string resource)
        {
            using (System.IO.Stream stream = assembly.GetManifestResourceStream(resource))
            {
                return stream == null ? null : XDocument.Load(stream).Root;
            }
        }

        private static void Fill(object target, XElement element, object component)
        {
            foreach (XAttribute attribute in element.Attributes())
            {
                Apply(target, attribute, component);
            }
            foreach (XElement child in element.Elements())
            {
                int dot = child.Name.LocalName.IndexOf('.');
                if (dot < 0)
                {
                    object item = Create(child, component);
                    if (item != null)
                    {
                        AddChild(target, item);
                    }
                    continue;
                }
                // A property element such as <Application.Resources> or <shell:ApplicationBar.MenuItems>.
                PropertyInfo property = target.GetType().GetProperty(child.Name.LocalName.Substring(dot + 1));
                if (property == null)
                {
                    continue;
                }
                object holder = property.GetValue(target);
                foreach (XElement itemElement in child.Elements())
                {
                    object item = Create(itemElement, component);
                    if (item == null)
                    {
                        continue;
                    }
                    if (holder is ResourceDictionary)
                    {
                        ((ResourceDictionary)holder)[(string)itemElement.Attribute(X + "Key")] = item;
                    }
                    else if (holder is IList)
                    {
                        ((IList)holder).Add(item);
                    }
                    else
                    {
                        property.SetValue(target, item);
                    }
                }
            }
        }

        private static object Create(XElement element, object component)
        {
            Type type = null;
            string ns = element.Name.NamespaceName;
            Assembly assembly = typeof(XamlLoader).Assembly;
            if (ns.StartsWith("clr-namespace:"))
            {
                type = assembly.GetType(ns.Substring(14).Split(';')[0] + "." + element.Name.LocalName);
            }
            else
            {
                foreach (string presentation in PresentationNamespaces)
                {
                    type = type ?? assembly.GetType(presentation + "." + element.Name.LocalName);
                }
            }
            if (type == null)
            {
                return null;
            }
            object item = Activator.CreateInstance(type);
            Fill(item, element, component);
            return item;
        }

        private static void AddChild(object parent, object child)
        {
            if (child is FrameworkElement)
            {
                ((FrameworkElement)child).Parent = parent as FrameworkElement;
            }
            // A ContentControl such as a Button gets no Content from a child element here, so the
            // child is dropped. The SDK's loader makes that child its Content.
            if (parent is Panel)
            {
                ((Panel)parent).Children.Add((UIElement)child);
            }
            else if (parent is Border)
            {
                ((Border)parent).Child = (UIElement)child;
            }
            else if (parent is UserControl)
            {
                ((UserControl)parent).Content = (UIElement)child;
            }
            else if (parent is ApplicationBar)
            {
                ((ApplicationBar)parent).Buttons.Add(child);
            }
        }

        private static void Apply(object target, XAttribute attribute, object component)
        {
            string name = attribute.Name.LocalName;
            if (attribute.Name.Namespace == X && name == "Name" && component is FrameworkElement)
            {
                ((FrameworkElement)component).Names[attribute.Value] = target;
            }
            // Namespace declarations, x: directives and attached properties such as Grid.Row are not properties here.
            if (attribute.IsNamespaceDeclaration || attribute.Name.Namespace != XNamespace.None || name.Contains("."))
            {
                return;
            }
            EventInfo handlerEvent = target.GetType().GetEvent(name);
            if (handlerEvent != null)
            {
                MethodInfo handler = component.GetType().GetMethod(attribute.Value, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (handler == null)
                {
                    throw new InvalidOperationException(component.GetType().Name + " has no handler " + attribute.Value + " for " + name);
                }
                handlerEvent.AddEventHandler(target, Delegate.CreateDelegate(handlerEvent.EventHandlerType, component, handler));
                return;
            }
            PropertyInfo property = target.GetType().GetProperty(name);
            if (property == null || !property.CanWrite)
            {
                return;
            }
            if (attribute.Value.StartsWith("{"))
            {
                if (attribute.Value.StartsWith("{Binding ") && target is TextBox && name == "Text")
                {
                    ((TextBox)target).BindingPath = attribute.Value.Substring(9).Split(',', '}')[0].Trim();
                }
                return;
            }
            // Only these property types are converted here, so an attribute of any other type,
            // such as a Thickness or a Brush, is dropped. The SDK's loader converts those too.
            Type type = Nullable.GetUnderlyingType(property.PropertyType) ?? property.PropertyType;
            object value = null;
            if (type == typeof(string) || type == typeof(object))
            {
                value = attribute.Value;
            }
            else if (type == typeof(bool))
            {
                value = bool.Parse(attribute.Value);
            }
            else if (type == typeof(double))
            {
                value = double.Parse(attribute.Value, CultureInfo.InvariantCulture);
            }
            else if (type.IsEnum)
            {
                value = Enum.Parse(type, attribute.Value);
            }
            else if (type == typeof(Uri))
            {
                value = new Uri(attribute.Value, UriKind.RelativeOrAbsolute);
            }
            if (value != null)
            {
                property.SetValue(target, value, BindingFlags.DoNotWrapExceptions, null, null, null);
            }
        }
    }
}
