using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

// The engine is one static world: tests take turns.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Drives the engine stand-in as the player would.
static class Play {
	public const float FrameTime = 1 / 60f;

	public static void Load(Action build) {
		Host.SetScreen(1280, 720);
		Host.MoveMouse(0, 0);
		Host.AddScene("Test", build);
		Host.LoadScene("Test");
	}

	public static void Run(float seconds) { Host.Run(seconds, FrameTime); }

	public static void Click(string text) {
		Assert.True(Host.Click(text), "no control " + text);
		Host.Frame(FrameTime);
	}

	public static List<GameObject> All(string name) { return Host.Objects().FindAll(go => go.name == name); }
	public static GameObject Find(string name) { return All(name)[0]; }

	// Log lines from here on.
	public static StringWriter Log() {
		StringWriter log = new StringWriter();
		Console.SetOut(log);
		return log;
	}
}
