/*
 * Consent page. Accepting stores a flag in the application properties and replaces the main page
 * with Login. Declining shows an alert and then ends the process. Tapping the link opens a terms
 * page in the system browser.
 */
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QuabeLio.Views.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Uso_de_Localizacao : ContentPage
    {
        private Uri uri;
        public Uso_de_Localizacao()
        {
            InitializeComponent();

        }

        private void AcceptButton_Clicked(object sender, EventArgs e)
        {
            Application.Current.Properties["DataCollectionConsent"] = true;

            Application.Current.MainPage = new Login();
        }

        private async void DeclineButton_Clicked(object sender, EventArgs e)
        {
            await DisplayAlert("Recusado", "É preciso aceitar os termos", "OK");
            
            // This line runs only after the alert is dismissed, because the display call is
            // awaited.
            System.Diagnostics.Process.GetCurrentProcess().Kill();
        }
        private async void AbrirLinkTapped(object sender, EventArgs e)
        {
            try
            {
                // Abrir link com informações sobre uso dos dados
                uri = new Uri("https://www.transport-terms.example/Contrato.html");
                await Browser.OpenAsync(uri, BrowserLaunchMode.SystemPreferred);
            }
            catch (Exception ex)
            {
                // Browser failures are shown to the user instead of escaping the async void
                // handler.
                await this.DisplayAlert("Erro  Contrato: ", ex.Message, "Ok");
            }
        }
    }
}
