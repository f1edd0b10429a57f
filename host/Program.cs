// The host: plays Unity's part. Starts the game at scene 0 and runs typed commands (one a line) from standard input.
using System;

public static class Program
{
	public static int Main(string[] args)
	{
		Shell shell = new Shell(Console.Out);
		shell.Start();
		string line;
		while (!shell.QuitFlag && (line = Console.ReadLine()) != null) {
			shell.Execute(line);
		}
		if (!shell.QuitFlag) shell.Quit();
		return 0;
	}
}
