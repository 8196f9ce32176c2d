/*
 * Window for choosing project units to download. Each time it becomes visible it refills two lists
 * from the Presenter data context: the online configurations, and one pre-checked box per DTM plus
 * one per DTM_N child. The download button passes the checked labels to the presenter and starts
 * its download. If the port status is not OK afterwards, it shows the scan progress dialog.
 * Closing hides rather than destroys the window, so the lists are rebuilt on each showing.
 */
using FENVELIX.Models;
using FENVELIX.ViewModels;
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace FENVELIX.Views
{
    /// <summary>
    /// DownLoad.xaml 的互動邏輯
    /// </summary>
    public partial class DownLoad : Window
    {
        /// <summary>
        /// Built once from the same view model and shown modally after a download that leaves the
        /// port status not OK.
        /// </summary>
        public ScanModbusProgress ScanProgress;
        public DownLoad(object viewmodel)
        {
            InitializeComponent();
            this.DataContext = viewmodel;
            ScanProgress = new ScanModbusProgress(viewmodel);
        }

        private void Close_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            GC.Collect();
            GC.WaitForPendingFinalizers();
            // Because the close is cancelled, the Close call in DownLoadBtn_Click only hides the
            // window, and the next showing repopulates it.
            e.Cancel = true;
            this.Hide();
        }

        private void Window_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (this.IsVisible == true)
            {
                // Both lists are cleared first so that repeated showings do not duplicate entries.
                this.OnlineDTM_List.Items.Clear();
                this.ProjectDTM_List.Items.Clear();

                //Online
                for (int i = 0; i < (this.DataContext as Presenter).OnlineConfig_List.Count; i++)
                {
                    this.OnlineDTM_List.Items.Add((this.DataContext as Presenter).OnlineConfig_List[i]);
                }

                //Project
                for (int i = 0; i < (this.DataContext as Presenter)._device.dt_model.Count; i++)
                {
                    if ((this.DataContext as Presenter)._device.dt_model[i] is DTM)
                    {
                        CheckBox item = new CheckBox();
                        // A parent DTM gets the suffix "-0", so ModBusID 3 gives "3-0"; the empty
                        // string forces string concatenation.
                        item.Content = (this.DataContext as Presenter)._device.dt_model[i].ModBusID + "" + "-0";
                        item.IsChecked = true;
                        this.ProjectDTM_List.Items.Add(item);

                        for (int j = 0; j < ((DTM)((this.DataContext as Presenter)._device.dt_model[i])).m_list.Count; j++)
                        {
                            if (((DTM)((this.DataContext as Presenter)._device.dt_model[i])).m_list[j] is DTM_N)
                            {
                                item = new CheckBox();
                                // A child is labelled with the parent's ModBusID and its own
                                // CanBusID, so 3 and 2 give "3-2". These labels are what
                                // DownLoadBtn_Click collects.
                                item.Content = (this.DataContext as Presenter)._device.dt_model[i].ModBusID + "" + "-" + ((DTM)((this.DataContext as Presenter)._device.dt_model[i])).m_list[j].CanBusID;
                                item.IsChecked = true;
                                this.ProjectDTM_List.Items.Add(item);
                            }
                        }
                    }
                }
            }
        }

        private void DownLoadBtn_Click(object sender, RoutedEventArgs e)
        {
            List<string> checkitem = new List<string>();
            for (int i = 0; i < ProjectDTM_List.Items.Count; i++)
            {
                // The cast holds because the visibility handler adds only CheckBoxes here.
                // IsChecked is a nullable bool, so null counts as unchecked.
                if (((CheckBox)ProjectDTM_List.Items[i]).IsChecked == true)
                {
                    checkitem.Add(((CheckBox)ProjectDTM_List.Items[i]).Content.ToString());
                }
            }

            // With nothing checked, no download starts and an error message from the resource
            // strings is shown instead.
            if (checkitem.Count != 0)
            {
                (this.DataContext as Presenter).Selected_DownLoad_List = checkitem;
                (this.DataContext as Presenter).DownLoad();
                this.Close();
                // The status is read after DownLoad returns, by which time this window is already
                // hidden.
                if ((this.DataContext as Presenter).myPort.ModbusStatus != DtmGenApiDotNet.ModbusStatus.OK)
                {
                    ScanProgress.ShowDialog();
                }
            }
            else
            {
                System.Windows.MessageBox.Show((this.DataContext as Presenter).Rm.GetString("Msg_DownloadUnit"),
                                             (this.DataContext as Presenter).Rm.GetString("Error"), MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

    }
}
