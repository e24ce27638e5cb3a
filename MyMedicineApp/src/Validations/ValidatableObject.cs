/*
 * Wraps a bindable value together with a list of validation rules and the messages from the last
 * validation. Setting Value, Errors or IsValid raises property-changed notifications through the
 * base class. Validate runs every rule against the current Value, stores the messages of the rules
 * that fail, and updates IsValid. Until Validate is first called, IsValid is true and Errors is
 * empty.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using MyMedicineApp.ViewModels.Base;

namespace MyMedicineApp.Validations
{
    public class ValidatableObject<T> : ExtendedBindableObject, IValidity
    {
        private readonly List<IValidationRule<T>> _validations;

        private List<string> _errors;
        private T _value;
        private bool _isValid;

        public List<IValidationRule<T>> Validations => _validations;

        public ValidatableObject()
        {
            _isValid = true;
            _errors = new List<string>();
            _validations = new List<IValidationRule<T>>();
        }

        public bool Validate()
        {
            // The current list is cleared in place before being replaced, so anything still
            // holding the old list also sees it empty.
            Errors.Clear();
            // The query runs once, when ToList enumerates it. Example: with two rules of which one
            // fails, Errors holds one message and IsValid becomes false.
            var errors = _validations.Where(v => !v.Check(Value))
                .Select(v => v.ValidationMessage);
            Errors = errors.ToList();
            IsValid = !Errors.Any();

            return this.IsValid;
        }

        public List<string> Errors
        {
            get => _errors;
            set
            {
                _errors = value;
                RaisePropertyChanged(() => Errors);
            }
        }

        public string ErrorMessage
        {
            get
            {
                // Joins the messages with the platform newline, with none before the first or
                // after the last. An empty Errors list gives an empty string.
                var builder = new StringBuilder();

                foreach (var error in Errors)
                {
                    if (builder.Length > 0)
                    {
                        builder.Append(System.Environment.NewLine);
                    }
                    builder.Append(error);
                }

                return builder.ToString();
            }
        }

        public T Value
        {
            get => _value;
            set
            {
                _value = value;
                RaisePropertyChanged(() => Value);
            }
        }

        public bool IsValid
        {
            get => _isValid;
            set
            {
                _isValid = value;
                RaisePropertyChanged(() => IsValid);
            }
        }
    }
}
