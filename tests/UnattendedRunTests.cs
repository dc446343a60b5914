/*
 * Runs the built program end to end under mono in a new temp folder. It writes a Setting.xml with
 * two channels and starts TvSite.exe on a free port with a listing file. It points http_proxy at
 * that port and waits for the program to exit on its own. It then checks the reshaped lines in
 * both output files and that each channel's page was saved.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Xml.Serialization;
using Xunit;

namespace TVKING_CS.Tests
{
	public class UnattendedRunTests
	{
		[Fact]
		public void Run_DownloadsEachChannelAndWritesTheReshapedListing()
		{
			string strBin = AppDomain.CurrentDomain.BaseDirectory;
			string strDir = Path.Combine(Path.GetTempPath(), "tvking_" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(strDir);
			File.Copy(Path.Combine(strBin, "TVKING_CS.exe"), Path.Combine(strDir, "TVKING_CS.exe"));
			// A wait of 0 keeps the run short. The extra ",2" on cs_202 shows up in its expected
			// line between the channel name and the number.
			cSetting cSet = new cSetting { strName = new[] { "cs_201,ドラマ局", "cs_202,音楽局,2" }, intNameCount = 2, intNextTime = 0, GENRE = "CSTEST" };
			using (StreamWriter SW = new StreamWriter(Path.Combine(strDir, "Setting.xml")))
			{
				new XmlSerializer(typeof(cSetting)).Serialize(SW, cSet);
			}
			string strListings = Path.Combine(strDir, "listings.txt");
			// Under TvSite.exe's rule, a start before the head time falls on the next day, so the
			// 02:00 line is expected tomorrow. The 07:00 programme, listed on both channels, is
			// expected only once, under cs_201, and 〜 and − are expected as ～ and -.
			File.WriteAllText(strListings,
				"cs_201\t05:30\t60\t103000\tドラマ〜第1話−前編\tあらすじ\n" +
				"cs_201\t07:00\t30\t115000\t共通番組\t同時放送\n" +
				"cs_202\t07:00\t30\t115000\t共通番組\t同時放送\n" +
				"cs_202\t02:00\t60\t110000\t深夜講座\t講座\n", new UTF8Encoding(false));

			// Port 0 lets the system pick a free port. It is released so that TvSite.exe can
			// listen on it.
			TcpListener tcp = new TcpListener(IPAddress.Loopback, 0);
			tcp.Start();
			int intPort = ((IPEndPoint)tcp.LocalEndpoint).Port;
			tcp.Stop();

			using (Process site = Start(Path.Combine(strBin, "TvSite.exe") + " " + intPort + " " + strListings, strDir, intPort))
			{
				try
				{
					// TvSite.exe prints its first line once it is listening, so reading that line
					// keeps the program's first request from being refused.
					site.StandardOutput.ReadLine();
					using (Process app = Start(Path.Combine(strDir, "TVKING_CS.exe"), strDir, intPort))
					{
						// The program must close itself within 60 seconds, or the test fails.
						Assert.True(app.WaitForExit(60000), "TVKING_CS.exe did not close itself");
					}
				}
				finally
				{
					site.Kill();
				}
			}

			string strToday = DateTime.Today.ToString("yyyy/MM/dd");
			string strTomorrow = DateTime.Today.AddDays(1).ToString("yyyy/MM/dd");
			string strLink = "http://tv.so-net.ne.jp/chart/cs/";
			string[] strExpected = new[] {
				strToday + " 05:30," + strToday + " 06:30,ドラマ局,201,ドラマ～第1話-前編,あらすじ,ドラマ,CSTEST," + strLink + "cs_201.action,0,,TVKING_CS",
				strToday + " 07:00," + strToday + " 07:30,ドラマ局,201,共通番組,同時放送,その他,CSTEST," + strLink + "cs_201.action,0,,TVKING_CS",
				strTomorrow + " 02:00," + strTomorrow + " 03:00,音楽局,2,202,深夜講座,講座,趣味／教育,CSTEST," + strLink + "cs_202.action,0,,TVKING_CS",
			};
			Assert.Equal(strExpected, File.ReadAllLines(Path.Combine(strDir, "DL_DATA.txt"), Encoding.Default));
			Assert.Equal(strExpected, File.ReadAllLines(Path.Combine(strDir, "Download", "TVKING_CS.txt"), Encoding.Default));
			Assert.True(File.Exists(Path.Combine(strDir, "Download", "cs_201.html")));
			Assert.True(File.Exists(Path.Combine(strDir, "Download", "cs_202.html")));
			// A failed assert skips this line, so the folder is removed only when every check
			// passed.
			Directory.Delete(strDir, true);
		}

		private static Process Start(string strArguments, string strDir, int intPort)
		{
			ProcessStartInfo psi = new ProcessStartInfo("mono", strArguments);
			psi.WorkingDirectory = strDir;
			psi.UseShellExecute = false;
			psi.RedirectStandardOutput = true;
			// http_proxy sends every request the program makes, including those to the listing
			// site's address, to TvSite.exe on the chosen port.
			psi.EnvironmentVariables["MONO_IOMAP"] = "all";
			psi.EnvironmentVariables["http_proxy"] = "http://127.0.0.1:" + intPort;
			return Process.Start(psi);
		}
	}
}
