using GALLEDEX.Kasse.Models;
using System.Windows;
using System.Windows.Controls;

namespace GALLEDEX.Kasse.Pages
{
    /// <summary>
    /// Interaktionslogik für Tables.xaml
    /// </summary>
    public partial class Tables : Page
    {
        public Tables()
        {
            InitializeComponent();
            refresh();
        }

        /// <summary>
        /// Lists the tables whose name, note or number holds the search text.
        /// </summary>
        private void refresh()
        {
            TableView.ItemsSource = new DB().getTables(searchEdit.Text);
        }

        private void search(object sender, TextChangedEventArgs e)
        {
            refresh();
        }

        /// <summary>
        /// Each row's DataContext is its Table; the register goes on to its groups and bill.
        /// </summary>
        private void selectTable(object sender, RoutedEventArgs e)
        {
            Checkout.selectedTable = (Table)((Button)sender).DataContext;
            Checkout.getInstance().switchViewToGroups();
        }

        private void logout(object sender, RoutedEventArgs e)
        {
            Checkout.getInstance().logout();
        }
    }
}
