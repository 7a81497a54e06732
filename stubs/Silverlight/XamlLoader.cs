// Stand-in for the Silverlight 2 plug-in's XAML reader behind Application.LoadComponent.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Windows.Controls;
using System.Xml.Linq;

namespace System.Windows
{
    internal static class XamlLoader
    {
        private static readonly XNamespace Xaml = "http://schemas.microsoft.com/winfx/2006/xaml";
        private static readonly string[] DefaultNamespaces = { "System.Windows.Controls", "System.Windows.Media.Animation" };

        // Reads "/Assembly;component/Path.xaml" from the component's embedded resources.
        public static void Load(object component, Uri uri)
        {
            string path = uri.OriginalString;
            string suffix = "." + path.Substring(path.IndexOf(";component/") + ";component/".Length).Replace('/', '.');
            Assembly assembly = component.GetType().Assembly;
            string resource = assembly.GetManifestResourceNames().FirstOrDefault(n => n.EndsWith(suffix))
                ?? throw new InvalidOperationException("No resource for " + path);
            XElement root = XElement.Load(assembly.GetManifestResourceStream(resource));
            var names = new Dictionary<string, object>();
            if (component is FrameworkElement element)
            {
                element.names = names;
            }
            Fill(component, root, component, names);
        }

        private static void Fill(object target, XElement xml, object component, Dictionary<string, object> names)
        {
            foreach (XAttribute attribute in xml.Attributes().Where(a => !a.IsNamespaceDeclaration))
            {
                string name = attribute.Name.LocalName;
                int dot = name.IndexOf('.');
                if (attribute.Name.Namespace == Xaml)
                {
                    if (name == "Name")
                    {
                        // A repeated x:Name silently replaces the earlier entry in this stub,
                        // whereas the Silverlight XAML parser reports a duplicate name as an
                        // error.
                        names[attribute.Value] = target;
                        if (target is FrameworkElement element)
                        {
                            element.Name = attribute.Value;
                        }
                    }
                }
                else if (dot > 0)
                {
                    // Attached property, such as Canvas.Left.
                    Type owner = ResolveType(xml.GetDefaultNamespace() + name.Substring(0, dot), component);
                    var property = (DependencyProperty)owner.GetField(name.Substring(dot + 1) + "Property").GetValue(null);
                    ((DependencyObject)target).SetValue(property, Convert(attribute.Value, property.PropertyType));
                }
                else if (target.GetType().GetEvent(name) is EventInfo e)
                {
                    e.AddEventHandler(target, Delegate.CreateDelegate(e.EventHandlerType, component, attribute.Value));
                }
                else
                {
                    PropertyInfo property = target.GetType().GetProperty(name)
                        ?? throw new InvalidOperationException(target.GetType().Name + " has no " + name);
                    property.SetValue(target, Convert(attribute.Value, property.PropertyType));
                }
            }
            foreach (XElement child in xml.Elements())
            {
                if (child.Name.LocalName.Contains('.'))
                {
                    // A property element such as UserControl.Resources: its items are only named.
                    foreach (XElement item in child.Elements())
                    {
                        Create(item, component, names);
                    }
                    continue;
                }
                object created = Create(child, component, names);
                if (target is Panel panel)
                {
                    panel.Children.Add((UIElement)created);
                }
                else if (target is UserControl user)
                {
                    user.Content = (UIElement)created;
                }
                else if (target is ContentControl content)
                {
                    content.Content = created;
                }
            }
        }

        private static object Create(XElement xml, object component, Dictionary<string, object> names)
        {
            object created = Activator.CreateInstance(ResolveType(xml.Name, component));
            Fill(created, xml, component, names);
            return created;
        }

        private static Type ResolveType(XName name, object component)
        {
            string ns = name.NamespaceName;
            if (ns.StartsWith("clr-namespace:"))
            {
                string full = ns.Substring("clr-namespace:".Length).Split(';')[0] + "." + name.LocalName;
                return component.GetType().Assembly.GetType(full) ?? typeof(UIElement).Assembly.GetType(full, true);
            }
            foreach (string n in DefaultNamespaces)
            {
                Type type = typeof(UIElement).Assembly.GetType(n + "." + name.LocalName);
                if (type != null)
                {
                    return type;
                }
            }
            throw new InvalidOperationException("Unknown element " + name);
        }

        private static object Convert(string value, Type type)
        {
            if (type.IsEnum)
            {
                return Enum.Parse(type, value);
            }
            // No type converters are used: only enums, object and what Convert.ChangeType handles
            // can be read, while Silverlight XAML also turns attribute strings into brushes,
            // thicknesses and other objects.
            return type == typeof(object) ? value : System.Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
        }
    }
}
