namespace DataViewModel
{
    /// <summary>
    /// Base of the view models and shelf models: change notification and SetProperty.
    /// </summary>
    public class ViewModelBase : Misc.BindableBase
    {
    }
}
