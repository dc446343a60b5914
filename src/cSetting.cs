/*
 * Reads and writes the settings as XML through XmlSerializer over the public fields. LoadXml
 * returns a new instance rather than filling the one it is called on.
 */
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
		/// <summary>
		/// The file sits in the application's base folder, not the working directory, so every
		/// instance uses the same file.
		/// </summary>
		private static readonly string strSetFilePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Setting.xml");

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
			if (!File.Exists(strSetFilePath))
			{
				return new cSetting();
			}
			XmlSerializer serializer = new XmlSerializer(typeof(cSetting));
			using (StreamReader SR = new StreamReader(strSetFilePath))
			{
				return (cSetting)serializer.Deserialize(SR);
			}
		}

		/// <summary>
		/// 設定を実行ファイルのフォルダに保存する。
		/// </summary>
		public void SaveXml()
		{
			// The count is recomputed on each save so that the stored value matches strName.
			intNameCount = strName.Length;
			XmlSerializer serializer = new XmlSerializer(typeof(cSetting));
			using (StreamWriter SW = new StreamWriter(strSetFilePath))
			{
				serializer.Serialize(SW, this);
			}
		}
	}
}
