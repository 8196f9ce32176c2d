/*
 * Provides the two converters that gather several bound values into one list, and the code-behind
 * for a parameter editor view. In that view, each edit is written through the Presenter by
 * parameter Name and by the Int16 parsed from the control's Tag, then read back to show the stored
 * value. The view also tunes keyboard, focus and mouse-wheel behaviour.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Globalization;
using System.Windows.Data;
using System.Collections.Generic;
using FENVELIX.ViewModels;
using FENVELIX.Models;

namespace FENVELIX.Views
{
  
    /// <summary>
    /// Packs three bound values into a single List&lt;object&gt;, or returns the integer 0 if any
    /// of them is null.
    /// </summary>
    public class AddConverter_ChannelCopy : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            List<object> o = new List<object>();

            if ((values[0] != null) && (values[1] != null) && (values[2] != null))
            {
                o.Add(values[0]);
                o.Add(values[1]);
                o.Add(values[2]);
                return o;
            }
            else
            {
                return 0;
            }

        }

        /// <summary>
        /// Conversion works one way only, so any attempt to push a value back throws.
        /// </summary>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException("Cannot convert back");
        }
    }
    /// <summary>
    /// Same as the channel converter but with two values.
    /// </summary>
    public class AddConverter_DeviceCopy : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            List<object> o = new List<object>();

            if ((values[0] != null) && (values[1] != null))
            {
                o.Add(values[0]);
                o.Add(values[1]);
                return o;
            }
            else
            {
                return 0;
            }

        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException("Cannot convert back");
        }

    }

    public partial class ParameterPrototypeOutput : UserControl
    {
        public ParameterPrototypeOutput(object viewmodel)
        {
            InitializeComponent();
            this.DataContext = viewmodel;
        }

        /// <summary>
        /// Pressing Return moves focus to the list box, which raises LostFocus on the text box and
        /// so commits the edit.
        /// </summary>
        private void TextBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                myListBox.Focus();
            }
           
        }
        /// <summary>
        /// Writes the chosen index as a string, then resets the selection from the read-back value.
        /// If that value differs, setting it raises this handler again. The Tag must parse as
        /// Int16.
        /// </summary>
        private void ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ComboBox c = (ComboBox)sender;
            string p = ((GeneralParameterItemBase)c.DataContext).Name;

            (this.DataContext as Presenter).WriteProcess(p, Int16.Parse(c.Tag.ToString()), c.SelectedIndex.ToString());
            c.SelectedIndex = int.Parse((this.DataContext as Presenter).ReadProcess(p, Int16.Parse(c.Tag.ToString())));
        }

        /// <summary>
        /// Commits a typed value when the box loses focus.
        /// </summary>
        private void TextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            TextBox c = (TextBox)sender;
            string p = ((GeneralParameterItemBase)c.DataContext).Name;
            // Text containing a space is not written. Either way, the box is then overwritten with
            // the value read back.
            if (!(c.Text.Contains(" ")))
            {
                (this.DataContext as Presenter).WriteProcess(p, Int16.Parse(c.Tag.ToString()), c.Text.ToString());
            }
            c.Text = (this.DataContext as Presenter).ReadProcess(p, Int16.Parse(c.Tag.ToString()));
        }
        /// <summary>
        /// Scrolls by the raw wheel delta and marks the event handled, so inner controls do not
        /// consume the wheel.
        /// </summary>
        private void ScrollViewer_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            ScrollViewer c = (ScrollViewer)sender;
            c.ScrollToVerticalOffset(c.VerticalOffset - e.Delta);
            e.Handled = true;
        }
        /// <summary>
        /// Selecting all text on focus lets a new value replace the old one as it is typed.
        /// </summary>
        private void TextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            TextBox c = (TextBox)sender;
            c.SelectAll();
        }
    }
}
