// Stand-in for Xamarin.Forms.Xaml: the XamlCompilation attribute, and a small XAML loader behind
// InitializeComponent that builds an object from the embedded .xaml whose x:Class names its type
// (elements, property elements, content children, attribute values, {Binding}, event handlers, x:Name fields,
// a MultiBinding's StringFormat over Bindings with a Source).
// What no job needs (resources, styles, OnPlatform, other MultiBindings, attached properties) is skipped quietly.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;

namespace Xamarin.Forms.Xaml
{
    public enum XamlCompilationOptions
    {
        Skip = 1,
        Compile = 2
    }

    [AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Module | AttributeTargets.Class)]
    public sealed class XamlCompilationAttribute : Attribute
    {
        /// <summary>
        /// The argument is dropped; Xamarin's attribute keeps it in its XamlCompilationOptions
        /// property, and with Compile the build turns the XAML into code instead of parsing it at
        /// run time.
        /// </summary>
        public XamlCompilationAttribute(XamlCompilationOptions xamlCompilationOptions) { }
    }

    static class XamlLoader
    {
        const string FormsNamespace = "http://xamarin.com/schemas/2014/forms";
        const string XNamespace = "http://schemas.microsoft.com/winfx/2009/xaml";
        const string ClrNamespace = "clr-namespace:";
        const BindingFlags AnyInstance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        public static void Load(object root)
        {
            var type = root.GetType();
            var xaml = FindXaml(type) ?? throw new InvalidOperationException($"No embedded .xaml has x:Class=\"{type.FullName}\".");
            Fill(root, xaml, root);
        }

        static XElement FindXaml(Type type)
        {
            foreach (var name in type.Assembly.GetManifestResourceNames().Where(n => n.EndsWith(".xaml", StringComparison.OrdinalIgnoreCase)))
            {
                using var stream = type.Assembly.GetManifestResourceStream(name);
                var xaml = XDocument.Load(stream).Root;
                if ((string)xaml.Attribute(XName.Get("Class", XNamespace)) == type.FullName)
                    return xaml;
            }
            return null;
        }

        static void Fill(object target, XElement xaml, object root)
        {
            foreach (var attribute in xaml.Attributes())
                SetAttribute(target, attribute, root);
            foreach (var child in xaml.Elements())
            {
                if (child.Name.LocalName.Contains('.'))
                    SetPropertyElement(target, child, root);
                else
                    AddContent(target, Build(child, root));
            }
        }

        static object Build(XElement xaml, object root)
        {
            var type = FindType(xaml.Name, root);
            if (type == null || type.IsAbstract || type.GetConstructor(Type.EmptyTypes) == null)
                return null;
            var built = Activator.CreateInstance(type);
            Fill(built, xaml, root);
            return built;
        }

        static Type FindType(XName name, object root)
        {
            var xmlns = name.NamespaceName;
            if (xmlns == FormsNamespace)
                return typeof(Element).Assembly.GetType("Xamarin.Forms." + name.LocalName);
            if (!xmlns.StartsWith(ClrNamespace))
                return null;
            var fullName = xmlns.Substring(ClrNamespace.Length).Split(';')[0] + "." + name.LocalName;
            return root.GetType().Assembly.GetType(fullName)
                ?? AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(fullName)).FirstOrDefault(t => t != null);
        }

        static void AddContent(object target, object child)
        {
            if (child is View view)
            {
                if (target is ContentPage page)
                    page.Content = view;
                else if (target is Layout layout)
                    layout.Children.Add(view);
            }
        }

        /// <summary>&lt;Type.Property&gt;: sets the property, when the target has it, to the first element built inside.</summary>
        static void SetPropertyElement(object target, XElement xaml, object root)
        {
            var name = xaml.Name.LocalName.Substring(xaml.Name.LocalName.LastIndexOf('.') + 1);
            var property = BindableProperty.FindProperty(target.GetType(), name);
            if (property?.SetMethod?.IsPublic != true)
                return;
            var value = xaml.Elements().Select(e => e.Name.LocalName == "MultiBinding" ? Format(e) : Build(e, root)).FirstOrDefault(v => v != null);
            if (value != null && property.PropertyType.IsInstanceOfType(value))
                property.SetValue(target, value);
        }

        /// <summary>A MultiBinding whose Bindings all have a plain Source: its StringFormat over the sources; else null.</summary>
        static string Format(XElement multiBinding)
        {
            // The result is a fixed string set once, where Xamarin's MultiBinding stays a live
            // binding that refreshes when any of its bindings changes.
            var format = (string)multiBinding.Attribute("StringFormat");
            var sources = multiBinding.Elements().Select(binding => (string)binding.Attribute("Source")).ToArray();
            if (format == null || sources.Any(source => source == null || source.StartsWith("{")))
                return null;
            return string.Format(CultureInfo.InvariantCulture, format.StartsWith("{}") ? format.Substring(2) : format, sources);
        }

        static void SetAttribute(object target, XAttribute attribute, object root)
        {
            if (attribute.IsNamespaceDeclaration)
                return;
            if (attribute.Name.NamespaceName == XNamespace)
            {
                if (attribute.Name.LocalName == "Name")
                    SetNamedField(root, attribute.Value, target);
                return;
            }
            var name = attribute.Name.LocalName;
            if (attribute.Name.NamespaceName.Length > 0 || name.Contains('.'))
                return;
            var value = attribute.Value;
            if (value.StartsWith("{}"))
                value = value.Substring(2);
            else if (value.StartsWith("{"))
            {
                SetMarkup(target, name, value);
                return;
            }
            var targetEvent = target.GetType().GetEvent(name);
            if (targetEvent != null)
            {
                AddHandler(target, targetEvent, value, root);
                return;
            }
            var property = BindableProperty.FindProperty(target.GetType(), name);
            if (property?.SetMethod?.IsPublic == true && BindableProperty.TryConvert(value, property.PropertyType, out var converted))
                property.SetValue(target, converted);
        }

        /// <summary>{Binding X} and {Binding Path=X} bind the XProperty, or set X where X is itself a Binding; other markup extensions are skipped.</summary>
        static void SetMarkup(object target, string name, string value)
        {
            var words = value.Trim('{', '}', ' ').Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0 || words[0] != "Binding" || !(target is BindableObject bindable))
                return;
            var path = "";
            foreach (var part in (words.Length > 1 ? words[1] : "").Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries))
            {
                var equals = part.IndexOf('=');
                if (equals < 0)
                    path = part;
                else if (part.Substring(0, equals).Trim() == "Path")
                    path = part.Substring(equals + 1).Trim();
            }
            var field = target.GetType().GetField(name + "Property", BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy);
            if (field?.GetValue(null) is BindableProperty property)
                bindable.SetBinding(property, new Binding(path));
            else if (BindableProperty.FindProperty(target.GetType(), name) is { PropertyType: var type } member && type == typeof(Binding))
                member.SetValue(target, new Binding(path));
        }

        static void AddHandler(object target, EventInfo targetEvent, string methodName, object root)
        {
            var method = Lineage(root.GetType()).Select(t => t.GetMethod(methodName, AnyInstance)).FirstOrDefault(m => m != null)
                ?? throw new InvalidOperationException($"{root.GetType().FullName} has no method {methodName} for the event {targetEvent.Name}.");
            targetEvent.AddEventHandler(target, Delegate.CreateDelegate(targetEvent.EventHandlerType, root, method));
        }

        /// <summary>x:Name: the root's field of that name, when the code-behind declares one.</summary>
        static void SetNamedField(object root, string name, object value)
        {
            var field = Lineage(root.GetType()).Select(t => t.GetField(name, AnyInstance)).FirstOrDefault(f => f != null);
            if (field != null && field.FieldType.IsInstanceOfType(value))
                field.SetValue(root, value);
        }

        static IEnumerable<Type> Lineage(Type type)
        {
            for (; type != null; type = type.BaseType)
                yield return type;
        }
    }
}
