using System;
using System.Globalization;
using UnityEngine;

// Each input line is "SECONDS [KEY ...]": those keys are held for that much game time.
CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
Scene.Build();
for (string line; (line = Console.ReadLine()) != null;) {
	string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
	if (words.Length == 0)
		continue;
	Scene.Run(float.Parse(words[0]), words[1..]);
	Console.WriteLine(Scene.Describe());
	if (Application.quitCalled) {
		Console.WriteLine("The game quit.");
		return;
	}
}
Console.WriteLine("End of input.");
