/*
 * Turns a bound value into a bool saying whether it holds any item, asking its enumerator for the
 * first element only. The two converters are exact opposites and work in one direction only.
 */
using System;
using System.Collections;
using System.Globalization;
using Xamarin.Forms;

namespace simaknext.ValueConverters
{
    public class ListEmptyConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Null and non-enumerable values count as empty. A string is enumerable, so an empty
            // string gives true.
            return !(value is IEnumerable list && list.GetEnumerator().MoveNext());
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    public class ListNotEmptyConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is IEnumerable list && list.GetEnumerator().MoveNext();
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
