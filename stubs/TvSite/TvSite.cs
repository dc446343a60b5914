// Stand-in for the listings site (tv.so-net.ne.jp), which cannot be reached from here.
// TvSite.exe PORT LISTINGS answers GET /chart/cs/<key>.action?...&head=<yyyyMMddHHmm>, which the
// program sends through the proxy setting (http_proxy=http://127.0.0.1:PORT), with that
// channel's programmes for the 24 hours from head, in the markup that Cls_AnalyzeTVData reads.
// LISTINGS is a UTF-8 tab-separated file: key, start HH:mm, minutes, genre code, title, summary.
// A start earlier than head's time of day falls on the next day.
using System;
using System.Globalization;
using System.IO;
using System.Net;
using System.Text;

namespace TVKING_CS
{
	public class TvSite
	{
		public static void Main(string[] args)
		{
			HttpListener listener = new HttpListener();
			listener.Prefixes.Add("http://*:" + args[0] + "/");
			listener.Start();
			Console.WriteLine("listening on " + args[0]);
			while (true)
			{
				HttpListenerContext context = listener.GetContext();
				string strPath = context.Request.Url.AbsolutePath;
				string strHead = context.Request.QueryString["head"];
				byte[] bytPage;
				if (strPath.StartsWith("/chart/cs/") && strPath.EndsWith(".action") && strHead != null)
				{
					string strKey = strPath.Substring(10, strPath.Length - 10 - 7);
					DateTime dtHead = DateTime.ParseExact(strHead, "yyyyMMddHHmm", CultureInfo.InvariantCulture);
					string strLink = "http://tv.so-net.ne.jp" + strPath;
					bytPage = Encoding.UTF8.GetBytes(MakePage(strKey, dtHead, strLink, File.ReadAllLines(args[1], Encoding.UTF8)));
					context.Response.ContentType = "text/html; charset=utf-8";
				}
				else
				{
					context.Response.StatusCode = 404;
					bytPage = Encoding.UTF8.GetBytes("Not Found");
				}
				context.Response.OutputStream.Write(bytPage, 0, bytPage.Length);
				context.Response.Close();
			}
		}

		private static string MakePage(string strKey, DateTime dtHead, string strLink, string[] strListings)
		{
			StringBuilder sb = new StringBuilder();
			sb.Append("<html><head><meta charset=\"utf-8\"><title>" + strKey + "</title></head><body>\r\n");
			sb.Append("<p class=\"rss\"><a class=\"linkArrowA \" href=\"" + strLink + "\" target=\"_blank\">RSS</a></p>\r\n");
			int intId = 0;
			foreach (string strLine in strListings)
			{
				string[] cols = strLine.Split('\t');
				if (cols[0] != strKey)
				{
					continue;
				}
				TimeSpan tsStart = TimeSpan.ParseExact(cols[1], "hh\\:mm", CultureInfo.InvariantCulture);
				DateTime dtStart = dtHead.Date + tsStart;
				if (tsStart < dtHead.TimeOfDay)
				{
					dtStart = dtStart.AddDays(1);
				}
				int intMinutes = int.Parse(cols[2]);
				intId++;
				sb.Append("<div class=\"cell-schedule cell-genre-" + cols[3] + " system\">\r\n");
				sb.Append("<div style=\"height: " + (intMinutes * 3 - 1) + "px;\r\n\">\r\n");
				sb.Append("<span class=\"td-minute\">" + dtStart.ToString("mm") + "</span>\r\n");
				sb.Append("<a href=\"/iepg.tvpi?id=" + intId.ToString("D8") + dtStart.ToString("yyMMddHHmm") + "\">iEPG</a>\r\n");
				sb.Append("<span class=\"schedule-title\">" + cols[4] + "</span>\r\n");
				sb.Append("<span class=\"schedule-summary\">" + cols[5] + "</span>\r\n");
				sb.Append("</div></div>\r\n");
			}
			sb.Append("</body></html>\r\n");
			return sb.ToString();
		}
	}
}
