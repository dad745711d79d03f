using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace Misc
{
    /// <summary>
    /// Change-notifying base of the bindable models: PropertyChanged and OnPropertyChanged come
    /// from ModelBase, SetProperty stores a value and raises the change only when it differs.
    /// </summary>
    public class BindableBase : DalviTor.Model.ModelBase
    {
        protected bool SetProperty<T>(ref T storage, T value, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(storage, value))
            {
                return false;
            }

            storage = value;
            OnPropertyChanged(propertyName);
            return true;
        }
    }
}
