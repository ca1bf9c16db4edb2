/*
 * Paints a borderless window's whole frame itself and runs its caption buttons by hand. Every
 * button and title rectangle is worked out again from the current Width on each call, so painting,
 * hit-testing and partial repaints stay in step after a resize. The mouse handlers move each
 * button between Normal, Hover and Pressed through setters that repaint only that button. OnPaint
 * then picks a skin image for each state from the assembly's resource set. Maximizing is emulated
 * by resizing to the primary screen's working area while the earlier bounds are kept, and OnResize
 * clips the window to a rounded region.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Reflection;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace ALVEVAN.LiveUpdate.UC
{
	public class FormEx : Form
	{
		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.SuspendLayout();
			base.AutoScaleDimensions = new SizeF(6f, 12f);
			base.AutoScaleMode = AutoScaleMode.Font;
			base.ClientSize = new Size(284, 262);
			base.FormBorderStyle = FormBorderStyle.None;
			this.Name = Licensing.LicenseGuard.DecodeStringAt(0);
			this.Text = Licensing.LicenseGuard.DecodeStringAt(16);
			this.ResumeLayout(false);
		}

		public FormEx()
		{
			this.showIcon = true;
			this.normalSize = Size.Empty;
			this.normalLocation = Point.Empty;
			// Created once and reused by every paint for the button, bottom and border images.
			this.resourceManager = new ResourceManager("ALVEVAN.LiveUpdate.UC.ALVEVANResource", Assembly.GetExecutingAssembly());
			// Turns on owner-drawn, double-buffered painting with a full repaint on every resize,
			// so the stretched border skin is redrawn whole. Opaque is then cleared so the
			// background is still erased under the drawing, and UpdateStyles applies the flags to
			// the window.
			base.SetStyle(ControlStyles.ContainerControl | ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.FixedWidth | ControlStyles.FixedHeight | ControlStyles.Selectable | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer | ControlStyles.OptimizedDoubleBuffer, true);
			base.SetStyle(ControlStyles.Opaque, false);
			base.UpdateStyles();
			this.InitializeComponent();
			this.BackColor = Color.FromArgb(102, 180, 228);
		}

		[Description("指定窗体窗口如何显示")]
		public virtual FormWindowState WindowState
		{
			get
			{
				return this.windowState;
			}
			set
			{
				this.windowState = value;
				switch (this.windowState)
				{
				case FormWindowState.Maximized:
					// The bounds are saved before the resize so the restore in OnMouseUp can put
					// them back. The Normal branch below does not restore them itself.
					this.normalSize = base.Size;
					this.normalLocation = base.Location;
					base.Location = new Point(0, 0);
					base.Width = Screen.PrimaryScreen.WorkingArea.Width;
					base.Height = Screen.PrimaryScreen.WorkingArea.Height;
					return;
				case FormWindowState.Minimized:
					base.WindowState = FormWindowState.Minimized;
					return;
				case FormWindowState.Normal:
					base.WindowState = FormWindowState.Normal;
					return;
				default:
					base.WindowState = FormWindowState.Normal;
					return;
				}
			}
		}

		[Description("系统控制按钮的显示与隐藏")]
		public ESysButton SysButton
		{
			get
			{
				return this.sysButton;
			}
			set
			{
				this.sysButton = value;
				this.Invalidate();
			}
		}

		[Description("是否显示图标")]
		public virtual bool ShowIcon
		{
			get
			{
				return this.showIcon;
			}
			set
			{
				this.showIcon = value;
				// Only the title bar is repainted, because the icon is drawn there.
				this.Invalidate(this.GetTitleBarRect());
			}
		}

		[Description("窗体标题文字")]
		public override string Text
		{
			get
			{
				return base.Text;
			}
			set
			{
				base.Text = value;
				this.Invalidate(this.GetTitleBarRect());
			}
		}

		[Description("是否显示内部半透明图片")]
		public virtual bool ShowInside
		{
			get
			{
				return this.showInside;
			}
			set
			{
				this.showInside = value;
				this.Invalidate();
			}
		}

		internal Rectangle GetCloseButtonRect()
		{
			// The button is 39x20 and flush with the right edge, starting one pixel above the
			// client area. With Width 284 it spans X 245 to 284.
			return new Rectangle(base.Width - 39, -1, 39, 20);
		}

		internal Rectangle GetMaximizeButtonRect()
		{
			if (this.sysButton == ESysButton.All)
			{
				// Example with Width 284: 284 - 39 - 28 = 217. Outside All this returns
				// Rectangle.Empty, which contains no point, so every hit test against it fails.
				return new Rectangle(base.Width - this.GetCloseButtonRect().Width - 28, -1, 28, 20);
			}
			return Rectangle.Empty;
		}

		internal Rectangle GetMinimizeButtonRect()
		{
			if (this.sysButton == ESysButton.All)
			{
				// With Width 284 this gives X 189 under All and X 217 otherwise, so the minimize
				// button moves into the maximize slot when that button is hidden.
				return new Rectangle(base.Width - this.GetCloseButtonRect().Width - this.GetMaximizeButtonRect().Width - 28, -1, 28, 20);
			}
			return new Rectangle(base.Width - this.GetCloseButtonRect().Width - 28, -1, 28, 20);
		}

		internal Rectangle GetSysButtonsRect()
		{
			// The widths are the sums of the buttons shown: 95 = 28 + 28 + 39 and 67 = 28 + 39.
			// The strip narrows the title bar and is left out of the drag area in OnMouseDown.
			if (this.sysButton == ESysButton.All)
			{
				return new Rectangle(base.Width - 56 - 39, -1, 95, 20);
			}
			if (this.sysButton == ESysButton.Close_Mini)
			{
				return new Rectangle(base.Width - 28 - 39, -1, 67, 20);
			}
			return this.GetCloseButtonRect();
		}

		internal Rectangle GetTitleBarRect()
		{
			// Example: Width 284 under All gives a 189x25 title bar, so the title repaints never
			// reach the buttons.
			return new Rectangle(0, 0, base.Width - this.GetSysButtonsRect().Width, 25);
		}

		internal Rectangle GetIconRect()
		{
			return new Rectangle(6, 8, 16, 16);
		}

		internal Rectangle GetTextRect()
		{
			// Example: with a 189-wide title bar the text is 189 - 16 - 15 = 158 wide. It starts
			// at X 5, or at X 24 when the icon is shown, so the text clears the 16-pixel icon at X
			// 6.
			Rectangle result = new Rectangle(5, 3, this.GetTitleBarRect().Width - this.GetIconRect().Width - 15, this.GetTitleBarRect().Height);
			if (this.ShowIcon)
			{
				result.X = this.GetIconRect().Width + 8;
			}
			return result;
		}

		internal ButtonState GetCloseButtonState()
		{
			return this.closeButtonState;
		}

		internal void SetCloseButtonState(ButtonState state)
		{
			this.closeButtonState = state;
			this.Invalidate(this.GetCloseButtonRect());
		}

		internal ButtonState GetMaximizeButtonState()
		{
			return this.maximizeButtonState;
		}

		internal void SetMaximizeButtonState(ButtonState state)
		{
			this.maximizeButtonState = state;
			this.Invalidate(this.GetMaximizeButtonRect());
		}

		internal ButtonState GetMinimizeButtonState()
		{
			return this.minimizeButtonState;
		}

		internal void SetMinimizeButtonState(ButtonState state)
		{
			this.minimizeButtonState = state;
			this.Invalidate(this.GetMinimizeButtonRect());
		}

		private void DrawSysButton(Graphics graphics, ButtonState state, Rectangle rect, string name)
		{
			// Pressed and Selected share one image, and Hover and Focused share another. Any other
			// state draws nothing. Each resource key is a fixed prefix, then name, then a fixed
			// suffix, so name picks the button and the prefix picks the state.
			switch (state)
			{
			case ButtonState.Normal:
				graphics.DrawImage(this.resourceManager.GetObject(Licensing.LicenseGuard.DecodeStringAt(32) + name + Licensing.LicenseGuard.DecodeStringAt(44)) as Image, rect);
				return;
			case ButtonState.Pressed:
			case ButtonState.Selected:
				graphics.DrawImage(this.resourceManager.GetObject(Licensing.LicenseGuard.DecodeStringAt(62) + name + Licensing.LicenseGuard.DecodeStringAt(74)) as Image, rect);
				return;
			case ButtonState.Hover:
			case ButtonState.Focused:
				graphics.DrawImage(this.resourceManager.GetObject(Licensing.LicenseGuard.DecodeStringAt(98) + name + Licensing.LicenseGuard.DecodeStringAt(110)) as Image, rect);
				return;
			default:
				return;
			}
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			Graphics graphics = e.Graphics;
			graphics.SmoothingMode = SmoothingMode.AntiAlias;
			graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
			if (this.sysButton == ESysButton.All)
			{
				// A different name is passed while maximized, so the button shows another image in
				// that state.
				if (this.WindowState == FormWindowState.Maximized)
				{
					this.DrawSysButton(graphics, this.GetMaximizeButtonState(), this.GetMaximizeButtonRect(), Licensing.LicenseGuard.DecodeStringAt(124));
				}
				else
				{
					this.DrawSysButton(graphics, this.GetMaximizeButtonState(), this.GetMaximizeButtonRect(), Licensing.LicenseGuard.DecodeStringAt(142));
				}
			}
			// Minimize is drawn under both Close_Mini and All. Close is drawn in every layout.
			if (this.sysButton == ESysButton.Close_Mini || this.sysButton == ESysButton.All)
			{
				this.DrawSysButton(graphics, this.GetMinimizeButtonState(), this.GetMinimizeButtonRect(), Licensing.LicenseGuard.DecodeStringAt(152));
			}
			this.DrawSysButton(graphics, this.GetCloseButtonState(), this.GetCloseButtonRect(), Licensing.LicenseGuard.DecodeStringAt(164));
			if (this.showIcon)
			{
				using (Bitmap icon = base.Icon.ToBitmap())
				{
					graphics.DrawImage(icon, this.GetIconRect());
				}
			}
			if (!string.IsNullOrWhiteSpace(base.Text))
			{
				TextRenderer.DrawText(graphics, base.Text, base.Font, this.GetTextRect(), base.ForeColor, TextFormatFlags.VerticalCenter);
			}
			// Drawn before the border so the border lies over it. A 10-pixel slice starting at
			// column 5 fills the left end, and the slice at column 10 is stretched across the
			// remaining width.
			if (this.showInside)
			{
				Image image = this.resourceManager.GetObject(Licensing.LicenseGuard.DecodeStringAt(178)) as Image;
				graphics.DrawImage(image, new Rectangle(0, base.Height - image.Height, 10, image.Height), 5, -5, 10, image.Height, GraphicsUnit.Pixel);
				graphics.DrawImage(image, new Rectangle(10, base.Height - image.Height, base.Width - 10, image.Height), 10, -5, 10, image.Height, GraphicsUnit.Pixel);
			}
			// The whole border is cut from one image. The left edge comes from columns 5 to 15 and
			// the right edge from columns 20 to 30. Top and bottom are stretched from the 6-pixel
			// column at 12. The edges reach 5 pixels past the top and bottom to cover the corners,
			// and all of it is drawn last so it sits over everything else.
			Image borderImage = this.resourceManager.GetObject(Licensing.LicenseGuard.DecodeStringAt(208)) as Image;
			graphics.DrawImage(borderImage, new Rectangle(0, 0, 10, 10), 5, 5, 10, 10, GraphicsUnit.Pixel);
			graphics.DrawImage(borderImage, new Rectangle(0, -5, 10, base.Height + 10), 5, 5, 10, borderImage.Height - 10, GraphicsUnit.Pixel);
			graphics.DrawImage(borderImage, new Rectangle(-5, base.Height - 10, 10, 10), 0, borderImage.Height - 15, 10, 10, GraphicsUnit.Pixel);
			graphics.DrawImage(borderImage, new Rectangle(base.Width - 9, -5, 10, 10), 20, 0, 10, 10, GraphicsUnit.Pixel);
			graphics.DrawImage(borderImage, new Rectangle(base.Width - 9, -5, 10, base.Height + 10), 20, 5, 10, borderImage.Height - 10, GraphicsUnit.Pixel);
			graphics.DrawImage(borderImage, new Rectangle(base.Width - 9, base.Height - 10, 10, 10), 20, borderImage.Height - 15, 10, 10, GraphicsUnit.Pixel);
			graphics.DrawImage(borderImage, new Rectangle(5, -5, base.Width - 10, 18), 12, 0, 6, 18, GraphicsUnit.Pixel);
			graphics.DrawImage(borderImage, new Rectangle(5, base.Height - 6, base.Width - 10, 18), new Rectangle(12, 0, 6, 18), GraphicsUnit.Pixel);
		}

		protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);
			// The region is rebuilt on every resize because it has a fixed size. The +1 is there
			// because a GDI rounded-rectangle region leaves out its right and bottom edges, and
			// 4x4 is the corner ellipse. After SetWindowRgn the system owns the region handle, so
			// it is not deleted here.
			int hrgn = WinAPI.CreateRoundRectRgn(0, 0, base.Width + 1, base.Height + 1, 4, 4);
			WinAPI.SetWindowRgn(base.Handle, hrgn, true);
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			// Hover is updated only while the left button is up, so a pressed button keeps its
			// pressed look until release.
			if (e.Button != MouseButtons.Left)
			{
				Point location = e.Location;
				if (this.GetCloseButtonRect().Contains(location))
				{
					this.SetCloseButtonState(ButtonState.Hover);
				}
				else
				{
					this.SetCloseButtonState(ButtonState.Normal);
				}
				if (this.GetMinimizeButtonRect().Contains(location))
				{
					this.SetMinimizeButtonState(ButtonState.Hover);
				}
				else
				{
					this.SetMinimizeButtonState(ButtonState.Normal);
				}
				// Maximize is tracked only when it is shown. Minimize always has a rectangle, so
				// it is always tracked.
				if (this.sysButton == ESysButton.All)
				{
					if (this.GetMaximizeButtonRect().Contains(location))
					{
						this.SetMaximizeButtonState(ButtonState.Hover);
					}
					else
					{
						this.SetMaximizeButtonState(ButtonState.Normal);
					}
				}
			}
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			Point location = e.Location;
			if (e.Button == MouseButtons.Left)
			{
				if (this.GetCloseButtonRect().Contains(location))
				{
					this.SetCloseButtonState(ButtonState.Pressed);
				}
				if (this.GetMinimizeButtonRect().Contains(location))
				{
					this.SetMinimizeButtonState(ButtonState.Pressed);
				}
				// Outside All this rectangle is Empty, so this test never matches.
				if (this.GetMaximizeButtonRect().Contains(location))
				{
					this.SetMaximizeButtonState(ButtonState.Pressed);
				}
			}
			// A left press outside the button strip releases mouse capture and sends a fixed
			// message to the form's own handle. A press on the strip is left out, so it stays with
			// the button states set above and their release in OnMouseUp.
			if (e.Button == MouseButtons.Left && !this.GetSysButtonsRect().Contains(e.Location))
			{
				WinAPI.ReleaseCapture();
				WinAPI.SendMessage(base.Handle, 274, 61449, 0);
			}
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			if (e.Button == MouseButtons.Left)
			{
				Point location = e.Location;
				// A release counts as a click only inside that button's rectangle; a release
				// anywhere else cancels the button back to Normal.
				if (this.GetCloseButtonRect().Contains(location))
				{
					this.SetCloseButtonState(ButtonState.Hover);
					base.Close();
				}
				else
				{
					this.SetCloseButtonState(ButtonState.Normal);
				}
				if (this.GetMinimizeButtonRect().Contains(location))
				{
					this.SetMinimizeButtonState(ButtonState.Hover);
					this.WindowState = FormWindowState.Minimized;
				}
				else
				{
					this.SetMinimizeButtonState(ButtonState.Normal);
				}
				if (this.GetMaximizeButtonRect().Contains(location))
				{
					this.SetMaximizeButtonState(ButtonState.Hover);
					if (this.WindowState == FormWindowState.Maximized)
					{
						// Size and Location are restored first, because the Normal branch of the
						// WindowState setter only sets base.WindowState and does not bring the
						// bounds back.
						base.Size = this.normalSize;
						base.Location = this.normalLocation;
						this.WindowState = FormWindowState.Normal;
					}
					else
					{
						this.WindowState = FormWindowState.Maximized;
					}
				}
				else
				{
					this.SetMaximizeButtonState(ButtonState.Normal);
				}
			}
		}

		protected override void OnMouseLeave(EventArgs e)
		{
			base.OnMouseLeave(e);
			// All three are reset, because no move events arrive after the pointer leaves, and a
			// button could otherwise stay lit.
			this.SetCloseButtonState(ButtonState.Normal);
			this.SetMaximizeButtonState(ButtonState.Normal);
			this.SetMinimizeButtonState(ButtonState.Normal);
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			FormStartPosition startPosition = this.StartPosition;
			if (startPosition == FormStartPosition.CenterParent)
			{
				// A Parent's coordinates are already relative to this form's own container, so no
				// offset is added. An Owner is placed in screen coordinates, so its Left and Top
				// are added. Example: an owner at (100, 50) sized 600x400 and a 284x262 form give
				// (100 + 158, 50 + 69) = (258, 119).
				Control control = this.Parent ?? base.Owner;
				if (control != null)
				{
					int offsetX = this.Parent == null ? control.Left : 0;
					int offsetY = this.Parent == null ? control.Top : 0;
					base.Location = new Point(offsetX + (control.Width - base.Width) / 2, offsetY + (control.Height - base.Height) / 2);
				}
				return;
			}
			if (startPosition != FormStartPosition.CenterScreen)
			{
				return;
			}
			// The position is taken from the working area's size alone. Any other start position
			// keeps the location set by the base class.
			base.Location = new Point((Screen.PrimaryScreen.WorkingArea.Width - base.Width) / 2, (Screen.PrimaryScreen.WorkingArea.Height - base.Height) / 2);
		}

		private IContainer components;

		private ESysButton sysButton;

		private ButtonState closeButtonState;

		private ButtonState maximizeButtonState;

		private ButtonState minimizeButtonState;

		private bool showIcon;

		/// <summary>
		/// Saved on each maximize and read back on restore. Both stay Empty until the first
		/// maximize.
		/// </summary>
		private Size normalSize;

		private Point normalLocation;

		private FormWindowState windowState;

		private bool showInside;

		private ResourceManager resourceManager;
	}
}
