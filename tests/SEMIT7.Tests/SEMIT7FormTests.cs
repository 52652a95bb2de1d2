/*
 * Drives the real SEMIT7Form through its controls and checks four things: the log box, the preview
 * image, the files in a temporary export folder and the current user's registry. Each test begins
 * with the settings subtree deleted and a fresh folder. Open either seeds the settings or leaves
 * them absent to show the first-start defaults. Where a test needs a second start, it closes the
 * form and calls Open again, so only the registry carries state between the two instances.
 */
using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Win32;
using SEMI_T7;
using Xunit;
using ZXing;

namespace SEMIT7.Tests
{
    // Every test runs in Demo: no valid licence code is made or stored.
    public class SEMIT7FormTests : IDisposable
    {
        /// <summary>
        /// Full path in the form Registry.SetValue and GetValue take; it names the subtree the
        /// constructor deletes through Registry.CurrentUser.
        /// </summary>
        private const string Key = "HKEY_CURRENT_USER\\SOFTWARE\\Pelsania\\SEMIT7\\";
        /// <summary>
        /// A random name under the temp path, so each test instance gets its own empty export
        /// folder.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        private SEMIT7Form form;

        public SEMIT7FormTests()
        {
            Directory.CreateDirectory(folder);
            // With false, deleting an absent subtree does nothing instead of throwing, so a clean
            // machine works.
            Registry.CurrentUser.DeleteSubKeyTree("SOFTWARE\\Pelsania\\SEMIT7", false);
        }

        public void Dispose()
        {
            form?.Close();
            Directory.Delete(folder, true);
        }

        private void Open(bool prepareSettings = true)
        {
            // Seeding points exports at the temp folder, sets Filled and Resolution to 1 and
            // stores an empty code; without it the form finds no values at all.
            if (prepareSettings)
            {
                Registry.SetValue(Key, "ExportFolder", folder, RegistryValueKind.String);
                Registry.SetValue(Key, "Filled", 1, RegistryValueKind.DWord);
                Registry.SetValue(Key, "Resolution", 1, RegistryValueKind.DWord);
                Registry.SetValue(Key, "LicenseCode", "", RegistryValueKind.String);
            }
            form = new SEMIT7Form();
            form.Show();
        }

        /// <summary>
        /// With true, Find also searches nested containers; an unknown name throws on the [0] index
        /// instead of giving null.
        /// </summary>
        private T Find<T>(string name) where T : Control => (T)form.Controls.Find(name, true)[0];

        private string Click(string button, string data = null)
        {
            if (data != null)
            {
                Find<TextBox>("DataTextBox").Text = data;
            }
            Find<Button>(button).PerformClick();
            return Find<TextBox>("LogMessageTextBox").Text;
        }

        [Fact]
        public void StartOpensInDemoWithDesignedButtonHeight()
        {
            Open();
            Assert.Equal("Demo", Find<TextBox>("LicenseTextBox").Text);
            Assert.Equal(23, Find<Button>("GenerateButton").Height);
        }

        [Fact]
        public void FirstStartSeedsTheDefaults()
        {
            Open(prepareSettings: false);
            Assert.Equal("600", Find<ComboBox>("ResolutionComboBox").Text);
            Assert.Equal("PNG", Find<ComboBox>("FormatComboBox").Text);
            Assert.True(Find<RadioButton>("SquareRadioButton").Checked);
            Assert.True(Find<CheckBox>("FilledCheckBox").Checked);
            Assert.Equal(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), Find<TextBox>("FolderTextBox").Text);
        }

        [Fact]
        public void SettingsChangedInTheWindowComeBackAtTheNextStart()
        {
            Open();
            // Index 2 reads back as 1200 and index 1 as JPeg after the reopen.
            Find<ComboBox>("ResolutionComboBox").SelectedIndex = 2;
            Find<ComboBox>("FormatComboBox").SelectedIndex = 1;
            Find<RadioButton>("CircleRadioButton").PerformClick();
            // A check box has no PerformClick: OnClick is what a mouse click on it runs.
            typeof(CheckBox).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(Find<CheckBox>("FilledCheckBox"), new object[] { EventArgs.Empty });
            form.Close();

            // The subtree was deleted and this Open seeds nothing, so these values can only come
            // from what the first form wrote.
            Open(prepareSettings: false);
            Assert.Equal("1200", Find<ComboBox>("ResolutionComboBox").Text);
            Assert.Equal("JPeg", Find<ComboBox>("FormatComboBox").Text);
            Assert.True(Find<RadioButton>("CircleRadioButton").Checked);
            Assert.False(Find<RadioButton>("SquareRadioButton").Checked);
            Assert.False(Find<CheckBox>("FilledCheckBox").Checked);
            Assert.Equal(folder, Find<TextBox>("FolderTextBox").Text);
        }

