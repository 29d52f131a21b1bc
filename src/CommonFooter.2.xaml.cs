using Xamarin.Forms;

namespace eOffice
{
    public partial class CommonFooter : ContentView
    {
        /// <summary>
        /// This footer is the last child of the Movement page's layout.
        /// </summary>
        public CommonFooter()
        {
            InitializeComponent();
        }
    }
}
