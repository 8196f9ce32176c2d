namespace FENVELIX.Views
{
    using FENVELIX.ViewModels;
    using System.ComponentModel;
    using System.Windows;
    using System.Windows.Controls;

    public partial class ReadProgress : Window
    {
        public ReadProgress(object viewmodel)
        {
            InitializeComponent();
            this.DataContext = viewmodel;
        }

        /// <summary>
        /// Closing is cancelled and the window hidden, so the same instance can be shown again.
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
        
        private void ReadProgressBar_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // Closes itself once the bar reaches its maximum, which, via Closing, only hides it.
            if (((ProgressBar)sender).Value == ((ProgressBar)sender).Maximum)
            {
                this.Close();
            }
        }

        private void button_Click(object sender, RoutedEventArgs e)
        {
            (this.DataContext as Presenter).StopScan = true;
            this.Close();
        }
    }
}
