using GALLEDEX.Kasse.Models;
using System.Windows;
using System.Windows.Controls;

namespace GALLEDEX.Kasse.Pages
{
    /// <summary>
    /// Interaktionslogik für Products.xaml
    /// </summary>
    public partial class Products : Page
    {
        private Group group;

        public Products(Group group)
        {
            InitializeComponent();
            this.group = group;
            productHeader.Content = group.Name;
            refresh();
        }

        /// <summary>
        /// Lists the group's products whose name or number holds the search text.
        /// </summary>
        private void refresh()
        {
            ProductView.ItemsSource = new DB().getProducts(group.Id, searchEdit.Text);
        }

        private void search(object sender, TextChangedEventArgs e)
        {
            refresh();
        }

        /// <summary>
        /// Each row's DataContext is its Product; one order of it goes to the selected table under
        /// the current user, and the Bill is built anew to show it.
        /// </summary>
        private void selectProduct(object sender, RoutedEventArgs e)
        {
            int productId = ((Product)((Button)sender).DataContext).Id;
            new DB().addOrder(productId, Checkout.getInstance().getSelectedTable.Id, Checkout.getInstance().getCurrentUser.UserId);
            Checkout.getInstance().switchViewToProducts();
        }

        private void back(object sender, RoutedEventArgs e)
        {
            Checkout.getInstance().switchViewToGroups();
        }
    }
}
