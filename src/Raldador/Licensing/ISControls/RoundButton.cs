/*
 * Paints a button as an anti-aliased rounded rectangle. Each OnPaint builds its pens and brushes,
 * draws either the disabled look or the enabled look chosen by state and default status, then
 * disposes them and restores the caller's smoothing mode. All shapes come from
 * CreateRoundRectPath, using the radius field for the corners. Changing Radius repaints, and
 * joining a parent copies the parent's colour with zero alpha as BackColor.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Raldador.Licensing.ISControls
{
	public delegate void CtrlItemSelectDelegate(Control Item);
}

namespace Raldador.Licensing.ISControls
{
	public class RoundButton : ButtonBase
	{
		Rectangle[] rects0;
		Rectangle[] rects1;
		LinearGradientBrush brush00, brush01, brush05;
		System.Drawing.SolidBrush _brush01, _brush02;
		Pen bluesilverPen07, bluesilverPen08, bluesilverPen11,
			bluesilverPen12, bluesilverPen14, pen17,
			pen18, pen19, pen20, pen21, pen22, _pen01,
			_pen02;

		[RefreshProperties(RefreshProperties.Repaint),DefaultValue(5)]
		public int Radius
		{
			get
			{
				return radius;
			}
			set
			{
				radius = value;
				Invalidate();
			}
		}
		public int radius = 5;

		public RoundButton()
		{
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			// The smoothing mode is saved so it can be restored at the end, leaving the Graphics
			// as it was received.
			SmoothingMode sm = e.Graphics.SmoothingMode;
			e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;

			int w = Width;
			int h = Height;
			// Pens and brushes are built per paint from the current Width and Height, so gradients
			// and the disabled inner rectangle follow resizing.
			CreatePensBrushes();
			e.Graphics.CompositingQuality = CompositingQuality.HighQuality;

			if (!Enabled)
			{
				// Disabled: a flat fill, single-pixel edge lines inset 3 from each corner, short
				// diagonals closing the corners, and a translucent overlay inset 2 pixels.
				FillRRect(e.Graphics, _brush02);
				e.Graphics.DrawLine(_pen01, 3, 1, w - 4, 1);
				e.Graphics.DrawLine(_pen01, 3, h - 2, w - 4, h - 2);
				e.Graphics.DrawLine(_pen01, 1, 3, 1, h - 4);
				e.Graphics.DrawLine(_pen01, w - 2, 3, w - 2, h - 4);
				// corners
				// TL
				e.Graphics.DrawLine(_pen02, 1, 2, 2, 1);
				// BL
				e.Graphics.DrawLine(_pen02, 1, h - 3, 2, h - 2);
				// TR
				e.Graphics.DrawLine(_pen02, w - 2, 2, w - 3, 1);
				// BR
				e.Graphics.DrawLine(_pen02, w - 2, h - 3, w - 3, h - 2);
				// disabled surface
				e.Graphics.FillRectangles(_brush01, rects1);
			}
			else
			{
				FillRRect(e.Graphics, brush00);
				// normal base rectangle markup
				switch (state)
				{
					case States.Normal:
						// normal base rounded rect
						Rectangle nr = ClientRectangle;
						// Trimming two pixels from the width keeps the white surface inside the
						// right edge of the base fill.
						nr.Width -= 2;
						FillRRect(e.Graphics, brush01, nr);
						// if this is default button, re-markup it
						if (isDefault == true)
						{
							DrawHover(e.Graphics, bluesilverPen08, bluesilverPen07);
						}
						break;
					case States.MouseOver:
						// rollover
						FillRRect(e.Graphics, _brush01);
						DrawHover(e.Graphics, bluesilverPen12, bluesilverPen11);
						break;
				}

				// some outline strokes
				Rectangle outr = ClientRectangle;
				// Shrinking by one pixel keeps the right and bottom strokes of the outline inside
				// the client area.
				outr.Width -= 1;
				outr.Height -= 1;
				DrawRect(e.Graphics, bluesilverPen14, outr);

				// The focus rectangle is inset by half the radius but at least 4 pixels: radius 5
				// gives 2, raised to 4; radius 10 gives 5.
				int x = radius / 2;
				int y = radius / 2;
				if (radius / 2 < 4)
				{
					x = y = 4;
				}
				if (Focused == true)
				{
					ControlPaint.DrawFocusRectangle(e.Graphics,
						new Rectangle(x, y, w - (x * 2), h - (y * 2)),
						Color.Black, BackColor);
				}
			}

			base.OnPaint (e);
			// Releases the paint-time resources, so nothing from CreatePensBrushes is kept between
			// paints.
			DisposePensBrushes();
			e.Graphics.SmoothingMode = sm;
		}

		protected override void OnParentChanged(EventArgs e)
		{
			if (Parent != null)
				BackColor = Color.FromArgb(0, Parent.BackColor);
			base.OnParentChanged(e);
		}

		protected override void CreatePensBrushes()
		{
			// Earlier instances are released first, so calling this repeatedly does not leak GDI
			// objects.
			DisposePensBrushes();
			int w = Width, h = Height;

			// define overall base rect brush
			brush00 = new LinearGradientBrush(new Rectangle(0, 0, w, h),
				Color.FromArgb(64, 171, 168, 137),
				Color.FromArgb(92, 255, 255, 255), 85F);

			// define outline pens
			bluesilverPen07 = new Pen(Color.FromArgb(188, 212, 246));
			bluesilverPen08 = new Pen(Color.FromArgb(137, 173, 228));
			bluesilverPen11 = new Pen(Color.FromArgb(253, 216, 137));
			bluesilverPen12 = new Pen(Color.FromArgb(248, 178, 48));
			bluesilverPen14 = new Pen(Color.FromArgb(0, 60, 116));

			// define disabled surface stuff
			_brush01 = new SolidBrush(Color.FromArgb(64, 201, 199, 186));
			_brush02 = new SolidBrush(Color.FromArgb(245, 244, 234));
			rects1 = new Rectangle[] {new Rectangle(2, 2, w - 4, h - 4)};

			// disabled outline
			_pen01 = new Pen(Color.FromArgb(201, 199, 186));
			_pen02 = new Pen(Color.FromArgb(170, 201, 199, 186));

			// define surface rectangle gradients
			brush01 = new LinearGradientBrush(new Rectangle
				(2, 2, w - 5, h - 7),
				Color.FromArgb(255, 255, 255),
				Color.FromArgb(240, 240, 234), 90f);
			brush05 = new LinearGradientBrush(new Rectangle
				(2, 2, w - 5, h - 7),
				Color.FromArgb(229, 228, 221),
				Color.FromArgb(226, 226, 218), 90f);

			// define round shadow rect pens
			Rectangle crect = new Rectangle(2, 3, w - 4, h - 7);
			pen17 = CreateGradPen(crect, Color.FromArgb(216, 212, 203),
				Color.FromArgb(218, 216, 207), 90f);
			pen18 = CreateGradPen(crect, Color.FromArgb(221, 218, 209),
				Color.FromArgb(223, 222, 214), 90f);

			// define round shadow rect colors
			pen19 = new Pen(Color.FromArgb(209, 204, 192));
			pen20 = new Pen(Color.FromArgb(220, 216, 207));
			pen21 = new Pen(Color.FromArgb(234, 233, 227));
			pen22 = new Pen(Color.FromArgb(242, 241, 238));
			base.CreatePensBrushes();
		}

		Pen CreateGradPen(Rectangle rect, Color c1, Color c2, float angle)
		{
			LinearGradientBrush b = new LinearGradientBrush
				(rect, c1, c2, angle);
			Pen p = new Pen(b);
			b.Dispose();
			return p;
		}

		protected override void DisposePensBrushes()
		{
			// brushes
			if (brush00 != null) brush00.Dispose();
			if (brush01 != null) brush01.Dispose();
			if (brush05 != null) brush05.Dispose();
			// hover pens
			if (bluesilverPen07 != null) bluesilverPen07.Dispose();
			if (bluesilverPen08 != null) bluesilverPen08.Dispose();

			if (bluesilverPen11 != null) bluesilverPen11.Dispose();
			if (bluesilverPen12 != null) bluesilverPen12.Dispose();
			if (bluesilverPen14 != null) bluesilverPen14.Dispose();
			if (pen17 != null) pen17.Dispose();
			if (pen18 != null) pen18.Dispose();

			// some pens/brushes
			if (pen19 != null) pen19.Dispose();
			if (pen20 != null) pen20.Dispose();
			if (pen21 != null) pen21.Dispose();
			if (pen22 != null) pen22.Dispose();

			if (_brush01 != null) _brush01.Dispose();
			if (_brush02 != null) _brush02.Dispose();

			if (_pen01 != null) _pen01.Dispose();
			if (_pen02 != null) _pen02.Dispose();

			base.DisposePensBrushes ();
		}

		GraphicsPath CreateRoundRectPath(Rectangle r, int radius)
		{
			// A radius below 1 is raised to 1 so every arc has a non-zero bounding square.
			if (radius < 1) radius = 1;
			GraphicsPath path = new GraphicsPath();
			// TL
			path.AddArc(new Rectangle(r.X, 
				r.Y, radius * 2, radius * 2), 180, 90);
			//TR
			path.AddArc(new Rectangle(r.X + r.Width - (radius * 2), 
				r.Y, radius * 2, radius * 2), 270, 90);
			// BR
			path.AddArc(new Rectangle(r.X + r.Width - (radius * 2), 
				r.Y + r.Height - (radius * 2), 
				radius * 2, radius * 2), 0, 90);
			// BL
			path.AddArc(new Rectangle(r.X, 
				r.Y + r.Height - (radius * 2), 
				radius * 2, radius * 2), 90, 90);
			path.CloseFigure();
			return path;
		}

		GraphicsPath CreateRoundRectPath(int x, int y, 
			int w, int h, int radius)
		{
			return CreateRoundRectPath(new Rectangle(x, y, w, h), radius);
		}

		// rounded rect with defined radius
		void DrawRect(Graphics g, Pen p, Rectangle r)
		{
			// The path is disposed after each draw, so every call builds a fresh one from the
			// current radius.
			using (GraphicsPath path = CreateRoundRectPath(r, radius))
				g.DrawPath(p, path);
		}
		void DrawRect(Graphics g, Pen p, int x, int y, 
			int w, int h)
		{
			using (GraphicsPath path = CreateRoundRectPath(x, y, w, h, radius))
				g.DrawPath(p, path);
		}
		void DrawRect(Graphics g, Pen p)
		{
			using (GraphicsPath path = CreateRoundRectPath(ClientRectangle, radius))
				g.DrawPath(p, path);
		}

		void FillRRect(Graphics g, Brush b, int x, int y,
			int w, int h)
		{
			using (GraphicsPath path = CreateRoundRectPath(x, y, w, h, radius))
				g.FillPath(b, path);
		}
		void FillRRect(Graphics g, Brush b)
		{
			using (GraphicsPath path = CreateRoundRectPath(ClientRectangle, radius))
				g.FillPath(b, path);
		}
		void FillRRect(Graphics g, Brush b, Rectangle rect)
		{
			using (GraphicsPath path = CreateRoundRectPath(rect, radius))
				g.FillPath(b, path);
		}

		/// <summary>
		/// Draws two nested outlines: the outer inset 1 pixel with the full radius, the inner inset
		/// 2 pixels with radius minus one, so the rings stay roughly parallel. A radius of 1 gives
		/// an inner radius 0, which CreateRoundRectPath raises back to 1.
		/// </summary>
		void DrawHover(Graphics g, Pen pen1, Pen pen2)
		{
			SmoothingMode sm = g.SmoothingMode;
			g.SmoothingMode = SmoothingMode.AntiAlias;
			Rectangle r = ClientRectangle;
			r.Width -= 1;
			r.Height -= 1;
			using (GraphicsPath gp
			   = CreateRoundRectPath(new Rectangle(r.Left + 1, r.Top + 1,
											r.Width - 2, r.Height - 2),
											radius))
			{
				using (GraphicsPath gp2
				   = CreateRoundRectPath(new Rectangle(r.Left + 2, r.Top + 2,
												r.Width - 4, r.Height - 4), radius - 1))
				{
					g.DrawPath(pen1, gp);
					g.DrawPath(pen2, gp2);
				}
			}
			g.SmoothingMode = sm;
		}
	}
}
