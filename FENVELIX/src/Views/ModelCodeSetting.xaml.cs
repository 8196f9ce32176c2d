/*
 * Code-behind for a settings dialog bound to the view model it is given. Closing it only hides it,
 * so the same instance can be shown again. Window_Closing reads a mark set by the button to decide
 * whether Presenter.ReviseCanbusRequest is set to false.
 */
using FENVELIX.ViewModels;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace FENVELIX.Views
{
    /// <summary>
    /// ModelCodeSetting.xaml 的互動邏輯
    /// </summary>
    public partial class ModelCodeSetting : Window
    {
        /// <summary>
        /// True only between Button_Click and the Window_Closing it triggers, which resets it.
        /// </summary>
        bool closedByButton;

        public ModelCodeSetting(Object viewmodel)
        {
            InitializeComponent();
            this.DataContext = viewmodel;
        }

        private void Window_Closing(object sender, CancelEventArgs e)
        {
            // As in ModelCodeSetting2 and 3, only a close by the title bar clears the request.
            if (!closedByButton)
            {
                (this.DataContext as Presenter).ReviseCanbusRequest = false;
            }
            closedByButton = false;
            System.GC.Collect();
            System.GC.WaitForPendingFinalizers();
            // Cancelling keeps the window alive for ModelSetting, which holds this instance and
            // shows it again.
            e.Cancel = true;
            this.Hide();
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            this.closedByButton = true;
            this.Close();
        }
    }
}
