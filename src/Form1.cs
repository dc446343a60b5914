/*
 * Runs an unattended download-and-convert pass for a CS programme listing. After a one-second
 * start timer, it fetches one 24-hour listing page per configured channel through the embedded
 * WebBrowser and saves each page as HTML in a Download folder beside the executable. It then
 * re-reads those files, has Cls_AnalyzeTVData pick out programme rows, merges duplicates, and
 * writes comma-separated lines to two text files, after which timer1 closes the form. The settings
 * object is reloaded from XML at the start of each handler, and each entry in strName has the form
 * "id,name". The download loop and the DocumentCompleted handler share the booDocComp flag.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using System.Text;
using System.Threading;

namespace TVKING_CS
{
    /// <summary>
    /// One programme record. The formatting handler fills it from a parsed row and writes it out as
    /// one comma-separated line.
    /// </summary>
    public struct _WriteData
    {
        public DateTime Start;
        public DateTime End;
        public string Station;
        public string Channel;
        public string Program;
        public string Contents;
        public string Genre;
        public string URL;
    }

    /// <summary>
    /// Form1 の概要の説明です。
    /// </summary>
    public class Form1 : System.Windows.Forms.Form
    {
        private const string strMainUrl = "http://tv.so-net.ne.jp/chart/cs/";
        /// <summary>
        /// The query asks for a 24-hour span; the caller appends the head value as yyyyMMdd plus
        /// "0500", so each page starts at 05:00 today.
        /// </summary>
        private const string strMiddleUrl = ".action?iepgType=1&descriptive=true&span=24&head=";
        private const string strGetFileName ="\\CS取得番組.txt";
        private const string strSetDirName ="\\Download\\";
        private const string strSetFileName ="DL_DATA.txt";

        /// <summary>
        /// Each handler replaces this with a fresh cSet.LoadXml() result, so changes saved in the
        /// settings dialog take effect on the next run.
        /// </summary>
        private cSetting cSet;
        int intChannelCount;

        private System.Windows.Forms.TextBox textBox1;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.Button button2;
        private System.Windows.Forms.Button button3;
        /// <summary>
        /// 必要なデザイナ変数です。
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Timer timer1;
        private System.Windows.Forms.WebBrowser webBrowser1;
        private System.Windows.Forms.Timer timer_Interval;
        /// <summary>
        /// Cleared before each Navigate call and set by webBrowser1_DocumentCompleted. The download
        /// loop polls it.
        /// </summary>
        private bool booDocComp;
        public System.Windows.Forms.ProgressBar progressBar;
        public System.Windows.Forms.Label label;
        private System.Windows.Forms.Timer timerStart;
        private bool _IntervalTimer;
        private string _Exe_Name;
        private string _Exe_Dir;

        public Form1()
        {
            //
            // Windows フォーム デザイナ サポートに必要です。
            //
            InitializeComponent();
            // The first command-line element is the program path. Its directory, with a trailing
            // backslash, and its bare file name feed every output path and the error-log name.
            string strExePath = Environment.GetCommandLineArgs()[0];
            _Exe_Dir = Path.GetDirectoryName(strExePath) + "\\";
            _Exe_Name = Path.GetFileNameWithoutExtension(strExePath);

            cSet = new cSetting();
        }

        /// <summary>
        /// 使用されているリソースに後処理を実行します。
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if(components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        #region Windows フォーム デザイナで生成されたコード
        /// <summary>
        /// デザイナ サポートに必要なメソッドです。このメソッドの内容を
        /// コード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.button1 = new System.Windows.Forms.Button();
            this.button2 = new System.Windows.Forms.Button();
            this.button3 = new System.Windows.Forms.Button();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.webBrowser1 = new System.Windows.Forms.WebBrowser();
            this.timer_Interval = new System.Windows.Forms.Timer(this.components);
            this.progressBar = new System.Windows.Forms.ProgressBar();
            this.label = new System.Windows.Forms.Label();
            this.timerStart = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // textBox1
            // 
            this.textBox1.Location = new System.Drawing.Point(0, 228);
            this.textBox1.Multiline = true;
            this.textBox1.Name = "textBox1";
            this.textBox1.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.textBox1.Size = new System.Drawing.Size(264, 88);
            this.textBox1.TabIndex = 0;
            this.textBox1.WordWrap = false;
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(0, 322);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(88, 40);
            this.button1.TabIndex = 1;
            this.button1.Text = "DL";
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // button2
            // 
            this.button2.Location = new System.Drawing.Point(176, 322);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(88, 40);
            this.button2.TabIndex = 4;
            this.button2.Text = "設定";
            this.button2.Click += new System.EventHandler(this.button2_Click);
            // 
            // button3
            // 
            this.button3.Location = new System.Drawing.Point(88, 322);
            this.button3.Name = "button3";
            this.button3.Size = new System.Drawing.Size(88, 40);
            this.button3.TabIndex = 5;
            this.button3.Text = "整形";
            this.button3.Click += new System.EventHandler(this.button3_Click);
            // 
            // timer1
            // 
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // webBrowser1
            // 
            this.webBrowser1.Location = new System.Drawing.Point(0, 76);
            this.webBrowser1.MinimumSize = new System.Drawing.Size(20, 20);
            this.webBrowser1.Name = "webBrowser1";
            this.webBrowser1.Size = new System.Drawing.Size(264, 146);
            this.webBrowser1.TabIndex = 6;
            this.webBrowser1.DocumentCompleted += new System.Windows.Forms.WebBrowserDocumentCompletedEventHandler(this.webBrowser1_DocumentCompleted);
            // 
            // timer_Interval
            // 
            this.timer_Interval.Tick += new System.EventHandler(this.timer_Interval_Tick);
            // 
            // progressBar
            // 
            this.progressBar.Location = new System.Drawing.Point(0, 16);
            this.progressBar.Name = "progressBar";
            this.progressBar.Size = new System.Drawing.Size(264, 24);
            this.progressBar.TabIndex = 10;
            // 
            // label
            // 
            this.label.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.label.Location = new System.Drawing.Point(0, 0);
            this.label.Name = "label";
            this.label.Size = new System.Drawing.Size(264, 15);
            this.label.TabIndex = 9;
            this.label.Text = "label1";
            // 
            // timerStart
            // 
            this.timerStart.Interval = 1000;
            this.timerStart.Tick += new System.EventHandler(this.timerStart_Tick);
            // 
            // Form1
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 12);
            this.ClientSize = new System.Drawing.Size(266, 364);
            this.Controls.Add(this.progressBar);
            this.Controls.Add(this.label);
            this.Controls.Add(this.webBrowser1);
            this.Controls.Add(this.button3);
            this.Controls.Add(this.button2);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.textBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Form1";
            this.Text = "テレビ王国 スカパー！ ダウンローダー";
            this.Load += new System.EventHandler(this.Form1_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        /// <summary>
        /// アプリケーションのメイン エントリ ポイントです。
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            // With the argument "options" only the settings form runs. Any other first argument
            // starts no form, and the process ends.
            if (args.Length > 0)
            {
                if (args[0] == "options")
                {
                    Application.Run(new FormTVViewSeting());
                }
            }
            else
            {
                Application.Run(new Form1());
            }
        }
        /// <summary>
        /// ダウンロードボダンを押した時のイベント
        /// viewファイルに記述されたURLを取得して、取得したドキュメント文書を指定のフォルダに保存する。
        /// </summary>
        private void button1_Click(object sender, System.EventArgs e)
        {
            char[] SepComma = new char[]{','};
            cSet = cSet.LoadXml();
            if (! Directory.Exists(_Exe_Dir + strSetDirName))
            {
                Directory.CreateDirectory(_Exe_Dir + strSetDirName);
            }
            this.intChannelCount = cSet.intNameCount;

            string[][] strNames=new string [this.intChannelCount][];
            progressBar.Maximum = this.intChannelCount;
            progressBar.Value = 0;
            label.Text = "ダウンロードを開始します";
            Application.DoEvents();

            for (int intI = 0; intI < this.intChannelCount; intI++)
            {
                // Waits intNextTime seconds before every channel, the first one included. This
                // blocks the UI thread, so DoEvents keeps the window repainting.
                Thread.Sleep(this.cSet.intNextTime * 1000);
                Application.DoEvents();
                string strTempName = cSet.strName[intI];
                // Splitting with a count of 2 keeps every comma after the first inside the name.
                // An entry with no comma has no element 1, so the label line throws.
                strNames[intI] = strTempName.Split(SepComma, 2);

                // ①ページを取得しようとしているチャンネルのURLを作る　
                string strDate;
                strDate = (DateTime.Now).ToString("yyyyMMdd");
                // Example: for id X the URL is strMainUrl + "X" + strMiddleUrl + today's yyyyMMdd
                // + "0500".
                string strUrl =strMainUrl +strNames[intI][0]+strMiddleUrl +strDate +"0500";
                label.Text = strNames[intI][1] +"のダウンロード中";

                // ②ＵＲＬのページを読み込み、完了するまで待機する
                booDocComp = false;
                webBrowser1.Navigate(strUrl);
                // DocumentCompleted alone is not treated as enough. The loop also waits until the
                // browser is idle and ReadyState is Complete, pumping messages every 100 ms so the
                // events can arrive.
                while (!booDocComp || webBrowser1.IsBusy || webBrowser1.ReadyState != WebBrowserReadyState.Complete)
                {
                    Thread.Sleep(100);
                    Application.DoEvents();
                }

                //ストリーム(ネットワークからデータが流れてくる通り道)からhtmlをコピーするため、
                //ストリームの長さの大きさのbyte配列(バイト単位のデータを、保管することができる配列)を作る。
                int intLength = (int)webBrowser1.DocumentStream.Length;
                // The buffer is sized to the full stream length, so a single Read copies the whole
                // page.
                byte[] myByte = new byte[intLength];

                //作った配列にHTMLを代入する
                webBrowser1.DocumentStream.Read(myByte, 0, intLength);

                //html ソースの文字コーを指定し
                Encoding enc = Encoding.GetEncoding(webBrowser1.Document.Encoding);

                //「enc」をstring型でhtmlに代入する。これでhtmlソースがstring型に代入された
                string html = enc.GetString(myByte);

                //シフトjisへの変換と、記号(～)などの文字化け回避の為のコード変換　２つ
                byte[] b1 = new byte[] { 0xe3, 0x80, 0x9c };
                byte[] b2 = new byte[] { 0xe2, 0x88, 0x92 };
                String str1 = "x波ダッシュ変換x";
                String str2 = "xチルダ変換x";

                // The two byte sequences are decoded with the page's own encoding and swapped for
                // marker text. This way they survive the later conversion, which writes the file
                // in the system default code page.
                html = html.Replace(enc.GetString(b1), enc.GetString(enc.GetBytes(str1)));
                html = html.Replace(enc.GetString(b2), enc.GetString(enc.GetBytes(str2)));

                // From here enc is shift_jis, so the marker strings must have been placed in the
                // page before this switch.
                enc = Encoding.GetEncoding("shift_jis");
                // The markers are turned into the target characters, each round-tripped through
                // shift_jis so that only characters it can represent go in.
                html = html.Replace(enc.GetString(enc.GetBytes(str1)), enc.GetString(enc.GetBytes("～")));
                html = html.Replace(enc.GetString(enc.GetBytes(str2)), enc.GetString(enc.GetBytes("-")));

                //取得したHTMLを保存する
                string strFileName = _Exe_Dir + strSetDirName + strNames[intI][0] +".html";
                // Writes with Encoding.Default, the system ANSI code page, and overwrites any
                // earlier file for the same id. The formatting handler reads it back with the same
                // encoding.
                StreamWriter SW = new StreamWriter(strFileName, false, Encoding.Default);
                SW.Write(html);
                SW.Close();

                // Keeps Value from going past Maximum, which would throw.
                if (progressBar.Value < progressBar.Maximum)
                {
                    progressBar.Value += 1;
                }

                label.Text =strNames[intI][1] +"の終了後の待機中";
                Application.DoEvents();
            }
            label.Text = "";
            progressBar.Value = 0;
        }
        private void button2_Click(object sender, System.EventArgs e)
        {
            FormTVViewSeting FormTVSeting;
            FormTVSeting = new FormTVViewSeting();
            // Modal; download and formatting resume only after the dialog closes.
            FormTVSeting.ShowDialog(this);
       }
        private void button3_Click(object sender, System.EventArgs e)
        {
            label.Text = "ダウンロードしたファイルを成形中";
            Application.DoEvents();

            char[] SepComma = new char[] { ',' };
            String strURL = "";

            cSet = cSet.LoadXml();

            Queue myQueuePT = new Queue(); 
            List<_WriteData> arrWriteDatas = new List<_WriteData>();
            string[][] strNames = new string[cSet.intNameCount][];
            for (int i = 0; i < cSet.intNameCount; i++)
            {
                strNames[i] = cSet.strName[i].Split(SepComma, 2);
                string strHtmlPath = _Exe_Dir + strSetDirName + strNames[i][0] + ".html";
                StreamReader SR;
                try
                {
                    // A missing or unopenable HTML file skips that channel silently.
                    SR = new StreamReader(strHtmlPath, Encoding.Default);
                }
                catch
                {
                    continue;
                }
                string strFileData = SR.ReadToEnd();
                // Parse problems are logged to a file named after the executable plus
                // "_Error_Log.txt" in its directory.
                Cls_AnalyzeTVData AnalyzeTVData = new Cls_AnalyzeTVData(strFileData, strNames[i][0] + ".html", _Exe_Dir + _Exe_Name + "_Error_Log.txt");
                
                // Only the first entry for which IsURL is true is used; a page with none gets "".
                strURL = "";
                for (Int32 intI = 0; intI < AnalyzeTVData.Program_Count; intI++)
                {
                    Application.DoEvents();
                    if (AnalyzeTVData.IsURL(intI))
                    {
                        strURL = AnalyzeTVData.GetURL(intI);
                        break;
                    }
                }
                
                // An exception on any row is swallowed, so that row is dropped and the rest of the
                // page is still processed.
                for (Int32 intI = 0; intI < AnalyzeTVData.Program_Count; intI++)
                {
                    Application.DoEvents();
                    try
                    {
                        if (AnalyzeTVData.IsProgram(intI))
                        {
                            _WriteData WriteData = new _WriteData();
                            WriteData.Program = AnalyzeTVData.GetProgramName(intI);
                            WriteData.Contents=AnalyzeTVData.GetProgramContents(intI);
                            WriteData.Start = AnalyzeTVData.GetProgramStartDay(intI);
                            WriteData.End = AnalyzeTVData.GetEndTime(intI, WriteData.Start);
                            WriteData.Genre = AnalyzeTVData.GetProgramGenre(intI);
                            WriteData.Station = strNames[i][1];
                            // Drops the first three characters of the id. For example, "abc101"
                            // gives "101". An id shorter than three characters throws, and the row
                            // is dropped by the catch.
                            WriteData.Channel = strNames[i][0].Remove(0, 3);
                            WriteData.URL = strURL;
                            string strLine = WriteData.Start.ToString("yyyy/MM/dd HH:mm") + "," + WriteData.Program;
                            // Duplicates are matched on start time and programme name across all
                            // channels. A later match only stretches the stored End to the later
                            // value. Station, Channel and URL stay those of the first occurrence.
                            int index = arrWriteDatas.FindIndex(item => ((item.Start == WriteData.Start) && item.Program == WriteData.Program));
                            if (index == -1)
                            {
                                myQueuePT.Enqueue(strLine);
                                arrWriteDatas.Add(WriteData);
                            }
                            else
                            {
                                // List indexing returns a copy of the struct, so the changed copy
                                // must be stored back below or the merge is lost.
                                _WriteData dt = arrWriteDatas[index];
                                if (dt.Start.CompareTo(WriteData.Start) > 0)
                                {
                                    dt.Start = WriteData.Start;
                                }
                                if (dt.End.CompareTo(WriteData.End) < 0)
                                {
                                    dt.End = WriteData.End;
                                }
                                arrWriteDatas[index] = dt;
                            }
                        }
                    }
                    catch { }
                }
                SR.Close();
            }

            string strSetFilePath = _Exe_Dir + strSetFileName;
            // A second, identical copy of the output goes into the Download folder, named after
            // the executable.
            string strGetFilePath = _Exe_Dir + strSetDirName + _Exe_Name + ".txt";
            StreamWriter SW = new StreamWriter(strSetFilePath, false, Encoding.Default);
            StreamWriter SWGet = new StreamWriter(strGetFilePath, false, Encoding.Default);

            foreach (_WriteData wd in arrWriteDatas)
            {
                // Column order: start, end, station, channel, programme, contents, genre, the
                // configured GENRE (the same on every line), URL, a literal 0, an empty field,
                // then the executable name. A comma inside any field shifts the later columns.
                string strLine = wd.Start.ToString("yyyy/MM/dd HH:mm") + ","
                                + wd.End.ToString("yyyy/MM/dd HH:mm") + ","
                                + wd.Station + ","
                                + wd.Channel + ","
                                + wd.Program + ","
                                + wd.Contents + ","
                                + wd.Genre + ","
                                + cSet.GENRE + ","
                                + wd.URL + ",0,,"
                                + _Exe_Name;
                SW.WriteLine(strLine);
                SWGet.WriteLine(strLine);
            }
            SW.Close();
            SWGet.Close();

            label.Text = "";
            progressBar.Value = 0;
        }

        private void Form1_Load(object sender, System.EventArgs e)
        {
            // Shrinks the window so that, at the top, only the status label and progress bar stay
            // in view during the automatic run.
            this.Height = 67;
            this.Width = 274;
            label.Text = "起動中";
            // Starting the work from a timer lets the form show itself before the blocking
            // download begins.
            timerStart.Enabled = true;
        }

        private void timer1_Tick(object sender, System.EventArgs e)
        {
            // Fires once after the run finishes and ends the application by closing the main form.
            Close();
        }

        private void webBrowser1_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
        {
            booDocComp = true;
        }

        private void timer_Interval_Tick(object sender, EventArgs e)
        {
            // Disables itself first, so each enabling gives a single tick.
            timer_Interval.Enabled = false;
            _IntervalTimer = true;
        }

        private void timerStart_Tick(object sender, EventArgs e)
        {
            timerStart.Enabled = false;
            // The handlers are called directly and in order: download first, because formatting
            // reads the files it saves. Then timer1 is enabled, which closes the form.
            button1_Click(sender, e);
            button3_Click(sender, e);
            timer1.Enabled = true;
        }
    }
}
