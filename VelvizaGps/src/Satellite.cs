/*
 * Holds one satellite's reported position and signal values and draws it on the sky plot and on
 * the signal bar chart. Elevation and azimuth in degrees become pixel offsets from the plot
 * center, with elevation 90 at the center and 0 at the rim; the plotter adds those offsets to its
 * own center and calls DrawOnPlot there. Colors mark satellites recognized by Id as WAAS or EGNOS
 * first, then in-use ones, then the rest. Equality and hashing use the Id, elevation, azimuth and
 * signal-to-noise ratio only.
 */
using System;
using System.Drawing;
using System.Text;

namespace Velviza.Gps
{
    public sealed class Satellite
    {
        /// <summary>
        /// The full bar width corresponds to this SNR; larger values draw a bar wider than its
        /// rectangle.
        /// </summary>
        private const int MaxSignalStrength = 99;
        private static readonly Color SBASColor = Color.CornflowerBlue;
        private static readonly Color InUseColor = Color.PaleGreen;
        private static readonly Color NotInUseColor = Color.Red;

        public int Id { get; set; }
        public int Channel { get; set; }
        public int Elevation { get; set; }
        public int Azimuth { get; set; }
        public int SignalToNoiseRatio { get; set; }
        public bool IsInUse { get; set; }
        public bool IsVisible { get; set; }

        /// <summary>
        /// Calculates and returns whether or not this satellite is a WAAS satellite.
        /// Reference:  www.everytrail.com/guide/garmin-waas-satellite-locations-by-prn-number
        /// </summary>
        public bool IsWAAS
        {
            get
            {
                // WAAS Satellites
                return (Id == 48) || (Id == 135) || (Id == 51) || (Id == 138);
            }
        }

        /// <summary>
        /// Calculates and returns whether or not this satellite is an EGNOS satellite.
        /// Reference:  www.everytrail.com/guide/garmin-waas-satellite-locations-by-prn-number
        /// </summary>
        public bool IsEGNOS
        {
            get
            {
                // EGNOS Satellites
                return (Id == 33) || (Id == 120) || (Id == 37) || (Id == 124) || (Id == 39) || (Id == 126);
            }
        }

        /// <summary>
        /// Calculates the x coordinate on the plot based on the passed in radius multiplier.
        /// </summary>
        /// <param name="radiusMultiplier"></param>
        /// <returns></returns>
        public int GetPlotXOffset(double radiusMultiplier)
        {
            // Elevation 30 with a multiplier of 1 gives 60 pixels; elevation 90 gives 0, the plot
            // center.
            var adjustedRadius = (90 - Elevation) * radiusMultiplier;
            // Azimuth 90 (east) gives the full radius to the right.
            return (int)(adjustedRadius * Math.Sin(Azimuth.ToRadians()));
        }

        /// <summary>
        /// Calculates the y coordinate on the plot based on the passed in radius multiplier.
        /// </summary>
        /// <param name="radiusMultiplier"></param>
        /// <returns></returns>
        public int GetPlotYOffset(double radiusMultiplier)
        {
            var adjustedRadius = (90 - Elevation) * radiusMultiplier;
            var offset = (int)(adjustedRadius * Math.Cos(Azimuth.ToRadians()));
            // Negated because screen y grows downward: azimuth 0 with a radius of 60 gives cos 0 =
            // 1 and an offset of −60, which puts north above the center.
            offset = -offset;
            return offset;
        }

        /// <summary>
        /// Called by the plotter with the already offset center; invisible satellites return before
        /// any font is created.
        /// </summary>
        public void DrawOnPlot(Point centerPoint, Graphics graphics)
        {
            // Don't draw non-visible satellites.
            if (!IsVisible)
            {
                return;
            }
            using (var satelliteFont = new Font(FontFamily.GenericSansSerif, 10f, FontStyle.Regular))
            {
                // Formats the Id with at least two digits, so Id 5 shows as 05.
                var satelliteLabel = Id.ToString("00");

                // Determine the font width/height.
                var labelSize = graphics.MeasureString(satelliteLabel, satelliteFont);
                // An empty measured size skips both the circle and the label.
                if (!labelSize.IsEmpty)
                {
                    var width = (int)labelSize.Width;
                    var height = (int)labelSize.Height;
                    var x = centerPoint.X - width / 2;
                    var y = centerPoint.Y - height / 2;

                    // Draw circle.
                    var circleRectangle = new Rectangle(x, y, width, height);
                    var circleColor = Satellite.NotInUseColor;
                    // WAAS and EGNOS satellites take the SBAS color whether or not they are in
                    // use.
                    if (IsWAAS || IsEGNOS)
                    {
                        circleColor = Satellite.SBASColor;
                    }
                    else if (IsInUse)
                    {
                        circleColor = Satellite.InUseColor;
                    }
                    using (var brush = new SolidBrush(circleColor))
                    {
                        // The circle is a square whose side is the larger label dimension, moved 2
                        // pixels left of the label box; the label itself is still drawn in the
                        // unshifted box.
                        var diameter = circleRectangle.Width > circleRectangle.Height ? circleRectangle.Width : circleRectangle.Height;
                        int offsetRight = 2;
                        var otherRectangle = new Rectangle(circleRectangle.X - offsetRight, circleRectangle.Y, diameter, diameter);
                        graphics.FillEllipse(brush, otherRectangle);
                    }
                    using (var brush = new SolidBrush(Color.Black))
                    {
                        graphics.DrawString(satelliteLabel, satelliteFont, brush, circleRectangle);
                    }
                }
            }
        }
        
