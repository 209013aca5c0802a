using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays the example's levels through its commands, as a player would.
/// </summary>
static class Play
{
    public static void Menu(GameType game, SpaceType space, bool countUp = false, bool waypoints = false)
    {
        Levels.Start(game, space, countUp, waypoints);
        Host.Frame();
    }

    /// <summary>
    /// From the menu to the game level's shown select panel, after the menu's commands.
    /// </summary>
    public static void Game(GameType game, SpaceType space, params string[] menu)
    {
        Menu(game, space);
        Run(menu.Concat(new[] { "tap play", "wait 5" }).ToArray());
    }

    /// <summary>
    /// Returns what each command printed.
    /// </summary>
    public static string Run(params string[] commands)
    {
        return string.Join("\n", commands.Select(Program.Run));
    }

    public static bool Shown(string name)
    {
        return Object.FindObjectsOfType<Transform>().Any(t => t.gameObject.name == name);
    }

    public static string Text(string label)
    {
        return Object.FindObjectsOfType<UILabel>().Single(l => l.gameObject.name == label).text;
    }

    public static string Sprite(string name)
    {
        return Object.FindObjectsOfType<UI2DSprite>().Single(s => s.gameObject.name == name).sprite2D.name;
    }
}
