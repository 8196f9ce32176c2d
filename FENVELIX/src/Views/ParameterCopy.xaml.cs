/*
 * Lets the user pick a source and a set of targets for copying parameters, then hands the chosen
 * targets to the Presenter that serves as DataContext. Every handler reads the device list through
 * Presenter._device.dt_model, where each DTM entry carries a ModBusID, a ChannelNumber and an
 * optional m_list whose DTM_N members carry their own CanBusID and ChannelNumber. Two tabs work in
 * parallel. On the channel tab, Modbus, then CAN, then channel selection each refill the next
 * control and finally the list of target channels. On the device tab, Modbus, then CAN selection
 * fill the list of target units. CopyBtn_Click only fills the Presenter's CopyList and TypeList
 * from whatever boxes are checked.
 */
using System.Collections.Generic;
using System.Windows;
using FENVELIX.ViewModels;
using FENVELIX.Models;
using System.Windows.Controls;
using System;

namespace FENVELIX.Views
{
    public partial class ParameterCopy : Window
    {
        /// <summary>
        /// The parameter is typed object, but every handler casts DataContext to Presenter, so a
        /// viewmodel of any other type makes them fail.
        /// </summary>
        public ParameterCopy(object viewmodel)
        {
            InitializeComponent();
            this.DataContext = viewmodel;
        }
        /// <summary>
        /// Rebuilds the CAN choices for the chosen Modbus unit, which in turn raises the CAN
        /// selection handler that refills the channel list.
        /// </summary>
        private void ChannelCopySource_Modbus_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ChannelCopySource_Canbus.Items.Clear();
            if (ChannelCopySource_Modbus.SelectedItem != null)
            {
                // The entry 0 stands for the Modbus unit itself rather than a CAN sub-unit; the
                // handlers below test for 0 to choose that unit's own ChannelNumber.
                ChannelCopySource_Canbus.Items.Add(0);
                // Turns the selected ModBusID back into its position in dt_model, because the
                // combo holds IDs rather than indexes.
                int tempmodbusidIndex = (this.DataContext as Presenter)._device.dt_model.FindIndex(x => x.ModBusID == ((int)ChannelCopySource_Modbus.SelectedItem));
                if (((DTM)((this.DataContext as Presenter)._device.dt_model[tempmodbusidIndex])).m_list != null)
                {
                    int m = ((DTM)(this.DataContext as Presenter)._device.dt_model[tempmodbusidIndex]).m_list.Count;
                    for (int i = 0; i < m; i++)
                    {
                        // Only DTM_N members of m_list are offered, so other member types never
                        // appear as a CAN choice.
                        if (((DTM)(this.DataContext as Presenter)._device.dt_model[tempmodbusidIndex]).m_list[i] is DTM_N)
                        {
                            ChannelCopySource_Canbus.Items.Add(((DTM)(this.DataContext as Presenter)._device.dt_model[tempmodbusidIndex]).m_list[i].CanBusID);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Finds the ChannelNumber of the chosen unit or sub-unit and lists the channels that this
        /// number allows.
        /// </summary>
        private void ChannelCopySource_Canbus_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ChannelCopySource_Channel.Items.Clear();
            if (ChannelCopySource_Modbus.SelectedItem != null && ChannelCopySource_Canbus.SelectedItem != null)
            {
                int tempmodbusidIndex = (this.DataContext as Presenter)._device.dt_model.FindIndex(x => x.ModBusID == ((int)ChannelCopySource_Modbus.SelectedItem));
                int tempshowchannel = 0;
                if (((int)ChannelCopySource_Canbus.SelectedItem) == 0)
                {
                    tempshowchannel = ((DTM)(this.DataContext as Presenter)._device.dt_model[tempmodbusidIndex]).ChannelNumber;
                }
                else
                {
                    // The lookup requires both a matching CanBusID and a DTM_N type, which is the
                    // same filter that filled the CAN combo.
                    int tempcanbusidIndex = ((DTM)(this.DataContext as Presenter)._device.dt_model[tempmodbusidIndex]).m_list.FindIndex(x => (x.CanBusID == ((int)ChannelCopySource_Canbus.SelectedItem) && (x is DTM_N)));
                    tempshowchannel = ((DTM_N)((DTM)(this.DataContext as Presenter)._device.dt_model[tempmodbusidIndex]).m_list[tempcanbusidIndex]).ChannelNumber;
                }
                // ChannelNumber selects the channel count: 0 gives channels 1 to 4, 1 gives 1 to
                // 8, and any other value gives 1 to 2. For example, a value of 1 adds the items 1
                // through 8.
                if (tempshowchannel == 0)
                {
                    for (int m = 1; m < 5; m++)
                    {
                        ChannelCopySource_Channel.Items.Add(m);
                    }
                }
                else if (tempshowchannel == 1)
                {
                    for (int m = 1; m < 9; m++)
                    {
                        ChannelCopySource_Channel.Items.Add(m);
                    }
                }
                else
                {
                    for (int m = 1; m < 3; m++)
                    {
                        ChannelCopySource_Channel.Items.Add(m);
                    }
                }
            }
        }
        /// <summary>
        /// Offers every other channel of the same source as a copy target, checked by default.
        /// </summary>
        private void ChannelCopySource_Channel_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ChannelCopyTargetList.Items.Clear();
            if (ChannelCopySource_Modbus.SelectedItem != null && ChannelCopySource_Canbus.SelectedItem != null && ChannelCopySource_Channel.SelectedItem != null)
            {
                int m = ChannelCopySource_Channel.Items.Count;
                for (int i = 0; i < m; i++)
                {
                    // The source channel is skipped by its index, so a channel cannot be its own
                    // target.
                    if (i != ChannelCopySource_Channel.SelectedIndex)
                    {
                        CheckBox setchannel = new CheckBox();
                        // The "Ch " prefix is three characters, and CopyBtn_Click strips exactly
                        // three with Substring(3), so "Ch 5" becomes "5". Changing this text means
                        // changing that offset too.
                        setchannel.Content = "Ch " + ChannelCopySource_Channel.Items[i].ToString();
                        setchannel.IsChecked = true;
                        ChannelCopyTargetList.Items.Add(setchannel);
                    }
                }
            }
            // This only enables the button. It is disabled again by InitialWindow and by a tab
            // switch that finds an empty list.
            if (ChannelCopyTargetList.Items.Count != 0)
            {
                CopyBtn.IsEnabled = true;
            }
        }
        /// <summary>
        /// Fills the device tab's CAN combo the same way as the channel tab: 0 for the Modbus unit
        /// itself, then the CanBusID of each DTM_N member.
        /// </summary>
        private void DeviceCopySource_Modbus_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            DeviceCopySource_Canbus.Items.Clear();
            if (DeviceCopySource_Modbus.SelectedItem != null)
            {
                DeviceCopySource_Canbus.Items.Add(0);
                int tempmodbusidIndex = (this.DataContext as Presenter)._device.dt_model.FindIndex(x => x.ModBusID == ((int)DeviceCopySource_Modbus.SelectedItem));
                if (((DTM)((this.DataContext as Presenter)._device.dt_model[tempmodbusidIndex])).m_list != null)
                {
                    int m = ((DTM)(this.DataContext as Presenter)._device.dt_model[tempmodbusidIndex]).m_list.Count;
                    for (int i = 0; i < m; i++)
                    {
                        if (((DTM)(this.DataContext as Presenter)._device.dt_model[tempmodbusidIndex]).m_list[i] is DTM_N)
                        {
                            DeviceCopySource_Canbus.Items.Add(((DTM)(this.DataContext as Presenter)._device.dt_model[tempmodbusidIndex]).m_list[i].CanBusID);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Lists every other unit or sub-unit in the whole device list whose ChannelNumber equals
        /// the source's. Each one is labelled "ModBusID-CanBusID", with 0 as the CAN part for a
        /// Modbus unit itself.
        /// </summary>
        private void DeviceCopySource_Canbus_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            int tempcanbusidIndex;
            int tempshowchannel = 0;
            DeviceCopyTargetList.Items.Clear();
            if (DeviceCopySource_Modbus.SelectedItem != null && DeviceCopySource_Canbus.SelectedItem != null)
            {
                int tempmodbusidIndex = (this.DataContext as Presenter)._device.dt_model.FindIndex(x => x.ModBusID == ((int)DeviceCopySource_Modbus.SelectedItem));
                if (((int)DeviceCopySource_Canbus.SelectedItem) == 0)
                {
                    // A value of -1 marks the Modbus unit itself as the source. No m_list index j
                    // can equal it, so the inner exclusion below then skips nothing.
                    tempcanbusidIndex = -1;
                    tempshowchannel = ((DTM)(this.DataContext as Presenter)._device.dt_model[tempmodbusidIndex]).ChannelNumber;
                }
                else
                {
                    tempcanbusidIndex = ((DTM)(this.DataContext as Presenter)._device.dt_model[tempmodbusidIndex]).m_list.FindIndex(x => (x.CanBusID == ((int)DeviceCopySource_Canbus.SelectedItem) && (x is DTM_N)));
                    tempshowchannel = ((DTM_N)((DTM)(this.DataContext as Presenter)._device.dt_model[tempmodbusidIndex]).m_list[tempcanbusidIndex]).ChannelNumber;
                }
                int m = (this.DataContext as Presenter)._device.dt_model.Count;
                for (int i = 0; i < m; i++)
                {
                    // The Modbus unit at index i is excluded only when it is itself the source.
                    // For example, if the source is CAN 2 of Modbus 5, then "5-0" is still offered
                    // when its ChannelNumber matches, and only "5-2" is left out.
                    if (!(i == tempmodbusidIndex && tempcanbusidIndex == -1))
                    {
                        if ((this.DataContext as Presenter)._device.dt_model[i] is DTM)
                        {
                            if (((DTM)(this.DataContext as Presenter)._device.dt_model[i]).ChannelNumber == tempshowchannel)
                            {
                                CheckBox setchannel = new CheckBox();
                                setchannel.Content = ((DTM)(this.DataContext as Presenter)._device.dt_model[i]).ModBusID + "-0";
                                setchannel.IsChecked = true;
                                DeviceCopyTargetList.Items.Add(setchannel);
                            }
                        }
                    }
                    // A null m_list or a non-DTM entry yields a count of 0, so the member loop is
                    // skipped for that entry.
                    int n = ((this.DataContext as Presenter)._device.dt_model[i] as DTM)?.m_list?.Count ?? 0;
                    for (int j = 0; j < n; j++)
                    {
                        // The pair (i, j) is compared with the source's positions, so only the
                        // exact source sub-unit is dropped.
                        if (!(i == tempmodbusidIndex && j == tempcanbusidIndex))
                        {
                            if (((DTM)(this.DataContext as Presenter)._device.dt_model[i]).m_list[j] is DTM_N)
                            {
                                if (((DTM_N)((DTM)(this.DataContext as Presenter)._device.dt_model[i]).m_list[j]).ChannelNumber == tempshowchannel)
                                {
                                    CheckBox setchannel = new CheckBox();
                                    setchannel.Content = ((DTM)(this.DataContext as Presenter)._device.dt_model[i]).ModBusID + "-" + ((DTM_N)((DTM)(this.DataContext as Presenter)._device.dt_model[i]).m_list[j]).CanBusID;
                                    setchannel.IsChecked = true;
                                    DeviceCopyTargetList.Items.Add(setchannel);
                                }
                            }
                        }
                    }
                }
            }
            if (DeviceCopyTargetList.Items.Count != 0)
            {
                CopyBtn.IsEnabled = true;
            }
        }
        /// <summary>
        /// Re-evaluates the button for the newly shown tab, since each tab keeps its own target
        /// list and the button is shared.
        /// </summary>
        private void tabControl_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (tabControl.SelectedIndex == 0)
            {
                if (ChannelCopyTargetList.Items.Count != 0)
                {
                    CopyBtn.IsEnabled = true;
                }
                else
                {
                    CopyBtn.IsEnabled = false;
                }
            }
            else
            {
                if (DeviceCopyTargetList.Items.Count != 0)
                {
                    CopyBtn.IsEnabled = true;
                }
                else
                {
                    CopyBtn.IsEnabled = false;
                }
            }
        }
        /// <summary>
        /// Replaces the Presenter's CopyList and, on the channel tab, its TypeList with the checked
        /// entries. The handler itself writes no parameters.
        /// </summary>
        private void CopyBtn_Click(object sender, RoutedEventArgs e)
        {
            List<string> TempStringList = new List<string>();
            List<string> TypeStringList = new List<string>();
            (this.DataContext as Presenter).CopyList.Clear();
            (this.DataContext as Presenter).TypeList.Clear();
            if (tabControl.SelectedIndex == 0)
            {
                int i = ChannelCopyTargetList.Items.Count;
                for (int j = 0; j < i; j++)
                {
                    if (((CheckBox)ChannelCopyTargetList.Items[j]).IsChecked == true)
                    {
                        // Removes the three-character "Ch " prefix added when the box was built,
                        // leaving just the channel number text.
                        TempStringList.Add(((CheckBox)ChannelCopyTargetList.Items[j]).Content.ToString().Substring(3));
                    }
                }
                int k = ParameterTypeList.Items.Count;
                for (int j = 0; j < k; j++)
                {
                    if (((CheckBox)ParameterTypeList.Items[j]).IsChecked == true)
                    {
                        // A checked "PIDGroup" box expands into four entries, PIDGroup0 to
                        // PIDGroup3. Every other box contributes its Tag text as is.
                        if (((CheckBox)ParameterTypeList.Items[j]).Tag.ToString() == "PIDGroup")
                        {
                            TypeStringList.Add("PIDGroup0");
                            TypeStringList.Add("PIDGroup1");
                            TypeStringList.Add("PIDGroup2");
                            TypeStringList.Add("PIDGroup3");
                        }
                        else
                        {
                            TypeStringList.Add(((CheckBox)ParameterTypeList.Items[j]).Tag.ToString());
                        }
                    }
                }
                (this.DataContext as Presenter).CopyList = TempStringList;
                (this.DataContext as Presenter).TypeList = TypeStringList;
            }
            else
            {
                // The device tab passes the full "ModBusID-CanBusID" labels. TypeList is left
                // empty from the Clear above.
                int i = DeviceCopyTargetList.Items.Count;
                for (int j = 0; j < i; j++)
                {
                    if (((CheckBox)DeviceCopyTargetList.Items[j]).IsChecked == true)
                    {
                        TempStringList.Add(((CheckBox)DeviceCopyTargetList.Items[j]).Content.ToString());
                    }
                }
                (this.DataContext as Presenter).CopyList = TempStringList;
            }
        }

        /// <summary>
        /// Cancelling the close and hiding instead keeps this instance alive, so it can be shown
        /// again. Each visibility change then rebuilds its lists through InitialWindow.
        /// </summary>
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            System.GC.Collect();
            System.GC.WaitForPendingFinalizers();
            e.Cancel = true;
            this.Hide();
        }

        private void CloseWindow_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            InitialWindow();
        }
        /// <summary>
        /// This fires both when the window is shown and when it is hidden, so the lists are rebuilt
        /// on each transition.
        /// </summary>
        private void Window_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            InitialWindow();
        }
        /// <summary>
        /// Clears the lists, refills both Modbus combos from dt_model, and disables the button. The
        /// selections at the end then drive the cascade through the SelectionChanged handlers.
        /// </summary>
        private void InitialWindow()
        {
            ChannelCopySource_Modbus.Items.Clear();
            ChannelCopyTargetList.Items.Clear();
            DeviceCopySource_Modbus.Items.Clear();
            DeviceCopyTargetList.Items.Clear();
            CopyBtn.IsEnabled = false;
            if ((this.DataContext as Presenter)._device.dt_model != null)
            {
                int m = (this.DataContext as Presenter)._device.dt_model.Count;
                for (int i = 0; i < m; i++)
                {
                    ChannelCopySource_Modbus.Items.Add((this.DataContext as Presenter)._device.dt_model[i].ModBusID);
                    DeviceCopySource_Modbus.Items.Add((this.DataContext as Presenter)._device.dt_model[i].ModBusID);
                }
            }
            // The order matters. Selecting a Modbus item first fills the CAN combo, and selecting
            // CAN item 0 then fills the channel combo, so each later SelectedIndex has items to
            // select.
            if (ChannelCopySource_Modbus.Items != null) ChannelCopySource_Modbus.SelectedIndex = 0;
            if (ChannelCopySource_Canbus.Items != null) ChannelCopySource_Canbus.SelectedIndex = 0;
            if (ChannelCopySource_Channel.Items != null) ChannelCopySource_Channel.SelectedIndex = 0;
            if (DeviceCopySource_Modbus.Items != null) DeviceCopySource_Modbus.SelectedIndex = 0;
            if (DeviceCopySource_Canbus.Items != null) DeviceCopySource_Canbus.SelectedIndex = 0;
        }
    }
}
