/*
 * A user control that shows a scrolling list of text lines, each drawn in its own color.
 * AddLogString stores one brush per line in linesDsc at the same index as the ListBox item, then
 * selects the newest item so it scrolls into view. The owner-draw handler looks up the brush by
 * item index. Clear and Dispose release the per-line brushes, and selected lines use the shared
 * white brush instead.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

namespace Raldador.Licensing.ISControls
{
	/// <summary>
    /// Summary description for Log.
	/// </summary>
    public class Log : System.Windows.Forms.UserControl
    {
        private ListBox logBox;
        private Brush   fontBrushWhite = new SolidBrush(Color.White);
        /// <summary>
        /// Holds one LineDesc per entry in logBox.Items, in the same order, because drawing indexes
        /// into it with the item index. Lines should therefore be added only through AddLogString.
        /// </summary>
        private ArrayList           linesDsc = new ArrayList();

        private class LineDesc : IDisposable
        {
            public Brush fontBrush;

            public LineDesc(Brush fontBrush)
            {
                this.fontBrush = fontBrush;
            }

            public void Dispose()
            {
                fontBrush.Dispose();
            }
        }

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        public Log()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if(disposing)
            {
                if (components != null) 
                {
                    components.Dispose();
                }
                // Each line owns its brush; Clear disposes them.
                Clear();
            }
            base.Dispose(disposing);
            fontBrushWhite.Dispose();
        }

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.logBox = new System.Windows.Forms.ListBox();
            this.SuspendLayout();
            // 
            // logBox
            // 
            this.logBox.Anchor = (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right);
            this.logBox.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
            this.logBox.IntegralHeight = false;
            this.logBox.Location = new System.Drawing.Point(0, 0);
            this.logBox.Name = "logBox";
            this.logBox.Size = new System.Drawing.Size(448, 108);
            this.logBox.TabIndex = 0;
            this.logBox.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.logBox_DrawItem);
            // 
            // Log
            // 
            this.Controls.Add(this.logBox);
            this.Name = "Log";
            this.Size = new System.Drawing.Size(448, 112);
            this.ResumeLayout(false);

        }
        #endregion

		public void AddLogString(string str)
		{
            AddLogString(str, Color.Black);
		}

		public void AddLogString(string str, Color color)
		{
            // Adding the brush before the item keeps linesDsc at least as long as Items whenever
            // the new item can be drawn.
            linesDsc.Add(new LineDesc(new SolidBrush(color)));
            logBox.Items.Add(str);
            logBox.SelectedIndex = logBox.Items.Count - 1;
		}

        public void Clear()
        {
            // Items are emptied before their brushes are disposed, so no later redraw reaches a
            // disposed brush.
            logBox.Items.Clear();
            foreach (LineDesc lineDesc in linesDsc)
            {
                lineDesc.Dispose();
            }
            linesDsc.Clear();
        }

        private void logBox_DrawItem(object sender, System.Windows.Forms.DrawItemEventArgs e)
        {
            e.DrawBackground();
            e.DrawFocusRectangle();

            // An empty list with focus is drawn with index -1: only its background and focus.
            if(e.Index < 0) return;

            Brush fontBrush;

            // A selected line is drawn in white over the highlight painted by DrawBackground, not
            // in its own color.
            if((e.State & DrawItemState.Selected) == DrawItemState.Selected)
            	{
            	fontBrush = fontBrushWhite;
            	}
            else
            	{
                fontBrush = ((LineDesc)linesDsc[e.Index]).fontBrush;
            	}

            e.Graphics.DrawString(logBox.Items[e.Index].ToString(), e.Font, fontBrush, e.Bounds);
        }
    }
}
