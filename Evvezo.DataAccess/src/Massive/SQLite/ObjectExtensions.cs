using System.Collections.Generic;
using Massive.SQLite;
using System.Linq;
using System.Dynamic;
using System.Reflection;
using System;

namespace Massive.SQLite
{
    /// <summary>
    ///     Object Extensions
    ///     Modified from:
    ///         http://stackoverflow.com/questions/9553957/how-to-create-dynamic-anonymous-class/9555739#9555739
    /// </summary>
    public static class ObjectExtensions
    {
        public static dynamic ToExpando(this System.Object o)
        {
            ExpandoObject e = new ExpandoObject();

            var dict = (IDictionary<string, object>)e;

            //try it first as a dynamic type
            if (o is ExpandoObject)
            {
                return o;
            }

            //ok, not - look at the properties with reflection
            var props = o.GetType().GetTypeInfo().DeclaredProperties;
            foreach (var prop in props)
            {
                // Only properties declared on the object's own type are copied, not inherited
                // ones, and the dictionary keys follow the property names exactly.
                dict.Add(prop.Name, prop.GetValue(o, null));
            }

            return e;
        }

        public static IDictionary<string, object> ToDictionary(this System.Object thingy)
        {
            // The cast is valid because ToExpando always returns an ExpandoObject.
            return (IDictionary<string, object>)thingy.ToExpando();
        }
    }
}
