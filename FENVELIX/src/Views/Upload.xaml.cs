/*
 * Lets the user choose which online configurations to upload: each time the window is shown it
 * lists Presenter.OnlineConfig_List as checkboxes, all checked. On upload it requires every chosen
 * "station-sub" entry to have its "station-0" entry chosen too. It then hands the list to the
 * Presenter, calls UpLoad, and hides itself. If the port is not disconnected, it shows the
 * scan-progress dialog.
 */
using FENVELIX.ViewModels;
using DtmGenApiDotNet;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;


namespace FENVELIX.Views
{
    /// <summary>
    /// UpLoad.xaml 的互動邏輯
    /// </summary>
    public partial class UpLoad : Window
    {
        public ScanModbusProgress ScanProgress;
        public UpLoad(Object viewmodel)
        {
            InitializeComponent();
            this.DataContext = viewmodel;
            // The progress window is created once here and reused for every upload shown from this
            // instance.
            ScanProgress = new ScanModbusProgress(viewmodel);
        }

        private void Window_Closing(object sender, CancelEventArgs e)
        {
            //清除記憶體
            System.GC.Collect();
            System.GC.WaitForPendingFinalizers();
            // Hiding instead of closing keeps this instance and its ScanProgress reusable.
            e.Cancel = true;
            this.Hide();
        }

        private void Close_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
        private void Window_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (this.IsVisible)
            {
                OnlineDTM_List.Items.Clear();

                for (int i = 0; i < (this.DataContext as Presenter).OnlineConfig_List.Count; i++)
                {
                    CheckBox temp = new CheckBox();
                    temp.Content = (this.DataContext as Presenter).OnlineConfig_List[i];
                    // Every entry starts checked, so uploading without changes selects all online
                    // configurations.
                    temp.IsChecked = true;
                    OnlineDTM_List.Items.Add(temp);
                }

                if (OnlineDTM_List.Items.Count != 0)
                {
                    UpLoadBtn.IsEnabled = true;
                }





            }



        }



        private void UpLoadBtn_Click(object sender, RoutedEventArgs e)
        {
            List<String> selected = new List<string>();
            (this.DataContext as Presenter).Selected_UpLoad_List.Clear();
            for (int i = 0; i < OnlineDTM_List.Items.Count; i++)
            {
                if ((OnlineDTM_List.Items[i] as CheckBox).IsChecked == true)
                {
                    selected.Add((OnlineDTM_List.Items[i] as CheckBox).Content.ToString());
                }


            }


            bool mainStationChecked = false;
            if (selected.Count != 0)
            {
                for (int i = 0; i < selected.Count; i++)
                {
                    // Text before the first "-" is the station, e.g. "3-2" gives "3", and the
                    // entry passes only if "3-0" is also selected; a main entry such as "3-0"
                    // matches itself.
                    int index = selected[i].IndexOf("-");

                    mainStationChecked = false;
                    for (int j = 0; j < selected.Count; j++)
                    {
                        if (selected[j] == selected[i].Substring(0, index) + "-0")
                        {
                            mainStationChecked = true;
                            break;
                        }

                    }


                    // The first entry without a matching main station stops the check, and
                    // mainStationChecked stays false, which blocks the upload.
                    if (!mainStationChecked)
                    {
                        MessageBox.Show((this.DataContext as Presenter).Rm.GetString("Msg_StationNumber"), (this.DataContext as Presenter).Rm.GetString("Error"), MessageBoxButton.OK, MessageBoxImage.Error);
                        break;

                    }



                }




            }
            else
            {
                MessageBox.Show((this.DataContext as Presenter).Rm.GetString("Msg_CheckUpload"), (this.DataContext as Presenter).Rm.GetString("Error"), MessageBoxButton.OK, MessageBoxImage.Error);
            }


            // Reached true only when every selected entry found its main station; an empty
            // selection leaves it false, so nothing is uploaded.
            if (mainStationChecked)
            {
                (this.DataContext as Presenter).Selected_UpLoad_List = selected;

                (this.DataContext as Presenter).UpLoad();

                this.Close();

                if ((this.DataContext as Presenter).myPort.ModbusStatus != ModbusStatus.Disconnect)
                {
                    // ShowDialog is modal, so this click handler waits here until the progress
                    // window closes.
                    ScanProgress.ShowDialog();

                }


            }
           






        }
    }
}
