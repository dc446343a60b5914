/*
 * Edits one target text given to the constructor. The edits are substring replacement; insert,
 * remove and overwrite at a position; replacement of a marker-bounded span; block swapping; and
 * conversion of digits, letters or chosen symbols between full-width and ASCII. Each method
 * returns its result as a new string. Positions count from the start when non-negative and, in the
 * Place methods, from the end when negative, with -1 meaning the end of the text. The conversion
 * methods share one scan loop built on IndexOfAny that replaces one character at a time.
 */
using System;

namespace TVKING_CS
{
	/// <summary>
	/// StringEdit の概要の説明です。
	/// 文字列置換ユーティリティクラス
	/// </summary>
	public class StringEdit
	{
		/// <summary>
		/// No method assigns this field, so two calls on one instance each edit the original text;
		/// chaining needs a new StringEdit per step.
		/// </summary>
		private string strTarget;		//編集対象文字列
		/// <summary>
		/// These are the search tables for IndexOfAny in the conversion methods. The switch in each
		/// method picks the replacement, so a character added here without a matching case is
		/// replaced by itself.
		/// </summary>
		public string NUMBER_WIDE = "０１２３４５６７８９";
		public string NUMBER_NARROW = "0123456789";
		public string ALPHABET_WIDE = "ＡＢＣＤＥＦＧＨＩＪＫＬＭＮＯＰＱＲＳＴＵＶＷＸＹＺａｂｃｄｅｆｇｈｉｊｋｌｍｎｏｐｑｒｓｔｕｖｗｘｙｚ";
		public string ALPHABET_NARROW = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz";


		public StringEdit(string s)
		{
			strTarget = s;
		}


		/// <summary>
		/// 編集対象文字列を返す
		/// </summary>
		public override string ToString()
		{
			// Returns the constructor's text, not any edit result.
			return strTarget;
		}


		/// <summary>
		/// 通常置換
		/// </summary>
		public string Replace_Normal(string strBeforeWord,string strAfterWord,bool booAllSeek)
		{
			int intSeekPosition = 0;
			string strTemp = strTarget;
			int intBeforeLen = strBeforeWord.Length;

			// An empty search word would match at every seek position, so the text is returned
			// unchanged.
			if(strBeforeWord == "")
			{
				return strTemp;
			}

			while(strTemp.IndexOf(strBeforeWord,intSeekPosition) != -1)
			{
				string strA = "";
				string strB = "";
				string strC = "";

				// The search resumes after the inserted text, so a replacement that contains the
				// search word is not matched again. For "a"→"aa" on "aXa": "aaXa" with seek 2,
				// then "aaXaa" with seek 5, and the loop ends.
				int idx = strTemp.IndexOf(strBeforeWord,intSeekPosition);

				//シーク位置を硬貨
				intSeekPosition = idx + strAfterWord.Length;

				//ポイント切り出し
				strA = strTemp.Substring(0,idx);

				//置換え
				strB = strAfterWord;

				//後半切り出し
				if(strTemp.Length > (idx + intBeforeLen))
				{
					// The part after the matched word; empty when the match ends the string.
					strC = strTemp.Substring(idx + intBeforeLen,strTemp.Length -(idx + intBeforeLen));
				}
				

				//つなげる
				strTemp = strA + strB + strC;

				//全部シーク
				if(booAllSeek == false)
				{
					break;
				}
			}//end while

			return strTemp;
		}


		/// <summary>
		/// 前後指定の置換（先頭又は末尾から）
		/// </summary>
		public string Replace_BeforeAfter(int intPosition,string strBeforeWord,string strAfterWord)
		{
			int intBeforeLen = strBeforeWord.Length;
			int intSeekPosition = 0;
			string strTemp = strTarget;
			int idx = strTemp.IndexOf(strBeforeWord,intSeekPosition);

			// Only the first match counts. With intPosition 0, the text before it is dropped and
			// strAfterWord goes in front; any other value keeps the text through the match and
			// drops what follows. For "abcXdef" with "X" and "_": 0 gives "_Xdef", 1 gives
			// "abcX_". With no match, the text comes back unchanged.
			if(idx != -1)
			{

				string strA = "";
				string strB = "";

				if(intPosition == 0)
				{
					strA = strAfterWord;

					//後半切り出し
					if(strTemp.Length >= (idx + (strTemp.Length - idx)))
					{
						strB = strTemp.Substring(idx,strTemp.Length - idx);
					}

				}
				else
				{
					strA = strTemp.Substring(0,idx + intBeforeLen);
					strB = strAfterWord;
				}
			
				//つなげる
				strTemp = strA + strB;

			}

			return strTemp;

		}


