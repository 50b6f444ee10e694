using GALLEDEX.Kasse.Models;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace GALLEDEX.Kasse.Pages
{
    /// <summary>
    /// Interaktionslogik für EditUsers.xaml
    /// </summary>
    public partial class EditUsers : Page
    {
        public EditUsers()
        {
            InitializeComponent();
            refresh();
        }

        private void refresh()
        {
            UserView.ItemsSource = new DB().getUsers();
        }

        /// <summary>
        /// All fields must be filled and the role must parse as an int; addUser refuses a name
        /// that is taken. Each failure marks the matching fields in red.
        /// </summary>
        private void addUser(object sender, RoutedEventArgs e)
        {
            if (userNameEdit.Text != "" && userPasswordEdit.Password != "" && userRoleEdit.Text != "")
            {
                Int32 role;
                if (int.TryParse(userRoleEdit.Text, out role))
                {
                    if (new DB().addUser(new User(0, role, userNameEdit.Text, userPasswordEdit.Password)))
                    {
                        userNameEdit.Text = "";
                        userPasswordEdit.Password = "";
                        userRoleEdit.Text = "";
                        refresh();
                    }
                    else
                    {
                        nameTaken.Visibility = Visibility.Visible;
                        userNameEdit.BorderBrush = Brushes.Red;
                    }
                }
                else
                {
                    wrongRole.Visibility = Visibility.Visible;
                    userRoleEdit.BorderBrush = Brushes.Red;
                }
            }
            else
            {
                wrongFields.Visibility = Visibility.Visible;
                userNameEdit.BorderBrush = Brushes.Red;
                userPasswordEdit.BorderBrush = Brushes.Red;
                userRoleEdit.BorderBrush = Brushes.Red;
            }
        }

        /// <summary>
        /// Each row's DataContext is its User, so the button deletes that user.
        /// </summary>
        private void deleteUser(object sender, RoutedEventArgs e)
        {
            new DB().removeUser((User)((Button)sender).DataContext);
            refresh();
        }

        /// <summary>
        /// Focusing a field resets its border and hides the messages.
        /// </summary>
        private void TextBoxGotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            ((Control)sender).BorderBrush = Brushes.LightBlue;
            nameTaken.Visibility = Visibility.Hidden;
            wrongRole.Visibility = Visibility.Hidden;
            wrongFields.Visibility = Visibility.Hidden;
        }
    }
}
