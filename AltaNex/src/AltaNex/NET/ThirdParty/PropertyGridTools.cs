/*
 * Reaches a PropertyGrid's private view field by reflection, so a UITypeEditor can be given the
 * service provider it expects. The field names are tried in turn, and the first that yields a
 * usable object is returned, wrapped when it only offers the editor service. Null comes back when
 * neither field exists or holds a suitable object.
 */
using System;
using System.Reflection;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace AltaNex.NET.ThirdParty
{
    public static class PropertyGridTools
    {
        /// <summary>
        /// The grid's private view (.NET "gridView", Mono "property_grid_view") as the service provider
        /// a UITypeEditor needs. Mono's view is only an IWindowsFormsEditorService, so it is wrapped.
        /// </summary>
        public static object GetPropertyGridView(PropertyGrid propertyGridArg)
        {
            foreach (string name in new[] { "gridView", "property_grid_view" })
            {
                FieldInfo field = typeof(PropertyGrid).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance);
                object view = field == null ? null : field.GetValue(propertyGridArg);
                // A view that already is a service provider is returned as it is, without
                // wrapping.
                if (view is IServiceProvider) return view;
                if (view is IWindowsFormsEditorService) return new EditorServiceProvider((IWindowsFormsEditorService)view);
            }
            return null;
        }

        private class EditorServiceProvider : IServiceProvider
        {
            private readonly IWindowsFormsEditorService service;

            public EditorServiceProvider(IWindowsFormsEditorService serviceArg)
            {
                service = serviceArg;
            }

            public object GetService(Type serviceTypeArg)
            {
                // Only the editor service is answered; any other requested type gets null.
                return serviceTypeArg == typeof(IWindowsFormsEditorService) ? service : null;
            }
        }
    }
}
