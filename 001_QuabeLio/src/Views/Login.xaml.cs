/*
 * Runs the login page: on open it fills the user and password entries from the saved database
 * record and SecureStorage. On login it sends a SOAP login request through Sopa and copies the
 * returned session fields into static Global fields for use elsewhere. It then saves the user name
 * and password, starts location sending and replaces the app's main page. Any exception during
 * login shows the same wrong-credentials alert.
 */
using System;
using System.ComponentModel;
using System.Net;
using System.Xml.Linq;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Xml;
using System.IO;
using QuabeLio.Views;

namespace QuabeLio.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Login : ContentPage
    {
        public string user;
        public string password;
        public string mensagem;


        public bool IsLoading { get; set; }


        private readonly LocationService locationService = new LocationService();
        private readonly QuabeLio.Data.Database _database = new QuabeLio.Data.Database();

        public Login()
        {
           
            InitializeComponent();
            IsLoading = false;
            BindingContext = this;

            CarregarDadosSalvos();
        }

        /// <summary>
        /// Started from the constructor without being awaited, so the entries may be filled after
        /// the page is already shown. Nothing is filled when no user record exists.
        /// </summary>
        private async void CarregarDadosSalvos()
        {
            var usuario = await _database.GetUserAsync();

            if (usuario != null)
            {
                entryUtilizador.Text = usuario.UserName;  // ✅ Preenche o campo
                // GetAsync can return null when nothing has been stored yet, which leaves the
                // password entry empty.
                entrySenha.Text = await SecureStorage.GetAsync("SenhaAntiga");    // ✅ Preenche o campo
            }
        }



        #region INotifyPropertyChanged Implementation
        /// <summary>
        /// Hides the base page's event, so the setters below raise only this one.
        /// </summary>
        public new event PropertyChangedEventHandler PropertyChanged;
        #endregion

        public string Utilizador
        {
            set
            {
                user = value;
                PropertyChangedEventArgs e = new PropertyChangedEventArgs("Utilizador");
                PropertyChanged?.Invoke(this, e);
            }
            get
            {
                return user;
            }
        }


        public string Senha
        {
            set
            {
                password = value;
                PropertyChangedEventArgs e = new PropertyChangedEventArgs("Senha");
                PropertyChanged?.Invoke(this, e);
            }
            get
            {
                return password;
            }
        }


        public string Mensagem
        {
            set
            {
                mensagem = value;
                PropertyChangedEventArgs e = new PropertyChangedEventArgs("Mensagem");
                PropertyChanged?.Invoke(this, e);
            }
            get
            {
                return mensagem;
            }
        }



        /// <summary>
        /// Reads the entries directly rather than through the bound properties, and only reaches
        /// the new main page if every step succeeds.
        /// </summary>
        private async void OnLoginClicked(object sender, EventArgs e)
        {
            try
            {
                Global.action = "http://api.backend.example/mob";
                Global.Teste = "0";
                Global.Versao = "4.0.0";
                IsLoading = true;
                // A null entry text stays null after the null-conditional Trim, and the blank
                // check below rejects it.
                user = entryUtilizador.Text?.Trim();
                password = entrySenha.Text?.Trim();

                if (string.IsNullOrWhiteSpace(user) || string.IsNullOrWhiteSpace(password))
                {
                    await DisplayAlert("Erro", "Usuário ou senha não podem estar vazios", "OK");
                    IsLoading = false;
                    return;
                }


                // The QUABELIO_URL environment variable, when set, replaces the default service
                // URL.
                Global.url = Environment.GetEnvironmentVariable("QUABELIO_URL") ?? "https://ws.backend.example/service.asmx"; // Servidor Ativo
                if (Global.Teste == "1")
                {
                    Global.url = "https://ws-test.backend.example/service.asmx"; // Servidor Teste
                }
                XmlDocument soapEnvelopeXml = Sopa.CreateSoapEnvelope_Login(user, password);

                HttpWebRequest webRequest = Sopa.CreateWebRequestPOST(Global.url, "http://api.backend.example/Access");
                Sopa.InsertSoapEnvelopeIntoWebRequest(soapEnvelopeXml, webRequest);
                string soapResult;

                // The whole response body is read into a string before parsing; a network or HTTP
                // failure throws here and ends in the catch block.
                using (StreamReader rd = new StreamReader((await webRequest.GetResponseAsync()).GetResponseStream()))
                {
                    soapResult = rd.ReadToEnd();
                }

                XDocument doc = XDocument.Parse(soapResult);

                // Plain string names match only elements without an XML namespace. With several
                // Session elements the last one wins. With none, the Global values keep whatever
                // they held before and login still continues.
                foreach (XElement resultElement in doc.Descendants("Session"))
                {
                    Global.Sessao = resultElement.Element("Sessao")?.Value;
                    Global.Empresa = resultElement.Element("Empresa")?.Value;
                    Global.Contribuinte = resultElement.Element("Contribuinte")?.Value;
                    Global.Utilizador = resultElement.Element("Utilizador")?.Value;
                }

                await _database.SaveUserAsync(new Models.LoginModel
                {
                    UserName = user
                });
                // The password is stored only after the server reply has been parsed, so a failed
                // login leaves the previous saved password in place.
                await SecureStorage.SetAsync("SenhaAntiga", password);

                // Goes through the setter so PropertyChanged reports the cleared password.
                Senha = "";
                Sopa.FecharSoap(webRequest);
                IsLoading = false;
                // 🔹 Iniciar envio de localização automaticamente após login
                locationService.IniciarEnvioLocalizacao();
                Xamarin.Forms.Application.Current.MainPage = new Principal();
            }
            catch (Exception ex)
            {
                // The exception is not inspected, so network, parsing and storage errors all show
                // this message.
                await DisplayAlert("Erro Login", "Usuário ou senha errados", "OK");
                IsLoading = false;
            }
        }

    }          
}
