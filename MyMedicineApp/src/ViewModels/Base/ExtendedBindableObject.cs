/*
 * Lets view models raise property-change notifications by pointing at a property with a lambda
 * instead of typing its name.
 */
using System;
using System.Linq.Expressions;
using System.Reflection;
using Xamarin.Forms;

namespace MyMedicineApp.ViewModels.Base
{
    public abstract class ExtendedBindableObject : BindableObject
    {
        /// <summary>
        /// For example () =&gt; this.IsBusy raises a change for "IsBusy".
        /// </summary>
        public void RaisePropertyChanged<T>(Expression<Func<T>> property)
        {
            var name = GetMemberInfo(property).Name;
            OnPropertyChanged(name);
        }

        /// <summary>
        /// Unwraps the lambda body to the member it reads, stripping a Convert node first; any
        /// other body shape, such as a method call, throws InvalidCastException.
        /// </summary>
        private MemberInfo GetMemberInfo(Expression expression)
        {
            MemberExpression memberExpression;
            var lambda = (LambdaExpression)expression;
            if (lambda.Body is UnaryExpression)
            {
                var unaryExpression = (UnaryExpression)lambda.Body;
                memberExpression = (MemberExpression)unaryExpression.Operand;
            }
            else
            {
                memberExpression = (MemberExpression)lambda.Body;
            }
            return memberExpression.Member;
        }
    }
}
