/*
 * Turns three bound values into a list, with the middle one replaced by its combo box item's text,
 * and returns the integer 0 while that middle value is null. Converting back always throws.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Data;

namespace FENVELIX.Views
{
    #region Window1
    //---------------------------------------------------------------------------------

    public class AddConverter_ModelCodeSetting3 : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            List<object> items = new List<object>();

            if (values[1] != null)
            {
                items.Add(values[0]);
                // A non-null values[1] must be a ComboBoxItem, or the cast throws. Only the
                // ToString of its Content is kept, not the item itself.
                items.Add(((ComboBoxItem)values[1]).Content.ToString());
                items.Add(values[2]);
                return items;
            }
            return 0;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException("Cannot convert back");
        }
    }
    #endregion  //---------------------------------------------------------------------------------
}
