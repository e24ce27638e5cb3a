// Stand-in for the phone's screen and Forms' Android renderers: it shows the application's current
// page as text, lays pages out at a fixed size, sends Appearing and Disappearing as the shown page
// changes, scrolls scroll views, and turns typed commands into touches, typing and the back button.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

namespace Xamarin.Forms.Platform.Android
{
    public sealed class Screen
    {
        /// <summary>
        /// Every page is laid out at this one fixed size of 411 by 731 units, whereas a phone uses
        /// its display's size.
        /// </summary>
        private static readonly Rectangle s_bounds = new Rectangle(0, 0, 411, 731);
        private static Screen s_current;

        private Page _mainPage;
        private Page _shownPage;

        private Screen(UiThread ui)
        {
            this.Ui = ui;
            ui.AfterWork += this.OnAfterWork;
        }

        /// <summary>
        /// The screen of this process, made on first use.
        /// </summary>
        public static Screen Current => s_current ?? (s_current = new Screen(UiThread.Current));

        public UiThread Ui { get; }

        public Application Application { get; private set; }

        /// <summary>
        /// The page the user sees: the top page of a navigation page, else the main page.
        /// </summary>
        public Page ShownPage => this.Ui.Invoke(() => this._shownPage);

        public bool HasQuit { get; private set; }

        /// <summary>
        /// Shows the application and starts it, as Forms' LoadApplication does on a phone.
        /// </summary>
        internal void Load(Application application)
        {
            this.Application = application;
            this.HasQuit = false;
            this._mainPage = null;
            this._shownPage = null;
            application.DescendantAdded += (sender, e) => Render(e.Element);
            application.SendStart();
            this.OnAfterWork();
        }

        internal void Quit()
        {
            this.HasQuit = true;
        }

        /// <summary>
        /// Runs one command of the text screen on the UI thread and returns false on quit.
        /// </summary>
        public bool Execute(string line)
        {
            var words = (line ?? string.Empty).Trim().Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0 || words[0] == "show")
            {
                return !this.HasQuit;
            }

            if (words[0] == "quit")
            {
                this.Quit();
                return false;
            }

            this.Ui.Invoke(() =>
            {
                if (words[0] == "back")
                {
                    if (this.Application.MainPage == null || !this.Application.MainPage.SendBackButtonPressed())
                    {
                        this.Quit();
                    }

                    return;
                }

                var number = words.Length > 1 && int.TryParse(words[1], out var n) ? n : 0;
                var views = this.VisibleViews().Select(v => v.View).ToList();
                if (number < 1 || number > views.Count)
                {
                    Console.WriteLine($"no view {number}: commands are tap N, type N TEXT, pick N INDEX, slide N VALUE, pinch N in|out, back, show, quit");
                    return;
                }

                var view = views[number - 1];
                var argument = words.Length > 2 ? words[2] : string.Empty;
                switch (words[0])
                {
                    case "tap":
                        Tap(view);
                        break;
                    case "type" when view is InputView input:
                        input.Text = argument;
                        break;
                    case "pick" when view is Picker picker && int.TryParse(argument, NumberStyles.Integer, CultureInfo.InvariantCulture, out var index):
                        picker.SelectedIndex = index;
                        break;
                    case "slide" when view is Slider slider && double.TryParse(argument, NumberStyles.Float, CultureInfo.InvariantCulture, out var value):
                        slider.Value = value;
                        break;
                    case "pinch":
                        Pinch(view, argument == "out" ? 1.25 : 0.8);
                        Console.WriteLine(view is Label pinched ? $"text size of {number}: {pinched.FontSize}" : string.Empty);
                        break;
                    default:
                        Console.WriteLine($"can't {words[0]} view {number}");
                        break;
                }
            });
            return !this.HasQuit;
        }

        /// <summary>
        /// The shown page as text: its title, then each visible view with its number.
        /// </summary>
        public string Print()
        {
            return this.Ui.Invoke(() =>
            {
                var text = new StringBuilder();
                text.AppendLine($"== {this._shownPage?.Title} ==");
                var number = 0;
                foreach (var (_, line) in this.VisibleViews())
                {
                    text.AppendLine($"{++number}. {line}");
                }

                return text.ToString();
            });
        }

        internal static string TextOf(Label label)
        {
            // A highlighted span, such as the sentence being read aloud, shows in brackets.
            return label.FormattedText != null
                ? string.Concat(label.FormattedText.Spans.Select(s => s.BackgroundColor == Color.Yellow ? "[" + s.Text + "]" : s.Text))
                : label.Text;
        }

