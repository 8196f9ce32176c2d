/*
 * Code-behind for the model settings panel. It binds to the given view model and keeps the three
 * code-setting windows passed to its constructor. Each of its three buttons shows one of those
 * windows. The windows are typed as Object and cast to Window only on a click, so a null or
 * non-Window reference throws at that point.
 */
using FENVELIX.ViewModels;
using System;
using System.Windows;
using System.Windows.Controls;

namespace FENVELIX.Views
{
    /// <summary>
    /// ModelSetting.xaml 的互動邏輯
    /// </summary>
    public partial class ModelSetting : UserControl
    {
        /// <summary>
        /// Assigned from the constructor, not created here. Because those windows hide instead of
        /// closing, repeated clicks show the same instances.
        /// </summary>
        public Object DTMR_CodeSettingWindow = null;
        public Object DTMN_CodeSettingWindow = null;
        public Object DTMIO_CodeSettingWindow = null;

        public ModelSetting(Object viewmodel, Object modelCodeSettingWindow, Object modelCodeSettingWindow2, Object modelCodeSettingWindow3)
        {
            InitializeComponent();
            this.DataContext = viewmodel;
            DTMR_CodeSettingWindow = modelCodeSettingWindow;
            DTMN_CodeSettingWindow = modelCodeSettingWindow2;
            DTMIO_CodeSettingWindow = modelCodeSettingWindow3;
        }

        /// <summary>
        /// Show on an already visible window leaves it open, so repeated clicks create no second
        /// copy.
        /// </summary>
        private void ModelCodeSettigButton_Click(object sender, RoutedEventArgs e)
        {
            (DTMR_CodeSettingWindow as Window).Show();
        }

        private void ModelCodeSettig2Button_Click(object sender, RoutedEventArgs e)
        {
            (DTMN_CodeSettingWindow as Window).Show();
        }

        private void ModelCodeSettig3Button_Click(object sender, RoutedEventArgs e)
        {
            (DTMIO_CodeSettingWindow as Window).Show();
        }
    }
}
