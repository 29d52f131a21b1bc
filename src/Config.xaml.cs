/*
 * Configuration menu page that opens its sub-pages on the navigation stack. Tapping the
 * temperature or password elements, or clicking the matching buttons, pushes a new
 * ConfigurationManager or ChangePassword page. The page must be hosted in a NavigationPage for
 * these pushes to work.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace eOffice
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Config : ContentPage
    {
        public Config()
        {
            // Must run first, because it creates the named XAML elements that the recognizers
            // below are attached to.
            InitializeComponent();
            var tapGestureRecognizerTemp = new TapGestureRecognizer();
            tapGestureRecognizerTemp.Tapped += (s, e) => {
                // Not awaited, so the tap handler returns before the new page finishes appearing.
                Navigation.PushAsync(new ConfigurationManager());
            };
            var tapGestureRecognizerpassword = new TapGestureRecognizer();
            tapGestureRecognizerpassword.Tapped += (s, e) => {
                Navigation.PushAsync(new ChangePassword());
            };
            var tapGestureRecognizerMovement = new TapGestureRecognizer();
            tapGestureRecognizerMovement.Tapped += (s, e) => {
            };
            var tapGestureRecognizerLight = new TapGestureRecognizer();
            tapGestureRecognizerLight.Tapped += (s, e) => {
            };
            tempConfig.GestureRecognizers.Add(tapGestureRecognizerTemp);
            passwordConfig.GestureRecognizers.Add(tapGestureRecognizerpassword);
            movementConfig.GestureRecognizers.Add(tapGestureRecognizerMovement);
            lightConfig.GestureRecognizers.Add(tapGestureRecognizerLight);

        }

        /// <summary>
        /// Wired up from the XAML, and each click creates a fresh ConfigurationManager instance.
        /// </summary>
        async void Temperature_Threshold_Btn_Clicked(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new ConfigurationManager());

        }
        async void ChangePassword_Btn_Clicked(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new ChangePassword());
        }
    }
}
