/*
 * Drives the settings window against the real Setting.xml. A save must store the non-blank channel
 * lines, their count, the wait and the genre. A new window must show those values again, and
 * cancel must leave the file unchanged.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace TVKING_CS.Tests
{
	public class SettingTests
	{
		[Fact]
		public void SaveButton_StoresWhatLoadXmlAndTheNextWindowGiveBack()
		{
			// Deleting the file first makes LoadXml take its no-file branch, whose count is zero.
			File.Delete(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Setting.xml"));
			Assert.Equal(0, new cSetting().LoadXml().intNameCount);

			FormTVViewSeting form = new FormTVViewSeting();
			// Show raises Load, which fills the controls from the file before the test overwrites
			// them.
			form.Show();
			form.Controls["textBoxChannel"].Text = "cs_201,ドラマ局\r\n \r\ncs_202,音楽局,2\r\n";
			((NumericUpDown)form.Controls["numericUpDownNextTime"]).Value = 5;
			form.Controls["textBoxGenre"].Text = "CSTEST";
			((Button)form.Controls["buttonSave"]).PerformClick();
			Assert.True(form.IsDisposed);

			cSetting cSet = new cSetting().LoadXml();
			Assert.Equal(new[] { "cs_201,ドラマ局", "cs_202,音楽局,2" }, cSet.strName);
			Assert.Equal(2, cSet.intNameCount);
			Assert.Equal(5, cSet.intNextTime);
			Assert.Equal("CSTEST", cSet.GENRE);

			FormTVViewSeting formAgain = new FormTVViewSeting();
			formAgain.Show();
			Assert.Equal(cSet.strName, ((TextBox)formAgain.Controls["textBoxChannel"]).Lines);
			Assert.Equal(5, ((NumericUpDown)formAgain.Controls["numericUpDownNextTime"]).Value);
			// This genre must not reach the file, because cancel only closes the window.
			formAgain.Controls["textBoxGenre"].Text = "X";
			((Button)formAgain.Controls["buttonCancel"]).PerformClick();
			Assert.True(formAgain.IsDisposed);
			Assert.Equal("CSTEST", new cSetting().LoadXml().GENRE);
		}
	}
}
