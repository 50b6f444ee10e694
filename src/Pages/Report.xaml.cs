using System;
using System.Collections.Generic;
using System.Windows.Controls;

namespace GALLEDEX.Kasse.Pages
{
    /// <summary>
    /// Interaktionslogik für Report.xaml: a period's heading and what was paid in it. The five
    /// report pages below share it.
    /// </summary>
    public partial class Report : Page
    {
        /// <summary>
        /// The sales list holds the period's total, or nothing when nothing was paid: 0 then.
        /// </summary>
        public Report(String header, List<float> sales)
        {
            InitializeComponent();
            reportHeader.Content = header;
            reportSum.Content = "Umsatz: " + String.Format("{0:c}", sales.Count == 0 ? 0 : sales[0]);
        }
    }

    public class ReportsToday : Report
    {
        public ReportsToday() : base("Heute", new DB().getSalesReportToday()) { }
    }

    public class ReportsYesterday : Report
    {
        public ReportsYesterday() : base("Gestern", new DB().getSalesReportYesterday()) { }
    }

    public class ReportThisWeek : Report
    {
        public ReportThisWeek() : base("Diese Woche", new DB().getSalesReportThisWeek()) { }
    }

    public class ReportsThisMonth : Report
    {
        public ReportsThisMonth() : base("Dieser Monat", new DB().getSalesReportThisMonth()) { }
    }

    public class ReportsThisYear : Report
    {
        public ReportsThisYear() : base("Dieses Jahr", new DB().getSalesReportThisYear()) { }
    }
}
