using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Reflection;
using System.Runtime;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
namespace __XamlGeneratedCode__
{
    /// <summary>A resource dictionary containing the application's theme colour definitions.</summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [XamlFilePath("Colors.xaml")]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public class __Typef51ddc4073ad4dca988f2518c09f0375 : ResourceDictionary
    {
        /// <summary>Construct a new <see cref="__Typef51ddc4073ad4dca988f2518c09f0375" />.</summary>
        [GeneratedCode("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
        public __Typef51ddc4073ad4dca988f2518c09f0375()
        {
            InitializeComponent();
        }

        [GeneratedCode("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
        private void InitializeComponent()
        {
#pragma warning disable
            if (ResourceLoader.CanProvideContentFor(new ResourceLoader.ResourceLoadingQuery { AssemblyName = typeof(__Typef51ddc4073ad4dca988f2518c09f0375).GetTypeInfo().Assembly.GetName(), ResourcePath = "Colors.xaml", Instance = this }))
            {
                __InitComponentRuntime();
                return;
            }
            if (global::Xamarin.Forms.Xaml.Internals.XamlLoader.XamlFileProvider != null)
            {
                var xamlPath = global::Xamarin.Forms.Xaml.Internals.XamlLoader.XamlFileProvider(GetType());
                if (xamlPath != null)
                {
                    __InitComponentRuntime();
                    return;
                }
            }
#pragma warning restore
            var colors = this;
            var typeColor = new Color(0.5254902243614197, 0.572549045085907, 0.6313725709915161, 1.0);
            var lineColor = new global::Xamarin.Forms.Color(0.5254902243614197, 0.572549045085907, 0.6313725709915161, 1.0);
            var __root = colors;
            var scopeExt4 = new global::Xamarin.Forms.Internals.NameScope();
            __root.Add("SectionHeaderTextColor", typeColor);
            __root.Add("SectionHeaderLineColor", lineColor);
            return;
        }

        private void __InitComponentRuntime()
        {
            global::Xamarin.Forms.Xaml.Extensions.LoadFromXaml(this, typeof(__Typef51ddc4073ad4dca988f2518c09f0375));
        }
    }
}
