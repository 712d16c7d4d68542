// Stand-in for Xamarin.Forms (not served by the NuGet registry here): the element tree, controls,
// pages and application that QuabeLio's pages and their XAML use, written from those callers.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Threading.Tasks;
using System.Windows.Input;

namespace Xamarin.Forms
{
    public enum BindingMode { OneWay, TwoWay }

    public sealed class BindableProperty
    {
        internal object DefaultValue;

        public static BindableProperty Create(string propertyName, Type returnType, Type declaringType, object defaultValue = null, BindingMode defaultBindingMode = BindingMode.OneWay)
        {
            // Only the default value is kept; the name, types and binding mode are dropped,
            // whereas Xamarin.Forms stores them and rejects a default that does not fit the return
            // type.
            return new BindableProperty { DefaultValue = defaultValue };
        }
    }

    public abstract class BindableObject : INotifyPropertyChanged
    {
        readonly Dictionary<BindableProperty, object> values = new Dictionary<BindableProperty, object>();
        readonly List<KeyValuePair<System.Reflection.PropertyInfo, string>> bindings = new List<KeyValuePair<System.Reflection.PropertyInfo, string>>();
        object bindingContext;

        public event PropertyChangedEventHandler PropertyChanged;

        public object BindingContext
        {
            // Gives only a context set on this element; in Xamarin.Forms a child also returns the
            // context it inherits from its parent.
            get { return bindingContext; }
            set
            {
                bindingContext = value;
                ApplyBindings(value);
            }
        }

        public object GetValue(BindableProperty property)
        {
            return values.TryGetValue(property, out object value) ? value : property.DefaultValue;
        }

        public void SetValue(BindableProperty property, object value)
        {
            values[property] = value;
            // Raised on every call, with a null property name, even when the value is unchanged;
            // Xamarin.Forms raises it with the property's name and only on a change.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(null));
        }

        internal void AddBinding(System.Reflection.PropertyInfo target, string path)
        {
            bindings.Add(new KeyValuePair<System.Reflection.PropertyInfo, string>(target, path));
        }

        // The context reaches every element below that has none of its own.
        void ApplyBindings(object source)
        {
            foreach (var binding in bindings)
            {
                var property = source?.GetType().GetProperty(binding.Value);
                if (property == null)
                {
                    continue;
                }
                binding.Key.SetValue(this, property.GetValue(source));
                if (source is INotifyPropertyChanged notifier)
                {
                    notifier.PropertyChanged += (s, e) =>
                    {
                        if (e.PropertyName == binding.Value)
                        {
                            binding.Key.SetValue(this, property.GetValue(source));
                        }
                    };
                }
            }
            foreach (var child in ((this as Element)?.ChildElements ?? Enumerable.Empty<Element>()).Where(c => c.bindingContext == null))
            {
                child.ApplyBindings(source);
            }
        }
    }

    public class Element : BindableObject
    {
        internal Dictionary<string, object> NameScope;

        public string StyleId { get; set; }

        internal virtual IEnumerable<Element> ChildElements => Enumerable.Empty<Element>();

        internal static IEnumerable<Element> Only(Element child)
        {
            return child == null ? Enumerable.Empty<Element>() : new[] { child };
        }

        public T FindByName<T>(string name) where T : class
        {
            return NameScope != null && NameScope.TryGetValue(name, out object value) ? (T)value : null;
        }
    }

    public class VisualElement : Element
    {
        /// <summary>
        /// Plain properties here, so changing them raises no PropertyChanged, unlike the bindable
        /// properties of Xamarin.Forms.
        /// </summary>
        public bool IsVisible { get; set; } = true;
        public bool IsEnabled { get; set; } = true;
        public Color BackgroundColor { get; set; }
    }

    public class View : VisualElement
    {
        public Thickness Margin { get; set; }
        public LayoutOptions HorizontalOptions { get; set; }
        public LayoutOptions VerticalOptions { get; set; }
        public IList<IGestureRecognizer> GestureRecognizers { get; } = new List<IGestureRecognizer>();
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ContentPropertyAttribute : Attribute
    {
        public ContentPropertyAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }

    public abstract class Layout : View
    {
        public Thickness Padding { get; set; }
    }

    [ContentProperty("Children")]
    public abstract class Layout<T> : Layout where T : View
    {
        public IList<T> Children { get; } = new List<T>();
        internal override IEnumerable<Element> ChildElements => Children;
    }

