// Stands in for Xceed's Extended WPF Toolkit DecimalUpDown (xmlns http://schemas.xceed.com/wpf/xaml/toolkit),
// compile-only: no spinner is drawn; Value, Minimum, Increment and Text are kept, Text following Value and back.
using System.Globalization;
using System.Windows.Controls;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.xceed.com/wpf/xaml/toolkit", "Xceed.Wpf.Toolkit")]

namespace Xceed.Wpf.Toolkit
{
    public class DecimalUpDown : Control
    {
        public decimal? Value { get; set; }
        public decimal? Minimum { get; set; }
        public decimal? Increment { get; set; }

        public string Text
        {
            get { return Value.HasValue ? Value.Value.ToString(CultureInfo.CurrentCulture) : string.Empty; }
            set
            {
                decimal d;
                Value = decimal.TryParse(value, NumberStyles.Number, CultureInfo.CurrentCulture, out d) ? d : (decimal?)null;
            }
        }
    }
}
