/*
 * Checks three things about Character: a character saved to a file loads back with its level and
 * derived stats, levels are clamped, and bad loads or foreign types are refused. The save file is
 * deleted afterwards even when an assertion fails.
 */
using System.IO;
using System.Runtime.Serialization;
using Xunit;

public class CharacterTests {
	[Fact]
	public void SaveLoadsBackThroughTheBinder() {
		Character.Create("Saver").SetLevel(2);
		Character.Save();
		try {
			// Another character is created between saving and loading, so the loaded values cannot
			// simply be those of the most recently created character.
			Character.Create("Someone Else");
			Character c = Character.Load("Saver");
			Assert.Equal(("Saver", 2, 300, 115.0, 100), (c.name, c.level, c.xp, c.health, c.resources));
		} finally {
			File.Delete("Saver.char");
		}
	}

	[Fact]
	public void LevelsClampAndBadSavesAreRefused() {
		Character c = Character.Create("Clamped");
		c.SetLevel(0);
		Assert.Equal((1, 0, 100.0), (c.level, c.xp, c.health));
		c.SetLevel(Character.MAX_LEVEL + 5);
		Assert.Equal((Character.MAX_LEVEL, 385.0), (c.level, c.health));

		Assert.Throws<FileNotFoundException>(() => Character.Load("Never Saved"));
		VersionDeserializationBinder binder = new VersionDeserializationBinder();
		Assert.Throws<SerializationException>(() => binder.BindToType("mscorlib", "System.String"));
		Assert.Equal(typeof(Character), binder.BindToType("Game, Version=0.1", "Character+Data").DeclaringType);
	}
}
