/*
 * Runs the program two ways: as a child mono process whose written data file is read back, and
 * in-process through Application.Run with shortened static timings. Each test first gets a fresh
 * temporary working directory holding the fix for GetPosition and a placeholder data file. Static
 * timing fields set by one test carry into later ones, which is why tests run one at a time.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.WindowsMobile.Samples.Location;
using Xunit;

// The forms share static fields and the working directory.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace GpsReceiver.Tests
{
	public class FormTests
	{
		// Without MONO_IOMAP, \gpsdata.txt is a plain file name in the working directory.
		private const string 데이타파일 = "\\gpsdata.txt";

		/// <summary>
		/// With 고정 null no gpsfix.txt is written, so GetPosition returns null and no fix ever
		/// arrives.
		/// </summary>
		private static string 새폴더(string 고정)
		{
			string 폴더 = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
			Directory.CreateDirectory(폴더);
			if(고정 != null)
			{
				File.WriteAllText(Path.Combine(폴더, "gpsfix.txt"), 고정);
			}
			// The "stale" content means a later missing file proves the form deleted it, and a
			// differing content proves it was overwritten.
			File.WriteAllText(Path.Combine(폴더, 데이타파일), "stale");
			Environment.CurrentDirectory = 폴더;
			return 폴더;
		}

		private static string 실행(string 인자, string 고정)
		{
			string 폴더 = 새폴더(고정);
			// The assembly path is quoted so spaces in it survive; an empty 인자 leaves args empty,
			// so Main starts Form1.
			ProcessStartInfo info = new ProcessStartInfo("mono", "\"" + typeof(Form1).Assembly.Location + "\" " + 인자);
			info.WorkingDirectory = 폴더;
			info.UseShellExecute = false;
			using(Process process = Process.Start(info))
			{
				bool 종료 = process.WaitForExit(30000);
				// The process is killed before the assertion fails, so a hung child does not
				// outlive the test.
				if(!종료)
				{
					process.Kill();
				}
				Assert.True(종료, "the program did not exit by itself");
			}
			return File.ReadAllText(Path.Combine(폴더, 데이타파일));
		}

		// Runs the form as Main does, but ends its loop if it has not closed within 15 s.
		private static void 열기(Form form)
		{
			bool 초과 = false;
			Timer 감시 = new Timer();
			감시.Interval = 15000;
			// The watchdog disposes itself and ends the message loop, and 초과 records that it
			// fired.
			감시.Tick += delegate { 초과 = true; 감시.Dispose(); Application.ExitThread(); };
			감시.Start();
			Application.Run(form);
			감시.Dispose();
			Assert.False(초과, "the form did not close by itself");
		}

		// Whether the closed form's GPS still reports locations, that is, was left open.
		private static bool 장치열림(Form2 form)
		{
			Gps gps = (Gps)typeof(Form2).GetField("gps", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
			bool 알림 = false;
			gps.LocationChanged += delegate { 알림 = true; };
			// Pumps messages for 1.5 s, longer than the Gps one-second tick, so an open device
			// would raise at least one event.
			for(Stopwatch 시간 = Stopwatch.StartNew(); 시간.ElapsedMilliseconds < 1500; )
			{
				Application.DoEvents();
			}
			return 알림;
		}

		[Fact]
		public void Progress_start_writes_latitude_and_longitude()
		{
			Assert.Equal("Latitude=37.5\r\nLongitude=127.25\r\n", 실행("progress", "Latitude=37.5\nLongitude=127.25\n"));
		}

		[Fact]
		public void Silent_start_writes_full_fix()
		{
			Assert.Equal("Speed=1.5\r\nLatitude=37.5\r\nLongitude=127.25\r\nSeaLevelAltitude=38\r\n",
				실행("", "Speed=1.5\nLatitude=37.5\nLongitude=127.25\nSeaLevelAltitude=38\n"));
		}

		[Fact]
		public void Silent_without_full_fix_times_out_and_leaves_no_file()
		{
			새폴더("Speed=1.5\nLatitude=37.5\nLongitude=127.25\n");
			// The fix lacks SeaLevelAltitude, so Form1 never gets a full fix and gives up after
			// 2.5 s.
			Form1.수신타임아웃 = 2500;
			열기(new Form1());
			Assert.False(File.Exists(데이타파일));
		}

		[Fact]
		public void Progress_without_fix_stops_after_last_poll()
		{
			새폴더(null);
			Form2.수신타임 = 100;
			Form2.최대수신횟수 = 4;
			Form2 form = new Form2();
			ProgressBar bar = form.Controls.OfType<ProgressBar>().Single();
			열기(form);
			Assert.Equal(4, Form2.수신횟수);
			Assert.Equal(100, bar.Value);
			Assert.False(File.Exists(데이타파일));
			Assert.False(장치열림(form));
		}

		[Fact]
		public void Progress_fix_closes_gps()
		{
			새폴더("Latitude=37.5\nLongitude=127.25\n");
			Form2.수신타임 = 100;
			Form2 form = new Form2();
			열기(form);
			Assert.False(장치열림(form));
		}

		[Fact]
		public void Progress_cancel_closes_before_any_poll()
		{
			새폴더("Latitude=37.5\nLongitude=127.25\n");
			// The click fires at 300 ms, before the first 1000 ms poll, so 수신횟수 stays 0.
			Form2.수신타임 = 1000;
			Form2.최대수신횟수 = 3;
			Form2 form = new Form2();
			Button cancel = form.Controls.OfType<Button>().Single(b => b.Text == "취소");
			Timer click = new Timer();
			click.Interval = 300;
			click.Tick += delegate { click.Dispose(); cancel.PerformClick(); };
			click.Start();
			열기(form);
			Assert.Equal(0, Form2.수신횟수);
			Assert.False(File.Exists(데이타파일));
		}
	}
}
