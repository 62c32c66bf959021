/// <summary>
/// Holds a scene name with integer minimum and maximum X and Y bounds.
/// </summary>
public struct LevelData
{
    public int m_maxX;
    public int m_minX;
    public int m_maxY;
    public int m_minY;
    public string m_nameScene;
}
