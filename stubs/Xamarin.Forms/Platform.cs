// Stand-in for the Android platform of Xamarin.Forms: a console that shows the current page as text,
// takes taps and typing as commands from standard input and answers alerts (see README).
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Xamarin.Forms
{
    public static class Forms
    {
        internal static ConsolePlatform Platform;

        // What Forms.Init does on the phone: this thread becomes the app's UI loop.
        public static void Init()
        {
            // Forms.Init on Android takes the activity and its saved bundle; this stub takes no
            // arguments and instead installs the console loop as the thread's
            // SynchronizationContext.
            Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create);
            Platform = new ConsolePlatform();
            SynchronizationContext.SetSynchronizationContext(Platform);
        }

        // Runs the app until the input ends or says quit; then the app goes to sleep.
        public static void LoadApplication(Application application, TextReader input = null, TextWriter output = null)
        {
            // In Xamarin.Forms on Android, LoadApplication is a method of the Forms activity, not
            // of Forms, and takes only the application; this stub also takes the reader and writer
            // and blocks until the input ends or reads quit.
            Platform.Run(application, input ?? Console.In, output ?? Console.Out);
        }
    }

    sealed class ConsolePlatform : SynchronizationContext
    {
        sealed class PendingAlert
        {
            public string Text;
            public string Accept;
            public TaskCompletionSource<bool> Answer = new TaskCompletionSource<bool>();
        }

        readonly BlockingCollection<Action> queue = new BlockingCollection<Action>();
        readonly Queue<PendingAlert> alerts = new Queue<PendingAlert>();
        readonly List<Timer> timers = new List<Timer>();
        int outstanding;
        TextReader input;
        TextWriter output;

        public override void Post(SendOrPostCallback d, object state)
        {
            queue.Add(() => d(state));
        }

        public override void OperationStarted()
        {
            Interlocked.Increment(ref outstanding);
        }

        public override void OperationCompleted()
        {
            Interlocked.Decrement(ref outstanding);
        }

        public override SynchronizationContext CreateCopy()
        {
            return this;
        }

        public Task<bool> Alert(string title, string message, string accept, string cancel)
        {
            string buttons = accept == null ? cancel : accept + "/" + cancel;
            var alert = new PendingAlert { Text = $"** {title}: {message} [{buttons}]", Accept = accept };
            alerts.Enqueue(alert);
            return alert.Answer.Task;
        }

        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            Timer timer = null;
            timer = new Timer(_ => Post(__ =>
            {
                if (!callback())
                {
                    timer.Dispose();
                }
            }, null), null, interval, interval);
            lock (timers)
            {
                timers.Add(timer);
            }
        }

        public void Run(Application application, TextReader input, TextWriter output)
        {
            this.input = input;
            this.output = output;
            Settle();
            Show(application.MainPage);
            string line;
            while ((line = ReadLine()) != null && line.Trim() != "quit")
            {
                Execute(application.MainPage, line.Trim());
                Settle();
                Show(application.MainPage);
            }
            lock (timers)
            {
                timers.ForEach(t => t.Dispose());
            }
            application.SaveProperties();
        }

        // Waits for the next line while the loop keeps running what is posted to it (timer ticks).
        string ReadLine()
        {
            output.Flush();
            Task<string> reading = Task.Run(() => input.ReadLine());
            reading.ContinueWith(_ => queue.Add(null));
            while (!reading.IsCompleted)
            {
                queue.Take()?.Invoke();
            }
            return reading.Result;
        }

        // Runs posted continuations until no async operation is outstanding; alerts are answered on the way.
        void Settle()
        {
            while (true)
            {
                if (alerts.Count > 0)
                {
                    PendingAlert alert = alerts.Dequeue();
                    output.WriteLine(alert.Text);
                    string answer = ReadLine()?.Trim();
                    alert.Answer.SetResult(alert.Accept != null && string.Equals(answer, alert.Accept, StringComparison.OrdinalIgnoreCase));
                }
                else if (Volatile.Read(ref outstanding) == 0 && queue.Count == 0)
                {
                    return;
                }
                else
                {
                    queue.Take()?.Invoke();
                }
            }
        }

        static IEnumerable<Element> Visible(Element element)
        {
            if (element is VisualElement visual && !visual.IsVisible)
            {
                yield break;
            }
            yield return element;
            foreach (var descendant in element.ChildElements.SelectMany(Visible))
            {
                yield return descendant;
            }
        }

        static IEnumerable<string> Keys(Element element)
        {
            yield return element.StyleId;
            yield return (element as Label)?.Text ?? (element as Button)?.Text ?? (element as Entry)?.Placeholder ?? (element as Picker)?.Title;
        }

        // TARGET is an x:Name, else the Text or Placeholder of an element; the first match in tree order wins.
        static T Find<T>(Page page, string target, out string rest, Func<T, bool> accepts = null) where T : Element
        {
            foreach (T element in Visible(page).OfType<T>().Where(e => accepts == null || accepts(e)))
            {
                foreach (string key in Keys(element).Where(k => !string.IsNullOrEmpty(k)))
                {
                    if (target == key || target.StartsWith(key + " "))
                    {
                        rest = target.Substring(key.Length).TrimStart();
                        return element;
                    }
                }
            }
            rest = null;
            return null;
        }

        void Execute(Page page, string line)
        {
            int space = line.IndexOf(' ');
            string verb = space < 0 ? line : line.Substring(0, space);
            string target = space < 0 ? "" : line.Substring(space + 1);
            string rest;
            switch (verb)
            {
                case "tap":
                    var view = Find<View>(page, target, out rest, v => v is Button || v.GestureRecognizers.Count > 0);
                    if (view is Button button && rest == "")
                    {
                        if (button.IsEnabled)
                        {
                            button.SendClicked();
                        }
                        return;
                    }
                    if (view != null && rest == "")
                    {
                        view.GestureRecognizers.OfType<TapGestureRecognizer>().ToList().ForEach(g => g.SendTapped(view));
                        return;
                    }
                    break;
                case "check":
                    var box = Find<CheckBox>(page, target, out rest);
                    if (box != null && rest == "")
                    {
                        box.IsChecked = !box.IsChecked;
                        return;
                    }
                    break;
                case "type":
                    var entry = Find<Entry>(page, target, out rest);
                    if (entry != null)
                    {
                        entry.Text = rest;
                        return;
                    }
                    break;
                case "pick":
                    var picker = Find<Picker>(page, target, out rest);
                    if (picker != null && picker.Items.Contains(rest))
                    {
                        picker.SelectedItem = rest;
                        return;
                    }
                    break;
            }
            output.WriteLine("?? " + line);
        }

        void Show(Page page)
        {
            output.WriteLine();
            Show(page, 0);
        }

        void Show(Element element, int depth)
        {
            if (element is VisualElement visual && !visual.IsVisible)
            {
                return;
            }
            string text = Describe(element);
            if (text != null)
            {
                output.WriteLine(new string(' ', depth * 2) + text);
            }
            if (!(element is ViewCell))
            {
                foreach (var child in element.ChildElements)
                {
                    Show(child, depth + (element is Layout || element is Page ? 1 : 0));
                }
            }
        }

        static string Describe(Element element)
        {
            switch (element)
            {
                case Page page:
                    return "== " + page.GetType().Name + (string.IsNullOrEmpty(page.Title) ? "" : ": " + page.Title);
                case Label label:
                    return label.Text;
                case Entry entry:
                    string text = entry.IsPassword ? new string('*', entry.Text?.Length ?? 0) : entry.Text;
                    return $"[{entry.StyleId}] {entry.Placeholder}: {text}";
                case Button button:
                    return $"({button.Text})" + (button.IsEnabled ? "" : " desativado");
                case CheckBox box:
                    return (box.IsChecked ? "[x] " : "[ ] ") + box.StyleId;
                case Picker picker:
                    return $"<{picker.StyleId}> {picker.Title}: {picker.SelectedItem}";
                case Image image:
                    return image.Source == null ? null : $"<imagem {image.Source}>";
                case ViewCell cell:
                    return string.Join(" | ", Visible(cell).OfType<Label>().Select(l => l.Text));
                default:
                    return null;
            }
        }
    }
}
