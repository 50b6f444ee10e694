/*
 * Admin page that switches a single content frame between report pages and organisation editors,
 * toggling two submenus so only the one for the chosen area is visible. Opening the page or
 * pressing Reports shows today's report, while Organisation opens the group editor first. Each
 * click navigates to a freshly created page. The user passed in is kept in a static field and
 * handed on to Checkout when switching to the cash register, while logout navigates the whole page
 * to Login.
 */
using GALLEDEX.Kasse.Models;
using System.Windows;
using System.Windows.Controls;

namespace GALLEDEX.Kasse.Pages
{
    /// <summary>
    /// Interaktionslogik für Dashboard.xaml
    /// </summary>
    public partial class Dashboard : Page
    {
        private static User currentUser;
        /// <summary>
        /// Set by the constructor, so getInstance returns null until a Dashboard has been created
        /// and otherwise returns the most recent one.
        /// </summary>
        private static Dashboard instance;

        public Dashboard(User user)
        {
            InitializeComponent();
            ShowReports();
            instance = this;
            currentUser = user;
        }
        public User getCurrentUser { get { return currentUser; } }

        public static Dashboard getInstance {  get { return instance; } }

        private void Reports_Click(object sender, RoutedEventArgs e)
        {
            ShowReports();
        }
        private void Today_Click(object sender, RoutedEventArgs e)
        {
            FrameContent.Navigate(new Pages.ReportsToday());
        }

        private void Yesterday_Click(object sender, RoutedEventArgs e)
        {
            FrameContent.Navigate(new Pages.ReportsYesterday());
        }

        private void ThisWeek_Click(object sender, RoutedEventArgs e)
        {
            FrameContent.Navigate(new Pages.ReportThisWeek());
        }

        private void ThisMonth_Click(object sender, RoutedEventArgs e)
        {
            FrameContent.Navigate(new Pages.ReportsThisMonth());
        }

        private void ThisYear_Click(object sender, RoutedEventArgs e)
        {
            FrameContent.Navigate(new Pages.ReportsThisYear());
        }

        private void Organisation_Click(object sender, RoutedEventArgs e)
        {
            ShowOrganisation();
        }

        private void Tische_Click(object sender, RoutedEventArgs e)
        {
            FrameContent.Navigate(new Pages.EditTables());
        }

        private void Gruppen_Click(object sender, RoutedEventArgs e)
        {
            FrameContent.Navigate(new Pages.EditGroups());
        }

        private void Products_Click(object sender, RoutedEventArgs e)
        {
            FrameContent.Navigate(new Pages.EditProducts());
        }

        private void Mitarbeiter_Click(object sender, RoutedEventArgs e)
        {
            FrameContent.Navigate(new Pages.EditUsers());
        }

        private void CashRegister_Click(object sender, RoutedEventArgs e)
        {
            // Uses the host page's NavigationService rather than FrameContent, replacing the whole
            // dashboard with the cash register for the same user.
            NavigationService.Navigate(new Pages.Checkout(getCurrentUser));
        }

        private void Logout_Click(object sender, RoutedEventArgs e)
        {
            NavigationService.Navigate(new Pages.Login());
        }
        private void ShowReports()
        {
            // Hidden keeps the other submenu's layout space reserved, unlike Collapsed.
            submenuBerichte.Visibility = Visibility.Visible;
            submenuOrganisation.Visibility = Visibility.Hidden;
            FrameContent.Navigate(new Pages.ReportsToday());
        }

        private void ShowOrganisation()
        {
            submenuBerichte.Visibility = Visibility.Hidden;
            submenuOrganisation.Visibility = Visibility.Visible;
            FrameContent.Navigate(new Pages.EditGroups());
        }
    }
}
