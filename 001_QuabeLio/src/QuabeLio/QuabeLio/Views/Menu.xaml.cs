/*
 * Flyout page whose layout comes from its compiled companion XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QuabeLio.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Menu : FlyoutPage

    {

        public Menu()
        {
            // Builds the XAML-declared content; named elements are unset before this call.
            InitializeComponent();
        }


    }
}
