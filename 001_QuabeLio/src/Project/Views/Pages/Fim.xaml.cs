/*
 * A Xamarin.Forms page collects an odometer entry, four yes/no checks and free-text notes, and
 * posts them as a SOAP request with action Trans.End. Paired checkbox handlers keep each yes/no
 * pair exclusive and mirror it into bool fields. EnviarDados turns those fields into codes,
 * validates them and calls SalvarDadosSOAP. SalvarDadosSOAP reads the device location, builds the
 * envelope from the Sopa helpers and Global session values, sends it and reports the outcome in
 * alerts. The home button and the success paths replace the app's main page with Principal.
 */
using QuabeLio.Controls;
using System;
using System.IO;
using System.Net;
using System.Threading.Tasks;
using System.Xml.Linq;
using System.Xml;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace QuabeLio.Views.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Fim : ContentPage
    {
        /// <summary>
        /// Each check uses two flags. If both are false the check is unanswered, which EnviarDados
        /// maps to an empty string and rejects.
        /// </summary>
        bool aguaSim, aguaNao, gasoleoSim, gasoleoNao, bateriaSim, bateriaNao, pneuSim, pneuNao;

        public Fim()
        {
            InitializeComponent();
            InicioButton.Clicked += VoltarButton_Clicked;
        }

        private void VoltarButton_Clicked(object sender, EventArgs e)
        {
            // Assigning MainPage replaces the root page rather than pushing onto a navigation
            // stack.
            Application.Current.MainPage = new Principal();
        }
        /// <summary>
        /// Returns false when no location is available or when anything in the request block
        /// throws. It returns true whenever a response body is read and parsed, including the
        /// non-OK and non-HTTP branches, so the caller's success branch runs in those cases too.
        /// </summary>
        private async Task<bool> SalvarDadosSOAP(string km, string agua, string gasoleo, string bateria, string pneu, string observacoes)
        {
            Location location = await LocationService.LerLocalizacao();
            if (location == null)
            {
                await DisplayAlert("Aviso", "Não foi possível obter a localização. Ative a localização e tente de novo.", "OK");
                return false;
            }
            double lat = location.Latitude;
            double lon = location.Longitude;
            // Only the free-text notes are escaped before insertion. This turns characters such as
            // < and & into XML entities so they cannot break the envelope.
            string observacoesXml = System.Security.SecurityElement.Escape(observacoes);

            // FormattableString.Invariant formats the coordinates with a dot decimal separator on
            // every device culture, for example 38.7 and not 38,7. Latitude goes into X and
            // longitude into Y.
            XmlDocument soapEnvelopeXml = Sopa.CreateSoapEnvelope(Sopa.Envelope(FormattableString.Invariant($@"<Mob xmlns='http://api.fleet-service.example/'><Session>{Global.Sessao}</Session><job><xml ComId='{Sopa.Guido()}'><Action>Trans.End</Action><Version>1.0</Version><Query>Debit</Query><VatNumber>{Global.Contribuinte}</VatNumber><Empresa>{Global.Empresa}</Empresa><Session>{Global.Sessao}</Session><KM>{km}</KM><X>{lat}</X><Y>{lon}</Y><Agua>{agua}</Agua><Bateria>{bateria}</Bateria><Gasoleo>{gasoleo}</Gasoleo><Pneu>{pneu}</Pneu><Observacoes>{observacoesXml}</Observacoes><Quantidade>0</Quantidade><User>{Global.Utilizador}</User></xml></job></Mob>")));
            HttpWebRequest webRequest = Sopa.CreateWebRequestPOST(Global.url, "http://api.fleet-service.example/Mob");

            Sopa.InsertSoapEnvelopeIntoWebRequest(soapEnvelopeXml, webRequest);

            try
            {
                WebResponse webResponse = await webRequest.GetResponseAsync();
                string soapResult;
                using (StreamReader rd = new StreamReader(webResponse.GetResponseStream()))
                {
                    soapResult = rd.ReadToEnd();
                }

                // The parsed document is not read afterwards. A body that is not valid XML throws
                // here, and the catch block then returns false.
                XDocument xmlsoap = XDocument.Parse(soapResult);

                if (webResponse is HttpWebResponse httpResponse)
                {
                    if (httpResponse.StatusCode == HttpStatusCode.OK)
                    {

                        await DisplayAlert("Aviso", "Dados registrados com sucesso", "OK");
                        // This already switches to Principal. Because the method then returns
                        // true, EnviarDados shows a second alert and sets Principal again.
                        Application.Current.MainPage = new Principal();
                    }
                    else
                    {
                        await DisplayAlert("Início: ", $"Não guardados. Tente de novo Por favor. Caso continue, fale com a central. Obrigado", "Ok");

                    }
                }
                else
                {
                    await DisplayAlert("Erro Início: ", $"Contato com o servidor. Tente de novo, por favor.", "Ok");

                }

                // The request is closed on both the normal path and the exception path.
                Sopa.FecharSoap(webRequest);
                return true; // Sucesso
            }
            catch (Exception ex)
            {
                Sopa.FecharSoap(webRequest);
                await DisplayAlert("Erro Início: ", ex.ToString(), "Ok");

                return false; // Falha
            }
        }

        private async void EnviarDados(object sender, EventArgs e)
        {
            string km = kmEntry.Text;
            // "1" when Sim is set, "0" when only Nao is set, and "" when neither is set. For
            // example, aguaSim false with aguaNao true gives "0".
            string agua = aguaSim ? "1" : aguaNao ? "0" : "";
            string gasoleo = gasoleoSim ? "1" : gasoleoNao ? "0" : "";
            string bateria = bateriaSim ? "1" : bateriaNao ? "0" : "";
            string pneu = pneuSim ? "1" : pneuNao ? "0" : "";
            string observacoes = observacoesEntry.Text;


            // The notes are not validated, so they may be empty and still be sent.
            if (String.IsNullOrEmpty(km) || String.IsNullOrEmpty(agua) || String.IsNullOrEmpty(gasoleo) || String.IsNullOrEmpty(bateria) || String.IsNullOrEmpty(pneu))
            {
                await DisplayAlert("Aviso", "Preencha todos os campos e selecione Sim ou Não para todas as opções.", "OK");
                return;
            }

            if (await SalvarDadosSOAP(km, agua, gasoleo, bateria, pneu, observacoes))
            {
               await  DisplayAlert("Sucesso", "Dados enviados com sucesso!", "OK");
               Application.Current.MainPage = new Principal();
            }

        }

        /// <summary>
        /// When a box becomes checked, the handler clears its partner's flag and its partner's
        /// checkbox. Setting the partner's IsChecked raises the partner's handler with Value false,
        /// which only resets that flag, so there is no loop.
        /// </summary>
        private void aguaSimEntry_CheckedChanged(object sender, CheckedChangedEventArgs e)
        {
            aguaSim = e.Value;
            if (e.Value)
            {
                aguaNao = false;
                aguaNaoEntry.IsChecked = false;
            }
        }

        private void aguaNaoEntry_CheckedChanged(object sender, CheckedChangedEventArgs e)
        {
            aguaNao = e.Value;
            if (e.Value)
            {
                aguaSim = false;
                aguaSimEntry.IsChecked = false;
            }
        }

        private void gasoleoSimEntry_CheckedChanged(object sender, CheckedChangedEventArgs e)
        {
            gasoleoSim = e.Value;
            if (e.Value)
            {
                gasoleoNao = false;
                gasoleoNaoEntry.IsChecked = false;
            }
        }

        private void gasoleoNaoEntry_CheckedChanged(object sender, CheckedChangedEventArgs e)
        {
            gasoleoNao = e.Value;
            if (e.Value)
            {
                gasoleoSim = false;
                gasoleoSimEntry.IsChecked = false;
            }
        }

        private void bateriaSimEntry_CheckedChanged(object sender, CheckedChangedEventArgs e)
        {
            bateriaSim = e.Value;
            if (e.Value)
            {
                bateriaNao = false;
                bateriaNaoEntry.IsChecked = false;
            }
        }

        private void bateriaNaoEntry_CheckedChanged(object sender, CheckedChangedEventArgs e)
        {
            bateriaNao = e.Value;
            if (e.Value)
            {
                bateriaSim = false;
                bateriaSimEntry.IsChecked = false;
            }
        }

        private void pneuSimEntry_CheckedChanged(object sender, CheckedChangedEventArgs e)
        {
            pneuSim = e.Value;
            if (e.Value)
            {
                pneuNao = false;
                pneuNaoEntry.IsChecked = false;
            }
        }

        /// <summary>
        /// Unchecking a box only clears its own flag, so the pair can return to the unanswered
        /// state.
        /// </summary>
        private void pneuNaoEntry_CheckedChanged(object sender, CheckedChangedEventArgs e)
        {
            pneuNao = e.Value;
            if (e.Value)
            {
                pneuSim = false;
                pneuSimEntry.IsChecked = false;
            }
        }

    }
}
