/*
 * Builds the app's SOAP 1.1 requests. Envelope wraps a body in soap:Envelope and soap:Body, and
 * CreateSoapEnvelope parses that text into an XmlDocument. CreateWebRequestPOST sets up a POST
 * with the SOAPAction header, and InsertSoapEnvelopeIntoWebRequest writes the document as the
 * request body. LocationService calls them in that order, then closes the response and calls
 * FecharSoap.
 */
using System;
using System.IO;
using System.Net;
using System.Security;
using System.Text.RegularExpressions;
using System.Xml;

namespace QuabeLio
{
    // Ajudas para falar com o serviço SOAP da central
    public static class Sopa
    {
        /// <summary>
        /// The body is inserted as is, so its values must already be XML-escaped or LoadXml in
        /// CreateSoapEnvelope throws XmlException.
        /// </summary>
        public static string Envelope(string corpo)
        {
            return "<?xml version='1.0' encoding='utf-8'?><soap:Envelope xmlns:xsi='http://www.w3.org/2001/XMLSchema-instance' xmlns:xsd='http://www.w3.org/2001/XMLSchema' xmlns:soap='http://schemas.xmlsoap.org/soap/envelope/'><soap:Body>" + corpo + "</soap:Body></soap:Envelope>";
        }

        public static XmlDocument CreateSoapEnvelope(string xml)
        {
            XmlDocument soapEnvelopeXml = new XmlDocument();
            soapEnvelopeXml.LoadXml(xml);
            return soapEnvelopeXml;
        }

        public static XmlDocument CreateSoapEnvelope_Login(string user, string password)
        {
            // SecurityElement.Escape turns characters such as & and < into entities, so user and
            // PIN cannot break the XML; Global.Versao is not escaped.
            return CreateSoapEnvelope(Envelope("<Access xmlns='http://api.backend.example/'><Utilizador>" + SecurityElement.Escape(user) + "</Utilizador><Senha>" + SecurityElement.Escape(password) + "</Senha><Versao>" + Global.Versao + "</Versao></Access>"));
        }

        public static HttpWebRequest CreateWebRequestPOST(string url, string action)
        {
            HttpWebRequest webRequest = (HttpWebRequest)WebRequest.Create(url);
            webRequest.Headers.Add("SOAPAction", action);
            webRequest.ContentType = "text/xml;charset=\"utf-8\"";
            webRequest.Accept = "text/xml";
            webRequest.Method = "POST";
            return webRequest;
        }

        public static void InsertSoapEnvelopeIntoWebRequest(XmlDocument soapEnvelopeXml, HttpWebRequest webRequest)
        {
            using (Stream stream = webRequest.GetRequestStream())
            {
                soapEnvelopeXml.Save(stream);
            }
        }

        public static void FecharSoap(HttpWebRequest webRequest)
        {
            webRequest.Abort();
        }

        public static string Guido()
        {
            return Guid.NewGuid().ToString();
        }

        public static string ExtrairValor(string texto, string padrao)
        {
            Match resultado = Regex.Match(texto, padrao);
            // No match gives the text "Valor não encontrado", not null; a pattern without a
            // capture group gives an empty string.
            return resultado.Success ? resultado.Groups[1].Value : "Valor não encontrado";
        }
    }
}
