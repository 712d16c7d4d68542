/*
 * Records a fuel fill-up for the current session. EnviarDados reads the picker, the two tank check
 * boxes and the km, litres and document-number entries, and gets the device location. It then
 * builds a SOAP message from those values and the Global session fields, posts it, and returns to
 * Principal once the server accepts it. The fields depositoSim and depositoNao are shared between
 * the check-box handlers and EnviarDados. The litres entry is filtered on every keystroke by
 * DecimalEntry_TextChanged.
 */
using System;
using System.Globalization;
using System.Net;
using System.Xml;
using System.Security;
using System.Text.RegularExpressions;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;

namespace QuabeLio.Views.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Combustivel : ContentPage
    {
        /// <summary>
        /// Becomes 1 or 0 in EnviarDados just before the envelope is built, and is sent as the
        /// Cheio element.
        /// </summary>
        private int cheio;
        /// <summary>
        /// This flag and depositoNao mirror the two check boxes. When both are false nothing is
        /// ticked, and EnviarDados stops with an error instead of sending.
        /// </summary>
        private bool depositoSim;
        private bool depositoNao;

        public Combustivel()
        {
            InitializeComponent();
            // InicioButton reuses the back handler, so it also replaces MainPage with a new
            // Principal.
            InicioButton.Clicked += VoltarButton_Clicked;
            Global.Accao = "G"; // Inicializa dar busca

            //Controle de "Litros" para permitir apenas números
            litrosEntry.TextChanged += DecimalEntry_TextChanged;
        }

        // Botão voltar à página de Principal
        private void VoltarButton_Clicked(object sender, EventArgs e)
        {
            App.Current.MainPage = new Principal();
        }

        // Dados a ser registrado
        private async void EnviarDados(object sender, System.EventArgs e)
        {
            // This is null when nothing is picked. Only the exact text "Gasóleo" yields "G" below,
            // so a null or any other item is sent as "B".
            string tipoCombustivel = picker.SelectedItem?.ToString();

            // Obtenha a localização atual do dispositivo
            Location location = await LocationService.LerLocalizacao();
            // The location is checked before the fields, so with no location the user sees the
            // location warning even when the fields are empty.
            if (location == null)
            {
                await DisplayAlert("Aviso", "Não foi possível obter a localização. Ative a localização e tente de novo.", "OK");
                return;
            }
            double latitude = location.Latitude;
            double longitude = location.Longitude;

            if (!string.IsNullOrEmpty(kmEntry.Text) && !string.IsNullOrEmpty(litrosEntry.Text))
            {
                decimal km = decimal.Parse(kmEntry.Text);
                decimal litros = decimal.Parse(litrosEntry.Text);
                string numeroDocumento = numeroDocumentoEntry.Text;

                // For example, ticking "sim" sends Cheio 1 and ticking "não" sends Cheio 0. The
                // handlers never leave both flags true.
                if (depositoSim)
                {
                    cheio = 1;
                }
                else if (depositoNao)
                {
                    cheio = 0;
                }
                else
                {
                    await DisplayAlert("Erro", "Por favor, selecione se o depósito está cheio ou não.", "OK");
                    return;
                }

                if (tipoCombustivel == "Gasóleo")
                {
                    Global.TipoCombustivel = "G";
                }
                else
                {
                    Global.TipoCombustivel = "B";
                }
                Global.Accao = "C"; // Guardar na base de dados

                // InvariantCulture writes the decimals and doubles with a dot, so 40.25 litres is
                // sent as 40.25 whatever the device culture. Only the document number is escaped,
                // so characters such as < or & in it cannot break the XML. Session appears twice,
                // both times from Global.Sessao.
                XmlDocument soapEnvelope = Sopa.CreateSoapEnvelope(Sopa.Envelope(string.Format(CultureInfo.InvariantCulture,
                    "<Mob xmlns='http://api.service.example/'>\r\n" +
                    "                    <Session>{0}</Session>\r\n" +
                    "                    <job>\r\n" +
                    "                        <xml ComId='{1}'>\r\n" +
                    "                            <Action>Trans.Gas</Action>\r\n" +
                    "                            <Version>1.0</Version>\r\n" +
                    "                            <Query>Debit</Query>\r\n" +
                    "                            <VatNumber>{2}</VatNumber>\r\n" +
                    "                            <Empresa>{3}</Empresa>\r\n" +
                    "                            <Session>{4}</Session>\r\n" +
                    "                            <KM>{5}</KM>\r\n" +
                    "                            <X>{6}</X>\r\n" +
                    "                            <Y>{7}</Y>\r\n" +
                    "                            <Quantidade>{8}</Quantidade>\r\n" +
                    "                            <Accao>{9}</Accao>\r\n" +
                    "                            <User>{10}</User>\r\n" +
                    "                            <TipoCombustivel>{11}</TipoCombustivel>\r\n" +
                    "                            <Cheio>{12}</Cheio>\r\n" +
                    "                            <Observacoes>{13}</Observacoes> <!-- Agora está dentro de <xml> -->\r\n" +
                    "                        </xml>\r\n" +
                    "                    </job>\r\n" +
                    "                </Mob>",
                    Global.Sessao, Sopa.Guido(), Global.Contribuinte, Global.Empresa, Global.Sessao,
                    km, latitude, longitude, litros, Global.Accao, Global.Utilizador,
                    Global.TipoCombustivel, cheio, SecurityElement.Escape(numeroDocumento))));

                HttpWebRequest webRequest = Sopa.CreateWebRequestPOST(Global.url, "http://api.service.example/Mob");
                Sopa.InsertSoapEnvelopeIntoWebRequest(soapEnvelope, webRequest);
                // The response body is never read. Success depends only on GetResponseAsync not
                // throwing a WebException.
                try
                {
                    (await webRequest.GetResponseAsync()).Close();
                }
                catch (WebException)
                {
                    // On failure the page and its entries stay as they are, so the user can resend
                    // without retyping.
                    Sopa.FecharSoap(webRequest);
                    await DisplayAlert("Erro", "Não guardado. Tente de novo, por favor. Caso continue, fale com a central.", "OK");
                    return;
                }
                // The alert is awaited, so navigation happens only after the user dismisses it.
                await DisplayAlert("Aviso", "Registrado com sucesso", "OK");
                Sopa.FecharSoap(webRequest);
                App.Current.MainPage = new Principal();
            }
            else
            {
                await DisplayAlert("Erro", "Os campos são obrigatórios", "OK");
            }
        }

        private void depositoSimEntry_CheckedChanged(object sender, CheckedChangedEventArgs e)
        {
            depositoSim = e.Value;
            if (e.Value)
            {
                depositoNao = false;
                // Clearing the other box raises its CheckedChanged with false, which only clears
                // its own flag, so the two handlers do not call each other in a loop.
                depositoNaoEntry.IsChecked = false;
            }
        }

        private void depositoNaoEntry_CheckedChanged(object sender, CheckedChangedEventArgs e)
        {
            depositoNao = e.Value;
            if (e.Value)
            {
                depositoSim = false;
                depositoSimEntry.IsChecked = false;
            }
        }

        /// <summary>
        /// Restoring the old text raises TextChanged again. The old value was accepted earlier, so
        /// the second pass stops there.
        /// </summary>
        private void DecimalEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Verificar se o novo texto contém apenas números decimais com duas casas decimais
            if (!IsNumericWithTwoDecimals(e.NewTextValue))
            {
                // Se não, restaurar o valor antigo
                litrosEntry.Text = e.OldTextValue;
            }
        }

        private bool IsNumericWithTwoDecimals(string text)
        {
            // Verificar se o texto está vazio ou é null
            if (string.IsNullOrEmpty(text))
            {
                // An empty entry is allowed so the user can delete everything. EnviarDados still
                // rejects it as a required field.
                return true; // Permitir vazio ou null
            }

            // Usar expressão regular para permitir apenas números decimais com duas casas decimais
            Regex regex = new Regex(@"^\d+(\,\d{0,2})?$");
            // "12", "12," and "12,55" match. "12,555", "12.5" and ",5" do not, because only a
            // comma separator, at most two decimals and at least one leading digit are allowed.
            return regex.IsMatch(text);
        }
    }
}
