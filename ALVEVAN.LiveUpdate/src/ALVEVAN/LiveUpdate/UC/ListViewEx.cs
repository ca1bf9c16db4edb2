/*
 * An owner-drawn details list: the header is painted in HeadColor, the selected rows in
 * SelectedColor with white text, each row's first cell with its small image.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using GradientRendering;

namespace ALVEVAN.LiveUpdate.UC
{
    public class ListViewEx : ListView
    {
        public ListViewEx()
        {
            DoubleBuffered = true;
        }

        public Color HeadColor { get; set; }
        public Color SelectedColor { get; set; }

        protected override void OnDrawColumnHeader(DrawListViewColumnHeaderEventArgs e)
        {
            GradientPainter.DrawGradientButton(e.Graphics, e.Bounds, HeadColor, Color.FromArgb(180, 180, 180), CornerStyle.None, 0, 0.45f, true, false, LinearGradientMode.Vertical);
            TextRenderer.DrawText(e.Graphics, e.Header.Text, Font, e.Bounds, ForeColor, TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
        }

        protected override void OnDrawItem(DrawListViewItemEventArgs e)
        {
            if (e.Item.Selected)
            {
                using (SolidBrush brush = new SolidBrush(SelectedColor))
                {
                    e.Graphics.FillRectangle(brush, e.Bounds);
                }
            }
        }

        protected override void OnDrawSubItem(DrawListViewSubItemEventArgs e)
        {
            Rectangle bounds = e.Bounds;
            if (e.ColumnIndex == 0 && SmallImageList != null && e.Item.ImageIndex >= 0 && e.Item.ImageIndex < SmallImageList.Images.Count)
            {
                e.Graphics.DrawImage(SmallImageList.Images[e.Item.ImageIndex], bounds.X + 2, bounds.Y + (bounds.Height - SmallImageList.ImageSize.Height) / 2);
                bounds = new Rectangle(bounds.X + SmallImageList.ImageSize.Width + 4, bounds.Y, bounds.Width - SmallImageList.ImageSize.Width - 4, bounds.Height);
            }
            TextRenderer.DrawText(e.Graphics, e.SubItem.Text, Font, bounds, e.Item.Selected ? Color.White : ForeColor, TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
        }
    }
}
