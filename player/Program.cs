// The start: does the engine's part for the game: sets the save folder, builds the first scene and runs frames.
using System;
using System.Globalization;
using System.IO;
using UnityEngine;

public static class Program
{
    public static int Main(string[] args)
    {
        float seconds = 5f;
        string data = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".traingame");
        for (int i = 0; i < args.Length; i++)
        {
            if (args[i] == "--data" && i + 1 < args.Length)
            {
                data = args[++i];
            }
            else if (args[i] == "--catalog" && i + 1 < args.Length)
            {
                string server = args[++i].TrimEnd('/');
                Settings.brilaTorUrl = server + new Uri(Settings.brilaTorUrl).AbsolutePath;
                Settings.papercraftUrl = server + new Uri(Settings.papercraftUrl).AbsolutePath;
            }
            else
            {
                seconds = float.Parse(args[i], CultureInfo.InvariantCulture);
            }
        }
        Directory.CreateDirectory(data);
        Application.persistentDataPath = data;
        Debug.Log("Player: save folder " + data + ", running " + seconds + " s");

        ScenesManager.OnLoadComplete += () => Debug.Log("Player: scene " + ScenesManager.currentScene + " shown");
        FirstScene.Create();
        Engine.Step();
        Debug.Log("Player: App started: language " + Localizing.currentLanguage + ", " + Info.levels.Count + " levels, profile run " + Profile.runsToReview + ", score " + Profile.score + ", tutorial done " + Profile.isTutorialComplete);
        Engine.Run(seconds - Engine.frameTime);
        Debug.Log("Player: stopped at " + Time.time.ToString("0.00", CultureInfo.InvariantCulture) + " s, frame " + Time.frameCount);
        return 0;
    }
}