		/// <summary>
		/// Insert機能による置換
		/// </summary>
		public string Place_Insert(int intPosition,string strWord)
		{
			string strTemp = strTarget;

			// A non-negative position inserts at that index, or appends when it is at or past the
			// end.
			if(intPosition > -1)
			{
				//長さ以内であれば
				if(strTemp.Length > intPosition)
				{
					strTemp = strTemp.Insert(intPosition,strWord);
				}
				else
				{
					//はみ出すようならつなげただけ
					strTemp = strTemp + strWord;
				}
			}
			else
			{
				//フリー指定
				int intPect = intPosition + 1;
				// intPect = intPosition + 1, and the insert point is Length + intPect. So -1
				// appends and -2 goes before the last character ("abc" with -2 gives "abXc"). A
				// position reaching past the start prepends strWord.
				if(strTemp.Length > intPect * -1)
				{
					strTemp = strTemp.Insert(strTemp.Length + intPect,strWord);
				}
				else
				{
					//はみ出すようならつなげただけ
					strTemp = strWord + strTemp;
				}
			}

			return strTemp;
		}


		/// <summary>
		/// remove機能による置換
		/// </summary>
		public string Place_Remove(int intPosition,string strWord)
		{
			string strTemp = strTarget;
			// Only the length of strWord is used; its characters are never compared with the text.
			int intCutLength =strWord.Length;

			// Removes intCutLength characters at the position. If that span would run past the
			// end, everything from the position on is removed; a position at or past the end
			// leaves the text unchanged.
			if(intPosition > -1)
			{
				//長さ以内であれば
				if(strTemp.Length > intPosition + intCutLength)
				{
					strTemp = strTemp.Remove(intPosition,intCutLength);
				}
				else if(strTemp.Length > intPosition)
				{
					//はみ出すようなら対象文字から末尾
					strTemp = strTemp.Remove(intPosition,strTemp.Length - intPosition);
				}
			}
			else
			{
				//フリー指定
				int intPect = intPosition + 1;
				// A negative position ends the removed span at Length + intPect: "abcdef" with -1
				// and a two-character word removes indexes 4 and 5, giving "abcd". If the span
				// would start before index 0, only the characters before the end point go.
				if(strTemp.Length > intPect * -1 + intCutLength)
				{
					strTemp =strTemp.Remove(strTemp.Length + intPect - intCutLength,intCutLength);
				}
				else if(strTemp.Length > intPect * -1)
				{
					//はみ出すようなら先頭から文まで
					strTemp =strTemp.Remove(0,strTemp.Length + intPect);
				}
			}

			return strTemp;

		}


