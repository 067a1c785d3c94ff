// Stand-in for the location service (System.Device), which Mono lacks: the position comes from the
// "position" entry of the machine file (see Machine.cs), with "latitude" and "longitude".
using System;
using Newtonsoft.Json.Linq;
using Stubs;

namespace System.Device.Location
{
    public class GeoCoordinate
    {
        public static readonly GeoCoordinate Unknown = new GeoCoordinate(double.NaN, double.NaN);

        public GeoCoordinate(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
        }

        public double Latitude { get; private set; }
        public double Longitude { get; private set; }

        public bool IsUnknown
        {
            get { return double.IsNaN(Latitude) || double.IsNaN(Longitude); }
        }
    }

    public class GeoPosition<T>
    {
        public GeoPosition(T location)
        {
            Location = location;
        }

        public T Location { get; private set; }
    }

    public class GeoCoordinateWatcher : IDisposable
    {
        public bool TryStart(bool suppressPermissionPrompt, TimeSpan timeout)
        {
            return !Position.Location.IsUnknown;
        }

        /// <summary>
        /// The file's position, or GeoCoordinate.Unknown when it has none.
        /// </summary>
        public GeoPosition<GeoCoordinate> Position
        {
            get
            {
                JToken position = Machine.Read()["position"];
                if (position == null)
                    return new GeoPosition<GeoCoordinate>(GeoCoordinate.Unknown);
                return new GeoPosition<GeoCoordinate>(new GeoCoordinate((double)position["latitude"], (double)position["longitude"]));
            }
        }

        public void Dispose()
        {
        }
    }
}
