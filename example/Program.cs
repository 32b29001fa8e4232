// The start: plays Unity's part for the game's scripts. Reads one frame a line from standard input,
// then prints the board.
using System;

Scene scene = Scene.Build();
string line;
while ((line = Console.ReadLine()) != null)
{
    if (!scene.Play(line))
    {
        Console.WriteLine("cannot read, skipped: " + line);
    }
}
Console.WriteLine(scene.Board());
