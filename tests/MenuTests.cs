/*
 * Drives the main menu through its buttons and prompts, with a Sandbox scene whose only effect is
 * to raise a flag when loaded. Checks which choices create a character, which block other buttons
 * and which quit.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class MenuTests {
	static bool s_sandboxLoaded;

	static void OpenMenu() {
		Host.AddScene("Sandbox", () => s_sandboxLoaded = true);
		Play.Load(Example.BuildMenu);
		Play.Run(0.1f);
	}

	static Host.Control Control(string text) { return Host.controls.Find(c => c.text == text); }

	[Fact]
	public void NoCreatesTheNamedCharacterAndLoadsTheSandbox() {
		OpenMenu();
		s_sandboxLoaded = false;
		Play.Click("New");
		Play.Click("New Character");
		// The backspaces erase what the name field holds before the new name is typed.
		Host.Type(new string('\b', 13) + "Menu Hero");
		Play.Run(0.05f);
		Play.Click("Continue");
		Play.Run(0.05f);
		Play.Click("No");
		try {
			Assert.True(s_sandboxLoaded);
			Character c = Character.Load("Menu Hero");
			Assert.Equal((2, 300, 115.0, 100), (c.level, c.xp, c.health, c.resources));
		} finally {
			// The saved file is removed even when an assert fails, so later runs start without it.
			File.Delete("Menu Hero.char");
		}
	}

	[Fact]
	public void PromptsBlockTheMenuAndCancelReturnsToIt() {
		OpenMenu();
		Assert.False(Control("Load").enabled);
		Play.Click("New");
		Play.Click("Quit");
		Assert.False(Host.quit);
		Assert.False(Control("New").enabled);
		Play.Click("Cancel");
		Play.Run(0.05f);
		Assert.True(Control("New").enabled);
		Assert.DoesNotContain(Host.controls, c => c.kind == "Window");

		Play.Click("New");
		Play.Click("Continue");
		Play.Run(0.05f);
		Assert.False(Control("Yes").enabled);
		Play.Click("Cancel");
		Play.Run(0.05f);
		Assert.True(Control("New").enabled);
		Play.Click("Quit");
		Assert.True(Host.quit);
		// Host is shared static state, so the quit flag is reset for the tests that follow.
		Host.quit = false;
	}
}