		/// <summary>
		/// 置換機能
		/// </summary>
		public string Place_Replace(int intPosition,string strWord)
		{
			int intBeforeLen = strWord.Length;
			string strTemp = strTarget;
			string strA = "";
			string strB = "";
			string strC = "";

			// Overwrites strWord.Length characters at the position, keeping the total length. A
			// word running past the end is cut to fit. A position at or past the end leaves all
			// three parts empty, so "" is returned.
			if(intPosition > 0)
			{
				//長さチェック
				if(strTemp.Length > intPosition + intBeforeLen)
				{
					//すべて交換する時
					strA = strTemp.Substring(0,intPosition);
					strC = strTemp.Substring(intPosition + intBeforeLen,strTemp.Length - (intPosition + intBeforeLen));
					strB = strWord;
				}
				else if(strTemp.Length > intPosition)
				{
					//おわりまで変えず足りなかった時
					int intPect = strTemp.Length - intPosition;
					strA = strTemp.Substring(0,intPosition);
					strB = strWord.Substring(0,intPect);
				}
			}
			else if(intPosition < 0)
			{
				//フリー指定
				int intPect = intPosition + 1;
				//全部交換時
				if(strTemp.Length > intPect * -1 + intBeforeLen)
				{
					// Keeps the last -intPect characters as strC and overwrites the span just
					// before them: "abcdef" with -2 and "XY" gives "abc" + "XY" + "f".
					strC =strTemp.Substring(strTemp.Length + intPect,intPect * -1);
					strA = strTemp.Substring(0,strTemp.Length - (intPect * -1 + intBeforeLen));
					strB = strWord;
				}
				else if(strTemp.Length > intPect * -1)
				{
					//はみ出すようなら先頭から文まで
					int ip = strTemp.Length + intPect;
					strC =strTemp.Substring(strTemp.Length + intPect,intPect * -1);
					// When the span would start before index 0, only the first ip characters of
					// strWord are kept: "abc" with -2 and "WXYZ" gives "WX" + "c".
					strB = strWord.Substring(0,ip);
				}					
			}
			else
			{
				// Position 0 overwrites from the start. A word at least as long as the text is cut
				// to the text's length, so "ab" with "XYZ" gives "XY".
				if(strTemp.Length > intBeforeLen)
				{
					//頭からの置換え
					strB = strWord;
					strC = strTemp.Substring(intBeforeLen,strTemp.Length - intBeforeLen);

				}
				else
				{
					strB = strWord.Substring(0,strTemp.Length);

				}
			}

			strTemp = strA + strB + strC;

			return strTemp;

		}


		/// <summary>
		/// 前後置換
		/// </summary>
		public string BeforeAfterWord_Replace(string strHead,string strRear,string strWord)
		{
			// Replaces the first strHead through the first strRear with strWord. The text is
			// unchanged when either marker is empty, missing, or out of order.
			string strTemp = strTarget;

			if(strHead == "" || strRear == "")
			{
				return strTemp;
			}

			string strA = "";
			string strB = "";

			//位置算出
			int headIndex = strTemp.IndexOf(strHead);
			int rearIndex = strTemp.IndexOf(strRear);

			//規定文字確認
			if(headIndex > -1 && rearIndex > -1 && headIndex < rearIndex)
			{
				strA = strTemp.Substring(0,headIndex);
				// The text after strRear is kept only when something follows it. Both markers go
				// with the replaced span.
				if((( strTemp.Length - rearIndex) - strRear.Length) > 0)
				{
					strB = strTemp.Substring(rearIndex + strRear.Length,(strTemp.Length - rearIndex) - strRear.Length);
				}
			
				//つなげる
				strTemp = strA + strWord + strB;
			}

			return strTemp;

		}



		/// <summary>
		/// 前後を入れ替える
		/// </summary>
		public string BeforeAfterChange(int intPosition,int intHold)
		{
			string strTemp = strTarget;
			string strA = "";
			string strB = "";
			string strKeep = "";

			// Any other combination returns the text unchanged. Accepted values need 0 <
			// intPosition < Length, with intHold at most intPosition and below Length.
			if(intPosition <= 0 || intPosition >= strTemp.Length || intHold >= strTemp.Length || intPosition < intHold)
			{
				//指定が間違っている
				return strTemp;
			}

			strA = strTemp.Substring(0,intHold);
			strB = strTemp.Substring(intHold,intPosition - intHold);
			strKeep = strTemp.Substring(intPosition,strTemp.Length - intPosition);

			// The block from intHold up to intPosition moves behind the tail: "abcdef" with 4 and
			// 1 gives "a" + "ef" + "bcd" = "aefbcd".
			return strA + strKeep + strB;

		}

