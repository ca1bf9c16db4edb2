/*
 * A tab control whose tabs are painted with gradients: the selected tab in PageColor, the others
 * in BaseColor, each framed in BorderColor.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using GradientRendering;

namespace ALVEVAN.LiveUpdate.UC
{
    public class TabControlEx : TabControl
    {
        public TabControlEx()
        {
            DrawMode = TabDrawMode.OwnerDrawFixed;
        }

        public Color BaseColor { get; set; }
        public Color BorderColor { get; set; }
        public Color PageColor { get; set; }

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            base.OnDrawItem(e);
            bool selected = e.Index == SelectedIndex;
            e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
            GradientPainter.DrawGradientButton(e.Graphics, e.Bounds, selected ? PageColor : BaseColor, BorderColor, CornerStyle.RoundTop, 6, 0.45f, true, false, LinearGradientMode.Vertical);
            TextRenderer.DrawText(e.Graphics, TabPages[e.Index].Text, Font, e.Bounds, selected ? Color.FromArgb(0, 95, 147) : ForeColor, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
        }
    }
}
