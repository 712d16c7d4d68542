/*
 * Two map controls built on the Xamarin.Forms map: one carries a route position list that other
 * code fills, the other hides the user marker and exposes a current location as a two-way bindable
 * property.
 */
using System.Collections.Generic;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Maps;

namespace QuabeLio.Controls
{
  public class CustomMap : Xamarin.Forms.Maps.Map
  {
    public List<Position> RouteCoordinates { get; set; } = new List<Position>();

    public CustomMap() 
    {
    }
  }
    public class MapCustomPin : Xamarin.Forms.Maps.Map
    {
        public MapCustomPin()
        {
            IsShowingUser = false;
        }

        public Location UserCurrentLocation
        {
            get { return ((Location)GetValue(UserCurrentLocationProperty)); }
            set { SetValue(UserCurrentLocationProperty, value); }
        }

        public static readonly BindableProperty UserCurrentLocationProperty =
            BindableProperty.Create("UserCurrentLocation", typeof(Location), typeof(MapCustomPin), default(Location), BindingMode.TwoWay);
    }
}
