/*
 * Lets the user calibrate up to eight channels on one station with two points each. The window
 * hands calibration data back and forth with the Presenter passed in as its DataContext. When the
 * window becomes visible it lists the stations and copies 32 stored calibration strings into the
 * text boxes. Closing copies the strings back and only hides the window, so the same instance is
 * shown again later. Text boxes are checked on focus loss. The Clear and Write buttons briefly
 * point the shared port at the chosen station, write PV_gain and PV_offset for channels 1 to 8,
 * then restore the port's address and selector.
 */
using FENVELIX.Properties;
using FENVELIX.ViewModels;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace FENVELIX.Views
{
    /// <summary>
    /// Interaction logic for Calibration.xaml
    /// </summary>
    public partial class Calibration : Window
    {
        /// <summary>
        /// The viewmodel is typed as object, but every handler below casts DataContext to Presenter
        /// and dereferences the result, so anything else passed here fails at the first event that
        /// uses it.
        /// </summary>
        public Calibration(object viewmodel)
        {
            InitializeComponent();
            // DataContext is set after InitializeComponent, so the Presenter is not yet in place
            // while the XAML itself is being built.
            this.DataContext = viewmodel;
        }

        /// <summary>
        /// Runs on both show and hide; the body only acts when the window has just become visible.
        /// Because closing hides the window instead of disposing it, this is where the station list
        /// and text boxes are refreshed each time it reappears.
        /// </summary>
        private void Window_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (this.IsVisible == true)
            {
                // The list is cleared first so that showing the window again does not append
                // duplicate entries.
                SelectedStation.Items.Clear();

                // Only dt_model entries that are Models.DTM produce items; other entry types are
                // skipped entirely, along with any children they might have.
                for (int i = 0; i < (this.DataContext as Presenter)._device.dt_model.Count; i++)
                {
                    if ((this.DataContext as Presenter)._device.dt_model[i] is Models.DTM)
                    {
                        // Each DTM adds an item of the form "ModBusID-0", which stands for the
                        // unit itself; for example ModBusID 12 gives "12-0".
                        SelectedStation.Items.Add((this.DataContext as Presenter)._device.dt_model[i].ModBusID + "-0");

                        for (int j = 0; j < ((Models.DTM)(this.DataContext as Presenter)._device.dt_model[i]).m_list.Count; j++)
                        {
                            // Only children of type Models.DTM_N are listed. Each adds
                            // "ModBusID-CanBusID", so child 3 under unit 12 gives "12-3". The
                            // click handlers split these strings at the first hyphen.
                            if (((Models.DTM)(this.DataContext as Presenter)._device.dt_model[i]).m_list[j] is Models.DTM_N)
                            {
                                SelectedStation.Items.Add((this.DataContext as Presenter)._device.dt_model[i].ModBusID + "-" + ((Models.DTM)(this.DataContext as Presenter)._device.dt_model[i]).m_list[j].CanBusID);
                            }
                        }
                    }
                }

                // The first station is selected only when at least one exists. If the list is
                // empty, SelectedItem stays null and both buttons return without doing anything.
                if (SelectedStation.Items.Count != 0)
                {
                    SelectedStation.SelectedIndex = 0;
                }

                // Fills the text boxes from the device's calibration array in a fixed order. Each
                // channel has four slots, A before, A after, B before and B after, at index
                // (channel − 1) × 4 + 0..3. For example, Ch3_B_before reads index 10.
                // Window_Closing writes the boxes back using the same mapping.
                Ch1_A_before.Text = (this.DataContext as Presenter)._device.calibration[0];
                Ch1_A_after.Text = (this.DataContext as Presenter)._device.calibration[1];
                Ch1_B_before.Text = (this.DataContext as Presenter)._device.calibration[2];
                Ch1_B_after.Text = (this.DataContext as Presenter)._device.calibration[3];
                Ch2_A_before.Text = (this.DataContext as Presenter)._device.calibration[4];
                Ch2_A_after.Text = (this.DataContext as Presenter)._device.calibration[5];
                Ch2_B_before.Text = (this.DataContext as Presenter)._device.calibration[6];
                Ch2_B_after.Text = (this.DataContext as Presenter)._device.calibration[7];
                Ch3_A_before.Text = (this.DataContext as Presenter)._device.calibration[8];
                Ch3_A_after.Text = (this.DataContext as Presenter)._device.calibration[9];
                Ch3_B_before.Text = (this.DataContext as Presenter)._device.calibration[10];
                Ch3_B_after.Text = (this.DataContext as Presenter)._device.calibration[11];
                Ch4_A_before.Text = (this.DataContext as Presenter)._device.calibration[12];
                Ch4_A_after.Text = (this.DataContext as Presenter)._device.calibration[13];
                Ch4_B_before.Text = (this.DataContext as Presenter)._device.calibration[14];
                Ch4_B_after.Text = (this.DataContext as Presenter)._device.calibration[15];
                Ch5_A_before.Text = (this.DataContext as Presenter)._device.calibration[16];
                Ch5_A_after.Text = (this.DataContext as Presenter)._device.calibration[17];
                Ch5_B_before.Text = (this.DataContext as Presenter)._device.calibration[18];
                Ch5_B_after.Text = (this.DataContext as Presenter)._device.calibration[19];
                Ch6_A_before.Text = (this.DataContext as Presenter)._device.calibration[20];
                Ch6_A_after.Text = (this.DataContext as Presenter)._device.calibration[21];
                Ch6_B_before.Text = (this.DataContext as Presenter)._device.calibration[22];
                Ch6_B_after.Text = (this.DataContext as Presenter)._device.calibration[23];
                Ch7_A_before.Text = (this.DataContext as Presenter)._device.calibration[24];
                Ch7_A_after.Text = (this.DataContext as Presenter)._device.calibration[25];
                Ch7_B_before.Text = (this.DataContext as Presenter)._device.calibration[26];
                Ch7_B_after.Text = (this.DataContext as Presenter)._device.calibration[27];
                Ch8_A_before.Text = (this.DataContext as Presenter)._device.calibration[28];
                Ch8_A_after.Text = (this.DataContext as Presenter)._device.calibration[29];
                Ch8_B_before.Text = (this.DataContext as Presenter)._device.calibration[30];
                Ch8_B_after.Text = (this.DataContext as Presenter)._device.calibration[31];
            }
        }

        /// <summary>
        /// Scrolls the viewer by hand and marks the wheel event handled, so controls inside it
        /// never receive the wheel.
        /// </summary>
        private void ScrollViewer_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            ScrollViewer obj = (ScrollViewer)sender;

            // Subtracts the delta so a wheel turned away from the user (positive delta) lowers the
            // offset and moves the content up. Each notch moves by the raw delta in pixels.
            obj.ScrollToVerticalOffset(obj.VerticalOffset - e.Delta);
            e.Handled = true;
        }

        /// <summary>
        /// Saves all 32 text box values back into _device.calibration with the same index mapping
        /// used when the window is shown. Text boxes showing the "NotCorrected" string are stored
        /// as that string.
        /// </summary>
        private void Window_Closing(object sender, CancelEventArgs e)
        {
            (this.DataContext as Presenter)._device.calibration[0] = Ch1_A_before.Text;
            (this.DataContext as Presenter)._device.calibration[1] = Ch1_A_after.Text;
            (this.DataContext as Presenter)._device.calibration[2] = Ch1_B_before.Text;
            (this.DataContext as Presenter)._device.calibration[3] = Ch1_B_after.Text;
            (this.DataContext as Presenter)._device.calibration[4] = Ch2_A_before.Text;
            (this.DataContext as Presenter)._device.calibration[5] = Ch2_A_after.Text;
            (this.DataContext as Presenter)._device.calibration[6] = Ch2_B_before.Text;
            (this.DataContext as Presenter)._device.calibration[7] = Ch2_B_after.Text;
            (this.DataContext as Presenter)._device.calibration[8] = Ch3_A_before.Text;
            (this.DataContext as Presenter)._device.calibration[9] = Ch3_A_after.Text;
            (this.DataContext as Presenter)._device.calibration[10] = Ch3_B_before.Text;
            (this.DataContext as Presenter)._device.calibration[11] = Ch3_B_after.Text;
            (this.DataContext as Presenter)._device.calibration[12] = Ch4_A_before.Text;
            (this.DataContext as Presenter)._device.calibration[13] = Ch4_A_after.Text;
            (this.DataContext as Presenter)._device.calibration[14] = Ch4_B_before.Text;
            (this.DataContext as Presenter)._device.calibration[15] = Ch4_B_after.Text;
            (this.DataContext as Presenter)._device.calibration[16] = Ch5_A_before.Text;
            (this.DataContext as Presenter)._device.calibration[17] = Ch5_A_after.Text;
            (this.DataContext as Presenter)._device.calibration[18] = Ch5_B_before.Text;
            (this.DataContext as Presenter)._device.calibration[19] = Ch5_B_after.Text;
            (this.DataContext as Presenter)._device.calibration[20] = Ch6_A_before.Text;
            (this.DataContext as Presenter)._device.calibration[21] = Ch6_A_after.Text;
            (this.DataContext as Presenter)._device.calibration[22] = Ch6_B_before.Text;
            (this.DataContext as Presenter)._device.calibration[23] = Ch6_B_after.Text;
            (this.DataContext as Presenter)._device.calibration[24] = Ch7_A_before.Text;
            (this.DataContext as Presenter)._device.calibration[25] = Ch7_A_after.Text;
            (this.DataContext as Presenter)._device.calibration[26] = Ch7_B_before.Text;
            (this.DataContext as Presenter)._device.calibration[27] = Ch7_B_after.Text;
            (this.DataContext as Presenter)._device.calibration[28] = Ch8_A_before.Text;
            (this.DataContext as Presenter)._device.calibration[29] = Ch8_A_after.Text;
            (this.DataContext as Presenter)._device.calibration[30] = Ch8_B_before.Text;
            (this.DataContext as Presenter)._device.calibration[31] = Ch8_B_after.Text;

            // Forces a full garbage collection and waits for finalizers to finish before the
            // window is hidden.
            GC.Collect();
            GC.WaitForPendingFinalizers();

            // Cancelling the close and hiding keeps this Window instance usable, so it can be
            // shown again. A closed WPF window cannot be reopened.
            e.Cancel = true;
            this.Hide();
        }

        /// <summary>
        /// When a box gets focus, the "NotCorrected" placeholder is cleared so the user can type at
        /// once. Any real value is selected whole, so typing replaces it.
        /// </summary>
        private void TextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            TextBox obj = (TextBox)sender;

            // The placeholder is compared with the localized resource string, not a fixed literal,
            // so the check follows the current language.
            if (obj.Text == (this.DataContext as Presenter).Rm.GetString("NotCorrected"))
            {
                obj.Text = "";
            }
            obj.SelectAll();
        }

        /// <summary>
        /// Enter only moves focus away. This triggers TextBox_LostFocus, so validation runs without
        /// leaving the keyboard.
        /// </summary>
        private void TextBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                // Focusing the ScrollView takes focus off the text box, which fires its LostFocus
                // handler.
                ScrollView.Focus();
            }
        }

        /// <summary>
        /// Validates a box when it loses focus. Any rejected entry is replaced with the
        /// "NotCorrected" placeholder. WriteAll and the final message check compare against that
        /// placeholder and do no parsing checks of their own.
        /// </summary>
        private void TextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            TextBox obj = (TextBox)sender;

            // A value is rejected if it is empty, longer than six characters, does not parse as a
            // float, or falls outside −328 to 3272. For example, "3272.5" is six characters and
            // parses, but exceeds 3272, so it is rejected. "-12.345" is rejected for its length
            // alone. Conditions are checked left to right, so num is only compared after a
            // successful parse.
            if (obj.Text == "" || obj.Text.Length > 6 || float.TryParse(obj.Text, out float num) == false || num < -328 || num > 3272)
            {
                obj.Text = (this.DataContext as Presenter).Rm.GetString("NotCorrected");
            }
        }

        /// <summary>
        /// Sets PV_gain and PV_offset of channels 1 to 8 on the selected station to zero and resets
        /// every text box to the placeholder. _device.calibration itself is only updated when the
        /// window closes.
        /// </summary>
        private void ClearAll_Click(object sender, RoutedEventArgs e)
        {
            // With no station selected, the method returns before anything is read or written.
            if (SelectedStation.SelectedItem == null)
            {
                return;
            }

            // The port's current address and DTM_Selector value are saved so they can be put back
            // after the selected station has been written.
            string tmpModbus = (this.DataContext as Presenter).myPort.ModbusAddress;
            int tmpSelector = (this.DataContext as Presenter).myPort.Enum["DTM_Selector"].ValueInt16;
            List<float> Multiplier = new List<float>();
            List<float> Constant = new List<float>();

            // These reads happen before the port is switched to the selected station, so they go
            // to whichever address and selector the port had beforehand. float.Parse throws if
            // ReadProcess returns text that is not a number.
            for (short ich = 1; ich <= 8; ich++)
            {
                Multiplier.Add(float.Parse((this.DataContext as Presenter).ReadProcess("PV_gain", ich)));
                Constant.Add(float.Parse((this.DataContext as Presenter).ReadProcess("PV_offset", ich)));
            }

            // Splits the item at its first hyphen. For "12-3", index is 2, the address becomes
            // "0C" (the station number as two hex digits, or more if above 255) and the selector
            // becomes 3. The text on each side must parse as a short.
            string selItem = SelectedStation.SelectedItem.ToString();
            int index = SelectedStation.SelectedItem.ToString().IndexOf("-");
            (this.DataContext as Presenter).myPort.ModbusAddress = string.Format("{0:X2}", short.Parse(selItem.Substring(0, index)));
            (this.DataContext as Presenter).myPort.Enum["DTM_Selector"].ValueInt16 = short.Parse(selItem.Substring(index + 1, selItem.Length - index - 1));

            // Writes "0" as both gain and offset for each channel at the selected address and
            // selector. Calculator treats a gain and offset that are both zero as having no
            // existing correction to undo.
            for (short ich = 1; ich <= 8; ich++)
            {
                (this.DataContext as Presenter).WriteProcess("PV_gain", ich, "0");
                (this.DataContext as Presenter).WriteProcess("PV_offset", ich, "0");
            }

            // All 32 boxes are reset to the placeholder. Then the saved address and selector are
            // restored before the confirmation message is shown.
            Ch1_A_before.Text = (this.DataContext as Presenter).Rm.GetString("NotCorrected");
            Ch1_A_after.Text = (this.DataContext as Presenter).Rm.GetString("NotCorrected");
            Ch1_B_before.Text = (this.DataContext as Presenter).Rm.GetString("NotCorrected");
            Ch1_B_after.Text = (this.DataContext as Presenter).Rm.GetString("NotCorrected");
            Ch2_A_before.Text = (this.DataContext as Presenter).Rm.GetString("NotCorrected");
            Ch2_A_after.Text = (this.DataContext as Presenter).Rm.GetString("NotCorrected");
            Ch2_B_before.Text = (this.DataContext as Presenter).Rm.GetString("NotCorrected");
            Ch2_B_after.Text = (this.DataContext as Presenter).Rm.GetString("NotCorrected");
            Ch3_A_before.Text = (this.DataContext as Presenter).Rm.GetString("NotCorrected");
            Ch3_A_after.Text = (this.DataContext as Presenter).Rm.GetString("NotCorrected");
            Ch3_B_before.Text = (this.DataContext as Presenter).Rm.GetString("NotCorrected");
            Ch3_B_after.Text = (this.DataContext as Presenter).Rm.GetString("NotCorrected");
            Ch4_A_before.Text = (this.DataContext as Presenter).Rm.GetString("NotCorrected");
            Ch4_A_after.Text = (this.DataContext as Presenter).Rm.GetString("NotCorrected");
            Ch4_B_before.Text = (this.DataContext as Presenter).Rm.GetString("NotCorrected");
            Ch4_B_after.Text = (this.DataContext as Presenter).Rm.GetString("NotCorrected");
            Ch5_A_before.Text = (this.DataContext as Presenter).Rm.GetString("NotCorrected");
            Ch5_A_after.Text = (this.DataContext as Presenter).Rm.GetString("NotCorrected");
            Ch5_B_before.Text = (this.DataContext as Presenter).Rm.GetString("NotCorrected");
            Ch5_B_after.Text = (this.DataContext as Presenter).Rm.GetString("NotCorrected");
            Ch6_A_before.Text = (this.DataContext as Presenter).Rm.GetString("NotCorrected");
            Ch6_A_after.Text = (this.DataContext as Presenter).Rm.GetString("NotCorrected");
            Ch6_B_before.Text = (this.DataContext as Presenter).Rm.GetString("NotCorrected");
            Ch6_B_after.Text = (this.DataContext as Presenter).Rm.GetString("NotCorrected");
            Ch7_A_before.Text = (this.DataContext as Presenter).Rm.GetString("NotCorrected");
            Ch7_A_after.Text = (this.DataContext as Presenter).Rm.GetString("NotCorrected");
            Ch7_B_before.Text = (this.DataContext as Presenter).Rm.GetString("NotCorrected");
            Ch7_B_after.Text = (this.DataContext as Presenter).Rm.GetString("NotCorrected");
            Ch8_A_before.Text = (this.DataContext as Presenter).Rm.GetString("NotCorrected");
            Ch8_A_after.Text = (this.DataContext as Presenter).Rm.GetString("NotCorrected");
            Ch8_B_before.Text = (this.DataContext as Presenter).Rm.GetString("NotCorrected");
            Ch8_B_after.Text = (this.DataContext as Presenter).Rm.GetString("NotCorrected");
            (this.DataContext as Presenter).myPort.ModbusAddress = tmpModbus;
            (this.DataContext as Presenter).myPort.Enum["DTM_Selector"].ValueInt16 = (short)tmpSelector;
            // The message uses localized resource strings for both its text and its caption.
            MessageBox.Show((this.DataContext as Presenter).Rm.GetString("Msg_Adjustment1"), (this.DataContext as Presenter).Rm.GetString("Message"), MessageBoxButton.OK, MessageBoxImage.Information);
        }

        /// <summary>
        /// For each channel whose four boxes all hold values, computes and writes a new gain and
        /// offset to the selected station. A channel with any missing value has all four of its
        /// boxes reset to the placeholder and nothing written.
        /// </summary>
        private void WriteAll_Click(object sender, RoutedEventArgs e)
        {
            if (SelectedStation.SelectedItem == null)
            {
                return;
            }

            string tmpModbus = (this.DataContext as Presenter).myPort.ModbusAddress;
            int tmpSelector = (this.DataContext as Presenter).myPort.Enum["DTM_Selector"].ValueInt16;
            List<float> Multiplier = new List<float>();
            List<float> Constant = new List<float>();

            // As in ClearAll, these reads use the port's address and selector from before the
            // switch below.
            for (short ich = 1; ich <= 8; ich++)
            {
                Multiplier.Add(float.Parse((this.DataContext as Presenter).ReadProcess("PV_gain", ich)));
                Constant.Add(float.Parse((this.DataContext as Presenter).ReadProcess("PV_offset", ich)));
            }

            // Points the port at the selected station the same way ClearAll does. This must happen
            // before the per-channel blocks, because Calculator reads and writes through the
            // current port address and selector.
            string selItem = SelectedStation.SelectedItem.ToString();
            int index = SelectedStation.SelectedItem.ToString().IndexOf("-");
            (this.DataContext as Presenter).myPort.ModbusAddress = string.Format("{0:X2}", short.Parse(selItem.Substring(0, index)));
            (this.DataContext as Presenter).myPort.Enum["DTM_Selector"].ValueInt16 = short.Parse(selItem.Substring(index + 1, selItem.Length - index - 1));

            // A channel is calibrated only when none of its four boxes shows the placeholder.
            // Boxes that passed TextBox_LostFocus hold parseable numbers, so the float.Parse calls
            // inside rely on that validation having run.
            if (Ch1_A_before.Text != (this.DataContext as Presenter).Rm.GetString("NotCorrected") && Ch1_A_after.Text != (this.DataContext as Presenter).Rm.GetString("NotCorrected") && Ch1_B_before.Text != (this.DataContext as Presenter).Rm.GetString("NotCorrected") && Ch1_B_after.Text != (this.DataContext as Presenter).Rm.GetString("NotCorrected"))
            {
                Calculator(float.Parse(Ch1_A_before.Text), float.Parse(Ch1_A_after.Text), float.Parse(Ch1_B_before.Text), float.Parse(Ch1_B_after.Text), 1);
            }
            else
            {
                // An incomplete channel has all four boxes reset, so a partly filled pair of
                // points is cleared, not kept.
                Ch1_A_before.Text = (this.DataContext as Presenter).Rm.GetString("NotCorrected");
                Ch1_A_after.Text = (this.DataContext as Presenter).Rm.GetString("NotCorrected");
                Ch1_B_before.Text = (this.DataContext as Presenter).Rm.GetString("NotCorrected");
                Ch1_B_after.Text = (this.DataContext as Presenter).Rm.GetString("NotCorrected");
            }

            if (Ch2_A_before.Text != (this.DataContext as Presenter).Rm.GetString("NotCorrected") && Ch2_A_after.Text != (this.DataContext as Presenter).Rm.GetString("NotCorrected") && Ch2_B_before.Text != (this.DataContext as Presenter).Rm.GetString("NotCorrected") && Ch2_B_after.Text != (this.DataContext as Presenter).Rm.GetString("NotCorrected"))
            {
                Calculator(float.Parse(Ch2_A_before.Text), float.Parse(Ch2_A_after.Text), float.Parse(Ch2_B_before.Text), float.Parse(Ch2_B_after.Text), 2);
            }
            else
            {
                Ch2_A_before.Text = (this.DataContext as Presenter).Rm.GetString("NotCorrected");
                Ch2_A_after.Text = (this.DataContext as Presenter).Rm.GetString("NotCorrected");
                Ch2_B_before.Text = (this.DataContext as Presenter).Rm.GetString("NotCorrected");
                Ch2_B_after.Text = (this.DataContext as Presenter).Rm.GetString("NotCorrected");
            }

            if (Ch3_A_before.Text != (this.DataContext as Presenter).Rm.GetString("NotCorrected") && Ch3_A_after.Text != (this.DataContext as Presenter).Rm.GetString("NotCorrected") && Ch3_B_before.Text != (this.DataContext as Presenter).Rm.GetString("NotCorrected") && Ch3_B_after.Text != (this.DataContext as Presenter).Rm.GetString("NotCorrected"))
            {
                Calculator(float.Parse(Ch3_A_before.Text), float.Parse(Ch3_A_after.Text), float.Parse(Ch3_B_before.Text), float.Parse(Ch3_B_after.Text), 3);
            }
            else
            {
                Ch3_A_before.Text = (this.DataContext as Presenter).Rm.GetString("NotCorrected");
                Ch3_A_after.Text = (this.DataContext as Presenter).Rm.GetString("NotCorrected");
                Ch3_B_before.Text = (this.DataContext as Presenter).Rm.GetString("NotCorrected");
                Ch3_B_after.Text = (this.DataContext as Presenter).Rm.GetString("NotCorrected");
            }

            if (Ch4_A_before.Text != (this.DataContext as Presenter).Rm.GetString("NotCorrected") && Ch4_A_after.Text != (this.DataContext as Presenter).Rm.GetString("NotCorrected") && Ch4_B_before.Text != (this.DataContext as Presenter).Rm.GetString("NotCorrected") && Ch4_B_after.Text != (this.DataContext as Presenter).Rm.GetString("NotCorrected"))
            {
                Calculator(float.Parse(Ch4_A_before.Text), float.Parse(Ch4_A_after.Text), float.Parse(Ch4_B_before.Text), float.Parse(Ch4_B_after.Text), 4);
            }
            else
            {
                Ch4_A_before.Text = (this.DataContext as Presenter).Rm.GetString("NotCorrected");
                Ch4_A_after.Text = (this.DataContext as Presenter).Rm.GetString("NotCorrected");
                Ch4_B_before.Text = (this.DataContext as Presenter).Rm.GetString("NotCorrected");
                Ch4_B_after.Text = (this.DataContext as Presenter).Rm.GetString("NotCorrected");
            }

            if (Ch5_A_before.Text != (this.DataContext as Presenter).Rm.GetString("NotCorrected") && Ch5_A_after.Text != (this.DataContext as Presenter).Rm.GetString("NotCorrected") && Ch5_B_before.Text != (this.DataContext as Presenter).Rm.GetString("NotCorrected") && Ch5_B_after.Text != (this.DataContext as Presenter).Rm.GetString("NotCorrected"))
            {
                Calculator(float.Parse(Ch5_A_before.Text), float.Parse(Ch5_A_after.Text), float.Parse(Ch5_B_before.Text), float.Parse(Ch5_B_after.Text), 5);
            }
            else
            {
                Ch5_A_before.Text = (this.DataContext as Presenter).Rm.GetString("NotCorrected");
                Ch5_A_after.Text = (this.DataContext as Presenter).Rm.GetString("NotCorrected");
                Ch5_B_before.Text = (this.DataContext as Presenter).Rm.GetString("NotCorrected");
                Ch5_B_after.Text = (this.DataContext as Presenter).Rm.GetString("NotCorrected");
            }

            if (Ch6_A_before.Text != (this.DataContext as Presenter).Rm.GetString("NotCorrected") && Ch6_A_after.Text != (this.DataContext as Presenter).Rm.GetString("NotCorrected") && Ch6_B_before.Text != (this.DataContext as Presenter).Rm.GetString("NotCorrected") && Ch6_B_after.Text != (this.DataContext as Presenter).Rm.GetString("NotCorrected"))
            {
                Calculator(float.Parse(Ch6_A_before.Text), float.Parse(Ch6_A_after.Text), float.Parse(Ch6_B_before.Text), float.Parse(Ch6_B_after.Text), 6);
            }
            else
            {
                Ch6_A_before.Text = (this.DataContext as Presenter).Rm.GetString("NotCorrected");
                Ch6_A_after.Text = (this.DataContext as Presenter).Rm.GetString("NotCorrected");
                Ch6_B_before.Text = (this.DataContext as Presenter).Rm.GetString("NotCorrected");
                Ch6_B_after.Text = (this.DataContext as Presenter).Rm.GetString("NotCorrected");
            }

            if (Ch7_A_before.Text != (this.DataContext as Presenter).Rm.GetString("NotCorrected") && Ch7_A_after.Text != (this.DataContext as Presenter).Rm.GetString("NotCorrected") && Ch7_B_before.Text != (this.DataContext as Presenter).Rm.GetString("NotCorrected") && Ch7_B_after.Text != (this.DataContext as Presenter).Rm.GetString("NotCorrected"))
            {
                Calculator(float.Parse(Ch7_A_before.Text), float.Parse(Ch7_A_after.Text), float.Parse(Ch7_B_before.Text), float.Parse(Ch7_B_after.Text), 7);
            }
            else
            {
                Ch7_A_before.Text = (this.DataContext as Presenter).Rm.GetString("NotCorrected");
                Ch7_A_after.Text = (this.DataContext as Presenter).Rm.GetString("NotCorrected");
                Ch7_B_before.Text = (this.DataContext as Presenter).Rm.GetString("NotCorrected");
                Ch7_B_after.Text = (this.DataContext as Presenter).Rm.GetString("NotCorrected");
            }

            if (Ch8_A_before.Text != (this.DataContext as Presenter).Rm.GetString("NotCorrected") && Ch8_A_after.Text != (this.DataContext as Presenter).Rm.GetString("NotCorrected") && Ch8_B_before.Text != (this.DataContext as Presenter).Rm.GetString("NotCorrected") && Ch8_B_after.Text != (this.DataContext as Presenter).Rm.GetString("NotCorrected"))
            {
                Calculator(float.Parse(Ch8_A_before.Text), float.Parse(Ch8_A_after.Text), float.Parse(Ch8_B_before.Text), float.Parse(Ch8_B_after.Text), 8);
            }
            else
            {
                Ch8_A_before.Text = (this.DataContext as Presenter).Rm.GetString("NotCorrected");
                Ch8_A_after.Text = (this.DataContext as Presenter).Rm.GetString("NotCorrected");
                Ch8_B_before.Text = (this.DataContext as Presenter).Rm.GetString("NotCorrected");
                Ch8_B_after.Text = (this.DataContext as Presenter).Rm.GetString("NotCorrected");
            }

            (this.DataContext as Presenter).myPort.ModbusAddress = tmpModbus;
            (this.DataContext as Presenter).myPort.Enum["DTM_Selector"].ValueInt16 = (short)tmpSelector;

            // Runs after the saved address and selector have been restored. Because incomplete
            // channels were reset above, this condition is true exactly when at least one channel
            // went through Calculator, and only then is the success message shown.
            if ((Ch1_A_before.Text != (this.DataContext as Presenter).Rm.GetString("NotCorrected") && Ch1_A_after.Text != (this.DataContext as Presenter).Rm.GetString("NotCorrected") && Ch1_B_before.Text != (this.DataContext as Presenter).Rm.GetString("NotCorrected") && Ch1_B_after.Text != (this.DataContext as Presenter).Rm.GetString("NotCorrected")) || (Ch2_A_before.Text != (this.DataContext as Presenter).Rm.GetString("NotCorrected") && Ch2_A_after.Text != (this.DataContext as Presenter).Rm.GetString("NotCorrected") && Ch2_B_before.Text != (this.DataContext as Presenter).Rm.GetString("NotCorrected") && Ch2_B_after.Text != (this.DataContext as Presenter).Rm.GetString("NotCorrected")) || (Ch3_A_before.Text != (this.DataContext as Presenter).Rm.GetString("NotCorrected") && Ch3_A_after.Text != (this.DataContext as Presenter).Rm.GetString("NotCorrected") && Ch3_B_before.Text != (this.DataContext as Presenter).Rm.GetString("NotCorrected") && Ch3_B_after.Text != (this.DataContext as Presenter).Rm.GetString("NotCorrected")) || (Ch4_A_before.Text != (this.DataContext as Presenter).Rm.GetString("NotCorrected") && Ch4_A_after.Text != (this.DataContext as Presenter).Rm.GetString("NotCorrected") && Ch4_B_before.Text != (this.DataContext as Presenter).Rm.GetString("NotCorrected") && Ch4_B_after.Text != (this.DataContext as Presenter).Rm.GetString("NotCorrected")) || (Ch5_A_before.Text != (this.DataContext as Presenter).Rm.GetString("NotCorrected") && Ch5_A_after.Text != (this.DataContext as Presenter).Rm.GetString("NotCorrected") && Ch5_B_before.Text != (this.DataContext as Presenter).Rm.GetString("NotCorrected") && Ch5_B_after.Text != (this.DataContext as Presenter).Rm.GetString("NotCorrected")) || (Ch6_A_before.Text != (this.DataContext as Presenter).Rm.GetString("NotCorrected") && Ch6_A_after.Text != (this.DataContext as Presenter).Rm.GetString("NotCorrected") && Ch6_B_before.Text != (this.DataContext as Presenter).Rm.GetString("NotCorrected") && Ch6_B_after.Text != (this.DataContext as Presenter).Rm.GetString("NotCorrected")) || (Ch7_A_before.Text != (this.DataContext as Presenter).Rm.GetString("NotCorrected") && Ch7_A_after.Text != (this.DataContext as Presenter).Rm.GetString("NotCorrected") && Ch7_B_before.Text != (this.DataContext as Presenter).Rm.GetString("NotCorrected") && Ch7_B_after.Text != (this.DataContext as Presenter).Rm.GetString("NotCorrected")) || (Ch8_A_before.Text != (this.DataContext as Presenter).Rm.GetString("NotCorrected") && Ch8_A_after.Text != (this.DataContext as Presenter).Rm.GetString("NotCorrected") && Ch8_B_before.Text != (this.DataContext as Presenter).Rm.GetString("NotCorrected") && Ch8_B_after.Text != (this.DataContext as Presenter).Rm.GetString("NotCorrected")))
            {
                MessageBox.Show((this.DataContext as Presenter).Rm.GetString("Msg_Adjustment2"), (this.DataContext as Presenter).Rm.GetString("Message"), MessageBoxButton.OK, MessageBoxImage.Information);
            }
        }

        /// <summary>
        /// Takes two reference points per channel, each a reading before and after correction. It
        /// derives mul and constant so that after = before × (1 + mul) + constant holds at both
        /// points. The results are written to PV_gain and PV_offset of the given channel at the
        /// port's current address and selector.
        /// </summary>
        private void Calculator(float A_before, float A_after, float B_before, float B_after, short channel)
        {
            // Reads the gain and offset the channel already holds, to decide whether the entered
            // "before" readings already include an earlier correction.
            float mul = float.Parse((this.DataContext as Presenter).ReadProcess("PV_gain", channel));
            float constant = float.Parse((this.DataContext as Presenter).ReadProcess("PV_offset", channel));

            // Both values being zero, as ClearAll leaves them, means the readings are uncorrected
            // and can be used directly. If either one is nonzero, the else branch runs.
            if (mul == 0 && constant == 0)
            {
                if (B_before - A_before != 0)
                {
                    // Solves both points at once. For example, A 0→1 and B 100→102 give mul = (2 −
                    // 1) / 100 = 0.01. The next line then gives constant = 1 − 0 × 0.01 = 1.
                    // Check: 100 × 1.01 + 1 = 102.
                    mul = ((B_after - B_before) - (A_after - A_before)) / (B_before - A_before);
                    // The constant is chosen so point A maps exactly: A_before × (1 + mul) +
                    // constant simplifies to A_after.
                    constant = (A_after - A_before) - (A_before * mul);
                }
                else
                {
                    // If both before readings are equal, no slope can be derived. Gain and offset
                    // are then written as zero, which removes any correction on that channel.
                    mul = 0;
                    constant = 0;
                }
            }
            else
            {
                // The readings already carry the existing correction, so it is undone first: raw =
                // (reading − constant) / (1 + mul). For example, with the stored mul 0.01 and
                // constant 1, readings 1 and 102 become 0 and 100, and the fit below starts again
                // from these raw values.
                A_before = (A_before - constant) / (1 + mul);
                B_before = (B_before - constant) / (1 + mul);

                // The same fit as the uncorrected branch, applied to the recovered raw readings,
                // so the written values replace the old correction instead of stacking on it.
                if (B_before - A_before != 0)
                {
                    mul = ((B_after - B_before) - (A_after - A_before)) / (B_before - A_before);
                    constant = (A_after - A_before) - (A_before * mul);
                }
                else
                {
                    // As in the uncorrected branch, equal raw before readings clear the
                    // correction.
                    mul = 0;
                    constant = 0;
                }
            }

            (this.DataContext as Presenter).WriteProcess("PV_gain", channel, mul.ToString());
            (this.DataContext as Presenter).WriteProcess("PV_offset", channel, constant.ToString());
        }
    }
}
