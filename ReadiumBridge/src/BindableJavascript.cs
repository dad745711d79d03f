/*
 * Builds the objects that get bound into the browser's JavaScript context. A caller-supplied map
 * from enum value to concrete type drives Create, which instantiates that type through its
 * parameterless constructor and then hands it the wrapped .NET object through Init.
 */
using System;
using System.Collections.Generic;


namespace ReadiumBridge
{
    public interface IBindableJavascriptObject
    {
        void Init(object Object);
    }

    public class BindableJavascriptObjectFactory
    {
        private Dictionary<ReadiumBindableType, Type> _mapEnum2BindableType;

        public BindableJavascriptObjectFactory(Dictionary<ReadiumBindableType, Type> dictionary)
        {
            _mapEnum2BindableType = dictionary;
        }

        public IBindableJavascriptObject Create(ReadiumBindableType type, object fromObject)
        {
            IBindableJavascriptObject jsObject = null;
            // An enum value missing from the map skips creation, so Create returns null.
            if (_mapEnum2BindableType.ContainsKey(type))
            {
                var t = _mapEnum2BindableType[type];
                jsObject = Activator.CreateInstance(t) as IBindableJavascriptObject;
                jsObject.Init(fromObject);
            }

            return jsObject;
        }
    }
}
