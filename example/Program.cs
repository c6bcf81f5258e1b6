// The start: one UI action a line on standard input; it ends at the end of the input or when the
// game quits.
using UnityEngine;

var scene = new Scene();
var quitting = false;
Application.quitting += () => quitting = true;

Console.WriteLine(scene.Describe());
string line;
while (!quitting && (line = Console.ReadLine()) != null)
{
    if (line.Trim().Length == 0)
        continue;
    Console.WriteLine("> " + line);
    Console.WriteLine(scene.Run(line));
}
if (quitting)
    Console.WriteLine("The game quit.");
