// The start: loads the main menu, then plays one command a line from standard input (see README.md).
using System;

Scenes.Boot(Environment.GetEnvironmentVariable("SAVE_DIR"),
            int.TryParse(Environment.GetEnvironmentVariable("SEED"), out int seed) ? seed : null);
Commands.PrintScreen();
string line;
while ((line = Console.ReadLine()) != null && Commands.Run(line)) { }
