// Plays Unity's part for the game: the screen size from the arguments, the main camera, and the
// messages Unity sends the scene's KFFUnityHost. Then prints what the game now shows.
using System;
using KungFuFight;
using PixelEngine;
using UnityEngine;

Screen.width = int.Parse(args[0]);
Screen.height = int.Parse(args[1]);
Camera.main = new GameObject().AddComponent<Camera>();
KFFUnityHost host = new GameObject().AddComponent<KFFUnityHost>();

host.SendMessage("Start");
for (int frame = 0; frame < 60; frame++)
{
	Time.deltaTime = 1f / 60f;
	host.SendMessage("Update");
}
host.SendMessage("OnApplicationQuit");

Vector3 position = Camera.main.transform.position;
Console.WriteLine("Game size: " + host.PixGame.ScreenWidth + "x" + host.PixGame.ScreenHeight + " at screen scale " + PixGameBase.ScreenScale);
Console.WriteLine("Main camera: orthographic size " + Camera.main.orthographicSize + ", position (" + position.x + ", " + position.y + ", " + position.z + ")");
