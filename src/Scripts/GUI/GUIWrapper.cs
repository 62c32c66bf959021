/*
 * Maps IMGUI drawing onto a virtual screen 768 units tall, with the width following the aspect
 * ratio.
 */
using UnityEngine;

public class GUIWrapper
{
    public static int screenWidth
    {
        // Both sizes divide by the x scale. For a 1024x768 screen the scale is 1, giving 1024 by
        // 768.
        get { return Mathf.CeilToInt(Screen.width/GUI.matrix.m00); }
    }

    public static int screenHeight
    {
        get { return Mathf.CeilToInt(Screen.height / GUI.matrix.m00); }
    }

    public static void setupScreenMatrix()
    {
        setupScreenMatrix(1.0f);
    }

    public static void setupScreenMatrix(float _Scale)
    {
        // A larger _Scale gives a smaller virtual height and so bigger GUI. For example, 2 gives
        // 384 units tall.
        var sizeY = 768/_Scale;
        var sizeX = Mathf.Round(sizeY*Screen.width/Screen.height);

        GUI.matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, new Vector3(Screen.width/sizeX, Screen.height/sizeY, 1.0f));
    }

    public static void resetScreenMatrix()
    {
        GUI.matrix = Matrix4x4.identity;
    }
}
