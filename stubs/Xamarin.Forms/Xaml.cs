// Stand-in for Xamarin.Forms.Xaml: builds a page's tree from its XAML at run time, as the
// partial class made by stubs/Xamarin.Forms.Build asks it to.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;

namespace Xamarin.Forms.Xaml
{
    /// <summary>
    /// Xamarin.Forms also declares Skip = 1 in this enum; the stub keeps only Compile, with the
    /// same value 2.
    /// </summary>
    public enum XamlCompilationOptions { Compile = 2 }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Assembly | AttributeTargets.Module)]
    public sealed class XamlCompilationAttribute : Attribute
    {
        /// <summary>
        /// The option is dropped here, while the Xamarin.Forms attribute keeps it in its
        /// XamlCompilationOptions property.
        /// </summary>
        public XamlCompilationAttribute(XamlCompilationOptions xamlCompilationOptions)
        {
        }
    }

    public static class Extensions
    {
        public static TXaml LoadFromXaml<TXaml>(this TXaml view, string xaml)
        {
            var names = new Dictionary<string, object>();
            new XamlLoader(view, names).Fill(view, XDocument.Parse(xaml).Root);
            if (view is Element element)
            {
                element.NameScope = names;
            }
            return view;
        }
    }

    sealed class XamlLoader
    {
        const string FormsNamespace = "http://xamarin.com/schemas/2014/forms";
        static readonly XNamespace X = "http://schemas.microsoft.com/winfx/2009/xaml";

        readonly object root;
        readonly Dictionary<string, object> names;

        public XamlLoader(object root, Dictionary<string, object> names)
        {
            this.root = root;
            this.names = names;
        }

        object Create(XElement node)
        {
            if (node.Name == X + "String")
            {
                return node.Value;
            }
            object[] arguments = node.Elements(X + "Arguments").Elements().Select(Create).ToArray();
            object instance = Activator.CreateInstance(Resolve(node.Name), arguments);
            Fill(instance, node);
            return instance;
        }

        public void Fill(object instance, XElement node)
        {
            foreach (var attribute in node.Attributes().Where(a => !a.IsNamespaceDeclaration))
            {
                if (attribute.Name == X + "Name")
                {
                    names[attribute.Value] = instance;
                    if (instance is Element element && element.StyleId == null)
                    {
                        element.StyleId = attribute.Value;
                    }
                }
                else if (attribute.Name.Namespace != X)
                {
                    Set(instance, attribute.Name.LocalName, attribute.Value);
                }
            }
            foreach (var child in node.Elements().Where(e => e.Name != X + "Arguments"))
            {
                int dot = child.Name.LocalName.IndexOf('.');
                if (dot < 0)
                {
                    SetContent(instance, Create(child));
                    continue;
                }
                PropertyInfo property = instance.GetType().GetProperty(child.Name.LocalName.Substring(dot + 1));
                if (property == null)
                {
                    continue;
                }
                foreach (object value in child.Elements().Select(Create))
                {
                    Assign(instance, property, value);
                }
            }
        }

        void SetContent(object instance, object child)
        {
            var content = instance.GetType().GetCustomAttribute<ContentPropertyAttribute>(true);
            PropertyInfo property = content == null ? null : instance.GetType().GetProperty(content.Name);
            if (property == null)
            {
                Add(instance, child);
            }
            else
            {
                Assign(instance, property, child);
            }
        }

        // A writable property takes the value; a collection property gets it added.
        static void Assign(object instance, PropertyInfo property, object value)
        {
            if (property.CanWrite)
            {
                property.SetValue(instance, value);
            }
            else
            {
                Add(property.GetValue(instance), value);
            }
        }

        static void Add(object collection, object item)
        {
            collection.GetType().GetMethod("Add").Invoke(collection, new[] { item });
        }

        // Attached property (Grid.Row), event (a method of the page) or property; what the stand-in
        // does not model (colours of text, fonts, corner radius...) is skipped.
        void Set(object instance, string name, string text)
        {
            int dot = name.IndexOf('.');
            if (dot > 0)
            {
                MethodInfo setter = Resolve(XName.Get(name.Substring(0, dot), FormsNamespace)).GetMethod("Set" + name.Substring(dot + 1));
                setter?.Invoke(null, new[] { instance, Convert(text, setter.GetParameters()[1].ParameterType) });
                return;
            }
            EventInfo eventInfo = instance.GetType().GetEvent(name);
            if (eventInfo != null)
            {
                MethodInfo handler = root.GetType().GetMethod(text, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    ?? throw new InvalidOperationException($"{root.GetType().FullName} has no method {text} for {name}");
                eventInfo.AddEventHandler(instance, Delegate.CreateDelegate(eventInfo.EventHandlerType, root, handler));
                return;
            }
            PropertyInfo property = instance.GetType().GetProperty(name);
            // An attribute that names no property, or a read-only one, is skipped silently here,
            // where the Xamarin.Forms XAML loader fails with a XamlParseException.
            if (property == null || !property.CanWrite)
            {
                return;
            }
            // Only {Binding ...} is read as a markup extension; others such as {StaticResource}
            // reach Convert as plain text, whereas Xamarin.Forms evaluates them.
            if (text.StartsWith("{Binding "))
            {
                ((BindableObject)instance).AddBinding(property, text.Substring(9).TrimEnd('}').Trim());
                return;
            }
            property.SetValue(instance, Convert(text, property.PropertyType));
        }

        static object Convert(string text, Type type)
        {
            if (type == typeof(string) || type == typeof(object))
            {
                return text;
            }
            if (type.IsEnum)
            {
                return Enum.Parse(type, text);
            }
            if (type.IsPrimitive)
            {
                return System.Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
            }
            FieldInfo named = type.GetField(text, BindingFlags.Public | BindingFlags.Static);
            if (named != null)
            {
                return named.GetValue(null);
            }
            MethodInfo parse = type.GetMethod("op_Implicit", new[] { typeof(string) })
                ?? type.GetMethod("Parse", BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic, null, new[] { typeof(string) }, null);
            return parse.Invoke(null, new object[] { text });
        }

        // Default xmlns: Xamarin.Forms; clr-namespace:NS: that namespace in the loaded assemblies.
        static Type Resolve(XName name)
        {
            string space = name.NamespaceName == FormsNamespace
                ? "Xamarin.Forms"
                : name.NamespaceName.Substring("clr-namespace:".Length).Split(';')[0];
            string fullName = space + "." + name.LocalName;
            return AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(fullName)).FirstOrDefault(t => t != null)
                ?? throw new InvalidOperationException("XAML type not found: " + fullName);
        }
    }
}
