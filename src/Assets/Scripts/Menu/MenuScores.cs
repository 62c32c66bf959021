using UnityEngine;

[AddComponentMenu("Menu/MenuScores")]
public class MenuScores : MonoBehaviour
{
    void Start()
    {
        GameManager.instance.Scores.RetriveScoresFromInternet();
    }

    void OnGUI()
    {
        GUIWrapper.setupScreenMatrix();

        HiscoreTable scores = GameManager.instance.Scores;
        int half = GUIWrapper.screenWidth / 2;

        GUI.Label( new Rect( 0, 20, half, 60 ), "Local" );
        GUI.Label( new Rect( half, 20, half, 60 ), "Online" );

        for ( int i = 0; i < HiscoreTable.Size; ++i )
        {
            HiscoreTable.Record local = scores.GetLocal( i );
            HiscoreTable.Record inet = scores.GetInet( i );
            GUI.Label( new Rect( 40, 90 + i * 55, half - 80, 50 ), ( i + 1 ) + ". " + local.Name + " " + local.Points );
            GUI.Label( new Rect( half + 40, 90 + i * 55, half - 80, 50 ), ( i + 1 ) + ". " + inet.Name + " " + inet.Points );
        }

        switch ( scores.RetriveStatus )
        {
            case HiscoreTable.EConnectionResult.Unknown:          GUI.Label( new Rect( half, 700, half, 50 ), "Loading..." );          break;
            case HiscoreTable.EConnectionResult.ConnectionError:  GUI.Label( new Rect( half, 700, half, 50 ), "Connection error" );    break;
            case HiscoreTable.EConnectionResult.DataError:        GUI.Label( new Rect( half, 700, half, 50 ), "Data error" );          break;
        }

        if ( GUI.Button( new Rect( 0, 0, GUIWrapper.screenWidth, GUIWrapper.screenHeight ), GUIContent.none, GUIStyle.none ) )
        {
            GameManager.instance.startMainMenu();
        }

        GUIWrapper.resetScreenMatrix();
    }
}
