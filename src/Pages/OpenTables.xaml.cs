/*
 * Lists tables with unpaid orders and their sums, read once from DB when the page is built.
 */
using System.Windows.Controls;

namespace GALLEDEX.Kasse.Pages
{
    /// <summary>
    /// Interaktionslogik für OpenTables.xaml
    /// </summary>
    public partial class OpenTables : Page
    {
        public OpenTables()
        {
            InitializeComponent();
            OpenTableView.ItemsSource = new DB().getOpenTables();
        }
    }
}
