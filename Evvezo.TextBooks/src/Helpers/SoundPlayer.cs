using System;
using System.Windows;

namespace Evvezo.TextBooks.Helpers
{
    /// <summary>
    /// The program's sounds, played from its resources.
    /// </summary>
    public static class SoundPlayer
    {
        public static void PlayRemoveHighlightSound()
        {
            var sound = Application.GetResourceStream(new Uri("pack://application:,,,/Assets/Sounds/remove_highlight.wav"));
            new System.Media.SoundPlayer(sound.Stream).Play();
        }
    }
}
