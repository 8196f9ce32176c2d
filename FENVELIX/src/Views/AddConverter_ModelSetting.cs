/*
 * Pairs the first two bound values into a two-item list, or returns the integer 0 while the second
 * is null. Converting back always throws.
 */
using System;
using System.Collections.Generic;
using System.Windows.Data;

namespace FENVELIX.Views
{
    #region Window1
    //---------------------------------------------------------------------------------

    public class AddConverter_ModelSetting : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            List<object> items = new List<object>();

            // Because the result is either a list or the integer 0, whatever consumes it must
            // handle both types.
            if (values[1] != null)
            {
                items.Add(values[0]);
                items.Add(values[1]);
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
