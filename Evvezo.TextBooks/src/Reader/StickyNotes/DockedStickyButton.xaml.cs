/*
 * A WPF button that stands for a docked sticky note, with background and foreground strings that
 * follow the pointer. It shows the StickyColor's rest colors normally, its hover colors on enter,
 * and a fixed pressed pair on press or click. The control is its own DataContext, so the XAML
 * binds to ButtonBackground and ButtonForeground, and each change raises PropertyChanged to
 * refresh them. A click is handed to whatever delegate was assigned to OnClick.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Input;
using DataViewModel;
using JetBrains.Annotations;
using Evvezo.TextBooks.Reader.SmartLinks;
using System.Windows.Controls;


namespace Evvezo.TextBooks.Reader.StickyNotes
{
    public sealed partial class DockedStickyButton : INotifyPropertyChanged
    {
        #region Public Properties
        public int StickyId { get; set; }
        public int HighlightId { get; set; }
        public int HighlightType {
            get
            {
                return m_highlightType;
            }
            set
            {
                m_highlightType = value;
                OnPropertyChanged("HighlightType");
            }
        }
        public string ButtonBackground
        {
            get { return _buttonBackground; }
            // This is changed only through SetColors or the StickyColor setter, so the shown
            // colors come either from the current StickyColor or from the fixed pressed pair.
            private set
            {
                _buttonBackground = value;
                OnPropertyChanged("ButtonBackground");
            }
        }

        public string ButtonForeground
        {
            get { return _buttonForeground; }
            private set
            {
                _buttonForeground = value;
                OnPropertyChanged("ButtonForeground");
            }
        }

        public StickyColor StickyColor
        {
            get { return _stickyColor; }
            // Assigning a new color applies its rest colors at once, even while the pointer is
            // over the button or pressing it.
            set
            {
                _stickyColor = value;
                ButtonBackground = value.BackgroundColor;
                ButtonForeground = value.ForegroundColor;
                OnPropertyChanged("StickyColor");
            }
        }
        public int VerticalOffset {get;set;}
        #endregion

        #region Constructor
        public DockedStickyButton(StickyColor color)
        {
            InitializeComponent();
            DataContext = this;
            // The field is set directly and skips the setter, so SetRestColor is needed to fill
            // the bound color properties.
            _stickyColor = color;

            SetRestColor();

            DockedButton.Click += DockedButton_Click;
            // Preview (tunneling) mouse events are used so the color changes run before the button
            // does its own handling of the press and release.
            DockedButton.PreviewMouseDown += DockedStickyButton_PointerPressed;
            DockedButton.PreviewMouseUp += DockedStickyButton_PointerReleased;
            DockedButton.MouseLeave += DockedStickyButton_PointerExited;
            DockedButton.MouseEnter += DockedStickyButton_PointerEntered;
        }
        #endregion

        #region Event Handlers
        private void DockedStickyButton_PointerPressed(object sender, MouseButtonEventArgs mouseButtonEventArgs)
        {
            SetPressedColor();
        }
    
        private void DockedStickyButton_PointerReleased(object sender, MouseButtonEventArgs mouseButtonEventArgs)
        {
            SetRestColor();
        }

        private void DockedStickyButton_PointerEntered(object sender, MouseEventArgs mouseEventArgs)
        {
            SetHoverColor();
        }

        private void DockedStickyButton_PointerExited(object sender, MouseEventArgs mouseEventArgs)
        {
            SetRestColor();
        }

        private void DockedButton_Click(object sender, RoutedEventArgs e)
        {
            SetPressedColor();
            // Hands the click to the owner; the default delegate does nothing.
            OnClick(this);
          
        }
        #endregion

        #region Methods

        private void SetHoverColor()
        {
            SetColors(_stickyColor.HoverBackgroundColor, _stickyColor.HoverForegroundColor);
        }

        private void SetRestColor()
        {
            SetColors(_stickyColor.BackgroundColor, _stickyColor.ForegroundColor);
        }

        private void SetPressedColor()
        {
            // The pressed colors are fixed and do not depend on the sticky color.
            SetColors("Black", "White");
        }

        /// <summary>
        /// Each assignment raises its own PropertyChanged, so one color change produces two
        /// notifications.
        /// </summary>
        private void SetColors(string backgroundColor, string foregroundColor)
        {
            ButtonBackground = backgroundColor;
            ButtonForeground = foregroundColor;
        }
        #endregion
#pragma warning disable 0067
        /// <summary>
        /// This public field defaults to an empty lambda, so it can be invoked without a null
        /// check; assigning it replaces any earlier handler instead of adding one.
        /// </summary>
        public Action<DockedStickyButton> OnClick = x => { };
#pragma warning disable 0067

        #region INotifyPropertyChanged
        public event PropertyChangedEventHandler PropertyChanged;

        [NotifyPropertyChangedInvocator]
        private void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            // Copying the event to a local variable keeps a subscriber that is removed between the
            // null check and the call from causing a null reference.
            var handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion

        #region Private members
        private string _buttonBackground;
        private string _buttonForeground;
        private StickyColor _stickyColor;
        private int m_highlightType;
        #endregion
    }

    #region Struct Definition
    /// <summary>
    /// A value type that pairs a horizontal offset with the sticky and highlight ids; as a struct,
    /// it is copied on every assignment.
    /// </summary>
    public struct StickyButtonTag
    {
        public int HorizontalOffset  {get; set;}
        public int StickyId {get; set; }

        public int HighlightId { get; set; }
    }
    #endregion
    
}