    public class StackLayout : Layout<View>
    {
    }

    public class Grid : Layout<View>
    {
        static readonly BindableProperty RowProperty = BindableProperty.Create("Row", typeof(int), typeof(Grid), 0);
        static readonly BindableProperty ColumnProperty = BindableProperty.Create("Column", typeof(int), typeof(Grid), 0);

        public IList<RowDefinition> RowDefinitions { get; } = new List<RowDefinition>();
        public IList<ColumnDefinition> ColumnDefinitions { get; } = new List<ColumnDefinition>();

        public static void SetRow(BindableObject bindable, int value)
        {
            // A negative row is stored as given; Xamarin.Forms rejects it with an
            // ArgumentException.
            bindable.SetValue(RowProperty, value);
        }

        public static void SetColumn(BindableObject bindable, int value)
        {
            bindable.SetValue(ColumnProperty, value);
        }
    }

    public class RowDefinition
    {
        public GridLength Height { get; set; }
    }

    public class ColumnDefinition
    {
        public GridLength Width { get; set; }
    }

    [ContentProperty("Content")]
    public class ContentView : Layout
    {
        public View Content { get; set; }
        internal override IEnumerable<Element> ChildElements => Only(Content);
    }

    public class Frame : ContentView
    {
    }

    public class ScrollView : ContentView
    {
    }

    public class Label : View
    {
        public string Text { get; set; }
        public double FontSize { get; set; }
    }

    public class BoxView : View
    {
    }

    public class ActivityIndicator : View
    {
        public bool IsRunning { get; set; }
    }

    public class Button : View
    {
        public string Text { get; set; }

        public event EventHandler Clicked;

        internal void SendClicked()
        {
            Clicked?.Invoke(this, EventArgs.Empty);
        }
    }

    public class TextChangedEventArgs : EventArgs
    {
        public TextChangedEventArgs(string oldTextValue, string newTextValue)
        {
            OldTextValue = oldTextValue;
            NewTextValue = newTextValue;
        }

        public string OldTextValue { get; }
        public string NewTextValue { get; }
    }

    public class Entry : View
    {
        string text;

        public string Placeholder { get; set; }
        public bool IsPassword { get; set; }

        public string Text
        {
            get { return text; }
            set
            {
                if (text == value)
                {
                    return;
                }
                string old = text;
                text = value;
                TextChanged?.Invoke(this, new TextChangedEventArgs(old, value));
            }
        }

        public event EventHandler<TextChangedEventArgs> TextChanged;
    }

    public class CheckedChangedEventArgs : EventArgs
    {
        public CheckedChangedEventArgs(bool value)
        {
            Value = value;
        }

        public bool Value { get; }
    }

    public class CheckBox : View
    {
        bool isChecked;

        public bool IsChecked
        {
            get { return isChecked; }
            set
            {
                if (isChecked == value)
                {
                    return;
                }
                isChecked = value;
                CheckedChanged?.Invoke(this, new CheckedChangedEventArgs(value));
            }
        }

        public event EventHandler<CheckedChangedEventArgs> CheckedChanged;
    }

    public class Picker : View
    {
        public string Title { get; set; }
        public IList<string> Items { get; } = new List<string>();
        /// <summary>
        /// Any index is stored here, while Xamarin.Forms clamps it to the range -1 to Items.Count -
        /// 1; an out-of-range index, e.g. 5 with two items, makes SelectedItem null.
        /// </summary>
        public int SelectedIndex { get; set; } = -1;

        public object SelectedItem
        {
            get { return SelectedIndex >= 0 && SelectedIndex < Items.Count ? Items[SelectedIndex] : null; }
            set { SelectedIndex = Items.IndexOf(value as string); }
        }
    }

    public abstract class ImageSource
    {
        public static ImageSource FromFile(string file)
        {
            return new FileImageSource { File = file };
        }

        public static ImageSource FromStream(Func<Stream> stream)
        {
            return new StreamImageSource { Stream = stream };
        }

        public static implicit operator ImageSource(string source)
        {
            // Every string becomes a file source here; Xamarin.Forms turns an absolute URI that is
            // not a file URI into a UriImageSource.
            return FromFile(source);
        }
    }

    public sealed class FileImageSource : ImageSource
    {
        public string File { get; set; }

        public override string ToString()
        {
            return File;
        }
    }

    public sealed class StreamImageSource : ImageSource
    {
        public Func<Stream> Stream { get; set; }

