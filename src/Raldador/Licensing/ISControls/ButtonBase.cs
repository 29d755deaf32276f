using System;
using System.Drawing;
using System.Windows.Forms;

namespace Raldador.Licensing.ISControls
{
	/// <summary>
	/// Base of the owner-drawn buttons: follows the mouse state and the default flag, serves as a
	/// form's Accept and Cancel button, and draws the image and the text over the surface that a
	/// derived class paints before it calls OnPaint here.
	/// </summary>
	public class ButtonBase : Control, IButtonControl
	{
		public enum States
		{
			Normal,
			MouseOver,
			Pushed
		}

		protected States state = States.Normal;
		protected bool isDefault = false;
		private DialogResult dialogResult = DialogResult.None;
		private Image image = null;
		private string hint = "";
		private ToolTip toolTip = new ToolTip();

		public ButtonBase()
		{
			SetStyle(ControlStyles.SupportsTransparentBackColor | ControlStyles.UserPaint
				| ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer | ControlStyles.ResizeRedraw, true);
		}

		public DialogResult DialogResult
		{
			get{return dialogResult;}
			set{dialogResult = value;}
		}

		public Image Image
		{
			get{return image;}
			set
			{
				image = value;
				Invalidate();
			}
		}

		/// <summary>
		/// The tooltip text; an empty hint shows no tooltip.
		/// </summary>
		public string Hint
		{
			get{return hint;}
			set
			{
				hint = value;
				toolTip.SetToolTip(this, hint);
			}
		}

		public void NotifyDefault(bool value)
		{
			isDefault = value;
			Invalidate();
		}

		public void PerformClick()
		{
			if(Enabled)
				OnClick(EventArgs.Empty);
		}

		protected virtual void CreatePensBrushes()
		{
		}

		protected virtual void DisposePensBrushes()
		{
		}

		protected override void Dispose(bool disposing)
		{
			if(disposing)
				toolTip.Dispose();
			base.Dispose(disposing);
		}

		protected override void OnMouseEnter(EventArgs e)
		{
			SetState(States.MouseOver);
			base.OnMouseEnter(e);
		}

		protected override void OnMouseLeave(EventArgs e)
		{
			SetState(States.Normal);
			base.OnMouseLeave(e);
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			if(e.Button == MouseButtons.Left)
				SetState(States.Pushed);
			base.OnMouseDown(e);
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			SetState(ClientRectangle.Contains(e.X, e.Y) ? States.MouseOver : States.Normal);
			base.OnMouseUp(e);
		}

		protected override void OnTextChanged(EventArgs e)
		{
			Invalidate();
			base.OnTextChanged(e);
		}

		protected override void OnEnabledChanged(EventArgs e)
		{
			Invalidate();
			base.OnEnabledChanged(e);
		}

		private void SetState(States value)
		{
			if(state == value) return;
			state = value;
			Invalidate();
		}

		/// <summary>
		/// The image stands at the left margin; the text is centred in the width that is left.
		/// </summary>
		protected override void OnPaint(PaintEventArgs e)
		{
			int x = BT.LeftMargin;
			if(image != null)
			{
				int y = (Height - image.Height) / 2;
				if(Enabled)
					e.Graphics.DrawImage(image, x, y, image.Width, image.Height);
				else
					ControlPaint.DrawImageDisabled(e.Graphics, image, x, y, BackColor);
				x += image.Width + BT.TextMargin;
			}
			int width = Width - x - BT.TextMargin;
			Size textSize = TextUtil.GetTextSize(e.Graphics, Text, Font, new Size(width, Height));
			using(SolidBrush brush = new SolidBrush(Enabled ? ForeColor : SystemColors.GrayText))
			{
				e.Graphics.DrawString(Text, Font, brush, x + (width - textSize.Width) / 2, (Height - textSize.Height) / 2);
			}
			base.OnPaint(e);
		}
	}
}
