/*
 * Declares the way to get the drawn size of text in a font.
 */
using System;
using System.Drawing;

namespace PointLabeler
{
    public interface ITextMeasurer
    {
        SizeF MeasureString(String text, Font font);
    }
}
