using eOffice.Common;
using eOffice.Model;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace eOffice
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CommonFooter : ContentView
    {
        public CommonFooter()
        {
          
            InitializeComponent();
        }
    }
}
