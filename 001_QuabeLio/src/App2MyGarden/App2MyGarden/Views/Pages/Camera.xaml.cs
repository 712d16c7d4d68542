using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;
using System.IO;
using System.Net;
using System.Threading.Tasks;
using SkiaSharp;

namespace QuabeLio.Views.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]

    public partial class Camera : ContentPage
    {
        private Stream stream;
        public Camera()
        {
            InitializeComponent();
            InicioButton.Clicked += VoltarButton_Clicked;
            enviarbtn.IsEnabled = false;
            fotosection.IsVisible = false;
            FreteTxt.Text= "OS " + Global.Agenda.ToString();
        }
        private void VoltarButton_Clicked(object sender, EventArgs e)
        {
            // Lógica a ser executada quando o botão Voltar for clicado
            Application.Current.MainPage = new Principal();
        }
        async void CameraButton(object sender, EventArgs e)
        {
                var result = await MediaPicker.CapturePhotoAsync();
                if (result == null)
                    return;

                stream = await result.OpenReadAsync();
                Stream imagem = await result.OpenReadAsync(); //Convertendo a foto para uma stream

                resultImage.Source = ImageSource.FromStream(() => imagem);


                /*FOTO P BUFFER*/ // Buffer é utilizado para armazenar informações da foto no aplicativo e é utilizada pelo FTP.
                stream.Position = 0; //Coloca o cursor no inicio para enviar a foto //retorna o cursor de leitura de 'outra parte do dado' para o inicio.
                using (MemoryStream ms = new MemoryStream())
                {
                    stream.CopyTo(ms);
                    Global.bytes = ms.ToArray(); //Variavel (byte[] bytes) que realiza o armazenamento
                    ComprimirImagem(sender, e);
                    enviarbtn.IsEnabled = true;

                }
        }
        async void Enviar(object sender, EventArgs e)
        {
                if (!await EnviarFotoPorFtpAsync(sender, e))
                {
                    await DisplayAlert("Erro", "A foto não foi enviada. Tente de novo, por favor.", "OK");
                    return;
                }
                resultImage.Source = null;

            // Aparece mensagem de confirmação e guarda a escolha em Result
            string message = "Deseja tirar outra foto?";
            var result = await DisplayAlert("Confirmação", message, "Sim", "Não");

            // Verificando a escolha do Usuário
            if (result)
            {
                CameraButton(sender, e);
            }
            else
            {
                enviarbtn.IsEnabled = false;
                fotobotao.IsVisible = false;
                fotosection.IsVisible = false;
            }

        }
        void Voltar(object sender, EventArgs e)
        {
            // Lógica a ser executada quando o botão Voltar for clicado
            Application.Current.MainPage = new Principal();
        }
        void FreteButton(object sender, EventArgs e)
        {
            fotosection.IsVisible = true;
            CameraButton(sender, e);
        }
        public async Task<bool> EnviarFotoPorFtpAsync(object sender, EventArgs e)
        {
            string ftpServerUrl = Environment.GetEnvironmentVariable("QUABELIO_FTP") ?? "ftp://files.upload.example/";
            // Usuário e Senha do FTP
            string ftpUsername = "";
            string ftpPassword = "";

            string fileName = Sopa.Guido() + "_" + Global.Agenda.ToString() + ".jpeg";
            Uri destinationUrl = new Uri(ftpServerUrl + fileName);

            try
            {
                byte[] imageArrayToSend = Global.ImagemComprensada;
                if (imageArrayToSend == null || imageArrayToSend.Length == 0)
                {
                    // Lógica para lidar com o caso em que os bytes da imagem são nulos ou vazios
                    return false;
                }

                // Crie uma solicitação de upload FTP
                FtpWebRequest request = (FtpWebRequest)WebRequest.Create(destinationUrl);
                request.Method = WebRequestMethods.Ftp.UploadFile;

                // Configurar o nome de usuário e senha do FTP
                request.Credentials = new NetworkCredential(ftpUsername, ftpPassword);

                // Enviar a imagem para o servidor FTP
                using (Stream requestStream = await request.GetRequestStreamAsync())
                {
                    await requestStream.WriteAsync(imageArrayToSend, 0, imageArrayToSend.Length);
                }

                // Obter a resposta do servidor FTP
                FtpWebResponse response = (FtpWebResponse)await request.GetResponseAsync();
                response.Close();
                return true;
            }
            catch (Exception erro)
            {
                Console.WriteLine("Erro: " + erro.Message);
                // Tratar o erro de acordo com a lógica do aplicativo
                return false;
            }
        }

        private void ComprimirImagem(object sender, EventArgs e)
        {
            // Crie uma nova instância da imagem a partir dos bytes
            var originalBitmap = SKBitmap.Decode(Global.bytes);

            // Crie uma nova imagem com as mesmas dimensões
            var compressedBitmap = new SKBitmap(new SKImageInfo(originalBitmap.Width, originalBitmap.Height));

            // Crie uma tela para desenhar a imagem comprimida
            using (var canvas = new SKCanvas(compressedBitmap))
            {
                // Desenhe a imagem original na tela comprimida
                canvas.DrawBitmap(originalBitmap, SKRect.Create(compressedBitmap.Info.Width, compressedBitmap.Info.Height));
            }

            // Converta a imagem comprimida em bytes
            using (var encoded = compressedBitmap.Encode(SKEncodedImageFormat.Jpeg, 40))
            {
                Global.ImagemComprensada = encoded.ToArray();
            }

        }

    }
}