        public void DrawHorizontalSignalBar(Graphics graphics, Rectangle signalRectangle)
        {
            // Satellites not in use draw nothing, so their bar area keeps whatever the graphics
            // already holds.
            if (this.IsInUse)
            {
                var barColor = Satellite.InUseColor;
                if (this.IsEGNOS || this.IsWAAS)
                {
                    barColor = Satellite.SBASColor;
                }
                var snrWidth = (double)signalRectangle.Width/Satellite.MaxSignalStrength;
                // The bar covers SNR/99 of the width: a 198-pixel rectangle and SNR 45 give 2.0
                // pixels per unit and a 90-pixel bar.
                var barWidth = (int) (this.SignalToNoiseRatio*snrWidth);
                // Only the size of signalRectangle is used; the bar and its label start from the
                // graphics origin, not from signalRectangle's X and Y.
                var barRectangle = new Rectangle(0, 0, barWidth, signalRectangle.Height);

                using(var brush = new SolidBrush(barColor))
                {
                    graphics.FillRectangle(brush, barRectangle);
                }

                // Draw label on top of the bar.
                using (var snrFont = new Font(FontFamily.GenericSansSerif, 8f, FontStyle.Regular))
                {
                    var xCenter = signalRectangle.Width / 2;  // Center the snr label on the bar graph, don't worry about the bar, just the graph itself.
                    // Equals half the rectangle height, since the bar spans the full height.
                    var yCenter = (barRectangle.Bottom - barRectangle.Top) / 2;
                    var satelliteSnrLabel = SignalToNoiseRatio.ToString("00");
                    var labelSize = graphics.MeasureString(satelliteSnrLabel, snrFont);
                    var width = (int)labelSize.Width;
                    var height = (int)labelSize.Height;
                    
                    // Center text.
                    var centerX = xCenter - width / 2;
                    var centerY = yCenter - height / 2;
                    var snrLabelRectangle = new Rectangle(centerX, centerY, width, height);
                    using (var brush = new SolidBrush(Color.Black))
                    {
                        graphics.DrawString(satelliteSnrLabel, snrFont, brush, snrLabelRectangle);
                    }
                }
            }
        }
        
        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            if (obj.GetType() != typeof (Satellite)) return false;
            return Equals((Satellite) obj);
        }

        public bool Equals(Satellite other)
        {
            if (ReferenceEquals(null, other)) return false;
            if (ReferenceEquals(this, other)) return true;
            // Channel, IsInUse and IsVisible are ignored, so a satellite that only changed channel
            // or in-use state still compares equal.
            return other.Id == Id && other.Elevation == Elevation && other.Azimuth == Azimuth && other.SignalToNoiseRatio == SignalToNoiseRatio;
        }

        public override int GetHashCode()
        {
            // Multiplies by 397 and XORs over the same four fields Equals compares, so equal
            // satellites hash alike; unchecked lets the products wrap on overflow.
            unchecked
            {
                int result = Id;
                result = (result*397) ^ Elevation;
                result = (result*397) ^ Azimuth;
                result = (result*397) ^ SignalToNoiseRatio;
                return result;
            }
        }

        public override string ToString()
        {
            var stringBuilder = new StringBuilder();
            // Each field goes on its own line, ending with a carriage return and line feed.
            stringBuilder.Append("ID: " + Id).Append("\r\n");
            stringBuilder.Append("Channel: " + Channel).Append("\r\n");
            stringBuilder.Append("Elevation: " + Elevation).Append("\r\n");
            stringBuilder.Append("Azimuth: " + Azimuth).Append("\r\n");
            stringBuilder.Append("SNR: " + SignalToNoiseRatio).Append("\r\n");
            stringBuilder.Append("Is In Use: " + IsInUse).Append("\r\n");
            stringBuilder.Append("Is Visible: " + IsVisible).Append("\r\n");
            stringBuilder.Append("Is WAAS: " + IsWAAS).Append("\r\n");
            stringBuilder.Append("Is EGNOS: " + IsEGNOS).Append("\r\n");
            
            return stringBuilder.ToString();
        }
    }
}
