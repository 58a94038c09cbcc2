/*
 * Keeps two parallel lists of column peaks and draws them as one closed polygon. AddValue appends
 * a pair, trims both lists to as many 2-pixel columns as the control is wide, and redraws. A size
 * change also redraws. WavePolygon is declared in the XAML.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace AltaNex.NET.VoiceRecorder
{
    /// <summary>
    /// Scrolling waveform: each AddValue adds one column (peak max/min, -1..1) at the right; the
    /// oldest columns scroll out at the left.
    /// </summary>
    public partial class WaveForm : UserControl
    {
        private const double ColumnWidth = 2;
        private readonly List<float> maxValues = new List<float>();
        private readonly List<float> minValues = new List<float>();

        public WaveForm()
        {
            InitializeComponent();
            SizeChanged += (s, e) => Redraw();
        }

        public void AddValue(float maxValueArg, float minValueArg)
        {
            maxValues.Add(maxValueArg);
            minValues.Add(minValueArg);
            // Capacity is the current width in columns, with a minimum of 1: a 300-pixel control
            // holds 150. After a shrink the oldest surplus is cut from both lists, so they keep
            // the same length.
            int capacity = Math.Max(1, (int)(ActualWidth / ColumnWidth));
            if (maxValues.Count > capacity)
            {
                maxValues.RemoveRange(0, maxValues.Count - capacity);
                minValues.RemoveRange(0, minValues.Count - capacity);
            }
            Redraw();
        }

        private void Redraw()
        {
            double middle = ActualHeight / 2;
            PointCollection points = new PointCollection(maxValues.Count * 2);
            // The maxima run left to right along the top edge and the minima run right to left
            // along the bottom edge, so the points trace one outline. A value of 1 maps to y 0 and
            // -1 maps to the full height.
            for (int i = 0; i < maxValues.Count; i++)
                points.Add(new Point(i * ColumnWidth, middle - maxValues[i] * middle));
            for (int i = minValues.Count - 1; i >= 0; i--)
                points.Add(new Point(i * ColumnWidth, middle - minValues[i] * middle));
            WavePolygon.Points = points;
        }
    }
}
