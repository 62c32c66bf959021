/// <summary>
/// Level identifiers; WaveManager picks its creature set and spawn plan by these.
/// </summary>
public enum Levels {
    None,
    Bath,	
    Bridge_1, Bridge_2, Bridge_3,	
    Tree,
    Village,
}
