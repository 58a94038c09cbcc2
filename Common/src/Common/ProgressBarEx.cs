/*
 * Draws the progress bar itself so the fill uses ForeColor. UserPaint routes painting to OnPaint,
 * which draws the themed empty track when visual styles allow and then fills a bar proportional to
 * Value over Maximum, inset by 2 pixels.
 */
using System.Windows.Forms;
using System.Drawing;

namespace Common
{
    public class ProgressBarEx : ProgressBar
    {
        SolidBrush brush = null;

        public ProgressBarEx()
        {
            SetStyle(ControlStyles.UserPaint, true);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            if (brush == null || brush.Color != this.ForeColor)
                brush = new SolidBrush(this.ForeColor);

            Rectangle rec = new Rectangle(0, 0, this.Width, this.Height);
            if (ProgressBarRenderer.IsSupported)
                ProgressBarRenderer.DrawHorizontalBar(e.Graphics, rec);

            // Example: width 200, Value 50, Maximum 100 gives 100 minus 4, a 96-pixel fill
            // starting at x 2.
            rec.Width = (int)(rec.Width * ((double)Value / Maximum)) - 4;
            rec.Height = rec.Height - 4;
            e.Graphics.FillRectangle(brush, 2, 2, rec.Width, rec.Height);
        }
    }
}
