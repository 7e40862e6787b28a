namespace XPAD.Cogo
{
    /// <summary>
    /// The GPS inverse's calculations as its parameters page tells them apart by the reference
    /// page's selected index: the points each takes (COGO_InversaGPS.ApplySelectedPoint: one, two,
    /// three, two) give the order; the area comes last.
    /// </summary>
    internal enum ItemMenu { Initial = 0, Final = 1, Radius = 2, Center = 3, Area = 4 }
}
