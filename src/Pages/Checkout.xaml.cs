/*
 * Hosts the cash-register view as two frames: tables, groups or products on the left, and open
 * tables or the bill on the right. The selection and current user live in static fields, and the
 * constructor stores itself as the instance that child pages reach through getInstance.
 */
using GALLEDEX.Kasse.Models;
using System.Windows;
using System.Windows.Controls;

namespace GALLEDEX.Kasse.Pages
{
    /// <summary>
    /// Interaktionslogik für Checkout.xaml
    /// </summary>
    public partial class Checkout : Page
    {
        public static Table selectedTable;
        public static Group selectedGroup;
        public static User currentUser;
        private static Checkout instance;

        public static Checkout getInstance() { return instance; }

        public Checkout(User user)
        {
            InitializeComponent();
            instance = this;
            currentUser = user;
            switchViewToTables();
        }

        public User getCurrentUser { get {return currentUser; } }
        public Table getSelectedTable { get { return selectedTable; } }
        public Group getSelectedGroup { get { return selectedGroup; } }

        public void logout()
        {
            NavigationService.Navigate(new Login());
        }

        public void switchViewToTables()
        {
            leftFrame.Navigate(new Tables());
            rightFrame.Navigate(new OpenTables());
        }

        public void switchViewToGroups()
        {
            leftFrame.Navigate(new Groups());
            // selectedTable must be set before this call, since the Bill constructor reads its
            // Name and Number.
            rightFrame.Navigate(new Bill(selectedTable));
        }

        public void switchViewToProducts()
        {
            leftFrame.Navigate(new Products(selectedGroup));
            rightFrame.Navigate(new Bill(selectedTable));
        }
    }
}