        [Theory]
        [InlineData("12345678AS", "12345678ASA4")]
        [InlineData("10000062AS", "10000062ASA0")]
        [InlineData("12345678as", "000000000000")]
        // "\n" is what a line break typed under Mono gives.
        [InlineData("12345678AS\n98765432WE", "12345678ASA4")]
        [InlineData("12345678AS\r\n98765432WE\r\n00000000AS", "12345678ASA4")]
        public void RefreshPreviewsTheFirstLineAsItsM12Code(string data, string code)
        {
            Open();
            // Only the first line is previewed, as its ten characters plus two appended ones, e.g.
            // 12345678AS gives 12345678ASA4.
            Assert.Equal(code + " SEMI T7 Data Matrix image generated successfully.", Click("GenerateButton", data));
            // 464 by 116 keeps the 4:1 shape of the 32 by 8 module symbol.
            Assert.Equal(new Size(464, 116), Find<PictureBox>("BarcodeImageBox").Image.Size);
        }

        [Fact]
        public void RefreshLogsTheEncodersReasonWhenTheCodeIsTooLong()
        {
            Open();
            // Eighteen characters don't fit the symbol, so the log starts with the encoder's own
            // reason and no image is set.
            Assert.StartsWith("Data too long", Click("GenerateButton", "ABCDEFGHIJKLMNOPAS"));
            Assert.Null(Find<PictureBox>("BarcodeImageBox").Image);
        }

        [Fact]
        public void ExportWritesOneDemoPngALineThatReadsBack()
        {
            Open();
            Click("ExportButton", "12345678AS\n98765432WE");

            string[] files = Directory.GetFiles(folder);
            Array.Sort(files);
            // One file per line, named by its code with the first four characters replaced by
            // DEMO: 12345678AS becomes DEMO5678ASA4.
            Assert.Equal(new[] { "DEMO5432WEG4.png", "DEMO5678ASA4.png" }, Array.ConvertAll(files, Path.GetFileName));
            foreach (string file in files)
            {
                // The symbol fills the file edge to edge: it is read on a white quiet zone, as it
                // stands on a wafer.
                using (Bitmap bitmap = new Bitmap(file))
                using (Bitmap scanned = new Bitmap(3000, 1200))
                using (Graphics graphics = Graphics.FromImage(scanned))
                {
                    Assert.Equal(new Size(2400, 600), bitmap.Size);
                    graphics.Clear(Color.White);
                    // Drawing at 300,300 leaves a 300-pixel white border on every side of the 3000
                    // by 1200 canvas.
                    graphics.DrawImage(bitmap, 300, 300, 2400, 600);
                    BarcodeReader reader = new BarcodeReader();
                    reader.Options.PureBarcode = true;
                    reader.Options.PossibleFormats = new[] { BarcodeFormat.DATA_MATRIX };
                    // The decoded text equals the file name, so the exported symbol holds the DEMO
                    // code, not the entered one.
                    Assert.Equal(Path.GetFileNameWithoutExtension(file), reader.Decode(scanned)?.Text);
                }
            }
        }

        [Fact]
        public void ExportRefusesALineWithMoreThanTenUsableCharacters()
        {
            Open();
            // Eleven characters are refused before any file is written.
            Assert.Equal("Incorrect data length. Please check.", Click("ExportButton", "12345678ASX"));
            Assert.Empty(Directory.GetFiles(folder));
        }

        [Fact]
        public void ExportWritesABlankSvgInDemo()
        {
            Open();
            Find<ComboBox>("FormatComboBox").SelectedIndex = 2;
            Click("ExportButton", "12345678AS");
            // In Demo the SVG has the export size but no modules, and ends in CRLF.
            Assert.Equal("<svg width=\"2400\" height=\"600\"></svg>\r\n", File.ReadAllText(Path.Combine(folder, "DEMO5678ASA4.svg")));
        }

        [Fact]
        public void LicenceDialogStoresTheCodeAndANewFormStaysInDemo()
        {
            // Any non-empty text is stored, but this one can't pass validation.
            const string code = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ Example Ltd";
            Open();
            // Answers the licence dialog, then the restart notice, as a user would.
            Timer timer = new Timer { Interval = 200 };
            timer.Tick += (sender, e) =>
            {
                foreach (Form open in Application.OpenForms)
                {
                    if (open is LicenseForm)
                    {
                        open.Controls["LicenseCodeTextBox"].Text = code;
                        ((Button)open.Controls["OKButton"]).PerformClick();
                        return;
                    }
                    // Any other form besides the main one is taken for the restart notice.
                    if (open != form)
                    {
                        open.Close();
                        return;
                    }
                }
            };
            timer.Start();
            Assert.Equal("Please restart program for license validation.", Click("LicenseButton"));
            timer.Stop();

            Assert.Equal(code, Registry.GetValue(Key, "LicenseCode", null));
            form.Close();
            Open(prepareSettings: false);
            // The new form checks the stored code at start and, with it failing, shows Demo.
            Assert.Equal("Demo", Find<TextBox>("LicenseTextBox").Text);
        }
    }
}
