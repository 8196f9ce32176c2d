/*
 * Dialog window bound to a caller-supplied view model, placed by setting its left and top edges,
 * and reused across showings because closing only hides it.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;

namespace FENVELIX.Views
{
    /// <summary>
    /// CustomMessageBox.xaml 的互動邏輯
    /// </summary>
    public partial class CustomMessageBox : Window
    {
        public CustomMessageBox(object viewmodel)
        {
            InitializeComponent();
            this.DataContext = viewmodel;
        }

        public double Position_Left { set { Left = value; } }
        public double Position_Top { set { Top = value; } }

        private void button_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            GC.Collect();
            GC.WaitForPendingFinalizers();
            // Cancelling the close and hiding keeps this instance alive, so the same dialog can be
            // shown again later.
            e.Cancel = true;
            this.Hide();
        }
    }
}
