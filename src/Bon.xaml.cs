/*
 * Builds and shows a receipt window for a list of order items. It fills the header labels from
 * fixed business fields and the current time, binds the items to the bill view, and sums the gross
 * total and the VAT contained in 19% and 7% items. Creating the window is enough to display it.
 */
using GALLEDEX.Kasse.Models;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace GALLEDEX.Kasse
{
    /// <summary>
    /// Interaction logic for BillWindow.xaml
    /// </summary>
    public partial class BillWindow : Window
    {
        public BillWindow(List<OrderItem> ordered)
        {
            // Must run first, because it creates the named labels and view used below.
            InitializeComponent();

            this.businessNameLabel.Content = this.businessName;
            this.businessAddressLabel.Content = this.businessAddressStreet + "  " + this.businessAddressCity;
            this.businessByeMessageLabel.Content = this.businessByeMessage;
            this.businessTaxNumberLabel.Content = this.businessTaxNumber;
            this.billDateLabel.Content = DateTime.Now.ToShortDateString() + " " + DateTime.Now.ToShortTimeString();

            //register data
            this.BillView.ItemsSource = ordered;

            float sumTotal = 0;
            float sum19 = 0;
            float sum7 = 0;
            foreach(OrderItem i in ordered)
            {
                sumTotal += i.Sum;

                // Sums are gross: TaxId 0 adds the 19% VAT held in the item sum, so a Sum of 10 adds
                // 1.60. Any other TaxId counts toward the total but adds to neither VAT share.
                if(i.TaxId == 0)
                {
                    sum19 += i.Sum * 0.19f / 1.19f;
                }
                if(i.TaxId == 1)
                {
                    // TaxId 1 takes the 7% share of a gross sum, so a Sum of 10.70 adds 0.70.
                    sum7 += i.Sum * 0.07f / 1.07f;
                }
            }

            // The "c" format uses the current culture's currency symbol and decimals.
            this.summeLabel.Content = "Endsumme: " + String.Format("{0:c}", sumTotal);
            this.steuer7Label.Content = "7% MwSt.: " + String.Format("{0:c}", sum7);
            this.steuer19Label.Content = "19% MwSt.: " + String.Format("{0:c}", sum19);

            // Opens the window without blocking, so the constructor returns while the receipt
            // stays open.
            Show();
        }

        /// <summary>
        /// Field initializers run before the constructor body, so these values are already set when
        /// the labels are filled.
        /// </summary>
        private string businessName = "Restaurant WPF";
        private string businessAddressStreet = "Musterstraße 1";
        private string businessAddressCity = "12345 Musterstadt";
        private string businessByeMessage = "Vielen Dank für Ihren Besuch!";
        private string businessTaxNumber = "Steuernummer 0000000";
    }
}
