// Stand-in for Xamarin.Forms (views): the elements the XAML files use, without rendering:
// layouts holding children, Label, Button (SendClicked runs its Command), Slider, Picker, WebView.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;

namespace Xamarin.Forms
{
    public class View : Element { }

    public class Layout : View
    {
        public Layout()
        {
            Children = new ChildList(this);
        }

        public IList<View> Children { get; }

        internal override IEnumerable<BindableObject> LogicalChildren => Children;

        sealed class ChildList : Collection<View>
        {
            readonly Layout owner;

            public ChildList(Layout owner)
            {
                this.owner = owner;
            }

            protected override void InsertItem(int index, View item)
            {
                base.InsertItem(index, item);
                item.InheritContext(owner.BindingContext);
            }
        }
    }

    public class StackLayout : Layout { }

    /// <summary>Rows and columns are not laid out.</summary>
    public class Grid : Layout { }

    public class Label : View
    {
        public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(Label));

        public string Text
        {
            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }
    }

    public class Button : View
    {
        public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(Button));
        public static readonly BindableProperty CommandProperty = BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(Button));
        public static readonly BindableProperty CommandParameterProperty = BindableProperty.Create(nameof(CommandParameter), typeof(object), typeof(Button));

        public event EventHandler Clicked;

        public string Text
        {
            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }

        public ICommand Command
        {
            get => (ICommand)GetValue(CommandProperty);
            set => SetValue(CommandProperty, value);
        }

        public object CommandParameter
        {
            get => GetValue(CommandParameterProperty);
            set => SetValue(CommandParameterProperty, value);
        }

        /// <summary>A click: the Clicked handlers, then the Command.</summary>
        public void SendClicked()
        {
            Clicked?.Invoke(this, EventArgs.Empty);
            if (Command?.CanExecute(CommandParameter) == true)
                Command.Execute(CommandParameter);
        }
    }

    /// <summary>
    /// The body is empty: Xamarin's Slider has Minimum, Maximum and Value properties, so XAML that
    /// sets them on a Slider does nothing here.
    /// </summary>
    public class Slider : View { }

    public class Picker : View
    {
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(nameof(ItemsSource), typeof(IList), typeof(Picker));
        public static readonly BindableProperty SelectedItemProperty = BindableProperty.Create(nameof(SelectedItem), typeof(object), typeof(Picker));

        public IList ItemsSource
        {
            get => (IList)GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        public object SelectedItem
        {
            get => GetValue(SelectedItemProperty);
            set => SetValue(SelectedItemProperty, value);
        }

        /// <summary>The item's member shown for it; without one, the item itself.</summary>
        public Binding ItemDisplayBinding { get; set; }

        internal string DisplayOf(object item)
        {
            var member = string.IsNullOrEmpty(ItemDisplayBinding?.Path) ? null : BindableProperty.FindProperty(item.GetType(), ItemDisplayBinding.Path);
            return Convert.ToString(member == null ? item : member.GetValue(item));
        }
    }

    /// <summary>Shows nothing; Source is the address it would show.</summary>
    public class WebView : View
    {
        /// <summary>
        /// Source is a string here; in Xamarin.Forms it is a WebViewSource, which a string converts
        /// to implicitly.
        /// </summary>
        public static readonly BindableProperty SourceProperty = BindableProperty.Create(nameof(Source), typeof(string), typeof(WebView));

        public string Source
        {
            get => (string)GetValue(SourceProperty);
            set => SetValue(SourceProperty, value);
        }
    }
}
