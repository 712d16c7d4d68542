using QuabeLio.Views;
using QuabeLio.Views.Pages;
using Xamarin.Forms;

namespace QuabeLio
{
    public class App : Application
    {
        public App()
        {
            // Os termos de uso de dados só são pedidos até serem aceites
            if (Properties.ContainsKey("DataCollectionConsent"))
            {
                MainPage = new Login();
            }
            else
            {
                MainPage = new Uso_de_Localizacao();
            }
        }
    }
}
