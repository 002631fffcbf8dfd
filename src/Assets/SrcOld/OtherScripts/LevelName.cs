/// <summary>
/// Each member's text names a level prefab in the prefabs bundle, such as Level1.
/// </summary>
public enum LevelName
{
    Level1 = 0,
    Level2 = 1,
    Level3 = 2,
    Level4 = 3,
    Level5 = 4,
}
