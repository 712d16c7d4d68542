/*
 * Lets the user pick an urgency level and a preset message, then sends both as a SOAP request. The
 * session, company and user values come from Global, and the envelope and request are built with
 * Sopa helpers. Before the request is built, the urgency text is turned into a number and stored
 * in the shared Global state. On an OK response the user sees a confirmation and the main page
 * becomes Principal, while Voltar returns there without sending anything.
 */
using QuabeLio.Views.Pages;
using Newtonsoft.Json;
using SkiaSharp;
using System;
using System.Net;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace QuabeLio.Views.Pages
{
	public partial class Mensagem : ContentPage
	{

		public Mensagem()
		{
			InitializeComponent();

            // These defaults give both pickers a selection, so SelectedItem.ToString() in
            // SalvarMensagem has a value unless the selection is later cleared.
            pickerurgencia.SelectedItem = "Nenhuma urgência";
            pickermensagem.SelectedItem = "Estou no cliente agora.";
        }

        private async void SalvarMensagem(object sender, EventArgs e)
        {

            string Sessao = Global.Sessao;
            string url = "http://api.service.example/Mob";

            // The urgency text is matched exactly against ten labels, which give the codes 0 to 9;
            // for example, "Um pouco urgente" gives 3. Text that matches none of them leaves
            // Global.Codigo at whatever value it already held.
            Global.Urgencia = pickerurgencia.SelectedItem.ToString();

            if (Global.Urgencia == "Nenhuma urgência")
            {
                Global.Codigo = 0;
            }

            if (Global.Urgencia == "Não é urgente")
            {
                Global.Codigo = 1;
            }

            if (Global.Urgencia == "Quase nenhuma urgência")
            {
                Global.Codigo = 2;
            }

            if (Global.Urgencia == "Um pouco urgente")
            {
                Global.Codigo = 3;
            }

            if (Global.Urgencia == "Quase urgente")
            {
                Global.Codigo = 4;
            }

            if (Global.Urgencia == "Urgente")
            {
                Global.Codigo = 5;
            }

            if (Global.Urgencia == "Muito urgente")
            {
                Global.Codigo = 6;
            }

            if (Global.Urgencia == "Bastante urgente")
            {
                Global.Codigo = 7;
            }

            if (Global.Urgencia == "Quase total urgência")
            {
                Global.Codigo = 8;
            }

            if (Global.Urgencia == "Total urgência")
            {
                Global.Codigo = 9;
            }

            string Utilizador = Global.Utilizador;
           
            string Mensagem = pickermensagem.SelectedItem.ToString();

            // The same Global.Codigo value fills the Codigo element, while the urgency label
            // itself goes into the Urgencia element.
            string soapenv = string.Format(@"<?xml version='1.0' encoding='utf-8'?><soap:Envelope xmlns:xsi='http://www.w3.org/2001/XMLSchema-instance' xmlns:xsd='http://www.w3.org/2001/XMLSchema' xmlns:soap='http://schemas.xmlsoap.org/soap/envelope/'><soap:Body><Mob xmlns='http://api.service.example/'><Session>{0}</Session><job><xml ComId='{1}'><Action>Trans.Message</Action><Empresa>{2}</Empresa><Codigo>{3}</Codigo><Motorista>{4}</Motorista><Urgencia>{5}</Urgencia><Descricao>{6}</Descricao><Version>1.0</Version></xml></job></Mob></soap:Body></soap:Envelope>", Sessao, Sopa.Guido(), Global.Empresa, Global.Codigo, Utilizador, Global.Urgencia, Mensagem);

            HttpWebRequest webRequest = Sopa.CreateWebRequestPOST(Global.url, url);

            Sopa.InsertSoapEnvelopeIntoWebRequest(Sopa.CreateSoapEnvelope(soapenv), webRequest);

            try
            {

                // A non-OK status or a non-HTTP response leaves the page as it is, with no alert.
                // Exceptions are only written to the console, and FecharSoap is called on both the
                // success and the failure path.
                WebResponse webResponse = await webRequest.GetResponseAsync();

                if (webResponse != null)
                {
                    HttpWebResponse httpWebResponce = webResponse as HttpWebResponse;

                    if (httpWebResponce != null
                        && httpWebResponce.StatusCode == HttpStatusCode.OK)
                    {
                        await DisplayAlert("Aviso", "Registrado com sucesso", "OK");
                        Application.Current.MainPage = new Principal();
                    }
                }

                Sopa.FecharSoap(webRequest);
            }
            catch (Exception e2)
            {
                Sopa.FecharSoap(webRequest);
                Console.WriteLine(e2.Message);
            }
        }

        /// <summary>
        /// Returns to Principal without sending or saving anything.
        /// </summary>
        private void Voltar(object sender, EventArgs e)
        {
            Application.Current.MainPage = new Principal();
        }

    }
}
