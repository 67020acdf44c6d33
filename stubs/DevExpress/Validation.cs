// Stands in for the DevExpress WinForms control library: the validation provider and rules of
// DevExpress.XtraEditors.DXErrorProvider, shown through a WinForms ErrorProvider and a tooltip.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace DevExpress.XtraEditors.DXErrorProvider
{
    public enum ErrorType
    {
        Default,
        Critical
    }

    public enum ConditionOperator
    {
        None,
        IsNotBlank
    }

    public enum CompareControlOperator
    {
        None,
        LessOrEqual,
        GreaterOrEqual
    }

    public abstract class ValidationRuleBase
    {
        public string ErrorText { get; set; }

        public ErrorType ErrorType { get; set; }

        /// <summary>True when <paramref name="value"/> (the control's value) passes the rule.</summary>
        public abstract bool Validate(Control control, object value);
    }

    /// <summary>Base of the rules; subclass it and override Validate for a custom rule.</summary>
    public abstract class ValidationRule : ValidationRuleBase
    {
    }

    public class ConditionValidationRule : ValidationRule
    {
        public ConditionOperator ConditionOperator { get; set; }

        public object Value1 { get; set; }

        public object Value2 { get; set; }

        public override bool Validate(Control control, object value)
        {
            if (ConditionOperator == ConditionOperator.IsNotBlank)
            {
                return value != null && !(value is string s && string.IsNullOrWhiteSpace(s));
            }
            // Only IsNotBlank is checked here, so any other operator passes and Value1 and Value2
            // are never read. DevExpress's ConditionOperator also has operators such as Equals,
            // Between and Contains, which compare the value against Value1 and Value2.
            return true;
        }
    }

    /// <summary>Compares the validated control's value with the value of <see cref="Control"/>.</summary>
    public class CompareAgainstControlValidationRule : ValidationRule
    {
        public CompareControlOperator CompareControlOperator { get; set; }

        public Control Control { get; set; }

        public override bool Validate(Control control, object value)
        {
            object other = DXValidationProvider.ValueOf(Control);
            if (value == null || other == null || CompareControlOperator == CompareControlOperator.None)
            {
                return true;
            }
            int result;
            try
            {
                if (other.GetType() != value.GetType() && other is IConvertible)
                {
                    other = Convert.ChangeType(other, value.GetType());
                }
                result = Comparer.Default.Compare(value, other);
            }
            catch (Exception)
            {
                return false;
            }
            return CompareControlOperator == CompareControlOperator.LessOrEqual ? result <= 0 : result >= 0;
        }
    }

    /// <summary>Keeps one rule per control; Validate runs them all, marks failures with an error icon
    /// and shows the first failure's text at its control.</summary>
    public class DXValidationProvider : Component, ISupportInitialize
    {
        private readonly List<Control> controls = new List<Control>();
        private readonly Dictionary<Control, ValidationRuleBase> rules = new Dictionary<Control, ValidationRuleBase>();
        private readonly ErrorProvider errors = new ErrorProvider { BlinkStyle = ErrorBlinkStyle.NeverBlink };
        // Under Mono the icon can land behind a docked panel.
        private readonly ToolTip errorTip = new ToolTip();

        public DXValidationProvider(IContainer container)
        {
            container?.Add(this);
        }

        public void SetValidationRule(Control control, ValidationRuleBase rule)
        {
            controls.Remove(control);
            rules.Remove(control);
            if (rule != null)
            {
                controls.Add(control);
                rules[control] = rule;
            }
        }

        public void SetIconAlignment(Control control, ErrorIconAlignment alignment)
        {
            errors.SetIconAlignment(control, alignment);
        }

        public bool Validate()
        {
            Control failed = null;
            foreach (Control control in controls)
            {
                ValidationRuleBase rule = rules[control];
                bool valid = rule.Validate(control, ValueOf(control));
                // ErrorType is never read, so Critical and Default failures get the same
                // ErrorProvider icon. DevExpress shows a different icon for each error type.
                errors.SetError(control, valid ? "" : rule.ErrorText ?? "");
                errorTip.Hide(control);
                if (!valid && failed == null)
                {
                    failed = control;
                }
            }
            if (failed != null)
            {
                errorTip.Show(errors.GetError(failed), failed, 0, failed.Height, 5000);
            }
            return failed == null;
        }

        internal static object ValueOf(Control control)
        {
            if (control is BaseEdit edit)
            {
                return edit.EditValue;
            }
            return control?.Text;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                errors.Dispose();
                errorTip.Dispose();
            }
            base.Dispose(disposing);
        }

        void ISupportInitialize.BeginInit()
        {
        }

        void ISupportInitialize.EndInit()
        {
        }
    }
}
