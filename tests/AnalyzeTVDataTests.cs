/*
 * Checks how Cls_AnalyzeTVData reads a page made of an RSS header and programme blocks. Entry 0 is
 * kept for the RSS link and programmes follow it. Values that fail to be read are logged as
 * tab-separated lines to the file given as the third argument.
 */
using System;
using System.IO;
using Xunit;

namespace TVKING_CS.Tests
{
	public class AnalyzeTVDataTests
	{
		private const string strHeader = "<html><body>\r\n<p class=\"rss\"><a class=\"linkArrowA \" href=\"http://example.jp/rss\" target=\"_blank\">RSS</a></p>\r\n";

		/// <summary>
		/// strHeight is spliced into the inner div tag, so an empty string gives a block with no
		/// height.
		/// </summary>
		private static string Block(string strGenre, string strHeight, string strTitle)
		{
			return "<div class=\"cell-schedule cell-genre-" + strGenre + " system\">\r\n" +
				"<div" + strHeight + ">\r\n" +
				"<span class=\"td-minute\">30</span>\r\n" +
				"<a href=\"/iepg.tvpi?id=000000012612132130\">iEPG</a>\r\n" +
				"<span class=\"schedule-title\">" + strTitle + "</span>\r\n" +
				"<span class=\"schedule-summary\">第１話,　出会い and 別れ</span>\r\n</div></div>\r\n";
		}

		[Fact]
		public void ProgrammeBlock_IsReadInFull()
		{
			string strLog = Path.GetTempFileName();
			// The 89 px height gives 30 minutes, since 30*3-1 is 89 in this block layout. The
			// title and summary checks expect full-width letters and digits to become half-width,
			// !, ? and the comma to become full-width, ［］ to become (), and both kinds of space to
			// be dropped.
			Cls_AnalyzeTVData data = new Cls_AnalyzeTVData(strHeader + Block("103000", " style=\"height: 89px;\r\n\"", "［新］ドラマ!ＡＢＣ１２３?"), "a.html", strLog);

			Assert.Equal(2, data.Program_Count);
			Assert.False(data.IsProgram(0));
			Assert.True(data.IsURL(0));
			Assert.Equal("http://example.jp/rss", data.GetURL(0));
			Assert.True(data.IsProgram(1));
			DateTime dtStart = data.GetProgramStartDay(1);
			Assert.Equal(new DateTime(2026, 12, 13, 21, 30, 0), dtStart);
			Assert.Equal(new DateTime(2026, 12, 13, 22, 0, 0), data.GetEndTime(1, dtStart));
			Assert.Equal("(新)ドラマ！ABC123？", data.GetProgramName(1));
			Assert.Equal("第1話，出会いand別れ", data.GetProgramContents(1));
			Assert.Equal("ドラマ", data.GetProgramGenre(1));
			// An empty log means every value was read.
			Assert.Equal("", File.ReadAllText(strLog));
		}

		[Fact]
		public void BlockWithoutHeight_LastsThirtyMinutesAndIsLogged()
		{
			string strLog = Path.GetTempFileName();
			// With no height, the end falls back to 30 minutes after the start and the failure is
			// logged once.
			Cls_AnalyzeTVData data = new Cls_AnalyzeTVData(strHeader + Block("103000", "", "題"), "a.html", strLog);

			DateTime dtStart = data.GetProgramStartDay(1);
			Assert.Equal(dtStart.AddMinutes(30), data.GetEndTime(1, dtStart));
			string[] strLines = File.ReadAllLines(strLog);
			Assert.Single(strLines);
			Assert.EndsWith("\ta.html\t番組終了日時\t取得失敗", strLines[0]);
		}

		[Fact]
		public void UnknownGenrePlaceholderAndMissingLink()
		{
			string strLog = Path.GetTempFileName();
			// With no RSS header, entry 0 has no link and GetURL returns "". An unknown genre code
			// gives an empty genre, and the block with the placeholder title is not a programme.
			Cls_AnalyzeTVData data = new Cls_AnalyzeTVData("<html><body>\r\n" + Block("999999", "", "題") + Block("100000", "", "番組情報がありません"), "a.html", strLog);

			Assert.Equal("", data.GetProgramGenre(1));
			Assert.True(data.IsProgram(1));
			Assert.False(data.IsProgram(2));
			Assert.False(data.IsURL(0));
			Assert.Equal("", data.GetURL(0));
		}
	}
}
