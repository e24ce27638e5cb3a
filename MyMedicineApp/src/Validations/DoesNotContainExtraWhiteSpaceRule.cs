/*
 * Validation rule that passes only non-null text with no whitespace at either end; for example "ab
 * " fails while "a b" passes.
 */
using System;

namespace MyMedicineApp.Validations
{
    public class DoesNotContainExtraWhiteSpaceRule<T> : IValidationRule<T>
    {
        public string ValidationMessage { get; set; }
        public bool Check(T value)
        {
            if (value == null)
            {
                return false;
            }

            var val = value as string;
            return val.Trim().Length == val.Length;
        }
    }
}
