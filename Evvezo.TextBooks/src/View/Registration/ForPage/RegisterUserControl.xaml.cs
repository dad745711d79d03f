/*
 * Drives a two-step registration form: step one collects name, email and password, step two
 * collects school year, gender and institution, and the join button sends them to the shared
 * registration manager. CanContinue and CanRegister are recomputed from the fields on each
 * relevant event and are raised as property changes, which the markup can bind to because the
 * control is its own DataContext. On load, the school-year and gender lists and the institution
 * list are filled, and the institution box filters that list as the user types. A successful join
 * that leaves the manager registered is followed at once by a sign-in with the same email and
 * password.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Evvezo.ContentDelivery.Registration;
using Evvezo.DataAccess.ContentManager;
using DataStore = Evvezo.Storage.DataAccess.DataStore;
using Evvezo.TextBooks.Controls;
using Misc;
using Evvezo.TextBooks.Reader.HtmlLinks;
using Microsoft.Win32;
using AppResources.Localized;

namespace Evvezo.TextBooks.View.Registration.ForPage
{
	/// <summary>
	/// Interaction logic for RegisterUserControl.xaml
	/// </summary>
	public sealed partial class RegisterUserControl : INotifyPropertyChanged
	{
		/// <summary>
		/// Shared application singleton, used for the connectivity check and as the source of the
		/// registration manager.
		/// </summary>
		private readonly ApplicationShell _app = ApplicationShell.Instance;
		/// <summary>
		/// Navigation and confirm keys that the institution box's key handler acts on directly;
		/// after handling them it returns early so they never trigger refiltering.
		/// </summary>
		private readonly List<Key> _keysToIgnore = new List<Key>
		{
			Key.Down, Key.Up, Key.Left, Key.Right, Key.Next, Key.Prior,
			Key.End, Key.Home, Key.Return, Key.Escape
		};

		/// <summary>
		/// Each entry is (id, combo label, watermark sample text for the institution box). The list
		/// order is the display order, so ids are not sequential; id 0 marks the not-in-school
		/// entry, which never opens the institution popup.
		/// </summary>
		private readonly List<Tuple<int, string, string>> _graduationYears = new List<Tuple<int, string, string>>
		                                                                                 {
			                                                                                 new Tuple<int, string, string>(9, AppResources.Localized.Strings.Registration_GraduationYears_ElementaryStudent,AppResources.Localized.Strings.Registration_Ocupation_ElementarySchoolSampleText),
			                                                                                 new Tuple<int, string, string>(10,AppResources.Localized.Strings.Registration_GraduationYears_JuniorHighMiddleSchoolStudent,AppResources.Localized.Strings.Registration_Ocupation_MiddleSchoolSampleText),
			                                                                                 new Tuple<int, string, string>(7,AppResources.Localized.Strings.Registration_GraduationYears_HighSchoolStudent,AppResources.Localized.Strings.Registration_Ocupation_HighSchoolSampleText),
			                                                                                 new Tuple<int, string, string>(1,AppResources.Localized.Strings.Registration_GraduationYears_Freshman,AppResources.Localized.Strings.Registration_Ocupation_UniversitySampleText),
			                                                                                 new Tuple<int, string, string>(2,AppResources.Localized.Strings.Registration_GraduationYears_Sophomore,AppResources.Localized.Strings.Registration_Ocupation_UniversitySampleText),
			                                                                                 new Tuple<int, string, string>(3,AppResources.Localized.Strings.Registration_GraduationYears_Junior,AppResources.Localized.Strings.Registration_Ocupation_UniversitySampleText),
			                                                                                 new Tuple<int, string, string>(4,AppResources.Localized.Strings.Registration_GraduationYears_Senior,AppResources.Localized.Strings.Registration_Ocupation_UniversitySampleText),
			                                                                                 new Tuple<int, string, string>(5,AppResources.Localized.Strings.Registration_GraduationYears_Grad,AppResources.Localized.Strings.Registration_Ocupation_UniversitySampleText),
			                                                                                 new Tuple<int, string, string>(6,AppResources.Localized.Strings.Registration_GraduationYears_PostGrad,AppResources.Localized.Strings.Registration_Ocupation_UniversitySampleText),
			                                                                                 new Tuple<int, string, string>(8,AppResources.Localized.Strings.Registration_GraduationYears_Educator,AppResources.Localized.Strings.Registration_Ocupation_HighSchoolSampleText),
			                                                                                 new Tuple<int, string, string>(0,AppResources.Localized.Strings.Registration_GraduationYears_NotInSchool,AppResources.Localized.Strings.Registration_Ocupation_NotInSchoolSampleText)
		                                                                                 };

		private readonly ValidationUtils _validationUtils;

		public event PropertyChangedEventHandler PropertyChanged;
		
		/// <summary>
		/// Style with a null default, exposed so the host can style this control's buttons.
		/// </summary>
		public static readonly DependencyProperty ButtonStyleProperty =
			DependencyProperty.Register("ButtonStyle", typeof(Style), typeof(RegisterUserControl), new PropertyMetadata(null));

		public static readonly DependencyProperty HyperlinkButtonProperty =
			DependencyProperty.Register("HyperlinkButton", typeof(Style), typeof(RegisterUserControl), new PropertyMetadata(null));
		
		public Style ButtonStyle
		{
			get { return (Style)GetValue(ButtonStyleProperty); }
			set { SetValue(ButtonStyleProperty, value); }
		}

		public Style HyperlinkButton
		{
			get { return (Style)GetValue(HyperlinkButtonProperty); }
			set { SetValue(HyperlinkButtonProperty, value); }
		}
		public RegistrationManager RegistrationManager { get; set; }
		/// <summary>
		/// Filter source for the institution box; starts empty so the first Loaded event triggers
		/// FillCombos, which replaces it with the loaded list.
		/// </summary>
		public ObservableCollection<EducationalInstitutionsDAO> Universities = new ObservableCollection<EducationalInstitutionsDAO>();

		/// <summary>
		/// Returns 1 while Step1Grid is visible and 2 otherwise, including when both grids are
		/// collapsed.
		/// </summary>
		public int CurrentStep
		{
			get
			{
				return Step1Grid.Visibility != Visibility.Visible ? 2 : 1;
			}
		}

		private bool _canContinue = true;
		/// <summary>
		/// The setter raises PropertyChanged on every assignment, even when the value is unchanged.
		/// </summary>
		public bool CanContinue
		{
			get { return _canContinue; }
			set
			{
				_canContinue = value;
				OnPropertyChanged("CanContinue");
			}
		}

		private bool _canRegister = true;
		public bool CanRegister
		{
			get { return _canRegister; }
			set
			{
				_canRegister = value;
				OnPropertyChanged("CanRegister");
			}
		}

		public RegisterUserControl()
		{
			InitializeComponent();

			DataContext = this;
			// The first-name box's current border brush becomes the default that
			// RestoreDefaultBorder puts back; red is used for invalid fields.
			_validationUtils = new ValidationUtils(FirstNameWatermarkedTextBox.BorderBrush, new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Red),MainGrid) {DependentByEmailElement = EmailWatermarkedTextBox};
			Loaded += RegisterUserControl_Loaded;
			// _validationUtils is already set here, so the null guard is skipped; when Step2Grid
			// isn't visible, only the border resets run and CanRegister ends up true.
			GetCanRegister();
		}

		#region event handler
		/// <summary>
		/// The pattern needs a local part of word characters, digits, plus, underscore, dot or
		/// hyphen, then '@', a domain label, and a final dotted label of at least two word
		/// characters. A domain with no dot, or one ending in a single-letter label, fails.
		/// </summary>
		public bool IsValidEmail(string emailaddress)
		{
			var regex = new Regex(@"^([\w\d\+_\.\-]+)@([\w\-]+)((\.[\w\-]+)*(\.(\w){2,}))$");
			var match = regex.Match(emailaddress);
			return match.Success;
		}
		#endregion

		#region public methodsviewer
		/// <summary>
		/// Returns to the first step without re-running any validation.
		/// </summary>
		public void ToggleStep1()
		{
			Step1Grid.Visibility = Visibility.Visible;
			Step2Grid.Visibility = Visibility.Collapsed;
		}
		#endregion

		#region private methods
		/// <summary>
		/// Runs through the dispatcher from the Loaded handler, after layout rather than inside the
		/// event.
		/// </summary>
		private void FillCombos()
		{
			YearsInSchoolComboBox.Items.Clear();
			foreach (var p in _graduationYears)
			{
				YearsInSchoolComboBox.Items.Add(p);
			}

			GenderComboBox.Items.Clear();
			GenderComboBox.Items.Add(AppResources.Localized.Strings.Male);
			GenderComboBox.Items.Add(AppResources.Localized.Strings.Female);
			// WPF rejects Items.Add while ItemsSource is set, and the filter in the key handler
			// assigns ItemsSource, so it is cleared first.
			UniversityListBox.ItemsSource = null;

			Universities = DataStore.BookMetadataStore.Instance.LoadEducationalInstitutionsDAOs();

			// If the store returns no institutions, four fixed names are added so the list and the
			// filter still have content.
			if (Universities.Count == 0)
			{
				Universities.Add(new EducationalInstitutionsDAO { Name = "360 degrees beauty academy" });
				Universities.Add(new EducationalInstitutionsDAO { Name = "4-states academy of cosmetology" });
				Universities.Add(new EducationalInstitutionsDAO { Name = "4-states okmulgee academy of cosmetology" });
				Universities.Add(new EducationalInstitutionsDAO { Name = "a t still university of health sciences" });
			}
			foreach (var p in Universities)
			{
				UniversityListBox.Items.Add(p.Name);
			}
			// Reached only when the list box is still empty after the loop, in which case the same
			// four names are added directly.
			if (UniversityListBox.Items.Count == 0)
			{
				UniversityListBox.Items.Add("360 degrees beauty academy");
				UniversityListBox.Items.Add("4-states academy of cosmetology");
				UniversityListBox.Items.Add("4-states okmulgee academy of cosmetology");
				UniversityListBox.Items.Add("a t still university of health sciences");
			}
		}

		/// <summary>
		/// Validates step one and marks each bad field. All borders are reset first so that fields
		/// fixed since the last attempt lose their red mark.
		/// </summary>
		private void GetCanContinue()
		{
			if (_validationUtils == null)
			{
				CanRegister = true;
				CanContinue = true;
				return;
			}
			
			_validationUtils.RestoreDefaultBorder(FirstNameWatermarkedTextBox);
			_validationUtils.RestoreDefaultBorder(LastNameWatermarkedTextBox);
			_validationUtils.RestoreDefaultBorder(EmailWatermarkedTextBox);
			_validationUtils.RestoreDefaultBorder(ConfirmEmailWatermarkedTextBox);
			_validationUtils.RestoreDefaultBorder(PasswordWatermarkedPasswordBox);

			bool canContinue = true;
			if (FirstNameWatermarkedTextBox.Text.Length == 0)
			{
				canContinue = false;
				_validationUtils.Invalidate(FirstNameWatermarkedTextBox);
			}
			if (LastNameWatermarkedTextBox.Text.Length == 0)
			{
				canContinue = false;
				_validationUtils.Invalidate(LastNameWatermarkedTextBox);
			}
			if (ConfirmEmailWatermarkedTextBox.Text.Length == 0)
			{
				canContinue = false;
				_validationUtils.Invalidate(ConfirmEmailWatermarkedTextBox);
			}
			if (EmailWatermarkedTextBox.Text.Length == 0)
			{
				canContinue = false;
				_validationUtils.Invalidate(EmailWatermarkedTextBox);
			}
			// The password needs at least six characters, so a five-character password is marked
			// invalid.
			if (PasswordWatermarkedPasswordBox.Password.Length < 6)
			{
				canContinue = false;
				_validationUtils.Invalidate(PasswordWatermarkedPasswordBox);
			}
			// A mismatch or a malformed address marks both email boxes, because either one may
			// hold the error.
			if (EmailWatermarkedTextBox.Text != ConfirmEmailWatermarkedTextBox.Text)
			{
				canContinue = false;
				_validationUtils.Invalidate(EmailWatermarkedTextBox);
				_validationUtils.Invalidate(ConfirmEmailWatermarkedTextBox);
			}
			if (!IsValidEmail(EmailWatermarkedTextBox.Text))
			{
				canContinue = false;
				_validationUtils.Invalidate(EmailWatermarkedTextBox);
				_validationUtils.Invalidate(ConfirmEmailWatermarkedTextBox);
			}
			CanContinue = canContinue;
		}

		/// <summary>
		/// Validates step two, but only while Step2Grid is visible; otherwise only the border
		/// resets run and the result is true.
		/// </summary>
		private void GetCanRegister()
		{
			if (_validationUtils == null)
			{
				CanRegister = true;
				CanContinue = true;
				return;
			}
			
			_validationUtils.RestoreDefaultBorder(UniversityWatermarkedTextBox);
			// Alpha 0 makes the combo borders fully transparent; they are painted red again below
			// if still unselected.
			YearsInSchoolBorder.BorderBrush = new System.Windows.Media.SolidColorBrush { Color = System.Windows.Media.Color.FromArgb(0, 0, 0, 0) };
			GenderBorder.BorderBrush = new System.Windows.Media.SolidColorBrush { Color = System.Windows.Media.Color.FromArgb(0, 0, 0, 0) };

			bool canRegister = true;
			if (Step2Grid.Visibility == Visibility.Visible)
			{
				if (UniversityWatermarkedTextBox.Text.Length == 0)
				{
					canRegister = false;
					_validationUtils.Invalidate(UniversityWatermarkedTextBox);
				}
				if (GenderComboBox.SelectedIndex < 0)
				{
					canRegister = false;
					GenderBorder.BorderBrush = new System.Windows.Media.SolidColorBrush { Color = System.Windows.Media.Color.FromRgb(245, 0, 0) };
					GenderBorder.BorderThickness = new Thickness(2);
				}
				if (YearsInSchoolComboBox.SelectedIndex < 0)
				{
					canRegister = false;
					YearsInSchoolBorder.BorderBrush = new System.Windows.Media.SolidColorBrush { Color = System.Windows.Media.Color.FromRgb(245, 0, 0) };
					YearsInSchoolBorder.BorderThickness = new Thickness(2);
				}

			}
			CanRegister = canRegister;
		}

		/// <summary>
		/// Copies the handler to a local so it cannot become null between the check and the call.
		/// ArgumentException from subscribers is logged and not rethrown.
		/// </summary>
		private void OnPropertyChanged(String info)
		{
			var handler = PropertyChanged;
			if (handler != null)
			{
				try
				{
					var args = new PropertyChangedEventArgs(info);
					handler(this, args);
				}
				catch (ArgumentException argE)
				{
					LoggerFactory.Logger.LogError(argE);
				}
			}
		}

		/// <summary>
		/// Opens the popup only when a school year other than the not-in-school entry is selected,
		/// and skips it if it is already open.
		/// </summary>
		private void ShowUniversitiesPopup()
		{
			if (UniversitiesPopupAvailable)
			{
				if (!UniversitiesPopup.IsOpen)
				{
					UniversitiesPopup.IsOpen = true;
				}
			}
		}

		private void ToggleStep2()
		{
			Step1Grid.Visibility = Visibility.Collapsed;
			Step2Grid.Visibility = Visibility.Visible;

			// Moves focus to the first step-two field.
			YearsInSchoolComboBox.Focus();
		}

		/// <summary>
		/// Excluding the id-0 entries and matching by id means any selected year tuple except
		/// not-in-school yields true; with no selection it yields false.
		/// </summary>
		private bool UniversitiesPopupAvailable
		{
			get
			{
				var year = (this.YearsInSchoolComboBox.SelectedItem as Tuple<int, string, string>);
				return (year != null) && _graduationYears
												.Except(_graduationYears.Where(p => p.Item1 == 0))
												.Any(p => p.Item1 == year.Item1);
			}
		}
		#endregion

		#region event handler
		/// <summary>
		/// Advances to step two only when every step-one check passes; otherwise the invalid fields
		/// stay marked.
		/// </summary>
		private void ContinueButton_Click(object sender, RoutedEventArgs e)
		{
			GetCanContinue();
			if (CanContinue)
			{
				ToggleStep2();
			}
		}

		private void GenderComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			GenderComboBox.Opacity = 100;	
			GetCanRegister();
		}

		/// <summary>
		/// Validates again, requires a connection, then disables the inputs, shows the busy
		/// indicator and awaits Register. Because async void gives the caller no task, exceptions
		/// are logged here.
		/// </summary>
		private async void JoinButton_Click(object sender, RoutedEventArgs e)
		{
			GetCanRegister();
			if (!CanRegister)
			{
				return;
			}

			if (!_app.InternetConnectionAvailable)
			{
				ToastHelper.DisplayTextToastWithHeaderAndBody(AppResources.Localized.Strings.ErrorTitle_InternetRequired, AppResources.Localized.Strings.ErrorMessage_InternetRequired);				
				return;
			}

			try
			{
				var graduation = YearsInSchoolComboBox.SelectedItem as Tuple<int, string, string>;
				// Without a selected year, 0 is sent, the same id as the not-in-school entry.
				int graduationId = 0;
				
				if (graduation != null)
				{
					graduationId = graduation.Item1;
				}
				// Inputs are disabled before the manager null check, but the finally block
				// re-enables them and hides the busy indicator on every path, including that early
				// return.
				ControlsToDisable.IsEnabled = false;
				if (RegistrationManager == null)
				{
					return;
				}
				BusyIndicator.ToggleBusyIndicator(true);
				var registrationData = new RegistrationData
										   {
											   Email = EmailWatermarkedTextBox.Text,
											   FirstName = FirstNameWatermarkedTextBox.Text,
											   Gender = GenderComboBox.SelectedItem.ToString(),
											   GraduationYear = graduationId,
											   University = UniversityWatermarkedTextBox.Text,
											   LastName = LastNameWatermarkedTextBox.Text,
											   Password = PasswordWatermarkedPasswordBox.Password
										   };

				var joinResult = await RegistrationManager.Register(registrationData);

				// A false result shows nothing here; the form is only re-enabled by the finally
				// block.
				if (joinResult.Result)
				{
					ControlsToDisable.IsEnabled = true;
					JoinButton.IsEnabled = true;
					if (RegistrationManager.IsRegistered)
					{
						LoggerFactory.Logger.LogInfo("User registered");
						// Signs in with the credentials just submitted, so the user does not have
						// to enter them again.
						RegistrationManager.SignIn(registrationData.Email, registrationData.Password);
					}
				}
			}
			catch (Exception expt)
			{
				LoggerFactory.Logger.LogError(expt);
			}
			finally
			{
				ControlsToDisable.IsEnabled = true;
				BusyIndicator.ToggleBusyIndicator(false);
			}			
		}
		
		private void PasswordWatermarkedPasswordBox_PasswordChanged(object sender, RoutedEventArgs e)
		{
		}

		/// <summary>
		/// Task.Run and Dispatcher.Invoke move focus on the UI thread after this handler returns,
		/// sending it to the next focusable element in this control.
		/// </summary>
		private void RegisterUserControl_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			if ((bool)e.NewValue)
			{
				Task.Run(() =>
				{
					Dispatcher.Invoke(new Action(() => MoveFocus(new TraversalRequest(FocusNavigationDirection.Next))));
				});
			}
		}

		private void RegisterUserControl_Loaded(object sender, RoutedEventArgs e)
		{
			// FillCombos replaces Universities with a loaded or padded list, so later Loaded
			// events normally skip refilling.
			if (Universities != null && !Universities.Any())
			{
				Dispatcher.BeginInvoke(new Action(FillCombos));
			}
			// Takes the application's manager only if it has one; otherwise any manager set by the
			// host is kept.
			if (_app.RegistrationManager != null)
			{
				RegistrationManager = _app.RegistrationManager;
			}
			BusyIndicator.ToggleBusyIndicator(false);
		}

		private void Step1WatermarkedTextBox_GotFocus(object sender, RoutedEventArgs routedEventArgs)
		{
			// Selects all text on focus so typing replaces the previous entry.
			var box = sender as WatermarkedTextBox;
			if (box != null)
			{
				box.SelectAllText();
			}
		}

		private void Step1WatermarkedTextBox_TextChanged(object sender, TextChangedEventArgs e)
		{
		}
		
		private void TermsOfUseCheckBox_Checked(object sender, RoutedEventArgs e)
		{
			// Guarded because JoinButton may not be assigned yet when this runs; an indeterminate
			// state (null) disables the button.
			if (JoinButton != null)
			{
				JoinButton.IsEnabled = AgreeToTerms.IsChecked ?? false;
			}
		}

		private void TermsOfUseHyperlink_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
		{
			// The terms page is a local HTML file under Assets\html beside the executing assembly,
			// opened in an HtmlLinksWindow owned by the main window.
			string dir = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
			Uri uri = new Uri(string.Format(@"{0}\Assets\html\windowsTerms.htm", dir));
			var window = new HtmlLinksWindow
							 {
				HideOnClose = false, Owner = System.Windows.Application.Current.MainWindow
			};
			window.DisplayBackButton(false);
			window.Show(uri, false, false);
		}

		private void UniversityListBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			if (UniversityListBox.SelectedItem != null)
			{
				// Setting Text raises the box's TextChanged handler, which re-runs step-two
				// validation; no key is released, so the list isn't refiltered.
				UniversityWatermarkedTextBox.Text = UniversityListBox.SelectedItem.ToString();
			}
		}

		private void UniversityWatermarkedTextBox_GotFocus(object sender, RoutedEventArgs e)
		{
			ShowUniversitiesPopup();
		}

		/// <summary>
		/// Down and Up move the list selection within bounds, and Return copies the selection into
		/// the box. Return and Escape both close the popup and move focus to the gender combo.
		/// </summary>
		private void UniversityWatermarkedTextBox_KeyUp(object sender, KeyEventArgs e)
		{
			if (e.Key == Key.Down && UniversityListBox.SelectedIndex + 1 < UniversityListBox.Items.Count)
			{
				UniversityListBox.SelectedIndex += 1;
			}
			if (e.Key == Key.Up && UniversityListBox.SelectedIndex > 0)
			{
				UniversityListBox.SelectedIndex -= 1;
			}
			if (e.Key == Key.Return)
			{
				if (UniversityListBox.SelectedItem != null)
				{
					UniversityWatermarkedTextBox.Text = UniversityListBox.SelectedItem.As<string>();
				}
				UniversitiesPopup.IsOpen = false;
				GenderComboBox.Focus();
			}
			if (e.Key == Key.Escape)
			{
				UniversitiesPopup.IsOpen = false;
				GenderComboBox.Focus();
			}
			if (_keysToIgnore.Contains(e.Key))
			{
				return;
			}
			// Filtering is skipped while the watermark equals this resource string.
			if (UniversityWatermarkedTextBox.WatermarkText != AppResources.Localized.Strings.Registration_Ocupation_UniversityText)
			{
				ShowUniversitiesPopup();
				// Case-insensitive substring match on names, so typing "acad" keeps names
				// containing "ACAD" once uppercased. The query is lazy and reads the box's Text
				// each time the list enumerates it.
				IEnumerable<string> result = Universities.Where(p => p.Name.ToUpperInvariant().Contains(UniversityWatermarkedTextBox.Text.ToUpperInvariant())).Select(pp => pp.Name);
				try
				{
					// Once ItemsSource has been assigned, Items.Clear throws; the exception is
					// caught and logged, and ItemsSource is replaced next.
					if (UniversityListBox.HasItems)
					{
						UniversityListBox.Items.Clear();
					}
				}
				catch (Exception ex)
				{
					LoggerFactory.Logger.LogError(ex);
				}
				UniversityListBox.ItemsSource = null;
				UniversityListBox.ItemsSource = result;
				UniversityWatermarkedTextBox.Focus();
			}
		}

		/// <summary>
		/// Closes the popup whenever the institution box loses focus.
		/// </summary>
		private void UniversityWatermarkedTextBox_LostFocus(object sender, RoutedEventArgs e)
		{
			UniversitiesPopup.IsOpen = false;
		}

		private void UniversityWatermarkedTextBox_MouseDown(object sender, MouseButtonEventArgs e)
		{
			ShowUniversitiesPopup();
		}

		private void UniversityWatermarkedTextBox_MouseDoubleClick(object sender, MouseButtonEventArgs e)
		{
			UniversityWatermarkedTextBox.SelectAllText();
		}

		/// <summary>
		/// Re-runs step-two validation on each text change, including changes made by a list
		/// selection.
		/// </summary>
		private void UniversityWatermarkedTextBox_TextChanged(object sender, TextChangedEventArgs e)
		{
			GetCanRegister();
		}

		private void YearsInSchoolComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			// Sets the institution watermark to the selected entry's sample text (Item3) before
			// validation runs again.
			var year = YearsInSchoolComboBox.SelectedValue as Tuple<int, string, string>;
			if (year != null)
			{
				UniversityWatermarkedTextBox.WatermarkText = year.Item3;
			}
			YearsInSchoolComboBox.Opacity = 100;
			GetCanRegister();
		}
		#endregion
	}
}
