/*
 * Converts between an ObservableCollection of strings and a string array for WPF bindings. Input
 * of the wrong type produces an empty result instead of null.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Windows.Data;

namespace RenneBex.Infrastructure.Converters
{
    public class ObservableCollectionToArrayConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var collection = value as ObservableCollection<string>;

            if(collection != null)
            {
                // ToArray builds a new array, so the binding target never holds the source
                // collection itself.
                return collection.Select(s => s).ToArray();
            }
            else
            {
                var emptyCollection = new string[0];

                return emptyCollection;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A string[] also matches here through array covariance, so a value produced by
            // Convert converts back. Any other type falls through to an empty collection.
            var strings = value as object[];

            if(strings != null)
            {
                return new ObservableCollection<string>(strings.Select(s => s.ToString()));
            }
            else
            {
                return new ObservableCollection<string>(new List<string>());
            }
        }
    }
}
