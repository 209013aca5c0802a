/// <summary>
/// space2D is the cabin view, the zero value that TrainGame and Rudder compare with.
/// </summary>
public enum SpaceType
{
    space2D,
    space3D,
    space2D_and_space3D
}
