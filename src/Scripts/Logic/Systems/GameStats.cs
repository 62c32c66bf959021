/// <summary>
/// Keeps counters of combat and pickup events together with a running score. Each On* method bumps
/// one counter and changes the score by a fixed amount: hit 1, kill 50, combo 80, fatality 100, HP
/// or fury pickup 20, fury attack 100. OnPlayerDeath instead removes a quarter of the current score
/// using integer division, so 103 becomes 103 - 25 = 78, and scores below 4 lose nothing. The
/// setters overwrite any counter directly without touching the score. ToString lists every counter
/// except the score.
/// </summary>
public class GameStats
{
    private int m_Scores=0;
    private int m_Hits=0;
    private int m_Kills=0;
    private int m_Combos=0;
    private int m_Fatality=0;
    private int m_HPCollected = 0;
    private int m_FuryCollected = 0;
    private int m_FuryAttacks = 0;
    private int m_Deaths = 0;

    public GameStats()
    {

    }

    public int Scores
    {
        get { return m_Scores; }
        set { m_Scores = value; }
    }
    public int Hits
    {
        get { return m_Hits; }
        set { m_Hits = value; }
    }
    public int Kills
    {
        get { return m_Kills; }
        set { m_Kills = value; }
    }
    public int Combos
    {
        get { return m_Combos; }
        set { m_Combos = value; }
    }
    public int Fatality
    {
        get { return m_Fatality; }
        set { m_Fatality = value; }
    }

    public int HPCollected
    {
        get { return m_HPCollected; }
        set { m_HPCollected = value; }
    }
    public int FuryCollected
    {
        get { return m_FuryCollected; }
        set { m_FuryCollected = value; }
    }
    public int FuryAttacks
    {
        get { return m_FuryAttacks; }
        set { m_FuryAttacks = value; }
    }

    public int Deaths
    {
        get { return m_Deaths; }
        set { m_Deaths = value; }
    }

    public void OnHit()
    {
        m_Hits++;
        m_Scores += 1;
    }
    public void OnKill()
    {
        m_Kills++;
        m_Scores += 50;
    }
    public void OnCombo()
    {
        m_Combos++;
        m_Scores += 80;
    }
    public void OnFatality()
    {
        m_Fatality++;
        m_Scores += 100;
    }
    public void OnHPCollect()
    {
        this.m_HPCollected++;
        m_Scores += 20;
    }
    public void OnFuryCollect()
    {
        this.m_FuryCollected++;
        m_Scores += 20;
    }
    public void OnFuryAttack()
    {
        this.m_FuryAttacks++;
        m_Scores += 100;
    }
    public void OnPlayerDeath()
    {
        this.m_Deaths++;
        m_Scores -= this.m_Scores / 4;
    }
    public override string ToString()
    {
        return "Stats Hits: " + Hits + ", Kills: " + Kills + ", Combos: " + Combos + ", Fatality: " + Fatality+", HPCollected: "+ HPCollected+", FuryCollected: "+ FuryCollected +", FuryAttacks: "+ FuryAttacks+", Deaths: "+ Deaths;
    }
}
