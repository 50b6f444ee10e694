using GALLEDEX.Kasse.Models;
using System.Windows;
using System.Windows.Controls;

namespace GALLEDEX.Kasse.Pages
{
    /// <summary>
    /// Interaktionslogik für Groups.xaml
    /// </summary>
    public partial class Groups : Page
    {
        public Groups()
        {
            InitializeComponent();
            refresh();
        }

        /// <summary>
        /// Lists the groups whose name or number holds the search text.
        /// </summary>
        private void refresh()
        {
            GroupView.ItemsSource = new DB().getGroups(searchEdit.Text);
        }

        private void search(object sender, TextChangedEventArgs e)
        {
            refresh();
        }

        /// <summary>
        /// Each row's DataContext is its Group; the register goes on to its products.
        /// </summary>
        private void selectGroup(object sender, RoutedEventArgs e)
        {
            Checkout.selectedGroup = (Group)((Button)sender).DataContext;
            Checkout.getInstance().switchViewToProducts();
        }

        private void back(object sender, RoutedEventArgs e)
        {
            Checkout.getInstance().switchViewToTables();
        }
    }
}
