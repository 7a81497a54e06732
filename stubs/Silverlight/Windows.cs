// Stand-in for the Silverlight 2 plug-in's System.Windows types: only what the game uses. It renders nothing.
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Threading;

namespace System.Windows
{
    public struct Point
    {
        public Point(double x, double y) : this() { X = x; Y = y; }
        public double X { get; set; }
        public double Y { get; set; }
    }

    public enum Visibility { Visible, Collapsed }

    public class DependencyProperty
    {
        internal readonly Type PropertyType;
        internal DependencyProperty(Type propertyType) { PropertyType = propertyType; }
    }

    public class DependencyObject
    {
        private readonly Dictionary<DependencyProperty, object> values = new Dictionary<DependencyProperty, object>();
        public void SetValue(DependencyProperty dp, object value) { values[dp] = value; }
        /// <summary>
        /// An unset property gives null in this stub, unlike Silverlight, which gives the
        /// property's default value; Canvas.GetLeft and GetTop make up 0.0 for that case.
        /// </summary>
        public object GetValue(DependencyProperty dp) { return values.TryGetValue(dp, out object v) ? v : null; }
    }

    public class RoutedEventArgs : EventArgs { }
    public delegate void RoutedEventHandler(object sender, RoutedEventArgs e);
    public class ExceptionRoutedEventArgs : RoutedEventArgs { }

    public class UIElement : DependencyObject
    {
        public Visibility Visibility { get; set; }
        public Transform RenderTransform { get; set; }
        public event Input.MouseButtonEventHandler MouseLeftButtonDown;
        public event Input.KeyEventHandler KeyDown;
        public event Input.KeyEventHandler KeyUp;

        internal void RaiseMouseLeftButtonDown(Point point)
        {
            Application.Guard(() => MouseLeftButtonDown?.Invoke(this, new Input.MouseButtonEventArgs(point)));
        }
    }

    public class FrameworkElement : UIElement
    {
        internal Dictionary<string, object> names;
        private bool loaded;

        public FrameworkElement() { Width = double.NaN; Height = double.NaN; }
        public double Width { get; set; }
        public double Height { get; set; }
        public string Name { get; set; }
        public FrameworkElement Parent { get; private set; }
        public event RoutedEventHandler Loaded;

        public object FindName(string name)
        {
            for (FrameworkElement e = this; e != null; e = e.Parent)
            {
                if (e.names != null)
                {
                    return e.names.TryGetValue(name, out object found) ? found : null;
                }
            }
            return null;
        }

        internal virtual IEnumerable<UIElement> LogicalChildren() { yield break; }

        // Sets Parent; Loaded follows once the element is under Application.RootVisual.
        internal static void Attach(UIElement child, FrameworkElement parent)
        {
            if (child is FrameworkElement element)
            {
                element.Parent = parent;
                if (parent != null && parent.IsLive)
                {
                    element.RaiseLoaded();
                }
            }
        }

        private bool IsLive
        {
            get { return Application.Current != null && (Application.Current.RootVisual == this || (Parent != null && Parent.IsLive)); }
        }

        internal void RaiseLoaded()
        {
            if (!loaded)
            {
                loaded = true;
                Loaded?.Invoke(this, new RoutedEventArgs());
            }
            foreach (UIElement child in LogicalChildren())
            {
                (child as FrameworkElement)?.RaiseLoaded();
            }
        }
    }

    public class StartupEventArgs : EventArgs { }
    public delegate void StartupEventHandler(object sender, StartupEventArgs e);

    public class ApplicationUnhandledExceptionEventArgs : EventArgs
    {
        public ApplicationUnhandledExceptionEventArgs(Exception ex, bool handled) { ExceptionObject = ex; Handled = handled; }
        public Exception ExceptionObject { get; set; }
        public bool Handled { get; set; }
    }

    public class Application
    {
        private UIElement rootVisual;

        public Application()
        {
            Current = this;
            CompositionTarget.Clear();
            Host = new SilverlightHost();
        }

        public static Application Current { get; private set; }
        public SilverlightHost Host { get; private set; }
        public event StartupEventHandler Startup;
        public event EventHandler Exit;
        public event EventHandler<ApplicationUnhandledExceptionEventArgs> UnhandledException;

        public UIElement RootVisual
        {
            get { return rootVisual; }
            set
            {
                rootVisual = value;
                (value as FrameworkElement)?.RaiseLoaded();
            }
        }

        public static void LoadComponent(object component, Uri resourceLocator)
        {
            XamlLoader.Load(component, resourceLocator);
        }

        internal void Start() { Guard(() => Startup?.Invoke(this, new StartupEventArgs())); }
        internal void Stop() { Guard(() => Exit?.Invoke(this, EventArgs.Empty)); }

        // What the plug-in does with an exception from an event handler or a frame.
        internal static void Guard(Action action)
        {
            try
            {
                action();
            }
            catch (Exception ex)
            {
                var args = new ApplicationUnhandledExceptionEventArgs(ex, false);
                Current?.UnhandledException?.Invoke(Current, args);
                if (!args.Handled)
                {
                    throw;
                }
            }
        }
    }

    public class Deployment : DependencyObject
    {
        private static readonly Deployment current = new Deployment();
        public static Deployment Current { get { return current; } }
        public Dispatcher Dispatcher { get; } = new Dispatcher();
    }

    public enum MessageBoxResult { OK }

    public static class MessageBox
    {
        /// <summary>
        /// The text is printed and OK comes back at once, where Silverlight shows a modal box and
        /// waits for the user.
        /// </summary>
        public static MessageBoxResult Show(string messageBoxText)
        {
            Console.WriteLine("MessageBox: " + messageBoxText);
            return MessageBoxResult.OK;
        }
    }
}

namespace System.Windows.Interop
{
    public class Settings
    {
        public int MaxFrameRate { get; set; } = 60;
    }

    public class SilverlightHost
    {
        public Settings Settings { get; } = new Settings();
        public Uri Source { get; internal set; }
    }
}

namespace System.Windows.Threading
{
    public class Dispatcher
    {
        private readonly Queue<Action> work = new Queue<Action>();
        internal readonly SynchronizationContext Context;

        public Dispatcher() { Context = new DispatcherSynchronizationContext(this); }

        public void BeginInvoke(Action a)
        {
            // Queued actions wait here until the host calls Run, and nothing is returned, whereas
            // Silverlight runs them on its UI thread by itself and returns a DispatcherOperation.
            lock (work) { work.Enqueue(a); }
        }

        // The host runs what was posted so far, on its own thread.
        internal void Run()
        {
            int count;
            lock (work) { count = work.Count; }
            for (int i = 0; i < count; i++)
            {
                Action a;
                lock (work) { a = work.Dequeue(); }
                Application.Guard(a);
            }
        }
    }

    public class DispatcherSynchronizationContext : SynchronizationContext
    {
        private readonly Dispatcher dispatcher;
        public DispatcherSynchronizationContext(Dispatcher dispatcher) { this.dispatcher = dispatcher; }
        public override void Post(SendOrPostCallback d, object state) { dispatcher.BeginInvoke(() => d(state)); }
    }
}

namespace System.Windows.Browser
{
    public class HtmlWindow
    {
        /// <summary>
        /// The script is printed and never run, and the result is always null, unlike Silverlight,
        /// which evaluates it in the page.
        /// </summary>
        public object Eval(string code)
        {
            Console.WriteLine("Eval: " + code);
            return null;
        }
    }

    public static class HtmlPage
    {
        public static HtmlWindow Window { get; } = new HtmlWindow();
    }
}

namespace System.Windows.Ink
{
    public class Stroke { }
}
