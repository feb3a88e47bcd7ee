// Stands in for the Android platform's renderers of navigation pages: as Xamarin.Forms on Android
// does, each navigation page shown gets the renderer registered for its type (ExportRenderer), once,
// living in the one Forms activity, with the toolbar the activity's layout inflates; the renderer is
// laid out over the screen, and the toolbar's navigation click goes to it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using Android.Support.V7.Widget;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.Android;
using Xamarin.Forms.Platform.Android.AppCompat;
using AView = Android.Views.View;

namespace DORVENEX.Host
{
    public class Renderers
    {
        private readonly ConditionalWeakTable<NavigationPage, NavigationPageRenderer> _renderers =
            new ConditionalWeakTable<NavigationPage, NavigationPageRenderer>();
        private readonly FormsAppCompatActivity _activity = new FormsAppCompatActivity();
        private readonly int _width;
        private readonly int _height;

        public Renderers(int width, int height)
        {
            _width = width;
            _height = height;
            Register();
        }

        /// <summary>Plays Forms.Init's renderer registration over the app's assemblies.</summary>
        private static void Register()
        {
            foreach (string file in Directory.GetFiles(AppContext.BaseDirectory, "*.Renderers.dll"))
            {
                try
                {
                    Assembly.LoadFrom(file);
                }
                catch (Exception e)
                {
                    Console.Error.WriteLine("renderers not loaded from " + Path.GetFileName(file) + ": " + e.Message);
                }
            }

            Type[] attributeTypes = AppDomain.CurrentDomain.GetAssemblies()
                .SelectMany(a => SafeAttributes(a))
                .Select(a => a.GetType())
                .Where(t => t.Name == "ExportRendererAttribute" && typeof(HandlerAttribute).IsAssignableFrom(t))
                .Distinct()
                .ToArray();
            if (attributeTypes.Length > 0)
            {
                Registrar.RegisterAll(attributeTypes);
            }
        }

        private static IEnumerable<Attribute> SafeAttributes(Assembly assembly)
        {
            try
            {
                return assembly.GetCustomAttributes();
            }
            catch (Exception)
            {
                return Enumerable.Empty<Attribute>();
            }
        }

        /// <summary>The renderer of a navigation page, created the first time the page is shown.</summary>
        public NavigationPageRenderer Get(NavigationPage page)
        {
            NavigationPageRenderer renderer;
            if (_renderers.TryGetValue(page, out renderer))
            {
                return renderer;
            }

            Type handler = Registrar.Registered.GetHandlerType(page.GetType());
            if (handler == null || !typeof(NavigationPageRenderer).IsAssignableFrom(handler))
            {
                handler = typeof(NavigationPageRenderer);
            }
            renderer = (NavigationPageRenderer)Activator.CreateInstance(handler);
            _renderers.Add(page, renderer);
            renderer.Context = _activity;
            renderer.SetElement(page);
            renderer.AddView(new Toolbar(_activity) { Id = ResourceValue(handler, "Id", "toolbar") ?? 0 });
            return renderer;
        }

        /// <summary>Lays the renderer out over the whole screen.</summary>
        public void Layout(NavigationPageRenderer renderer)
        {
            renderer.Layout(0, 0, _width, _height);
        }

        public Toolbar ToolbarOf(NavigationPageRenderer renderer)
        {
            return renderer.FindViewById<Toolbar>(ResourceValue(renderer.GetType(), "Id", "toolbar") ?? 0);
        }

        /// <summary>The drawable name of the toolbar's navigation icon, null when none is set.</summary>
        public string NavigationIconName(NavigationPageRenderer renderer)
        {
            Toolbar toolbar = ToolbarOf(renderer);
            if (toolbar?.NavigationIcon == null)
            {
                return null;
            }
            int id = toolbar.NavigationIcon.ResourceId;
            Type drawables = ResourceClass(renderer.GetType())?.GetNestedType("Drawable");
            FieldInfo field = drawables?.GetFields(BindingFlags.Public | BindingFlags.Static)
                .FirstOrDefault(f => f.FieldType == typeof(int) && (int)f.GetValue(null) == id);
            return field?.Name ?? ("#" + id);
        }

        /// <summary>The toolbar's navigation click, sent to the renderer as its click listener.</summary>
        public void Click(NavigationPageRenderer renderer)
        {
            ((AView.IOnClickListener)renderer).OnClick(ToolbarOf(renderer));
        }

        private static Type ResourceClass(Type handler)
        {
            Type[] types;
            try
            {
                types = handler.Assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException e)
            {
                types = e.Types.Where(t => t != null).ToArray();
            }
            return types.FirstOrDefault(t => t.Name == "Resource" && t.GetNestedType("Id") != null);
        }

        private static int? ResourceValue(Type handler, string kind, string name)
        {
            FieldInfo field = ResourceClass(handler)?.GetNestedType(kind)?.GetField(name, BindingFlags.Public | BindingFlags.Static);
            return field != null ? (int?)(int)field.GetValue(null) : null;
        }
    }
}
