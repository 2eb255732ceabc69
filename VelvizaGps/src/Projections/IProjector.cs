/*
 * Converts a GpsCoordinate to separate x and y values and back, relative to an Origin.
 */
namespace Velviza.Gps.Projections
{
    public interface IProjector
    {
        GpsCoordinate Origin { get; }
        double GetXCoordinate(GpsCoordinate coordinate);
        double GetYCoordinate(GpsCoordinate coordinate);
        GpsCoordinate GetGpsCoordinate(double x, double y);
    }
}
