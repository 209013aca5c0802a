/// <summary>
/// space2D is the cabin view.
/// </summary>
public enum SpaceType
{
    space2D,
    space3D,
    space2D_and_space3D
}
