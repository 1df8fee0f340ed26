// Stands in for the Windows Phone runtime's XAML reader: it builds the elements that this stand-in
// has, sets the attributes that they declare, wires event attributes to the component's methods
// and records each x:Name, passing over what it doesn't have (layout, transforms, resources).

using System.Collections;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Controls;
using System.Xml.Linq;

namespace System.Windows
{
    internal static class Xaml
    {
        private static readonly XNamespace X = "http://schemas.microsoft.com/winfx/2006/xaml";
        private const string Presentation = "http://schemas.microsoft.com/winfx/2006/xaml/presentation";
        private const string Component = ";component/";

        /// <summary>
        /// Reads the XAML that the build embeds under the URI's path, in the assembly that a
        /// "/Assembly;component/Path.xaml" URI names, or else in the given one. The query is left out.
        /// </summary>
        internal static XElement Read(Uri uri, ref Assembly assembly)
        {
            string path = uri.OriginalString.Split('?')[0].TrimStart('/');
            int split = path.IndexOf(Component, StringComparison.Ordinal);
            if (split >= 0)
            {
                assembly = Assembly.Load(path.Substring(0, split));
                path = path.Substring(split + Component.Length);
            }
            using (Stream stream = assembly.GetManifestResourceStream(path))
            {
                if (stream == null)
                {
                    throw new FileNotFoundException("No XAML at " + uri.OriginalString, path);
                }
                return XElement.Load(stream);
            }
        }

        internal static string ClassName(XElement root)
        {
            return (string)root.Attribute(X + "Class");
        }

        /// <summary>
        /// Applies the root element to the component, which is also the owner of every event
        /// handler and, where it is an element, of every x:Name.
        /// </summary>
        internal static void Load(object component, XElement root)
        {
            Apply(component, root, component);
        }

        private static void Apply(object target, XElement element, object component)
        {
            Type type = target.GetType();
            foreach (XAttribute attribute in element.Attributes())
            {
                string name = attribute.Name.LocalName;
                if (attribute.IsNamespaceDeclaration || name.Contains('.'))
                {
                    continue;
                }
                if (attribute.Name.Namespace == X)
                {
                    FrameworkElement scope = component as FrameworkElement;
                    if (name == "Name" && scope != null)
                    {
                        scope.Names[attribute.Value] = target;
                    }
                    continue;
                }
                EventInfo eventInfo = type.GetEvent(name);
                PropertyInfo property = type.GetProperty(name);
                if (eventInfo != null)
                {
                    MethodInfo handler = component.GetType().GetMethod(attribute.Value, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                    eventInfo.AddEventHandler(target, Delegate.CreateDelegate(eventInfo.EventHandlerType, component, handler));
                }
                else if (property != null && property.CanWrite && !attribute.Value.StartsWith("{"))
                {
                    Type valueType = property.PropertyType;
                    property.SetValue(target, valueType.IsEnum
                        ? Enum.Parse(valueType, attribute.Value)
                        : Convert.ChangeType(attribute.Value, valueType, CultureInfo.InvariantCulture));
                }
            }

            foreach (XElement child in element.Elements())
            {
                string name = child.Name.LocalName;
                int dot = name.IndexOf('.');
                if (dot >= 0)
                {
                    // A property element is filled only where the property holds a list.
                    PropertyInfo property = type.GetProperty(name.Substring(dot + 1));
                    IList list = property == null ? null : property.GetValue(target) as IList;
                    if (list != null)
                    {
                        foreach (object item in child.Elements().Select(e => Create(e, component)).Where(o => o != null))
                        {
                            list.Add(item);
                        }
                    }
                    continue;
                }

                UIElement created = Create(child, component) as UIElement;
                if (created == null)
                {
                    continue;
                }
                if (target is Panel)
                {
                    ((Panel)target).Children.Add(created);
                }
                else if (target is Border)
                {
                    ((Border)target).Child = created;
                }
                else if (target is ContentControl)
                {
                    ((ContentControl)target).Content = created;
                }
            }
        }

        /// <summary>
        /// The presentation namespace stands for System.Windows.Controls, and
        /// "clr-namespace:N;assembly=A" for namespace N. An element that this stand-in has no type
        /// for gives null.
        /// </summary>
        private static object Create(XElement element, object component)
        {
            string ns = element.Name.NamespaceName;
            if (ns == Presentation)
            {
                ns = "System.Windows.Controls";
            }
            else if (ns.StartsWith("clr-namespace:"))
            {
                ns = ns.Substring("clr-namespace:".Length).Split(';')[0];
            }
            string fullName = ns + "." + element.Name.LocalName;
            Type type = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(fullName)).FirstOrDefault(t => t != null);
            if (type == null)
            {
                return null;
            }
            object created = Activator.CreateInstance(type);
            Apply(created, element, component);
            return created;
        }
    }
}
