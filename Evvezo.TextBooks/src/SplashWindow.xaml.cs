/*
 * Shows a splash window whose bindings resolve against the window itself. It exposes a status text
 * that raises change notifications and the shared AssetsManager instance, and it lets the user
 * drag the window by holding the left mouse button anywhere on it.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Evvezo.Analytics;
using DataViewModel;
using Evvezo.TextBooks.Common;
using System.Threading.Tasks.Dataflow;
using Evvezo.TextBooks.View;

namespace Evvezo.TextBooks
{
  /// <summary>
  /// Interaction logic for SplashWindow.xaml
  /// </summary>
  public partial class SplashWindow : Window, INotifyPropertyChanged
  {
    private string _statusText;

    public string StatusText
    {
      get { return _statusText; }
      set
      {
        // The value is stored and notification raised on every set, even when the value is
        // unchanged, so bound text always refreshes.
        _statusText = value;
        NotifyPropertyChanged("StatusText");
      }
    }

    public AssetsManager AssetsManager
    {
      get { return Evvezo.TextBooks.AssetsManager.Instance; }
    }
    public SplashWindow()
    {
      // Setting DataContext before InitializeComponent lets XAML bindings to StatusText and
      // AssetsManager find this window as their source.
      this.DataContext = this;
      InitializeComponent();

      this.MouseDown += SplashWindow_MouseDown;
      
    }
    void SplashWindow_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
    {
      // WPF's DragMove throws unless the left mouse button is down, so other buttons are ignored.
      if (e.LeftButton == MouseButtonState.Pressed)
        DragMove();
    }

    #region INotifyPropertyChanged Members

    public event PropertyChangedEventHandler PropertyChanged;

    protected virtual void NotifyPropertyChanged(string propertyName)
    {
      // With no subscribers the event is null and nothing is raised.
      if (this.PropertyChanged != null)
        PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
    }
    #endregion
  }
}
