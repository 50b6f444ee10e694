/*
 * Shows the pending and booked order items for the table currently selected in Checkout and lets
 * the user change, book, cancel or pay them. Every handler sends one change through a new DB
 * instance and then calls GetDb, which reloads both lists, so the views match the database after
 * each action. The constructor's table argument only fills the header; all queries read the table
 * from Checkout's shared selection.
 */
using GALLEDEX.Kasse.Models;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace GALLEDEX.Kasse.Pages
{
    /// <summary>
    /// Interaktionslogik für Bill.xaml
    /// </summary>
    public partial class Bill : Page
    {

        public Bill(Table table)
        {
            InitializeComponent();
            billHeader.Content = table.Name + " " + table.Number;
            GetDb();
        }

        private void GetDb()
        {
            List<OrderItem> unOrdered = new DB().getOrders(Checkout.getInstance().getSelectedTable.Id);
            List<OrderItem> ordered = new DB().getOrdered(Checkout.getInstance().getSelectedTable.Id);
            UnorderedView.ItemsSource = unOrdered;
            OrderedView.ItemsSource = ordered;
        }

        private void Increase(object sender, RoutedEventArgs e)
        {
            // The clicked button's DataContext is the OrderItem row it sits in, which supplies the
            // product to add for the current table and user.
            int productId = ((OrderItem)((Button)sender).DataContext).ProductId;
            int tableId = Checkout.getInstance().getSelectedTable.Id;
            int userId = Checkout.getInstance().getCurrentUser.UserId;
            new DB().addOrder(productId, tableId, userId);
            GetDb();
        }

        private void Decrease(object sender, RoutedEventArgs e)
        {          
            int productId = ((OrderItem)((Button)sender).DataContext).ProductId;
            int tableId = Checkout.getInstance().getSelectedTable.Id;
            int userId = Checkout.getInstance().getCurrentUser.UserId;
            new DB().removeOrder(productId, tableId, userId);
            GetDb();
        }

        private void book(object sender, RoutedEventArgs e)
        {
            new DB().order(Checkout.getInstance().getSelectedTable.Id);
            GetDb();
        }

        private void cancel(object sender, RoutedEventArgs e)
        {
            int tableId = Checkout.getInstance().getSelectedTable.Id;
            new DB().removeOrdered(tableId);
            GetDb();
        }

        private void pay(object sender, RoutedEventArgs e)
        {
            List<OrderItem> payedItems = new DB().pay(Checkout.getInstance().getSelectedTable.Id);
            // The items returned by pay are handed to BillWindow before the lists are reloaded.
            new BillWindow(payedItems);
            GetDb();
        }
    }
}
