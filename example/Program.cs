// Unity's part: loads the scene, runs frames of 1/60 s and takes typed input, one command a line.
using System;
using System.Globalization;
using UnityEngine;

public static class Program
{
    const string Usage = "commands: tap X Y (screen pixels, 0 0 bottom left) | key escape | wait SECONDS | look";

    public static void Main()
    {
        GameScene.Load();
        Console.WriteLine(Usage);
        string line;
        // Stops at the end of input or once Application.Quit has set hasQuit.
        while (!Application.hasQuit && (line = Console.ReadLine()) != null)
        {
            // A blank line leaves w empty, so w[0] throws IndexOutOfRangeException and the usage
            // is printed, as for a missing number.
            string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            try
            {
                if (w[0] == "tap") GameScene.Tap(Number(w[1]), Number(w[2]));
                else if (w[0] == "wait") GameScene.Wait(Number(w[1]));
                else if (w[0] == "look") Look();
                else if (w[0] == "key" && w[1] == "escape")
                {
                    // The key holds for this one step only, because Step ends with Input.EndFrame,
                    // which clears it.
                    Input.Press(KeyCode.Escape);
                    PlayerLoop.Step(GameScene.Frame);
                }
                else Console.WriteLine(Usage);
            }
            catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException)
            {
                Console.WriteLine(Usage);
            }
        }
    }

    /// <summary>
    /// Invariant culture, so 0.5 parses with a dot whatever the machine's locale; bad text throws
    /// FormatException, which is caught above.
    /// </summary>
    static float Number(string s) => float.Parse(s, CultureInfo.InvariantCulture);

    // Each live sprite and text mesh: its name, its screen pixel (what tap takes), its colour and text or clip.
    static void Look()
    {
        foreach (Transform t in UnityEngine.Object.FindObjectsOfType<Transform>())
        {
            tk2dBaseSprite sprite = t.GetComponent<tk2dBaseSprite>();
            tk2dTextMesh text = t.GetComponent<tk2dTextMesh>();
            tk2dSpriteAnimator anim = t.GetComponent<tk2dSpriteAnimator>();
            if (sprite == null && text == null) continue;
            // One pixel is 0.2 world units, so the Shop button at (-15, -35) prints as 175 175,
            // the numbers tap takes.
            Vector3 p = Camera.main.WorldToScreenPoint(t.position);
            string what = text != null ? "\"" + text.text + "\" " + text.color : sprite.color + (anim != null ? " clip " + anim.clip : "");
            Console.WriteLine($"{t.name} at {p.x:0} {p.y:0}: {what}");
        }
    }
}
