/*
 * Passes when Value2 lies at most 180 days after Value1, ignoring Validate's arguments.
 */
using System;
using System.Windows.Forms;
using DevExpress.XtraEditors.DXErrorProvider;

namespace fenmeLia
{
    /// <summary>Valid when the range Value1..Value2 spans at most 180 days.</summary>
    public class DateRangeValidationRule : ValidationRule
    {
        public DateTime Value1 { get; set; }
        public DateTime Value2 { get; set; }

        public override bool Validate(Control control, object value)
        {
            // Fractional days count, so 180 days plus one hour fails, while Value2 before Value1
            // gives negative days and passes.
            return (Value2 - Value1).TotalDays <= 180;
        }
    }
}
