/*
 * Shared enums for armature, display, bounding-box, sorting and tween settings; several set None
 * to -1, so the default 0 is a real kind.
 */
namespace DragonBones {
    public enum ArmatureType {
        None = -1,
        Armature = 0,
        MovieClip = 1,
        Stage = 2,
    }

    public enum BoundingBoxType {
        None = -1,
        Rectangle = 0,
        Ellipse = 1,
        Polygon = 2,
    }

    public enum DisplayType {
        None = -1,
        Image = 0,
        Armature = 1,
        Mesh = 2,
        BoundingBox = 3,
        Path = 4,
    }

    /// <summary>
    /// Values are distinct bits, so they combine with bitwise OR, e.g. Left|Top gives 5, and InSide
    /// (0) sets no bit.
    /// </summary>
    internal enum OutCode {
        InSide = 0,
        Left = 1,
        Right = 2,
        Top = 4,
        Bottom = 8,
    }

    public enum SortingMode {
        SortByZ,
        SortByOrder,
    }

    internal enum TweenState {
        None,
        Once,
        Always,
    }

    public enum TweenType {
        None,
        Line,
        Curve,
        QuadIn,
        QuadOut,
        QuadInOut,
    }
}
