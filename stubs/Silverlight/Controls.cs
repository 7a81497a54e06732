// Stand-in for the Silverlight 2 plug-in's controls: only what the game uses. It renders nothing.
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Windows.Media;

namespace System.Windows.Controls
{
    public class UIElementCollection : Collection<UIElement>
    {
        private readonly FrameworkElement owner;
        internal UIElementCollection(FrameworkElement owner) { this.owner = owner; }

        protected override void InsertItem(int index, UIElement item)
        {
            // Silverlight refuses an element that already has a parent, but this stub adds it
            // anyway and only moves its Parent to this panel.
            base.InsertItem(index, item);
            FrameworkElement.Attach(item, owner);
        }

        protected override void RemoveItem(int index)
        {
            FrameworkElement.Attach(this[index], null);
            base.RemoveItem(index);
        }
    }

    public class Panel : FrameworkElement
    {
        public Panel() { Children = new UIElementCollection(this); }
        public UIElementCollection Children { get; private set; }
        internal override IEnumerable<UIElement> LogicalChildren() { return Children; }
    }

    public class Grid : Panel { }

    public class Canvas : Panel
    {
        public static readonly DependencyProperty LeftProperty = new DependencyProperty(typeof(double));
        public static readonly DependencyProperty TopProperty = new DependencyProperty(typeof(double));
        public static readonly DependencyProperty ZIndexProperty = new DependencyProperty(typeof(int));
        public static double GetLeft(UIElement element) { return (double)(element.GetValue(LeftProperty) ?? 0.0); }
        public static double GetTop(UIElement element) { return (double)(element.GetValue(TopProperty) ?? 0.0); }
    }

    public class Control : FrameworkElement
    {
        public bool IsEnabled { get; set; } = true;
    }

    public class UserControl : Control
    {
        private UIElement content;
        public UIElement Content
        {
            get { return content; }
            set
            {
                if (content != null)
                {
                    FrameworkElement.Attach(content, null);
                }
                content = value;
                FrameworkElement.Attach(value, this);
            }
        }
        internal override IEnumerable<UIElement> LogicalChildren()
        {
            if (content != null)
            {
                yield return content;
            }
        }
    }

    public class ContentControl : Control
    {
        /// <summary>
        /// A UIElement set as Content is never loaded in this stub, unlike Silverlight, which shows
        /// and loads it as part of the control's tree.
        /// </summary>
        public object Content { get; set; }
    }

    public class Button : ContentControl
    {
        public event RoutedEventHandler Click;

        internal void RaiseClick()
        {
            Application.Guard(() => Click?.Invoke(this, new RoutedEventArgs()));
        }
    }

    public class TextBlock : FrameworkElement
    {
        public string Text { get; set; } = "";
    }

    public class TextBox : Control
    {
        public string Text { get; set; } = "";
    }

    public class Image : FrameworkElement { }

    public class DataGrid : Control
    {
        public IEnumerable ItemsSource { get; set; }
    }

    public class MediaElement : FrameworkElement
    {
        public double Volume { get; set; } = 0.5;
        public event RoutedEventHandler MediaEnded;
        public event EventHandler<ExceptionRoutedEventArgs> MediaFailed;

        public void SetSource(Stream stream)
        {
            // The stream is only checked for null and never read, unlike Silverlight, which loads
            // the media from it.
            if (stream == null)
            {
                throw new ArgumentNullException("stream");
            }
        }

        // Nothing is heard: playback ends at once, on the dispatcher.
        public void Play()
        {
            Deployment.Current.Dispatcher.BeginInvoke(() => MediaEnded?.Invoke(this, new RoutedEventArgs()));
        }
    }
}

namespace System.Windows.Media
{
    public class Transform : DependencyObject { }

    public class ScaleTransform : Transform
    {
        public double ScaleX { get; set; } = 1;
        public double ScaleY { get; set; } = 1;
    }

    public static class CompositionTarget
    {
        public static event EventHandler Rendering;

        internal static void Raise() { Application.Guard(() => Rendering?.Invoke(null, EventArgs.Empty)); }
        internal static void Clear() { Rendering = null; }
    }
}

namespace System.Windows.Media.Animation
{
    public class Storyboard : DependencyObject
    {
        /// <summary>
        /// Begin does nothing in this stub, while Silverlight starts the storyboard's animations.
        /// </summary>
        public void Begin() { }
    }
}

namespace System.Windows.Input
{
    public enum Key { None, Enter, Escape, Space, Left, Up, Right, Down }

    public class KeyEventArgs : RoutedEventArgs
    {
        internal KeyEventArgs(Key key) { Key = key; }
        public Key Key { get; private set; }
    }
    public delegate void KeyEventHandler(object sender, KeyEventArgs e);

    public class MouseButtonEventArgs : RoutedEventArgs
    {
        private readonly Point point;
        internal MouseButtonEventArgs(Point point) { this.point = point; }
        // The host clicks on the page, which sits at the plug-in's origin.
        public Point GetPosition(UIElement relativeTo) { return point; }
    }
    public delegate void MouseButtonEventHandler(object sender, MouseButtonEventArgs e);
}
