// Stand-in for the outside CRUFLBCSNet Data Matrix encoder, which can't be had here. The ECC 200
// encoding itself is ZXing.Net's; this class only selects the symbol size and hands the modules on
// in the form that SEMIT7Form reads.
using System;
using System.Collections.Generic;
using System.Text;
using CRUFLBCSNet.Common;
using ZXing;
using ZXing.Common;
using ZXing.Datamatrix;
using ZXing.Datamatrix.Encoder;

namespace CRUFLBCSNet.Encoder.DataMatrix
{
    public class DataMatrixEncoder
    {
        public enum Encodation
        {
            DTM_AUTO
        }

        /// <summary>
        /// Encodes the first length characters of text into the symbol that barcode.option_2 names
        /// (26: the 8 x 32 rectangle). Returns 0 with encoded_data and mapping_data set, or a
        /// positive value with the reason in errtxt. The last argument is taken as given.
        /// </summary>
        public int data_matrix_200(ref common.barcode barcode, string text, int length, Encodation encodation, bool bDefault)
        {
            if (barcode.option_2 != 26)
            {
                barcode.errtxt = "Symbol size " + barcode.option_2 + " is not supported.";
                return 8;
            }

            Dimension size = new Dimension(32, 8);
            Dictionary<EncodeHintType, object> hints = new Dictionary<EncodeHintType, object>
            {
                { EncodeHintType.DATA_MATRIX_SHAPE, SymbolShapeHint.FORCE_RECTANGLE },
                { EncodeHintType.MIN_SIZE, size },
                { EncodeHintType.MAX_SIZE, size }
            };

            BitMatrix matrix;
            try
            {
                matrix = new DataMatrixWriter().encode(text.Substring(0, length), BarcodeFormat.DATA_MATRIX, 0, 0, hints);
            }
            catch (ArgumentException)
            {
                barcode.errtxt = "Data too long for the 8 x 32 Data Matrix symbol: " + text;
                return 5;
            }

            StringBuilder mapping = new StringBuilder();
            for (int band = 0; band < matrix.Height / 4; band++)
            {
                if (band > 0)
                {
                    mapping.Append('Z');
                }

                for (int col = 0; col < matrix.Width; col++)
                {
                    int nibble = 0;
                    for (int row = band * 4; row < band * 4 + 4; row++)
                    {
                        barcode.encoded_data[row, col] = matrix[col, row] ? 1 : 0;
                        nibble = nibble * 2 + barcode.encoded_data[row, col];
                    }
                    mapping.Append(nibble.ToString("X"));
                }
            }

            barcode.mapping_data = mapping.ToString();
            return 0;
        }
    }
}
