/*
 * Turns a view event, found by name at attach time, into a call of a bindable command. Attaching
 * copies the view's binding context and then follows its changes, so that Command resolves against
 * the same view model. It also looks the event up by reflection and subscribes a delegate built
 * from OnEvent. Detaching undoes both subscriptions.
 */
using System;
using System.Reflection;
using System.Windows.Input;
using Xamarin.Forms;

namespace MyMedicineApp.Behaviors
{
    /// <summary>
    /// Runs Command each time the event named EventName of the attached view fires. The behavior
    /// takes the view's binding context, so Command binds against the page's view model.
    /// </summary>
    public class EventToCommandBehavior : Behavior<View>
    {
        public static readonly BindableProperty EventNameProperty =
            BindableProperty.Create(nameof(EventName), typeof(string), typeof(EventToCommandBehavior));

        public static readonly BindableProperty CommandProperty =
            BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(EventToCommandBehavior));

        /// <summary>
        /// Both fields are set in OnAttachedTo and used to unsubscribe in OnDetachingFrom, so one
        /// instance serves one view at a time.
        /// </summary>
        private EventInfo _eventInfo;
        private Delegate _handler;

        public string EventName
        {
            get => (string)GetValue(EventNameProperty);
            set => SetValue(EventNameProperty, value);
        }

        public ICommand Command
        {
            get => (ICommand)GetValue(CommandProperty);
            set => SetValue(CommandProperty, value);
        }

        protected override void OnAttachedTo(View bindable)
        {
            base.OnAttachedTo(bindable);

            this.BindingContext = bindable.BindingContext;
            // Without this, a view model assigned after attaching would never reach the behavior's
            // bindings.
            bindable.BindingContextChanged += this.OnBindingContextChanged;

            // GetRuntimeEvent also finds public events inherited from base types. A misspelled
            // EventName fails here instead of silently doing nothing.
            this._eventInfo = bindable.GetType().GetRuntimeEvent(this.EventName)
                ?? throw new ArgumentException($"{bindable.GetType().Name} has no event {this.EventName}.");
            // CreateDelegate accepts OnEvent for any handler type whose arguments derive from
            // EventArgs, because its parameters are wider than the event's.
            this._handler = this.GetType().GetTypeInfo().GetDeclaredMethod(nameof(OnEvent))
                .CreateDelegate(this._eventInfo.EventHandlerType, this);
            this._eventInfo.AddEventHandler(bindable, this._handler);
        }

        protected override void OnDetachingFrom(View bindable)
        {
            // The null check covers an attach that threw before _eventInfo was set.
            this._eventInfo?.RemoveEventHandler(bindable, this._handler);
            bindable.BindingContextChanged -= this.OnBindingContextChanged;
            base.OnDetachingFrom(bindable);
        }

        private void OnBindingContextChanged(object sender, EventArgs e)
        {
            this.BindingContext = ((BindableObject)sender).BindingContext;
        }

        private void OnEvent(object sender, EventArgs e)
        {
            // Event arguments are dropped; the command always gets a null parameter.
            if (this.Command != null && this.Command.CanExecute(null))
            {
                this.Command.Execute(null);
            }
        }
    }
}
