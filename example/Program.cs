// The start: builds the game's scene and plays it, one typed command a line (see README.md), printing a
// status line after each. The end of the input ends the game.
using System;
using UnityEngine;

var scene = new Scene();
Host.Frame();
Console.WriteLine(scene.Status());
string line;
while ((line = Console.ReadLine()) != null)
{
    try
    {
        scene.Command(line);
    }
    catch (Exception error) when (error is FormatException || error is ArgumentException || error is IndexOutOfRangeException)
    {
        Console.WriteLine("unknown command: " + line.Trim());
    }
    Console.WriteLine(scene.Status());
}
