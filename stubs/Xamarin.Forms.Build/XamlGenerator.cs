// Stand-in for Xamarin.Forms' XAML build step: for each .xaml (an AdditionalFile) it writes the
// partial class of its x:Class, with a field for each x:Name and InitializeComponent, which
// hands the XAML to Xamarin.Forms.Xaml.Extensions.LoadFromXaml and binds the fields.
using System;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using Microsoft.CodeAnalysis;

namespace Xamarin.Forms.Build
{
    [Generator]
    public sealed class XamlGenerator : IIncrementalGenerator
    {
        static readonly XNamespace X = "http://schemas.microsoft.com/winfx/2009/xaml";

        public void Initialize(IncrementalGeneratorInitializationContext context)
        {
            var files = context.AdditionalTextsProvider.Where(f => f.Path.EndsWith(".xaml", StringComparison.OrdinalIgnoreCase));
            context.RegisterSourceOutput(files, (output, file) =>
            {
                string xaml = file.GetText(output.CancellationToken).ToString();
                XElement root = XDocument.Parse(xaml).Root;
                string fullName = (string)root.Attribute(X + "Class");
                int dot = fullName.LastIndexOf('.');
                var named = root.Descendants().Where(e => e.Attribute(X + "Name") != null)
                    .Select(e => new { Name = (string)e.Attribute(X + "Name"), Type = TypeName(e.Name) }).ToList();

                var source = new StringBuilder();
                source.Append("namespace ").Append(fullName.Substring(0, dot)).Append("\n{\n");
                source.Append("    partial class ").Append(fullName.Substring(dot + 1)).Append("\n    {\n");
                foreach (var n in named)
                {
                    // Fields are always private here; Xamarin.Forms honours x:FieldModifier.
                    source.Append($"        private {n.Type} {n.Name};\n");
                }
                source.Append("\n        private void InitializeComponent()\n        {\n");
                // The XAML is embedded and parsed at run time; Xamarin.Forms with
                // XamlCompilationOptions.Compile turns it into IL at build time instead.
                source.Append("            global::Xamarin.Forms.Xaml.Extensions.LoadFromXaml(this, @\"").Append(xaml.Replace("\"", "\"\"")).Append("\");\n");
                foreach (var n in named)
                {
                    source.Append($"            {n.Name} = this.FindByName<{n.Type}>(\"{n.Name}\");\n");
                }
                source.Append("        }\n    }\n}\n");
                output.AddSource(fullName + ".xaml.g.cs", source.ToString());
            });
        }

        static string TypeName(XName name)
        {
            string space = name.NamespaceName == "http://xamarin.com/schemas/2014/forms"
                ? "Xamarin.Forms"
                : name.NamespaceName.Substring("clr-namespace:".Length).Split(';')[0];
            return "global::" + space + "." + name.LocalName;
        }
    }
}