        /// <summary>
        /// What a renderer does when it takes an element: it marks it as shown on the platform and
        /// starts handling its scroll requests.
        /// </summary>
        private static void Render(Element element)
        {
            if (element is VisualElement visual)
            {
                // Only the flag is set here. No native view is created, unlike Forms' Android
                // renderers.
                visual.IsPlatformEnabled = true;
            }

            if (element is ScrollView scrollView)
            {
                ((IScrollViewController)scrollView).ScrollToRequested += (sender, e) =>
                {
                    var controller = (IScrollViewController)scrollView;
                    var position = e.Mode == ScrollToMode.Element
                        ? controller.GetScrollPositionForElement((VisualElement)e.Element, e.Position)
                        : new Point(e.ScrollX, e.ScrollY);
                    // This jumps straight to the position and reports the scroll finished at once,
                    // ignoring whether animation was requested. Forms' Android renderer can scroll
                    // smoothly instead.
                    controller.SetScrolledPosition(position.X, position.Y);
                    controller.SendScrollFinished();
                };
            }
        }

        /// <summary>
        /// This runs only after the UI thread finishes a batch of work. A page pushed and popped
        /// within one batch therefore never gets Appearing or Disappearing, as it would on a phone.
        /// </summary>
        private void OnAfterWork()
        {
            var mainPage = this.Application?.MainPage;
            if (mainPage != this._mainPage)
            {
                this._mainPage = mainPage;
                Render(mainPage);
                foreach (var element in mainPage.Descendants())
                {
                    Render(element);
                }

                // The main page is laid out again only when it is replaced, not when the tree
                // below it changes.
                mainPage.Layout(s_bounds);
            }

            var shown = mainPage is NavigationPage navigationPage ? navigationPage.CurrentPage : mainPage;
            if (shown != this._shownPage)
            {
                this._shownPage?.SendDisappearing();
                this._shownPage = shown;
                shown?.Layout(s_bounds);
                shown?.SendAppearing();
            }
        }

        private static void Tap(View view)
        {
            if (view is Button button)
            {
                if (button.IsEnabled)
                {
                    button.SendClicked();
                }

                return;
            }

            var target = NearestTaking<TapGestureRecognizer>(view);
            if (target != null && target.IsEnabled)
            {
                foreach (var recognizer in target.GestureRecognizers.OfType<TapGestureRecognizer>().ToList())
                {
                    recognizer.SendTapped(target);
                }
            }
        }

        private static void Pinch(View view, double scale)
        {
            var target = NearestTaking<PinchGestureRecognizer>(view);
            if (target != null)
            {
                var controller = (IPinchGestureController)target.GestureRecognizers.OfType<PinchGestureRecognizer>().First();
                // A pinch here is one step at the view's centre with a fixed scale of 1.25 or 0.8.
                // A phone instead sends many scale updates following the fingers.
                var center = new Point(0.5, 0.5);
                controller.SendPinchStarted(target, center);
                controller.SendPinch(target, scale, center);
                controller.SendPinchEnded(target);
            }
        }

        /// <summary>
        /// A touch goes to the nearest view under the finger that takes that gesture, or to none.
        /// </summary>
        private static View NearestTaking<TRecognizer>(View view) where TRecognizer : GestureRecognizer
        {
            for (Element element = view; element != null; element = element.Parent)
            {
                if (element is View target && target.GestureRecognizers.OfType<TRecognizer>().Any())
                {
                    return target;
                }
            }

            return null;
        }

        /// <summary>
        /// The views the text screen shows, in tree order, each with its line.
        /// </summary>
        private IEnumerable<(View View, string Line)> VisibleViews()
        {
            return this._shownPage == null
                ? Enumerable.Empty<(View, string)>()
                : Describe(this._shownPage);
        }

        private static IEnumerable<(View, string)> Describe(Element element)
        {
            if (element is VisualElement visual && !visual.IsVisible)
            {
                yield break;
            }

            if (element is View view)
            {
                var line = LineOf(view);
                if (line != null)
                {
                    yield return (view, line);
                }
            }

            foreach (var child in ((IElementController)element).LogicalChildren)
            {
                foreach (var item in Describe(child))
                {
                    yield return item;
                }
            }
        }

        private static string LineOf(View view)
        {
            var tappable = view.GestureRecognizers.OfType<TapGestureRecognizer>().Any();
            var disabled = view.IsEnabled ? string.Empty : " (disabled)";
            switch (view)
            {
                case Label label:
                    return "label: " + TextOf(label)?.TrimEnd() + (tappable ? " (tappable)" : string.Empty) + (tappable ? disabled : string.Empty);
                case Entry entry:
                    var text = entry.IsPassword ? new string('*', entry.Text?.Length ?? 0) : entry.Text;
                    return $"entry [{entry.Placeholder}]: {text}";
                case Button button:
                    return "button: " + button.Text + disabled;
                case Picker picker:
                    return $"picker [{picker.Title}]: {string.Join(" | ", picker.Items)}; selected: {picker.SelectedItem ?? "none"}";
                case Slider slider:
                    return FormattableString.Invariant($"slider {slider.Minimum}..{slider.Maximum}: {slider.Value}");
                case ProgressBar progressBar:
                    return FormattableString.Invariant($"progress: {progressBar.Progress:P0}");
                default:
                    // A chosen option is shown highlighted on a phone.
                    var highlighted = view.BackgroundColor == Color.Yellow ? " (highlighted)" : string.Empty;
                    return tappable ? "tappable" + highlighted + disabled : null;
            }
        }
    }
}