		/// <summary>
		/// 数値全角を半角に一括置換
		/// </summary>
		public string Replace_Value_Narrow(bool booAllSeek)
		{
			int intSeekPosition = 0;
			string strTemp = strTarget;
			char[] cell = NUMBER_WIDE.ToCharArray();


			// Finds the next table character from the seek position, replaces it, and moves the
			// seek one past it. Each replacement is one character, so later positions do not
			// shift. The loop ends when none remain, after the first replacement if booAllSeek is
			// false, or when the seek reaches the end.
			while(intSeekPosition != -1)
			{
				intSeekPosition = strTemp.IndexOfAny(cell,intSeekPosition);

				if(intSeekPosition != -1)
				{
					string strWord = strTemp.Substring(intSeekPosition,1);
				
					switch(strWord)
					{
						case "０":
							strWord = "0";
							break;
						case "１":
							strWord = "1";
							break;
						case "２":
							strWord = "2";
							break;
						case "３":
							strWord = "3";
							break;
						case "４":
							strWord = "4";
							break;
						case "５":
							strWord = "5";
							break;
						case "６":
							strWord = "6";
							break;
						case "７":
							strWord = "7";
							break;
						case "８":
							strWord = "8";
							break;
						case "９":
							strWord = "9";
							break;
					}//end switch

					string strA = "";
					string strB = "";

					strA = strTemp.Substring(0,intSeekPosition);
					if(strTemp.Length > (intSeekPosition + 1))
					{
						strB = strTemp.Substring(intSeekPosition + 1,strTemp.Length - (intSeekPosition + 1));
					}
					strTemp = strA + strWord + strB;

					intSeekPosition++;

					if(booAllSeek == false || intSeekPosition >= strTemp.Length)
					{
						break;
					}
				}

			}

			return strTemp;
		}


		/// <summary>
		/// 数値半角を全角に一括置換
		/// </summary>
		public string Replace_Value_Wide(bool booAllSeek)
		{
			int intSeekPosition = 0;
			string strTemp = strTarget;
			// Same scan as Replace_Value_Narrow, with ASCII digits becoming full-width.
			char[] cell = NUMBER_NARROW.ToCharArray();


			while(intSeekPosition != -1)
			{
				intSeekPosition = strTemp.IndexOfAny(cell,intSeekPosition);

				if(intSeekPosition != -1)
				{
					string strWord = strTemp.Substring(intSeekPosition,1);
				
					switch(strWord)
					{
						case "0":
							strWord = "０";
							break;
						case "1":
							strWord = "１";
							break;
						case "2":
							strWord = "２";
							break;
						case "3":
							strWord = "３";
							break;
						case "4":
							strWord = "４";
							break;
						case "5":
							strWord = "５";
							break;
						case "6":
							strWord = "６";
							break;
						case "7":
							strWord = "７";
							break;
						case "8":
							strWord = "８";
							break;
						case "9":
							strWord = "９";
							break;
					}//end switch

					string strA = "";
					string strB = "";

					strA = strTemp.Substring(0,intSeekPosition);
					if(strTemp.Length > (intSeekPosition + 1))
					{
						strB = strTemp.Substring(intSeekPosition + 1,strTemp.Length - (intSeekPosition + 1));
					}
					strTemp = strA + strWord + strB;

					intSeekPosition++;

					if(booAllSeek == false || intSeekPosition >= strTemp.Length)
					{
						break;
					}
				}

			}

			return strTemp;
		}


