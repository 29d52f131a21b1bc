// Stand-in for the device: it plays the launcher for eOffice.Droid, prints the page that opens
// (LoginForm, or MainPage for a stored session), then takes a user's touches from standard input,
// one a line, and shows the page after each, until the input ends; then it stops the app. Touches
// are run, and pages read, on the app's main thread.
//   type NAME TEXT   types TEXT into the entry NAME
//   tap TEXT         taps the button showing TEXT, or the image or switch named TEXT
//   back             goes back a page
//   page             shows the page
using System;
using System.Linq;
using System.Threading;
using Android.App;
using Xamarin.Forms;

Launcher.Start(typeof(eOffice.Droid.MainActivity).Assembly);
var navigation = (NavigationPage)Application.Current.MainPage;
Console.WriteLine(navigation.RootPage.GetType().Name);
string line;
while ((line = Console.ReadLine()) != null)
{
    Launcher.OnMainThread(() => Touch(navigation, line.Trim()));
    // Time for the office services to answer.
    Thread.Sleep(1500);
    Launcher.OnMainThread(() => Show(navigation.CurrentPage));
}
Launcher.Stop();

static void Touch(NavigationPage navigation, string line)
{
    var words = line.Split(' ', 3);
    var page = navigation.CurrentPage;
    switch (words[0])
    {
        case "type":
            page.FindByName<Entry>(words[1]).Text = words.Length > 2 ? words[2] : "";
            break;
        case "tap":
            var text = line.Substring(4);
            var button = Views(page).OfType<Button>().FirstOrDefault(b => b.Text?.Replace('\n', ' ') == text);
            if (button != null)
            {
                button.SendClicked();
            }
            else if (page.FindByName<Element>(text) is Switch toggle)
            {
                toggle.IsToggled = !toggle.IsToggled;
            }
            else if (page.FindByName<Element>(text) is Image image)
            {
                image.GestureRecognizers.OfType<TapGestureRecognizer>().ToList().ForEach(g => g.SendTapped(image));
            }
            break;
        case "back":
            navigation.PopAsync();
            break;
    }
}

static void Show(Page page)
{
    Console.WriteLine("== " + page.GetType().Name);
    foreach (var view in Views(page))
    {
        var name = string.IsNullOrEmpty(view.StyleId) ? "" : view.StyleId + ": ";
        switch (view)
        {
            case Label label when !string.IsNullOrEmpty(label.Text):
                Console.WriteLine("  " + name + label.Text);
                break;
            case Button button:
                Console.WriteLine("  [" + button.Text?.Replace('\n', ' ') + "]" + (button.IsEnabled ? "" : " (disabled)"));
                break;
            case Entry entry:
                Console.WriteLine("  " + name + "'" + entry.Text + "'");
                break;
            case Switch toggle:
                Console.WriteLine("  " + name + (toggle.IsToggled ? "on" : "off"));
                break;
            case Image image when image.Source is FileImageSource source && image.GestureRecognizers.Count > 0:
                Console.WriteLine("  " + name + source.File);
                break;
        }
    }
}

// The views that can be seen, in the order of the page.
static System.Collections.Generic.IEnumerable<View> Views(Element element)
{
    if (element is VisualElement visual && !visual.IsVisible)
    {
        return Enumerable.Empty<View>();
    }
    var children = ((IElementController)element).LogicalChildren.SelectMany(Views);
    return element is View view ? children.Prepend(view) : children;
}
