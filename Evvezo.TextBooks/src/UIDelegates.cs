using System.Windows.Input;

namespace Evvezo.TextBooks.UIDelegates
{
    public delegate void ImportUserPdfHandler(string filePath);

    public delegate void ShowMyStuffHandler(bool show);

    public delegate void OnKeyDownHandler(KeyEventArgs e);

    public delegate void VideoOpenedHandler();
}
