/// <summary>
/// Three ordered layers, from Down to Top, that each WindowBase holds in m_Depth.
/// </summary>
public enum Depth
{
    Down = 0,
    Mid = 1,
    Top = 2,
}
