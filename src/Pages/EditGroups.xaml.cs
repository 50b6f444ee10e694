/*
 * Lists groups from the database and lets the user add or delete them, reloading the list after
 * each successful change. Adding validates the two text boxes and signals problems with error
 * labels and red borders, which the focus handlers clear again.
 */
using GALLEDEX.Kasse.Models;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace GALLEDEX.Kasse.Pages
{
    /// <summary>
    /// Interaktionslogik für EditGroups.xaml
    /// </summary>
    public partial class EditGroups : Page
    {
        public EditGroups()
        {
            InitializeComponent();
            refresh();
        }

        private void refresh()
        {
            GroupView.ItemsSource = new DB().getGroups();
        }

        private void addGroup(object sender, RoutedEventArgs e)
        {
            // Both fields must be non-empty before parsing; otherwise both borders turn red and
            // the general error label appears.
            if (groupNumberEdit.Text != "" && groupNameEdit.Text != "")
            {
                Int32 groupNumber;
                // A number such as "12a" fails TryParse and only marks the number box, while "12"
                // goes on to be saved.
                if (int.TryParse(groupNumberEdit.Text, out groupNumber))
                {
                    if (new DB().addGroup(new Group(0, groupNumber, groupNameEdit.Text)))
                    {
                        // Inputs are cleared only on success, so a failed save keeps the text for
                        // another try.
                        groupNameEdit.Text = "";
                        groupNumberEdit.Text = "";
                        refresh();
                    }
                    else
                    {
                        groupNotSaved.Visibility = Visibility.Visible;
                    }
                }
                else
                {
                    wrongGroupNo.Visibility = Visibility.Visible;
                    groupNumberEdit.BorderBrush = Brushes.Red;
                }
            }
            else
            {
                wrongFields.Visibility = Visibility.Visible;
                groupNumberEdit.BorderBrush = Brushes.Red;
                groupNameEdit.BorderBrush = Brushes.Red;
            }
        }

        private void deleteGroup(object sender, RoutedEventArgs e)
        {
            // The button's DataContext is the Group row it belongs to.
            new DB().removeGroup((Group)((Button)sender).DataContext);
            refresh();
        }
        private void TextBoxGotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            TextBox textBox = e.Source as TextBox;
            if(textBox != null)
            {
                textBox.BorderBrush = Brushes.LightBlue;
                // Each focus handler hides only the label tied to its own box's check.
                wrongGroupNo.Visibility = Visibility.Hidden;
            }
        }
        private void NameTextBoxGotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            TextBox textBox = e.Source as TextBox;
            if (textBox != null)
            {
                textBox.BorderBrush = Brushes.LightBlue;
                wrongFields.Visibility = Visibility.Hidden;
            }
        }
    }
}
