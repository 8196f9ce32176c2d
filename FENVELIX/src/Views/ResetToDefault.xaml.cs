/*
 * Dialog that lists the online units as checkboxes and, after confirmation, puts the checked
 * labels in Presenter.Selected_Reset_List and calls Presenter.ResetToDefault. The list is rebuilt
 * from the Presenter's device model each time the window becomes visible. Closing only hides the
 * window, so the same instance can be shown again.
 */
namespace FENVELIX.Views
{
    using FENVELIX.ViewModels;
    using System;
    using System.ComponentModel;
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    /// ResetToDefault.xaml 的互動邏輯
    /// </summary>
    public partial class ResetToDefault : Window
    {
        public ResetToDefault(Object viewmodel)
        {
            InitializeComponent();
            this.DataContext = viewmodel;
        }

        /// <summary>
        /// Cancelling the close and hiding the window keeps this instance usable for later
        /// showings. A forced garbage collection still runs on every close request.
        /// </summary>
        private void Window_Closing(object sender, CancelEventArgs e)
        {
            // Call the GC.Collect() method to force garbage collection.
            System.GC.Collect();

            // Call the WaitForPendingFinalizers() method to suspend the current thread 
            // until the thread that is processing the queue of finalizers has emptied that queue. 
            System.GC.WaitForPendingFinalizers();
            e.Cancel = true;
            this.Hide();
        }

        private void Close_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Labels take the form "ModBusID-0" for each DTM and "ModBusID-CanBusID" for each of its
        /// DTM_N children. For example, a DTM with ModBusID 3 and one child with CanBusID 2 adds
        /// "3-0" and "3-2". Entries of other types are skipped, and every box starts checked.
        /// </summary>
        private void Window_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (this.IsVisible)
            {
                OnlineDTM_List.Items.Clear();
                for (int i = 0; i < (this.DataContext as Presenter)._device.dt_model.Count; ++i)
                {
                    if ((this.DataContext as Presenter)._device.dt_model[i] is Models.DTM)
                    {
                        CheckBox box = new CheckBox();
                        box.Content = (this.DataContext as Presenter)._device.dt_model[i].ModBusID + "-" + 0;
                        box.IsChecked = true;
                        OnlineDTM_List.Items.Add(box);

                        var dtm = (this.DataContext as Presenter)._device.dt_model[i] as Models.DTM;

                        for (int j = 0; j < dtm.m_list.Count; ++j)
                        {
                            if (dtm.m_list[j] is Models.DTM_N)
                            {
                                CheckBox box2 = new CheckBox();
                                box2.Content = (this.DataContext as Presenter)._device.dt_model[i].ModBusID + "-" + dtm.m_list[j].CanBusID;
                                box2.IsChecked = true;
                                OnlineDTM_List.Items.Add(box2);
                            }
                        }
                    }
                }

                // The reset button is enabled when at least one entry exists, and an empty list
                // leaves it as it was.
                if (OnlineDTM_List.Items.Count != 0)
                {
                    ResetBtn.IsEnabled = true;
                }
            }
        }

        /// <summary>
        /// The selection list is rebuilt from the checked boxes only, using their text labels. If
        /// none are checked, an error message is shown and nothing is reset.
        /// </summary>
        private void ResetBtn_Click(object sender, RoutedEventArgs e)
        {
            (this.DataContext as Presenter).Selected_Reset_List.Clear();
            for (int i = 0; i < OnlineDTM_List.Items.Count; ++i)
            {
                if ((bool)((CheckBox)OnlineDTM_List.Items[i]).IsChecked)
                {
                    (this.DataContext as Presenter).Selected_Reset_List.Add(((CheckBox)OnlineDTM_List.Items[i]).Content.ToString());
                }
            }

            if ((this.DataContext as Presenter).Selected_Reset_List.Count != 0)
            {
                if (System.Windows.Forms.MessageBox.Show((this.DataContext as Presenter).Rm.GetString("Msg_ContinueExecution2"), (this.DataContext as Presenter).Rm.GetString("Message"), System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Information) == System.Windows.Forms.DialogResult.Yes)
                {
                    // A running operation's token source is cancelled, and the Presenter's token
                    // is refreshed from it before the reset starts.
                    if ((this.DataContext as Presenter).tokenSource != null)
                    {
                        (this.DataContext as Presenter).tokenSource.Cancel();
                        (this.DataContext as Presenter).token = (this.DataContext as Presenter).tokenSource.Token;
                    }
                    
                    // The window is hidden before ResetToDefault runs, so the dialog is gone while
                    // the reset proceeds.
                    this.Close();
                    (this.DataContext as Presenter).ResetToDefault();
                }
            }
            else
            {
                System.Windows.MessageBox.Show((this.DataContext as Presenter).Rm.GetString("Msg_CheckUnit"), (this.DataContext as Presenter).Rm.GetString("Error"), MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
    }
}
