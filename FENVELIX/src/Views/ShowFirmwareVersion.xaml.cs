/*
 * Builds a firmware-version list for every DTM station the Presenter knows about by sending Modbus
 * read requests through Presenter.myPort.SingleCommand and parsing the hex text replies. Before
 * each request, or each pair of requests, CheckReadFlag polls a flag register until it reads zero
 * or five tries run out. Initialize first reads the main unit's version and each DTM_N sub-unit's
 * version. It then reads three 16-bit masks and, for every set bit, the version (and for one group
 * the type) of that sub-unit. Each result becomes a horizontal row of three labels (ID, type,
 * version) in the Content list. Closing only hides the window, and each time it becomes visible
 * the list is rebuilt from scratch.
 */
using FENVELIX.Models;
using FENVELIX.ViewModels;
using System;
using System.ComponentModel;
using System.Globalization;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;





namespace FENVELIX.Views
{
    /// <summary>
    /// ShowFirmwareVersion.xaml 的互動邏輯
    /// </summary>
    public partial class ShowFirmwareVersion : Window
    {
        /// <summary>
        /// Every method casts this DataContext to Presenter with "as", so the object passed here
        /// must be a Presenter for those lookups to return anything but null.
        /// </summary>
        public ShowFirmwareVersion(Object viewmodel)
        {
            InitializeComponent();
            this.DataContext = viewmodel;
        }

        private void Window_Closing(object sender, CancelEventArgs e)
        {     
            //清除記憶體
            System.GC.Collect();
            System.GC.WaitForPendingFinalizers();
            // Cancelling the close and hiding keeps this instance alive, so the owner can show it
            // again and the visibility handler rebuilds the list.
            e.Cancel = true;
            this.Hide();
        }
        private void Window_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (this.IsVisible)
            {

                // Runs on each change to visible, including the first Show, so the list always
                // reflects a fresh poll of the devices; all serial exchanges finish inside this
                // handler before it returns.
                Initialize();
                
            }

        }



        /// <summary>
        /// Blocks until the controller's flag register reads zero, re-sending the same request 50 ms
        /// apart. After five tries without a zero it gives up, and the read that follows shows
        /// ReadFailed for a controller that does not answer.
        /// </summary>
        public void CheckReadFlag(string modbus)
        {

            bool isflag = false;
            int FailCount = 0;


            string read_signal = "";

            // FailCount++ is compared before it is incremented, so passes run with counts 0
            // through 4 (five requests); a zero flag ends the loop earlier.
            while (!isflag && FailCount++ < 5)
            {

                // Modbus read of one register (function 03, address 0FFD, count 0001) prefixed
                // with the two-hex-digit station, e.g. station 1 gives "01030FFD0001".
                string read_data = modbus + "030FFD0001";

                read_signal = (this.DataContext as Presenter).myPort.SingleCommand(read_data);
                // A 10-character reply carries the four data digits at indexes 6 to 9, so index 9
                // is the register's low hex digit; shorter replies count as not ready; longer
                // replies shift the digit to index 10 when LRC_mode is 0 and keep index 9
                // otherwise.
                if (read_signal.Length == 10)
                {
                    if (read_signal[9].ToString() == "0")
                    {
                        isflag = true;
                    }
                    else
                    {
         
                        
                        isflag = false;
                    }



                }
                else if (read_signal.Length < 11)
                {
                        isflag = false;
                        
                }
                else if (((this.DataContext as Presenter).LRC_mode) == 0)
                {
                    if (read_signal[10].ToString() == "0")
                    {
                        isflag = true;
                    }
                    else
                    {
         
                        isflag = false;
                    }
                }
                else
                {

                    if (read_signal[9].ToString() == "0")
                    {
                        isflag = true;
                    }
                    else
                    {

        
                        isflag = false;
                    }

                }






                if (!isflag)
                {
                    // The 50 ms pause only happens after a non-zero or short reply, so a ready
                    // controller costs one request and no delay.
                    System.Threading.Thread.Sleep(50);
                }
            }


        }



