/*
 * Spine runtime types: attachment kinds, slot blend modes, the position, spacing and rotate modes
 * of path constraints, an Update contract, and Timeline, whose Apply poses a skeleton between
 * lastTime and time, adds fired events to the list and mixes by alpha.
 */
namespace Spine
{
    public enum AttachmentType
    {
        Region,
        Boundingbox,
        Mesh,
        Linkedmesh,
        Path
    }

	public enum BlendMode
    {
        normal,
        additive,
        multiply,
        screen
    }

    public enum PositionMode
    {
        Fixed,
        Percent
    }
    public enum SpacingMode
    {
        Length,
        Fixed,
        Percent,
    }

    public enum RotateMode
    {
        Tangent,
        Chain,
        ChainScale
    }

    public interface IUpdatable
    {
        void Update();
    }

    public interface Timeline
    {
        void Apply(Skeleton skeleton, float lastTime, float time, ExposedList<Event> events, float alpha);
    }
}
