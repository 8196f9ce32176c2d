/*
 * Packs bound values into one list for the binding target, merging the third and fourth values
 * into a single "DTM" text, and returns the integer 0 instead while the second value is null.
 * Converting back always throws.
 */
using System;
using System.Collections.Generic;
using System.Windows.Data;

namespace FENVELIX.Views
{
    #region Window1
    //---------------------------------------------------------------------------------

    public class AddConverter_ModelCodeSetting : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            List<object> items = new List<object>();

            // Only the second value is tested. The rest are read by index, so the binding must
            // supply at least seven values.
            if (values[1] != null)
            {
                items.Add(values[0]);
                items.Add(values[1]);
                // Fourth value comes before third: values[2]=5 and values[3]="X" give "DTM X 5".
                items.Add("DTM " + values[3] + " " + values[2]);
                items.Add(values[4]);
                items.Add(values[5]);
                items.Add(values[6]);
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
