/*
 * Checks the watermarked text and password boxes of a registration form and marks each one by
 * switching its border between an error style and a default style. ValidateAll collects the boxes
 * under the main element, while ValidateFields takes them from the caller. Both send each box to
 * ValidateTextBox or ValidatePasswordBox, which decide validity and set the border in the same
 * step. Text boxes must be non-empty after trimming, boxes whose name contains "Email" must pass
 * IsEmail, and "ConfirmEmail" boxes must also equal the trimmed text of DependentByEmailElement
 * when it is set. Invalidate and RestoreDefaultBorder let callers apply either style directly.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Media;
using Evvezo.TextBooks.Common;

namespace Evvezo.TextBooks.View.Registration
{
    public class ValidationUtils
    {
        private WatermarkedTextBox _dependentByEmailElement;
        /// <summary>
        /// Holds the text that "ConfirmEmail" boxes are compared against; while it is null, the
        /// match check is skipped and only the email format is checked.
        /// </summary>
        public WatermarkedTextBox DependentByEmailElement
        {
            get { return _dependentByEmailElement; }
            set { _dependentByEmailElement = value; }
        }

        private WatermarkedPasswordBox _dependentByPassword;
        public WatermarkedPasswordBox DependentByPassword
        {
            get { return _dependentByPassword; }
            set { _dependentByPassword = value; }
        }

        private readonly Brush _defaultTextBoxBrush = new SolidColorBrush(Colors.Black);
        private readonly Brush _errorTextBoxBrush = new SolidColorBrush(Colors.Red);
        /// <summary>
        /// Root element whose descendants ValidateAll searches; it is set only by the constructor.
        /// </summary>
        private readonly FrameworkElement _mainElement;
        /// <summary>
        /// Each thickness is applied together with its matching brush, so a border is either 2 wide
        /// in the error brush or 1 wide in the default brush.
        /// </summary>
        private Thickness errorBorderThickness = new Thickness(2);
        private Thickness defaultThickness = new Thickness(1);

        /// <summary>
        /// The brushes passed here replace the black and red initial values, so the caller decides
        /// both colours.
        /// </summary>
        public ValidationUtils(Brush defaultBrush, Brush errorBrush, FrameworkElement mainElement)
        {
            _defaultTextBoxBrush = defaultBrush;
            _errorTextBoxBrush = errorBrush;
            _mainElement = mainElement;
        }

        public bool ValidateAll()
        {
            bool isValid = true;
            // The exact type comparison keeps only the two watermarked box types themselves, so a
            // subclass of either would not be found, unlike with the is checks in the loop.
            IEnumerable<FrameworkElement> uiControls = _mainElement.FindChildren<FrameworkElement>().Where(p =>
            {
                var type = p.GetType();
                return type == typeof(WatermarkedTextBox) || type == typeof(WatermarkedPasswordBox);
            });

            foreach (var uiControl in uiControls)
            {
                bool isTextBoxValid = true;
                bool isPasswordBoxValid = true;
                if (uiControl is WatermarkedTextBox)
                {
                    // Only ValidateAll honours SkipValidation; ValidateFields checks such a box
                    // anyway.
                    if (!(uiControl as WatermarkedTextBox).SkipValidation)
                    {
                        isTextBoxValid = ValidateTextBox(uiControl);    
                    }
                }
                else if (uiControl is WatermarkedPasswordBox)
                {
                    isPasswordBoxValid = ValidatePasswordBox(uiControl);
                }

                // Every box is still validated after the first failure, so all borders are
                // refreshed in one pass; once the result is false, it stays false.
                isValid = isValid ? isTextBoxValid && isPasswordBoxValid : false;
            }
            return isValid;
        }

        public bool ValidateFields(params FrameworkElement[] elementsToValidate)
        {
            // A null array gives false, but an empty array gives true, and elements of any other
            // type count as valid.
            if (elementsToValidate == null)
            {
                return false;
            }
            bool isValid = true;
            foreach (var fieldToValidate in elementsToValidate)
            {
                bool isTextBoxValid = true;
                bool isPasswordBoxValid = true;
                if (fieldToValidate is WatermarkedTextBox)
                {
                    isTextBoxValid = ValidateTextBox(fieldToValidate);
                }
                else if (fieldToValidate is WatermarkedPasswordBox)
                {
                    isPasswordBoxValid = ValidatePasswordBox(fieldToValidate);
                }

                isValid = isValid ? isTextBoxValid && isPasswordBoxValid : false;
            }

            return isValid;
        }

        /// <summary>
        /// Applies the password rule without touching the border.
        /// </summary>
        private bool CheckIfPasswordBoxIsValid(object sender)
        {
            var watermarkedPasswordBox = sender as WatermarkedPasswordBox;
            return watermarkedPasswordBox != null && IsValidPassword(watermarkedPasswordBox.Password);
        }

        /// <summary>
        /// Applies the same rules as ValidateTextBox but only returns the answer, leaving the
        /// border unchanged.
        /// </summary>
        private bool CheckIfTextBoxIsValid(object sender)
        {
            var watermarkedTextBox = sender as WatermarkedTextBox;

            if (watermarkedTextBox == null)
            {
                return false;
            }
            var textValue = watermarkedTextBox.Text.Trim();
            var isEmptyText = string.IsNullOrEmpty(textValue);
            var isWrongEmailFormat = false;
            var isConfirmEmailWrong = false;
            // A name containing "ConfirmEmail" also contains "Email", so confirmation boxes get
            // the format check as well as the match check.
            if (watermarkedTextBox.Name.Contains("Email"))
            {
                isWrongEmailFormat = !textValue.IsEmail();
            }

            if (watermarkedTextBox.Name.Contains("ConfirmEmail") && DependentByEmailElement != null)
            {
                isConfirmEmailWrong = !textValue.Equals(DependentByEmailElement.Text.Trim());
            }

            return !isEmptyText && !isWrongEmailFormat && !isConfirmEmailWrong ;
        }

        private void SetErrorBorderOnTextbox(IValidationErrorEnabled c)
        {
            c.SetBorder(_errorTextBoxBrush);
            c.SetBorderThicknes(errorBorderThickness);
        }

        /// <summary>
        /// Null or empty input fails; otherwise the length must be from 6 to 15 characters
        /// inclusive, so a 5-character password fails and a 15-character one passes.
        /// </summary>
        public static bool IsValidPassword(string password)
        {
            if(string.IsNullOrEmpty(password))
            {
                return false;
            }
            return password.Length >= 6 && password.Length <= 15 && Regex.IsMatch(password, @"[^\s]*");
        }

        private bool ValidatePasswordBox(object sender)
        {
            var valid = false;
            var watermarkedPasswordBox = sender as WatermarkedPasswordBox;
            if (watermarkedPasswordBox == null)
            {
                return valid;
            }
            // Invalid input gets the error border, and valid input gets the default border back,
            // so a corrected box clears its earlier error.
            if (!IsValidPassword(watermarkedPasswordBox.Password))
            {
                SetErrorBorderOnTextbox(watermarkedPasswordBox);
            }
            else
            {
                RestoreDefaultBorder(watermarkedPasswordBox);
                valid = true;
            }
            return valid;
        }

        private bool ValidateTextBox(object sender)
        {
            var valid = false;
            var watermarkedTextBox = sender as WatermarkedTextBox;

            if (watermarkedTextBox == null)
            {
                return valid;
            }
            var textValue = watermarkedTextBox.Text.Trim();
            var isEmptyText = string.IsNullOrEmpty(textValue);
            var isWrongEmailFormat = false;
            var isConfirmEmailWrong = false;
            if (watermarkedTextBox.Name.Contains("Email"))
            {
                isWrongEmailFormat = !textValue.IsEmail();
            }

            if (watermarkedTextBox.Name.Contains("ConfirmEmail") && DependentByEmailElement != null)
            {
                isConfirmEmailWrong = !textValue.Equals(DependentByEmailElement.Text.Trim());
            }

            // Any one of the three failures marks the box; an empty confirmation box fails both
            // the empty check and the format check.
            if (isEmptyText || isWrongEmailFormat || isConfirmEmailWrong)
            {
                SetErrorBorderOnTextbox(watermarkedTextBox);
                valid = false;
            }
            else
            {
                RestoreDefaultBorder(watermarkedTextBox);
                valid = true;
            }
            return valid;
        }

        public void RestoreDefaultBorder(IValidationErrorEnabled textBox)
        {
            textBox.SetBorder(_defaultTextBoxBrush);
            textBox.SetBorderThicknes(defaultThickness);
        }

        /// <summary>
        /// Marks a box as in error without checking its content; the border stays that way until a
        /// later validation passes or RestoreDefaultBorder is called.
        /// </summary>
        public void Invalidate(WatermarkedTextBox txtUniversity)
        {
            SetErrorBorderOnTextbox(txtUniversity);
        }

        public void Invalidate(WatermarkedPasswordBox txtUniversity)
        {
            SetErrorBorderOnTextbox(txtUniversity);
        }
    }
}
