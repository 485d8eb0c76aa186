// Stand-in for Microsoft.WindowsMobile.Samples.Location, the Windows Mobile wrapper around a GPS
// device, which cannot be had here. Fixes come from the text file gpsfix.txt in the working
// directory, one Name=value a line (Speed, Latitude, Longitude, SeaLevelAltitude).
using System;
using System.Globalization;
using System.IO;

namespace Microsoft.WindowsMobile.Samples.Location
{
	public delegate void LocationChangedEventHandler(object sender, LocationChangedEventArgs args);

	public class LocationChangedEventArgs : EventArgs
	{
	}

	public class GpsPosition
	{
		public double Speed, Latitude, Longitude, SeaLevelAltitude;
		public bool SpeedValid, LatitudeValid, LongitudeValid, SeaLevelAltitudeValid;
	}

	public class Gps
	{
		public event LocationChangedEventHandler LocationChanged;

		private System.Windows.Forms.Timer tmr위치;

		/// <summary>
		/// Raises LocationChanged once a second until Close(), on the thread that called Open().
		/// </summary>
		public void Open()
		{
			tmr위치 = new System.Windows.Forms.Timer();
			tmr위치.Interval = 1000;
			tmr위치.Tick += delegate
			{
				if(LocationChanged != null)
				{
					LocationChanged(this, new LocationChangedEventArgs());
				}
			};
			tmr위치.Enabled = true;
		}

		public void Close()
		{
			if(tmr위치 != null)
			{
				tmr위치.Dispose();
				tmr위치 = null;
			}
		}

		/// <summary>
		/// Reads gpsfix.txt at each call: no file gives null; a name with a number sets that value
		/// and its Valid flag, a missing name or a value that is not a number leaves it not valid.
		/// </summary>
		public GpsPosition GetPosition()
		{
			if(!File.Exists("gpsfix.txt"))
			{
				return null;
			}

			GpsPosition position = new GpsPosition();

			foreach(string line in File.ReadAllLines("gpsfix.txt"))
			{
				string[] pair = line.Split(new char[] { '=' }, 2);
				double value;

				if(pair.Length < 2 || !double.TryParse(pair[1].Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out value))
				{
					continue;
				}

				switch(pair[0].Trim())
				{
					case "Speed": position.Speed = value; position.SpeedValid = true; break;
					case "Latitude": position.Latitude = value; position.LatitudeValid = true; break;
					case "Longitude": position.Longitude = value; position.LongitudeValid = true; break;
					case "SeaLevelAltitude": position.SeaLevelAltitude = value; position.SeaLevelAltitudeValid = true; break;
				}
			}

			return position;
		}
	}
}
