/*
 * Keeps a list of disabled item indexes. The list greys those items when they are drawn and turns
 * a selection of one back to the last enabled index before base handlers see the change.
 * disableItem and enableAllItems change the list and repaint.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace MellaRa
{
    /// <summary>
    /// A combo box whose disabled items are drawn greyed and refused: choosing one puts the
    /// selection back on the last enabled item that was chosen.
    /// </summary>
    public class MyCombo : ComboBox
    {
        private List<int> _disabled = new List<int>();
        /// <summary>
        /// -1 until an enabled item is chosen; restoring -1 clears the selection.
        /// </summary>
        private int _lastEnabled = -1;

        public void disableItem(int index)
        {
            if (!_disabled.Contains(index)) _disabled.Add(index);
            Invalidate();
        }

        public void enableAllItems()
        {
            _disabled.Clear();
            Invalidate();
        }

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            e.DrawBackground();
            // Index is -1 when there is no item to draw, so only the background and focus are
            // painted.
            if (e.Index >= 0)
            {
                Color color = _disabled.Contains(e.Index) ? SystemColors.GrayText : e.ForeColor;
                TextRenderer.DrawText(e.Graphics, Items[e.Index].ToString(), e.Font, e.Bounds, color, TextFormatFlags.Left);
            }
            e.DrawFocusRectangle();
            base.OnDrawItem(e);
        }

        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            if (_disabled.Contains(SelectedIndex))
            {
                // Setting SelectedIndex re-enters this method with an enabled index, and that call
                // raises the event, so the refused choice is never passed on.
                SelectedIndex = _lastEnabled;
                return;
            }
            _lastEnabled = SelectedIndex;
            base.OnSelectedIndexChanged(e);
        }
    }
}
