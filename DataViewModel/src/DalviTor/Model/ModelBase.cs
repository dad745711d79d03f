/*
 * Base model that raises property-change notifications through one protected helper; its Dispose
 * method only suppresses finalization.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace DalviTor.Model
{
    public class ModelBase : INotifyPropertyChanged
    {
        public ModelBase()
        {

        }

        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            // The local copy keeps the null check and the invocation on the same delegate.
            var handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