        public override string ToString()
        {
            return "stream";
        }
    }

    public class Image : View
    {
        public ImageSource Source { get; set; }
    }

    public interface IGestureRecognizer
    {
    }

    public class TapGestureRecognizer : IGestureRecognizer
    {
        public ICommand Command { get; set; }

        public event EventHandler Tapped;

        internal void SendTapped(View sender)
        {
            // The command runs with null and without a CanExecute check; Xamarin.Forms passes
            // CommandParameter and runs the command only when CanExecute allows it.
            Command?.Execute(null);
            Tapped?.Invoke(sender, EventArgs.Empty);
        }
    }

    public sealed class Command : ICommand
    {
        readonly Action execute;

        public Command(Action execute)
        {
            this.execute = execute;
        }

        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public void Execute(object parameter)
        {
            execute();
        }
    }

    public abstract class Cell : Element
    {
    }

    [ContentProperty("View")]
    public class ViewCell : Cell
    {
        public View View { get; set; }
        internal override IEnumerable<Element> ChildElements => Only(View);
    }

    public abstract class TableSectionBase<T> : Element where T : Element
    {
        readonly List<T> items = new List<T>();

        internal override IEnumerable<Element> ChildElements => items;

        public void Add(T item)
        {
            items.Add(item);
        }

        public void Clear()
        {
            items.Clear();
        }
    }

    public sealed class TableSection : TableSectionBase<Cell>
    {
    }

    public sealed class TableRoot : TableSectionBase<TableSection>
    {
    }

    [ContentProperty("Root")]
    public class TableView : View
    {
        public TableRoot Root { get; set; }
        internal override IEnumerable<Element> ChildElements => Only(Root);
    }

    public interface INavigation
    {
        Task PushAsync(Page page);
    }

    public class Page : VisualElement
    {
        public string Title { get; set; }

        /// <summary>
        /// Only a NavigationPage returns itself here; on any other page Navigation is null, so
        /// Navigation.PushAsync throws NullReferenceException, whereas in Xamarin.Forms every page
        /// has a Navigation that pushes onto the NavigationPage holding it.
        /// </summary>
        public INavigation Navigation => this as INavigation;

        public Task DisplayAlert(string title, string message, string cancel)
        {
            return Forms.Platform.Alert(title, message, null, cancel);
        }

        public Task<bool> DisplayAlert(string title, string message, string accept, string cancel)
        {
            return Forms.Platform.Alert(title, message, accept, cancel);
        }
    }

    [ContentProperty("Content")]
    public class ContentPage : Page
    {
        public View Content { get; set; }
        internal override IEnumerable<Element> ChildElements => Only(Content);
    }

    public class NavigationPage : Page, INavigation
    {
        readonly Stack<Page> pages = new Stack<Page>();

        public NavigationPage(Page root)
        {
            pages.Push(root);
        }

        public Page CurrentPage => pages.Peek();
        internal override IEnumerable<Element> ChildElements => new Element[] { CurrentPage };

        public Task PushAsync(Page page)
        {
            pages.Push(page);
            return Task.CompletedTask;
        }
    }

    public class FlyoutPage : Page
    {
        public Page Detail { get; set; }
        internal override IEnumerable<Element> ChildElements => Only(Detail);
    }

    public class Application : Element
    {
        IDictionary<string, object> properties;

        public Application()
        {
            Current = this;
        }

        public static Application Current { get; set; }

        public Page MainPage { get; set; }

        // Kept in a file of the app's own folder: read on first use, written when the app goes to sleep.
        public IDictionary<string, object> Properties
        {
            get
            {
                if (properties == null)
                {
                    properties = File.Exists(PropertiesPath)
                        ? LoadProperties()
                        : new Dictionary<string, object>();
                }
                return properties;
            }
        }

        static string PropertiesPath => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "PropertyStore.forms");

        static DataContractSerializer Serializer => new DataContractSerializer(typeof(Dictionary<string, object>));

        static IDictionary<string, object> LoadProperties()
        {
            using (var file = File.OpenRead(PropertiesPath))
            {
                return (Dictionary<string, object>)Serializer.ReadObject(file);
            }
        }

        internal void SaveProperties()
        {
            if (properties == null)
            {
                return;
            }
            using (var file = File.Create(PropertiesPath))
            {
                Serializer.WriteObject(file, new Dictionary<string, object>(properties));
            }
        }
    }

