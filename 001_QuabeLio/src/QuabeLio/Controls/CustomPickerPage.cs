/*
 * Adds two settable string properties to the Xamarin.Forms.Maps Pin type.
 */
using Xamarin.Forms;
using Xamarin.Forms.Maps;

namespace QuabeLio.Controls
{
    public class CustomPin : Pin
    {
        public string Id { get; set; }
        public string IconType { get; set; }
    }
}
