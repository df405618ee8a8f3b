// The start: plays "Game" on the stand-in engine with the player's typed actions, showing the screen after each.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

// Builds the Game scene and runs one step of 0.02 s, so the first screen printed already reflects
// that step.
Scenes.Start();
Console.WriteLine(Shown());
string line;
// Stops when a Quit button has asked to quit or when the input ends, since ReadLine gives null at
// the end.
while (!Application.quitRequested && (line = Console.ReadLine()) != null)
{
    // Splits into at most two parts, the command and the rest, so "click Saw Room" keeps "Saw
    // Room" whole as the button label.
    var words = line.Trim().Split(' ', 2);
    // Reads the i-th space-separated number after the command. A missing part throws
    // IndexOutOfRangeException and a non-number throws FormatException; both are caught below. For
    // example, "mouse 5" fails on Number(1).
    float Number(int i) => float.Parse(words[1].Split(' ')[i], CultureInfo.InvariantCulture);
    try
    {
        switch (words[0])
        {
            case "click" when Scenes.buttons.TryGetValue(words[1], out var button) && button.button.activeSelf:
                button.click();
                break;
            case "click":
                Console.WriteLine($"refused: no button \"{words[1]}\" on the screen");
                break;
            case "mouse":
                Input.mousePosition = new Vector3(Number(0), Number(1), 0);
                break;
            case "scroll":
                Input.SetAxis("Mouse ScrollWheel", Number(0));
                break;
        }
        // An accepted line advances time whatever its command: "wait 1" runs 50 steps, anything
        // else runs one. A refused line throws before this call and advances nothing.
        Engine.Run(words[0] == "wait" ? Number(0) : Engine.step);
    }
    catch (Exception e) when (e is IndexOutOfRangeException or FormatException)
    {
        Console.WriteLine($"refused: \"{line}\" lacks a word or a number");
    }
    // This way a scroll acts only during the steps of the line that set it.
    Input.SetAxis("Mouse ScrollWheel", 0);
    Console.WriteLine(Shown());
}

static string Shown()
{
    var shown = Scenes.current + " | buttons: " + string.Join(", ", Scenes.buttons.Where(b => b.Value.button.activeSelf).Select(b => b.Key));
    // The ?. covers scenes without a GameController, such as Game Over, whose screen then shows
    // only the scene name, buttons and camera.
    var controller = GameObject.FindGameObjectWithTag("GameController")?.GetComponent<GameController>();
    if (controller != null)
        shown += $" | {controller.gold_text.text} | round {controller.round_count} | heroes {GameObject.FindGameObjectsWithTag("Hero").Length}"
            + $" | monsters {GameObject.FindGameObjectsWithTag("Monster").Length} | boss HP {(controller.boss == null ? 0 : controller.boss.GetComponent<Boss>().CurrentHp)}";
    var camera = Camera.main;
    return shown + $" | camera {camera.transform.position} size {camera.orthographicSize:F1}";
}
