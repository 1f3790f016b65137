/*
 * Measures text with a Graphics object drawn from a 1×1 bitmap, using antialiased text rendering.
 * The bitmap exists only to provide a drawing surface. Dispose releases both the bitmap and the
 * Graphics.
 */
using System;
using System.Drawing;
using System.Drawing.Text;

namespace PointLabeler
{
    public class TextMeasurer : ITextMeasurer, IDisposable
    {
        private readonly Image _fakeImage;
        private readonly Graphics _graphics;

        /// <summary>
        /// Creates an instance of TextMeasurer
        /// </summary>
        public TextMeasurer()
        {
            _fakeImage = new Bitmap(1, 1);
            _graphics = Graphics.FromImage(_fakeImage);
            _graphics.TextRenderingHint = TextRenderingHint.AntiAlias;
        }

        public SizeF MeasureString(String text, Font font)
        {
            return _graphics.MeasureString(text, font);
        }

        /// <summary>
        /// After this call, the measurer cannot be used again.
        /// </summary>
        public void Dispose()
        {
            if (_fakeImage != null)
                _fakeImage.Dispose();
            if (_graphics != null)
                _graphics.Dispose();
        }
    }
}
