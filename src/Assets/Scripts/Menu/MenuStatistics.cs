using UnityEngine;

[AddComponentMenu("Menu/MenuStatistics")]
public class MenuStatistics : MonoBehaviour
{
    void OnGUI()
    {
        GUIWrapper.setupScreenMatrix();

        GameStats stats = GameManager.instance.Stats;
        string[] lines = {
            "Scores: " + stats.Scores, "Hits: " + stats.Hits, "Kills: " + stats.Kills, "Combos: " + stats.Combos,
            "Fatality: " + stats.Fatality, "HP collected: " + stats.HPCollected, "Fury collected: " + stats.FuryCollected,
            "Fury attacks: " + stats.FuryAttacks, "Deaths: " + stats.Deaths
        };

        GUI.Label( new Rect( 0, 40, GUIWrapper.screenWidth, 60 ), "Statistics" );
        for ( int i = 0; i < lines.Length; ++i )
        {
            GUI.Label( new Rect( 0, 120 + i * 60, GUIWrapper.screenWidth, 60 ), lines[i] );
        }

        if ( GUI.Button( new Rect( 0, 0, GUIWrapper.screenWidth, GUIWrapper.screenHeight ), GUIContent.none, GUIStyle.none ) )
        {
            GameManager.instance.nextLevel();
        }

        GUIWrapper.resetScreenMatrix();
    }
}
