using GALLEDEX.Kasse.Models;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace GALLEDEX.Kasse.Pages
{
    /// <summary>
    /// Interaktionslogik für EditTables.xaml
    /// </summary>
    public partial class EditTables : Page
    {
        public EditTables()
        {
            InitializeComponent();
            refresh();
        }

        private void refresh()
        {
            TableView.ItemsSource = new DB().getTables();
        }

        /// <summary>
        /// All fields must be filled and the number must parse as an int; each failure marks the
        /// matching fields in red.
        /// </summary>
        private void addTable(object sender, RoutedEventArgs e)
        {
            if (tableNumberEdit.Text != "" && tableNameEdit.Text != "" && tableNoteEdit.Text != "")
            {
                Int32 tableNumber;
                if (int.TryParse(tableNumberEdit.Text, out tableNumber))
                {
                    new DB().addTable(new Table(0, tableNumber, tableNameEdit.Text, tableNoteEdit.Text));
                    tableNumberEdit.Text = "";
                    tableNameEdit.Text = "";
                    tableNoteEdit.Text = "";
                    refresh();
                }
                else
                {
                    wrongTableNo.Visibility = Visibility.Visible;
                    tableNumberEdit.BorderBrush = Brushes.Red;
                }
            }
            else
            {
                wrongFields.Visibility = Visibility.Visible;
                tableNumberEdit.BorderBrush = Brushes.Red;
                tableNameEdit.BorderBrush = Brushes.Red;
                tableNoteEdit.BorderBrush = Brushes.Red;
            }
        }

        /// <summary>
        /// Each row's DataContext is its Table, so the button deletes that table.
        /// </summary>
        private void deleteTable(object sender, RoutedEventArgs e)
        {
            new DB().removeTable((Table)((Button)sender).DataContext);
            refresh();
        }

        /// <summary>
        /// Focusing a field resets its border and hides the messages.
        /// </summary>
        private void TextBoxGotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            ((Control)sender).BorderBrush = Brushes.LightBlue;
            wrongTableNo.Visibility = Visibility.Hidden;
            wrongFields.Visibility = Visibility.Hidden;
        }
    }
}
