/*
 * Contract for a map item that is projected, placed on screen from a projected center, map center,
 * zoom and rotation, and drawn, labeled or highlighted on a Graphics using MapSettings. It also
 * answers clip-rectangle culling, tap hit-tests and its own extent as a Rectangle.
 */
using System.Drawing;

using Velviza.Gps.Projections;

namespace Velviza.Gps.Shapes
{
    public interface IShape
    {
        bool IsHighlighted { get; set; }
        void Draw(MapSettings mapSettings, Graphics graphics);
        void Highlight(MapSettings mapSettings, Graphics graphics);
        Rectangle RemoveHighlight();
        void Label(MapSettings mapSettings, Graphics graphics);
        bool NeedsToBeDrawn(MapSettings mapSettings, Graphics graphics, Rectangle clip);
        void Project(IProjector projector);
        void SetScreenCoordinates(PointD projectedCenter, Point mapCenter, double zoom, double rotation);
        void SetBoundingRectangle(MapSettings mapSettings);
        void SetLabelRectangle(Graphics graphics);
        bool IsTapOn(Point tapPoint);
        Rectangle GetExtent();
    }
}
