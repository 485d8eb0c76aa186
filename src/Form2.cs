/*
 * Runs as a hidden form that polls the GPS receiver on a timer until a fix with valid latitude and
 * longitude arrives, then writes it to the file named by Form1.GPS데이타파일명 and closes. With 수신타임 at
 * 3000 ms and 최대수신횟수 at 30, it gives up after roughly 90 seconds of polls without leaving a file,
 * and the cancel button stops it sooner.
 */
using System;

using System.Drawing;
using System.Windows.Forms;
using System.IO;
using Microsoft.WindowsMobile.Samples.Location;


namespace GpsReceiver
{
	public class Form2 : System.Windows.Forms.Form
	{
		public static string GPS데이타파일명 = @"\gpsdata.txt";
		public static int 수신타임 = 3000;
		public static int 수신횟수 = 0;
		public static int 최대수신횟수 = 30;

		private Gps gps;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Timer tmr수신;
		private System.Windows.Forms.ProgressBar prg수신상태;
		private System.Windows.Forms.Button button1;
		private System.Windows.Forms.Label label1;
		
		public Form2()
		{
			InitializeComponent();
		}


		private void Form2_Load(object sender, System.EventArgs e)
		{
			this.Hide();

			try{File.Delete(Form1.GPS데이타파일명);}catch(Exception fe){}

			gps = new Gps();

			gps.Open();

			// The counter is static, so it is reset here for each new form.
			수신횟수 = 0;

			tmr수신.Interval = 수신타임;

			tmr수신.Enabled = true;

		}

		private void button1_Click(object sender, System.EventArgs e)
		{
			tmr수신.Enabled = false;

			gps.Close();

			this.Close();

		}

		private void tmr수신_Tick(object sender, System.EventArgs e)
		{
			// The timer stays off while a poll runs and is turned back on only at the end, so
			// ticks never overlap.
			tmr수신.Enabled = false;

			GpsPosition position = gps.GetPosition();

			string 파일문자 = "";

			if(position != null && position.LatitudeValid && position.LongitudeValid)
			{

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

				try{

					File.Delete(Form1.GPS데이타파일명);
					// Created first because FileMode.Truncate needs an existing file.
					File.Create(Form1.GPS데이타파일명).Close();//파일을 생성한후 닫는다.

					StreamWriter sw = new StreamWriter(new FileStream(Form1.GPS데이타파일명, FileMode.Truncate), System.Text.Encoding.GetEncoding(949));

					sw.Write(파일문자);

					sw.Close();
				
				}catch(Exception fe){}

				gps.Close();

				this.Close();

				return;

			}

			수신횟수++;

			// Percent of polls used, e.g. 15 of 30 gives 15 * 100 / 30 = 50.
			try{prg수신상태.Value = 수신횟수 * 100 / 최대수신횟수;}catch(Exception e1){}

			if(수신횟수 >= 최대수신횟수)
			{
				gps.Close();

				this.Close();

				return;

			}

			// Reached only when no fix was saved and polls remain.
			tmr수신.Enabled = true;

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
			this.tmr수신 = new System.Windows.Forms.Timer();
			this.prg수신상태 = new System.Windows.Forms.ProgressBar();
			this.button1 = new System.Windows.Forms.Button();
			this.label1 = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// Form2
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.AutoScroll = true;
			this.ClientSize = new System.Drawing.Size(170, 80);
			this.ControlBox = false;
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.Location = new System.Drawing.Point(65, 300);
			this.MinimizeBox = false;
			this.Name = "Form2";
			this.TopMost = true;
			// 
			// tmr수신
			// 
			this.tmr수신.Interval = 1000;
			// 
			// prg수신상태
			// 
			this.prg수신상태.Location = new System.Drawing.Point(3, 28);
			this.prg수신상태.Name = "prg수신상태";
			this.prg수신상태.Size = new System.Drawing.Size(164, 20);
			// 
			// button1
			// 
			this.button1.Location = new System.Drawing.Point(48, 54);
			this.button1.Name = "button1";
			this.button1.Size = new System.Drawing.Size(72, 20);
			this.button1.TabIndex = 1;
			this.button1.Text = "취소";
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(3, 5);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(164, 20);
			this.label1.Text = "GPS 수신중입니다...";
			this.label1.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			//Events...

			this.Load += new System.EventHandler(Form2_Load);

			this.button1.Click += new System.EventHandler(this.button1_Click);

			this.tmr수신.Tick += new System.EventHandler(this.tmr수신_Tick);

			this.Controls.Add(this.label1);
			this.Controls.Add(this.button1);
			this.Controls.Add(this.prg수신상태);
			this.ResumeLayout(false);

		}


		#endregion 

	}
}