    public static class Device
    {
        public static void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            Forms.Platform.StartTimer(interval, callback);
        }
    }

    public struct Color
    {
        public Color(double r, double g, double b, double a)
        {
            R = r;
            G = g;
            B = b;
            A = a;
        }

        public double R { get; }
        public double G { get; }
        public double B { get; }
        public double A { get; }

        public static readonly Color White = new Color(1, 1, 1, 1);
        public static readonly Color Transparent = new Color(1, 1, 1, 0);

        // #RRGGBB or #AARRGGBB
        public static Color FromHex(string hex)
        {
            // Only six or eight hex digits are read correctly, while Xamarin.Forms also accepts
            // #RGB and #ARGB; here "#FFF" is 0xFFF, giving red 0, green 15/255 and blue 1 rather
            // than white.
            uint value = uint.Parse(hex.TrimStart('#'), NumberStyles.HexNumber, CultureInfo.InvariantCulture);
            double a = hex.Length > 7 ? (value >> 24) / 255.0 : 1;
            return new Color(((value >> 16) & 0xFF) / 255.0, ((value >> 8) & 0xFF) / 255.0, (value & 0xFF) / 255.0, a);
        }

        internal static Color Parse(string text)
        {
            return FromHex(text);
        }
    }

    public struct Thickness
    {
        public Thickness(double uniformSize) : this(uniformSize, uniformSize, uniformSize, uniformSize)
        {
        }

        public Thickness(double left, double top, double right, double bottom)
        {
            Left = left;
            Top = top;
            Right = right;
            Bottom = bottom;
        }

        public double Left { get; }
        public double Top { get; }
        public double Right { get; }
        public double Bottom { get; }

        // "10", "10,20" (horizontal, vertical) or "left,top,right,bottom"
        internal static Thickness Parse(string text)
        {
            double[] n = text.Split(',').Select(p => double.Parse(p, CultureInfo.InvariantCulture)).ToArray();
            return n.Length == 1 ? new Thickness(n[0])
                : n.Length == 2 ? new Thickness(n[0], n[1], n[0], n[1])
                : new Thickness(n[0], n[1], n[2], n[3]);
        }
    }

    public enum LayoutAlignment { Start, Center, End, Fill }

    public struct LayoutOptions
    {
        public LayoutOptions(LayoutAlignment alignment, bool expands)
        {
            Alignment = alignment;
            Expands = expands;
        }

        public LayoutAlignment Alignment { get; }
        public bool Expands { get; }

        public static readonly LayoutOptions Start = new LayoutOptions(LayoutAlignment.Start, false);
        public static readonly LayoutOptions Center = new LayoutOptions(LayoutAlignment.Center, false);
        public static readonly LayoutOptions End = new LayoutOptions(LayoutAlignment.End, false);
        public static readonly LayoutOptions CenterAndExpand = new LayoutOptions(LayoutAlignment.Center, true);
        public static readonly LayoutOptions FillAndExpand = new LayoutOptions(LayoutAlignment.Fill, true);
    }

    public enum GridUnitType { Absolute, Star, Auto }

    public struct GridLength
    {
        public GridLength(double value, GridUnitType type)
        {
            Value = value;
            GridUnitType = type;
        }

        public double Value { get; }
        public GridUnitType GridUnitType { get; }

        public static readonly GridLength Star = new GridLength(1, GridUnitType.Star);
        public static readonly GridLength Auto = new GridLength(1, GridUnitType.Auto);

        // "70", "*" or "2*"
        internal static GridLength Parse(string text)
        {
            // Xamarin.Forms also accepts "Auto"; here it reaches double.Parse and throws
            // FormatException.
            if (!text.EndsWith("*"))
            {
                return new GridLength(double.Parse(text, CultureInfo.InvariantCulture), GridUnitType.Absolute);
            }
            return new GridLength(text == "*" ? 1 : double.Parse(text.TrimEnd('*'), CultureInfo.InvariantCulture), GridUnitType.Star);
        }
    }
}

namespace Xamarin.Forms.Maps
{
    /// <summary>
    /// Position carries no coordinates in this stub, unlike Xamarin.Forms.Maps, where it holds a
    /// latitude and a longitude.
    /// </summary>
    public struct Position
    {
    }

    public class Pin
    {
    }

    public class Map : View
    {
        public bool IsShowingUser { get; set; }
    }
}
