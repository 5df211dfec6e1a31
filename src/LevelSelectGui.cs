/*
 * Draws a level-select menu on each GUI pass: a five-by-five grid of numbered level buttons, then
 * a Shop button in a second area starting 150 pixels down that calls DoShop.
 */
using UnityEngine;
using RalnoVex.Match3.Assets;

public partial class LevelSelectGui : MonoBehaviour
{

    void OnGUI()
    {
        GUILayout.BeginArea(new Rect(0, 0, 300, 600));

        for (int y = 0; y < 5; y++)
        {
            GUILayout.BeginVertical();
            GUILayout.BeginHorizontal();
            for (int x = 0; x < 5; x++)
            {
                // Numbers run row by row from 1, so y=2 and x=3 gives 5*2+3+1 = 14, labelled
                // Level14 by the D2 format.
                var levelno = 5 * y + x + 1;

                if (GUILayout.Button(
                    "Level" + levelno.ToString("D2")))
                    SelectLevel(levelno);
            }
            GUILayout.EndHorizontal();
            GUILayout.EndVertical();
        }

        GUILayout.EndArea();

        // Shop GUI

        GUILayout.BeginArea(new Rect(0, 150, 300, 400));

        GUILayout.BeginVertical();

        if (GUILayout.Button("Shop"))
            DoShop();

        GUILayout.EndVertical();

        GUILayout.EndArea();
    }

    private void SelectLevel(int levelnumber)
    {
        Debug.Log("Loading level" + levelnumber);

    }
}
