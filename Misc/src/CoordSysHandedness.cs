namespace Misc
{
    /// <summary>
    /// Handedness of the coordinate system a 3D model is loaded into; Right keeps the winding the
    /// model file gives its faces.
    /// </summary>
    public enum CoordSysHandedness
    {
        Right,
        LeftHanded
    }
}
