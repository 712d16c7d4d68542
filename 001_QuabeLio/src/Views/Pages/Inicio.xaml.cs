/*
 * Collects a form of text fields and four Sim/Nao check-box pairs (agua, gasoleo, bateria, pneu)
 * and posts them with the device location as a SOAP message. The CheckedChanged handlers keep each
 * pair's bool fields mutually exclusive. EnviarDados turns each pair into "1", "0" or "",
 * validates the form and then calls SalvarDadosSOAP. SalvarDadosSOAP reads the location, escapes
 * the values, builds the envelope through Sopa with session data from Global, sends it and reports
 * the result. An OK response, or the InicioButton, replaces the app's main page with Principal.
 */
namespace QuabeLio.Views.Pages{//pagina para inicio
	using System;
	using System.IO;
	using System.Net;
	using System.Threading.Tasks;
	using Xamarin.Forms;
	using Xamarin.Forms.Xaml;
	using System.Net.Mail;
	using QuabeLio;
	using System.Xml;
	using System.Xml.Linq;
	using System.Security;
	using Xamarin.Essentials;

	[XamlCompilation(XamlCompilationOptions.Compile)]


	public partial class Inicio : ContentPage
	{
		public Inicio()
		{
			InitializeComponent ();

			// InicioButton leads back to Principal without sending anything.
			InicioButton.Clicked += VoltarButton_Clicked;

			Global.Accao="I";//necessário porque se for direto, antes de entrar em nova página, o valor estava como "N" e havia alguma interferencia

		}

		private void RadioTudoBem_CheckedChanged(object sender, CheckedChangedEventArgs e)
		{
		}

		private void VoltarButton_Clicked(object sender, EventArgs e)
		{//passa para pagina Principal
			Application.Current.MainPage = new Principal();
		}


/// <summary>
/// Each Sim/Nao pair mirrors its two check boxes; the handlers keep at most one of a pair true, and
/// both false means the pair is unanswered.
/// </summary>
private bool aguaSim;
private bool aguaNao;
private bool gasoleoSim;
private bool gasoleoNao;
private bool bateriaSim;
private bool bateriaNao;
private bool pneuSim;
private bool pneuNao;

        /// <summary>
        /// SecurityElement.Escape replaces &amp;, &lt;, &gt;, quotes and apostrophes with XML
        /// entities, so "A&amp;B" becomes "A&amp;amp;B" and a typed value cannot break the
        /// hand-built envelope.
        /// </summary>
        private static string EscaparXml(string valor)
        {
            return SecurityElement.Escape(valor);
        }


