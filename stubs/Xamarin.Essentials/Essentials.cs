// Stand-in for Xamarin.Essentials (not served by the NuGet registry here): the phone's GPS reads
// QUABELIO_LOCATION, its camera "takes" the file QUABELIO_PHOTO names, its browser prints the address,
// its keystore-backed SecureStorage keeps each value in a file under LocalApplicationData.
using System;
using System.Globalization;
using System.IO;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public class Location
    {
        public Location(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
        }

        public double Latitude { get; set; }
        public double Longitude { get; set; }
    }

    public static class Geolocation
    {
        // "lat,lon" in invariant culture; unset: no fix.
        public static Task<Location> GetLocationAsync()
        {
            string setting = Environment.GetEnvironmentVariable("QUABELIO_LOCATION");
            if (string.IsNullOrEmpty(setting))
            {
                return Task.FromResult<Location>(null);
            }
            string[] parts = setting.Split(',');
            return Task.FromResult(new Location(double.Parse(parts[0], CultureInfo.InvariantCulture), double.Parse(parts[1], CultureInfo.InvariantCulture)));
        }
    }

    public class FileResult
    {
        public FileResult(string fullPath)
        {
            FullPath = fullPath;
        }

        public string FullPath { get; }

        public Task<Stream> OpenReadAsync()
        {
            return Task.FromResult<Stream>(File.OpenRead(FullPath));
        }
    }

    public static class MediaPicker
    {
        // Unset: the user cancelled the camera.
        public static Task<FileResult> CapturePhotoAsync()
        {
            string photo = Environment.GetEnvironmentVariable("QUABELIO_PHOTO");
            return Task.FromResult(string.IsNullOrEmpty(photo) ? null : new FileResult(photo));
        }
    }

    public static class SecureStorage
    {
        static string PathOf(string key)
        {
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "SecureStorage", key);
        }

        // Null when nothing was kept under that key.
        public static Task<string> GetAsync(string key)
        {
            string path = PathOf(key);
            return Task.FromResult(File.Exists(path) ? File.ReadAllText(path) : null);
        }

        public static Task SetAsync(string key, string value)
        {
            string path = PathOf(key);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, value);
            return Task.CompletedTask;
        }
    }

    public enum BrowserLaunchMode { SystemPreferred, External }

    public static class Browser
    {
        public static Task OpenAsync(Uri uri, BrowserLaunchMode launchMode)
        {
            Console.WriteLine("Browser: " + uri);
            return Task.CompletedTask;
        }
    }
}
