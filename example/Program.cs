// Host example: what MainActivity does on the phone, on the console platform of the Xamarin.Forms stand-in.
namespace QuabeLio.Example
{
    public static class Program
    {
        public static void Main()
        {
            Xamarin.Forms.Forms.Init();
            Xamarin.Forms.Forms.LoadApplication(new App());
        }
    }
}
