/*
 * Starts a fresh Shell, sends it a scene query, a show, a click on a missing path, an unknown
 * command and quit, then checks the captured text and the quit flag.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The host starts the game at scene 0 and answers its commands.
public class HostTests
{
	public HostTests()
	{
		// Each test gets its own empty temp directory as GAME_DATA_DIR; the variable is
		// process-wide, which is why parallel runs are off.
		Environment.SetEnvironmentVariable("GAME_DATA_DIR", Directory.CreateTempSubdirectory("game").FullName);
	}

	[Fact]
	public void StartShowsSceneZeroAndAnswersBadInput()
	{
		StringWriter output = new StringWriter();
		Shell shell = new Shell(output);
		shell.Start();
		shell.Execute("scene");
		shell.Execute("show");
		shell.Execute("click No/Such/Object");
		shell.Execute("fly");
		shell.Execute("quit");
		string text = output.ToString();
		// The output starts with scene 0's name, so the host is at scene 0 after Start.
		Assert.StartsWith(Scenes.Names[0], text);
		Assert.Contains("OpeningManager", text);
		Assert.Contains("click: no active object at 'No/Such/Object'", text);
		Assert.Contains("unknown command 'fly'", text);
		Assert.True(shell.QuitFlag);
	}
}
