/*
 * Wraps the templated text box txtSearch as a search field that swaps between a watermark and a
 * clear button depending on whether any text is entered. The control binds to itself, so the
 * private _clearIsVisible value drives both ClearIsVisible and the derived WatermarkIsVisible
 * through change notifications. Clear, find, text-change and Enter-key actions are each relayed to
 * an event for the hosting page.
 */
using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Markup;
using Localized = AppResources.Localized;

namespace Evvezo.TextBooks.Controls
{
	public partial class SearchTextBox : INotifyPropertyChanged
	{
		public static readonly DependencyProperty WatermarkTextDependencuProperty =
			DependencyProperty.Register("WatermarkText", typeof (string), typeof (SearchTextBox), new PropertyMetadata(null));

		private Visibility _clearIsVisible;

		public SearchTextBox()
		{
			InitializeComponent();
			// Bindings in the markup for WatermarkText, ClearIsVisible and WatermarkIsVisible
			// resolve against this control.
			DataContext = this;
			// Runs after InitializeComponent so txtSearch exists; empty text collapses the clear
			// button, which in turn makes the watermark visible.
			ClearIsVisible = String.IsNullOrEmpty(txtSearch.Text) ? Visibility.Collapsed : Visibility.Visible;
			WatermarkText = Localized.Strings.Search_term;
		}

		public string WatermarkText
		{
			get { return (string)GetValue(WatermarkTextDependencuProperty); }
			set { SetValue(WatermarkTextDependencuProperty, value); }
		}

		public Visibility ClearIsVisible
		{
			get { return _clearIsVisible; }
			// Both names are raised because WatermarkIsVisible has no storage of its own and is
			// computed from this value.
			set
			{
				_clearIsVisible = value;
				OnPropertyChanged("ClearIsVisible");
				OnPropertyChanged("WatermarkIsVisible");
			}
		}


		/// <summary>
		/// Any value other than Visible, including Hidden, shows the watermark.
		/// </summary>
		public Visibility WatermarkIsVisible => ClearIsVisible != Visibility.Visible ? Visibility.Visible : Visibility.Collapsed;

		public string Text
		{
			get { return txtSearch.Text; }
			set { txtSearch.Text = value; }
		}
		
		public event EventHandler ClearButtonPressed;

		private void PART_ClearButton_OnClick(object sender, RoutedEventArgs e)
		{
			// The text is cleared before subscribers are told, so they read an empty Text.
			txtSearch.Text = string.Empty;
			if (ClearButtonPressed != null)
			{
				// The sender passed on is the clicked button, not this control.
				ClearButtonPressed(sender, e);
			}
		}

		public event Action FindPressed;

		private void ButtonBase_OnClick(object sender, RoutedEventArgs e)
		{
			if (FindPressed != null)
			{
				FindPressed();
			}
		}
		
		public event TextChangedEventHandler TextChanged;

		private void TxtSearch_OnTextChanged(object sender, TextChangedEventArgs e)
		{
			// Recomputed on every edit, so the clear button appears with the first character and
			// hides again once the box is emptied.
			ClearIsVisible = String.IsNullOrEmpty(txtSearch.Text) ? Visibility.Collapsed : Visibility.Visible;
			
			if (TextChanged != null)
			{
				// Re-raised with this control as sender but with the inner text box's event
				// arguments.
				TextChanged(this, e);
			}
		}

		public event KeyEventHandler EnterPressed;

		private void TxtSearch_OnKeyUp(object sender, KeyEventArgs e)
		{
			// Only the Return key counts, and only on key release.
			if (e.Key == Key.Return)
				if (EnterPressed != null)
				{
					EnterPressed(this, e);
				}
		}

		public void SetFocus()
		{
			txtSearch.Focus();
		}

		#region INotifyPropertyChanged Members

		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// Returns false and raises no notification when the stored value already equals the new
		/// one.
		/// </summary>
		protected bool SetProperty<T>(ref T storage, T value, [CallerMemberName] string propertyName = null)
		{
			if (Equals(storage, value))
			{
				return false;
			}

			storage = value;
			OnPropertyChanged(propertyName);
			return true;
		}

		protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
		{
			var handler = PropertyChanged;
			if (handler != null)
			{
				handler(this, new PropertyChangedEventArgs(propertyName));
			}
		}

		#endregion
	}
}
