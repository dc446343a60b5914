/*
 * Splits a page of TV-schedule HTML into one chunk per program cell, then pulls each program's
 * fields out of a chunk by searching for text markers around them. The constructor builds the
 * chunk array once, and callers pass a chunk index to the getters; IsProgram tells which indexes
 * hold a usable program. Every getter goes through DataSubstring, which returns the error word
 * when a marker is missing or a cut fails. Most getters then append a line to the error log and
 * return a fallback such as 取得失敗, a default DateTime or a 30-minute end. GetEndTime needs a start
 * time, such as the one from GetProgramStartDay, and text fields are normalized through StringEdit
 * in ReplaceWords.
 */
using System;
using System.Text;
using System.IO;

namespace TVKING_CS
{
	/// <summary>
	/// Cls_AnalyzeTVData の概要の説明です。
	/// Yahoo! TVデータ解析クラス
	/// </summary>
	public class Cls_AnalyzeTVData
	{

		/// <summary>
		/// Written as the second column of each error-log line; the class never opens it.
		/// </summary>
		private string _FileName;
		
		private string strTVData;
		
		/// <summary>
		/// Chunks produced by the constructor's split. Every getter's int argument indexes this
		/// array, so an index outside 0..Program_Count-1 throws.
		/// </summary>
		private string[] strProgram;
		
		const string _ERROR_WORD = "Error";

		private string _ERROR_FILE_NAME;

		const string _SPAN_START = "rowspan=\"";
		const string _SPAN_END = "\"\r\n";

		const string _SPAN_START_RANGE  = "<span class=\"time-range\">\r\n";
		const string _SPAN_END_RANGE = " ";



		/// <summary>
		/// Literal braces are first swapped for full-width ones so that '}' never occurs in the
		/// text. Each program-cell opening tag is then replaced by '}', and the text is split on
		/// it. Element 0 holds whatever comes before the first cell, and every later element starts
		/// just after "cell-genre-".
		/// </summary>
		public Cls_AnalyzeTVData(string s , string file , string error_file)
		{
			strTVData = s;
			strTVData = strTVData.Replace("{","｛");
			strTVData = strTVData.Replace("}","｝");
			strProgram = strTVData.Replace("<div class=\"cell-schedule cell-genre-","}").Split('}');
			_FileName = file;
			_ERROR_FILE_NAME = error_file;
		}


		/// <summary>
		/// Includes the leading element before the first cell, so input without any cell tag still
		/// gives 1.
		/// </summary>
		public int Program_Count
		{
			get
			{
				return strProgram.Length;
			}
		}

		/// <summary>
		/// 有効な番組データか否かを判定
		/// </summary>
		public bool IsProgram(int i)
		{

			bool boo = false;

			// A chunk counts only when it has a td-minute cell and does not contain the notice
			// 番組情報がありません.
			if((strProgram[i].IndexOf("class=\"td-minute\"") > -1 )&&(strProgram[i].IndexOf("番組情報がありません") == -1))
			{
				boo = true;
			}

			return boo;
		}


		/// <summary>
		/// 詳細情報編集
		/// </summary>
		public bool IsURL(int i)
		{
			bool boo = false;

			if(strProgram[i].IndexOf("<p class=\"rss\"><a class=\"linkArrowA \" href=\"") > -1 )
			{
				boo = true;
			}
			
			return boo;
		}

		public string GetURL(int i)
		{
			// Takes the href value up to '" target='. A missing marker or end gives "", and
			// nothing is logged.
			string strURL = this.DataSubstring(i,"<p class=\"rss\"><a class=\"linkArrowA \" href=\"","",0,"\" target=",0);

			if(strURL == _ERROR_WORD)
			{
				strURL = "";
			}
			
			return strURL;
		}



		/// <summary>
		/// 開始時間を算出（放送開始日時）
		/// </summary>
		public DateTime GetProgramStartDay(int i)
		{

			DateTime dt = new DateTime();

			//番組開始時間
			string strProgramID = this.DataSubstring(i," href=\"/iepg.tvpi?id=","",8,"",10);
			// The ID is located through the iepg.tvpi link: 8 characters after the marker are
			// skipped, and with no end word exactly 10 characters are cut.
			if(strProgramID == _ERROR_WORD)
			{
				Write_Error_Log("放送開始日時","取得失敗");
				return dt;
			}
			try
			{
				// Ten characters abcdefghij become "20ab/cd/ef gh:ij". Any part Convert.ToDateTime
				// cannot read throws, which is logged and gives default(DateTime).
				strProgramID = "20" + strProgramID.Substring(0,2) + "/" + strProgramID.Substring(2,2) + "/" +  strProgramID.Substring(4,2) + " " + strProgramID.Substring(6,2) + ":" +  strProgramID.Substring(8,2);
				dt = Convert.ToDateTime(strProgramID);
			}
			catch
			{
				Write_Error_Log("放送開始日時","変換失敗");
				return new DateTime();
			}


			return dt;
			
		}

