/*
 * The skin's check box: paints its box from the checkbox images of this namespace's resources
 * (ticked or not, highlighted while the mouse is over it) and its text beside the box.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ALVEVAN.Bug.UC
{
    public class CheckBoxEx : CheckBox
    {
        private bool hover;

        protected override void OnMouseEnter (EventArgs e)
        {
            base.OnMouseEnter(e);
            this.hover = true;
            this.Invalidate();
        }

        protected override void OnMouseLeave (EventArgs e)
        {
            base.OnMouseLeave(e);
            this.hover = false;
            this.Invalidate();
        }

        protected override void OnPaint (PaintEventArgs e)
        {
            Bitmap image;
            if (this.Checked)
            {
                image = this.hover ? ALVEVANResource.checkbox_tick_highlight : ALVEVANResource.checkbox_tick_normal;
            }
            else
            {
                image = this.hover ? ALVEVANResource.checkbox_hightlight : ALVEVANResource.checkbox_normal;
            }
            e.Graphics.DrawImage(image, 0, (this.Height - image.Height) / 2, image.Width, image.Height);
            Rectangle textRect = new Rectangle(image.Width + 3, 0, this.Width - image.Width - 3, this.Height);
            TextRenderer.DrawText(e.Graphics, this.Text, this.Font, textRect, this.ForeColor, TextFormatFlags.VerticalCenter);
        }
    }
}
