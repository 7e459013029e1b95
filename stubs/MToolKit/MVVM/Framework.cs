// Stand-in for the maker's MToolKit.MVVM library: view-model base classes, a delegate command, an event-to-command
// attached property for the views, and a container that makes each view model once.
using System;
using System.Collections.Concurrent;
using System.Collections.Specialized;
using System.Linq;
using Expression = System.Linq.Expressions.Expression;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;

namespace MToolKit.MVVM.Framework
{
    public abstract class ObservableObject : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>Raises every time, whether or not the value changed.</summary>
        protected void RaisePropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }

    public abstract class BaseViewModel : ObservableObject
    {
        private string title;

        /// <summary>Runs the three set-up steps, so every command exists before a view binds to it.</summary>
        protected BaseViewModel()
        {
            InitializedAttribute();
            InitializedCommand();
            RegisterLanguageHandle();
        }

        public string Title
        {
            get { return title; }
            set { title = value; RaisePropertyChanged("Title"); }
        }

        protected abstract void InitializedAttribute();

        protected abstract void InitializedCommand();

        protected abstract void RegisterLanguageHandle();
    }

    public class DelegateCommand<T> : ICommand
    {
        private readonly Action<T> execute;

        public DelegateCommand(Action<T> execute)
        {
            this.execute = execute;
        }

        public event EventHandler CanExecuteChanged
        {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        public bool CanExecute(object parameter) => true;

        public void Execute(object parameter) => execute((T)parameter);
    }

    /// <summary>What an event sends to its command: the sender, the event's arguments and the CommandParameter.</summary>
    public class EventCommandParameter
    {
        public EventCommandParameter(object sender, EventArgs eventArgs, object parameter)
        {
            Sender = sender;
            EventArgs = eventArgs;
            Parameter = parameter;
        }

        public object Sender { get; }
        public EventArgs EventArgs { get; }
        public object Parameter { get; }
    }

    /// <summary>
    /// Runs a command when an event of the element is raised, with an EventCommandParameter, or with the event's own
    /// arguments when PassEventArgs is true. One event: &lt;Grid fw:EventCommand.Event="SizeChanged"
    /// fw:EventCommand.Command="{Binding X}"/&gt;; several: &lt;fw:EventCommand.Bindings&gt;&lt;fw:EventBinding
    /// Event="..." Command="..."/&gt;...&lt;/fw:EventCommand.Bindings&gt;. A routed event (such as ScrollChanged) is
    /// also heard when it comes up from a child.
    /// </summary>
    public static class EventCommand
    {
        public static readonly DependencyProperty CommandProperty = DependencyProperty.RegisterAttached("Command", typeof(ICommand), typeof(EventCommand));
        public static readonly DependencyProperty CommandParameterProperty = DependencyProperty.RegisterAttached("CommandParameter", typeof(object), typeof(EventCommand));
        public static readonly DependencyProperty PassEventArgsProperty = DependencyProperty.RegisterAttached("PassEventArgs", typeof(bool), typeof(EventCommand));
        public static readonly DependencyProperty EventProperty = DependencyProperty.RegisterAttached("Event", typeof(string), typeof(EventCommand), new PropertyMetadata(null, OnEventChanged));
        private static readonly DependencyProperty BindingsProperty = DependencyProperty.RegisterAttached("ShadowBindings", typeof(EventBindingCollection), typeof(EventCommand));

        public static ICommand GetCommand(DependencyObject d) => (ICommand)d.GetValue(CommandProperty);
        public static void SetCommand(DependencyObject d, ICommand value) => d.SetValue(CommandProperty, value);
        public static object GetCommandParameter(DependencyObject d) => d.GetValue(CommandParameterProperty);
        public static void SetCommandParameter(DependencyObject d, object value) => d.SetValue(CommandParameterProperty, value);
        public static bool GetPassEventArgs(DependencyObject d) => (bool)d.GetValue(PassEventArgsProperty);
        public static void SetPassEventArgs(DependencyObject d, bool value) => d.SetValue(PassEventArgsProperty, value);
        public static string GetEvent(DependencyObject d) => (string)d.GetValue(EventProperty);
        public static void SetEvent(DependencyObject d, string value) => d.SetValue(EventProperty, value);

        public static EventBindingCollection GetBindings(DependencyObject d)
        {
            var bindings = (EventBindingCollection)d.GetValue(BindingsProperty);
            if (bindings == null)
            {
                bindings = new EventBindingCollection();
                d.SetValue(BindingsProperty, bindings);
                ((INotifyCollectionChanged)bindings).CollectionChanged += (s, e) =>
                {
                    foreach (EventBinding binding in e.NewItems ?? new EventBinding[0])
                        Hook(d, binding.Event, binding.Raise);
                };
            }
            return bindings;
        }

        private static void OnEventChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            Hook(d, (string)e.NewValue, (sender, args) => Execute(GetCommand(d), GetPassEventArgs(d), GetCommandParameter(d), sender, args));
        }

        /// <summary>Adds a handler of the event's own delegate type that hands its sender and arguments to raise.</summary>
        private static void Hook(DependencyObject d, string name, Action<object, object> raise)
        {
            Type handlerType;
            Action<Delegate> add;
            var info = d.GetType().GetEvent(name ?? "");
            if (info != null)
            {
                handlerType = info.EventHandlerType;
                add = handler => info.AddEventHandler(d, handler);
            }
            else
            {
                var routed = EventManager.GetRoutedEvents().FirstOrDefault(r => r.Name == name);
                var element = d as UIElement;
                if (routed == null || element == null) return;
                handlerType = routed.HandlerType;
                add = handler => element.AddHandler(routed, handler);
            }
            var parameters = handlerType.GetMethod("Invoke").GetParameters().Select(p => Expression.Parameter(p.ParameterType)).ToArray();
            var body = Expression.Invoke(Expression.Constant(raise),
                Expression.Convert(parameters[0], typeof(object)), Expression.Convert(parameters[1], typeof(object)));
            add(Expression.Lambda(handlerType, body, parameters).Compile());
        }

        internal static void Execute(ICommand command, bool passEventArgs, object commandParameter, object sender, object args)
        {
            object parameter = passEventArgs ? args : new EventCommandParameter(sender, args as EventArgs, commandParameter);
            if (command != null && command.CanExecute(parameter)) command.Execute(parameter);
        }
    }

    /// <summary>One event of the element and the command it runs, inside EventCommand.Bindings.</summary>
    public class EventBinding : Freezable
    {
        public static readonly DependencyProperty EventProperty = DependencyProperty.Register("Event", typeof(string), typeof(EventBinding));
        public static readonly DependencyProperty CommandProperty = DependencyProperty.Register("Command", typeof(ICommand), typeof(EventBinding));
        public static readonly DependencyProperty CommandParameterProperty = DependencyProperty.Register("CommandParameter", typeof(object), typeof(EventBinding));
        public static readonly DependencyProperty PassEventArgsProperty = DependencyProperty.Register("PassEventArgs", typeof(bool), typeof(EventBinding));

        public string Event { get { return (string)GetValue(EventProperty); } set { SetValue(EventProperty, value); } }
        public ICommand Command { get { return (ICommand)GetValue(CommandProperty); } set { SetValue(CommandProperty, value); } }
        public object CommandParameter { get { return GetValue(CommandParameterProperty); } set { SetValue(CommandParameterProperty, value); } }
        public bool PassEventArgs { get { return (bool)GetValue(PassEventArgsProperty); } set { SetValue(PassEventArgsProperty, value); } }

        public void Raise(object sender, object args)
        {
            EventCommand.Execute(Command, PassEventArgs, CommandParameter, sender, args);
        }

        protected override Freezable CreateInstanceCore() => new EventBinding();
    }

    public class EventBindingCollection : FreezableCollection<EventBinding>
    {
        protected override Freezable CreateInstanceCore() => new EventBindingCollection();
    }

    /// <summary>Nothing registers view models: each is made on first use and the same instance is given after.</summary>
    public static class IocContainer
    {
        private static readonly ConcurrentDictionary<string, object> instances = new ConcurrentDictionary<string, object>();

        public static T Resolve<T>(string name)
        {
            return (T)instances.GetOrAdd(name, _ => Activator.CreateInstance<T>());
        }
    }
}
