/*
 * Shows and edits a low/high threshold pair held in Model.ThresholdValue. The constructor fills
 * both entries from the stored values. Reset only clears the fields. Set parses both entries,
 * checks their order, stores them, calls App.SetThreshold and saves the application properties.
 */
namespace eOffice
{
    using System;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;
    
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ConfigurationManager : ContentPage
    {
        
        public ConfigurationManager()
        {
            this.InitializeComponent();
            lowestThreshold.Text = Model.ThresholdValue.LowestThreshold.ToString();
            highestThreshold.Text = Model.ThresholdValue.HighestThreshold.ToString();
        }

        private void BtnReset_Clicked(object sender, EventArgs e)
        {
            // Clearing the entries leaves the stored thresholds unchanged until Set is clicked.
            lowestThreshold.Text = "";
            highestThreshold.Text = "";
            configLabel.Text = "";
        }

        private void Threshold_Set_OnClicked (object sender, EventArgs e)
        {
            try
            {
                // Convert.ToInt16 throws on empty or non-numeric text, or on values outside
                // -32768..32767, so the catch below handles them.
                int low = Convert.ToInt16 (lowestThreshold.Text);
                int high = Convert.ToInt16 (highestThreshold.Text);
                // Equal values are accepted: low 5, high 5 passes, while low 10, high 5 is
                // rejected with the model untouched.
                if (low > high)
                {
                    configLabel.Text = "Lowest Threshold can't be greater than Highest Threshold!!!";
                }             
                else
                {
                    Model.ThresholdValue.LowestThreshold = low;
                    Model.ThresholdValue.HighestThreshold = high;
                    App.SetThreshold();
                    Application.Current.SavePropertiesAsync();
                    configLabel.Text = "Lowest & Highest Threshold set successfully!!!";
                } 
            }
            catch
            {
                configLabel.Text = "Plese Put Valid Data!!!";
            }
        }
    }
}
