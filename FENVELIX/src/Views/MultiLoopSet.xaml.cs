/*
 * Runs a window for choosing which DTM units get multi-loop setup or unsetup, working on the
 * Presenter held in DataContext. Each time the window is shown, it rebuilds a list of check boxes,
 * one per DTM in the device's dt_model. Set and UnSet build Presenter.Selected_MultiLoopSet_List
 * from the checked entries and their DTM_N sub-units. After a Yes confirmation they cancel the
 * Presenter's running token source, close the window and call MultiLoopSetup or MultiLoopUnSetup.
 * Closing only hides the window, so the same instance is reused and refreshed the next time it is
 * shown.
 */
using FENVELIX.ViewModels;
using FENVELIX.Models;
using System;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;

namespace FENVELIX.Views
{
    /// <summary>
    /// Interaction logic for MultiLoopSet.xaml
    /// </summary>
    public partial class MultiLoopSet : Window
    {
        public MultiLoopSet(object viewmodel)
        {
            InitializeComponent();
            this.DataContext = viewmodel;
        }

        /// <summary>
        /// Closing is cancelled and the window hidden, so the instance survives and
        /// Window_IsVisibleChanged rebuilds the list when it is shown again.
        /// </summary>
        private void Window_Closing(object sender, CancelEventArgs e)
        {
            GC.Collect();
            GC.WaitForPendingFinalizers();
            e.Cancel = true;
            this.Hide();
        }

        private void Close_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// The event also fires on hiding, so the list is only rebuilt when the window becomes
        /// visible.
        /// </summary>
        private void Window_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (this.IsVisible)
            {
                // Clearing first keeps repeated shows from adding duplicate check boxes.
                OnlineDTM_List.Items.Clear();
                for (int i = 0; i < ((this.DataContext as Presenter)._device.dt_model.Count); i++)
                {
                    if ((this.DataContext as Presenter)._device.dt_model[i] is DTM)
                    {
                        CheckBox  cbox = new CheckBox();
                        // The DTM itself is labelled with suffix "-0", for example ModBusID 3
                        // becomes "3-0"; its DTM_N children are labelled later with their
                        // CanBusID.
                        cbox.Content = ((this.DataContext as Presenter)._device.dt_model[i].ModBusID) + "-0";
                        cbox.IsChecked = true ;
                        // Tag keeps the DTM so the click handlers can reach its m_list.
                        cbox.Tag = (this.DataContext as Presenter)._device.dt_model[i];
                        OnlineDTM_List.Items.Add(cbox);
                    }
                }
                // The buttons are enabled only when at least one DTM was listed; otherwise their
                // state is left as it was.
                if (OnlineDTM_List.Items.Count != 0)
                {
                    SetBtn.IsEnabled = true;
                    UnSetBtn.IsEnabled = true;
                }
            }
        }

