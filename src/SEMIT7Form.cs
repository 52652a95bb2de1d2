/*
 * Builds SEMI T7 style Data Matrix images from ten-character codes typed one per line, previews
 * the first code and exports every line to a file. Each code is checked against a vendor list and
 * given two check characters by SEMIM12. The DataMatrixEncoder then turns it into a string of hex
 * nibbles with 'Z' band markers, which DrawDataMatrix draws module by module onto a SkiaSharp
 * canvas (preview, PNG, JPEG) or into SVG text. The drawing settings are resolution, format,
 * shape, fill and folder; they sit in fields loaded from the current user's registry at start-up
 * and written back when the form closes. A license code, also kept in the registry, decides
 * whether exports are altered as demo output.
 */
using System;
using System.Runtime.CompilerServices;
using System.ComponentModel;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;

using SkiaSharp;
using CRUFLBCSNet.Encoder.DataMatrix;
using CRUFLBCSNet.Common;

namespace SEMI_T7
{
    /// <summary>
    /// Single form holding all state: the control handlers change the setting fields below, and
    /// Encode and EncodeDPI read those fields when they draw.
    /// </summary>
    public class SEMIT7Form : Form
    {
        private System.ComponentModel.IContainer components;
        private TextBox DataTextBox;
        private Button GenerateButton;
        private Button ExportButton;
        private System.Windows.Forms.PictureBox BarcodeImageBox;
        private TextBox LogMessageTextBox;
        private Label label2;
        private ComboBox ResolutionComboBox;
        private Label label3;
        private ComboBox FormatComboBox;
        private TextBox FolderTextBox;
        private Label label4;
        private Button BrowseButton;
        private Button LicenseButton;
        private TextBox LicenseTextBox;
        /// <summary>
        /// Read by LicenseButton_Click after the license dialog closes. Nothing in this class sets
        /// it to true.
        /// </summary>
        public static bool bLicensed = false;
        /// <summary>
        /// Static, so SetLicenseCode can update it without an instance. It is loaded by
        /// GetRegistryValue and read by ValidateLicense and the constructor.
        /// </summary>
        private static string strLicenseCode = string.Empty;
        private GroupBox groupBox1;
        private RadioButton SquareRadioButton;
        private RadioButton CircleRadioButton;
        /// <summary>
        /// Passed to the encoder as option_2 through GetTargetSize.
        /// </summary>
        private readonly int _dmTargetSize = 26;   // 26 selects the 8 x 32 rectangle.
        private string _strFolder = string.Empty;
        /// <summary>
        /// Module edge length in inches. Multiplying by PPI or DPI gives pixels, e.g. 0.125 * 600 =
        /// 75 px per module.
        /// </summary>
        private readonly float _pixel = 0.125f;

        /// <summary>
        /// Symbol width and height in inches, set to 4 and 1 by SetSize. They are multiplied by
        /// fPPI for the preview and by fDPI for exports.
        /// </summary>
        private float fWidth;
        private float fHeight;
        /// <summary>
        /// Preview scale: 4 * 116 = 464 by 1 * 116 = 116 pixels.
        /// </summary>
        private float fPPI = 116F;
        /// <summary>
        /// The 600 is only a starting value; EncodeDPI replaces it from GetResolution on every
        /// export.
        /// </summary>
        private float fDPI = 600F;
        /// <summary>
        /// Extra multiplier in the preview stretch factor; SetSize resets it to 1.
        /// </summary>
        private float fCoefficient = 1;
        /// <summary>
        /// Index of FormatComboBox: 0 is PNG, 1 is JPEG, and any other value is taken as SVG by
        /// EncodeDPI.
        /// </summary>
        private int _nFormat;
        private CheckBox FilledCheckBox;
        /// <summary>
        /// Index of ResolutionComboBox, which GetResolution maps to DPI. The default 1 gives 600
        /// DPI.
        /// </summary>
        private int nResolution = 1;
        private bool bShapeCircle;
        /// <summary>
        /// Stays true unless the constructor's license check succeeds. While true, EncodeDPI alters
        /// every exported code.
        /// </summary>
        private bool bDemo = true;
        private bool bFilled = true;

        /// <summary>
        /// Default export folder. The registry value and BrowseButton_Click replace it, and
        /// EncodeDPI builds file paths from it.
        /// </summary>
        private string strFolder = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);

        // List abstracted from Vendor Identification.xlsx provided by SEMI
        private string[] VendorList = new string[] {
            "AS", "WE", "XT", "AM", "BL", "EL", "CM", "CO", "CX", "CR", "DE",
            "DS", "DW", "DN", "DR", "EM", "EC", "EP", "RT", "EX", "FS", "FK",
            "FE", "FC", "HN", "HA", "HI", "HC", "IB", "IS", "JE", "JS", "KW",
            "KP", "KO", "KE", "KA", "KS", "SL", "AR", "LU", "MA", "WT", "MM",
            "MC", "KU", "MP", "SW", "MK", "MI", "MO", "MT", "MU", "MS", "NM",
            "NS", "OK", "OT", "CS", "OS", "PE", "PH", "PS", "PP", "PC", "PL",
            "RC", "RE", "RS", "SE", "SH", "SD", "SB", "SM", "SN", "SS", "SQ",
            "SV", "SX", "SR", "SI", "SO", "ST", "SU", "SK", "SJ", "SP", "SA",
            "TM", "TI", "TO", "TA", "TC", "TT", "TY", "UN", "US", "VS", "VR",
            "WF", "WP", "WA", "WS", "WW", "WO"
            };

        /// <summary>
        /// Order matters here. The controls must exist before GetRegistryValue writes to the log
        /// box, and the fields it loads must be set before they are copied into the controls below.
        /// </summary>
        public SEMIT7Form()
        {
            InitializeComponent();

            GetRegistryValue();

            // Setting SelectedIndex raises FormatComboBox_SelectedIndexChanged, which finds the
            // same value and leaves _nFormat as is. A stored index outside 0..2 makes this
            // assignment throw.
            FormatComboBox.SelectedIndex = _nFormat;
            // Sample code that passes both the length and vendor checks.
            DataTextBox.Text = "12345678AS";
            FolderTextBox.Text = strFolder;

            // Set these value using registry
            ResolutionComboBox.SelectedIndex = nResolution;
            // Both buttons are set explicitly, so the radio group matches bShapeCircle whichever
            // value the registry held.
            CircleRadioButton.Checked = bShapeCircle;
            SquareRadioButton.Checked = !bShapeCircle;
            FilledCheckBox.Checked = bFilled;

            // DropDownList stops typed entries, so the handlers only ever copy the index of a
            // listed item.
            ResolutionComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            FormatComboBox.DropDownStyle = ComboBoxStyle.DropDownList;

            // Validating license
            if (ValidateLicense() == 1)
            {
                // ValidateLicense returns 1 only for codes longer than 30 characters, so this
                // substring has at least three characters. It is the same tail that
                // ValidateLicense hashes.
                LicenseTextBox.Text = "Licensed To: " + strLicenseCode.Substring(28);
                LicenseTextBox.BackColor = Color.Green;
                LicenseButton.Enabled = false;
                LicenseButton.Visible = false;
                bDemo = false;
            }
            else if (ValidateLicense() == 0)
            {
                LicenseTextBox.Text = "Demo";
                LicenseTextBox.BackColor = Color.Red;
            }

            // Replaces the initialized/retrieved message that GetRegistryValue wrote a moment
            // earlier.
            LogMessageTextBox.Text = "Please input your data in the textbox above. One code per line.";
        }

        /// <summary>
        /// Updates both the static code and the registry. bDemo and the license box are set only in
        /// the constructor, so a new code takes effect at the next start.
        /// </summary>
        public static void SetLicenseCode(string _strLicenseCode)
        {
            strLicenseCode = _strLicenseCode;
            // LicenseCode is also the value GetRegistryValue probes to decide whether this is a
            // first run.
            Microsoft.Win32.Registry.SetValue("HKEY_CURRENT_USER\\SOFTWARE\\Pelsania\\SEMIT7\\",
                "LicenseCode", _strLicenseCode, Microsoft.Win32.RegistryValueKind.String);
        }