		/// <summary>
		/// 英字全角を半角に一括置換
		/// </summary>
		public string Replace_Alphabet_Narrow(bool booAllSeek)
		{
			int intSeekPosition = 0;
			string strTemp = strTarget;
			// Same scan, mapping full-width Latin letters of both cases to ASCII.
			char[] cell = ALPHABET_WIDE.ToCharArray();


			while(intSeekPosition != -1)
			{
				intSeekPosition = strTemp.IndexOfAny(cell,intSeekPosition);

				if(intSeekPosition != -1)
				{
					string strWord = strTemp.Substring(intSeekPosition,1);
				
					switch(strWord)
					{
						case "Ａ":
							strWord = "A";
							break;
						case "Ｂ":
							strWord = "B";
							break;
						case "Ｃ":
							strWord = "C";
							break;
						case "Ｄ":
							strWord = "D";
							break;
						case "Ｅ":
							strWord = "E";
							break;
						case "Ｆ":
							strWord = "F";
							break;
						case "Ｇ":
							strWord = "G";
							break;
						case "Ｈ":
							strWord = "H";
							break;
						case "Ｉ":
							strWord = "I";
							break;
						case "Ｊ":
							strWord = "J";
							break;
						case "Ｋ":
							strWord = "K";
							break;
						case "Ｌ":
							strWord = "L";
							break;
						case "Ｍ":
							strWord = "M";
							break;
						case "Ｎ":
							strWord = "N";
							break;
						case "Ｏ":
							strWord = "O";
							break;
						case "Ｐ":
							strWord = "P";
							break;
						case "Ｑ":
							strWord = "Q";
							break;
						case "Ｒ":
							strWord = "R";
							break;
						case "Ｓ":
							strWord = "S";
							break;
						case "Ｔ":
							strWord = "T";
							break;
						case "Ｕ":
							strWord = "U";
							break;
						case "Ｖ":
							strWord = "V";
							break;
						case "Ｗ":
							strWord = "W";
							break;
						case "Ｘ":
							strWord = "X";
							break;
						case "Ｙ":
							strWord = "Y";
							break;
						case "Ｚ":
							strWord = "Z";
							break;

						case "ａ":
							strWord = "a";
							break;
						case "ｂ":
							strWord = "b";
							break;
						case "ｃ":
							strWord = "c";
							break;
						case "ｄ":
							strWord = "d";
							break;
						case "ｅ":
							strWord = "e";
							break;
						case "ｆ":
							strWord = "f";
							break;
						case "ｇ":
							strWord = "g";
							break;
						case "ｈ":
							strWord = "h";
							break;
						case "ｉ":
							strWord = "i";
							break;
						case "ｊ":
							strWord = "j";
							break;
						case "ｋ":
							strWord = "k";
							break;
						case "ｌ":
							strWord = "l";
							break;
						case "ｍ":
							strWord = "m";
							break;
						case "ｎ":
							strWord = "n";
							break;
						case "ｏ":
							strWord = "o";
							break;
						case "ｐ":
							strWord = "p";
							break;
						case "ｑ":
							strWord = "q";
							break;
						case "ｒ":
							strWord = "r";
							break;
						case "ｓ":
							strWord = "s";
							break;
						case "ｔ":
							strWord = "t";
							break;
						case "ｕ":
							strWord = "u";
							break;
						case "ｖ":
							strWord = "v";
							break;
						case "ｗ":
							strWord = "w";
							break;
						case "ｘ":
							strWord = "x";
							break;
						case "ｙ":
							strWord = "y";
							break;
						case "ｚ":
							strWord = "z";
							break;
					}//end switch

					string strA = "";
					string strB = "";

					strA = strTemp.Substring(0,intSeekPosition);
					if(strTemp.Length > (intSeekPosition + 1))
					{
						strB = strTemp.Substring(intSeekPosition + 1,strTemp.Length - (intSeekPosition + 1));
					}
					strTemp = strA + strWord + strB;

					intSeekPosition++;

					if(booAllSeek == false || intSeekPosition >= strTemp.Length)
					{
						break;
					}
				}

			}

			return strTemp;
		}


