using System;
using UnityEngine;

/// <summary>`dotnet run --project host`: opens the menu scene, then reads one command a line until quit or the end of input.</summary>
public static class Program
{
	public static void Main()
	{
		Host.Setup();
		string line;
		while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
			Console.WriteLine(Host.Command(line));
		PlayerPrefs.Save();
	}
}
