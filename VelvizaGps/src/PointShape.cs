/*
 * Enumerates three point marker shapes: Circle, Square and Triangle.
 */
namespace Velviza.Gps
{
    public enum PointShape
    {
        Circle, Square, Triangle
    }
}