        private void SetBtn_Click(object sender,RoutedEventArgs e)
        {
            (this.DataContext as Presenter).Selected_MultiLoopSet_List.Clear();
            // Each checked entry adds its own label, then one "ModBusID-CanBusID" per DTM_N in its
            // m_list; DTM 3 with DTM_N CanBusIDs 1 and 2 gives "3-0", "3-1", "3-2".
            for (int i = 0; i < OnlineDTM_List.Items.Count; i++)
            {
                if (((CheckBox)(OnlineDTM_List.Items[i])).IsChecked  == true)
                {
                    (this.DataContext as Presenter).Selected_MultiLoopSet_List.Add(((CheckBox)(OnlineDTM_List.Items[i])).Content.ToString  ());
                    ///使用者選定之要做Multi-Loop Setting的DT
                    DTM dtm = (DTM)((CheckBox)(OnlineDTM_List.Items[i])).Tag;
                    for (int j = 0; j < dtm.m_list.Count; j++)
                    {
                        if (dtm.m_list[j] is DTM_N)
                        {
                            (this.DataContext as Presenter).Selected_MultiLoopSet_List.Add(dtm.ModBusID + "-" + dtm.m_list[j].CanBusID);
                        }
                    }
                }
            }

            // An empty selection shows the Msg_CheckUnit2 error and starts nothing.
            if ((this.DataContext as Presenter).Selected_MultiLoopSet_List.Count != 0)
            {
                // Only a Yes answer goes on. The running token source is cancelled first, then the
                // window is closed (hidden) before MultiLoopSetup starts.
                if (System.Windows.Forms.MessageBox.Show((this.DataContext as Presenter).Rm.GetString("Msg_ContinueExecution3"),
                        (this.DataContext as Presenter).Rm.GetString("Message"), System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Information) == System.Windows.Forms.DialogResult.Yes)
                {
                    //取消進行中的設定動作
                    if ((this.DataContext as Presenter).tokenSource != null)
                    {
                        (this.DataContext as Presenter).tokenSource.Cancel();
                        (this.DataContext as Presenter).token = (this.DataContext as Presenter).tokenSource.Token;
                    }

                    //關閉Windows
                    this.Close();
                    //開始設定
                    (this.DataContext as Presenter).MultiLoopSetup();
                }
            }
            else
            {
                System.Windows.MessageBox.Show((this.DataContext as Presenter).Rm.GetString("Msg_CheckUnit2"), (this.DataContext as Presenter).Rm.GetString("Error"), MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Builds the same selection as SetBtn_Click, but confirms with Msg_ContinueExecution4 and
        /// calls MultiLoopUnSetup.
        /// </summary>
        private void UnSetBtn_Click(object sender, RoutedEventArgs e)
        {
            (this.DataContext as Presenter).Selected_MultiLoopSet_List.Clear();
            for (int i = 0; i < OnlineDTM_List.Items.Count; i++)
            {
                if (((CheckBox)(OnlineDTM_List.Items[i])).IsChecked == true)
                {
                    (this.DataContext as Presenter).Selected_MultiLoopSet_List.Add(((CheckBox)(OnlineDTM_List.Items[i])).Content.ToString());
                    ///使用者選定之要做Multi-Loop Setting的DT
                    DTM dtm = (DTM)((CheckBox)(OnlineDTM_List.Items[i])).Tag;
                    for (int j = 0; j < dtm.m_list.Count; j++)
                    {
                        if (dtm.m_list[j] is DTM_N)
                        {
                            (this.DataContext as Presenter).Selected_MultiLoopSet_List.Add(dtm.ModBusID + "-" + dtm.m_list[j].CanBusID);
                        }
                    }
                }
            }

            // With nothing selected, the Msg_CheckUnit3 error is shown instead.
            if ((this.DataContext as Presenter).Selected_MultiLoopSet_List.Count != 0)
            {
                // On Yes, the same cancel, close and start order as SetBtn_Click is kept, ending
                // in MultiLoopUnSetup.
                if (System.Windows.Forms.MessageBox.Show((this.DataContext as Presenter).Rm.GetString("Msg_ContinueExecution4"),
                   (this.DataContext as Presenter).Rm.GetString("Message"), System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Information) == System.Windows.Forms.DialogResult.Yes)
                {
                    //取消進行中的設定動作
                    if ((this.DataContext as Presenter).tokenSource != null)
                    {
                        (this.DataContext as Presenter).tokenSource.Cancel();
                        (this.DataContext as Presenter).token = (this.DataContext as Presenter).tokenSource.Token;
                    }
                    //關閉Windows
                    this.Close();
                    //開始設定
                    (this.DataContext as Presenter).MultiLoopUnSetup();
                }
            }
            else
            {
                System.Windows.MessageBox.Show((this.DataContext as Presenter).Rm.GetString("Msg_CheckUnit3"), (this.DataContext as Presenter).Rm.GetString("Error"), MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
    }
}
