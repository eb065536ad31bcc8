// Stand-in for Xamarin.Forms (bindings): BindableObject, BindableProperty, Binding from the
// BindingContext (updated on PropertyChanged, written back to a public setter), and Command.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Windows.Input;

namespace Xamarin.Forms
{
    public class BindableObject : INotifyPropertyChanged
    {
        readonly Dictionary<BindableProperty, object> values = new Dictionary<BindableProperty, object>();
        readonly Dictionary<BindableProperty, BindingExpression> bindings = new Dictionary<BindableProperty, BindingExpression>();
        object bindingContext;
        bool ownContext;

        public event PropertyChangedEventHandler PropertyChanged;

        public object BindingContext
        {
            get => bindingContext;
            set
            {
                ownContext = true;
                ChangeContext(value);
            }
        }

        internal virtual IEnumerable<BindableObject> LogicalChildren => Enumerable.Empty<BindableObject>();

        internal void InheritContext(object context)
        {
            if (!ownContext)
                ChangeContext(context);
        }

        void ChangeContext(object context)
        {
            if (ReferenceEquals(bindingContext, context))
                return;
            bindingContext = context;
            foreach (var binding in bindings.Values.ToList())
                binding.Attach(context);
            foreach (var child in LogicalChildren)
                child.InheritContext(context);
            // Xamarin.Forms also calls OnBindingContextChanged and raises BindingContextChanged
            // here; this stub has neither and gives only the PropertyChanged notice.
            OnPropertyChanged(nameof(BindingContext));
        }

        public object GetValue(BindableProperty property) =>
            values.TryGetValue(property, out var value) ? value : property.DefaultValue;

        public void SetValue(BindableProperty property, object value)
        {
            if (Equals(GetValue(property), value))
                return;
            values[property] = value;
            OnPropertyChanged(property.PropertyName);
            // This stub writes every change back to the source whenever the source property has a
            // public setter, whatever the binding; in Xamarin.Forms a target change reaches the
            // source only when the binding's effective mode is TwoWay or OneWayToSource.
            if (bindings.TryGetValue(property, out var binding))
                binding.WriteBack(value);
        }

        public void SetBinding(BindableProperty targetProperty, Binding binding)
        {
            if (bindings.Remove(targetProperty, out var old))
                old.Detach();
            var expression = new BindingExpression(this, targetProperty, binding);
            bindings[targetProperty] = expression;
            expression.Attach(bindingContext);
        }

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null) =>
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }

    public sealed class BindableProperty
    {
        BindableProperty(string propertyName, Type returnType, object defaultValue)
        {
            PropertyName = propertyName;
            ReturnType = returnType;
            DefaultValue = defaultValue;
        }

        public string PropertyName { get; }

        public Type ReturnType { get; }

        public object DefaultValue { get; }

        public static BindableProperty Create(string propertyName, Type returnType, Type declaringType, object defaultValue = null) =>
            new BindableProperty(propertyName, returnType, defaultValue ?? (returnType.IsValueType ? Activator.CreateInstance(returnType) : null));

        /// <summary>Converts a value (a bound value or a XAML attribute's text) to the given type where it can.</summary>
        internal static bool TryConvert(object value, Type type, out object result)
        {
            type = Nullable.GetUnderlyingType(type) ?? type;
            result = value;
            if (value == null || type.IsInstanceOfType(value))
                return true;
            if (type == typeof(string))
            {
                result = Convert.ToString(value, CultureInfo.InvariantCulture);
                return true;
            }
            if (type.IsEnum && value is string text)
                return Enum.TryParse(type, text, true, out result);
            try
            {
                result = Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
                return true;
            }
            catch (Exception e) when (e is FormatException || e is InvalidCastException || e is OverflowException)
            {
                return false;
            }
        }

        /// <summary>The public instance property of that name, the most derived one first.</summary>
        internal static PropertyInfo FindProperty(Type type, string name)
        {
            for (; type != null; type = type.BaseType)
            {
                var property = type.GetProperty(name, BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
                if (property != null)
                    return property;
            }
            return null;
        }
    }

    /// <summary>
    /// Only a Path is held: Xamarin's Binding also carries Mode, Source, Converter and
    /// StringFormat, none of which this stub reads.
    /// </summary>
    public sealed class Binding
    {
        public Binding() { }

        public Binding(string path)
        {
            Path = path;
        }

        public string Path { get; set; }
    }

    /// <summary>One binding applied to one target property; the path is one property name of the source, or empty for the source itself.</summary>
    sealed class BindingExpression
    {
        readonly BindableObject target;
        readonly BindableProperty property;
        readonly string path;
        object source;
        INotifyPropertyChanged watched;
        bool busy;

        public BindingExpression(BindableObject target, BindableProperty property, Binding binding)
        {
            this.target = target;
            this.property = property;
            path = (binding.Path ?? "").Trim().TrimStart('.');
        }

        PropertyInfo Member => path.Length == 0 || source == null ? null : BindableProperty.FindProperty(source.GetType(), path);

        public void Attach(object context)
        {
            Detach();
            source = context;
            watched = source as INotifyPropertyChanged;
            if (watched != null)
                watched.PropertyChanged += OnSourceChanged;
            Read();
        }

        public void Detach()
        {
            if (watched != null)
                watched.PropertyChanged -= OnSourceChanged;
            watched = null;
        }

        void OnSourceChanged(object sender, PropertyChangedEventArgs e)
        {
            if (string.IsNullOrEmpty(e.PropertyName) || e.PropertyName == path)
                Read();
        }

        void Read()
        {
            var member = Member;
            if (busy || source == null || (path.Length > 0 && member?.GetMethod?.IsPublic != true))
                return;
            var value = member == null ? source : member.GetValue(source);
            if (BindableProperty.TryConvert(value, property.ReturnType, out value))
                Guarded(() => target.SetValue(property, value));
        }

        public void WriteBack(object value)
        {
            var member = Member;
            if (!busy && member?.SetMethod?.IsPublic == true && BindableProperty.TryConvert(value, member.PropertyType, out value))
                Guarded(() => member.SetValue(source, value));
        }

        void Guarded(Action action)
        {
            busy = true;
            try
            {
                action();
            }
            finally
            {
                busy = false;
            }
        }
    }

    public class Command : ICommand
    {
        readonly Action<object> execute;

        public Command(Action execute) : this(_ => execute()) { }

        public Command(Action<object> execute)
        {
            this.execute = execute ?? throw new ArgumentNullException(nameof(execute));
        }

        public event EventHandler CanExecuteChanged;

        /// <summary>
        /// This always returns true, and CanExecuteChanged is never raised; Xamarin's Command can
        /// take a canExecute function and raises that event from ChangeCanExecute.
        /// </summary>
        public bool CanExecute(object parameter) => true;

        public void Execute(object parameter) => execute(parameter);
    }
}
