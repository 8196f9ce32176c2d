/*
 * Modal progress window reused across scans: closing only hides it, so the same instance can be
 * passed to ShowDialog again. The bar reaching its maximum or the cancel button closes it, and
 * cancel also sets Presenter.shutdown. A timer shared by all instances changes a dots label each
 * second.
 */
namespace FENVELIX.Views
{
    using FENVELIX.ViewModels;
    using System;
    using System.ComponentModel;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Threading;

    public partial class ScanModbusProgress : Window
    {
        /// <summary>
        /// The timer is static and shared, and each constructor adds another Tick handler to it.
        /// </summary>
        public static DispatcherTimer timer = new DispatcherTimer();
        public static int speendtime = 0;

        public ScanModbusProgress(Object viewmodel)
        {
            InitializeComponent();
            this.DataContext = viewmodel;
            timer.Tick += OnTimerTick;
            timer.Interval = new TimeSpan(0, 0, 1);
        }

        private void Window_Closing(object sender, CancelEventArgs e)
        {
            timer.Stop();
            // Call the GC.Collect() method to force garbage collection.
            System.GC.Collect();

            // Call the WaitForPendingFinalizers() method to suspend the current thread 
            // until the thread that is processing the queue of finalizers has emptied that queue. 
            System.GC.WaitForPendingFinalizers();
            e.Cancel = true;
            this.Hide();
        }
        
        private void Window_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            ProgressMsg2.Content = "";
        }

        /// <summary>
        /// Two independent draws pick the label. One group appears with a chance of 31 in 100.
        /// Otherwise two groups appear with about 0.69 × 0.61 ≈ 42%, and three groups with about
        /// 0.69 × 0.39 ≈ 27%.
        /// </summary>
        private void OnTimerTick(object sender, EventArgs e)
        {
            Random generator = new Random();

            if (generator.Next(0, 100) <= 30)
            {
                ProgressMsg2.Content = "　•••";
            }
            else if (generator.Next(0, 100) <= 60)
            {
                ProgressMsg2.Content = "　•••  •••";
            }
            else
            {
                ProgressMsg2.Content = "　•••  •••  •••";
            }
        }

        private void button_Click(object sender, RoutedEventArgs e)
        {
            (this.DataContext as Presenter).shutdown = true;
            this.Close();
        }

        /// <summary>
        /// Close goes through Window_Closing, which hides the window, so a caller's ShowDialog
        /// returns once the bar is full.
        /// </summary>
        private void ScanProgress_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (((ProgressBar)sender).Value == ((ProgressBar)sender).Maximum)
            {
                this.Close();
            }
        }
    }
}
