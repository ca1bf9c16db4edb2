/*
 * Paints glossy, gradient-filled rectangles and rounded shapes on a GDI+ Graphics surface. Each
 * Draw method first shrinks the bounds when a border is requested, then fills them with a
 * LinearGradientBrush built from colour stops. Those stops are derived from one base colour by
 * OffsetColorChannels. Optional layers follow in a fixed order: translucent white highlight,
 * radial glow, then one or two border frames. CreateRoundedPath supplies the outline for the
 * rounded variant. Every brush, pen and path created here is disposed before the method returns.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.CompilerServices;
namespace GradientRendering
{
	internal static class GradientPainter
	{
		/// <summary>
		/// Fills bounds with a four-stop gradient that has a sharp step at splitPosition, then adds
		/// the highlight and glow (rectangular shape only) and a single border.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void DrawGradientButton(Graphics graphics, Rectangle bounds, Color baseColor, Color borderColor, CornerStyle cornerStyle, int radius, float splitPosition, bool drawBorder, bool drawGlow, LinearGradientMode mode)
		{
			// DrawRectangle with a one-pixel pen covers Width+1 by Height+1 pixels, so shrinking
			// by one keeps the border inside the caller's rectangle.
			if (drawBorder)
			{
				bounds.Width--;
				bounds.Height--;
			}
			// A zero or negative size returns before any brush is built, so nothing is drawn.
			if (bounds.Width <= 0 || bounds.Height <= 0)
			{
				return;
			}
			using (LinearGradientBrush linearGradientBrush = new LinearGradientBrush(bounds, Color.Transparent, Color.Transparent, mode))
			{
				// Stops are lighter than the base, then nearly the base, then exactly the base,
				// then much lighter; the jump between the second and third stops gives the glossy
				// edge.
				Color[] colors = new Color[4]
				{
					OffsetColorChannels(baseColor, 0, 35, 24, 9),
					OffsetColorChannels(baseColor, 0, 13, 8, 3),
					baseColor,
					OffsetColorChannels(baseColor, 0, 68, 69, 54)
				};
				// GDI+ needs the positions to start at 0, end at 1 and ascend, so splitPosition is
				// expected between 0 and 0.95.
				ColorBlend interpolationColors = new ColorBlend
				{
					Positions = new float[4]
					{
						0f,
						splitPosition,
						splitPosition + 0.05f,
						1f
					},
					Colors = colors
				};
				linearGradientBrush.InterpolationColors = interpolationColors;
				// The rounded branch draws only the fill and border; the highlight and glow are
				// skipped here.
				if (cornerStyle != CornerStyle.None)
				{
					using (GraphicsPath path = CreateRoundedPath(bounds, radius, cornerStyle, false))
					{
						graphics.FillPath(linearGradientBrush, path);
					}
					if (!drawBorder)
					{
						return;
					}
					// A second path is built for the border so it can be drawn with a plain pen
					// after the fill.
					using (GraphicsPath path = CreateRoundedPath(bounds, radius, cornerStyle, false))
					{
						using (Pen pen = new Pen(borderColor))
						{
							graphics.DrawPath(pen, path);
						}
					}
				}
				else
				{
					graphics.FillRectangle(linearGradientBrush, bounds);
					// Bases with alpha of 80 or less get no highlight; otherwise a white layer at
					// alpha 80 covers the part before the split.
					if (baseColor.A > 80)
					{
						Rectangle rect = bounds;
						if (mode == LinearGradientMode.Vertical)
						{
							// For example, height 40 and split 0.4 give a highlight 16 pixels
							// tall, truncated toward zero.
							rect.Height = (int)((double)rect.Height * (double)splitPosition);
						}
						else
						{
							rect.Width = (int)((double)bounds.Width * (double)splitPosition);
						}
						using (SolidBrush brush = new SolidBrush(Color.FromArgb(80, 255, 255, 255)))
						{
							graphics.FillRectangle(brush, rect);
						}
					}
					if (drawGlow)
					{
						// With height 40 and split 0.4 the ellipse starts 16 pixels down and is
						// (40−16)×2 = 48 tall, so its centre lands on the bottom edge; the lower
						// half lies outside bounds and no clip is set.
						RectangleF glowBounds = bounds;
						if (mode == LinearGradientMode.Vertical)
						{
							glowBounds.Y = (float)bounds.Y + (float)bounds.Height * splitPosition;
							glowBounds.Height = (float)((double)((float)bounds.Height - (float)bounds.Height * splitPosition) * 2.0);
						}
						else
						{
							glowBounds.X = (float)bounds.X + (float)bounds.Width * splitPosition;
							glowBounds.Width = (float)((double)((float)bounds.Width - (float)bounds.Width * splitPosition) * 2.0);
						}
						DrawWhiteGlow(graphics, glowBounds, 200, 0);
					}
					if (!drawBorder)
					{
						return;
					}
					using (Pen pen = new Pen(borderColor))
					{
						graphics.DrawRectangle(pen, bounds);
					}
				}
			}
		}

		/// <summary>
		/// Uses the same fill and highlight as DrawGradientButton but always draws a rectangle,
		/// with no glow, and adds two nested border frames.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void DrawGradientWithBorder(Graphics graphics, Rectangle bounds, Color baseColor, Color outerBorderColor, Color innerBorderColor, float splitPosition, bool drawBorder, LinearGradientMode mode)
		{
			if (drawBorder)
			{
				bounds.Width--;
				bounds.Height--;
			}
			if (bounds.Width <= 0 || bounds.Height <= 0)
			{
				return;
			}
			using (LinearGradientBrush linearGradientBrush = new LinearGradientBrush(bounds, Color.Transparent, Color.Transparent, mode))
			{
				Color[] colors = new Color[4]
				{
					OffsetColorChannels(baseColor, 0, 35, 24, 9),
					OffsetColorChannels(baseColor, 0, 13, 8, 3),
					baseColor,
					OffsetColorChannels(baseColor, 0, 68, 69, 54)
				};
				ColorBlend interpolationColors = new ColorBlend
				{
					Positions = new float[4]
					{
						0f,
						splitPosition,
						splitPosition + 0.05f,
						1f
					},
					Colors = colors
				};
				linearGradientBrush.InterpolationColors = interpolationColors;
				graphics.FillRectangle(linearGradientBrush, bounds);
			}
			if (baseColor.A > 80)
			{
				Rectangle rect = bounds;
				if (mode == LinearGradientMode.Vertical)
				{
					rect.Height = (int)((double)rect.Height * (double)splitPosition);
				}
				else
				{
					rect.Width = (int)((double)rect.Width * (double)splitPosition);
				}
				using (SolidBrush brush = new SolidBrush(Color.FromArgb(80, 255, 255, 255)))
				{
					graphics.FillRectangle(brush, rect);
				}
			}
			if (!drawBorder)
			{
				return;
			}
			using (Pen pen = new Pen(outerBorderColor))
			{
				graphics.DrawRectangle(pen, bounds);
			}
			// The inner frame sits one pixel inside the outer one; on a very small rectangle this
			// inflate can leave a zero or negative size.
			bounds.Inflate(-1, -1);
			using (Pen innerPen = new Pen(innerBorderColor))
			{
				graphics.DrawRectangle(innerPen, bounds);
			}
		}

		/// <summary>
		/// Draws a plain two-stop gradient with no highlight or glow, and when a border is
		/// requested an outer frame in a fixed colour plus an inner frame.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void DrawTwoToneGradient(Graphics graphics, Rectangle bounds, Color baseColor, Color borderColor, Color innerBorderColor, bool drawBorder, LinearGradientMode mode)
		{
			if (drawBorder)
			{
				bounds.Width--;
				bounds.Height--;
			}
			if (bounds.Width <= 0 || bounds.Height <= 0)
			{
				return;
			}
			using (LinearGradientBrush linearGradientBrush = new LinearGradientBrush(bounds, Color.Transparent, Color.Transparent, mode))
			{
				// Runs from the base colour to a slightly lighter one; for example (100,150,200)
				// ends at (111,156,204).
				Color[] colors = new Color[2]
				{
					baseColor,
					OffsetColorChannels(baseColor, 0, 11, 6, 4)
				};
				ColorBlend interpolationColors = new ColorBlend
				{
					Positions = new float[2]
					{
						0f,
						1f
					},
					Colors = colors
				};
				linearGradientBrush.InterpolationColors = interpolationColors;
				graphics.FillRectangle(linearGradientBrush, bounds);
			}
			if (!drawBorder)
			{
				return;
			}
			using (Pen pen = new Pen(Color.FromArgb(123, 178, 217)))
			{
				graphics.DrawRectangle(pen, bounds);
			}
			bounds.Inflate(-1, -1);
			using (Pen innerPen = new Pen(innerBorderColor))
			{
				graphics.DrawRectangle(innerPen, bounds);
			}
		}

		/// <summary>
		/// Returns a new closed path that the caller must dispose. Radius is used as the width and
		/// height of each arc's box, so it acts as the corner's diameter. GraphicsPath joins
		/// consecutive arcs and lines with straight segments.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static GraphicsPath CreateRoundedPath(Rectangle bounds, int radius, CornerStyle cornerStyle, bool inset)
		{
			GraphicsPath graphicsPath = new GraphicsPath();
			// When inset is set, right and bottom coordinates move in by one pixel so a pen stroke
			// lands inside the bounds.
			int edgeInset = inset ? 1 : 0;
			switch (cornerStyle)
			{
			case CornerStyle.All:
				// This value adds a plain rectangle with no arcs; any value not listed leaves the
				// path empty.
				graphicsPath.AddRectangle(bounds);
				break;
			case CornerStyle.Round:
				graphicsPath.AddArc(bounds.X, bounds.Y, radius, radius, 180f, 90f);
				graphicsPath.AddArc(bounds.Right - radius - edgeInset, bounds.Y, radius, radius, 270f, 90f);
				graphicsPath.AddArc(bounds.Right - radius - edgeInset, bounds.Bottom - radius - edgeInset, radius, radius, 0f, 90f);
				graphicsPath.AddArc(bounds.X, bounds.Bottom - radius - edgeInset, radius, radius, 90f, 90f);
				break;
			case CornerStyle.RoundLeft:
				graphicsPath.AddArc(bounds.X, bounds.Y, radius, radius, 180f, 90f);
				graphicsPath.AddLine(bounds.Right - edgeInset, bounds.Y, bounds.Right - edgeInset, bounds.Bottom - edgeInset);
				graphicsPath.AddArc(bounds.X, bounds.Bottom - radius - edgeInset, radius, radius, 90f, 90f);
				break;
			case CornerStyle.RoundRight:
				graphicsPath.AddArc(bounds.Right - radius - edgeInset, bounds.Y, radius, radius, 270f, 90f);
				graphicsPath.AddArc(bounds.Right - radius - edgeInset, bounds.Bottom - radius - edgeInset, radius, radius, 0f, 90f);
				graphicsPath.AddLine(bounds.X, bounds.Bottom - edgeInset, bounds.X, bounds.Y);
				break;
			case CornerStyle.RoundTop:
				graphicsPath.AddArc(bounds.X, bounds.Y, radius, radius, 180f, 90f);
				graphicsPath.AddArc(bounds.Right - radius - edgeInset, bounds.Y, radius, radius, 270f, 90f);
				graphicsPath.AddLine(bounds.Right - edgeInset, bounds.Bottom - edgeInset, bounds.X, bounds.Bottom - edgeInset);
				break;
			case CornerStyle.RoundBottom:
				graphicsPath.AddArc(bounds.Right - radius - edgeInset, bounds.Bottom - radius - edgeInset, radius, radius, 0f, 90f);
				graphicsPath.AddArc(bounds.X, bounds.Bottom - radius - edgeInset, radius, radius, 90f, 90f);
				graphicsPath.AddLine(bounds.X, bounds.Y, bounds.Right - edgeInset, bounds.Y);
				break;
			}
			// Closing the figure adds the final side back to the start point, which is why each
			// one-sided case adds only one explicit line.
			graphicsPath.CloseFigure();
			return graphicsPath;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void DrawWhiteGlow(Graphics graphics, RectangleF bounds, int centerAlpha, int surroundAlpha)
		{
			DrawRadialGlow(graphics, bounds, Color.White, centerAlpha, surroundAlpha);
		}

		/// <summary>
		/// Fills an ellipse inscribed in bounds, fading from centerAlpha at the middle to
		/// surroundAlpha at the edge; Color.FromArgb throws if either alpha is outside 0..255.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void DrawRadialGlow(Graphics graphics, RectangleF bounds, Color color, int centerAlpha, int surroundAlpha)
		{
			using (GraphicsPath graphicsPath = new GraphicsPath())
			{
				graphicsPath.AddEllipse(bounds);
				using (PathGradientBrush pathGradientBrush = new PathGradientBrush(graphicsPath))
				{
					pathGradientBrush.CenterColor = Color.FromArgb(centerAlpha, color);
					pathGradientBrush.SurroundColors = new Color[1]
					{
						Color.FromArgb(surroundAlpha, color)
					};
					pathGradientBrush.CenterPoint = new PointF(bounds.X + bounds.Width / 2f, bounds.Y + bounds.Height / 2f);
					graphics.FillPath(pathGradientBrush, graphicsPath);
				}
			}
		}

		/// <summary>
		/// Adds each offset to its channel and clamps the result to 0..255; for example
		/// (200,230,250) plus (35,24,9) gives (235,254,255), and a negative total becomes 0.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static Color OffsetColorChannels(Color color, int alpha, int red, int green, int blue)
		{
			int a = color.A;
			int r = color.R;
			int g = color.G;
			int b = color.B;
			alpha = ((alpha + a <= 255) ? Math.Max(alpha + a, 0) : 255);
			red = ((red + r <= 255) ? Math.Max(red + r, 0) : 255);
			green = ((green + g <= 255) ? Math.Max(green + g, 0) : 255);
			blue = ((blue + b <= 255) ? Math.Max(blue + b, 0) : 255);
			return Color.FromArgb(alpha, red, green, blue);
		}
	}
}
