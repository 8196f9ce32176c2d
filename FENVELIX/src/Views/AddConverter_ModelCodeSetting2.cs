/*
 * Builds a five-item list from the bound values, replacing the second value with "DTM N " followed
 * by it, and returns the integer 0 while that second value is null. Converting back always throws.
 */
using System;
using System.Collections.Generic;
using System.Windows.Data;

namespace FENVELIX.Views
{
    #region Window1
    //---------------------------------------------------------------------------------

    public class AddConverter_ModelCodeSetting2 : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            List<object> items = new List<object>();

            if (values[1] != null)
            {
                items.Add(values[0]);
                // For example, values[1]=3 becomes the text "DTM N 3". Indexes 0 to 4 must all
                // exist.
                items.Add("DTM N " + values[1]);
                items.Add(values[2]);
                items.Add(values[3]);
                items.Add(values[4]);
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
