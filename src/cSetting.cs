using System;
using System.IO;
using System.Xml.Serialization;

namespace TVKING_CS
{
	/// <summary>
	/// 設定ファイル(Setting.xml)の読み書きクラス
	/// </summary>
	public class cSetting
	{
		private const string strSetFileName = "Setting.xml";

		// 「キー,表示名」のチャンネル一覧とその件数
		public int intNameCount;
		public string[] strName = new string[0];
		// 各チャンネルを取得する前の待機秒数
		public int intNextTime;
		// 整形後の各行に書き込むジャンル
		public string GENRE = "";

		/// <summary>
		/// 実行ファイルのフォルダの設定を読み込む。ファイルがなければチャンネルのない設定を返す。
		/// </summary>
		public cSetting LoadXml()
		{
			string strPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, strSetFileName);
			if (!File.Exists(strPath))
			{
				return new cSetting();
			}
			XmlSerializer serializer = new XmlSerializer(typeof(cSetting));
			using (StreamReader SR = new StreamReader(strPath))
			{
				return (cSetting)serializer.Deserialize(SR);
			}
		}

		/// <summary>
		/// 設定を実行ファイルのフォルダに保存する。
		/// </summary>
		public void SaveXml()
		{
			intNameCount = strName.Length;
			XmlSerializer serializer = new XmlSerializer(typeof(cSetting));
			using (StreamWriter SW = new StreamWriter(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, strSetFileName)))
			{
				serializer.Serialize(SW, this);
			}
		}
	}
}
