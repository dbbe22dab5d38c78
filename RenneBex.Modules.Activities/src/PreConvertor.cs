/*
 * Converts between "Y"/"N" strings and bool for WPF bindings. "Y" gives true and any other
 * non-null value false, while true gives "Y" and false "N". Null in either direction returns
 * Binding.DoNothing, which leaves the other side unchanged.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace RenneBex.Modules.Activities
{
    public class PreConvertor : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            object dataItem = value;
            if (dataItem != null)
            {
                if (dataItem.ToString() == "Y")
                    return true;
                else
                    return false;
            }
            return Binding.DoNothing;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            object dataItem = value;
            if (dataItem != null)
            {
                // A non-null value that isn't a bool throws InvalidCastException at this cast.
                if ((bool)dataItem)
                    return "Y";
                else
                    return "N";
            }
            return Binding.DoNothing;
        }
    }
}
