/*
 * Enumerates seventeen property names, with None as 0 and each numbered by declaration order.
 */
namespace Gliffy
{
    public enum GliffyProperty
    {
        None,
        Id,
        Uid,
        Objects,
        Graphic,
        StartArrow,
        EndArrow,
        NodeId,
        Html,
        Text,
        StartConstraint,
        EndConstraint,
        Line,
        Shape,
        Children,
        Constraints,
        ThemeData
    }
}
