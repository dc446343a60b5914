/*
 * Settings window for the channel list, the wait in seconds and the genre. Load fills the controls
 * from the settings file. Save copies them back into the same cSetting, drops blank channel lines,
 * writes the file and closes. Cancel closes without writing.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace TVKING_CS
{
    /// <summary>
    /// FormTVViewSeting の概要の説明です。
    /// 取得するチャンネル、待機秒数、GENRE の設定画面
    /// </summary>
    public class FormTVViewSeting : System.Windows.Forms.Form
    {
        /// <summary>
        /// Holds the settings being edited. The constructor's empty instance is used only to call
        /// LoadXml, and Load replaces it with the result.
        /// </summary>
        private cSetting cSet;

        private System.Windows.Forms.Label labelChannel;
        private System.Windows.Forms.TextBox textBoxChannel;
        private System.Windows.Forms.Label labelNextTime;
        private System.Windows.Forms.NumericUpDown numericUpDownNextTime;
        private System.Windows.Forms.Label labelGenre;
        private System.Windows.Forms.TextBox textBoxGenre;
        private System.Windows.Forms.Button buttonSave;
        private System.Windows.Forms.Button buttonCancel;

        public FormTVViewSeting()
        {
            //
            // Windows フォーム デザイナ サポートに必要です。
            //
            InitializeComponent();

            cSet = new cSetting();
        }

        #region Windows フォーム デザイナで生成されたコード
        /// <summary>
        /// デザイナ サポートに必要なメソッドです。このメソッドの内容を
        /// コード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            this.labelChannel = new System.Windows.Forms.Label();
            this.textBoxChannel = new System.Windows.Forms.TextBox();
            this.labelNextTime = new System.Windows.Forms.Label();
            this.numericUpDownNextTime = new System.Windows.Forms.NumericUpDown();
            this.labelGenre = new System.Windows.Forms.Label();
            this.textBoxGenre = new System.Windows.Forms.TextBox();
            this.buttonSave = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownNextTime)).BeginInit();
            this.SuspendLayout();
            // 
            // labelChannel
            // 
            this.labelChannel.Location = new System.Drawing.Point(8, 8);
            this.labelChannel.Name = "labelChannel";
            this.labelChannel.Size = new System.Drawing.Size(248, 15);
            this.labelChannel.TabIndex = 0;
            this.labelChannel.Text = "チャンネル（1行に「キー,表示名」）";
            // 
            // textBoxChannel
            // 
            this.textBoxChannel.Location = new System.Drawing.Point(8, 26);
            this.textBoxChannel.Multiline = true;
            this.textBoxChannel.Name = "textBoxChannel";
            this.textBoxChannel.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.textBoxChannel.Size = new System.Drawing.Size(248, 160);
            this.textBoxChannel.TabIndex = 1;
            this.textBoxChannel.WordWrap = false;
            // 
            // labelNextTime
            // 
            this.labelNextTime.Location = new System.Drawing.Point(8, 196);
            this.labelNextTime.Name = "labelNextTime";
            this.labelNextTime.Size = new System.Drawing.Size(120, 15);
            this.labelNextTime.TabIndex = 2;
            this.labelNextTime.Text = "待機時間（秒）";
            // 
            // numericUpDownNextTime
            // 
            this.numericUpDownNextTime.Location = new System.Drawing.Point(136, 194);
            this.numericUpDownNextTime.Maximum = new decimal(new int[] { 3600, 0, 0, 0 });
            this.numericUpDownNextTime.Name = "numericUpDownNextTime";
            this.numericUpDownNextTime.Size = new System.Drawing.Size(120, 19);
            this.numericUpDownNextTime.TabIndex = 3;
            // 
            // labelGenre
            // 
            this.labelGenre.Location = new System.Drawing.Point(8, 222);
            this.labelGenre.Name = "labelGenre";
            this.labelGenre.Size = new System.Drawing.Size(120, 15);
            this.labelGenre.TabIndex = 4;
            this.labelGenre.Text = "GENRE";
            // 
            // textBoxGenre
            // 
            this.textBoxGenre.Location = new System.Drawing.Point(136, 220);
            this.textBoxGenre.Name = "textBoxGenre";
            this.textBoxGenre.Size = new System.Drawing.Size(120, 19);
            this.textBoxGenre.TabIndex = 5;
            // 
            // buttonSave
            // 
            this.buttonSave.Location = new System.Drawing.Point(88, 250);
            this.buttonSave.Name = "buttonSave";
            this.buttonSave.Size = new System.Drawing.Size(80, 32);
            this.buttonSave.TabIndex = 6;
            this.buttonSave.Text = "保存";
            this.buttonSave.Click += new System.EventHandler(this.buttonSave_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.Location = new System.Drawing.Point(176, 250);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(80, 32);
            this.buttonCancel.TabIndex = 7;
            this.buttonCancel.Text = "キャンセル";
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // FormTVViewSeting
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 12);
            this.ClientSize = new System.Drawing.Size(264, 290);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonSave);
            this.Controls.Add(this.textBoxGenre);
            this.Controls.Add(this.labelGenre);
            this.Controls.Add(this.numericUpDownNextTime);
            this.Controls.Add(this.labelNextTime);
            this.Controls.Add(this.textBoxChannel);
            this.Controls.Add(this.labelChannel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormTVViewSeting";
            this.Text = "設定";
            this.Load += new System.EventHandler(this.FormTVViewSeting_Load);
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownNextTime)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        /// <summary>
        /// Runs when the form is first shown. With no settings file, the list is empty, the wait is
        /// 0 and the genre is empty. A stored wait outside 0 to 3600 makes setting Value throw.
        /// </summary>
        private void FormTVViewSeting_Load(object sender, System.EventArgs e)
        {
            cSet = cSet.LoadXml();
            textBoxChannel.Lines = cSet.strName;
            numericUpDownNextTime.Value = cSet.intNextTime;
            textBoxGenre.Text = cSet.GENRE;
        }

        private void buttonSave_Click(object sender, System.EventArgs e)
        {
            // 空行は保存しない
            List<string> lstName = new List<string>();
            // A line holding only spaces counts as blank and is dropped, but kept lines are stored
            // untrimmed. For example, "a,b", " ", "c,d" saves two entries.
            foreach (string strLine in textBoxChannel.Lines)
            {
                if (strLine.Trim() != "")
                {
                    lstName.Add(strLine);
                }
            }
            // intNameCount is not set here, because SaveXml derives it from strName.
            cSet.strName = lstName.ToArray();
            cSet.intNextTime = (int)numericUpDownNextTime.Value;
            cSet.GENRE = textBoxGenre.Text;
            cSet.SaveXml();
            // Closing after saving disposes the form, which SettingTests checks.
            Close();
        }

        private void buttonCancel_Click(object sender, System.EventArgs e)
        {
            Close();
        }
    }
}
