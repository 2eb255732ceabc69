/*
 * Draws a polar sky plot sized to a control: an outer ring for elevation 0, an inner ring for
 * elevation 45, compass letters, and each visible satellite at its offset. UpdatePlotBounds caches
 * the control's size, center, radius and a pixels-per-degree multiplier, which both drawing
 * methods read, so it has to run again after the control resizes. DrawPlot clears the surface, so
 * it goes before DrawSatellites on each repaint.
 */
using System.Collections.ObjectModel;
using System.Drawing;
using System.Windows.Forms;

namespace Velviza.Gps
{
    /// <summary>
    /// Plots satelittes on a (circular) plot.
    /// </summary>
    public sealed class SatellitePlotter
    {
        /// <summary>
        /// Degrees from zenith to horizon; GetRadiusMultiplier divides the pixel radius by this
        /// value.
        /// </summary>
        private const int MaxRadius = 90;
        private const int BorderWidth = 1;
        private const int Padding = 8;
        private static readonly Color BorderColor = Color.Black;
        private static readonly Color BackgroundColor = Color.White;

        private Point _centerPoint;
        private int _plotHeight;
        private int _plotWidth;
        private int _radius;
        private double _radiusMultiplier;
        
        public SatellitePlotter(Control control)
        {
            UpdatePlotBounds(control);
        }
        
        public void UpdatePlotBounds(Control control)
        {
            _plotHeight = control.Height;
            _plotWidth = control.Width;
            // The center uses the full control size while the radius uses the shorter side, so the
            // plot stays centered in controls that are not square.
            _centerPoint = GetCenterPoint(control);
            _radius = GetRadius(control);
            _radiusMultiplier = GetRadiusMultiplier(_radius);
        }
        
        public void DrawPlot(Graphics graphics)
        {
            graphics.Clear(BackgroundColor);
            using (var pen = new Pen(BorderColor, BorderWidth))
            {
                // Subtracting 1 from width and height keeps the right and bottom border lines
                // inside the control.
                graphics.DrawRectangle(pen, 0, 0, _plotWidth - 1, _plotHeight - 1);

                // Draw largest circle.
                var xUpperLeft = _centerPoint.X - _radius;
                var yUpperLeft = _centerPoint.Y - _radius;
                var rectangle = new Rectangle(xUpperLeft, yUpperLeft, (_radius*2) - 1, (_radius*2) - 1);
                graphics.DrawEllipse(pen, rectangle);

                // Draw smaller radius.
                var halfRadius = _radius/2;
                var halfX = _centerPoint.X - halfRadius;
                var halfY = _centerPoint.Y - halfRadius;
                // Half the radius matches (90 − 45) × multiplier, so this ring marks elevation 45.
                var halfRectangle = new Rectangle(halfX, halfY, _radius - 1, _radius - 1);
                graphics.DrawEllipse(pen, halfRectangle);
            }

            // Draw signs.
            using (var font = new Font(FontFamily.GenericSansSerif, 11f, FontStyle.Bold))
            {
                var northSize = graphics.MeasureString("N", font);
                // Each letter's box is centered where the outer ring meets its axis, with north on
                // top and east on the right, matching the offsets Satellite returns.
                var northY = _centerPoint.Y - _radius;
                var northRectangle = new Rectangle(_centerPoint.X - (int) northSize.Width/2, northY - (int) northSize.Height/2, (int) northSize.Width, (int) northSize.Height);
                var eastSize = graphics.MeasureString("E", font);
                var eastX = _centerPoint.X + _radius;
                var eastRectangle = new Rectangle(eastX - (int) eastSize.Width/2, _centerPoint.Y - (int) eastSize.Height/2, (int) eastSize.Width, (int) eastSize.Height);
                var southSize = graphics.MeasureString("S", font);
                var southY = _centerPoint.Y + _radius;
                var southRectangle = new Rectangle(_centerPoint.X - (int) southSize.Width/2, southY - (int) southSize.Height/2, (int) southSize.Width, (int) southSize.Height);
                var westSize = graphics.MeasureString("W", font);
                var westX = _centerPoint.X - _radius;
                var westRectangle = new Rectangle(westX - (int) westSize.Width/2, _centerPoint.Y - (int) westSize.Height/2, (int) westSize.Width, (int) westSize.Height);
                using (var brush = new SolidBrush(Color.Black))
                {
                    graphics.DrawString("N", font, brush, northRectangle);
                    graphics.DrawString("E", font, brush, eastRectangle);
                    graphics.DrawString("S", font, brush, southRectangle);
                    graphics.DrawString("W", font, brush, westRectangle);
                }
            }
        }

        public void DrawSatellites(Graphics graphics, Collection<Satellite> satellites)
        {
            if (satellites != null)
            {
                foreach (var satellite in satellites)
                {
                    // Null entries, such as index 0 of SatelliteData.Satellites, and invisible
                    // satellites are skipped.
                    if (satellite != null && satellite.IsVisible)
                    {
                        var xOffset = satellite.GetPlotXOffset(_radiusMultiplier);
                        var yOffset = satellite.GetPlotYOffset(_radiusMultiplier);
                        // Offsets are added to the cached center, so a satellite at elevation 0
                        // lands on the outer ring.
                        var x = _centerPoint.X + xOffset;
                        var y = _centerPoint.Y + yOffset;
                        var centerPoint = new Point(x, y);
                        satellite.DrawOnPlot(centerPoint, graphics);
                    }
                }
            }
        }

        private static Point GetCenterPoint(Control control)
        {
            var x = control.Width/2;
            var y = control.Height/2;
            return new Point(x, y);
        }

        private static int GetRadius(Control control)
        {
            // Returns the smallest radius.  Measured as follows:
            // To turn a control width into a radius, it's half of the width.  (divide by 2)
            // Need to take off top and bottom border sizes.  (subtract 2 x border size)
            // Need to subtract component padding.  (subtract padding)
            if (control.Height <= control.Width)
            {
                // A 200 by 160 control uses the height: 80 − 2 − 8 = 70 pixels. Controls whose
                // shorter side is under 22 pixels give a radius of 0 or less.
                return (control.Height/2) - (BorderWidth*2) - Padding;
            }
            return (control.Width/2) - (BorderWidth*2) - Padding;
        }

        private static double GetRadiusMultiplier(int radius)
        {
            // A 70-pixel radius gives 70/90 ≈ 0.778 pixels per degree of elevation.
            return radius/(double) MaxRadius;
        }
    }
}
