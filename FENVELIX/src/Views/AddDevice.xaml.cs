/*
 * Holds the control for adding a device and a multi-value converter that packs three bound values
 * into one list of strings. The converter reads a station number, the text of the chosen
 * ComboBoxItem and a description, and returns them in that order for the OK button's command
 * parameter.
 */
using FENVELIX.Models;
using FENVELIX.ViewModels;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Globalization;
using System.Windows.Controls.DataVisualization.Charting;
using System.Resources;

namespace FENVELIX.Views
{
    /// <summary>
    /// Interaction logic for AddDevice.xaml
    /// </summary>
    public partial class AddDevice : UserControl
    {
        /// <summary>
        /// The view model becomes the DataContext and must expose ManualAddDeviceCommand for the OK
        /// button.
        /// </summary>
        public AddDevice(object viewmodel)
        {
            InitializeComponent();
            this.DataContext = viewmodel;
        }
    }

    /// <summary>
    /// One-way converter: Convert builds the list and ConvertBack refuses to run.
    /// </summary>
    public class AddConverter_AddDevice : System.Windows.Data.IMultiValueConverter
    {

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // The order station number, model type, description is fixed, so a consumer of this
            // list reads items by position.
            List<string> device_info = new List<string>();
            device_info.Add((string)values[0]);                             //StationNumber
            // values[1] must be a ComboBoxItem, and its Content is turned into text; with no item
            // chosen the cast gives null and reading Content throws.
            device_info.Add(((ComboBoxItem)values[1]).Content.ToString());  //ModelType
            device_info.Add((string)values[2]);                             //StationDescription
            return device_info;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            // Turning the list back into separate values is not supported.
            throw new NotSupportedException("Cannot convert back");
        }
    }

}
