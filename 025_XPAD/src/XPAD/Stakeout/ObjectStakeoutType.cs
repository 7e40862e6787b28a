namespace XPAD.Stakeout
{
    /// <summary>The kind of object being staked out: a point, a line or an arc of a drawing, or a road axis, contour or road.</summary>
    public enum ObjectStakeoutType
    {
        ostPoint = 0,
        ostLine = 1,
        ostArc = 2,
        Axis = 3,
        Contur = 4,
        Road = 5,
    }
}
