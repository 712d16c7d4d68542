/*
 * Loads the user's transport history from a SOAP service and shows it as a four-column table that
 * can be searched. The constructor starts the load without waiting for it, then wires the search
 * box and back button. When the load finishes, it fills `historico` and draws every row. Each
 * keystroke in the search box clears the table section, filters `historico` into
 * `historicoAtualizado` and redraws from that list. Tapping an OS label stores its number in
 * `Global.Agenda` and opens the camera page.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using QuabeLio.Models;
using System.Net;
using System.Xml;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Threading.Tasks;

namespace QuabeLio.Views.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Historico : ContentPage
    {
        /// <summary>
        /// Full list returned by the service. It stays null until the load finishes, and also stays
        /// null when the request fails.
        /// </summary>
        public List<Historico2> historico;
        /// <summary>
        /// The rows currently shown. It is either the whole of `historico` (the same list object)
        /// or a filtered copy made by the search handler.
        /// </summary>
        public List<Historico2> historicoAtualizado;
        public Historico()
        {
            InitializeComponent();

            // The local function below is called before it is declared, which C# allows. Because
            // it awaits, the constructor carries on and wires the handlers before any data
            // arrives.
            MostrarHistorico();

            // Espera pelo histórico sem prender a página
            async void MostrarHistorico()
            {
                historico = await PegarHistorico();
                historicoAtualizado = historico; //inicializando para poder usar sem dar erro
                // Draws every loaded row. It adds rows without clearing the section, so it relies
                // on the section still being empty at this point.
                AtualizarTabela();
            }

            // These handlers can fire before the load completes. In that case `historico` is null
            // and the search handler draws nothing.
            pesquisa.TextChanged += CampoPesquisaEntry_TextChanged;
            voltarpaginabtn.Clicked += VoltarButton_Clicked;
        }

        private void VoltarButton_Clicked(object sender, EventArgs e)
        {
            // Replaces the whole main page rather than popping a page, so any navigation stack
            // built here is dropped.
            Application.Current.MainPage = new Principal();
        }

        private async Task OnOsTapped(object sender, EventArgs e)
        {
            if (sender is Label label)
            {
                // The label text is the OS value from the service. It must be a plain integer for
                // `Int32.Parse` to succeed.
                Global.Agenda = Int32.Parse(label.Text);
                // If the app already runs inside a `NavigationPage`, Camera is pushed so the user
                // can go back. Otherwise a new navigation root is created with Camera as its only
                // page.
                if (Application.Current.MainPage is NavigationPage navPage)
                {
                    await navPage.Navigation.PushAsync(new Camera());
                }
                else
                {
                    Application.Current.MainPage = new NavigationPage(new Camera());
                }
            }
        }



        public void CampoPesquisaEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            // The section is cleared first because `AtualizarTabelaPesquisa` only appends. Without
            // this, each keystroke would add a second copy of the rows below the old ones.
            HistoricoSection.Clear();

            string termoPesquisa = e.NewTextValue;

            // An empty or null search text, or data that has not loaded yet, falls through to the
            // else branch and shows the unfiltered list (or nothing).
            if (!String.IsNullOrEmpty(termoPesquisa) && historico != null)
            {
                // This is a case-insensitive substring match on any of the four fields. For
                // example, typing "AB" keeps a row whose Destino is "xabz", because both sides are
                // lowercased before `Contains` is called.
                historicoAtualizado = historico.Where(r =>
                r.OS.ToLower().Contains(termoPesquisa.ToLower()) ||
                r.Origem.ToLower().Contains(termoPesquisa.ToLower()) ||
                r.Destino.ToLower().Contains(termoPesquisa.ToLower()) ||
                r.Data.ToLower().Contains(termoPesquisa.ToLower()))
                .ToList();

                
            }
            else
            {
                historicoAtualizado = historico;
            }
            AtualizarTabelaPesquisa();

        }
        /// <summary>
        /// Builds one `ViewCell` per filtered row in the same layout as `AtualizarTabela`. The
        /// difference is that the Origem and Destino labels also get a right margin of 20.
        /// </summary>
        public void AtualizarTabelaPesquisa()
        {
            if (historicoAtualizado != null)
            {
                foreach (var item in historicoAtualizado)
                {
                    var viewCell = new ViewCell();
                    var rowGrid = new Grid
                    {
                        BackgroundColor = Color.FromHex("#EFEFEF"),
                        Padding = new Thickness(5)
                    };

                    // Four star-width columns share the row width equally, so each field gets a
                    // quarter of it.
                    rowGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                    rowGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                    rowGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                    rowGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

                    var labelOS = new Label { 
                        Text = item.OS, 
                        FontSize = 12,
                        HorizontalOptions = LayoutOptions.Start,
                        Margin = new Thickness(5, 0, 0, 0)
                    };
                    // The lambda captures this row's own `labelOS`, so a tap passes that label's
                    // text to `OnOsTapped`.
                    labelOS.GestureRecognizers.Add(new TapGestureRecognizer
                    {
                        Command = new Command(async () => await OnOsTapped(labelOS, EventArgs.Empty))
                    });
                    Grid.SetColumn(labelOS, 0);
                    rowGrid.Children.Add(labelOS);

                    // The negative left margin of 20 pulls the Origem text left, toward the OS
                    // column.
                    var labelOrigem = new Label { Text = item.Origem, FontSize = 9,    
                        HorizontalOptions = LayoutOptions.Start,
                        Margin = new Thickness(-20, 0, 20, 0) };
                    Grid.SetColumn(labelOrigem, 1);
                    rowGrid.Children.Add(labelOrigem);

                    var labelDestino = new Label { Text = item.Destino, FontSize = 9,   
                        HorizontalOptions = LayoutOptions.Start,
                        Margin = new Thickness(10, 0, 20, 0),
                    };
                    Grid.SetColumn(labelDestino, 2);
                    rowGrid.Children.Add(labelDestino);

                    var labelData = new Label { Text = item.Data, FontSize = 12,   
                        HorizontalOptions = LayoutOptions.Start,
                        Margin = new Thickness(5, 0, 0, 0),
                    };
                    Grid.SetColumn(labelData, 3);
                    rowGrid.Children.Add(labelData);


                    viewCell.View = rowGrid;
                    HistoricoSection.Add(viewCell);
                }
            }

        }

        /// <summary>
        /// Draws the full `historico` list. It is called once, after the initial load. A null list,
        /// from a failed request or no data, leaves the table empty.
        /// </summary>
        public void AtualizarTabela()
        {
            if (historico != null)
            {
                foreach (var item in historico)
                {
                    var viewCell = new ViewCell();
                    var rowGrid = new Grid
                    {
                        BackgroundColor = Color.FromHex("#EFEFEF"),
                        Padding = new Thickness(5)
                    };

                    rowGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                    rowGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                    rowGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                    rowGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

                    var labelOS = new Label { 
                        Text = item.OS, 
                        FontSize = 12,
                        HorizontalOptions = LayoutOptions.Start,
                        Margin = new Thickness(5, 0, 0, 0)
                    };
                    labelOS.GestureRecognizers.Add(new TapGestureRecognizer
                    {
                        Command = new Command(async () => await OnOsTapped(labelOS, EventArgs.Empty))
                    });
                    Grid.SetColumn(labelOS, 0);
                    rowGrid.Children.Add(labelOS);

                    var labelOrigem = new Label { Text = item.Origem, FontSize = 9,    
                        HorizontalOptions = LayoutOptions.Start,
                        Margin = new Thickness(-20, 0, 0, 0) };
                    Grid.SetColumn(labelOrigem, 1);
                    rowGrid.Children.Add(labelOrigem);

                    var labelDestino = new Label { Text = item.Destino, FontSize = 9,   
                        HorizontalOptions = LayoutOptions.Start,
                        Margin = new Thickness(10, 0, 0, 0),
                    };
                    Grid.SetColumn(labelDestino, 2);
                    rowGrid.Children.Add(labelDestino);

                    var labelData = new Label { Text = item.Data, FontSize = 12,   
                        HorizontalOptions = LayoutOptions.Start,
                        Margin = new Thickness(5, 0, 0, 0),
                    };
                    Grid.SetColumn(labelData, 3);
                    rowGrid.Children.Add(labelData);


                    viewCell.View = rowGrid;
                    HistoricoSection.Add(viewCell);
                }
            }
        }



        /// <summary>
        /// Builds a SOAP envelope carrying the session, company and user from `Global`, plus a
        /// fresh `ComId` from `Sopa.Guido`. It POSTs the envelope to `Global.url` and parses the
        /// XML reply into a list.
        /// </summary>
        private async Task<List<Historico2>> PegarHistorico()
        {
            XmlDocument soapEnvelopeXml = Sopa.CreateSoapEnvelope(Sopa.Envelope("<Mob xmlns='http://api.servico.example/'><Session>" + Global.Sessao + "</Session><job><xml ComId='" + Sopa.Guido() + "'><Action>Trans.GetHistory</Action>" +
                "<Empresa>" + Global.Empresa + "</Empresa>" +
                "<Utilizador>" + Global.Utilizador + "</Utilizador>" +
                "</xml></job></Mob>"));
            HttpWebRequest webRequest = Sopa.CreateWebRequestPOST(Global.url, "http://api.servico.example/Mob");

            Sopa.InsertSoapEnvelopeIntoWebRequest(soapEnvelopeXml, webRequest);
            try
            {
                using (WebResponse response = await webRequest.GetResponseAsync())
                {
                    using (var rd = new StreamReader(response.GetResponseStream()))
                    {
                        // The whole response body is read into memory before parsing.
                        string NavejaEspacial = rd.ReadToEnd();
                        Sopa.FecharSoap(webRequest);

                        XDocument navParsed = XDocument.Parse(NavejaEspacial);

                        var listaHistorico = new List<Historico2>();

                        // Each `Empresa` element anywhere in the reply becomes one row. The
                        // `Agenda` element maps to OS and `Data_Origem` maps to Data.
                        foreach (var hist_ in navParsed.Descendants("Empresa"))
                        {
                            listaHistorico.Add(new Historico2
                            {
                                OS = hist_.Element("Agenda").Value,
                                Origem = hist_.Element("Origem").Value,
                                Destino = hist_.Element("Destino").Value,
                                Data = hist_.Element("Data_Origem").Value,
                            });
                        }

                        return listaHistorico;
                    }
                }
            }
            catch (Exception)
            {
                Sopa.FecharSoap(webRequest);
                DisplayAlert("Aviso", "Erro no SOAP", "OK");
                // Returning null on any failure, whether network or parsing, makes both table
                // methods draw nothing. The search handler also then shows nothing.
                return null;
            }
        }


    }
}
