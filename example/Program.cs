using System;
using System.Globalization;
using UnityEngine;
/// <summary>
/// The host's part: starts on the title scene and plays a player's commands from standard input,
/// one a line: tap X Y (screen pixels from the bottom left), key escape, wait SECONDS, show.
/// </summary>
public static class Program
{
    public static void Main() {
        Scenes.Register();
        Engine.Load(0);
        string line;
        while (!Engine.quit && (line = Console.ReadLine()) != null) {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words is ["tap", var x, var y] && Number(x, out float tapX) && Number(y, out float tapY)) {
                Engine.Tap(tapX, tapY);
            } else if (words is ["key", "escape"]) {
                Engine.Escape();
            } else if (words is ["wait", var time] && Number(time, out float seconds)) {
                Engine.Run(seconds);
            } else if (words is ["show"]) {
                Show();
            } else if (words.Length > 0) {
                Console.WriteLine("cannot read: " + line);
            }
        }
    }

    static bool Number(string word, out float value) =>
        float.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out value);

    /// <summary>Prints each active object that is seen: its name, position, sprite, text or animation, and scale.</summary>
    static void Show() {
        foreach (GameObject o in Engine.objects) {
            string seen = null;
            if (o.GetComponent<tk2dBaseSprite>() is tk2dBaseSprite sprite) {
                seen = $"sprite {sprite.spriteName} alpha {Math.Clamp(sprite.color.a, 0f, 1f):0.##}";
            }
            if (o.GetComponent<tk2dTextMesh>() is tk2dTextMesh text) seen = "text " + text.text;
            if (o.GetComponent<tk2dSpriteAnimator>() is tk2dSpriteAnimator clip) seen = "animation " + clip.clipName;
            float scale = o.transform.localScale.x;
            if (seen != null && scale != 1f) seen += $" scale {scale:0.##}";
            if (seen != null && o.activeInHierarchy) Console.WriteLine($"{o.name} {o.transform.position} {seen}");
        }
    }
}