        public void Initialize()
        {
            // Clearing first keeps rows from piling up when the window is shown again.
            Content.Items.Clear();
    
            for (int i = 0; i < (this.DataContext as Presenter)._device.dt_model.Count; i++)
            {
                // Only DTM entries in dt_model produce rows; other model types are skipped without
                // any request.
                if ((this.DataContext as Presenter)._device.dt_model[i] is DTM)
                {
                    // A plain string item serves as a visual separator between stations.
                    Content.Items.Add("=======================================");
                    //先做DTM----
                    CheckReadFlag(string.Format("{0:X2}", (this.DataContext as Presenter)._device.dt_model[i].ModBusID));

                    // Reads register 0267 of the main unit, e.g. station 10 formats as "0A" and
                    // sends "0A0302670001".
                    string tempData = (this.DataContext as Presenter).myPort.SingleCommand(string.Format("{0:X2}", (this.DataContext as Presenter)._device.dt_model[i].ModBusID) + "0302670001");

                    string rev_data = "";

                    // The same four-way parse recurs for every reply: exactly 10 characters means
                    // the data is at offset 6; fewer than 10 is a failed read; longer replies take
                    // data from offset 7 when LRC_mode is 0, else offset 6. For example,
                    // "0103020123" yields "0123".
                    if (tempData.Length == 10)
                    {
                        rev_data = tempData.Substring(6, 4);
                    }
                    else if (tempData.Length < 11)
                    {
                        // The localized ReadFailed text is both the displayed value and the marker
                        // tested below to decide whether to format a version.
                        rev_data = (this.DataContext as Presenter).Rm.GetString("ReadFailed");
                    }
                    else if ((this.DataContext as Presenter).LRC_mode == 0)
                    {
                        rev_data = tempData.Substring(7, 4);

                    }
                    else
                    {
                        rev_data = tempData.Substring(6, 4);
                    }

                    Label item0 = new Label();
                    item0.Width = 145;
                    // Leading spaces indent the ID column; the main unit is labelled with sub-ID
                    // 0, e.g. "5-0" for station 5.
                    item0.Content = "               " + (this.DataContext as Presenter)._device.dt_model[i].ModBusID + "-0";
                    Label item1 = new Label();
                    item1.Width = 135;
                    item1.Content = "DTM R";
                    Label item2 = new Label();
                    item2.Width = 80;
                    if (rev_data == (this.DataContext as Presenter).Rm.GetString("ReadFailed"))
                    {
                        item2.Content = rev_data;//軟體版本
                    }
                    else
                    {
                        // Drops the first hex digit and inserts a dot after the second, e.g.
                        // "0123" becomes "1.23".
                        item2.Content = rev_data.Substring(1, 1) + "." + rev_data.Substring(2, 2);//軟體版本
                    }


                    StackPanel my_Sp = new StackPanel();
                    my_Sp.Orientation = Orientation.Horizontal;
                    my_Sp.Children.Add(item0);//ID
                    my_Sp.Children.Add(item1);//DT
                    my_Sp.Children.Add(item2);//軟體版本
                    Content.Items.Add(my_Sp);







                    //再做DTM_N









                    for (int j = 0; j < ((DTM)(this.DataContext as Presenter)._device.dt_model[i]).m_list.Count; j++)
                    {
                        // Only DTM_N members of the station's m_list are queried; other member
                        // types get no row.
                        if (((DTM)(this.DataContext as Presenter)._device.dt_model[i]).m_list[j] is DTM_N)
                        {
                            CheckReadFlag(string.Format("{0:X2}", (this.DataContext as Presenter)._device.dt_model[i].ModBusID));

                            // The sub-unit's CanBusID, formatted as one hex digit, becomes the top
                            // digit of the register address, e.g. station 1 with CanBusID 3 sends
                            // "010332670001" to read register 3267.
                            tempData = (this.DataContext as Presenter).myPort.SingleCommand(string.Format("{0:X2}", (this.DataContext as Presenter)._device.dt_model[i].ModBusID) + "03" + (String.Format("{0:X1}", ((DTM)(this.DataContext as Presenter)._device.dt_model[i]).m_list[j].CanBusID) + "2670001"));



                            rev_data = "";

                            if (tempData.Length == 10)
                            {
                                rev_data = tempData.Substring(6, 4);
                            }
                            else if (tempData.Length < 11)
                            {
                                rev_data = (this.DataContext as Presenter).Rm.GetString("ReadFailed");
                            }
                            else if ((this.DataContext as Presenter).LRC_mode == 0)
                            {
                                rev_data = tempData.Substring(7, 4);

                            }
                            else
                            {
                                rev_data = tempData.Substring(6, 4);
                            }



                            item0 = new Label();
                            item0.Width = 145;
                            // Rows are labelled station-subID, with the main unit as subID 0.
                            item0.Content = "               " + (this.DataContext as Presenter)._device.dt_model[i].ModBusID + "-" + ((DTM)(this.DataContext as Presenter)._device.dt_model[i]).m_list[j].CanBusID;
                            item1 = new Label();
                            item1.Width = 135;
                            item1.Content = "DTM N";
                            item2 = new Label();
                            item2.Width = 80;
                            if (rev_data == (this.DataContext as Presenter).Rm.GetString("ReadFailed"))
                            {
                                item2.Content = rev_data;//軟體版本
                            }
                            else
                            {
                                item2.Content = rev_data.Substring(1, 1) + "." + rev_data.Substring(2, 2);//軟體版本
                            }
                            my_Sp = new StackPanel();
                            my_Sp.Orientation = Orientation.Horizontal;
                            my_Sp.Children.Add(item0);//ID
                            my_Sp.Children.Add(item1);//DT
                            my_Sp.Children.Add(item2);//軟體版本
                            Content.Items.Add(my_Sp);



                        }





                    }





                    CheckReadFlag(string.Format("{0:X2}", (this.DataContext as Presenter)._device.dt_model[i].ModBusID));

                    // Register 0FF1 holds a bitmask of present sub-units for the first group; a
                    // failed read leaves it 0, so that group adds no rows.
                    tempData = (this.DataContext as Presenter).myPort.SingleCommand(string.Format("{0:X2}", (this.DataContext as Presenter)._device.dt_model[i].ModBusID) + "030FF10001");//load variable

                    short modbus_ResidentSlave_AliveRBT = 0;

                    if (tempData.Length == 10)
                    {
                        // short.Parse with HexNumber accepts all four digits, so "FFFF" becomes -1
                        // with every bit still set for the mask tests below.
                        modbus_ResidentSlave_AliveRBT = short.Parse(tempData.Substring(6, 4), System.Globalization.NumberStyles.HexNumber);
                    }
                    else if (tempData.Length < 11)
                    {
                        modbus_ResidentSlave_AliveRBT = 0;
                    }
                    else if ((this.DataContext as Presenter).LRC_mode == 0)
                    {
                        modbus_ResidentSlave_AliveRBT = short.Parse(tempData.Substring(7, 4), System.Globalization.NumberStyles.HexNumber);

                    }
                    else
                    {
                        modbus_ResidentSlave_AliveRBT = short.Parse(tempData.Substring(6, 4), System.Globalization.NumberStyles.HexNumber);

                    }





                    // Register 0FF2 supplies the bitmask for the second group, parsed the same
                    // way.
                    CheckReadFlag(string.Format("{0:X2}", (this.DataContext as Presenter)._device.dt_model[i].ModBusID));
                    tempData = (this.DataContext as Presenter).myPort.SingleCommand(string.Format("{0:X2}", (this.DataContext as Presenter)._device.dt_model[i].ModBusID) + "030FF20001");//load variable
                    short modbus_ResidentSlave_AliveCOM = 0;

                    if (tempData.Length == 10)
                    {
                        modbus_ResidentSlave_AliveCOM = short.Parse(tempData.Substring(6, 4), System.Globalization.NumberStyles.HexNumber);
                    }
                    else if (tempData.Length < 11)
                    {
                        modbus_ResidentSlave_AliveCOM = 0;
                    }
                    else if ((this.DataContext as Presenter).LRC_mode == 0)
                    {
                        modbus_ResidentSlave_AliveCOM = short.Parse(tempData.Substring(7, 4), System.Globalization.NumberStyles.HexNumber);

                    }
                    else
                    {
                        modbus_ResidentSlave_AliveCOM = short.Parse(tempData.Substring(6, 4), System.Globalization.NumberStyles.HexNumber);

                    }

                    // Register 0FF3 supplies the bitmask for the third group, parsed the same way.
                    CheckReadFlag(string.Format("{0:X2}", (this.DataContext as Presenter)._device.dt_model[i].ModBusID));
                    tempData = (this.DataContext as Presenter).myPort.SingleCommand(string.Format("{0:X2}", (this.DataContext as Presenter)._device.dt_model[i].ModBusID) + "030FF30001");//load variable
                    short modbus_ResidentSlave_AliveEVT = 0;

                    if (tempData.Length == 10)
                    {
                        modbus_ResidentSlave_AliveEVT = short.Parse(tempData.Substring(6, 4), System.Globalization.NumberStyles.HexNumber);
                    }
                    else if (tempData.Length < 11)
                    {
                        modbus_ResidentSlave_AliveEVT = 0;
                    }
                    else if ((this.DataContext as Presenter).LRC_mode == 0)
                    {
                        modbus_ResidentSlave_AliveEVT = short.Parse(tempData.Substring(7, 4), System.Globalization.NumberStyles.HexNumber);

                    }
                    else
                    {
                        modbus_ResidentSlave_AliveEVT = short.Parse(tempData.Substring(6, 4), System.Globalization.NumberStyles.HexNumber);

                    }



                    // isScan makes each group add one dashed separator before its first present
                    // sub-unit; it is reset to true before the second and third groups.
                    bool isScan = true;




                    for (int j = 0; j < 16; j++)
                    {
                        // Bit j set means sub-unit j exists, e.g. a mask of 0x0005 gives rows
                        // "ID-0" and "ID-2"; testing 1 << 15 reads the sign bit, which survives
                        // the short-to-int widening.
                        if ((modbus_ResidentSlave_AliveRBT & (1 << j)) != 0)//存在
                        {
                            if (isScan)
                            {
                                Content.Items.Add("-----------------------------------------------------------");
                                isScan = false;
                            }
                            // One flag check precedes both reads below, which are sent back to
                            // back.
                            CheckReadFlag(string.Format("{0:X2}", (this.DataContext as Presenter)._device.dt_model[i].ModBusID));
                            // Sub-unit j becomes the top hex digit of the address, so register 780
                            // reads the type ID and 783 the version, e.g. j = 10 reads A780 and
                            // A783.
                            string Firmware_id = (this.DataContext as Presenter).myPort.SingleCommand(string.Format("{0:X2}", (this.DataContext as Presenter)._device.dt_model[i].ModBusID) + "03" + String.Format("{0:X1}", j) + "7800001");
                            tempData = (this.DataContext as Presenter).myPort.SingleCommand(string.Format("{0:X2}", (this.DataContext as Presenter)._device.dt_model[i].ModBusID) + "03" + String.Format("{0:X1}", j) + "7830001");

                            rev_data = "";




                            if (Firmware_id.Length == 10)
                            {
                                Firmware_id = Firmware_id.Substring(6, 4);
                            }
                            else if (Firmware_id.Length < 11)
                            {
                                Firmware_id = (this.DataContext as Presenter).Rm.GetString("ReadFailed");
                            }
                            else if ((this.DataContext as Presenter).LRC_mode == 0)
                            {
                                Firmware_id = Firmware_id.Substring(7, 4);

                            }
                            else
                            {
                                Firmware_id = Firmware_id.Substring(6, 4);
                            }

                            if (tempData.Length == 10)
                            {
                                rev_data = tempData.Substring(6, 4);
                            }
                            else if (tempData.Length < 11)
                            {
                                rev_data = (this.DataContext as Presenter).Rm.GetString("ReadFailed");
                            }
                            else if ((this.DataContext as Presenter).LRC_mode == 0)
                            {
                                rev_data = tempData.Substring(7, 4);

                            }
                            else
                            {
                                rev_data = tempData.Substring(6, 4);
                            }


                            item0 = new Label();
                            item0.Width = 145;
                            item0.Content = "               " + (this.DataContext as Presenter)._device.dt_model[i].ModBusID + "-" + j;
                            item1 = new Label();
                            item1.Width = 135;
                            // Substring(2, 2) takes the low byte of the type ID, e.g. "0051" gives
                            // "51", which OP_TypeEvaluation maps to DTM-DOV.
                            item1.Content = OP_TypeEvaluation(Firmware_id.Substring(2, 2));
                            item2 = new Label();
                            item2.Width = 80;
                            if (rev_data == (this.DataContext as Presenter).Rm.GetString("ReadFailed"))
                            {
                                item2.Content = rev_data;//軟體版本
                            }
                            else
                            {
                                item2.Content = rev_data.Substring(1, 1) + "." + rev_data.Substring(2, 2);//軟體版本
                            }
                            my_Sp = new StackPanel();
                            my_Sp.Orientation = Orientation.Horizontal;
                            my_Sp.Children.Add(item0);//ID
                            my_Sp.Children.Add(item1);//type
                            my_Sp.Children.Add(item2);//軟體版本
                            Content.Items.Add(my_Sp);




                        }

                    }





                    isScan = true;


                    for (int j = 0; j < 16; j++)
                    {
                        if ((modbus_ResidentSlave_AliveCOM & (1 << j)) != 0)//存在
                        {
                            if (isScan)
                            {
                                Content.Items.Add("-----------------------------------------------------------");
                                isScan = false;
                            }
                            CheckReadFlag(string.Format("{0:X2}", (this.DataContext as Presenter)._device.dt_model[i].ModBusID));
                            string Firmware_id = (this.DataContext as Presenter).myPort.SingleCommand(string.Format("{0:X2}", (this.DataContext as Presenter)._device.dt_model[i].ModBusID) + "03" + String.Format("{0:X1}", j) + "7800001");
                            // For the second group the version comes from register j803, and the
                            // type column below is fixed text instead of a mapped type.
                            tempData = (this.DataContext as Presenter).myPort.SingleCommand(string.Format("{0:X2}", (this.DataContext as Presenter)._device.dt_model[i].ModBusID) + "03" + String.Format("{0:X1}", j) + "8030001");

                            rev_data = "";




                            if (Firmware_id.Length == 10)
                            {
                                Firmware_id = Firmware_id.Substring(6, 4);
                            }
                            else if (Firmware_id.Length < 11)
                            {
                                Firmware_id = (this.DataContext as Presenter).Rm.GetString("ReadFailed");
                            }
                            else if ((this.DataContext as Presenter).LRC_mode == 0)
                            {
                                Firmware_id = Firmware_id.Substring(7, 4);

                            }
                            else
                            {
                                Firmware_id = Firmware_id.Substring(6, 4);
                            }

                            if (tempData.Length == 10)
                            {
                                rev_data = tempData.Substring(6, 4);
                            }
                            else if (tempData.Length < 11)
                            {
                                rev_data = (this.DataContext as Presenter).Rm.GetString("ReadFailed");
                            }
                            else if ((this.DataContext as Presenter).LRC_mode == 0)
                            {
                                rev_data = tempData.Substring(7, 4);

                            }
                            else
                            {
                                rev_data = tempData.Substring(6, 4);
                            }

                            item0 = new Label();
                            item0.Width = 145;
                            item0.Content = "               " + (this.DataContext as Presenter)._device.dt_model[i].ModBusID + "-" + j;
                            item1 = new Label();
                            item1.Width = 135;
                            item1.Content = "DTM-CT030";
                            item2 = new Label();
                            item2.Width = 80;
                            if (rev_data == (this.DataContext as Presenter).Rm.GetString("ReadFailed"))
                            {
                                item2.Content = rev_data;//軟體版本
                            }
                            else
                            {
                                item2.Content = rev_data.Substring(1, 1) + "." + rev_data.Substring(2, 2);//軟體版本
                            }
                            my_Sp = new StackPanel();
                            my_Sp.Orientation = Orientation.Horizontal;
                            my_Sp.Children.Add(item0);//ID
                            my_Sp.Children.Add(item1);//type
                            my_Sp.Children.Add(item2);//軟體版本
                            Content.Items.Add(my_Sp);






                        }




                    }



                    isScan = true;


                    for (int j = 0; j < 16; j++)
                    {
                        if ((modbus_ResidentSlave_AliveEVT & (1 << j)) != 0)//存在
                        {
                            if (isScan)
                            {
                                Content.Items.Add("-----------------------------------------------------------");
                                isScan = false;
                            }
                            CheckReadFlag(string.Format("{0:X2}", (this.DataContext as Presenter)._device.dt_model[i].ModBusID));
                            // The third group reads only the version register j883, and its type
                            // column is fixed text.
                            tempData = (this.DataContext as Presenter).myPort.SingleCommand(string.Format("{0:X2}", (this.DataContext as Presenter)._device.dt_model[i].ModBusID) + "03" + String.Format("{0:X1}", j) + "8830001");

                            rev_data = "";




                            if (tempData.Length == 10)
                            {
                                rev_data = tempData.Substring(6, 4);
                            }
                            else if (tempData.Length < 11)
                            {
                                rev_data = (this.DataContext as Presenter).Rm.GetString("ReadFailed");
                            }
                            else if ((this.DataContext as Presenter).LRC_mode == 0)
                            {
                                rev_data = tempData.Substring(7, 4);

                            }
                            else
                            {
                                rev_data = tempData.Substring(6, 4);
                            }



                            item0 = new Label();
                            item0.Width = 145;
                            item0.Content = "               " + (this.DataContext as Presenter)._device.dt_model[i].ModBusID + "-" + j;
                            item1 = new Label();
                            item1.Width = 135;
                            item1.Content = "DTM-EV";
                            item2 = new Label();
                            item2.Width = 80;
                            if (rev_data == (this.DataContext as Presenter).Rm.GetString("ReadFailed"))
                            {
                                item2.Content = rev_data;//軟體版本
                            }
                            else
                            {
                                item2.Content = rev_data.Substring(1, 1) + "." + rev_data.Substring(2, 2);//軟體版本
                            }
                            my_Sp = new StackPanel();
                            my_Sp.Orientation = Orientation.Horizontal;
                            my_Sp.Children.Add(item0);//ID
                            my_Sp.Children.Add(item1);//type
                            my_Sp.Children.Add(item2);//軟體版本
                            Content.Items.Add(my_Sp);






                        }




                    }





                }

            }




        }


        /// <summary>
        /// Maps the two-hex-digit type code to a model name: 50 gives DTM-DOR, 51 or 52 gives
        /// DTM-DOV, 53 gives DTM-DOC, 54 gives DTM-DOL; anything else, including the ReadFailed
        /// text, gives the localized ReadFailed string.
        /// </summary>
        public string OP_TypeEvaluation(string input)
        {

            if (input == "50")
                return "DTM-DOR";
            else if (input == "51" || input == "52")
                return "DTM-DOV";
            else if (input == "53")
                return "DTM-DOC";
            else if (input == "54")
                return "DTM-DOL";
            else
                return (this.DataContext as Presenter).Rm.GetString("ReadFailed");
        }


    }
}
