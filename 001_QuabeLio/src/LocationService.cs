/*
 * Reports the phone's position to the SOAP service: IniciarEnvioLocalizacao starts one send at
 * once and then one every ten seconds through Device.StartTimer. Each send reads a fix, stores it
 * in Global.LatUser and LongUser, and posts a Trans.Location job built with Sopa's helpers,
 * reading Global.url, Sessao, Empresa and Utilizador at that moment. Any failure is written to the
 * console and the timer carries on. LerLocalizacao is a separate one-shot read that turns any
 * exception into null.
 */
using System;
using System.Net;
using System.Threading.Tasks;
using System.Xml;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace QuabeLio
{
    // Envia a posição do camião à central, logo após o login e depois de tempos a tempos
    public class LocationService
    {
        private static readonly TimeSpan Intervalo = TimeSpan.FromSeconds(10);

        public void IniciarEnvioLocalizacao()
        {
            EnviarLocalizacao();
            // Returning true asks the timer to repeat, and nothing here ever returns false.
            Device.StartTimer(Intervalo, () =>
            {
                EnviarLocalizacao();
                return true;
            });
        }

        // A posição do telefone; null sem posição, sem permissão ou com a localização desligada
        public static async Task<Location> LerLocalizacao()
        {
            try
            {
                return await Geolocation.GetLocationAsync();
            }
            catch (Exception)
            {
                return null;
            }
        }

        private async void EnviarLocalizacao()
        {
            try
            {
                Location location = await Geolocation.GetLocationAsync();
                if (location == null)
                {
                    return;
                }
                // O mapa do Android lê a posição daqui
                Global.LatUser = location.Latitude;
                Global.LongUser = location.Longitude;

                // FormattableString.Invariant writes the coordinates with a dot, e.g. 38.72 rather
                // than 38,72 under a culture that uses a decimal comma.
                XmlDocument soapEnvelopeXml = Sopa.CreateSoapEnvelope(Sopa.Envelope(FormattableString.Invariant($"<Mob xmlns='http://api.service.example/'><Session>{Global.Sessao}</Session><job><xml ComId='{Sopa.Guido()}'><Action>Trans.Location</Action><Version>1.0</Version><Empresa>{Global.Empresa}</Empresa><User>{Global.Utilizador}</User><X>{Global.LatUser}</X><Y>{Global.LongUser}</Y></xml></job></Mob>")));
                HttpWebRequest webRequest = Sopa.CreateWebRequestPOST(Global.url, "http://api.service.example/Mob");
                Sopa.InsertSoapEnvelopeIntoWebRequest(soapEnvelopeXml, webRequest);
                (await webRequest.GetResponseAsync()).Close();
                Sopa.FecharSoap(webRequest);
            }
            catch (Exception ex)
            {
                Console.WriteLine("Erro Localização: " + ex.Message);
            }
        }
    }
}
