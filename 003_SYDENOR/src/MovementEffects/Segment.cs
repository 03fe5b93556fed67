/*
 * Lists nine segment values, Update as 0 through ManualTimeframe as 8, in declaration order.
 */
namespace MovementEffects
{
    public enum Segment
    {
        Update,
        FixedUpdate,
        LateUpdate,
        SlowUpdate,
        RealtimeUpdate,
        EditorUpdate,
        EditorSlowUpdate,
        EndOfFrame,
        ManualTimeframe
    }
}
