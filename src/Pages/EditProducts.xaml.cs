using GALLEDEX.Kasse.Models;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace GALLEDEX.Kasse.Pages
{
    /// <summary>
    /// Interaktionslogik für EditProducts.xaml
    /// </summary>
    public partial class EditProducts : Page
    {
        public EditProducts()
        {
            InitializeComponent();
            productGroupEdit.ItemsSource = new DB().getGroups();
            productTaxEdit.ItemsSource = new DB().getTaxes();
            refresh();
        }

        private void refresh()
        {
            ProductView.ItemsSource = new DB().getAllProducts();
        }

        /// <summary>
        /// All fields must be filled, a group and a tax set chosen, the number must parse as an int
        /// and the price as a number of the current culture; each failure marks the matching fields
        /// in red.
        /// </summary>
        private void addProduct(object sender, RoutedEventArgs e)
        {
            if (productNumberEdit.Text != "" && productNameEdit.Text != "" && productPriceEdit.Text != ""
                && productGroupEdit.SelectedItem != null && productTaxEdit.SelectedItem != null)
            {
                Int32 productNumber;
                float productPrice;
                if (!int.TryParse(productNumberEdit.Text, out productNumber))
                {
                    wrongProductNo.Visibility = Visibility.Visible;
                    productNumberEdit.BorderBrush = Brushes.Red;
                }
                else if (!float.TryParse(productPriceEdit.Text, out productPrice))
                {
                    wrongPrice.Visibility = Visibility.Visible;
                    productPriceEdit.BorderBrush = Brushes.Red;
                }
                else
                {
                    new DB().addProduct(new Product(0, productNumber, productNameEdit.Text, productPrice,
                        ((Group)productGroupEdit.SelectedItem).Id, ((Tax)productTaxEdit.SelectedItem).Id));
                    productNumberEdit.Text = "";
                    productNameEdit.Text = "";
                    productPriceEdit.Text = "";
                    refresh();
                }
            }
            else
            {
                wrongFields.Visibility = Visibility.Visible;
                productNumberEdit.BorderBrush = Brushes.Red;
                productNameEdit.BorderBrush = Brushes.Red;
                productPriceEdit.BorderBrush = Brushes.Red;
                productGroupEdit.BorderBrush = Brushes.Red;
                productTaxEdit.BorderBrush = Brushes.Red;
            }
        }

        /// <summary>
        /// Each row's DataContext is its Product, so the button deletes that product.
        /// </summary>
        private void deleteProduct(object sender, RoutedEventArgs e)
        {
            new DB().removeProduct((Product)((Button)sender).DataContext);
            refresh();
        }

        /// <summary>
        /// Focusing a field resets its border and hides the messages.
        /// </summary>
        private void TextBoxGotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            ((Control)sender).BorderBrush = Brushes.LightBlue;
            wrongProductNo.Visibility = Visibility.Hidden;
            wrongPrice.Visibility = Visibility.Hidden;
            wrongFields.Visibility = Visibility.Hidden;
        }
    }
}
