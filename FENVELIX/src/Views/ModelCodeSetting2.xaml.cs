/*
 * Code-behind for the second settings dialog, with the same hide-on-close behavior as
 * ModelCodeSetting. A close from its button leaves Presenter.ReviseCanbusRequest alone, while any
 * other close sets it to false.
 */
using FENVELIX.ViewModels;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace FENVELIX.Views
{
    /// <summary>
    /// ModelCodeSetting2.xaml 的互動邏輯
    /// </summary>
    public partial class ModelCodeSetting2 : Window
    {
        bool closedByButton;

        public ModelCodeSetting2(Object viewmodel)
        {
            InitializeComponent();
            this.DataContext = viewmodel;
        }

        private void Window_Closing(object sender, CancelEventArgs e)
        {
            // DataContext must be a Presenter here, or the cast yields null and the assignment
            // throws.
            if (!closedByButton)
            {
                (this.DataContext as Presenter).ReviseCanbusRequest = false;
            }
            closedByButton = false;
            System.GC.Collect();
            System.GC.WaitForPendingFinalizers();
            // The close is cancelled and the window hidden, so its bindings and state persist
            // until it is shown again.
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
