/*
 * Attaches one string Value to a property, at most once per property.
 */
using System;

namespace Common
{
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
    public class XmlCommentAttribute : Attribute
    {
        public String Value{get;set;}
    }
}
