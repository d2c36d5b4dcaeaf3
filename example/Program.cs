/*
 * Drives the game from the console in place of a screen and a mouse. Main reads one line at a time
 * and hands its words to Run. Run turns click, key, tap or wait into a script call, a key press, a
 * piece's OnMouseDown or a stretch of time, calling Player.Frame after each of the first three.
 * Show then prints the state read off the active objects. Any exception from a command, including
 * one thrown by the game's own code, is printed, and the loop goes on with the next line.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The host's part: registers the scenes, loads scene 0, then runs typed input a line at a time
/// and prints what the screen would show.
/// </summary>
public static class Program
{
    public static void Main()
    {
        Scenes.Register();
        Player.Load(0);
        Player.Frame();
        Show();
        string line;
        while (!Player.Quitted && (line = Console.ReadLine()) != null)
        {
            try
            {
                // Read before the command runs. If the camera is no longer true afterwards, or
                // there was none to begin with, one more Player.Frame runs before Show.
                Camera camera = Camera.main;
                Run(line.Split(' ', StringSplitOptions.RemoveEmptyEntries));
                // A scene that loaded at the end of the frame starts its scripts before it shows.
                if (!camera) Player.Frame();
                if (!Player.Quitted) Show();
            }
            catch (Exception e)
            {
                Console.WriteLine("cannot run '" + line + "': " + e.Message);
            }
        }
        if (!Player.Quitted) Application.Quit();
    }

    static void Run(string[] words)
    {
        switch (words.FirstOrDefault())
        {
            case "click":
                // Words after the method name become int arguments, so "click Name 5" passes the
                // single int 5. A word that is not a whole number throws FormatException, which
                // Main reports.
                object[] args = words.Skip(2).Select(w => (object)int.Parse(w)).ToArray();
                Type[] types = args.Select(a => typeof(int)).ToArray();
                // Uses the first active script that has a public method of that name taking
                // exactly that many int parameters.
                MonoBehaviour script = Player.Scripts().FirstOrDefault(m => m.gameObject.activeInHierarchy && m.GetType().GetMethod(words[1], types) != null);
                if (script == null) throw new ArgumentException("no button calls " + words[1]);
                // DoNotWrapExceptions lets the script's own exception reach Main, so its message
                // is printed instead of a TargetInvocationException's.
                script.GetType().GetMethod(words[1], types).Invoke(script, BindingFlags.DoNotWrapExceptions, null, args, null);
                Player.Frame();
                break;
            case "key":
                Player.Press(Enum.Parse<KeyCode>(words[1]));
                Player.Frame();
                break;
            case "tap":
                int x = int.Parse(words[1]), y = int.Parse(words[2]);
                // Matched by the X and Y fields that Grid keeps, not by world position.
                GamePiece piece = Pieces().FirstOrDefault(p => p.X == x && p.Y == y);
                if (piece == null) throw new ArgumentException("no piece at " + x + " " + y);
                piece.gameObject.SendMessage("OnMouseDown");
                Player.Frame();
                break;
            case "wait":
                Player.Run(float.Parse(words[1], CultureInfo.InvariantCulture));
                break;
            default:
                throw new ArgumentException("expected click, key, tap or wait");
        }
    }

    static GamePiece[] Pieces()
    {
        Grid grid = GameObject.FindObjectOfType<Grid>();
        // Only active objects are searched, so with no board shown, a tap reports that no piece is
        // there.
        return grid ? grid.gameObject.GetComponentsInChildren<GamePiece>() : new GamePiece[0];
    }

    /// <summary>
    /// The scene, the panels shown, the texts, the unlocked levels with their stars, and the board.
    /// </summary>
    static void Show()
    {
        List<string> panels = new List<string>(), texts = new List<string>(), levels = new List<string>();
        foreach (GameObject go in Player.Objects.Where(go => go.activeInHierarchy))
        {
            Button button = go.GetComponent<Button>();
            Text text = go.GetComponent<Text>();
            if (go.name.EndsWith("Panel") || go.name is "Star1" or "Star2" or "Star3") panels.Add(go.name);
            // An interactable button counts as an unlocked level. It prints its label, then one
            // asterisk per active child at indexes 2 to 4, which are the three stars Scenes adds
            // after Label and Lock: label 7 with two lit stars prints 7**.
            if (button && button.interactable)
                levels.Add(button.GetComponentInChildren<Text>().text + new string('*', Enumerable.Range(2, 3).Count(i => go.transform.GetChild(i).gameObject.activeSelf)));
            // Button labels are skipped because they already appear in the levels line.
            if (text && !go.transform.parent.GetComponent<Button>()) texts.Add(go.name + ": " + text.text);
        }
        Console.WriteLine("scene " + Player.ActiveScene + " | shown: " + string.Join(", ", panels));
        if (texts.Count > 0) Console.WriteLine(string.Join(" | ", texts));
        if (levels.Count > 0) Console.WriteLine("levels: " + string.Join(" ", levels));
        Grid grid = GameObject.FindObjectOfType<Grid>();
        if (!grid) return;
        // LevelSelected counts from 1.
        LEVELS.Level level = grid.lvl.Levels[grid.lvl.LevelSelected - 1];
        char[,] board = new char[level.GRIDCOLUMN, level.GRIDROW];
        // Takes the first letter of the fruit's name; the five names all start with different
        // letters. Cells never filled keep '\0' and print as '.'.
        foreach (GamePiece p in Pieces()) board[p.X, p.Y] = p.GetComponent<FruitPiece>().Type.ToString()[0];
        // Row 0 prints first, which is the top row in Grid's layout.
        for (int y = 0; y < board.GetLength(1); y++)
            Console.WriteLine(string.Concat(Enumerable.Range(0, board.GetLength(0)).Select(x => board[x, y] == 0 ? '.' : board[x, y])));
    }
}