        /// <summary>
        /// Returns false when there is no location or the request throws, and true once any
        /// response has been read and parsed, whatever its status, so true only means the server
        /// answered.
        /// </summary>
        async Task<bool> SalvarDadosSOAP(string movel, string km, string reboque, string agua, string gasoleo, string bateria, string pneu, string observacoes)
        {

            Location location = await LocationService.LerLocalizacao();//info sobre a geolocalização
            // Returns before anything is built or sent, so nothing is posted without coordinates.
            if (location == null)
            {
                await DisplayAlert("Aviso", "Não foi possível obter a localização. Ative a localização e tente de novo.", "OK");
                return false;
            }
            // Get the latitude and longitude
            double latitude = location.Latitude;
            double longitude = location.Longitude;

            // Only the form values are escaped; the Global values and coordinates are inserted as
            // they are.
            movel = EscaparXml(movel);
            km = EscaparXml(km);
            reboque = EscaparXml(reboque);
            agua = EscaparXml(agua);
            gasoleo = EscaparXml(gasoleo);
            bateria = EscaparXml(bateria);
            pneu = EscaparXml(pneu);
            observacoes = EscaparXml(observacoes);

            // Invariant formatting writes the coordinates culture-neutrally, e.g. a latitude of
            // 38.7 stays 38.7 rather than 38,7 under a Portuguese culture.
            XmlDocument soapEnvelopeXml = Sopa.CreateSoapEnvelope(Sopa.Envelope(FormattableString.Invariant($"<Mob xmlns='http://api.service.example/'><Session>{Global.Sessao}</Session><job><xml ComId='{Sopa.Guido()}'><Action>Trans.Begin</Action><Version>1.0</Version><Query>Debit</Query><Empresa>{Global.Empresa}</Empresa><Session>{Global.Sessao}</Session><VatNumber>{Global.Contribuinte}</VatNumber><KM>{km}</KM><X>{latitude}</X><Y>{longitude}</Y><Movel>{movel}</Movel><Reboque>{reboque}</Reboque><Agua>{agua}</Agua><Gasoleo>{gasoleo}</Gasoleo><Bateria>{bateria}</Bateria><Pneu>{pneu}</Pneu><Observacoes>{observacoes}</Observacoes><User>{Global.Utilizador}</User><Accao>{Global.Accao}</Accao><Contribuinte>{Global.Contribuinte}</Contribuinte></xml></job></Mob>")));
            // The request is created outside the try, so the catch can still close it.
            HttpWebRequest webRequest = Sopa.CreateWebRequestPOST(Global.url, "http://api.service.example/Mob");
            Sopa.InsertSoapEnvelopeIntoWebRequest(soapEnvelopeXml, webRequest);

            try
            {
                string soapResult;
                WebResponse webResponse = await webRequest.GetResponseAsync();
                using (StreamReader rd = new StreamReader(webResponse.GetResponseStream()))
                {
                    soapResult = rd.ReadToEnd();
                }
                // The parsed document is not read further; parsing only makes a body that is not
                // well-formed XML throw into the catch.
                XDocument doc = XDocument.Parse(soapResult);

                // After OK the alert is awaited before the page is replaced; other statuses leave
                // the form filled so the user can retry.
                if (webResponse is HttpWebResponse httpResponse)
                {
                    if (httpResponse.StatusCode == HttpStatusCode.OK)
                    {
                        await DisplayAlert("Aviso", "Dados registrados com sucesso", "OK");
                        Application.Current.MainPage = new Principal();
                    }
                    else
                    {
                        await DisplayAlert("Início: ","Não guardados. Tente de novo Por favor. Caso continue, fale com a central. Obrigado", "Ok");
                    }
                }
                else
                {
                    await DisplayAlert("Erro Início: ", "Contato com o servidor. Tente de novo, por favor.", "Ok");
                }

                Sopa.FecharSoap(webRequest);
                return true;
            }
            catch (Exception ex)
            {
            	// The full exception text, stack trace included, is shown to the user.
            	Sopa.FecharSoap(webRequest);
				await DisplayAlert("Erro Início: ", $"{ex}", "Ok");
                return false;
            }
        }

    
        /// <summary>
        /// Checks run in order: the four pairs first, then movel and km, and only then the SOAP
        /// call, whose result is ignored.
        /// </summary>
        private async void EnviarDados(object sender, EventArgs e)
        {
			var movelEntryValue = movelEntry.Text;
			// Stored before any validation, so Global.Movel holds the typed value even when the
			// form is rejected.
			Global.Movel = movelEntryValue;
            var kmEntryValue = kmEntry.Text;
			// Reboque is always sent as an empty element.
			var remebqueEntryValue = "";

			// Sim maps to "1", Nao to "0" and neither to "", e.g. aguaSim false and aguaNao true
			// gives "0".
			string aguaValue = aguaSim ? "1" : (aguaNao ? "0" : "");
			string gasoleoValue = gasoleoSim ? "1" : (gasoleoNao ? "0" : "");
			string bateriaValue = bateriaSim ? "1" : (bateriaNao ? "0" : "");
			string pneuValue = pneuSim ? "1" : (pneuNao ? "0" : "");


			var observacoesEntryValue = observacoesEntry.Text;

			if (string.IsNullOrEmpty(aguaValue) || string.IsNullOrEmpty(gasoleoValue) || string.IsNullOrEmpty(bateriaValue) || string.IsNullOrEmpty(pneuValue))
		{
			await DisplayAlert("Aviso", "Selecione Sim ou Não para todas as opções (Água, Gasóleo, Bateria e Pneu)", "OK");
			return;
			}

          // Observacoes is optional; only movel and km must be non-empty.
          if (!string.IsNullOrEmpty(movelEntryValue) && !string.IsNullOrEmpty(kmEntryValue))
            {
                await SalvarDadosSOAP(movelEntryValue, kmEntryValue, remebqueEntryValue, aguaValue,gasoleoValue, bateriaValue, pneuValue, observacoesEntryValue);
            }
            else
            {
                await DisplayAlert("Aviso", "Preencha os campos", "OK");
            }
        }

// Agua:
private void aguaSimEntry_CheckedChanged(object sender, CheckedChangedEventArgs e)
{
    // Checking Sim clears Nao in both the field and the UI. Unchecking the Nao box raises its
    // handler with e.Value false, which only sets aguaNao false, so the handlers do not loop.
    aguaSim = e.Value;
    if (e.Value)
    {
        aguaNao = false;
        aguaNaoEntry.IsChecked = false;
    }
}
/// <summary>
/// Unchecking one box leaves the other as it was, so a pair can return to unanswered.
/// </summary>
private void aguaNaoEntry_CheckedChanged(object sender, CheckedChangedEventArgs e)
{
    aguaNao = e.Value;
    if (e.Value)
    {
        aguaSim = false;
        aguaSimEntry.IsChecked = false;
    }
}

// Gasoleo:

private void gasoleoSimEntry_CheckedChanged(object sender, CheckedChangedEventArgs e)
{
    // Same mutual exclusion as agua, for the gasoleo pair.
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

// Bateria:
private void bateriaSimEntry_CheckedChanged(object sender, CheckedChangedEventArgs e)
{
    // Same mutual exclusion as agua, for the bateria pair.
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

// Pneu
private void pneuSimEntry_CheckedChanged(object sender, CheckedChangedEventArgs e)
{
    // Same mutual exclusion as agua, for the pneu pair.
    pneuSim = e.Value;
    if(e.Value)
    {
        pneuNao = false;
        pneuNaoEntry.IsChecked = false;
    }
}
private void pneuNaoEntry_CheckedChanged(object sender, CheckedChangedEventArgs e)
{
    pneuNao = e.Value;
    if(e.Value)
    {
        pneuSim = false;
        pneuSimEntry.IsChecked = false;
    }
}

}}
