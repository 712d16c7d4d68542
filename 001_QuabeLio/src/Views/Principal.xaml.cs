/*
 * Code-behind of a page whose six click handlers each open one section page by replacing
 * Application.Current.MainPage with a new instance. Nothing is pushed onto a navigation stack, so
 * the previous page is dropped and each visit builds the section afresh, without its earlier
 * state.
 */
using System;
using QuabeLio.Views.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QuabeLio.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Principal : ContentPage
    {
        public Principal()
        {
            InitializeComponent();
        }

        private void Inicio_Clicked(object sender, EventArgs e)
        {
            Application.Current.MainPage = new Inicio();
        }

        private void Fim_Clicked(object sender, EventArgs e)
        {
            Application.Current.MainPage = new Fim();
        }

        private void Combustivel_Clicked(object sender, EventArgs e)
        {
            Application.Current.MainPage = new Combustivel();
        }

        private void Mensagem_Clicked(object sender, EventArgs e)
        {
            Application.Current.MainPage = new Mensagem();
        }

        private void Historico_Clicked(object sender, EventArgs e)
        {
            Application.Current.MainPage = new Historico();
        }

        private void Proximo_Clicked(object sender, EventArgs e)
        {
            Application.Current.MainPage = new Proximo();
        }
    }
}
