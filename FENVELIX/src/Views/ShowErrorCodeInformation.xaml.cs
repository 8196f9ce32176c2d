/*
 * Builds a list of the error registers read from each DTM device and each DTM_N module under it,
 * every time the window becomes visible. For each device, Initialize reads one summary register
 * and eight channel registers over Presenter.myPort, and does the same for each module, using a
 * register address that starts with the module's CanBusID digit. Each read is preceded by
 * CheckReadFlag, which polls the device's flag register until it reports ready. CheckErrorCode
 * turns a four-digit hex reply into localized messages, one per set bit. Only non-zero or failed
 * reads add a row.
 */
using FENVELIX.Models;
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace FENVELIX.Views
{
    /// <summary>
    /// ShowErrorCodeInformation.xaml 的互動邏輯
    /// </summary>
    public partial class ShowErrorCodeInformation : Window
    {
        
        public ShowErrorCodeInformation(object viewmodel)
        {
            InitializeComponent();
            this.DataContext = viewmodel;
        }

        /// <summary>
        /// Hiding instead of closing keeps the instance for reuse; Window_IsVisibleChanged then
        /// rebuilds the list on each show.
        /// </summary>
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            GC.Collect();
            GC.WaitForPendingFinalizers();
            e.Cancel = true;
            this.Hide(); 
        }
        /// <summary>
        /// Rebuilds the list on every show, so each time the window is shown again every device is
        /// queried anew.
        /// </summary>
        private void Window_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (this.IsVisible)
            {
                Initialize();
            }
        }
        /// <summary>
        /// Sends a Modbus function 03 read of one register at 0FFD to the given two-digit hex ID.
        /// It repeats 50 ms apart until the reply's flag character is "0", and gives up after five
        /// tries, so the read that follows shows ReadFailed for a device that does not answer.
        /// </summary>
        public void CheckReadFlag(string modbus)
        {
            bool _done = false;
            string _read = "";
            string tmp;
            int _fail = 0;
            // The post-increment allows at most five sends: _fail is checked at 0 through 4.
            while (!_done && _fail++ < 5)
            {
                tmp = modbus + "030FFD0001";
                _read = (this.DataContext as ViewModels.Presenter).myPort.SingleCommand(tmp);
                // A 10-character reply carries the flag as its last character, at index 9.
                if (_read.Length == 10)
                {
                    if (_read[9].ToString() == "0")
                    {
                        _done = true;
                    }
                    else
                    {
                        _done = false;
                    }
                }
                else if (_read.Length < 11)
                {
                    // Any other reply shorter than 11 characters counts as not ready, so the loop
                    // retries.
                    _done = false;
                }
                else if ((this.DataContext as ViewModels.Presenter).LRC_mode == 0)
                {
                    // With LRC_mode 0 a longer reply is read one position further on, at index 10,
                    // the same shift Initialize uses for data.
                    if (_read[10].ToString() == "0")
                    {
                        _done = true;
                    }
                    else
                    {
                        _done = false;
                    }
                }
                else
                {
                    if (_read[9].ToString() == "0")
                    {
                        _done = true;
                    }
                    else
                    {
                        _done = false;
                    }
                }
                if (!_done)
                {
                    System.Threading.Thread.Sleep(50);
                }
            }
        }
        /// <summary>
        /// Turns a four-hex-digit register value into the messages for its set bits, each followed
        /// by five spaces; type 0 checks the low six bits, any other type the low eight. For
        /// example "0005" under type 0 sets 0x01 and 0x04, which gives the CheckErrorCode1 and
        /// CheckErrorCode3 texts.
        /// </summary>
        public string CheckErrorCode(int type, string code)
        {
            List<string> _message = new List<string>();
            string final = "";
            // A failed read is passed on as the ReadFailed text itself, before the hex parse that
            // it could not pass.
            if (code == (this.DataContext as ViewModels.Presenter).Rm.GetString("ReadFailed"))
                return (this.DataContext as ViewModels.Presenter).Rm.GetString("ReadFailed");

            // A value with no bit set in the checked range yields an empty string.
            short _dec = short.Parse(code, System.Globalization.NumberStyles.HexNumber);

            if (type == 0)
            {
                if ((_dec & 0x01) != 0)
                {
                    _message.Add((this.DataContext as ViewModels.Presenter).Rm.GetString("CheckErrorCode1"));
                }
                if ((_dec & 0x02) != 0)
                {
                    _message.Add((this.DataContext as ViewModels.Presenter).Rm.GetString("CheckErrorCode2"));
                }
                if ((_dec & 0x04) != 0)
                {
                    _message.Add((this.DataContext as ViewModels.Presenter).Rm.GetString("CheckErrorCode3"));
                }
                if ((_dec & 0x08) != 0)
                {
                    _message.Add((this.DataContext as ViewModels.Presenter).Rm.GetString("CheckErrorCode4"));
                }
                if ((_dec & 0x10) != 0)
                {
                    _message.Add((this.DataContext as ViewModels.Presenter).Rm.GetString("CheckErrorCode5"));
                }
                if ((_dec & 0x20) != 0)
                {
                    _message.Add((this.DataContext as ViewModels.Presenter).Rm.GetString("CheckErrorCode6"));
                }
            }
            else
            {
                 // The other type maps bits 0x01 to 0x80 to message keys CheckErrorCode7 to
                 // CheckErrorCode14.
                 if ((_dec & 0x01) != 0)
                {
                    _message.Add((this.DataContext as ViewModels.Presenter).Rm.GetString("CheckErrorCode7"));
                }
                if ((_dec & 0x02) != 0)
                {
                    _message.Add((this.DataContext as ViewModels.Presenter).Rm.GetString("CheckErrorCode8"));
                }
                if ((_dec & 0x04) != 0)
                {
                    _message.Add((this.DataContext as ViewModels.Presenter).Rm.GetString("CheckErrorCode9"));
                }
                if ((_dec & 0x08) != 0)
                {
                    _message.Add((this.DataContext as ViewModels.Presenter).Rm.GetString("CheckErrorCode10"));
                }
                if ((_dec & 0x10) != 0)
                {
                    _message.Add((this.DataContext as ViewModels.Presenter).Rm.GetString("CheckErrorCode11"));
                }
                if ((_dec & 0x20) != 0)
                {
                    _message.Add((this.DataContext as ViewModels.Presenter).Rm.GetString("CheckErrorCode12"));
                }
                if ((_dec & 0x40) != 0)
                {
                    _message.Add((this.DataContext as ViewModels.Presenter).Rm.GetString("CheckErrorCode13"));
                }
                if ((_dec & 0x80) != 0)
                {
                    _message.Add((this.DataContext as ViewModels.Presenter).Rm.GetString("CheckErrorCode14"));
                }
            }
            // Messages come out in bit order, lowest bit first.
            for(int i=0; i < _message.Count; i++)
            {
                final += _message[i] + "     ";
            }
            return final;
        }
        /// <summary>
        /// Sends every read synchronously on the calling thread; each one may wait up to five flag
        /// polls 50 ms apart, so the time taken grows with the number of devices and modules.
        /// </summary>
        public void Initialize()
        {
            Content.Items.Clear();
            string tmp;
            for ( int i=0; i< (this.DataContext as ViewModels.Presenter)._device.dt_model.Count; i++)
            {
                
                // Only DTM entries are queried; other model types add nothing to the list.
                if ((this.DataContext as ViewModels.Presenter)._device.dt_model[i] is DTM)
                {
                    // Each DTM device gets a separator row, even when none of its reads adds an
                    // error row.
                    Content.Items.Add("=======================================");
                          // The device ID is formatted as two uppercase hex digits for the
                          // command, so ID 5 becomes "05".
                          CheckReadFlag(string.Format("{0:X2}", (this.DataContext as ViewModels.Presenter)._device.dt_model[i].ModBusID));
                          // Reads one register at 09B8; for ID 5 the command is "050309B80001".
                          tmp= (this.DataContext as ViewModels.Presenter).myPort.SingleCommand( string.Format("{0:X2}", (this.DataContext as ViewModels.Presenter)._device.dt_model[i].ModBusID) + "0309B80001");
                          string errType = "";
                          // A 10-character reply holds the four data digits at positions 6 to 9,
                          // so "0103020005" gives "0005".
                          if (tmp.Length == 10)
                          {
                              errType = tmp.Substring(6, 4);
                          }
                          else if (tmp.Length < 11)
                          {
                              // A failed read produces a row, because the ReadFailed text differs
                              // from "0000".
                              errType = (this.DataContext as ViewModels.Presenter).Rm.GetString("ReadFailed");
                          }
                          else if ((this.DataContext as ViewModels.Presenter).LRC_mode == 0)
                          {
                              // In LRC_mode 0 the data sit one character later, at positions 7 to
                              // 10.
                              errType = tmp.Substring(7, 4);
                          }
                          else
                          {
                              errType = tmp.Substring(6, 4);
                          }
                          if (errType != "0000")
                          {
                              Label id = new Label();
                              id.Width = 150;
                              // The label shows ModBusID in its default format with suffix "-0"
                              // for the device itself, while the command used two hex digits.
                              id.Content = "               " + (this.DataContext as ViewModels.Presenter)._device.dt_model[i].ModBusID + "-0";
                              Label content = new Label();
                              content.Content = CheckErrorCode(0, errType);
                              StackPanel panel = new StackPanel();
                              panel.Orientation = Orientation.Horizontal;
                              panel.Children.Add(id);
                              panel.Children.Add(content);
                              Content.Items.Add(panel);
                          }
                          // Eight channel registers follow, 09B0 to 09B7, one hex digit per
                          // channel.
                          for (int j = 0; j < 8; j++)
                          {
                              CheckReadFlag(string.Format("{0:X2}", (this.DataContext as ViewModels.Presenter)._device.dt_model[i].ModBusID));
                              // With ID 5 and j = 2 the command is "050309B20001".
                              tmp = (this.DataContext as ViewModels.Presenter).myPort.SingleCommand(string.Format("{0:X2}", (this.DataContext as ViewModels.Presenter)._device.dt_model[i].ModBusID) + "0309B" + string.Format("{0:X1}", j) + "0001");
                              errType = "";
                              if (tmp.Length == 10)
                              {
                                  errType = tmp.Substring(6, 4);
                              }
                              else if (tmp.Length < 11)
                              {
                                  errType = (this.DataContext as ViewModels.Presenter).Rm.GetString("ReadFailed");
                              }
                              else if ((this.DataContext as ViewModels.Presenter).LRC_mode == 0)
                              {
                                  errType = tmp.Substring(7, 4);
                              }
                              else
                              {
                                  errType = tmp.Substring(6, 4);
                              }
                              if (errType != "0000")
                              {
                                  Label id = new Label();
                                  id.Width = 150;
                                  id.Content = "               " + (this.DataContext as ViewModels.Presenter)._device.dt_model[i].ModBusID + "-0";
                                  Label content = new Label();
                                  // Channels are labelled from 1, so j = 2 is shown as "Ch3", with
                                  // messages decoded as type 1.
                                  content.Content = "Ch" + (j+1).ToString()+ "   " + CheckErrorCode(1, errType);
                                  StackPanel panel = new StackPanel();
                                  panel.Orientation = Orientation.Horizontal;
                                  panel.Children.Add(id);
                                  panel.Children.Add(content);
                                  Content.Items.Add(panel);
                              }
                          }
                    // Modules are read through the parent device's Modbus ID; only DTM_N entries
                    // of m_list are queried.
                    for (int j = 0; j < ((DTM)(this.DataContext as ViewModels.Presenter)._device.dt_model[i]).m_list.Count; j++)
                    {
                        if (((DTM)(this.DataContext as ViewModels.Presenter)._device.dt_model[i]).m_list[j] is DTM_N)
                        {
                            CheckReadFlag(string.Format("{0:X2}", (this.DataContext as ViewModels.Presenter)._device.dt_model[i].ModBusID));
                          // The module's CanBusID becomes the first hex digit of the register
                          // address: ID 5 with CanBusID 1 gives "050319B80001". {0:X1} yields one
                          // digit only for values 0 to 15.
                          tmp = (this.DataContext as ViewModels.Presenter).myPort.SingleCommand(string.Format("{0:X2}", (this.DataContext as ViewModels.Presenter)._device.dt_model[i].ModBusID) + "03" + string.Format("{0:X1}", ((DTM)(this.DataContext as ViewModels.Presenter)._device.dt_model[i]).m_list[j].CanBusID) + "9B80001"); errType = "";
                          if (tmp.Length == 10)
                          {
                              errType = tmp.Substring(6, 4);
                          }
                          else if (tmp.Length < 11)
                          {
                              errType = (this.DataContext as ViewModels.Presenter).Rm.GetString("ReadFailed");
                          }
                          else if ((this.DataContext as ViewModels.Presenter).LRC_mode == 0)
                          {
                              errType = tmp.Substring(7, 4);
                          }
                          else
                          {
                              errType = tmp.Substring(6, 4);
                          }
                          // Module summary values are decoded as type 0, the same as the device
                          // summary.
                          if (errType != "0000")
                          {
                              Label id = new Label();
                              id.Width = 150;
                              // Module rows are labelled with the device ID, a hyphen and the
                              // CanBusID, such as "5-1".
                              id.Content = "               "+ (this.DataContext as ViewModels.Presenter)._device.dt_model[i].ModBusID + "-" + ((DTM)(this.DataContext as ViewModels.Presenter)._device.dt_model[i]).m_list[j].CanBusID;
                              Label content = new Label();
                              content.Content = CheckErrorCode(0, errType);
                              StackPanel panel = new StackPanel();
                              panel.Orientation = Orientation.Horizontal;
                              panel.Children.Add(id);
                              panel.Children.Add(content);
                              Content.Items.Add(panel);
                          }
                          // Eight module channel registers follow, with the channel as the last
                          // address digit.
                          for (int z= 0; z < 8; z++)
                          {
                              CheckReadFlag(string.Format("{0:X2}", (this.DataContext as ViewModels.Presenter)._device.dt_model[i].ModBusID));
                              // ID 5, CanBusID 1 and z = 3 give "050319B30001".
                              tmp = (this.DataContext as ViewModels.Presenter).myPort.SingleCommand(string.Format("{0:X2}", (this.DataContext as ViewModels.Presenter)._device.dt_model[i].ModBusID) + "03" + string.Format("{0:X1}",((DTM)(this.DataContext as ViewModels.Presenter)._device.dt_model[i]).m_list[j].CanBusID) +"9B" + string.Format("{0:X1}", z) + "0001");
                              errType = "";
                              if (tmp.Length == 10)
                              {
                                  errType = tmp.Substring(6, 4);
                              }
                              else if (tmp.Length < 11)
                              {
                                  errType = (this.DataContext as ViewModels.Presenter).Rm.GetString("ReadFailed");
                              }
                              else if ((this.DataContext as ViewModels.Presenter).LRC_mode == 0)
                              {
                                  errType = tmp.Substring(7, 4);
                              }
                              else
                              {
                                  errType = tmp.Substring(6, 4);
                              }
                              if (errType != "0000")
                              {
                                  Label id = new Label();
                                  id.Width = 150;
                                  id.Content = "               " + (this.DataContext as ViewModels.Presenter)._device.dt_model[i].ModBusID + "-" + ((DTM)(this.DataContext as ViewModels.Presenter)._device.dt_model[i]).m_list[j].CanBusID;
                                  Label content = new Label();
                                  // Module channels are labelled "Ch1" to "Ch8" and decoded as
                                  // type 1, as for the device's own channels.
                                  content.Content = "Ch" + (z + 1).ToString()+ "   " + CheckErrorCode(1, errType);
                                  StackPanel panel = new StackPanel();
                                  panel.Orientation = Orientation.Horizontal;
                                  panel.Children.Add(id);
                                  panel.Children.Add(content);
                                  Content.Items.Add(panel);
                              }
                          }
                        }
                    }
                }
            }
        }
    }
}