		/// <summary>
		/// 終了時間を算出（放送終了日時）
		/// </summary>
		public DateTime GetEndTime(int i,DateTime startTime)
		{
			DateTime endTime = startTime;

			int intMinutes = 0;
			string strEndTime = "";

			strEndTime = this.DataSubstring(i,"height: ","",0,"px;\r\n",0);
			
			if(strEndTime == _ERROR_WORD)
			{
				Write_Error_Log("番組終了日時","取得失敗");
				// A missing height still yields an end time, fixed at 30 minutes after the start.
				endTime = startTime.AddMinutes(30);
				return endTime;
			}
						
			try
			{
				// Uses integer division: a height of 90 gives 90/3 + 1 = 31 minutes, and 91 gives
				// 31 as well.
				intMinutes = Convert.ToInt32(strEndTime)/3 + 1;

				//終了時間
				endTime = endTime.AddMinutes(intMinutes);

				//分割時に日付を超越する場合がある。
				if(endTime.CompareTo(startTime) <= 0)
				{
					// Reached when the minutes are not positive; for example, a height of -3 gives
					// 0 minutes, so the end equals the start and is moved a day forward.
					endTime = endTime.AddDays(1);
				}
			}
			catch
			{
				Write_Error_Log("番組終了日時","変換失敗");
				endTime = startTime.AddMinutes(30);
			}
			
			return endTime;
		}

		/// <summary>
		/// 番組名編集
		/// </summary>
		public string GetProgramName(int i)
		{

			// The title is the text between the schedule-title attribute and the next </span>,
			// normalized by ReplaceWords. Failures return a Japanese fallback word instead of
			// throwing.
			string strProgramName = this.DataSubstring(i,"class=\"schedule-title\">","",0,"</span>",0);

			if(strProgramName == _ERROR_WORD)
			{
				Write_Error_Log("番組名","取得失敗");
				return "取得失敗";
			}

			try
			{
				strProgramName = this.ReplaceWords(strProgramName);
			}
			catch
			{
				Write_Error_Log("番組名","変換失敗");
				strProgramName = "変換失敗";
			}
						
			return strProgramName;
		}

		/// <summary>
		/// 内容編集
		/// </summary>
		public string GetProgramContents(int i)
		{
			string strProgramContents;

			strProgramContents = this.DataSubstring(i,"class=\"schedule-summary\">","",0,"</span>",0);
				
			if(strProgramContents == _ERROR_WORD)
			{
				Write_Error_Log("番組内容","取得失敗");
				return "取得失敗";
			}				

			try
			{
				strProgramContents = this.ReplaceWords(strProgramContents);
			}
			catch
			{
				Write_Error_Log("番組内容","変換失敗");
				strProgramContents = "変換失敗";
			}
						
			return strProgramContents;
		}

		/// <summary>
		/// ジャンル編集
		/// </summary>
		public string GetProgramGenre(int i)
		{
			// The genre is the code from the block's start (the split removed cell-genre-) up to
			// " system". An unknown code gives "", which is not logged.
			string strGenre = this.DataSubstring(i,"","",0," system",0);

			if(strGenre == _ERROR_WORD)
			{
				Write_Error_Log("ジャンル","取得失敗");
				return "取得失敗";
			}
			
			try
			{
				switch(strGenre)
				{

					case "100000":
						strGenre = "ニュース／報道";
						break;

					case "106000":
						strGenre = "映画";
						break;

					case "101000":
						strGenre = "スポーツ";
						break;

					case "104000":
						strGenre = "音楽";
						break;

					case "102000":
						strGenre = "情報／ワイドショー";
						break;

					case "108000":
						strGenre = "ドキュメンタリー／教養";
						break;

					case "103000":
						strGenre = "ドラマ";
						break;

					case "105000":
						strGenre = "バラエティー";
						break;

					case "107000":
						strGenre = "アニメ／特撮";
						break;

					case "109000":
						strGenre = "劇場／公演";
						break;

					case "110000":
						strGenre = "趣味／教育";
						break;

					case "111000":
						strGenre = "福祉";
						break;

					case "115000":
						strGenre = "その他";
						break;

					default:
						strGenre = "";
						break;
					
				}
			}
			catch
			{
				Write_Error_Log("ジャンル","変換失敗");
				strGenre = "変換失敗";
			}
				
			return strGenre;
		}


