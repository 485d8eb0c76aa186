/*
 * Runs as a hidden form that waits for one GPS fix and saves it to a text file, or deletes the
 * file if no fix comes in time. Load opens the receiver, subscribes to LocationChanged and starts
 * the timer with the 수신타임아웃 interval. A fix with valid speed, latitude, longitude and sea-level
 * altitude is written as four "Name=value" lines, and the timer interval is then set to 종료타임아웃.
 * The timer's interval doubles as the state: on a tick, 수신타임아웃 means no fix arrived in time, and
 * 종료타임아웃 means a fix was saved.
 */
using System;

using System.Drawing;

using System.Windows.Forms;

using System.IO;


using Microsoft.WindowsMobile.Samples.Location;


namespace GpsReceiver
{
	public class Form1 : System.Windows.Forms.Form
	{
		public static string GPS데이타파일명 = @"\gpsdata.txt";
		public static int 수신타임아웃 = 10000;
		/// <summary>
		/// Interval for closing after a save; it must differ from 수신타임아웃, or the tick handler would
		/// take the timeout branch and delete the saved file.
		/// </summary>
		public static int 종료타임아웃 = 1;

		private Gps gps;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Timer tmr수신타임아웃;


		public Form1()
		{
			InitializeComponent();

		}

		private void Form1_Load(object sender, System.EventArgs e)
		{
			this.Hide();

			// Clears any file left from an earlier run, so an old fix is never read as a new one.
			try{File.Delete(GPS데이타파일명);}catch(Exception fe){}

			gps = new Gps();

			gps.LocationChanged += new LocationChangedEventHandler(LocationChanged);

			gps.Open();

			tmr수신타임아웃.Interval = 수신타임아웃;

			tmr수신타임아웃.Enabled = true;

		}

		protected void LocationChanged(object sender, LocationChangedEventArgs args)
		{
			GpsPosition position = gps.GetPosition();

			string 파일문자 = "";

			// The interval test blocks further writes once a fix has been saved and the interval
			// switched.
			if(position != null && position.SpeedValid && position.LatitudeValid && position.LongitudeValid 
				&& position.SeaLevelAltitudeValid && tmr수신타임아웃.Interval == 수신타임아웃)
			{

				if(position.SpeedValid)
				{
					파일문자 += "Speed=" + position.Speed;
				}
				파일문자 += "\r\n";

				if(position.LatitudeValid)
				{
					파일문자 += "Latitude=" + position.Latitude;
				}
				파일문자 += "\r\n";

				if(position.LongitudeValid)
				{
					파일문자 += "Longitude=" + position.Longitude;
				}
				파일문자 += "\r\n";

				if(position.SeaLevelAltitudeValid)
				{
					파일문자 += "SeaLevelAltitude=" + position.SeaLevelAltitude;
				}
				파일문자 += "\r\n";

				try{

					File.Delete(GPS데이타파일명);
					// FileMode.Truncate fails on a missing file, so the file is created first.
					File.Create(GPS데이타파일명).Close();//파일을 생성한후 닫는다.

					StreamWriter sw = new StreamWriter(new FileStream(GPS데이타파일명, FileMode.Truncate), System.Text.Encoding.GetEncoding(949));

					sw.Write(파일문자);

					sw.Close();
				
				}catch(Exception fe){}


				// A 1 ms interval makes the next tick close the form almost at once.
				tmr수신타임아웃.Interval = 종료타임아웃;

				tmr수신타임아웃.Enabled = true;
			}
		}

		private void Form1_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Errors from closing the receiver are swallowed so the form can still close.
			try{gps.Close();}catch(Exception fe){}
		}

		private void tmr수신타임아웃_Tick(object sender, System.EventArgs e)
		{
			tmr수신타임아웃.Enabled = false;

			// Still at the receive interval means no complete fix came within 10000 ms, so no file
			// is left.
			if(tmr수신타임아웃.Interval == 수신타임아웃)
			{
				try{File.Delete(GPS데이타파일명);}catch(Exception fe){}

				this.Close();

				return;
			}

			if(tmr수신타임아웃.Interval == 종료타임아웃)
			{
				this.Close();
			}

		}


		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}


		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.tmr수신타임아웃 = new System.Windows.Forms.Timer();
			this.SuspendLayout();
			// 
			// Form1
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.AutoScroll = true;
			this.ClientSize = new System.Drawing.Size(1, 1);
			this.ControlBox = false;
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.MinimizeBox = false;
			this.Name = "Form1";
			// 
			// tmr수신타임아웃
			// 
			this.tmr수신타임아웃.Interval = 10000;
			// 
			// Events...
			// 
			this.Load += new System.EventHandler(this.Form1_Load);

			this.Closing += new System.ComponentModel.CancelEventHandler(this.Form1_Closing);

			this.tmr수신타임아웃.Tick += new System.EventHandler(this.tmr수신타임아웃_Tick);

			this.ResumeLayout(false);

		}

		#endregion


	}
}
