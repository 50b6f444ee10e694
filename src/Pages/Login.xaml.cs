using GALLEDEX.Kasse.Models;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace GALLEDEX.Kasse.Pages
{
    /// <summary>
    /// Interaktionslogik für Login.xaml
    /// </summary>
    public partial class Login : Page
    {
        public Login()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Role 2 opens the Dashboard, any other role the register; a wrong name or password, or
        /// an empty field, finds no user and shows the error.
        /// </summary>
        private void login(object sender, RoutedEventArgs e)
        {
            foreach (User user in new DB().getUsers())
            {
                if (user.UserName == userNameEdit.Text && user.Password == passwordEdit.Password)
                {
                    if (user.Role == 2)
                        NavigationService.Navigate(new Dashboard(user));
                    else
                        NavigationService.Navigate(new Checkout(user));
                    return;
                }
            }
            wrongLogin.Visibility = Visibility.Visible;
        }

        private void TextBoxGotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            wrongLogin.Visibility = Visibility.Hidden;
        }
    }
}
