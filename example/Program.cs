// Plays the engine's part for the game, and no more: makes the scene's roots, adds the AppManager, runs frames,
// taps the first car, runs until the repair reaches stage First, and prints the state and stage it reached.
using System;
using UnityEngine;
using UnityEngine.UI;
using DraleNor;

Host.Reset();
var center = new Vector3(Screen.width / 2f, Screen.height / 2f);
new GameObject("Canvas").AddComponent<Canvas>().transform.position = center;
var canvasGame = new GameObject("CanvasGame");
canvasGame.AddComponent<Canvas>();
canvasGame.AddComponent<CanvasScaler>();
canvasGame.transform.position = center;
new GameObject("Cursor");
new GameObject("Smoke").AddComponent<ParticleSystem>();
new GameObject("AppManager").AddComponent<AppManager>();
Host.Frame();

Host.Click(GameObject.Find("Car_1"));
for (var t = 0f; t < 20 && AppManager.GameManager.GetGameCarActiv()?.StateRepair != Enumerators.StateRepair.First; t += 1 / 60f)
{
    Host.Frame();
}

Console.WriteLine("state: " + AppManager.StateManager.AppState + ", stage: " + AppManager.GameManager.GetGameCarActiv()?.StateRepair);
