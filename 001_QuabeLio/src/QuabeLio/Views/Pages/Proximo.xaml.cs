/*
 * Shows the next freight assigned to the current driver. When the page is created it posts a SOAP
 * request for that freight and fills its labels from tags in the reply. It then tidies the phone
 * labels and, when no freight came back, warns the driver and returns to Principal. The
 * constructor starts this chain without awaiting it, so the page appears before the reply arrives.
 * The field agenda carries the freight number from the fetch to the label step.
 */
using System;
using System.IO;
using System.Xml;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Xml.Linq;
using System.Net;
using System.Threading.Tasks;



namespace QuabeLio.Views.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Proximo : ContentPage
    {
        /// <summary>
        /// Freight number parsed from the reply; if the request or the parse fails on a new page it
        /// stays at its default 0, which shows as "OS 0".
        /// </summary>
        int agenda;
        public Proximo()
        {
            InitializeComponent();
            voltarbtn.Clicked += VoltarButton_Clicked;
            MostrarFrete();

            // Espera pelo frete sem prender a página
            async void MostrarFrete()
            {
                // Must finish before the steps below, since they read agenda and the phone labels
                // that the fetch fills.
                await PegarDadosFrete();

                // Shown with an "OS " prefix, e.g. agenda 1234 gives "OS 1234"; VerificarFrete
                // compares against this exact text.
                fretemotorista.Text = "OS " + agenda.ToString();

                // Empty or "-" values become the bare caption, e.g. "-" turns into "Telemovel: ".
                if (telemovelorigem.Text == "" || telemovelorigem.Text == "-")
                {
                    telemovelorigem.Text = "Telemovel: ";
                }

                if (telemoveldestino.Text == "" || telemoveldestino.Text == "-")
                {
                    telemoveldestino.Text = "Telemovel: ";
                }

                if (telefoneorigem.Text == "" || telefoneorigem.Text == "-")
                {
                    telefoneorigem.Text = "Telefone: ";
                }

                if (telefonedestino.Text == "" || telefonedestino.Text == "-")
                {
                    telefonedestino.Text = "Telefone: ";
                }

                // Runs last so it sees the labels as the fetch and the lines above left them.
                VerificarFrete();
            }
        }

        public async Task PegarDadosFrete()
        {
            // The request body carries the session, a fresh ComId from Sopa.Guido(), the company,
            // the driver and the key, joined by string concatenation.
            XmlDocument soapEnvelopeXml = Sopa.CreateSoapEnvelope(Sopa.Envelope(
                "<Mob xmlns='http://api.fretes.example/'><Session>" + Global.Sessao + "</Session><job>" +
                "<xml ComId='" + Sopa.Guido() + "'>" +
                "<Action>Trans.GetNextFreight</Action>" +
                "<Empresa>" + Global.Empresa + "</Empresa>" +
                "<Motorista>" + Global.Utilizador + "</Motorista>" +
                "<Chave>" + Global.ChaveFrete + "</Chave>" +
                "<Version>1.0</Version>" +
                "</xml>" +
                "</job></Mob>"));
            HttpWebRequest webRequest = Sopa.CreateWebRequestPOST(Global.url, "http://api.fretes.example/Mob");
            Sopa.InsertSoapEnvelopeIntoWebRequest(soapEnvelopeXml, webRequest);

            try
            {
                String soapResult;
                using (var reader = new StreamReader((await webRequest.GetResponseAsync()).GetResponseStream()))
                {
                    soapResult = reader.ReadToEnd();
                }
                // The result is not kept; a malformed reply throws here and goes to the catch,
                // leaving every label as it was.
                XDocument.Parse(soapResult);

                // Each pattern's lazy group ends at the nearest matching closing tag.
                string seagenda = "<Agenda>(.*?)</Agenda>";
                string seentidade = "<Entidade>(.*?)</Entidade>";
                string sekmorigem = "<KM_Origem>(.*?)</KM_Origem>";
                string senomeorigem = "<Nome_Origem>(.*?)</Nome_Origem>";
                string epaisorigem = "<Pais_Origem>(.*?)</Pais_Origem>";
                string setelefoneorigem = "<Telefone_Origem>(.*?)</Telefone_Origem>";
                string setelemovelorigem = "<Telemovel_Origem>(.*?)</Telemovel_Origem>";
                string sekmdestino = "<KM_Destino>(.*?)</KM_Destino>";
                string senomedestino = "<Nome_Destino>(.*?)</Nome_Destino>";
                string epaisdestino = "<Pais_Destino>(.*?)</Pais_Destino>";
                string setelefonedestino = "<Telefone_Destino>(.*?)</Telefone_Destino>";
                string setelemoveldestino = "<Telemovel_Destino>(.*?)</Telemovel_Destino>";
                string sepesoorigem = "<Quantidade_Origem>(.*?)</Quantidade_Origem>";
                string sepesodestino = "<Quantidade_Destino>(.*?)</Quantidade_Destino>";


                // Parsed before any label is set, so a non-integer value reaches the catch with
                // every label unchanged and agenda holding its previous value.
                agenda = int.Parse(Sopa.ExtrairValor(soapResult, seagenda));

                produtoecliente.Text = (Sopa.ExtrairValor(soapResult, seentidade));

                kmorigem.Text = (Sopa.ExtrairValor(soapResult, sekmorigem));

                origemlabel.Text = (Sopa.ExtrairValor(soapResult, senomeorigem));

                origemnomelabel.Text = (Sopa.ExtrairValor(soapResult, epaisorigem));

                telefoneorigem.Text = (Sopa.ExtrairValor(soapResult, setelefoneorigem));

                telemovelorigem.Text = (Sopa.ExtrairValor(soapResult, setelemovelorigem));

                kmdestino.Text = (Sopa.ExtrairValor(soapResult, sekmdestino));

                destinolabel.Text = (Sopa.ExtrairValor(soapResult, senomedestino));

                destinonomelabel.Text = (Sopa.ExtrairValor(soapResult, epaisdestino));

                telefonedestino.Text = (Sopa.ExtrairValor(soapResult, setelefonedestino));

                telemoveldestino.Text = (Sopa.ExtrairValor(soapResult, setelemoveldestino));

                pesoorigem.Text = (Sopa.ExtrairValor(soapResult, sepesoorigem));

                pesodestino.Text = (Sopa.ExtrairValor(soapResult, sepesodestino));

                // The request is closed on the success path here and on the failure path in the
                // catch.
                Sopa.FecharSoap(webRequest);
            }
            catch (Exception ex)
            {
                Sopa.FecharSoap(webRequest);
                ex.ToString();
            }
        }

        private void VoltarButton_Clicked(object sender, EventArgs e)
        {
            // Replaces the root page rather than pushing onto a stack, so there is no way back to
            // this page.
            Application.Current.MainPage = new Principal(); // Navegar para a página inicial
        }

        public async void VerificarFrete()
        {
            // The first two checks depend on the "OS " text set after the fetch; each failing case
            // warns, returns to Principal and stops.
            if (fretemotorista.Text == "OS Valor não encontrado")
            {
                await DisplayAlert("Aviso", "Não foi possível localizar um frete", "Ok");
                Application.Current.MainPage = new Principal(); // Navegar para a página inicial

                return; // Para de executar o método
            }

            // Matches the case where agenda was never set by a successful fetch.
            if (fretemotorista.Text == "OS 0")
            {
                await DisplayAlert("Aviso", "Não foi possível localizar um frete", "Ok");
                Application.Current.MainPage = new Principal(); // Navegar para a página inicial

                return; // Para de executar o método
            }

            // Treats an entity label that still equals this text after the fetch as no freight
            // found.
            if (produtoecliente.Text == "produto e cliente")
            {
                await DisplayAlert("Aviso", "Não foi possível localizar um frete", "Ok");
                Application.Current.MainPage = new Principal(); // Navegar para a página inicial
            }
        }



    }
}
