/*
 * A ContentView whose constructor builds its layout from XAML compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace eOffice
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CommonHeader : ContentView
    {
        public CommonHeader()
        {
            
            InitializeComponent();
        }
    }
}
