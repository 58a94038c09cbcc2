/*
 * Builds a property descriptor collection for an object's public instance properties, each wrapped
 * in a PropertyInfoDescriptor. Every DependsOnPropertyAttribute is replaced by what its Evaluate
 * returns for that object. Other attributes, inherited ones included, pass through unchanged.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Reflection;

namespace AltaNex.NET.DataStructure
{
    public sealed class DynamicTypeDescriptor
    {
        public DynamicTypeDescriptor()
        {
        }

        public static PropertyDescriptorCollection GetProperties(object component)
        {
            PropertyInfo[] props = component.GetType().GetProperties(
                                        BindingFlags.Instance |
                                        BindingFlags.Public);

            ArrayList col = new ArrayList(props.Length);

            foreach (PropertyInfo prop in props)
            {
                ArrayList attributes = new ArrayList();

                foreach (Attribute attr in prop.GetCustomAttributes(true))
                {
                    // Evaluate's result must be an Attribute, or ToArray(typeof(Attribute)) below
                    // throws InvalidCastException.
                    if (attr is DependsOnPropertyAttribute)
                        attributes.Add(((DependsOnPropertyAttribute)attr).Evaluate(component));
                    else
                        attributes.Add(attr);
                }
                col.Add(new PropertyInfoDescriptor(prop, (Attribute[])attributes.ToArray(typeof(Attribute))));
            }

            return new PropertyDescriptorCollection((PropertyDescriptor[])col.ToArray(typeof(PropertyDescriptor)));
        }
    }
}
