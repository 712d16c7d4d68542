// Stand-in for the office's SOAP web service (not reachable from here): one POST endpoint on
// 127.0.0.1 that checks drivers' PINs and sessions against its data file, answers from that data
// and prints every request it accepts (action and fields) as its journal.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Xml.Linq;

namespace QuabeLio.Backend
{
    public sealed class Servico
    {
        static readonly XNamespace Soap = "http://schemas.xmlsoap.org/soap/envelope/";
        static readonly string[] Accoes = { "Trans.Begin", "Trans.End", "Trans.Gas", "Trans.Message", "Trans.Location", "Trans.GetHistory", "Trans.GetNextFreight" };
        static readonly string[] CamposHistorico = { "Agenda", "Origem", "Destino", "Data_Origem" };
        static readonly string[] CamposFrete =
        {
            "Agenda", "Entidade", "KM_Origem", "Nome_Origem", "Pais_Origem", "Telefone_Origem", "Telemovel_Origem", "Quantidade_Origem",
            "KM_Destino", "Nome_Destino", "Pais_Destino", "Telefone_Destino", "Telemovel_Destino", "Quantidade_Destino",
        };

        readonly XElement dados;
        readonly TextWriter diario;
        readonly HttpListener ouvinte = new HttpListener();
        readonly ConcurrentDictionary<string, XElement> sessoes = new ConcurrentDictionary<string, XElement>();

        public Servico(string ficheiroDados, TextWriter diario)
        {
            dados = XElement.Load(ficheiroDados);
            this.diario = diario;
        }

        public void Iniciar(string prefixo)
        {
            ouvinte.Prefixes.Add(prefixo);
            ouvinte.Start();
            new Thread(() =>
            {
                while (ouvinte.IsListening)
                {
                    try
                    {
                        Responder(ouvinte.GetContext());
                    }
                    catch (HttpListenerException)
                    {
                    }
                    catch (ObjectDisposedException)
                    {
                    }
                }
            }) { IsBackground = true }.Start();
        }

        public void Parar()
        {
            ouvinte.Close();
        }

        sealed class Falha : Exception
        {
            public Falha(string mensagem) : base(mensagem)
            {
            }
        }

        void Responder(HttpListenerContext contexto)
        {
            XElement resposta;
            try
            {
                resposta = Tratar(XElement.Load(contexto.Request.InputStream));
                contexto.Response.StatusCode = 200;
            }
            catch (Exception erro) when (erro is Falha || erro is System.Xml.XmlException)
            {
                resposta = new XElement(Soap + "Fault", new XElement("faultcode", "soap:Client"), new XElement("faultstring", erro.Message));
                contexto.Response.StatusCode = 500;
            }
            var envelope = new XElement(Soap + "Envelope", new XAttribute(XNamespace.Xmlns + "soap", Soap), new XElement(Soap + "Body", resposta));
            byte[] corpo = Encoding.UTF8.GetBytes(envelope.ToString());
            contexto.Response.ContentType = "text/xml; charset=utf-8";
            contexto.Response.OutputStream.Write(corpo, 0, corpo.Length);
            contexto.Response.Close();
        }

        static XElement Primeiro(XElement elemento, string nome)
        {
            return elemento.DescendantsAndSelf().FirstOrDefault(e => e.Name.LocalName == nome);
        }

        static string Valor(XElement elemento, string nome)
        {
            return Primeiro(elemento, nome)?.Value;
        }

        void Registar(string accao, IEnumerable<XElement> campos)
        {
            lock (diario)
            {
                diario.WriteLine("[serviço] " + accao + string.Concat(campos.Select(c => $" {c.Name.LocalName}={c.Value}")));
                diario.Flush();
            }
        }

        XElement Tratar(XElement pedido)
        {
            XElement acesso = Primeiro(pedido, "Access");
            if (acesso != null)
            {
                return Entrar(acesso);
            }
            XElement mob = Primeiro(pedido, "Mob") ?? throw new Falha("Pedido desconhecido");
            if (!sessoes.ContainsKey(Valor(mob, "Session") ?? ""))
            {
                throw new Falha("Sessão inválida");
            }
            XElement xml = Primeiro(mob, "xml") ?? throw new Falha("Pedido sem job");
            string accao = Valor(xml, "Action");
            if (!Accoes.Contains(accao))
            {
                throw new Falha("Acção desconhecida: " + accao);
            }
            Registar(accao, xml.Elements().Where(e => e.Name.LocalName != "Action"));
            switch (accao)
            {
                case "Trans.GetHistory":
                    return new XElement("MobResult", Fretes(Valor(xml, "Utilizador"), "Concluido")
                        .Select(f => new XElement("Empresa", Campos(f, CamposHistorico))));
                case "Trans.GetNextFreight":
                    return new XElement("MobResult", Fretes(Valor(xml, "Motorista"), "Pendente").Take(1).Select(f => Campos(f, CamposFrete)));
                default:
                    return new XElement("MobResult", "OK");
            }
        }

        XElement Entrar(XElement acesso)
        {
            string utilizador = Valor(acesso, "Utilizador");
            XElement motorista = dados.Elements("Motorista")
                .FirstOrDefault(m => (string)m.Attribute("Utilizador") == utilizador && (string)m.Attribute("Pin") == Valor(acesso, "Senha"))
                ?? throw new Falha("Utilizador ou PIN errados");
            string sessao = Guid.NewGuid().ToString();
            sessoes[sessao] = motorista;
            Registar("Access", acesso.Elements().Where(e => e.Name.LocalName != "Senha"));
            return new XElement("Session",
                new XElement("Sessao", sessao),
                Campos(motorista, "Empresa", "Contribuinte", "Utilizador"));
        }

        IEnumerable<XElement> Fretes(string motorista, string estado)
        {
            return dados.Elements("Frete").Where(f => (string)f.Attribute("Motorista") == motorista && (string)f.Attribute("Estado") == estado);
        }

        static IEnumerable<XElement> Campos(XElement origem, params string[] nomes)
        {
            return nomes.Select(n => new XElement(n, (string)origem.Attribute(n)));
        }
    }
}
