/*
 * Edits program parameters through the Presenter held in DataContext, using text boxes and combo
 * boxes. Each control's DataContext gives the parameter name and its Tag gives the index. Every
 * edit is written, then read back, and the control is reset from the stored value, so the display
 * matches what the Presenter kept. Return in a text box moves focus to one of two list boxes,
 * which triggers the commit in the LostFocus handler.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using FENVELIX.ViewModels;

namespace FENVELIX.Views
{
    /// <summary>
    /// Interaction logic for ParameterPrototypeProgram.xaml
    /// </summary>
    public partial class ParameterPrototypeProgram : UserControl
    {
        public ParameterPrototypeProgram(object viewmodel)
        {
            InitializeComponent();
            this.DataContext = viewmodel;
        }

        private void TextBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                myListBox.Focus();
            }
        }

        /// <summary>
        /// Same as TextBox_KeyDown, for text boxes whose focus target is the second list box.
        /// </summary>
        private void TextBox_KeyDown2(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                myListBox2.Focus();
            }
        }

        private void ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ComboBox current = (ComboBox)sender;
            string name = ((GeneralParameterItemBase)(current.DataContext)).Name;


            // Time_unit is stored as 0 for the first entry and 16 for any other.
            if (name == "Time_unit")
            {
                int data = Int16.Parse((this.DataContext as Presenter).ReadProcess(name, Convert.ToInt16(current.Tag)));
                int temp;
                if (current.SelectedIndex == 0)
                {
                    temp = 0;
                }
                else
                {
                    temp = 16;
                }
                (this.DataContext as Presenter).WriteProcess(name, Int16.Parse(current.Tag.ToString()), temp.ToString());
                data = Convert.ToInt32(Convert.ToString(Int32.Parse((this.DataContext as Presenter).ReadProcess(name, Convert.ToInt16(current.Tag))), 16));
                data = data >> 1;
                // The read-back value is shifted right by one, and any nonzero result selects
                // entry 1, so 16 maps to 1 and 0 to 0. Assigning a different index here raises
                // this handler again.
                current.SelectedIndex = (Int32.Parse((this.DataContext as Presenter).ReadProcess(name, Convert.ToInt16(current.Tag))) >> 1) == 0 ? 0 : 1;
            }
            else
            {
                (this.DataContext as Presenter).WriteProcess(name, Int16.Parse(current.Tag.ToString()), (current.SelectedIndex).ToString());
                // Other combo boxes store the selected index as text and then show whatever index
                // is read back.
                current.SelectedIndex = Int32.Parse((this.DataContext as Presenter).ReadProcess(name, Int16.Parse(current.Tag.ToString())));
            }

        }

        private void TextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            TextBox current = (TextBox)sender;
            string name = ((GeneralParameterItemBase)(current.DataContext)).Name;

            // Text containing a space is not written, but the box is still refreshed below.
            if (!(current.Text.Contains(" ")))
            {
                (this.DataContext as Presenter).WriteProcess(name, Int16.Parse(current.Tag.ToString()), (current.Text).ToString());
            }

            // Reloading the stored value replaces any input the Presenter did not keep.
            current.Text = (this.DataContext as Presenter).ReadProcess(name, Int16.Parse(current.Tag.ToString()));
        }

        private void ScrollViewer_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            ScrollViewer scrollViewer = (ScrollViewer)sender;
            scrollViewer.ScrollToVerticalOffset(scrollViewer.VerticalOffset - e.Delta);
            // Handling the preview event keeps the wheel from also scrolling inner controls.
            e.Handled = true;
        }

        private void TextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            ((TextBox)sender).SelectAll();
        }
    }
}
