// The start: does the engine's part for the game: sets the save folder, builds the first scene and runs frames.
using System;
using System.Globalization;
using System.IO;
using System.Threading;
using UnityEngine;

public static class Program
{
    public static int Main(string[] args)
    {
        // Default run length in seconds; a bare number argument replaces it.
        float seconds = 5f;
        string data = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".traingame");
        // Accepts --data FOLDER, --catalog SERVER and a bare number of seconds; any other
        // argument, or a flag given last without its value, reaches float.Parse and throws.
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
        // Makes the folder and any missing parents; an existing folder is left as it is.
        Directory.CreateDirectory(data);
        Application.persistentDataPath = data;
        Debug.Log("Player: save folder " + data + ", running " + seconds + " s");

        // Handlers are added before the scene is built, so events from the first frames are logged
        // too.
        ScenesManager.OnLoadComplete += () => Debug.Log("Player: scene " + ScenesManager.currentScene + " shown");
        BrilaTor.OnLoadComplete += () => Debug.Log("Player: BrilaTor catalog loaded, " + BrilaTor.descriptions.Count + " games");
        BrilaTor.OnLoadError += () => Debug.Log("Player: BrilaTor catalog could not load from " + Settings.brilaTorUrl);
        Papercraft.OnLoadComplete += () => Debug.Log("Player: Papercraft catalog loaded, " + Papercraft.descriptions.Count + " models");
        Papercraft.OnLoadError += () => Debug.Log("Player: Papercraft catalog could not load from " + Settings.papercraftUrl);
        System.Diagnostics.Stopwatch clock = System.Diagnostics.Stopwatch.StartNew();
        FirstScene.Create();
        Engine.Step();
        Debug.Log("Player: App started: language " + Localizing.currentLanguage + ", " + Info.levels.Count + " levels, profile run " + Profile.runsToReview + ", score " + Profile.score + ", tutorial done " + Profile.isTutorialComplete);
        // Frames are held to real time, so the run's seconds are the user's and downloads have that time.
        for (int frame = 2; !Engine.quit && frame * Engine.frameTime < seconds + Engine.frameTime / 2; frame++)
        {
            // Frame 1 ran above, so counting starts at 2; with a frameTime of 0.02 and 5 s, frame
            // 250 (5.00 < 5.01) runs and 251 does not, and the half-frame margin keeps float
            // rounding from losing the last frame.
            Engine.Step();
            // A positive ahead means the game clock leads real time by that many milliseconds, so
            // the thread sleeps it off; after a late frame the next one runs at once.
            int ahead = (int)(frame * Engine.frameTime * 1000 - clock.ElapsedMilliseconds);
            if (ahead > 0) Thread.Sleep(ahead);
        }
        Debug.Log("Player: stopped at " + Time.time.ToString("0.00", CultureInfo.InvariantCulture) + " s, frame " + Time.frameCount);
        return 0;
    }
}
