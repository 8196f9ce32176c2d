/*
 * Lets the user edit position parameters as text and commits them as a two-hex-digit code through
 * the Presenter held in DataContext. The accepted forms are "0", a short form like "3-4", and a
 * long form like "12-CH2". Pressing Return moves focus to the list box, which fires the LostFocus
 * handler. That handler checks and encodes the text, writes it, then always reads the stored value
 * back and rebuilds the box from it, so the box shows what was kept. The remaining handlers only
 * adjust scrolling and text selection.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using FENVELIX.ViewModels;

namespace FENVELIX.Views
{
    /// <summary>
    /// Interaction logic for ParameterPrototypePosition.xaml
    /// </summary>
    public partial class ParameterPrototypePosition : UserControl
    {
        /// <summary>
        /// The handlers cast this view model to Presenter, so it must be one for edits to be
        /// written or read.
        /// </summary>
        public ParameterPrototypePosition(object viewmodel)
        {
            InitializeComponent();
            this.DataContext = viewmodel;
        }

        private void TextBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                // Moving focus away from the text box raises TextBox_LostFocus, which commits the
                // entry.
                myListBox.Focus();
            }
        }

        private void TextBox_LostFocus(object sender, RoutedEventArgs e)
        {

            TextBox current = (TextBox)sender;
            // Each text box is bound to a GeneralParameterItemBase whose Name, together with the
            // numeric Tag, selects the parameter to read and write.
            string name = ((GeneralParameterItemBase)(current.DataContext)).Name;

            if (!(current.Text.Contains(" ")))
            {
                // "0" is stored as the code "FF".
                if (current.Text == "0")
                {
                    (this.DataContext as Presenter).WriteProcess(name, Int16.Parse(current.Tag.ToString()), "FF");
                }
                else
                    if (3 <= current.Text.Length && current.Text.Length <= 6)
                    {
                        // The dash must follow a one- or two-digit position number.
                        if (current.Text.Substring(1, 1) == "-" || current.Text.Substring(2, 1) == "-")
                        {
                            // Rejects a last digit of 0 or 9, so y - 1 stays a single digit from 0
                            // to 8.
                            if (current.Text[current.Text.Length - 1] != '0' && current.Text[current.Text.Length - 1] != '9') 
                            {
                                if (!current.Text.Contains("CH") || !current.Text.Contains("Ch") || (!current.Text.Contains("cH") || !current.Text.Contains("ch")))
                                {
                                    if (current.Text.Length == 3 || current.Text.Length == 4)
                                    {
                                        short x;
                                        // For "3-4", x is the text before "-4" and y is 4, so the
                                        // written code is "3" then "3". Positions above 15 don't
                                        // fit one hex digit and are not written.
                                        if (short.TryParse(current.Text.Substring(0, current.Text.Length - 2), out x) && short.TryParse((current.Text[current.Text.Length - 1]).ToString(), out short y) && x <= 15)
                                        {
                                            (this.DataContext as Presenter).WriteProcess(name, Int16.Parse(current.Tag.ToString()), string.Format("{0:X1}", (int)x) + string.Format("{0:X1}", y - 1));
                                        }
                                    }
                                }
                                if (current.Text.Contains("Ch") || current.Text.Contains("CH") || (current.Text.Contains("cH") || current.Text.Contains("ch")))
                                {
                                    // Long form, where the four characters "-CHd" follow the
                                    // number; Substring(0, Length - 4) strips them.
                                    if (current.Text.Length == 5 || current.Text.Length == 6)
                                    {
                                        // "12-CH2" gives "C1".
                                        if (short.TryParse(current.Text.Substring(0, current.Text.Length - 4), out short x) && short.TryParse((current.Text[current.Text.Length - 1]).ToString(), out short y) && x <= 15)
                                        {
                                            (this.DataContext as Presenter).WriteProcess(name, Int16.Parse(current.Tag.ToString()), string.Format("{0:X1}", (int)x) + string.Format("{0:X1}", y - 1));
                                        }
                                    }
                                }
                            }
                        }

                    }
            }

            // The stored value is read back whether or not anything was written, and formatted as
            // two uppercase hex digits to redraw the box.
            string txtResult = string.Format("{0:X2}", Int16.Parse((this.DataContext as Presenter).ReadProcess(name, Int16.Parse(current.Tag.ToString()))));
            if (txtResult == "FF")
            {
                current.Text = "0";
            }
            else if (txtResult == "00")
            {
                    current.Text = "0-CH1";
            }
            else
            {
                short.TryParse((txtResult.Substring(0, 1)), System.Globalization.NumberStyles.HexNumber, null, out short z);
                // The first hex digit becomes the position in decimal and the second digit plus
                // one becomes the channel, so "C1" shows as "12-CH2".
                current.Text = z.ToString() + "-CH" + (int.Parse(txtResult.ToString().Substring(1, 1)) + 1).ToString();
            }

        }

        private void ScrollViewer_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            ScrollViewer scrollViewer = (ScrollViewer)sender;
            // Delta is positive when the wheel turns away from the user, so subtracting it scrolls
            // up. Marking it handled keeps other controls from scrolling too.
            scrollViewer.ScrollToVerticalOffset(scrollViewer.VerticalOffset - e.Delta);
            e.Handled = true;
        }

        private void TextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            ((TextBox)sender).SelectAll();
        }
    }
}