        /// <summary>
        /// The LicenseCode lookup passes null as its default, so a missing key (or value) returns
        /// null on Windows and Mono alike. It therefore acts as a first-run test that seeds every
        /// setting with the field defaults.
        /// </summary>
        private bool GetRegistryValue()
        {
            object registryValue = Microsoft.Win32.Registry.GetValue("HKEY_CURRENT_USER\\SOFTWARE\\Pelsania\\SEMIT7\\",
                "LicenseCode", null);

            // If no value, then initial it. Otherwise get the value.
            if (registryValue == null)
            {
                // First run: writes the field defaults as they stand, namely resolution index 1,
                // format 0, square shape, filled, the application-data folder and an empty license
                // code.
                Microsoft.Win32.Registry.SetValue("HKEY_CURRENT_USER\\SOFTWARE\\Pelsania\\SEMIT7\\",
                    "Resolution", nResolution, Microsoft.Win32.RegistryValueKind.DWord);
                Microsoft.Win32.Registry.SetValue("HKEY_CURRENT_USER\\SOFTWARE\\Pelsania\\SEMIT7\\",
                    "ExportFormat", _nFormat, Microsoft.Win32.RegistryValueKind.DWord);
                Microsoft.Win32.Registry.SetValue("HKEY_CURRENT_USER\\SOFTWARE\\Pelsania\\SEMIT7\\",
                    "ShapeCircle", bShapeCircle ? 1 : 0, Microsoft.Win32.RegistryValueKind.DWord);
                Microsoft.Win32.Registry.SetValue("HKEY_CURRENT_USER\\SOFTWARE\\Pelsania\\SEMIT7\\",
                    "Filled", bFilled ? 1 : 0, Microsoft.Win32.RegistryValueKind.DWord);
                Microsoft.Win32.Registry.SetValue("HKEY_CURRENT_USER\\SOFTWARE\\Pelsania\\SEMIT7\\",
                    "ExportFolder", strFolder, Microsoft.Win32.RegistryValueKind.String);
                Microsoft.Win32.Registry.SetValue("HKEY_CURRENT_USER\\SOFTWARE\\Pelsania\\SEMIT7\\",
                    "LicenseCode", strLicenseCode, Microsoft.Win32.RegistryValueKind.String);
                // The constructor overwrites this message at its end.
                LogMessageTextBox.Text = "SEMI-T7 software data initialized.";
            }
            else
            {
                // Each value comes back as an object, is turned into text and parsed. A value
                // missing from an existing key falls back to the 0 given in the call; text that is
                // not a number makes int.Parse throw.
                nResolution = int.Parse((Microsoft.Win32.Registry.GetValue("HKEY_CURRENT_USER\\SOFTWARE\\Pelsania\\SEMIT7\\",
                    "Resolution", 0).ToString()));
                _nFormat = int.Parse((Microsoft.Win32.Registry.GetValue("HKEY_CURRENT_USER\\SOFTWARE\\Pelsania\\SEMIT7\\",
                    "ExportFormat", 0)).ToString());
                // Only a stored 1 means true; any other number gives false.
                bShapeCircle = int.Parse((Microsoft.Win32.Registry.GetValue("HKEY_CURRENT_USER\\SOFTWARE\\Pelsania\\SEMIT7\\",
                    "ShapeCircle", 0)).ToString()) == 1 ? true : false;
                bFilled = int.Parse((Microsoft.Win32.Registry.GetValue("HKEY_CURRENT_USER\\SOFTWARE\\Pelsania\\SEMIT7\\",
                    "Filled", 0)).ToString()) == 1 ? true : false;
                // A missing folder value gives an empty string, and EncodeDPI would then build a
                // path that starts with a backslash.
                strFolder = Microsoft.Win32.Registry.GetValue("HKEY_CURRENT_USER\\SOFTWARE\\Pelsania\\SEMIT7\\",
                    "ExportFolder", string.Empty).ToString();
                strLicenseCode = Microsoft.Win32.Registry.GetValue("HKEY_CURRENT_USER\\SOFTWARE\\Pelsania\\SEMIT7\\",
                    "LicenseCode", string.Empty).ToString();
                LogMessageTextBox.Text = "SEMI-T7 software data retrieved.";
            }

            // Always returns true; the constructor ignores the result.
            return true;
        }

        /// <summary>
        /// Saves the five drawing settings but not LicenseCode, which is written only by
        /// SetLicenseCode and the first-run branch. It is called when the form closes.
        /// </summary>
        private void SetRegistryValue()
        {
            Microsoft.Win32.Registry.SetValue("HKEY_CURRENT_USER\\SOFTWARE\\Pelsania\\SEMIT7\\",
                "Resolution", nResolution, Microsoft.Win32.RegistryValueKind.DWord);
            Microsoft.Win32.Registry.SetValue("HKEY_CURRENT_USER\\SOFTWARE\\Pelsania\\SEMIT7\\",
                "ExportFormat", _nFormat, Microsoft.Win32.RegistryValueKind.DWord);
            Microsoft.Win32.Registry.SetValue("HKEY_CURRENT_USER\\SOFTWARE\\Pelsania\\SEMIT7\\",
                "ShapeCircle", bShapeCircle ? 1 : 0, Microsoft.Win32.RegistryValueKind.DWord);
            Microsoft.Win32.Registry.SetValue("HKEY_CURRENT_USER\\SOFTWARE\\Pelsania\\SEMIT7\\",
                "Filled", bFilled ? 1 : 0, Microsoft.Win32.RegistryValueKind.DWord);
            Microsoft.Win32.Registry.SetValue("HKEY_CURRENT_USER\\SOFTWARE\\Pelsania\\SEMIT7\\",
                "ExportFolder", strFolder, Microsoft.Win32.RegistryValueKind.String);
        }

