using System;
using UnityEngine;
using UnityEngine.StandIn;

// The start: does what Unity does when it loads the game's first scene (the objects Canvas, Main Camera and the one
// holding GameStart), then runs the player loop, reading commands from standard input.
public static class Program
{
    public static void Main()
    {
        Player.SetScene(BuildScene);
        Player.Run(Console.In);
    }

    // A Screen Space-Camera canvas as the game's scene has it: the orthographic camera at the origin sees 10 world
    // units above and below its centre; the canvas spans the 1080 x 2340 screen, centred on the camera, and its local
    // units are screen pixels.
    static void BuildScene()
    {
        BuildCanvasAndCamera();
        new GameObject("GameStart").AddComponent<GameStart>();
    }

    public static GameObject BuildCanvasAndCamera()
    {
        GameObject canvas = new GameObject("Canvas");
        canvas.AddComponent<Canvas>();
        float scale = 10f / (Screen.height / 2f);
        canvas.transform.localScale = new Vector3(scale, scale, 1f);
        canvas.GetComponent<RectTransform>().sizeDelta = new Vector2(Screen.width, Screen.height);
        GameObject camera = new GameObject("Main Camera");
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>().orthographicSize = 10f;
        return canvas;
    }
}
