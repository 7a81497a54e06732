// Stand-in for the Silverlight 2 browser plug-in: starts App and feeds it clicks and frames read as commands.
// It renders nothing; `show` prints what the screen would hold.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace SilverlightHost
{
    public class Plugin
    {
        public const string DefaultSource = "http://localhost:8181/ClientBin/YukkuriAttack.xap";
        private Application app;

        public Plugin(string source)
        {
            InPlugin(() =>
            {
                app = new YukkuriAttack.App();
                app.Host.Source = new Uri(source);
                app.Start();
            });
        }

        public static void Main(string[] args)
        {
            string source = args.Length > 0 ? args[0] : Environment.GetEnvironmentVariable("SILVERLIGHT_SOURCE") ?? DefaultSource;
            var plugin = new Plugin(source);
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                plugin.Execute(line);
            }
            plugin.InPlugin(() => plugin.app.Stop());
        }

        /// <summary>click NAME, mouse X Y, type NAME TEXT, frames N, show.</summary>
        public void Execute(string line)
        {
            string[] words = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
            InPlugin(() =>
            {
                switch (words.FirstOrDefault())
                {
                    case "click":
                        Button button = Find<Button>(words[1]);
                        if (button == null || !button.IsEnabled || !IsVisible(button))
                        {
                            Console.WriteLine(words[1] + " cannot be clicked");
                            break;
                        }
                        button.RaiseClick();
                        break;
                    case "mouse":
                        // The press goes straight to the page with the given point, where
                        // Silverlight raises it on the element under the pointer and bubbles it up
                        // to the page.
                        Page.RaiseMouseLeftButtonDown(new Point(Number(words[1]), Number(words[2])));
                        break;
                    case "type":
                        Find<TextBox>(words[1]).Text = words.Length > 2 ? words[2] : "";
                        break;
                    case "frames":
                        Frames(int.Parse(words[1]));
                        break;
                    case "show":
                        Show();
                        break;
                    case null:
                        break;
                    default:
                        Console.WriteLine("unknown command: " + line);
                        break;
                }
            });
        }

        /// <summary>The page shown now: the content of the root PageSwitcher.</summary>
        public FrameworkElement Page
        {
            get { return (FrameworkElement)((UserControl)app.RootVisual).Content; }
        }

        // Runs on this thread as the plug-in's own: the dispatcher is its SynchronizationContext meanwhile.
        private void InPlugin(Action action)
        {
            SynchronizationContext old = SynchronizationContext.Current;
            SynchronizationContext.SetSynchronizationContext(Deployment.Current.Dispatcher.Context);
            try
            {
                action();
                Deployment.Current.Dispatcher.Run();
            }
            finally
            {
                SynchronizationContext.SetSynchronizationContext(old);
            }
        }

        private void Frames(int count)
        {
            var clock = Stopwatch.StartNew();
            for (int i = 1; i <= count; i++)
            {
                CompositionTarget.Raise();
                Deployment.Current.Dispatcher.Run();
                double wait = i * 1000.0 / app.Host.Settings.MaxFrameRate - clock.ElapsedMilliseconds;
                if (wait > 0)
                {
                    Thread.Sleep((int)wait);
                }
            }
        }

        private static IEnumerable<FrameworkElement> Tree(FrameworkElement root)
        {
            yield return root;
            foreach (FrameworkElement child in root.LogicalChildren().OfType<FrameworkElement>().SelectMany(Tree))
            {
                yield return child;
            }
        }

        private T Find<T>(string name) where T : FrameworkElement
        {
            return Tree(Page).OfType<T>().FirstOrDefault(e => e.Name == name);
        }

        private bool IsVisible(FrameworkElement element)
        {
            for (FrameworkElement e = element; e != null && e != app.RootVisual; e = e.Parent)
            {
                if (e.Visibility != Visibility.Visible)
                {
                    return false;
                }
            }
            return true;
        }

        private void Show()
        {
            Console.WriteLine("page: " + Page.GetType().Name);
            foreach (FrameworkElement e in Tree(Page).Where(e => e.Name != null))
            {
                string visible = IsVisible(e) ? "" : " (hidden)";
                if (e is TextBlock || e is TextBox)
                {
                    Console.WriteLine("  " + e.Name + ": \"" + ((e as TextBlock)?.Text ?? ((TextBox)e).Text) + "\"" + visible);
                }
                else if (e is DataGrid grid)
                {
                    var rows = (grid.ItemsSource ?? new object[0]).Cast<object>().ToList();
                    Console.WriteLine("  " + e.Name + ": " + rows.Count + " rows" + visible);
                    foreach (object row in rows)
                    {
                        Console.WriteLine("    " + string.Join(" | ", row.GetType().GetProperties().Select(p => p.GetValue(row))));
                    }
                }
                else if (e is Canvas canvas)
                {
                    foreach (var kind in canvas.Children.OfType<UserControl>().GroupBy(s => s.GetType().Name))
                    {
                        if (kind.Count() > 20)
                        {
                            Console.WriteLine("  " + e.Name + ": " + kind.Count() + " x " + kind.Key);
                            continue;
                        }
                        foreach (UserControl sprite in kind)
                        {
                            Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "  {0}: {1} at ({2:0.#}, {3:0.#})",
                                e.Name, kind.Key, Canvas.GetLeft(sprite), Canvas.GetTop(sprite)));
                        }
                    }
                }
            }
        }

        private static double Number(string text)
        {
            return double.Parse(text, CultureInfo.InvariantCulture);
        }
    }
}