        /// <summary>
        /// Returns true only for text of exactly ten characters whose last two, uppercased, equal
        /// an entry of VendorList. For example, "12345678as" matches "AS". The list is scanned
        /// linearly.
        /// </summary>
        private bool ValidateVendor(string str)
        {
            if (str.Length != 10)
            {
                return false;
            }

            // Safe because the length was checked to be 10 just above.
            string strVendorCode = str.Substring(8, 2).ToUpper();

            for (int index = 0; index < VendorList.Length; index++)
            {
                if (strVendorCode.CompareTo(VendorList[index]) == 0)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Previews only the first line of the data box; exporting all lines is done by
        /// ExportButton_Click.
        /// </summary>
        private void GenerateButton_Click(object sender, EventArgs e)
        {
            // A line break typed under Mono is "\n": every break is read as "\r\n".
            string strData = DataTextBox.Text.Replace("\r\n", "\n").Replace("\n", "\r\n");

            // Only the first line, up to the first line break, is previewed.
            // n > 0 means a break at position 0 is ignored.
            int n = strData.IndexOf("\r\n");
            // With no line break n is -1 and the whole text is used. A break at position 0 is also
            // ignored, leaving the full text.
            if (n > 0)
            {
                strData = strData.Substring(0, n);
            }

            // This check and the vendor check only set the log text. They do not return, so
            // generation still runs and Encode's own message replaces theirs.
            if (strData.Length != 10)
            {
                LogMessageTextBox.Text = "Incorrect data length. Please check.";
            }

            if (!ValidateVendor(strData))
            {
                LogMessageTextBox.Text = "Supplier Identification Code is NOT in the list. Please refer to \"LIST OF VENDOR IDENTIFICATION CODES\"";
            }

            // Sets fWidth and fHeight to 4 by 1 inches, which Encode reads for the surface size.
            SetSize(_dmTargetSize);

            Encode(SEMIM12(strData));
        }

        /// <summary>
        /// Ignores its argument and always returns 26.
        /// </summary>
        private int GetTargetSize(int nTargetSize)
        {
            return _dmTargetSize;
        }

        /// <summary>
        /// Filters the input to allowed characters and appends two check characters that make a
        /// weighted sum divisible by 59. For example, "12345678AS" becomes "12345678ASA4". With
        /// fewer than ten usable characters it returns twelve zeros.
        /// </summary>
        private string SEMIM12(string szInput)
        {

            int i, j, k = 0;
            // Lowercase letters, spaces and line breaks are absent from this set, so they are
            // dropped; "1234 5678as" keeps only "12345678".
            string szValidChars = "-.0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ";
            long lWeight = 1;
            long lSum = 0;
            StringBuilder szCode = new StringBuilder("");
            for (i = 0; i < szInput.Length; i++)
            {
                if (szValidChars.IndexOf(szInput[i]) >= 0) szCode.Append(szInput[i]);
            }
            // Fewer than 10 usable characters gives twelve zeros instead of a coded string.
            // EncodeDPI refuses this; Refresh previews it.
            if (szCode.Length < 10)
            {
                return "000000000000";
            }
            // 'A' and '0' stand in for the check characters at positions 10 and 11 when the input
            // had exactly ten usable characters. They carry weights 8 and 1 in the sum.
            szCode.Append('A');
            szCode.Append('0');
            // Horner-style weighting of the first twelve characters: szCode[11] has weight 1 and
            // szCode[0] weight 8^11 = 8,589,934,592. Each character adds its code minus 32, at
            // most 58 for 'Z', so the sum fits in a long.
            for (i = 12; i > 0; i--)
            {
                lSum = lSum + (szCode[i - 1] - 32) * lWeight;
                lWeight = lWeight * 8;
            }
            // For "12345678AS" plus "A0" the sum mod 59 is 55.
            k = (int)(lSum % 59);
            // If k is 0, "A0" already makes the sum divisible and stays. Otherwise the deficit k =
            // 59 - 55 = 4 is split: j = 4 % 8 = 4 raises '0' to '4' (adding 4), and k1 = 0 leaves
            // 'A' (adding 8 * 0). The new sum is then a multiple of 59.
            if (k != 0)
            {
                k = 59 - k;
                j = k % 8;
                szCode[11] = Convert.ToChar(j + '0');
                // k ranges over 1..58, so this character runs 'A'..'H' and the last character runs
                // '0'..'7'.
                int k1 = (k - k % 8) / 8;
                szCode[10] = Convert.ToChar(k1 + 'A');
            }
            return szCode.ToString();
        }

        /// <summary>
        /// Encodes a code and shows it in the picture box at preview scale. On success the log gets
        /// a confirmation; on failure it gets the encoder's error text or the exception.
        /// </summary>
        private void Encode(string _text)
        {
            string strMapping = string.Empty;
            CRUFLBCSNet.Common.common.barcode my_barcode = new CRUFLBCSNet.Common.common.barcode();
            int i;
            int j;

            my_barcode.input_mode = 0;
            my_barcode.option_1 = 1;
            my_barcode.option_2 = GetTargetSize(_dmTargetSize);
            // The encoder receives a fresh, zeroed module grid for every call.
            my_barcode.encoded_data = new int[146, 144];
            for (i = 0; i < 145; i++)
            {
                for (j = 0; j < 143; j++)
                {
                    my_barcode.encoded_data[i, j] = 0;
                }
            }
            my_barcode.mapping_data = string.Empty;

            DataMatrixEncoder my_matrix = new DataMatrixEncoder();
            // A result of zero or less is taken as success; anything greater shows the encoder's
            // errtxt instead.
            if (my_matrix.data_matrix_200(ref my_barcode, _text, _text.Length,
                DataMatrixEncoder.Encodation.DTM_AUTO, true) <= 0)
            {
                // The mapping is a string of hex characters, one column of four modules each, with
                // 'Z' between four-row bands. DrawDataMatrix walks it.
                strMapping = my_barcode.mapping_data; //no space, no quiet zone

                try
                {
                    // At 116 PPI the surface is 4 * 116 = 464 by 116 pixels.
                    using (SKSurface surface = SKSurface.Create(new SKImageInfo((int)(fWidth * fPPI), (int)(fHeight * fPPI))))
                    {
                        SKCanvas dmg = surface.Canvas;

                        dmg.Clear(SKColors.White);

                        // Shrinks the drawing relative to the picture box width. At the designed
                        // width of 565 this is 464 / 565 ≈ 0.82.
                        float fStretch = fWidth * fPPI * fCoefficient / BarcodeImageBox.Width ;
                        dmg.Scale(fStretch);

                        // Each module is 0.125 * 116 = 14.5 px before scaling, about 11.9 px after
                        // it, so 32 columns take about 381 px.
                        DrawDataMatrix(strMapping, dmg, new Point(0, 0), _pixel * fPPI, bShapeCircle, bFilled);

                        // The preview is encoded as PNG.
                        using (SKImage image = surface.Snapshot())
                        using (SKData data = image.Encode(SKEncodedImageFormat.Png, 100))
                        using (MemoryStream memStream = new MemoryStream(data.ToArray()))
                        {
                            // The PNG bytes are decoded into a GDI+ Bitmap because PictureBox
                            // cannot show a SkiaSharp image. The previous Image is disposed
                            // once it is replaced.
                            Image previousImage = BarcodeImageBox.Image;
                            BarcodeImageBox.Image = new Bitmap(memStream, false);
                            if (previousImage != null) previousImage.Dispose();
                        }
                    }
                }
                catch (Exception e)
                {
                    // Any failure in drawing, encoding or decoding is shown in full and logged.
                    // The method returns before the success message.
                    MessageBox.Show(e.ToString());
                    LogMessageTextBox.Text = e.ToString();
                    return;
                }
            }
            else
            {
                LogMessageTextBox.Text = my_barcode.errtxt;
                return;
            }

            LogMessageTextBox.Text = _text + " SEMI T7 Data Matrix image generated successfully.";
        }

        /// <summary>
        /// Exports one SEMIM12 result to a file at the selected resolution and format, named after
        /// the code and placed in strFolder.
        /// </summary>
        private void EncodeDPI(string _text)
        {
            // Keeps the code as given, before any demo change, for the final log message.
            string strOrigin = _text;

            // Only 12-character SEMIM12 output is exported, not its twelve-zero failure result.
            if (_text.Length != 12 || _text == "000000000000")
            {
                LogMessageTextBox.Text = "Incorrect data length. Please check.";
                return;
            }

            // Demo mode
            if (bDemo)
            {
                // Demo mode overwrites the first four characters, so both the encoded data and the
                // file name change, e.g. "12345678ASA4" becomes "DEMO5678ASA4". The check
                // characters are not recomputed.
                StringBuilder strDemo = new StringBuilder(_text);
                strDemo[0] = 'D';
                strDemo[1] = 'E';
                strDemo[2] = 'M';
                strDemo[3] = 'O';
                _text = strDemo.ToString();
            }

            // Example: resolution index 2 gives 1200 DPI.
            fDPI = GetResolution(nResolution);

            StringBuilder strSVGwithHeader = new StringBuilder("");
            string strName = _text;
            string strMapping = string.Empty;
            CRUFLBCSNet.Common.common.barcode my_barcode = new CRUFLBCSNet.Common.common.barcode();
            int i;
            int j;

            my_barcode.input_mode = 0;
            my_barcode.option_1 = 1;
            my_barcode.option_2 = GetTargetSize(_dmTargetSize);
            my_barcode.encoded_data = new int[146, 144];
            for (i = 0; i < 145; i++)
            {
                for (j = 0; j < 143; j++)
                {
                    my_barcode.encoded_data[i, j] = 0;
                }
            }
            my_barcode.mapping_data = string.Empty;

            DataMatrixEncoder my_matrix = new DataMatrixEncoder();
            if (my_matrix.data_matrix_200(ref my_barcode, _text, _text.Length,
                DataMatrixEncoder.Encodation.DTM_AUTO, true) <= 0)
            {
                strMapping = my_barcode.mapping_data; //no space, no quiet zone

                try
                {
                    // At 600 DPI this is 2400 by 600 px. With 75 px modules, 32 columns by 8 rows
                    // fill it exactly, matching the 8 x 32 symbol.
                    SKImageInfo info = new SKImageInfo((int)(fWidth * fDPI), (int)(fHeight * fDPI));

                    // The SVG root uses the same pixel size as the raster, so all formats share
                    // one coordinate system.
                    strSVGwithHeader.AppendFormat("<svg width=\"{0}\" height=\"{1}\">\r\n", info.Rect.Width, info.Rect.Height);

                    using (SKSurface surface = SKSurface.Create(info))
                    {
                        SKCanvas dmg = surface.Canvas;

                        dmg.Clear(SKColors.White);

                        SKEncodedImageFormat skFormat = SKEncodedImageFormat.Png;
                        string strFileExtension = string.Empty;

                        // Only one branch draws, and it draws either onto the canvas or into the
                        // SVG text.
                        switch (_nFormat)
                        {
                            case 0:
                                DrawDataMatrix(strMapping, dmg, new Point(0, 0), _pixel * fDPI, bShapeCircle, bFilled);
                                skFormat = SKEncodedImageFormat.Png;
                                strFileExtension = ".png";
                                break;
                            case 1:
                                DrawDataMatrix(strMapping, dmg, new Point(0, 0), _pixel * fDPI, bShapeCircle, bFilled);
                                skFormat = SKEncodedImageFormat.Jpeg;
                                strFileExtension = ".jpg";
                                break;
                            // Index 2, shown as SVG in the combo box, reaches this branch through
                            // default, as do 3 and any other value.
                            case 3:
                            default:
                                // The SVG branch leaves the canvas white; the snapshot below is
                                // still encoded but is not written for SVG.
                                DrawDataMatrix(strMapping, ref strSVGwithHeader, new Point(0, 0), _pixel * fDPI, bShapeCircle, bFilled);
                                strFileExtension = ".svg";
                                strSVGwithHeader.Append("</svg>");
                                // Image size it samwe as inputed, but content is blank due to licensing
                                if (bDemo)
                                {
                                    strSVGwithHeader = new StringBuilder("");
                                    strSVGwithHeader.AppendFormat("<svg width=\"{0}\" height=\"{1}\"></svg>\r\n", info.Rect.Width, info.Rect.Height);
                                }
                                break;
                        }

                        using (SKImage image = surface.Snapshot())
                        using (SKData data = image.Encode(skFormat, 100)) // this will have quality with JPEG
                        {
                            // The path is the folder, a backslash, the code and the extension.
                            // File.Create overwrites an existing file, so a repeated code replaces
                            // the earlier export.
                            strName = strFolder + "\\" + strName + strFileExtension;
                            using (FileStream stream = File.Create(strName))
                            {
                                if (strFileExtension == ".svg")  // SVG
                                {
                                    // ASCII suffices because the SVG text is built only from the
                                    // format strings and formatted numbers.
                                    byte[] bytes = Encoding.ASCII.GetBytes(strSVGwithHeader.ToString());
                                    stream.Write(bytes, 0, bytes.Length);
                                }
                                else
                                {
                                    data.SaveTo(stream);
                                }

                                // Replaced by the closing message at the end of the method once
                                // the export succeeds.
                                LogMessageTextBox.Text = strName + " exported successfully.";
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    MessageBox.Show(e.ToString());
                    LogMessageTextBox.Text = e.ToString();
                    return;
                }
            }
            else
            {
                LogMessageTextBox.Text = my_barcode.errtxt;
                return;
            }

            LogMessageTextBox.Text = strOrigin + " SEMI T7 data matrix image exported successfully.";
        }

        /// <summary>
        /// Draws one module on the canvas with its top-left corner at (x, y) and edge fUnit, as a
        /// circle or a square, filled or outlined.
        /// </summary>
        private void DrawMi(SKCanvas dmg, float x, float y, float fUnit, bool _bCircle, bool _bShapeFilled)
        {
            // A new paint object is made per module and disposed at the end, so nothing is shared
            // between calls.
            SKPaint brush = new SKPaint();

            // The 2-pixel stroke applies to outlined circles and to the four-line square outline.
            brush.StrokeWidth = 2.0F;
            brush.Style = _bShapeFilled ? SKPaintStyle.Fill : SKPaintStyle.Stroke;
            brush.Color = SKColors.Black;

            if (_bCircle)
            {
                // The circle is inscribed in the module cell: its centre is the cell middle and
                // its radius half an edge, so neighbouring circles touch.
                dmg.DrawCircle(x + fUnit / 2, y + fUnit / 2, fUnit / 2, brush);
            }
            else
            {
                if (_bShapeFilled)
                {
                    // Filled squares go through common.DrawRectangle, which is not passed the
                    // brush.
                    common.DrawRectangle(dmg, x, y, fUnit, fUnit);
                }
                else
                {
                    // The outline is drawn as four separate lines: top, right, bottom, then left.
                    dmg.DrawLine(new SKPoint(x, y), new SKPoint(x + fUnit, y), brush);
                    dmg.DrawLine(new SKPoint(x + fUnit, y), new SKPoint(x + fUnit, y + fUnit), brush);
                    dmg.DrawLine(new SKPoint(x, y + fUnit), new SKPoint(x + fUnit, y + fUnit), brush);
                    dmg.DrawLine(new SKPoint(x, y), new SKPoint(x, y + fUnit), brush);
                }
            }

            brush.Dispose();
        }

        /// <summary>
        /// SVG counterpart of the canvas DrawMi. It appends one element, or four lines, to the
        /// builder, with coordinates in pixels of the SVG size.
        /// </summary>
        private void DrawMi(ref StringBuilder str, float x, float y, float fUnit, bool _bCircle, bool _bShapeFilled)
        {
            float _nStrokeWidth_Internal = 2F;

            if (_bCircle)
            {
                // Circles always get a 1-wide black stroke. Unfilled ones are filled white rather
                // than left empty.
                str.AppendFormat(
              "<circle cx=\"{0}\" cy=\"{1}\" r=\"{2}\" stroke=\"black\" stroke-width=\"1\" fill=\"{3}\" />\r\n",
              x + fUnit / 2, y + fUnit / 2, fUnit / 2, _bShapeFilled ? "Black" : "White");
            }
            else
            {
                // The rect element is written only in the filled case, so its fill is black.
                if (_bShapeFilled)
                {
                    str.AppendFormat(
                        "<rect x=\"{0}\" y=\"{1}\" width=\"{2}\" height=\"{3}\" stroke=\"black\" stroke-width=\"1\" fill=\"{4}\" />\r\n",
                        x, y, fUnit, fUnit, _bShapeFilled ? "Black" : "transparent");
                }
                else
                {
                    // Outlined squares are four 2-wide line elements: top, right, bottom, left.
                    str.AppendFormat(
                        "<line x1=\"{0}\" y1=\"{1}\" x2=\"{2}\" y2=\"{3}\" style=\"stroke:Black; stroke-width:{4}\" />\r\n",
                        x, y, x + fUnit, y, _nStrokeWidth_Internal);
                    str.AppendFormat(
                        "<line x1=\"{0}\" y1=\"{1}\" x2=\"{2}\" y2=\"{3}\" style=\"stroke:Black; stroke-width:{4}\" />\r\n",
                        x + fUnit, y, x + fUnit, y + fUnit, _nStrokeWidth_Internal);
                    str.AppendFormat(
                        "<line x1=\"{0}\" y1=\"{1}\" x2=\"{2}\" y2=\"{3}\" style=\"stroke:Black; stroke-width:{4}\" />\r\n",
                        x, y + fUnit, x + fUnit, y + fUnit, _nStrokeWidth_Internal);
                    str.AppendFormat(
                        "<line x1=\"{0}\" y1=\"{1}\" x2=\"{2}\" y2=\"{3}\" style=\"stroke:Black; stroke-width:{4}\" />\r\n",
                        x, y, x, y + fUnit, _nStrokeWidth_Internal);
                }
            }
        }

        /// <summary>
        /// Walks the encoder's mapping string and draws every dark module onto the canvas. Each hex
        /// character is one column of four modules, its highest bit at the top; for example, 'A'
        /// (1010) marks the first and third. A 'Z' starts the next band four modules lower at the
        /// left edge.
        /// </summary>
        private void DrawDataMatrix(string strToDraw, SKCanvas dmg, Point startPt, float _barwidth, bool _bShapeCircle, bool _bFilled)
        {
            // fVer is the step along x and fHor the step along y; both equal one module.
            float fVer = _barwidth * 1;
            float fHor = _barwidth * 1;
            int i = 0;
            float originX = 0F;
            float originY = 0F;
            float curX = originX;
            float curY = originY;

            for (int s = 0; s < strToDraw.Length; s++)
            {
                switch (strToDraw[s])
                {
                    // All four modules of the column are dark; y moves down one module after each.
                    case 'F':   //1111
                        DrawMi(dmg, startPt.X + curX, startPt.Y + curY, _barwidth, _bShapeCircle, _bFilled);
                        curY += fHor;
                        DrawMi(dmg, startPt.X + curX, startPt.Y + curY, _barwidth, _bShapeCircle, _bFilled);
                        curY += fHor;
                        DrawMi(dmg, startPt.X + curX, startPt.Y + curY, _barwidth, _bShapeCircle, _bFilled);
                        curY += fHor;
                        DrawMi(dmg, startPt.X + curX, startPt.Y + curY, _barwidth, _bShapeCircle, _bFilled);
                        curY += fHor;
                        break;
                    case 'E':   //1110
                        DrawMi(dmg, startPt.X + curX, startPt.Y + curY, _barwidth, _bShapeCircle, _bFilled);
                        curY += fHor;
                        DrawMi(dmg, startPt.X + curX, startPt.Y + curY, _barwidth, _bShapeCircle, _bFilled);
                        curY += fHor;
                        DrawMi(dmg, startPt.X + curX, startPt.Y + curY, _barwidth, _bShapeCircle, _bFilled);
                        curY += fHor;
                        curY += fHor;
                        break;
                    case 'D':   //1101
                        DrawMi(dmg, startPt.X + curX, startPt.Y + curY, _barwidth, _bShapeCircle, _bFilled);
                        curY += fHor;
                        DrawMi(dmg, startPt.X + curX, startPt.Y + curY, _barwidth, _bShapeCircle, _bFilled);
                        curY += fHor;
                        curY += fHor;
                        DrawMi(dmg, startPt.X + curX, startPt.Y + curY, _barwidth, _bShapeCircle, _bFilled);
                        curY += fHor;
                        break;
                    case 'C':   //1100
                        DrawMi(dmg, startPt.X + curX, startPt.Y + curY, _barwidth, _bShapeCircle, _bFilled);
                        curY += fHor;
                        DrawMi(dmg, startPt.X + curX, startPt.Y + curY, _barwidth, _bShapeCircle, _bFilled);
                        curY += fHor;
                        curY += fHor;
                        curY += fHor;
                        break;
                    case 'B':   //1011
                        DrawMi(dmg, startPt.X + curX, startPt.Y + curY, _barwidth, _bShapeCircle, _bFilled);
                        curY += fHor;
                        curY += fHor;
                        DrawMi(dmg, startPt.X + curX, startPt.Y + curY, _barwidth, _bShapeCircle, _bFilled);
                        curY += fHor;
                        DrawMi(dmg, startPt.X + curX, startPt.Y + curY, _barwidth, _bShapeCircle, _bFilled);
                        curY += fHor;
                        break;
                    case 'A':   //1010
                        DrawMi(dmg, startPt.X + curX, startPt.Y + curY, _barwidth, _bShapeCircle, _bFilled);
                        curY += fHor;
                        curY += fHor;
                        DrawMi(dmg, startPt.X + curX, startPt.Y + curY, _barwidth, _bShapeCircle, _bFilled);
                        curY += fHor;
                        curY += fHor;
                        break;
                    case '9':   //1001
                        DrawMi(dmg, startPt.X + curX, startPt.Y + curY, _barwidth, _bShapeCircle, _bFilled);
                        curY += fHor;
                        curY += fHor;
                        curY += fHor;
                        DrawMi(dmg, startPt.X + curX, startPt.Y + curY, _barwidth, _bShapeCircle, _bFilled);
                        curY += fHor;
                        break;
                    case '8':   //1000
                        DrawMi(dmg, startPt.X + curX, startPt.Y + curY, _barwidth, _bShapeCircle, _bFilled);
                        curY += fHor;
                        curY += fHor;
                        curY += fHor;
                        curY += fHor;
                        break;
                    case '7':   //0111
                        curY += fHor;
                        DrawMi(dmg, startPt.X + curX, startPt.Y + curY, _barwidth, _bShapeCircle, _bFilled);
                        curY += fHor;
                        DrawMi(dmg, startPt.X + curX, startPt.Y + curY, _barwidth, _bShapeCircle, _bFilled);
                        curY += fHor;
                        DrawMi(dmg, startPt.X + curX, startPt.Y + curY, _barwidth, _bShapeCircle, _bFilled);
                        curY += fHor;
                        break;
                    case '6':   //0110
                        curY += fHor;
                        DrawMi(dmg, startPt.X + curX, startPt.Y + curY, _barwidth, _bShapeCircle, _bFilled);
                        curY += fHor;
                        DrawMi(dmg, startPt.X + curX, startPt.Y + curY, _barwidth, _bShapeCircle, _bFilled);
                        curY += fHor;
                        curY += fHor;
                        break;
                    case '5':   //0101
                        curY += fHor;
                        DrawMi(dmg, startPt.X + curX, startPt.Y + curY, _barwidth, _bShapeCircle, _bFilled);
                        curY += fHor;
                        curY += fHor;
                        DrawMi(dmg, startPt.X + curX, startPt.Y + curY, _barwidth, _bShapeCircle, _bFilled);
                        curY += fHor;
                        break;
                    case '4':   //0100
                        curY += fHor;
                        DrawMi(dmg, startPt.X + curX, startPt.Y + curY, _barwidth, _bShapeCircle, _bFilled);
                        curY += fHor;
                        curY += fHor;
                        curY += fHor;
                        break;
                    case '3':   //0011
                        curY += fHor;
                        curY += fHor;
                        DrawMi(dmg, startPt.X + curX, startPt.Y + curY, _barwidth, _bShapeCircle, _bFilled);
                        curY += fHor;
                        DrawMi(dmg, startPt.X + curX, startPt.Y + curY, _barwidth, _bShapeCircle, _bFilled);
                        curY += fHor;
                        break;
                    case '2':   //0010
                        curY += fHor;
                        curY += fHor;
                        DrawMi(dmg, startPt.X + curX, startPt.Y + curY, _barwidth, _bShapeCircle, _bFilled);
                        curY += fHor;
                        curY += fHor;
                        break;
                    case '1':   //0001
                        curY += fHor;
                        curY += fHor;
                        curY += fHor;
                        DrawMi(dmg, startPt.X + curX, startPt.Y + curY, _barwidth, _bShapeCircle, _bFilled);
                        curY += fHor;
                        break;
                    case '0':
                        curY += fHor;
                        curY += fHor;
                        curY += fHor;
                        curY += fHor;
                        break;
                    // Moves to the next band. curX is set one step left of the origin so that the
                    // shared advance below brings it back to the origin.
                    case 'Z':   //finder pattern
                        i += 1 ;
                        curX = originX - fVer;
                        curY = originY + i * fHor * 4;
                        break;
                }

                // After every character, including one that matches no case and so leaves a blank
                // column, x moves one module right and y returns to the top of band i. With 75 px
                // modules, band 1 starts at y = 300.
                curX += fVer ;
                curY = originY + i * fHor * 4;
            }
        }

        /// <summary>
        /// Same walk as the canvas version, appending SVG elements to the builder instead of
        /// painting.
        /// </summary>
        private void DrawDataMatrix(string strToDraw, ref StringBuilder _strSVG, Point startPt, float _barwidth, bool _bShapeCircle, bool _bFilled)
        {
            float fVer = _barwidth * 1;
            float fHor = _barwidth * 1;
            int i = 0;
            float originX = 0F;
            float originY = 0F;
            float curX = originX;
            float curY = originY;

            for (int s = 0; s < strToDraw.Length; s++)
            {
                switch (strToDraw[s])
                {
                    case 'F':   //1111
                        DrawMi(ref _strSVG,startPt.X + curX, startPt.Y + curY, _barwidth, _bShapeCircle, _bFilled);
                        curY += fHor;
                        DrawMi(ref _strSVG, startPt.X + curX, startPt.Y + curY, _barwidth, _bShapeCircle, _bFilled);
                        curY += fHor;
                        DrawMi(ref _strSVG, startPt.X + curX, startPt.Y + curY, _barwidth, _bShapeCircle, _bFilled);
                        curY += fHor;
                        DrawMi(ref _strSVG, startPt.X + curX, startPt.Y + curY, _barwidth, _bShapeCircle, _bFilled);
                        curY += fHor;
                        break;
                    case 'E':   //1110
                        DrawMi(ref _strSVG, startPt.X + curX, startPt.Y + curY, _barwidth, _bShapeCircle, _bFilled);
                        curY += fHor;
                        DrawMi(ref _strSVG, startPt.X + curX, startPt.Y + curY, _barwidth, _bShapeCircle, _bFilled);
                        curY += fHor;
                        DrawMi(ref _strSVG, startPt.X + curX, startPt.Y + curY, _barwidth, _bShapeCircle, _bFilled);
                        curY += fHor;
                        curY += fHor;
                        break;
                    case 'D':   //1101
                        DrawMi(ref _strSVG, startPt.X + curX, startPt.Y + curY, _barwidth, _bShapeCircle, _bFilled);
                        curY += fHor;
                        DrawMi(ref _strSVG, startPt.X + curX, startPt.Y + curY, _barwidth, _bShapeCircle, _bFilled);
                        curY += fHor;
                        curY += fHor;
                        DrawMi(ref _strSVG, startPt.X + curX, startPt.Y + curY, _barwidth, _bShapeCircle, _bFilled);
                        curY += fHor;
                        break;
                    case 'C':   //1100
                        DrawMi(ref _strSVG, startPt.X + curX, startPt.Y + curY, _barwidth, _bShapeCircle, _bFilled);
                        curY += fHor;
                        DrawMi(ref _strSVG, startPt.X + curX, startPt.Y + curY, _barwidth, _bShapeCircle, _bFilled);
                        curY += fHor;
                        curY += fHor;
                        curY += fHor;
                        break;
                    case 'B':   //1011
                        DrawMi(ref _strSVG, startPt.X + curX, startPt.Y + curY, _barwidth, _bShapeCircle, _bFilled);
                        curY += fHor;
                        curY += fHor;
                        DrawMi(ref _strSVG, startPt.X + curX, startPt.Y + curY, _barwidth, _bShapeCircle, _bFilled);
                        curY += fHor;
                        DrawMi(ref _strSVG, startPt.X + curX, startPt.Y + curY, _barwidth, _bShapeCircle, _bFilled);
                        curY += fHor;
                        break;
                    case 'A':   //1010
                        DrawMi(ref _strSVG, startPt.X + curX, startPt.Y + curY, _barwidth, _bShapeCircle, _bFilled);
                        curY += fHor;
                        curY += fHor;
                        DrawMi(ref _strSVG, startPt.X + curX, startPt.Y + curY, _barwidth, _bShapeCircle, _bFilled);
                        curY += fHor;
                        curY += fHor;
                        break;
                    case '9':   //1001
                        DrawMi(ref _strSVG, startPt.X + curX, startPt.Y + curY, _barwidth, _bShapeCircle, _bFilled);
                        curY += fHor;
                        curY += fHor;
                        curY += fHor;
                        DrawMi(ref _strSVG, startPt.X + curX, startPt.Y + curY, _barwidth, _bShapeCircle, _bFilled);
                        curY += fHor;
                        break;
                    case '8':   //1000
                        DrawMi(ref _strSVG, startPt.X + curX, startPt.Y + curY, _barwidth, _bShapeCircle, _bFilled);
                        curY += fHor;
                        curY += fHor;
                        curY += fHor;
                        curY += fHor;
                        break;
                    case '7':   //0111
                        curY += fHor;
                        DrawMi(ref _strSVG, startPt.X + curX, startPt.Y + curY, _barwidth, _bShapeCircle, _bFilled);
                        curY += fHor;
                        DrawMi(ref _strSVG, startPt.X + curX, startPt.Y + curY, _barwidth, _bShapeCircle, _bFilled);
                        curY += fHor;
                        DrawMi(ref _strSVG, startPt.X + curX, startPt.Y + curY, _barwidth, _bShapeCircle, _bFilled);
                        curY += fHor;
                        break;
                    case '6':   //0110
                        curY += fHor;
                        DrawMi(ref _strSVG, startPt.X + curX, startPt.Y + curY, _barwidth, _bShapeCircle, _bFilled);
                        curY += fHor;
                        DrawMi(ref _strSVG, startPt.X + curX, startPt.Y + curY, _barwidth, _bShapeCircle, _bFilled);
                        curY += fHor;
                        curY += fHor;
                        break;
                    case '5':   //0101
                        curY += fHor;
                        DrawMi(ref _strSVG, startPt.X + curX, startPt.Y + curY, _barwidth, _bShapeCircle, _bFilled);
                        curY += fHor;
                        curY += fHor;
                        DrawMi(ref _strSVG, startPt.X + curX, startPt.Y + curY, _barwidth, _bShapeCircle, _bFilled);
                        curY += fHor;
                        break;
                    case '4':   //0100
                        curY += fHor;
                        DrawMi(ref _strSVG, startPt.X + curX, startPt.Y + curY, _barwidth, _bShapeCircle, _bFilled);
                        curY += fHor;
                        curY += fHor;
                        curY += fHor;
                        break;
                    case '3':   //0011
                        curY += fHor;
                        curY += fHor;
                        DrawMi(ref _strSVG, startPt.X + curX, startPt.Y + curY, _barwidth, _bShapeCircle, _bFilled);
                        curY += fHor;
                        DrawMi(ref _strSVG, startPt.X + curX, startPt.Y + curY, _barwidth, _bShapeCircle, _bFilled);
                        curY += fHor;
                        break;
                    case '2':   //0010
                        curY += fHor;
                        curY += fHor;
                        DrawMi(ref _strSVG, startPt.X + curX, startPt.Y + curY, _barwidth, _bShapeCircle, _bFilled);
                        curY += fHor;
                        curY += fHor;
                        break;
                    case '1':   //0001
                        curY += fHor;
                        curY += fHor;
                        curY += fHor;
                        DrawMi(ref _strSVG, startPt.X + curX, startPt.Y + curY, _barwidth, _bShapeCircle, _bFilled);
                        curY += fHor;
                        break;
                    case '0':
                        curY += fHor;
                        curY += fHor;
                        curY += fHor;
                        curY += fHor;
                        break;
                    // Starts the next band exactly as in the canvas version.
                    case 'Z':   //finder pattern
                        i += 1;
                        curX = originX - fVer;
                        curY = originY + i * fHor * 4;
                        break;
                }

                curX += fVer;
                curY = originY + i * fHor * 4;
            }
        }

        /// <summary>
        /// Exports every line of the data box. Each line passes through SEMIM12 and EncodeDPI,
        /// producing one file per line.
        /// </summary>
        private void ExportButton_Click(object sender, EventArgs e)
        {
            // Empty text exports nothing and leaves the log unchanged.
            if (DataTextBox.Text == string.Empty)
            {
                return;
            }

            // A line break typed under Mono is "\n": every break is read as "\r\n".
            string strData = DataTextBox.Text.Replace("\r\n", "\n").Replace("\n", "\r\n");
            string strName = string.Empty;

            // Find the "line feed" sequence.
            int n = strData.IndexOf("\r\n");
            // Only a break after at least one character starts the line-by-line loop. Text with no
            // break goes straight to the final export below.
            if (n > 0)
            {
                strName = strData.Substring(0, n);
                // Sets the symbol size before the first EncodeDPI reads fWidth and fHeight.
                SetSize(_dmTargetSize);
                strData = strData.Substring(n + 2);
                EncodeDPI(SEMIM12(strName));

                // Each pass takes the text up to the next break. An empty line (break at 0) or no
                // further break ends the loop.
                while (n > 0)
                {
                    n = strData.IndexOf("\r\n");

                    if (n > 0)
                    {
                        strName = strData.Substring(0, n);
                        strData = strData.Substring(n + 2);
                        EncodeDPI(SEMIM12(strName));
                    }
                }
            }

            // The final piece goes to EncodeDPI even if it is empty. SEMIM12 then yields zeros,
            // which EncodeDPI refuses.
            SetSize(_dmTargetSize);
            // If an empty line stopped the loop, everything after it, breaks included, arrives
            // here as one piece. SEMIM12 drops the breaks, so those lines run together.
            EncodeDPI(SEMIM12(strData));
        }

        /// <summary>
        /// Returns 1 when the stored code checks out and 0 otherwise; no other value is returned.
        /// </summary>
        private int ValidateLicense()
        {
            // Null, empty, or 30 characters or fewer gives 0 before any hashing.
            if (strLicenseCode == null || strLicenseCode == string.Empty || strLicenseCode.Length <= 30)
            {
                return 0;
            }

            // Hashes the tail from index 28, the part shown after "Licensed To:", with fixed
            // further arguments.
            string str1 = LicenseManager.Regcode.HashEncode(strLicenseCode.Substring(28), "LICENSE_KEY_PLACEHOLDER", "1", 20);
            // Only the first 26 characters of the hash and of the stored code are compared.
            if (str1.Substring(0, 26).CompareTo(strLicenseCode.Substring(0, 26)) == 0)
            {
                return 1;
            }

            return 0;
        }

        /// <summary>
        /// Opens the license dialog modally and reads bLicensed only after it closes. Demo mode is
        /// decided in the constructor, so a restart is needed.
        /// </summary>
        private void LicenseButton_Click(object sender, EventArgs e)
        {
            // show the license window and wait for it to close
            new LicenseForm { Owner = this }.ShowDialog();
            if (bLicensed)
            {
                MessageBox.Show("Please restart program for license validation.");
                LogMessageTextBox.Text = "Please restart program for license validation.";
            }
        }

        /// <summary>
        /// A cancelled dialog or a blank selection keeps the current folder. A new one reaches the
        /// registry only when the form closes.
        /// </summary>
        private void BrowseButton_Click(object sender, EventArgs e)
        {
            using (FolderBrowserDialog dlgFolderBrowser = new FolderBrowserDialog())
            {
                if (dlgFolderBrowser.ShowDialog() == DialogResult.OK &&
                    !string.IsNullOrWhiteSpace(dlgFolderBrowser.SelectedPath))
                {
                    FolderTextBox.Text = dlgFolderBrowser.SelectedPath;
                    strFolder = dlgFolderBrowser.SelectedPath;
                }
            }
        }

        /// <summary>
        /// Maps the resolution index to DPI, 0..3 to 300, 600, 1200 and 2400. Any other index,
        /// including -1, also gives 2400.
        /// </summary>
        private float GetResolution(int _nResolution)
        {
            float _ret = 300F;

            switch (_nResolution)
            {
                case 0:     // 300
                    _ret = 300F;
                    break;
                case 1:     // 600
                    _ret = 600F;
                    break;
                case 2:     // 1200
                    _ret = 1200F;
                    break;
                case 3:     // 2400
                    _ret = 2400F;
                    break;
                default:
                    _ret = 2400F;
                    break;
            }

            return _ret;
        }

        /// <summary>
        /// Ignores its argument and sets a fixed 4 by 1 inch symbol. Callers must run it before
        /// Encode or EncodeDPI reads the size.
        /// </summary>
        private void SetSize(int nTargetSize)
        {
            fWidth = 4F;
            fHeight = 1F;
            fCoefficient = 1;
        }

        /// <summary>
        /// Only the field changes here; the registry is written when the form closes.
        /// </summary>
        private void FormatComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_nFormat != FormatComboBox.SelectedIndex)
            {
                _nFormat = FormatComboBox.SelectedIndex;
            }
        }

        /// <summary>
        /// Only the field changes here; EncodeDPI maps it to DPI at export time.
        /// </summary>
        private void ResolutionComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (nResolution != ResolutionComboBox.SelectedIndex)
            {
                nResolution = ResolutionComboBox.SelectedIndex;
            }
        }

        /// <summary>
        /// Wired to FormClosing, this is the only place the drawing settings are saved.
        /// </summary>
        private void SEMIT7Form_Close(object sender, EventArgs e)
        {
            SetRegistryValue();
        }

        /// <summary>
        /// Returns 1, 3, 4 or 5 for those inputs and 2 for every other value.
        /// </summary>
        private float GetStrokeWidth(int _nStrokeWidth)
        {
            float _ret = 2F;    // Default

            switch (_nStrokeWidth)
            {
                case 1:
                    _ret = 1;
                    break;
                case 3:
                    _ret = 3;
                    break;
                case 4:
                    _ret = 4;
                    break;
                case 5:
                    _ret = 5;
                    break;
                default:
                    _ret = 2;
                    break;
            }

            return _ret;
        }

        /// <summary>
        /// Toggles the field instead of reading Checked. The two stay in step because the
        /// constructor set Checked from bFilled.
        /// </summary>
        private void FilledCheckBox_Click(object sender, EventArgs e)
        {
            if (bFilled == true)
            {
                bFilled = false;
            }
            else
            {
                bFilled = true;
            }
        }

        /// <summary>
        /// Runs on Click. It acts only when the field does not already say circle, then sets both
        /// buttons to match.
        /// </summary>
        private void CircleRadioButton_Click(object sender, EventArgs e)
        {
            if (bShapeCircle != true)
            {
                bShapeCircle = true;
                CircleRadioButton.Checked = true;
                SquareRadioButton.Checked = false;
            }
        }

        /// <summary>
        /// CheckedChanged fires on both checking and unchecking. The handler acts only while the
        /// field still says circle, then sets both buttons to match.
        /// </summary>
        private void SquareRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            if (bShapeCircle != false)
            {
                bShapeCircle = false;
                CircleRadioButton.Checked = false;
                SquareRadioButton.Checked = true;
            }
        }

        /// <summary>
        /// Disposes the designer's component container along with the form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates and lays out the controls and wires their handlers, including FormClosing to
        /// SEMIT7Form_Close. The resolution items match GetResolution's indices, and the format
        /// items are PNG, JPeg and SVG in index order 0 to 2.
        /// </summary>
        private void InitializeComponent()
        {
            this.DataTextBox = new System.Windows.Forms.TextBox();
            this.GenerateButton = new System.Windows.Forms.Button();
            this.ExportButton = new System.Windows.Forms.Button();
            this.BarcodeImageBox = new System.Windows.Forms.PictureBox();
            this.LogMessageTextBox = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.ResolutionComboBox = new System.Windows.Forms.ComboBox();
            this.label3 = new System.Windows.Forms.Label();
            this.FormatComboBox = new System.Windows.Forms.ComboBox();
            this.FolderTextBox = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.BrowseButton = new System.Windows.Forms.Button();
            this.LicenseButton = new System.Windows.Forms.Button();
            this.LicenseTextBox = new System.Windows.Forms.TextBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.SquareRadioButton = new System.Windows.Forms.RadioButton();
            this.CircleRadioButton = new System.Windows.Forms.RadioButton();
            this.FilledCheckBox = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.BarcodeImageBox)).BeginInit();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // DataTextBox
            // 
            this.DataTextBox.Location = new System.Drawing.Point(13, 12);
            this.DataTextBox.Multiline = true;
            this.DataTextBox.Name = "DataTextBox";
            this.DataTextBox.Size = new System.Drawing.Size(566, 138);
            this.DataTextBox.TabIndex = 0;
            // 
            // GenerateButton
            // 
            this.GenerateButton.Location = new System.Drawing.Point(13, 156);
            this.GenerateButton.Name = "GenerateButton";
            this.GenerateButton.Size = new System.Drawing.Size(75, 23);
            this.GenerateButton.TabIndex = 1;
            this.GenerateButton.Text = "Refresh";
            this.GenerateButton.UseVisualStyleBackColor = true;
            this.GenerateButton.Click += new System.EventHandler(this.GenerateButton_Click);
            // 
            // ExportButton
            // 
            this.ExportButton.Location = new System.Drawing.Point(504, 156);
            this.ExportButton.Name = "ExportButton";
            this.ExportButton.Size = new System.Drawing.Size(75, 23);
            this.ExportButton.TabIndex = 2;
            this.ExportButton.Text = "Export";
            this.ExportButton.UseVisualStyleBackColor = true;
            this.ExportButton.Click += new System.EventHandler(this.ExportButton_Click);
            // 
            // BarcodeImageBox
            // 
            this.BarcodeImageBox.Location = new System.Drawing.Point(13, 185);
            this.BarcodeImageBox.Name = "BarcodeImageBox";
            this.BarcodeImageBox.Size = new System.Drawing.Size(565, 237);
            this.BarcodeImageBox.TabIndex = 3;
            this.BarcodeImageBox.TabStop = false;
            // 
            // LogMessageTextBox
            // 
            this.LogMessageTextBox.Location = new System.Drawing.Point(-2, 439);
            this.LogMessageTextBox.Name = "LogMessageTextBox";
            this.LogMessageTextBox.ReadOnly = true;
            this.LogMessageTextBox.Size = new System.Drawing.Size(790, 23);
            this.LogMessageTextBox.TabIndex = 4;
            this.LogMessageTextBox.TabStop = false;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(604, 139);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(63, 15);
            this.label2.TabIndex = 7;
            this.label2.Text = "Resolution";
            // 
            // ResolutionComboBox
            // 
            this.ResolutionComboBox.FormattingEnabled = true;
            this.ResolutionComboBox.Items.AddRange(new object[] {
            "300",
            "600",
            "1200",
            "2400"});
            this.ResolutionComboBox.Location = new System.Drawing.Point(604, 160);
            this.ResolutionComboBox.Name = "ResolutionComboBox";
            this.ResolutionComboBox.Size = new System.Drawing.Size(168, 23);
            this.ResolutionComboBox.TabIndex = 8;
            this.ResolutionComboBox.SelectedIndexChanged += new System.EventHandler(this.ResolutionComboBox_SelectedIndexChanged);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(605, 313);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(45, 15);
            this.label3.TabIndex = 9;
            this.label3.Text = "Format";
            // 
            // FormatComboBox
            // 
            this.FormatComboBox.FormattingEnabled = true;
            this.FormatComboBox.Items.AddRange(new object[] {
            "PNG",
            "JPeg",
            "SVG"});
            this.FormatComboBox.Location = new System.Drawing.Point(605, 331);
            this.FormatComboBox.Name = "FormatComboBox";
            this.FormatComboBox.Size = new System.Drawing.Size(167, 23);
            this.FormatComboBox.TabIndex = 10;
            this.FormatComboBox.SelectedIndexChanged += new System.EventHandler(this.FormatComboBox_SelectedIndexChanged);
            // 
            // FolderTextBox
            // 
            this.FolderTextBox.Location = new System.Drawing.Point(605, 399);
            this.FolderTextBox.Name = "FolderTextBox";
            this.FolderTextBox.ReadOnly = true;
            this.FolderTextBox.Size = new System.Drawing.Size(167, 23);
            this.FolderTextBox.TabIndex = 11;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(605, 380);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(77, 15);
            this.label4.TabIndex = 12;
            this.label4.Text = "Export Folder";
            // 
            // BrowseButton
            // 
            this.BrowseButton.Location = new System.Drawing.Point(718, 376);
            this.BrowseButton.Name = "BrowseButton";
            this.BrowseButton.Size = new System.Drawing.Size(54, 23);
            this.BrowseButton.TabIndex = 13;
            this.BrowseButton.Text = "Browse";
            this.BrowseButton.UseVisualStyleBackColor = true;
            this.BrowseButton.Click += new System.EventHandler(this.BrowseButton_Click);
            // 
            // LicenseButton
            // 
            this.LicenseButton.Location = new System.Drawing.Point(605, 13);
            this.LicenseButton.Name = "LicenseButton";
            this.LicenseButton.Size = new System.Drawing.Size(75, 23);
            this.LicenseButton.TabIndex = 14;
            this.LicenseButton.Text = "License";
            this.LicenseButton.UseVisualStyleBackColor = true;
            this.LicenseButton.Click += new System.EventHandler(this.LicenseButton_Click);
            // 
            // LicenseTextBox
            // 
            this.LicenseTextBox.Location = new System.Drawing.Point(605, 43);
            this.LicenseTextBox.Name = "LicenseTextBox";
            this.LicenseTextBox.ReadOnly = true;
            this.LicenseTextBox.Size = new System.Drawing.Size(167, 23);
            this.LicenseTextBox.TabIndex = 15;
            this.LicenseTextBox.TabStop = false;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.SquareRadioButton);
            this.groupBox1.Controls.Add(this.CircleRadioButton);
            this.groupBox1.Location = new System.Drawing.Point(605, 190);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(167, 53);
            this.groupBox1.TabIndex = 18;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Shape";
            // 
            // SquareRadioButton
            // 
            this.SquareRadioButton.AutoSize = true;
            this.SquareRadioButton.Location = new System.Drawing.Point(100, 22);
            this.SquareRadioButton.Name = "SquareRadioButton";
            this.SquareRadioButton.Size = new System.Drawing.Size(61, 19);
            this.SquareRadioButton.TabIndex = 1;
            this.SquareRadioButton.TabStop = true;
            this.SquareRadioButton.Text = "Square";
            this.SquareRadioButton.UseVisualStyleBackColor = true;
            this.SquareRadioButton.CheckedChanged += new System.EventHandler(this.SquareRadioButton_CheckedChanged);
            // 
            // CircleRadioButton
            // 
            this.CircleRadioButton.AutoSize = true;
            this.CircleRadioButton.Location = new System.Drawing.Point(7, 23);
            this.CircleRadioButton.Name = "CircleRadioButton";
            this.CircleRadioButton.Size = new System.Drawing.Size(55, 19);
            this.CircleRadioButton.TabIndex = 0;
            this.CircleRadioButton.TabStop = true;
            this.CircleRadioButton.Text = "Circle";
            this.CircleRadioButton.UseVisualStyleBackColor = true;
            this.CircleRadioButton.Click += new System.EventHandler(this.CircleRadioButton_Click);
            // 
            // FilledCheckBox
            // 
            this.FilledCheckBox.AutoSize = true;
            this.FilledCheckBox.Location = new System.Drawing.Point(605, 250);
            this.FilledCheckBox.Name = "FilledCheckBox";
            this.FilledCheckBox.Size = new System.Drawing.Size(54, 19);
            this.FilledCheckBox.TabIndex = 19;
            this.FilledCheckBox.Text = "Filled";
            this.FilledCheckBox.UseVisualStyleBackColor = true;
            this.FilledCheckBox.Click += new System.EventHandler(this.FilledCheckBox_Click);
            // 
            // SEMIT7Form
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.ClientSize = new System.Drawing.Size(784, 461);
            this.Controls.Add(this.FilledCheckBox);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.LicenseTextBox);
            this.Controls.Add(this.LicenseButton);
            this.Controls.Add(this.BrowseButton);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.FolderTextBox);
            this.Controls.Add(this.FormatComboBox);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.ResolutionComboBox);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.LogMessageTextBox);
            this.Controls.Add(this.BarcodeImageBox);
            this.Controls.Add(this.ExportButton);
            this.Controls.Add(this.GenerateButton);
            this.Controls.Add(this.DataTextBox);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Name = "SEMIT7Form";
            this.Text = "SEMI T7 Data Matrix";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.SEMIT7Form_Close);
            ((System.ComponentModel.ISupportInitialize)(this.BarcodeImageBox)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
