// Stand-in for Microsoft.Xaml.Behaviors.Wpf (not served by the package feed): not its code.
// Only what the project's XAML and preloader use: attached triggers that run actions on an event.
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.microsoft.com/xaml/behaviors", "Microsoft.Xaml.Behaviors")]
[assembly: XmlnsDefinition("http://schemas.microsoft.com/xaml/behaviors", "Microsoft.Xaml.Behaviors.Media")]

namespace Microsoft.Xaml.Behaviors
{
    public static class Interaction
    {
        private static readonly DependencyProperty TriggersProperty =
            DependencyProperty.RegisterAttached("ShadowTriggers", typeof(TriggerCollection), typeof(Interaction));

        /// <summary>
        /// The triggers of an element; XAML adds to this collection, which is created on first use.
        /// </summary>
        public static TriggerCollection GetTriggers(DependencyObject obj)
        {
            var triggers = (TriggerCollection)obj.GetValue(TriggersProperty);
            if (triggers == null)
            {
                triggers = new TriggerCollection(obj);
                obj.SetValue(TriggersProperty, triggers);
            }
            return triggers;
        }
    }

    /// <summary>Attaches each added trigger to the element that owns the collection.</summary>
    public class TriggerCollection : Collection<EventTrigger>
    {
        private readonly DependencyObject _associatedObject;

        internal TriggerCollection(DependencyObject associatedObject)
        {
            _associatedObject = associatedObject;
        }

        protected override void InsertItem(int index, EventTrigger item)
        {
            base.InsertItem(index, item);
            item.Attach(_associatedObject);
        }
    }

    /// <summary>Runs its actions each time the element raises the event named EventName.</summary>
    public class EventTrigger
    {
        public string EventName { get; set; }

        public Collection<TriggerAction> Actions { get; } = new Collection<TriggerAction>();

        internal void Attach(object associatedObject)
        {
            var eventInfo = associatedObject.GetType().GetEvent(EventName);
            eventInfo.AddEventHandler(associatedObject,
                Delegate.CreateDelegate(eventInfo.EventHandlerType, this, nameof(OnEvent)));
        }

        private void OnEvent(object sender, EventArgs e)
        {
            foreach (var action in Actions)
            {
                action.Invoke(e);
            }
        }
    }

    public abstract class TriggerAction
    {
        protected internal abstract void Invoke(object parameter);
    }
}
