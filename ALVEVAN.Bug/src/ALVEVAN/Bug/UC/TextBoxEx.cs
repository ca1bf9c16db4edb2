/*
 * Draws a custom border on a text box by painting slices of a bitmap over the whole window on each
 * paint, and swaps between two bitmaps as the mouse enters and leaves. The bitmap starts null and
 * is set on first paint.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using ALVEVAN.LiveUpdate.UC;

namespace ALVEVAN.Bug.UC
{
    public class TextBoxEx: TextBox
    {
        public TextBoxEx ()
        {
            BackColor = Color.White;
        }

        Bitmap newBorderImage;
        Graphics graphics;
        #region 重载编辑框

        protected override void WndProc (ref Message m)
        {
            // One code is passed straight to the base, one is swallowed so nothing handles it, and
            // the paint code draws the border before the base handling runs. Every other code
            // reaches the base unchanged.
            switch (m.Msg)
            {
                case 0x0083:
                    base.WndProc(ref m);
                    return;
                case 0xF:
                    // A window DC covers the whole window, not just the client area, so the border
                    // can sit on the outer edge; the DC is released after the Graphics built on it
                    // is disposed.
                    IntPtr hdc = WinAPI.GetWindowDC(Handle);
                    this.graphics = Graphics.FromHdc(hdc);
                    // A white frame 4 pixels wide first covers the border drawn before, so
                    // switching bitmaps leaves no traces of the old one.
                    using (Pen pen = new Pen(Brushes.White, 4))
                    {
                        this.graphics.DrawRectangle(pen, 0, 0, Width, Height);
                    }
                    if (this.newBorderImage == null)
                    {
                        this.newBorderImage = ALVEVANResource.frameBorderEffect_normalDraw;
                    }
                    // Copies the bitmap's top-left 4 by 4 corner unscaled; the calls that follow
                    // stretch its edges along the top, sides and bottom and copy the remaining
                    // corners.
                    this.graphics.DrawImage(this.newBorderImage, new Rectangle(0, 0, 4, 4), 0, 0, 4, 4,GraphicsUnit.Pixel);
                    this.graphics.DrawImage(this.newBorderImage, new Rectangle(4, 0, Width-8, 4), 4, 0, this.newBorderImage.Width -8, 4, GraphicsUnit.Pixel);
                    this.graphics.DrawImage(this.newBorderImage, new Rectangle(Width - 4, 0, 4, 4), this.newBorderImage.Width - 4, 0, 4, 4, GraphicsUnit.Pixel);
                    this.graphics.DrawImage(this.newBorderImage, new Rectangle(0, 4, 4, Height-6), 0, 4, 4, this.newBorderImage.Height - 6, GraphicsUnit.Pixel);
                    this.graphics.DrawImage(this.newBorderImage, new Rectangle(Width - 4, 4, 4, Height - 6), this.newBorderImage.Width - 4, 4, 4, this.newBorderImage.Height-6, GraphicsUnit.Pixel);
                    this.graphics.DrawImage(this.newBorderImage, new Rectangle(0, Height-2, 2, 2),0, this.newBorderImage.Height - 2, 2, 2, GraphicsUnit.Pixel);
                    this.graphics.DrawImage(this.newBorderImage, new Rectangle(2, Height-2, Width-2, 2), 2, this.newBorderImage.Height - 2, this.newBorderImage.Width - 4, 2, GraphicsUnit.Pixel);
                    this.graphics.DrawImage(this.newBorderImage, new Rectangle(Width-2, Height - 2, 2, 2), this.newBorderImage.Width - 2, this.newBorderImage.Height-2, 2, 2, GraphicsUnit.Pixel);
                    this.graphics.Dispose();
                    WinAPI.ReleaseDC(Handle, hdc);
                    base.WndProc(ref m);
                    break;
                case 0x0085:
                    return;
                case 0x0084:
                default:
                    base.WndProc(ref m);
                    return;
            }
        }

        protected override void OnMouseEnter (EventArgs e)
        {
            base.OnMouseEnter(e);
            this.newBorderImage = ALVEVANResource.frameBorderEffect_mouseDownDraw;
            // Invalidate leads to a new paint, which redraws the border with the image chosen
            // here.
            this.Invalidate();
        }

        protected override void OnMouseLeave (EventArgs e)
        {
            base.OnMouseLeave(e);
            this.newBorderImage = ALVEVANResource.frameBorderEffect_normalDraw;
            this.Invalidate();
        }
        #endregion 
    }
}
