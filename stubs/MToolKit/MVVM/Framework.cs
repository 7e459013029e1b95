// Stand-in for the maker's MToolKit.MVVM library: view-model base classes, a delegate command, an event-to-command
// attached property for the views, and a container that makes each view model once.
using System;
using System.Collections.Concurrent;
using System.ComponentModel;
using System.Reflection;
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
    /// Runs a command when an event of the element is raised, with an EventCommandParameter:
    /// &lt;Grid fw:EventCommand.Event="SizeChanged" fw:EventCommand.Command="{Binding X}" fw:EventCommand.CommandParameter="..."/&gt;.
    /// </summary>
    public static class EventCommand
    {
        public static readonly DependencyProperty CommandProperty = DependencyProperty.RegisterAttached("Command", typeof(ICommand), typeof(EventCommand));
        public static readonly DependencyProperty CommandParameterProperty = DependencyProperty.RegisterAttached("CommandParameter", typeof(object), typeof(EventCommand));
        public static readonly DependencyProperty EventProperty = DependencyProperty.RegisterAttached("Event", typeof(string), typeof(EventCommand), new PropertyMetadata(null, OnEventChanged));

        public static ICommand GetCommand(DependencyObject d) => (ICommand)d.GetValue(CommandProperty);
        public static void SetCommand(DependencyObject d, ICommand value) => d.SetValue(CommandProperty, value);
        public static object GetCommandParameter(DependencyObject d) => d.GetValue(CommandParameterProperty);
        public static void SetCommandParameter(DependencyObject d, object value) => d.SetValue(CommandParameterProperty, value);
        public static string GetEvent(DependencyObject d) => (string)d.GetValue(EventProperty);
        public static void SetEvent(DependencyObject d, string value) => d.SetValue(EventProperty, value);

        private static readonly MethodInfo RaiseMethod = typeof(EventCommand).GetMethod(nameof(Raise), BindingFlags.NonPublic | BindingFlags.Static);

        private static void OnEventChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var info = d.GetType().GetEvent((string)e.NewValue);
            if (info == null) return;
            var handler = Delegate.CreateDelegate(info.EventHandlerType, d, RaiseMethod);
            info.AddEventHandler(d, handler);
        }

        private static void Raise(DependencyObject element, object sender, EventArgs args)
        {
            var parameter = new EventCommandParameter(sender, args, GetCommandParameter(element));
            var command = GetCommand(element);
            if (command != null && command.CanExecute(parameter)) command.Execute(parameter);
        }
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
