/*
 * Android map renderer that takes the pins from a MapCustomPin, clears them from the element and
 * draws them itself as native Google Maps markers once the map is ready. OnElementChanged keeps
 * the pins in customPins before clearing them, and OnMapReady draws them, adds a driver marker at
 * Global.LatUser/LongUser and starts a five-second timer that moves it. Dispose sets googleMap to
 * null, and the timer checks this to stop itself.
 */
using System;
using System.Collections.Generic;

using Android.Content;
using Android.Gms.Maps;
using Android.Gms.Maps.Model;
using Android.Graphics;
using QuabeLio.Droid;
using QuabeLio.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Maps;
using Xamarin.Forms.Maps.Android;
using Xamarin.Forms.Platform.Android;
using static Android.Gms.Maps.GoogleMap;

[assembly: ExportRenderer(typeof(MapCustomPin), typeof(MapCustomPinRenderer))]
namespace QuabeLio.Droid
{
    public class MapCustomPinRenderer : MapRenderer
    {
        public MapCustomPinRenderer(Context context) : base(context)
        {
        }

        /// <summary>
        /// The timer compares this field with the map it was started for, so setting it to null or
        /// replacing it stops the timer.
        /// </summary>
        private GoogleMap googleMap;
        private Marker motoristaMarker;

        private List<Pin> customPins;

        private Marker userMarker;
        protected override void OnElementChanged(ElementChangedEventArgs<Map> e)
        {
            base.OnElementChanged(e);

            if (e.NewElement != null)
            {
                // The pins are copied before the clear below so they survive until OnMapReady. A
                // later element replaces this list.
                customPins = new List<Pin>();

                foreach (Pin pin in e.NewElement.Pins)
                {
                    customPins.Add(pin);
                }
                // Limpar os pinos do mapa pai
                e.NewElement.Pins.Clear();
            }
        }


        private BitmapDescriptor ResizeIcon(Context context, int resourceId, int width, int height)
        {
            var originalBitmap = BitmapFactory.DecodeResource(context.Resources, resourceId);
            // Scales to exactly width by height without keeping the aspect ratio. Passing false
            // turns off bilinear filtering.
            var resizedBitmap = Bitmap.CreateScaledBitmap(originalBitmap, width, height, false);
            return BitmapDescriptorFactory.FromBitmap(resizedBitmap);
        }

        protected override void OnMapReady(GoogleMap map)
        {
            base.OnMapReady(map);

            googleMap = map;

            // Limpar os marcadores antigos
            googleMap.Clear();

            // This is null if no element was set, and then no markers are added, not even the
            // driver marker, and no timer starts.
            if (customPins == null)
            {
                return;
            }

            // Adicionar marcadores personalizados aos pinos anteriores
            foreach (var customPin in customPins)
            {
                var marker = new MarkerOptions();
                marker.SetPosition(new LatLng(customPin.Position.Latitude, customPin.Position.Longitude));
                marker.SetTitle(customPin.Label);
               
                // Any label other than these two keeps the default marker icon.
                if (customPin.Label == "Origem")
                {
                    marker.SetIcon(ResizeIcon(Context, Resource.Drawable.origem, 80, 80));
                 
                }
                else if (customPin.Label == "Destino")
                {
                    marker.SetIcon(ResizeIcon(Context, Resource.Drawable.destino, 80, 80));
                }
                
                googleMap.AddMarker(marker);
            }

            motoristaMarker = googleMap.AddMarker(new Android.Gms.Maps.Model.MarkerOptions().SetPosition(new Android.Gms.Maps.Model.LatLng(Global.LatUser, Global.LongUser)).SetTitle("Motorista").SetIcon(BitmapDescriptorFactory.FromResource(Resource.Drawable.carmarker)));

            Device.StartTimer(TimeSpan.FromSeconds(5), () =>
            {
                if (googleMap != map)
                {
                    return false; // O mapa foi fechado ou substituído: parar a chamada recorrente.
                }
                motoristaMarker.Position = new Android.Gms.Maps.Model.LatLng(Global.LatUser, Global.LongUser);
                return true; // Retorne true para continuar a chamada recorrente.

            });

        }

        protected override void Dispose(bool disposing)
        {
            googleMap = null; // Para o temporizador do marcador do motorista
            base.Dispose(disposing);
        }

    }
}
