/*
 * Drives the game from text. It picks the game and space types from the arguments, builds the
 * menu, runs one frame, then reads commands line by line and prints the visible state after each.
 * Run turns a command into a button tap, a stretch of frames or a direct change to the car, and
 * State gathers the shown panels, buttons, labels, sprites, HUD values and prefs, plus the lines
 * printed since the last report.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;

/// <summary>
/// The start: plays the levels from commands on standard input, one a line, and prints what a
/// player would see after each. Arguments: game type, space type, then "up" for a count-up timer
/// and "waypoints" for the waypoint debug mode.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        // Invariant culture makes the numbers in State print with a dot, whatever the machine's
        // locale.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        // Defaults are CollectedItem and space3D; Enum.Parse throws on an unknown name before any
        // level is built.
        Levels.Start(Enum.Parse<GameType>(args.Length > 0 ? args[0] : "CollectedItem"), Enum.Parse<SpaceType>(args.Length > 1 ? args[1] : "space3D"),
            args.Contains("up"), args.Contains("waypoints"));
        // One frame runs the menu's Awake and Start before the first report.
        Host.Frame();
        Console.WriteLine(State());
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            if (line.Trim().Length == 0) continue;
            Console.WriteLine("> " + line);
            try
            {
                Console.WriteLine(Run(line));
            }
            catch (Exception e)
            {
                // A missing word or an unparsable number lands here, and the loop goes on with the
                // next line.
                Console.WriteLine("error: " + e.Message);
            }
        }
    }

    /// <summary>
    /// Carries out one command and returns the state, or what went wrong.
    /// </summary>
    public static string Run(string line)
    {
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // Null on the Menu level, so drive, pickup, checkpoint and bot work only once Game is
        // loaded.
        var game = TrainGame.Instance;
        switch (words[0])
        {
            case "tap":
                // Only buttons on active objects are found, so a hidden button reports as not
                // shown; among equal names the first one found wins.
                var button = UnityEngine.Object.FindObjectsOfType<Button>().FirstOrDefault(b => b.gameObject.name == words[1]);
                if (button == null)
                    return "no button " + words[1] + " is shown";
                button.onClick();
                Host.Frame();
                break;
            case "wait":
                // Runs whole frames: wait 1 runs 50 frames of 0.02 s.
                Host.Run(float.Parse(words[1], CultureInfo.InvariantCulture));
                break;
            case "drive":
                // Only sets values; nothing moves until a later wait or tap runs frames.
                game.carController.speed = float.Parse(words[1], CultureInfo.InvariantCulture);
                game.carController.wheelData[0].steerAngle = float.Parse(words[2], CultureInfo.InvariantCulture);
                game.carController.GetComponent<EVP.VehicleAudio>().simulatedGear = int.Parse(words[3]);
                break;
            case "pickup":
                var car = game.carController.transform;
                // First throws when no pick-up is shown; the car keeps its height, and the
                // following frame runs the trigger check.
                var item = UnityEngine.Object.FindObjectsOfType<PickUpItem>().OrderBy(p => Vector3.Distance(p.transform.position, car.position)).First();
                car.position = new Vector3(item.transform.position.x, car.position.y, item.transform.position.z);
                Host.Frame();
                break;
            case "checkpoint":
                var checkpoint = game.checkpoints[int.Parse(words[1])];
                game.carController.transform.position = checkpoint.transform.position;
                game.NextCheckpoint(checkpoint);
                Host.Frame();
                break;
            case "bot":
                // Returns only the chosen prefab's name, without a state report.
                return "bot: " + game.GetRandomBotPrefab().name;
            default:
                return "unknown command " + words[0];
        }
        return State();
    }

    public static string State()
    {
        var s = new StringBuilder();
        s.AppendLine("panels: " + string.Join(", ", Levels.panels.Where(p => p.activeInHierarchy).Select(p => p.name)));
        s.AppendLine("buttons: " + string.Join(" ", UnityEngine.Object.FindObjectsOfType<Button>().Select(b => b.gameObject.name)));
        s.AppendLine("labels: " + string.Join(", ", UnityEngine.Object.FindObjectsOfType<UILabel>().Select(l => $"{l.gameObject.name} \"{l.text}\"" + (l.alpha < 1 ? $" alpha {l.alpha:0.00}" : ""))));
        foreach (var sprite in UnityEngine.Object.FindObjectsOfType<UI2DSprite>())
            s.AppendLine($"sprite {sprite.gameObject.name}: {(sprite.sprite2D ? sprite.sprite2D.name : "-")}, angle {Signed(sprite.transform.rotation.eulerAngles.z):0.0}");
        foreach (var slider in UnityEngine.Object.FindObjectsOfType<UISlider>())
            s.AppendLine($"fuel slider {slider.value:0.000}");
        if (TrainGame.Instance)
        {
            var game = TrainGame.Instance;
            s.AppendLine($"needle {Signed(GameUIController.Instance.speedometerSprite.localEulerAngles.z):0.0}, camera {game.vehicleCamera.mode} mask {Camera.main.cullingMask}, ground offset {game.groundTexture.mainTextureOffset.x:0.00}");
            s.AppendLine($"pick-ups shown {UnityEngine.Object.FindObjectsOfType<PickUpItem>().Length}, particles {UnityEngine.Object.FindObjectsOfType<ParticleSystem>().Sum(p => p.time):0.00} s");
        }
        s.AppendLine($"time scale {Time.timeScale}, currency {PlayerPrefs.GetInt("Currency")}, best {PlayerPrefs.GetInt("Best " + Levels.gameType)}");
        foreach (var line in Host.printed)
            s.AppendLine(line);
        // Cleared, so each printed line appears in one report only.
        Host.printed.Clear();
        return s.ToString().TrimEnd();
    }

    static float Signed(float angle)
    {
        // Maps 0 to 360 onto -180 to 180: 350 becomes -10.
        return angle > 180 ? angle - 360 : angle;
    }
}