		/// <summary>
		/// 英字半角を全角に一括置換
		/// </summary>
		public string Replace_Alphabet_Wide(bool booAllSeek)
		{
			int intSeekPosition = 0;
			string strTemp = strTarget;
			// Same scan, mapping ASCII letters to full-width.
			char[] cell = ALPHABET_NARROW.ToCharArray();


			while(intSeekPosition != -1)
			{
				intSeekPosition = strTemp.IndexOfAny(cell,intSeekPosition);

				if(intSeekPosition != -1)
				{
					string strWord = strTemp.Substring(intSeekPosition,1);
				
					switch(strWord)
					{
						case "A":
							strWord = "Ａ";
							break;
						case "B":
							strWord = "Ｂ";
							break;
						case "C":
							strWord = "Ｃ";
							break;
						case "D":
							strWord = "Ｄ";
							break;
						case "E":
							strWord = "Ｅ";
							break;
						case "F":
							strWord = "Ｆ";
							break;
						case "G":
							strWord = "Ｇ";
							break;
						case "H":
							strWord = "Ｈ";
							break;
						case "I":
							strWord = "Ｉ";
							break;
						case "J":
							strWord = "Ｊ";
							break;
						case "K":
							strWord = "Ｋ";
							break;
						case "L":
							strWord = "Ｌ";
							break;
						case "M":
							strWord = "Ｍ";
							break;
						case "N":
							strWord = "Ｎ";
							break;
						case "O":
							strWord = "Ｏ";
							break;
						case "P":
							strWord = "Ｐ";
							break;
						case "Q":
							strWord = "Ｑ";
							break;
						case "R":
							strWord = "Ｒ";
							break;
						case "S":
							strWord = "Ｓ";
							break;
						case "T":
							strWord = "Ｔ";
							break;
						case "U":
							strWord = "Ｕ";
							break;
						case "V":
							strWord = "Ｖ";
							break;
						case "W":
							strWord = "Ｗ";
							break;
						case "X":
							strWord = "Ｘ";
							break;
						case "Y":
							strWord = "Ｙ";
							break;
						case "Z":
							strWord = "Ｚ";
							break;

						case "a":
							strWord = "ａ";
							break;
						case "b":
							strWord = "ｂ";
							break;
						case "c":
							strWord = "ｃ";
							break;
						case "d":
							strWord = "ｄ";
							break;
						case "e":
							strWord = "ｅ";
							break;
						case "f":
							strWord = "ｆ";
							break;
						case "g":
							strWord = "ｇ";
							break;
						case "h":
							strWord = "ｈ";
							break;
						case "i":
							strWord = "ｉ";
							break;
						case "j":
							strWord = "ｊ";
							break;
						case "k":
							strWord = "ｋ";
							break;
						case "l":
							strWord = "ｌ";
							break;
						case "m":
							strWord = "ｍ";
							break;
						case "n":
							strWord = "ｎ";
							break;
						case "o":
							strWord = "ｏ";
							break;
						case "p":
							strWord = "ｐ";
							break;
						case "q":
							strWord = "ｑ";
							break;
						case "r":
							strWord = "ｒ";
							break;
						case "s":
							strWord = "ｓ";
							break;
						case "t":
							strWord = "ｔ";
							break;
						case "u":
							strWord = "ｕ";
							break;
						case "v":
							strWord = "ｖ";
							break;
						case "w":
							strWord = "ｗ";
							break;
						case "x":
							strWord = "ｘ";
							break;
						case "y":
							strWord = "ｙ";
							break;
						case "z":
							strWord = "ｚ";
							break;
					}//end switch

					string strA = "";
					string strB = "";

					strA = strTemp.Substring(0,intSeekPosition);
					if(strTemp.Length > (intSeekPosition + 1))
					{
						strB = strTemp.Substring(intSeekPosition + 1,strTemp.Length - (intSeekPosition + 1));
					}
					strTemp = strA + strWord + strB;

					intSeekPosition++;

					if(booAllSeek == false || intSeekPosition >= strTemp.Length)
					{
						break;
					}
				}

			}

			return strTemp;
		}


		/// <summary>
		/// 記号一括置換
		/// </summary>
		public string Replace_Change_Symbol(string strOrigin,string strAfter,bool booAllSeek)
		{
			int intSeekPosition = 0;
			string strTemp = strTarget;
			char[] cell = strOrigin.ToCharArray();

			// Same scan as Replace_Value_Narrow. An empty strOrigin finds nothing, so the text is
			// returned unchanged.
			while(intSeekPosition != -1)
			{
				intSeekPosition = strTemp.IndexOfAny(cell,intSeekPosition);

				if(intSeekPosition != -1)
				{
					string strWord = strTemp.Substring(intSeekPosition,1);
				
					// Mapping is by position: the character's first index in strOrigin picks the
					// character at that index in strAfter. So strAfter must be at least as long as
					// strOrigin, and a repeated origin character uses its first mapping. With
					// "[［]］!?" and "(())！？", '］' at index 3 becomes ')'.
					int intIndex = strOrigin.IndexOf(strWord);
					strWord = strAfter.Substring(intIndex,1);
				
					string strA = "";
					string strB = "";

					strA = strTemp.Substring(0,intSeekPosition);
					if(strTemp.Length > (intSeekPosition + 1))
					{
						strB = strTemp.Substring(intSeekPosition + 1,strTemp.Length - (intSeekPosition + 1));
					}
					strTemp = strA + strWord + strB;

					intSeekPosition++;

					if(booAllSeek == false || intSeekPosition >= strTemp.Length)
					{
						break;
					}
				}

			}

			return strTemp;
		}

	}
}
