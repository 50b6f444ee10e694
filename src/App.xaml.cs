using System.Windows;

namespace GALLEDEX.Kasse
{
    /// <summary>
    /// Creates the database with its tables, the 19 % tax and the user admin/admin if they do not
    /// exist yet; the Login page then opens in a navigation window.
    /// </summary>
    public partial class App : Application
    {
        protected override void OnStartup(StartupEventArgs e)
        {
            new DB(true).CloseConnection();
            base.OnStartup(e);
        }
    }
}
