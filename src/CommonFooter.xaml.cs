/*
 * Code-behind for a ContentView whose layout is built from its compiled XAML on construction.
 */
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
