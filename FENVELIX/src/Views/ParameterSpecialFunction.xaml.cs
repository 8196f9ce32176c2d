/*
 * Views and edits the eight channel assignments and eight factors of the modules on DTM stations,
 * plus each station's inhibition mode and period, by sending hex command strings through the port
 * of the Presenter held in DataContext. Each showing probes every DTM in the device list and lists
 * the stations that answer. The station and module selection handlers then fill the module list,
 * the canbus list and the boxes from the device. Get_Name turns the selected module into the names
 * and registers that every channel read and write uses. Write_Click sends the boxes to the station
 * and to each id in canbus.
 */
using FENVELIX.ViewModels;
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace FENVELIX.Views
{
    /// <summary>
    /// ParameterSpecialFunction.xaml 的互動邏輯
    /// </summary>
    public partial class ParameterSpecialFunction : Window
    {
        //步驟1：宣告 List 用於存放 CanBus
        private System.Collections.Generic.List<int> canbus = new System.Collections.Generic.List<int>();

        /// <summary>
        /// Eight channel assignment strings captured by Copy_Click and put back by Paste_Click.
        /// Window_IsVisibleChanged replaces it with a fresh array of nulls on each showing, so a
        /// copy does not survive hiding and reopening the window.
        /// </summary>
        string[] CopyList;

        /// <summary>
        /// The viewmodel must be a Presenter. Every handler reads it back with "as Presenter" and
        /// dereferences the result at once, so any other object makes those handlers throw a
        /// NullReferenceException.
        /// </summary>
        public ParameterSpecialFunction(object viewmodel)
        {
            InitializeComponent();
            this.DataContext = viewmodel;


            // Tab 0 starts highlighted with the same colour TabItem_Click uses, so the two tab
            // buttons look right before either is clicked.
            BrushConverter bc = new BrushConverter();
            TabItem0.Background = (Brush)bc.ConvertFromString("#FF7EB3E8"); 
            TabItem1.Background = Brushes.Transparent;
        }


        /// <summary>
        /// Runs on both showing and hiding, but only the showing case does work. Window_Closing
        /// hides the window instead of closing it, so each later showing reloads fresh values from
        /// the devices. It probes every DTM entry of the device list, lists those that answer, and
        /// selects the first one, which loads that station's modules and channel data. It then
        /// reads the channel data again, along with the inhibition mode and period.
        /// </summary>
        private void Window_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (this.IsVisible)
            {
                Tip.Content = (this.DataContext as Presenter).Rm.GetString("Msg_PowerSuppression");
                //清除
                CopyList = new string[8];
                // Only the station list is cleared here; the IO list is cleared and refilled by
                // SelectedStation_SelectionChanged when the first station gets selected below, and
                // cleared below when there is no station.
                SelectedStation.Items.Clear();
                // Walks the whole device list. Entries that are not Models.DTM fail the type test
                // below, and the null-conditional count gives 0 for them, so they add neither
                // stations nor modules.
                for (int index = 0; index < (this.DataContext as Presenter)._device.dt_model.Count; index++)
                {
                    //抓PWRM出來
                    if ((this.DataContext as Presenter)._device.dt_model[index] is Models.DTM)
                    {
                        // The request is the station id as two upper-case hex digits followed by a
                        // fixed command; for example, ModBusID 5 gives "05030F880001". A station
                        // is listed only when its reply carries "1" at the position checked below.
                        string response = (this.DataContext as Presenter).myPort.SingleCommand(String.Format("{0:X2}", (this.DataContext as Presenter)._device.dt_model[index].ModBusID) + "030F880001");
                        // Where the flag sits depends on reply length and LRC_mode. A 10-character
                        // reply is used only in mode 2 and is checked at its last character, index
                        // 9. A reply longer than 11 characters is checked at index 10 in mode 0
                        // and index 9 in mode 1. An 11-character reply, a 10-character reply in
                        // modes 0 or 1, or any other mode value never lists the station.
                        if (response.Length == 10)
                        {
                            if ((this.DataContext as Presenter).LRC_mode == 2 && response.Substring(9, 1) == "1")
                                SelectedStation.Items.Add((this.DataContext as Presenter)._device.dt_model[index].ModBusID);
                        }
                        else if (response.Length > 11)
                        {
                            if ((((this.DataContext as Presenter).LRC_mode == 0 && response.Substring(10, 1) == "1") ||
                            ((this.DataContext as Presenter).LRC_mode == 1 && response.Substring(9, 1) == "1"))
                            )
                                SelectedStation.Items.Add((this.DataContext as Presenter)._device.dt_model[index].ModBusID);
                        }
                    }
                    //抓IO出來
                    int count = ((this.DataContext as Presenter)._device.dt_model[index] as Models.DTM)?.m_list?.Count ?? 0;

                    // count is 0 for a non-DTM entry or for a DTM whose m_list is null, so the
                    // loop body is skipped for them.
                    for (int i = 0; i < count; i++)
                    {
                        // Only DTM_IO modules whose ModelCode is one of these four codes are
                        // offered by CanBusID; other DTM_IO codes are ignored.
                        // SelectedStation_SelectionChanged repeats the same four-code test, and
                        // the two must be kept in step.
                        if (((this.DataContext as Presenter)._device.dt_model[index] as Models.DTM).m_list[i] is Models.DTM_IO && ((this.DataContext as Presenter)._device.dt_model[index] as Models.DTM).m_list[i].ModelCode == "DTM-DOR" ||
                               ((this.DataContext as Presenter)._device.dt_model[index] as Models.DTM).m_list[i] is Models.DTM_IO && ((this.DataContext as Presenter)._device.dt_model[index] as Models.DTM).m_list[i].ModelCode == "DTM-DOV" ||
                               ((this.DataContext as Presenter)._device.dt_model[index] as Models.DTM).m_list[i] is Models.DTM_IO && ((this.DataContext as Presenter)._device.dt_model[index] as Models.DTM).m_list[i].ModelCode == "DTM-DOC" ||
                               ((this.DataContext as Presenter)._device.dt_model[index] as Models.DTM).m_list[i] is Models.DTM_IO && ((this.DataContext as Presenter)._device.dt_model[index] as Models.DTM).m_list[i].ModelCode == "DTM-DOL")
                        {
                            // Items added here come from every scanned station, not just one.
                            // Selecting the first station below clears this list and rebuilds it
                            // for that station alone.
                            SelectedStation_IO.Items.Add(((this.DataContext as Presenter)._device.dt_model[index] as Models.DTM).m_list[i].CanBusID);
                        }
                        else if (((this.DataContext as Presenter)._device.dt_model[index] as Models.DTM).m_list[i] is Models.DTM_N)
                        {
                            // SelectedStation_SelectionChanged rebuilds canbus from the selected
                            // station alone, so Write reaches only that station's modules.
                            canbus.Add(((this.DataContext as Presenter)._device.dt_model[index] as Models.DTM).m_list[i].CanBusID);
                        }
                    }
                }

                // Items.Clear above dropped any earlier selection, so setting index 0 raises
                // SelectedStation_SelectionChanged on every showing. That handler rebuilds the
                // module list and canbus and reads the first module's channels.
                if (SelectedStation.Items.Count != 0)
                {
                    SelectedStation.SelectedIndex = 0;
                }
                else
                {
                    // With no station there are no modules to list.
                    SelectedStation_IO.Items.Clear();
                }

                // When this list is not empty here, SelectedStation_SelectionChanged has just
                // rebuilt it and already selected index 0, so this assignment raises no further
                // event. The reads below fill the boxes regardless.
                if (SelectedStation_IO.Items.Count != 0)
                {
                    SelectedStation_IO.SelectedIndex = 0;

                    // The station id becomes the port's ModbusAddress as two hex digits; for
                    // example, id 12 gives "0C". DTM_Selector is reset to 0 because Write_Click
                    // leaves it on the last CanBus id in canbus. Value 0 is also what Write_Click
                    // uses for the station's own write.
                    string tmp = SelectedStation.SelectedItem.ToString();
                    (this.DataContext as Presenter).myPort.ModbusAddress = String.Format("{0:X2}", short.Parse(tmp));
                    (this.DataContext as Presenter).myPort.Enum["DTM_Selector"].ValueInt16 = 0;
                    // tmp_list1 collects the eight channel assignments as display text and
                    // tmp_list2 the eight factors; index 0 holds channel 1.
                    System.Collections.Generic.List<string> tmp_list1 = new System.Collections.Generic.List<string>();
                    System.Collections.Generic.List<float> tmp_list2 = new System.Collections.Generic.List<float>();

                    string Name1, Name2, Register1, Register2;
                    // Get_Name reads SelectedStation_IO.SelectedItem, so a module must be selected
                    // before this call. The item count check and SelectedIndex assignment above
                    // ensure that.
                    Get_Name(out Name1, out Name2, out Register1, out Register2);
                    
                    //取得訊號名稱和輸出比例
                    for (short i = 1; i <= 8; i++)
                    {
                        // ReadProcess is given the name from Get_Name and the channel number 1 to
                        // 8. Its text is parsed as a decimal short and reformatted as two hex
                        // digits. For example, 35 becomes "23" and is shown as "2-CH4"; 255
                        // becomes "FF", shown as "0"; 0 becomes "00", shown as "0-CH1".
                        // Write_Click performs the reverse encoding.
                        tmp_list1.Add(String.Format("{0:X2}", short.Parse((this.DataContext as Presenter).ReadProcess(Name1, i))));

                        if (tmp_list1[i - 1] == "FF")
                        {
                            tmp_list1[i - 1] = "0";
                        }
                        else if (tmp_list1[i - 1] == "00")
                        {
                            tmp_list1[i - 1] = "0-CH1";
                        }
                        else
                        {
                            short ID;

                            // Only the first hex digit becomes the number before "-CH", so "C2"
                            // gives 12. The second digit is parsed as a decimal and increased by
                            // 1, so "C2" reads "12-CH3".
                            short.TryParse(tmp_list1[i - 1].Substring(0, 1), NumberStyles.HexNumber, null, out ID);
                            tmp_list1[i - 1] = ID.ToString() + "-CH" + Convert.ToString(int.Parse(tmp_list1[i - 1].ToString().Substring(1, 1)) + 1);
                        }
                        // The factor text is parsed with the current culture and shown below with
                        // one decimal place; for example, 12.5 stays "12.5" and 100 becomes
                        // "100.0".
                        tmp_list2.Add(float.Parse((this.DataContext as Presenter).ReadProcess(Name2, i)));
                    }


                    Out_Ch1.Text = tmp_list1[0];
                    Out_Ch2.Text = tmp_list1[1];
                    Out_Ch3.Text = tmp_list1[2];
                    Out_Ch4.Text = tmp_list1[3];
                    Out_Ch5.Text = tmp_list1[4];
                    Out_Ch6.Text = tmp_list1[5];
                    Out_Ch7.Text = tmp_list1[6];
                    Out_Ch8.Text = tmp_list1[7];

                    // Write_Click multiplies the shown factor by 10, so only this one decimal
                    // place is carried back to the device.
                    Factor_Ch1.Text = tmp_list2[0].ToString("0.0");
                    Factor_Ch2.Text = tmp_list2[1].ToString("0.0");
                    Factor_Ch3.Text = tmp_list2[2].ToString("0.0");
                    Factor_Ch4.Text = tmp_list2[3].ToString("0.0");
                    Factor_Ch5.Text = tmp_list2[4].ToString("0.0");
                    Factor_Ch6.Text = tmp_list2[5].ToString("0.0");
                    Factor_Ch7.Text = tmp_list2[6].ToString("0.0");
                    Factor_Ch8.Text = tmp_list2[7].ToString("0.0");


                    //取得抑制功能 0X0800 - 沒抑制 0x025A - 強制ALARM 0x045A - 強制TRIP 0x085A - 強制SCRAM
                    string Inhibition = (this.DataContext as Presenter).myPort.SingleCommand(String.Format("{0:X2}", (int)SelectedStation.SelectedItem) + "030FFE0001");

                    // The inhibition word is mapped to combo index 0 to 3 in the order the comment
                    // above lists. A 10-character reply is examined only in LRC_mode 2, at index
                    // 6. A reply longer than 11 characters is read at index 7 in mode 0 and index
                    // 6 in mode 1. An unmatched word selects index 0, and a reply of any other
                    // length leaves the combo box unchanged.
                    if (Inhibition.Length == 10)
                    {
                        // Each SelectedIndex change here raises Inhibition_SelectionChanged, which
                        // writes the matching word back to the station. The write happens only
                        // when the index differs from the current one.
                        if ((this.DataContext as Presenter).LRC_mode == 2 && Inhibition.Substring(6, 4) == "0800")
                        {
                            Inhibition_ComboBox.SelectedIndex = 0;
                        }
                        else if ((this.DataContext as Presenter).LRC_mode == 2 && Inhibition.Substring(6, 4) == "025A")
                        {
                            Inhibition_ComboBox.SelectedIndex = 1;
                        }
                        else if ((this.DataContext as Presenter).LRC_mode == 2 && Inhibition.Substring(6, 4) == "045A")
                        {
                            Inhibition_ComboBox.SelectedIndex = 2;
                        }
                        else if ((this.DataContext as Presenter).LRC_mode == 2 && Inhibition.Substring(6, 4) == "085A")
                        {
                            Inhibition_ComboBox.SelectedIndex = 3;
                        }
                        else
                        {
                            // This fallback also covers a 10-character reply in LRC_mode 0 or 1,
                            // whose word is not examined at all.
                            Inhibition_ComboBox.SelectedIndex = 0;
                        }
                    }
                    else if (Inhibition.Length > 11)
                    {
                        // The word starts one character later in mode 0 than in mode 1, so the two
                        // modes compare different slices of the same reply.
                        if (((this.DataContext as Presenter).LRC_mode == 0 && Inhibition.Substring(7, 4) == "0800") ||
                        ((this.DataContext as Presenter).LRC_mode == 1 && Inhibition.Substring(6, 4) == "0800"))
                        {
                            Inhibition_ComboBox.SelectedIndex = 0;
                        }
                        else if (((this.DataContext as Presenter).LRC_mode == 0 && Inhibition.Substring(7, 4) == "025A") ||
                        ((this.DataContext as Presenter).LRC_mode == 1 && Inhibition.Substring(6, 4) == "025A"))
                        {
                            Inhibition_ComboBox.SelectedIndex = 1;
                        }
                        else if (((this.DataContext as Presenter).LRC_mode == 0 && Inhibition.Substring(7, 4) == "045A") ||
                        ((this.DataContext as Presenter).LRC_mode == 1 && Inhibition.Substring(6, 4) == "045A"))
                        {
                            Inhibition_ComboBox.SelectedIndex = 2;
                        }
                        else if (((this.DataContext as Presenter).LRC_mode == 0 && Inhibition.Substring(7, 4) == "085A") ||
                        ((this.DataContext as Presenter).LRC_mode == 1 && Inhibition.Substring(6, 4) == "085A"))
                        {
                            Inhibition_ComboBox.SelectedIndex = 3;
                        }
                        else
                        {
                            // Here the fallback also catches LRC_mode 2 and any mode other than 0
                            // or 1, since none of the conditions above tests them.
                            Inhibition_ComboBox.SelectedIndex = 0;
                        }
                    }

                    //取得Period 
                    string Period = (this.DataContext as Presenter).myPort.SingleCommand(String.Format("{0:X2}", (int)SelectedStation.SelectedItem) + "030FFF0001");

                    // The period word is shown in decimal; for example, "001E" shows 30. Unlike
                    // the inhibition read, a 10-character reply is used in every mode. A longer
                    // reply in a mode other than 0 or 1, or a reply of another length, leaves the
                    // box unchanged.
                    if (Period.Length == 10)
                    {
                        this.Period.Text = Convert.ToString(int.Parse(Period.Substring(6, 4), System.Globalization.NumberStyles.HexNumber));
                    }
                    else if (Period.Length > 11)
                    {

                        if ((this.DataContext as Presenter).LRC_mode == 0)
                        {
                            this.Period.Text = Convert.ToString(int.Parse(Period.Substring(7, 4), System.Globalization.NumberStyles.HexNumber));
                        }
                        else if ((this.DataContext as Presenter).LRC_mode == 1)
                        {
                            this.Period.Text = Convert.ToString(int.Parse(Period.Substring(6, 4), System.Globalization.NumberStyles.HexNumber));
                        }

                    }
                }
                else
                {
                    // Reached when the selected station has no listed module or no station
                    // answered the probe. The channel boxes, combo box and period keep whatever
                    // they showed before.
                    Console.WriteLine("No IO");
                }
            }
        }


        /// <summary>
        /// Scrolls the viewer itself by the raw wheel delta; for example, a delta of +120 lowers
        /// the offset by 120, moving the view up. Marking the event handled keeps controls inside
        /// the viewer from acting on the same wheel movement.
        /// </summary>
        private void ScrollViewer_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            //透過發送事件來源(sender) 移動，
            ScrollViewer viewer = (ScrollViewer)sender;
            viewer.ScrollToVerticalOffset(viewer.VerticalOffset - e.Delta);
            e.Handled = true;
        }


        //視窗關閉前做:
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Cancelling the close and hiding keeps this window object, its DataContext and its
            // handlers alive, so it can be shown again and Window_IsVisibleChanged reloads its
            // data. A collection is forced and finalizers are awaited first, on the UI thread.
            GC.Collect();
            GC.WaitForPendingFinalizers();
            e.Cancel = true;
            this.Hide();
        }

        /// <summary>
        /// Goes through Window_Closing, so the window is only hidden.
        /// </summary>
        private void Close_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Returns true only for a listed key pressed with no modifier. A listed key held with any
        /// modifier, such as Ctrl+C or Shift+1, is marked handled so the text box ignores it, and
        /// false is returned. Every other key is handled the same way. No minus key is in the list,
        /// so a dash cannot be typed into boxes that use this filter.
        /// </summary>
        public static bool IsInputNumber(KeyEventArgs e)
        {
            // Allow numbers 0-9 and backspace, left arrow, right arrow, decimal points and tab    
            if ((e.Key >= Key.D0 && e.Key <= Key.D9) ||
                 (e.Key >= Key.NumPad0 && e.Key <= Key.NumPad9) ||
                        e.Key == Key.Delete ||
                        e.Key == Key.Back ||
                        e.Key == Key.Left ||
                        e.Key == Key.Right ||
                        e.Key == Key.Tab ||
                        e.Key == Key.OemPeriod ||
                        e.Key == Key.Decimal ||
                        e.Key == Key.Enter)
            {
                // make sure ctrl+c, ctrl+v has been pressed    
                if (e.KeyboardDevice.Modifiers != ModifierKeys.None)
                {
                    e.Handled = true;
                }
                else
                {
                    return true;
                }
            }
            else
            {
                e.Handled = true;
            }
            return false;
        }
        /// <summary>
        /// Any rejected key, including a listed key pressed with a modifier, also pops up a message
        /// box. IsInputNumber has already marked such a key handled, so it never reaches the text.
        /// </summary>
        private void TextBox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (!IsInputNumber(e))
            {
                MessageBox.Show("請輸入數字！");
            }
        }


        /// <summary>
        /// Selecting all the text on focus lets a new value overwrite the old one without deleting
        /// it first.
        /// </summary>
        private void TextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            TextBox textbox = (TextBox)sender;
            textbox.SelectAll();
        }

        /// <summary>
        /// Moving focus to the ScrollViewer makes the box lose focus, so a box wired to
        /// TextBox_LostFocus normalises its value when Enter is pressed. IsInputNumber lets Enter
        /// through so that it reaches this handler.
        /// </summary>
        private void TextBox_KeyDown(object sender, KeyEventArgs e)
        {
            //按Enter會去除焦點
            if (e.Key == Key.Enter)
            {
                ScrollView.Focus();
            }
        }

        /// <summary>
        /// Boxes whose Name contains "Out_" hold channel assignments in the form Write_Click
        /// parses; all other boxes hold factors. In both branches, text containing a space is left
        /// untouched.
        /// </summary>
        private void TextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            TextBox textbox = (TextBox)sender;
            if (!textbox.Name.Contains("Out_"))
            {
                if (!textbox.Text.Contains(" "))
                {
                    // TryParse uses the current culture and sets temp to 0 on failure. The box is
                    // rewritten from temp before the range check, so "012.50" becomes "12.5". A
                    // negative number also passes the check; for example, "-5" becomes "-5.0".
                    bool isNumber = float.TryParse(textbox.Text, out float temp);

                    textbox.Text = temp.ToString();
                    // Values up to 200 get a single ".0" added when they have no decimal point,
                    // e.g. "12" becomes "12.0". Anything above 200, or text that is not a number
                    // such as an empty box, is replaced with "100.0".
                    if (isNumber && temp <= 200)//修正最多200.0
                    {
                        if (!textbox.Text.Contains("."))
                        {
                            textbox.Text = textbox.Text + ".0";//順便補上小數第一位
                        }
                    }
                    else
                    {
                        textbox.Text = "100.0";
                        return;
                    }
                }
            }
            else
            {
                if (!textbox.Text.Contains(" "))
                {
                    // A lone "0" marks an unused channel, which Write_Click sends as "00FF", so it
                    // is kept unchanged.
                    if (textbox.Text == "0")
                    {
                        textbox.Text = "0";
                        return;
                    }

                    // Accepted shapes have the dash at index 1 or 2. Short forms such as "2-4"
                    // (length 3–4) get "CH" inserted after the dash, giving "2-CH4". Forms of
                    // length 5–6 that hold "CH" are left as they are. Anything else that reaches
                    // the end is cleared.
                    if (textbox.Text.Length >= 3 && textbox.Text.Length <= 6)
                    {
                        //內部檢查
                        if (textbox.Text.Substring(1, 1) == "-" || textbox.Text.Substring(2, 1) == "-")
                        {
                            // A last character of '9', '0' or '-' skips both the reformatting and
                            // the clearing below, so such text stays as typed. The same holds for
                            // text shorter than 3 or longer than 6 characters, and for text
                            // without a dash at index 1 or 2.
                            if (textbox.Text[textbox.Text.Length - 1] != '9' && textbox.Text[textbox.Text.Length - 1] != '0' && textbox.Text[textbox.Text.Length - 1] != '-')
                            {
                                if (!textbox.Text.Contains("CH") && !textbox.Text.Contains("Ch") && !textbox.Text.Contains("cH") && !textbox.Text.Contains("ch"))
                                {
                                    if (textbox.Text.Length == 3 || textbox.Text.Length == 4)
                                    {
                                        // Inserting "CH" right after the first dash turns "12-3"
                                        // into "12-CH3" and "2-4" into "2-CH4".
                                        textbox.Text = textbox.Text.Insert(textbox.Text.IndexOf('-') + 1, "CH");
                                        return;
                                    }
                                }
                                // The CH test ignores letter case. Write_Click strips the last
                                // four characters as a whole, so any spelling of CH is removed the
                                // same way.
                                if (textbox.Text.Contains("Ch") || textbox.Text.Contains("CH") || textbox.Text.Contains("cH") || textbox.Text.Contains("ch"))
                                {
                                    if (textbox.Text.Length == 5 || textbox.Text.Length == 6)
                                    {
                                        textbox.Text = textbox.Text;
                                        return;
                                    }
                                }

                                // Examples that end up empty are "2-CH", which holds CH but has
                                // only 4 characters, and "12-345", which has 6 characters but no
                                // CH.
                                textbox.Text = "";

                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Encodes the channel and factor boxes of the selected module into hex data. It sends the
        /// same two block writes first to the station with DTM_Selector 0, then once per id in
        /// canbus with DTM_Selector set to that id. Nothing is sent when MonitorStatus is false.
        /// All conversions run before the first command, so a box in an unparsable form throws
        /// before anything reaches the device.
        /// </summary>
        private void Write_Click(object sender, RoutedEventArgs e)
        {
            if (!(this.DataContext as Presenter).MonitorStatus)
            {
                MessageBox.Show((this.DataContext as Presenter).Rm.GetString("Msg_NoConnection"), (this.DataContext as Presenter).Rm.GetString("Message"), MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }

            string Name1, Name2, Register1, Register2;
            // Only Register1 and Register2 are used here; they come from the module selected in
            // SelectedStation_IO.
            Get_Name(out Name1, out Name2, out Register1, out Register2);


            // Each channel adds four hex digits, so after eight channels each string holds 32
            // characters. That matches the 16 data bytes announced in the write commands.
            string OutFunction_Canbus = ""; string Factor_Canbus = "";
            //輸出功能(Ch1~8)
            if (Out_Ch1.Text == "0")
            {
                // An unused channel is sent as 0x00FF, the value that reads back as "0".
                OutFunction_Canbus += "00FF";
            }
            else
            {
                // The ID before "-CH" is the high hex digit and the one-based channel minus 1 the
                // low one. For example, "2-CH4" becomes 0x23, sent as "0023", which reads back as
                // "2-CH4"; "12-CH3" becomes "00C2" and "0-CH1" becomes "0000".
                OutFunction_Canbus += Convert.ToString(Convert.ToUInt16(Out_Ch1.Text.Remove(Out_Ch1.Text.Length - 4)) * 16 + Convert.ToUInt16(Out_Ch1.Text.Substring(Out_Ch1.Text.Length - 1)) - 1, 16).PadLeft(4, '0').ToUpper();
            }
            if (Out_Ch2.Text == "0")
            {
                OutFunction_Canbus += "00FF";
            }
            else
            {
                OutFunction_Canbus += Convert.ToString(Convert.ToUInt16(Out_Ch2.Text.Remove(Out_Ch2.Text.Length - 4)) * 16 + Convert.ToUInt16(Out_Ch2.Text.Substring(Out_Ch2.Text.Length - 1)) - 1, 16).PadLeft(4, '0').ToUpper();
            }
            if (Out_Ch3.Text == "0")
            {
                OutFunction_Canbus += "00FF";
            }
            else
            {
                OutFunction_Canbus += Convert.ToString(Convert.ToUInt16(Out_Ch3.Text.Remove(Out_Ch3.Text.Length - 4)) * 16 + Convert.ToUInt16(Out_Ch3.Text.Substring(Out_Ch3.Text.Length - 1)) - 1, 16).PadLeft(4, '0').ToUpper();
            }
            if (Out_Ch4.Text == "0")
            {
                OutFunction_Canbus += "00FF";
            }
            else
            {
                OutFunction_Canbus += Convert.ToString(Convert.ToUInt16(Out_Ch4.Text.Remove(Out_Ch4.Text.Length - 4)) * 16 + Convert.ToUInt16(Out_Ch4.Text.Substring(Out_Ch4.Text.Length - 1)) - 1, 16).PadLeft(4, '0').ToUpper();
            }
            if (Out_Ch5.Text == "0")
            {
                OutFunction_Canbus += "00FF";
            }
            else
            {
                OutFunction_Canbus += Convert.ToString(Convert.ToUInt16(Out_Ch5.Text.Remove(Out_Ch5.Text.Length - 4)) * 16 + Convert.ToUInt16(Out_Ch5.Text.Substring(Out_Ch5.Text.Length - 1)) - 1, 16).PadLeft(4, '0').ToUpper();
            }
            if (Out_Ch6.Text == "0")
            {
                OutFunction_Canbus += "00FF";
            }
            else
            {
                OutFunction_Canbus += Convert.ToString(Convert.ToUInt16(Out_Ch6.Text.Remove(Out_Ch6.Text.Length - 4)) * 16 + Convert.ToUInt16(Out_Ch6.Text.Substring(Out_Ch6.Text.Length - 1)) - 1, 16).PadLeft(4, '0').ToUpper();
            }
            if (Out_Ch7.Text == "0")
            {
                OutFunction_Canbus += "00FF";
            }
            else
            {
                OutFunction_Canbus += Convert.ToString(Convert.ToUInt16(Out_Ch7.Text.Remove(Out_Ch7.Text.Length - 4)) * 16 + Convert.ToUInt16(Out_Ch7.Text.Substring(Out_Ch7.Text.Length - 1)) - 1, 16).PadLeft(4, '0').ToUpper();
            }
            if (Out_Ch8.Text == "0")
            {
                OutFunction_Canbus += "00FF";
            }
            else
            {
                OutFunction_Canbus += Convert.ToString(Convert.ToUInt16(Out_Ch8.Text.Remove(Out_Ch8.Text.Length - 4)) * 16 + Convert.ToUInt16(Out_Ch8.Text.Substring(Out_Ch8.Text.Length - 1)) - 1, 16).PadLeft(4, '0').ToUpper();
            }


            //輸出比例(Ch1~8)
            Factor_Canbus += Convert.ToString((Convert.ToInt16(Convert.ToDouble(Factor_Ch1.Text) * 10)), 16).PadLeft(4, '0').ToUpper();
            // Each factor is scaled by 10 and rounded to a whole number. For example, "100.0"
            // gives 1000, sent as "03E8", and "12.5" gives 125, sent as "007D". Convert.ToInt16
            // rounds halves to the even neighbour, so "12.25" gives 122.
            Factor_Canbus += Convert.ToString((Convert.ToInt16(Convert.ToDouble(Factor_Ch2.Text) * 10)), 16).PadLeft(4, '0').ToUpper();
            Factor_Canbus += Convert.ToString((Convert.ToInt16(Convert.ToDouble(Factor_Ch3.Text) * 10)), 16).PadLeft(4, '0').ToUpper();
            Factor_Canbus += Convert.ToString((Convert.ToInt16(Convert.ToDouble(Factor_Ch4.Text) * 10)), 16).PadLeft(4, '0').ToUpper();
            Factor_Canbus += Convert.ToString((Convert.ToInt16(Convert.ToDouble(Factor_Ch5.Text) * 10)), 16).PadLeft(4, '0').ToUpper();
            Factor_Canbus += Convert.ToString((Convert.ToInt16(Convert.ToDouble(Factor_Ch6.Text) * 10)), 16).PadLeft(4, '0').ToUpper();
            Factor_Canbus += Convert.ToString((Convert.ToInt16(Convert.ToDouble(Factor_Ch7.Text) * 10)), 16).PadLeft(4, '0').ToUpper();
            Factor_Canbus += Convert.ToString((Convert.ToInt16(Convert.ToDouble(Factor_Ch8.Text) * 10)), 16).PadLeft(4, '0').ToUpper();
            // Each write uses the Modbus write-multiple-registers layout: the id, "10", a
            // four-digit register, "0008" registers, "10" data bytes, then the 32 data digits. For
            // example, station 5 with module 1 sends "05100D00000810" plus the data. In the canbus
            // loop, the leading "0" of the register is replaced by the CanBus id in hex, so id 3
            // writes to "3D00" with DTM_Selector 3.
            Console.WriteLine(Factor_Canbus);

            //檢查ID
            string ModBusID = SelectedStation.SelectedItem.ToString();
            (this.DataContext as Presenter).myPort.ModbusAddress = String.Format("{0:X2}", short.Parse(ModBusID));
            (this.DataContext as Presenter).myPort.Enum["DTM_Selector"].ValueInt16 = 0;
            (this.DataContext as Presenter).myPort.SingleCommand(String.Format("{0:X2}", (int)SelectedStation.SelectedItem) + "100" + Register1 + "000810" + OutFunction_Canbus);
            (this.DataContext as Presenter).myPort.SingleCommand(String.Format("{0:X2}", (int)SelectedStation.SelectedItem) + "100" + Register2 + "000810" + Factor_Canbus);


            //寫入所有CanBus
            for (int index = 0; index < canbus.Count; index++)
            {
                (this.DataContext as Presenter).myPort.Enum["DTM_Selector"].ValueInt16 = Convert.ToInt16(canbus[index]);//寫Selector
                (this.DataContext as Presenter).myPort.SingleCommand(String.Format("{0:X2}", (int)SelectedStation.SelectedItem) + "10" + canbus[index].ToString("X") + Register1 + "000810" + OutFunction_Canbus);
                (this.DataContext as Presenter).myPort.SingleCommand(String.Format("{0:X2}", (int)SelectedStation.SelectedItem) + "10" + canbus[index].ToString("X") + Register2 + "000810" + Factor_Canbus);
            }

            // The completion message confirms only that the commands were issued; the replies from
            // SingleCommand are not checked here.
            MessageBox.Show((this.DataContext as Presenter).Rm.GetString("Msg_WriteCompletion"), (this.DataContext as Presenter).Rm.GetString("Message"), MessageBoxButton.OK, MessageBoxImage.Information);
        }

        //依照SelectedStation的選項，更換SelectedStationIO的選項
        private void SelectedStation_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Clearing SelectedStation_IO drops its selection, which raises
            // SelectedStationIO_SelectionChanged while the list is empty. That handler's count
            // check makes it only log "No IO". canbus is cleared as well, so it never holds
            // modules of an earlier station.
            SelectedStation_IO.Items.Clear();
            canbus.Clear();
            // SelectedItem is null after Window_IsVisibleChanged clears the station list; the
            // handler then stops after the clearing.
            if (SelectedStation.SelectedItem != null)
            {
                // Station items are the ModBusID values themselves, so the device is found by
                // matching that id. If ids repeat, the first matching entry wins.
                int index = (this.DataContext as Presenter)._device.dt_model.FindIndex(x => x.ModBusID == (int)SelectedStation.SelectedItem);
                // Only DTM devices reach the station list, so the cast holds. A null m_list leaves
                // both lists empty and reads nothing.
                if (((this.DataContext as Presenter)._device.dt_model[index] as Models.DTM).m_list != null)
                {

                    int count = ((this.DataContext as Presenter)._device.dt_model[index] as Models.DTM).m_list.Count;
                    for (int i = 0; i < count; i++)
                    {
                        // Same four-code test as in Window_IsVisibleChanged. DTM_N modules go to
                        // canbus, which Write_Click walks to copy the settings to each of them.
                        if (((this.DataContext as Presenter)._device.dt_model[index] as Models.DTM).m_list[i] is Models.DTM_IO && ((this.DataContext as Presenter)._device.dt_model[index] as Models.DTM).m_list[i].ModelCode == "DTM-DOR" ||
                                ((this.DataContext as Presenter)._device.dt_model[index] as Models.DTM).m_list[i] is Models.DTM_IO && ((this.DataContext as Presenter)._device.dt_model[index] as Models.DTM).m_list[i].ModelCode == "DTM-DOV" ||
                                ((this.DataContext as Presenter)._device.dt_model[index] as Models.DTM).m_list[i] is Models.DTM_IO && ((this.DataContext as Presenter)._device.dt_model[index] as Models.DTM).m_list[i].ModelCode == "DTM-DOC" ||
                                ((this.DataContext as Presenter)._device.dt_model[index] as Models.DTM).m_list[i] is Models.DTM_IO && ((this.DataContext as Presenter)._device.dt_model[index] as Models.DTM).m_list[i].ModelCode == "DTM-DOL")
                        {
                            SelectedStation_IO.Items.Add(((this.DataContext as Presenter)._device.dt_model[index] as Models.DTM).m_list[i].CanBusID);
                        }
                        else if (((this.DataContext as Presenter)._device.dt_model[index] as Models.DTM).m_list[i] is Models.DTM_N)
                        {
                            canbus.Add(((this.DataContext as Presenter)._device.dt_model[index] as Models.DTM).m_list[i].CanBusID);
                        }
                    }
                    // Selecting index 0 raises SelectedStationIO_SelectionChanged, which already
                    // reads that module's eight channels. The block below reads them again and
                    // adds the inhibition mode and period, which depend only on the station.
                    if (SelectedStation_IO.Items.Count != 0)
                    {
                        SelectedStation_IO.SelectedIndex = 0;

                        string tmp = SelectedStation.SelectedItem.ToString();
                        (this.DataContext as Presenter).myPort.ModbusAddress = String.Format("{0:X2}", short.Parse(tmp));
                        (this.DataContext as Presenter).myPort.Enum["DTM_Selector"].ValueInt16 = 0;
                        System.Collections.Generic.List<string> tmp_list1 = new System.Collections.Generic.List<string>();
                        System.Collections.Generic.List<float> tmp_list2 = new System.Collections.Generic.List<float>();

                        string Name1, Name2, Register1, Register2;
                        Get_Name(out Name1, out Name2, out Register1, out Register2);
                        
                        //取得訊號名稱和輸出比例
                        for (short i = 1; i <= 8; i++)
                        {
                            // Same decoding as in Window_IsVisibleChanged; for example, a read of
                            // 194 becomes "C2" and is shown as "12-CH3".
                            tmp_list1.Add(String.Format("{0:X2}", short.Parse((this.DataContext as Presenter).ReadProcess(Name1, i))));
                            if (tmp_list1[i - 1] == "FF")
                            {
                                tmp_list1[i - 1] = "0";
                            }
                            else if (tmp_list1[i - 1] == "00")
                            {
                                tmp_list1[i - 1] = "0-CH1";
                            }
                            else
                            {
                                short ID;

                                short.TryParse(tmp_list1[i - 1].Substring(0, 1), NumberStyles.HexNumber, null, out ID);
                                tmp_list1[i - 1] = ID.ToString() + "-CH" + Convert.ToString(int.Parse(tmp_list1[i - 1].ToString().Substring(1, 1)) + 1);
                            }
                            tmp_list2.Add(float.Parse((this.DataContext as Presenter).ReadProcess(Name2, i)));
                        }


                        Out_Ch1.Text = tmp_list1[0];
                        Out_Ch2.Text = tmp_list1[1];
                        Out_Ch3.Text = tmp_list1[2];
                        Out_Ch4.Text = tmp_list1[3];
                        Out_Ch5.Text = tmp_list1[4];
                        Out_Ch6.Text = tmp_list1[5];
                        Out_Ch7.Text = tmp_list1[6];
                        Out_Ch8.Text = tmp_list1[7];

                        Factor_Ch1.Text = tmp_list2[0].ToString("0.0");
                        Factor_Ch2.Text = tmp_list2[1].ToString("0.0");
                        Factor_Ch3.Text = tmp_list2[2].ToString("0.0");
                        Factor_Ch4.Text = tmp_list2[3].ToString("0.0");
                        Factor_Ch5.Text = tmp_list2[4].ToString("0.0");
                        Factor_Ch6.Text = tmp_list2[5].ToString("0.0");
                        Factor_Ch7.Text = tmp_list2[6].ToString("0.0");
                        Factor_Ch8.Text = tmp_list2[7].ToString("0.0");


                        //取得抑制功能 0X0800 - 沒抑制 0x025A - 強制ALARM 0x045A - 強制TRIP 0x085A - 強制SCRAM
                        string Inhibition = (this.DataContext as Presenter).myPort.SingleCommand(String.Format("{0:X2}", (int)SelectedStation.SelectedItem) + "030FFE0001");

                        // Reading the inhibition word after each station change moves the combo
                        // box to that station's mode. When the index changes,
                        // Inhibition_SelectionChanged writes the same word straight back to the
                        // new station.
                        if (Inhibition.Length == 10)
                        {
                            if ((this.DataContext as Presenter).LRC_mode == 2 && Inhibition.Substring(6, 4) == "0800")
                            {
                                Inhibition_ComboBox.SelectedIndex = 0;
                            }
                            else if ((this.DataContext as Presenter).LRC_mode == 2 && Inhibition.Substring(6, 4) == "025A")
                            {
                                Inhibition_ComboBox.SelectedIndex = 1;
                            }
                            else if ((this.DataContext as Presenter).LRC_mode == 2 && Inhibition.Substring(6, 4) == "045A")
                            {
                                Inhibition_ComboBox.SelectedIndex = 2;
                            }
                            else if ((this.DataContext as Presenter).LRC_mode == 2 && Inhibition.Substring(6, 4) == "085A")
                            {
                                Inhibition_ComboBox.SelectedIndex = 3;
                            }
                            else
                            {
                                Inhibition_ComboBox.SelectedIndex = 0;
                            }
                        }
                        else if (Inhibition.Length > 11)
                        {
                            if (((this.DataContext as Presenter).LRC_mode == 0 && Inhibition.Substring(7, 4) == "0800") ||
                            ((this.DataContext as Presenter).LRC_mode == 1 && Inhibition.Substring(6, 4) == "0800"))
                            {
                                Inhibition_ComboBox.SelectedIndex = 0;
                            }
                            else if (((this.DataContext as Presenter).LRC_mode == 0 && Inhibition.Substring(7, 4) == "025A") ||
                            ((this.DataContext as Presenter).LRC_mode == 1 && Inhibition.Substring(6, 4) == "025A"))
                            {
                                Inhibition_ComboBox.SelectedIndex = 1;
                            }
                            else if (((this.DataContext as Presenter).LRC_mode == 0 && Inhibition.Substring(7, 4) == "045A") ||
                            ((this.DataContext as Presenter).LRC_mode == 1 && Inhibition.Substring(6, 4) == "045A"))
                            {
                                Inhibition_ComboBox.SelectedIndex = 2;
                            }
                            else if (((this.DataContext as Presenter).LRC_mode == 0 && Inhibition.Substring(7, 4) == "085A") ||
                            ((this.DataContext as Presenter).LRC_mode == 1 && Inhibition.Substring(6, 4) == "085A"))
                            {
                                Inhibition_ComboBox.SelectedIndex = 3;
                            }
                            else
                            {
                                Inhibition_ComboBox.SelectedIndex = 0;
                            }
                        }

                        //取得Period 
                        string Period = (this.DataContext as Presenter).myPort.SingleCommand(String.Format("{0:X2}", (int)SelectedStation.SelectedItem) + "030FFF0001");

                        // Same period decoding as on showing. The box is not rewritten when the
                        // reply length and mode match none of the cases.
                        if (Period.Length == 10)
                        {
                            this.Period.Text = Convert.ToString(int.Parse(Period.Substring(6, 4), System.Globalization.NumberStyles.HexNumber));

                            
                        }else if (Period.Length > 11)
                        {

                            if ((this.DataContext as Presenter).LRC_mode == 0)
                            {
                                this.Period.Text = Convert.ToString(int.Parse(Period.Substring(7, 4), System.Globalization.NumberStyles.HexNumber));
                            }
                            else if ((this.DataContext as Presenter).LRC_mode == 1)
                            {
                                this.Period.Text = Convert.ToString(int.Parse(Period.Substring(6, 4), System.Globalization.NumberStyles.HexNumber));
                            }
                            
                        }
                    }
                    else
                    {
                        // A station without listed modules leaves the previous station's channel,
                        // inhibition and period values in view.
                        Console.WriteLine("No IO");
                    }
                }
            }
        }
        //SelectedStationIO的選項
        private void SelectedStationIO_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The count check lets this handler pass harmlessly while the module list is being
            // cleared. A selected module causes all eight channel assignments and factors to be
            // read for it, using the station's own address and selector 0.
            if (SelectedStation_IO.Items.Count != 0)
            {
                string tmp = SelectedStation.SelectedItem.ToString();
                (this.DataContext as Presenter).myPort.ModbusAddress = String.Format("{0:X2}", short.Parse(tmp));
                (this.DataContext as Presenter).myPort.Enum["DTM_Selector"].ValueInt16 = 0;
                System.Collections.Generic.List<string> tmp_list1 = new System.Collections.Generic.List<string>();
                System.Collections.Generic.List<float> tmp_list2 = new System.Collections.Generic.List<float>();

                string Name1, Name2, Register1, Register2;
                // The names depend on the module just selected, so switching modules reads a
                // different pair of value sets.
                Get_Name(out Name1, out Name2, out Register1, out Register2);

                //每次Combobox改變時讀取
                for (short i = 1; i <= 8; i++)
                {
                    tmp_list1.Add(String.Format("{0:X2}", short.Parse((this.DataContext as Presenter).ReadProcess(Name1, i))));
                    if (tmp_list1[i - 1] == "FF")
                    {
                        tmp_list1[i - 1] = "0";
                    }
                    else if (tmp_list1[i - 1] == "00")
                    {
                        tmp_list1[i - 1] = "0-CH1";
                    }
                    else
                    {
                        short ID;

                        short.TryParse(tmp_list1[i - 1].Substring(0, 1), NumberStyles.HexNumber, null, out ID);
                        tmp_list1[i - 1] = ID.ToString() + "-CH" + Convert.ToString(int.Parse(tmp_list1[i - 1].ToString().Substring(1, 1)) + 1);
                    }
                    tmp_list2.Add(float.Parse((this.DataContext as Presenter).ReadProcess(Name2, i)));
                }
                Out_Ch1.Text = tmp_list1[0];
                Out_Ch2.Text = tmp_list1[1];
                Out_Ch3.Text = tmp_list1[2];
                Out_Ch4.Text = tmp_list1[3];
                Out_Ch5.Text = tmp_list1[4];
                Out_Ch6.Text = tmp_list1[5];
                Out_Ch7.Text = tmp_list1[6];
                Out_Ch8.Text = tmp_list1[7];

                Factor_Ch1.Text = tmp_list2[0].ToString("0.0");
                Factor_Ch2.Text = tmp_list2[1].ToString("0.0");
                Factor_Ch3.Text = tmp_list2[2].ToString("0.0");
                Factor_Ch4.Text = tmp_list2[3].ToString("0.0");
                Factor_Ch5.Text = tmp_list2[4].ToString("0.0");
                Factor_Ch6.Text = tmp_list2[5].ToString("0.0");
                Factor_Ch7.Text = tmp_list2[6].ToString("0.0");
                Factor_Ch8.Text = tmp_list2[7].ToString("0.0");
            }
            else
            {
                Console.WriteLine("No IO");
            }
        }
        /// <summary>
        /// Maps the selected module's CanBusID, 1 to 15, to the two names ReadProcess takes and the
        /// two register strings Write_Click appends to its commands. Both registers step by 8 per
        /// id, matching the eight channels in each block. Id n gives D00 + 8(n-1) and D80 + 8(n-1)
        /// in hex, so id 10 gives D48 and DC8. Any other id reaches the default case, which chooses
        /// no name or register.
        /// </summary>
        private void Get_Name(out string Name1, out string Name2, out string Register1,out string Register2)
        {
            string Modulation_Name1 = "";
            string Modulation_Name2 = "";
            string Modulation_Register1 = "";
            string Modulation_Register2 = "";
            // The case labels compare against the decimal text of the selected CanBusID.
            switch (SelectedStation_IO.SelectedItem.ToString())
            {
                case "1":
                    {
                        Modulation_Name1 = "OutFunction_CanBus1";
                        Modulation_Name2 = "Factor_CanBus1";
                        Modulation_Register1 = "D00";
                        Modulation_Register2 = "D80";
                        break;
                    }
                case "2":
                    {
                        Modulation_Name1 = "OutFunction_CanBus2";
                        Modulation_Name2 = "Factor_CanBus2";
                        Modulation_Register1 = "D08";
                        Modulation_Register2 = "D88";
                        break;
                    }
                case "3":
                    {
                        Modulation_Name1 = "OutFunction_CanBus3";
                        Modulation_Name2 = "Factor_CanBus3";
                        Modulation_Register1 = "D10";
                        Modulation_Register2 = "D90";
                        break;
                    }
                case "4":
                    {
                        Modulation_Name1 = "OutFunction_CanBus4";
                        Modulation_Name2 = "Factor_CanBus4";
                        Modulation_Register1 = "D18";
                        Modulation_Register2 = "D98";
                        break;
                    }
                case "5":
                    {
                        Modulation_Name1 = "OutFunction_CanBus5";
                        Modulation_Name2 = "Factor_CanBus5";
                        Modulation_Register1 = "D20";
                        Modulation_Register2 = "DA0";
                        break;
                    }
                case "6":
                    {
                        Modulation_Name1 = "OutFunction_CanBus6";
                        Modulation_Name2 = "Factor_CanBus6";
                        Modulation_Register1 = "D28";
                        Modulation_Register2 = "DA8";
                        break;
                    }
                case "7":
                    {
                        Modulation_Name1 = "OutFunction_CanBus7";
                        Modulation_Name2 = "Factor_CanBus7";
                        Modulation_Register1 = "D30";
                        Modulation_Register2 = "DB0";
                        break;
                    }
                case "8":
                    {
                        Modulation_Name1 = "OutFunction_CanBus8";
                        Modulation_Name2 = "Factor_CanBus8";
                        Modulation_Register1 = "D38";
                        Modulation_Register2 = "DB8";
                        break;
                    }
                case "9":
                    {
                        Modulation_Name1 = "OutFunction_CanBus9";
                        Modulation_Name2 = "Factor_CanBus9";
                        Modulation_Register1 = "D40";
                        Modulation_Register2 = "DC0";
                        break;
                    }
                case "10":
                    {
                        Modulation_Name1 = "OutFunction_CanBus10";
                        Modulation_Name2 = "Factor_CanBus10";
                        Modulation_Register1 = "D48";
                        Modulation_Register2 = "DC8";
                        break;
                    }
                case "11":
                    {
                        Modulation_Name1 = "OutFunction_CanBus11";
                        Modulation_Name2 = "Factor_CanBus11";
                        Modulation_Register1 = "D50";
                        Modulation_Register2 = "DD0";
                        break;
                    }
                case "12":
                    {
                        Modulation_Name1 = "OutFunction_CanBus12";
                        Modulation_Name2 = "Factor_CanBus12";
                        Modulation_Register1 = "D58";
                        Modulation_Register2 = "DD8";
                        break;
                    }
                case "13":
                    {
                        Modulation_Name1 = "OutFunction_CanBus13";
                        Modulation_Name2 = "Factor_CanBus13";
                        Modulation_Register1 = "D60";
                        Modulation_Register2 = "DE0";
                        break;
                    }
                case "14":
                    {
                        Modulation_Name1 = "OutFunction_CanBus14";
                        Modulation_Name2 = "Factor_CanBus14";
                        Modulation_Register1 = "D68";
                        Modulation_Register2 = "DE8";
                        break;
                    }
                case "15":
                    {
                        Modulation_Name1 = "OutFunction_CanBus15";
                        Modulation_Name2 = "Factor_CanBus15";
                        Modulation_Register1 = "D70";
                        Modulation_Register2 = "DF0";
                        break;
                    }
                // An unmatched id is only logged to the console.
                default:
                    {
                        Console.WriteLine("Default case");
                        break;
                    }
            }
            Name1 = Modulation_Name1;
            Name2 = Modulation_Name2;
            Register1 = Modulation_Register1;
            Register2 = Modulation_Register2;
        }

        /// <summary>
        /// Each tab button carries its page index in Tag as text; int.Parse throws when the Tag is
        /// missing or not a number. Page 0 disables Write, Copy and Paste and page 1 enables them,
        /// so writing and copying channel data work only on the second page. The view scrolls to
        /// the top on every click, and any other index does nothing more.
        /// </summary>
        private void TabItem_Click(object sender, RoutedEventArgs e)
        {
            int tabindex = int.Parse(((Button)sender).Tag.ToString());

            BrushConverter bc = new BrushConverter();
            ScrollView.ScrollToTop();
            switch (tabindex)
            {
                case 0:
                    TabItem0.Background = (Brush)bc.ConvertFromString("#FF7EB3E8");
                    TabItem1.Background = Brushes.Transparent;
                    tabControl.SelectedIndex = 0;
                    WriteButton.IsEnabled = false;
                    CopyButton.IsEnabled = false;
                    PasteButton.IsEnabled = false;
                    break;
                case 1:
                    TabItem0.Background = Brushes.Transparent;
                    TabItem1.Background = (Brush)bc.ConvertFromString("#FF7EB3E8");
                    tabControl.SelectedIndex = 1;
                    WriteButton.IsEnabled = true;
                    CopyButton.IsEnabled = true;
                    PasteButton.IsEnabled = true;
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// On Enter, a whole number of at most 60 is written to the period register as four hex
        /// digits. For example, 30 gives "001E" and the command "05060FFF001E" for station 5. The
        /// box is then refreshed from the value read back. Period_LostFocus repeats the same steps
        /// when the box loses focus.
        /// </summary>
        private void Period_KeyDown(object sender, KeyEventArgs e)
        {
            //按Enter會去除焦點
            if (e.Key == Key.Enter)
            {
                // temp is 0 when parsing fails, so the box shows "0" until the read-back replaces
                // it. The "0" remains if the reply matches none of the cases.
                bool isNumber = int.TryParse(this.Period.Text, out int temp);

                this.Period.Text = temp.ToString();
                if (isNumber && temp <= 60)
                {
                    string tmp = "";
                    // The box now holds temp's decimal text, so values 0 to 60 yield "0000" to
                    // "003C".
                    tmp = Convert.ToString(Convert.ToUInt16(this.Period.Text), 16).PadLeft(4, '0').ToUpper();
                    (this.DataContext as Presenter).myPort.SingleCommand(String.Format("{0:X2}", (int)SelectedStation.SelectedItem) + "060FFF" + tmp);

                    string Period;
                    //取得Period 
                    Period = (this.DataContext as Presenter).myPort.SingleCommand(String.Format("{0:X2}", (int)SelectedStation.SelectedItem) + "030FFF0001");
                    if (Period.Length == 10)
                    {
                        this.Period.Text = Convert.ToString(int.Parse(Period.Substring(6, 4), System.Globalization.NumberStyles.HexNumber));
                        
                    }
                    else if (Period.Length > 11)
                    {
                        if ((this.DataContext as Presenter).LRC_mode == 0)
                        {
                            this.Period.Text = Convert.ToString(int.Parse(Period.Substring(7, 4), System.Globalization.NumberStyles.HexNumber));
                        }
                        else if ((this.DataContext as Presenter).LRC_mode == 1)
                        {
                            this.Period.Text = Convert.ToString(int.Parse(Period.Substring(6, 4), System.Globalization.NumberStyles.HexNumber));
                        }
                    }
                }
                else
                {
                    // Above 60, or with no number such as an empty box, nothing is written. The
                    // box is reset to the station's current period and a range warning is shown.
                    string Period;
                    //取得Period 
                    Period = (this.DataContext as Presenter).myPort.SingleCommand(String.Format("{0:X2}", (int)SelectedStation.SelectedItem) + "030FFF0001");
                    if (Period.Length == 10)
                    {
                        this.Period.Text = Convert.ToString(int.Parse(Period.Substring(6, 4), System.Globalization.NumberStyles.HexNumber));
                        
                    }
                    else if (Period.Length > 11)
                    {
                        if ((this.DataContext as Presenter).LRC_mode == 0)
                        {
                            this.Period.Text = Convert.ToString(int.Parse(Period.Substring(7, 4), System.Globalization.NumberStyles.HexNumber));
                        }
                        else if ((this.DataContext as Presenter).LRC_mode == 1)
                        {
                            this.Period.Text = Convert.ToString(int.Parse(Period.Substring(6, 4), System.Globalization.NumberStyles.HexNumber));
                        }
                    }
                    // The warning appears after the box was reset, so the station's current value
                    // is already showing behind the message.
                    MessageBox.Show((this.DataContext as Presenter).Rm.GetString("Msg_TextboxRange"), (this.DataContext as Presenter).Rm.GetString("Caveat"), MessageBoxButton.OK, MessageBoxImage.Warning);
                }
            }
        }
        /// <summary>
        /// Runs on every focus loss, so a valid value entered with Enter is written a second time
        /// when focus later leaves. An out-of-range or unparsable entry gets the same reset and
        /// warning as in Period_KeyDown.
        /// </summary>
        private void Period_LostFocus(object sender, RoutedEventArgs e)
        {
            bool isNumber = int.TryParse(this.Period.Text, out int temp);

            this.Period.Text = temp.ToString();
            if (isNumber && temp <= 60)
            {
                string tmp = "";
                tmp = Convert.ToString(Convert.ToUInt16(this.Period.Text), 16).PadLeft(4, '0').ToUpper();
                (this.DataContext as Presenter).myPort.SingleCommand(String.Format("{0:X2}", (int)SelectedStation.SelectedItem) + "060FFF" + tmp);

                string Period;
                //取得Period 
                Period = (this.DataContext as Presenter).myPort.SingleCommand(String.Format("{0:X2}", (int)SelectedStation.SelectedItem) + "030FFF0001");
                if (Period.Length == 10)
                {
                    this.Period.Text = Convert.ToString(int.Parse(Period.Substring(6, 4), System.Globalization.NumberStyles.HexNumber));
                    
                }else if (Period.Length > 11)
                {
                    if ((this.DataContext as Presenter).LRC_mode == 0)
                    {
                        this.Period.Text = Convert.ToString(int.Parse(Period.Substring(7, 4), System.Globalization.NumberStyles.HexNumber));
                    }
                    else if ((this.DataContext as Presenter).LRC_mode == 1)
                    {
                        this.Period.Text = Convert.ToString(int.Parse(Period.Substring(6, 4), System.Globalization.NumberStyles.HexNumber));
                    }
                }
            }
            else
            {
                string Period;
                //取得Period 
                Period = (this.DataContext as Presenter).myPort.SingleCommand(String.Format("{0:X2}", (int)SelectedStation.SelectedItem) + "030FFF0001");
                if (Period.Length == 10)
                {
                    this.Period.Text = Convert.ToString(int.Parse(Period.Substring(6, 4), System.Globalization.NumberStyles.HexNumber));
                    
                }else if (Period.Length > 11)
                {
                    if ((this.DataContext as Presenter).LRC_mode == 0)
                    {
                        this.Period.Text = Convert.ToString(int.Parse(Period.Substring(7, 4), System.Globalization.NumberStyles.HexNumber));
                    }
                    else if ((this.DataContext as Presenter).LRC_mode == 1)
                    {
                        this.Period.Text = Convert.ToString(int.Parse(Period.Substring(6, 4), System.Globalization.NumberStyles.HexNumber));
                    }
                }
                MessageBox.Show((this.DataContext as Presenter).Rm.GetString("Msg_TextboxRange"), (this.DataContext as Presenter).Rm.GetString("Caveat"), MessageBoxButton.OK, MessageBoxImage.Warning);
            }
        }
        /// <summary>
        /// The period is a whole number, so unlike IsInputNumber neither period key is allowed.
        /// Rejected keys are swallowed silently, with no message box. A listed key held with any
        /// modifier is swallowed too.
        /// </summary>
        private void Period_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if ((e.Key >= Key.D0 && e.Key <= Key.D9) ||
                 (e.Key >= Key.NumPad0 && e.Key <= Key.NumPad9) ||
                        e.Key == Key.Delete ||
                        e.Key == Key.Back ||
                        e.Key == Key.Left ||
                        e.Key == Key.Right ||
                        e.Key == Key.Tab ||
                        e.Key == Key.Enter)
            {
                // make sure ctrl+c, ctrl+v has been pressed    
                if (e.KeyboardDevice.Modifiers != ModifierKeys.None)
                {
                    e.Handled = true;
                }
            }
            else
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Writes the word for the chosen index to the inhibition register, in the same order the
        /// read handlers use to map the word back to an index. An index of -1, or above 3, sends
        /// nothing. Because the read handlers set this combo box, reading a station's mode also
        /// triggers this write whenever the index changes.
        /// </summary>
        private void Inhibition_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            short index;
            index = Convert.ToInt16(((ComboBox)sender).SelectedIndex);
            if (index == 0)
            {
                (this.DataContext as Presenter).myPort.SingleCommand(String.Format("{0:X2}", (int)SelectedStation.SelectedItem) + "060FFE0800");
            }
            else if (index == 1)
            {
                (this.DataContext as Presenter).myPort.SingleCommand(String.Format("{0:X2}", (int)SelectedStation.SelectedItem) + "060FFE025A");
            }
            else if (index == 2)
            {
                (this.DataContext as Presenter).myPort.SingleCommand(String.Format("{0:X2}", (int)SelectedStation.SelectedItem) + "060FFE045A");
            }
            else if (index == 3)
            {
                (this.DataContext as Presenter).myPort.SingleCommand(String.Format("{0:X2}", (int)SelectedStation.SelectedItem) + "060FFE085A");
            }
        }
        /// <summary>
        /// Copies only the channel assignment texts, not the factors, so they can be pasted into
        /// another module's boxes before Write_Click sends them.
        /// </summary>
        private void Copy_Click(object sender, RoutedEventArgs e)
        {
            CopyList[0] = Out_Ch1.Text;
            CopyList[1] = Out_Ch2.Text;
            CopyList[2] = Out_Ch3.Text;
            CopyList[3] = Out_Ch4.Text;
            CopyList[4] = Out_Ch5.Text;
            CopyList[5] = Out_Ch6.Text;
            CopyList[6] = Out_Ch7.Text;
            CopyList[7] = Out_Ch8.Text;
        }
        /// <summary>
        /// Nothing is pasted until Copy_Click has run since the window was last shown, because
        /// every showing replaces CopyList with nulls. Pasting changes only the boxes and sends
        /// nothing to the device.
        /// </summary>
        private void Paste_Click(object sender, RoutedEventArgs e)
        {
            if (CopyList[0] != null)
            {
                Out_Ch1.Text = CopyList[0];
                Out_Ch2.Text = CopyList[1];
                Out_Ch3.Text = CopyList[2];
                Out_Ch4.Text = CopyList[3];
                Out_Ch5.Text = CopyList[4];
                Out_Ch6.Text = CopyList[5];
                Out_Ch7.Text = CopyList[6];
                Out_Ch8.Text = CopyList[7];
            }
        }
    }
}
