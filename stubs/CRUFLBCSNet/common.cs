// Stand-in for the outside CRUFLBCSNet barcode library, which can't be had here: the barcode
// record and the module painter that SEMIT7Form calls, nothing more.
using SkiaSharp;

namespace CRUFLBCSNet.Common
{
    public class common
    {
        /// <summary>
        /// What the encoder is given and what it hands back for one symbol.
        /// </summary>
        public class barcode
        {
            public int input_mode;
            public int option_1;
            public int option_2;
            /// <summary>encoded_data[row, col] is 1 for each dark module.</summary>
            public int[,] encoded_data;
            /// <summary>One hex digit a column of 4 modules, top module the high bit; 'Z' starts the next band.</summary>
            public string mapping_data;
            public string errtxt;
        }

        /// <summary>
        /// Fills one black module.
        /// </summary>
        public static void DrawRectangle(SKCanvas canvas, float x, float y, float width, float height)
        {
            using (SKPaint paint = new SKPaint { Color = SKColors.Black, Style = SKPaintStyle.Fill })
            {
                canvas.DrawRect(SKRect.Create(x, y, width, height), paint);
            }
        }
    }
}
