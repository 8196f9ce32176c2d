/*
 * Code-behind for the third settings dialog. It binds to the given view model and hides instead of
 * closing, and it clears Presenter.ReviseCanbusRequest unless its own button started the close.
 */
using FENVELIX.ViewModels;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace FENVELIX.Views
{
    /// <summary>
    /// ModelCodeSetting3.xaml 的互動邏輯
    /// </summary>
    public partial class ModelCodeSetting3 : Window
    {
        bool closedByButton;

        public ModelCodeSetting3(Object viewmodel)
        {
            InitializeComponent();
            this.DataContext = viewmodel;
        }

        private void Window_Closing(object sender, CancelEventArgs e)
        {
            // The flag is read before being reset below, so it affects only the current close.
            if (!closedByButton)
            {
                (this.DataContext as Presenter).ReviseCanbusRequest = false;
            }
            closedByButton = false;
            System.GC.Collect();
            System.GC.WaitForPendingFinalizers();
            // The window is hidden rather than destroyed, which lets ModelSetting call Show on the
            // same object again.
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
