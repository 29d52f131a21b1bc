/*
 * The home page wires taps on four images and four buttons to push feature pages onto the
 * navigation stack, and on a returning launch, when ThresholdValue.StateLoader is 1, it jumps
 * straight to the Temperature page. Logout sends the current session id to a remote user-session
 * API. Only when that call reports success does the page clear the session id, save settings
 * through App.SetThreshold and application properties, and push the login form.
 */
using System;
using System.Net.Http;
using System.Net.Http.Formatting;
using System.Net.NetworkInformation;
using System.Threading.Tasks;

using Xamarin.Forms;

using eOffice.Helper;
using eOffice.Model;
using Newtonsoft.Json;

namespace eOffice
{
	public partial class MainPage : ContentPage
	{
		public MainPage()
		{
			InitializeComponent();

			// Each image gets its own recognizer, and each handler builds a fresh page instance on
			// every tap.
			TapGestureRecognizer temperatureImageTapped = new TapGestureRecognizer();
			temperatureImageTapped.Tapped += (s, e) =>
			{
				Navigation.PushAsync(new Temperature());
			};

			TapGestureRecognizer lightImageTapped = new TapGestureRecognizer();
			lightImageTapped.Tapped += (s, e) =>
			{
				Navigation.PushAsync(new Light());
			};

			TapGestureRecognizer movementImageTapped = new TapGestureRecognizer();
			movementImageTapped.Tapped += (s, e) =>
			{
			};

			TapGestureRecognizer configImageTapped = new TapGestureRecognizer();
			configImageTapped.Tapped += (s, e) =>
			{
				Navigation.PushAsync(new Config());
			};

			tempImage.GestureRecognizers.Add(temperatureImageTapped);
			lightImage.GestureRecognizers.Add(lightImageTapped);
			configurationImage.GestureRecognizers.Add(configImageTapped);
			movementImage.GestureRecognizers.Add(movementImageTapped);


			if (ThresholdValue.StateLoader == 1)
			{
				/**
				* Navegação para a página principal, para quando o aplicativo é iniciado segunda vez pra frente,
				* poder ir direto à mesma.
				*/
				// Queued on the main thread, so the push comes once this page is in its NavigationPage.
				Device.BeginInvokeOnMainThread(async () =>
				{
					await Navigation.PushAsync(new Temperature());
				});
			}

			// Hides the back arrow, so the top bar offers no way back to the page beneath this
			// one.
			NavigationPage.SetHasBackButton(this, false);
		}
		
		async void NavigateButton_Temperature_OnClicked(object sender, EventArgs e)
		{
			await Navigation.PushAsync(new Temperature());
		}

		// Navigate buttion for Light value
		async void NavigateButton_Light_OnClicked(object sender, EventArgs e)
		{
			await Navigation.PushAsync(new Light());
		}

		//Navigate button for Movment value
		async void NavigateButton_Movement_OnClicked(object sender, EventArgs e)
		{
			await Navigation.PushAsync(new Movement());
		}

		//Navigate Button for Configuration page 
		async void NavigateButton_Configuration_OnClicked(object sender, EventArgs e)
		{
			await Navigation.PushAsync(new Config());
		}

		async void Logout_Button_Clicked(object sender, EventArgs e)
		{
			// A network error or a non-success reply comes back as false, and then the session id
			// stays as it is and no navigation happens.
			var response = await LogoutConfirmation(ThresholdValue.SessionId);

			if (response)
			{
				// The session id is cleared before App.SetThreshold runs and properties are saved,
				// so those steps see zero rather than the old id.
				ThresholdValue.SessionId = 0;
				App.SetThreshold();
				Application.Current.SavePropertiesAsync();

				await Navigation.PushAsync(new LoginForm());
			}
		}

		public async static Task<bool> LogoutConfirmation(long sessionId)
		{
			try
			{
				var callApi = new CallApi("http://203.0.113.11:7778/api/", "APIKey", "Fabrikam_UMSApi_Version_1.0");
				// Sends a PUT to UserSession/{id} with a body whose OutRecordState field carries
				// the same id.
				var response = await callApi.Client.PutAsJsonAsync("UserSession/" + sessionId, new { OutRecordState = sessionId });

				if (!response.IsSuccessStatusCode)
				{
					return false;
				}

				var result = response.Content.ReadAsStringAsync().Result;
				var returnObj = JsonConvert.DeserializeObject<ReturnObj>(result);

				// Logout counts as confirmed only when IsSearchMsg is set and ApiData reads "702".
				// For example, a 200 reply with ApiData "701" still returns false.
				if (returnObj.IsSearchMsg && returnObj.ApiData.ToString() == "702")
				{
					return true;
				}

				return false;
			}
			catch (Exception)
			{
				// Any exception, from the request or from deserialization, becomes false, so
				// callers never see a throw.
				return false;
			}
		}
	}
}