		/// <summary>
		/// 不要な言葉を置換えをする
		/// </summary>
		private string ReplaceWords(string rep)
		{

			string strContents = rep;

			StringEdit strEdit = new StringEdit(strContents);

			// StringEdit methods return a new string without changing their target, so each step
			// wraps the previous result in a new StringEdit. Square brackets of both widths become
			// '(' or ')', and ASCII ! and ? become full-width.
			strEdit = new StringEdit(strEdit.Replace_Change_Symbol("[［]］!?","(())！？",true));
			strEdit = new StringEdit(strEdit.Replace_Alphabet_Narrow(true));
			strContents = strEdit.Replace_Value_Narrow(true);

			strContents = strContents.Replace("<WBR>","");
			strContents = strContents.Replace("<wbr/>","");
			strContents = strContents.Replace("<BR>","");
			strContents = strContents.Replace("<BR","");
			// "&amp;" becomes '&' before the '&' replacement so that it ends up as "＆".
			strContents = strContents.Replace("&amp;","&");
			strContents = strContents.Replace("'","’");
			strContents = strContents.Replace("&","＆");

			strContents = strContents.Replace(",","，");

			// Full-width spaces are first turned into ASCII spaces so that the next line removes
			// both kinds.
			strContents = strContents.Replace("　"," ");
			strContents = strContents.Replace(" ","");

			// Results of 255 characters or more keep their first 254; both 300 and 255 become 254.
			if(strContents.Length >= 255)
			{
				strContents = strContents.Substring(0,254);
			}

			return strContents;

		}


		/// <summary>
		/// idx starts at 0. It moves past startFirstWord when that is given, then past
		/// startSecondWord (searched from that point), and then startOffset is added. The length
		/// runs from idx to the next endWord, or is 0 when there is no endWord, and endOffset is
		/// added to it. An empty start word leaves the search at the chunk start.
		/// </summary>
		private string DataSubstring(
												int pos   //何番目か
												,string startFirstWord		//検索する条件先頭一語目
												,string startSecondWord		//検索する条件先頭二語目（関連文字がふたつある時対応）
												,int startOffset		//検索位置のオフセット
												,string endWord		//検索終了条件
												,int endOffset			//検索終了点のオフセット
												)
		{

			int idx = 0;//検索位置
			int pect = 0;
			string dtstr = _ERROR_WORD;

			//読込開始位置を探す
			if(startFirstWord != "")
			{
				idx = strProgram[pos].IndexOf(startFirstWord);

				//見つからなかったらEroor
				if(idx == -1)
				{	
					return dtstr;				
				}

				//最初に見つけた文字数だけプラスする
				idx = idx + startFirstWord.Length;
				
			}

			//読込開始位置を探す（二語目対応）
			if(startSecondWord != "")
			{
				idx = strProgram[pos].IndexOf(startSecondWord,idx);

				//見つからなかったらEroor
				if(idx == -1)
				{
					return dtstr;				
				}

				idx = idx + startSecondWord.Length;
				
			}

			//オフセットがあれば算出
			idx = idx + startOffset;

			//読み込み文字数を探す
			if(endWord != "")
			{
				pect = strProgram[pos].IndexOf(endWord,idx) - idx;

				//見つからなかったらEroor
				if(pect == -1)
				{
					return dtstr;				
				}
			}
			
			//見つかったところの文字数をプラスする
			pect = pect + endOffset;

			//文字を切り出す
			try
			{
				// With endOffset 0, a missing endWord gives a negative length, so Substring throws
				// and the catch returns the error word.
				dtstr = strProgram[pos].Substring(idx,pect);
			}
			catch
			{
				dtstr = _ERROR_WORD;
			}

			return dtstr;

		}


		/// <summary>
		/// エラーログ出力
		/// </summary>
		private void Write_Error_Log(string head,string contents)
		{

			string strPath = _ERROR_FILE_NAME;

			// Opened in append mode with the system default encoding and closed after this one
			// line. Columns are tab-separated: local time to the minute, _FileName, field label
			// and outcome.
			StreamWriter sw = new StreamWriter(strPath,true,Encoding.Default);
			
			sw.WriteLine(DateTime.Now.ToString("yyyy/MM/dd HH:mm") + "\t" + this._FileName + "\t" + head + "\t" + contents);
			sw.Close();

		}

	}
}
