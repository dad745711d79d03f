/*
 * A WPF TextBlock that shows an integer count through one of three format strings. All four
 * dependency properties share one change callback, which chooses a format by count, puts the value
 * into it and writes the result to Text. WPF does not run the callback for default values, so Text
 * is only computed once one of the properties changes.
 */
using System.Windows;
using System.Windows.Controls;

namespace Evvezo.TextBooks.Controls {
	public class PluralizingTextBlock : TextBlock {
		/// <summary>
		/// Default for all three formats; it shows just the number.
		/// </summary>
		public const string DefaultFormat = "{0}";

		#region Overrides
		#endregion // Overrides

		#region DependencyProperties
		public string ZeroFormat {
			get { return (string)GetValue(PluralizingTextBlock.ZeroFormatProperty); }
			set { SetValue(PluralizingTextBlock.ZeroFormatProperty, value); }
		}

		public string OneFormat {
			get { return (string)GetValue(PluralizingTextBlock.OneFormatProperty); }
			set { SetValue(PluralizingTextBlock.OneFormatProperty, value); }
		}

		public string ManyFormat {
			get { return (string)GetValue(PluralizingTextBlock.ManyFormatProperty); }
			set { SetValue(PluralizingTextBlock.ManyFormatProperty, value); }
		}

		public int Value {
			get { return (int)GetValue(PluralizingTextBlock.ValueProperty); }
			set { SetValue(PluralizingTextBlock.ValueProperty, value); }
		}

		public static readonly DependencyProperty ZeroFormatProperty =
				   DependencyProperty.Register("ZeroFormat", typeof(string), typeof(PluralizingTextBlock), new PropertyMetadata(DefaultFormat, PluralizingPropertyChanged));

		public static readonly DependencyProperty OneFormatProperty =
				   DependencyProperty.Register("OneFormat", typeof(string), typeof(PluralizingTextBlock), new PropertyMetadata(DefaultFormat, PluralizingPropertyChanged));

		public static readonly DependencyProperty ManyFormatProperty =
				   DependencyProperty.Register("ManyFormat", typeof(string), typeof(PluralizingTextBlock), new PropertyMetadata(DefaultFormat, PluralizingPropertyChanged));

		public static readonly DependencyProperty ValueProperty = 
				   DependencyProperty.Register("Value", typeof(int), typeof(PluralizingTextBlock), new PropertyMetadata(0, PluralizingPropertyChanged));
		#endregion // DependencyProperties

		#region PropertyChanged
		/// <summary>
		/// Rereads all four current values on every change, so the order in which properties are
		/// set does not affect the final text.
		/// </summary>
		private static void PluralizingPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e) {
			PluralizingTextBlock obj = sender as PluralizingTextBlock;
			if(obj == null) { return; }

			string strFormat = string.Empty;
			// For example, 0 uses ZeroFormat, 1 uses OneFormat, and 5 or -2 use ManyFormat.
			switch(obj.Value) {
				case 0:
					strFormat = obj.ZeroFormat;
					break;
				case 1:
					strFormat = obj.OneFormat;
					break;
				default:
					strFormat = obj.ManyFormat;
					break;
			}

			// Value is argument index 0, so a format that refers to {1} or higher throws a
			// FormatException.
			string text = string.Format(strFormat, obj.Value);
			// Sets Text as a local value, replacing any Text previously set on this element.
			obj.SetValue(TextBlock.TextProperty, text);
		}
		#endregion // PropertyChanged

	}
}
