// Stand-in for XAML Map Control (not served by the NuGet registry here): draws no tiles; only what GalraNo uses.

using System;
using System.ComponentModel;
using System.Globalization;

namespace MapControl
{
    /// <summary>
    /// A geographic position in degrees. Immutable, so one instance can be shared safely.
    /// </summary>
    [TypeConverter(typeof(LocationConverter))]
    public class Location
    {
        public Location()
        {
        }

        public Location(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
        }

        public double Latitude { get; private set; }

        public double Longitude { get; private set; }
    }

    /// <summary>
    /// Converts "latitude,longitude" text (invariant culture), as in XAML Center="32.9,-116.8".
    /// </summary>
    public class LocationConverter : TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            var text = value as string;
            if (text == null)
            {
                return base.ConvertFrom(context, culture, value);
            }

            string[] parts = text.Split(',');
            return new Location(
                double.Parse(parts[0].Trim(), NumberStyles.Float, CultureInfo.InvariantCulture),
                double.Parse(parts[1].Trim(), NumberStyles.Float, CultureInfo.InvariantCulture));
        }
    }
}
