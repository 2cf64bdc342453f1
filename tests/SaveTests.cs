/*
 * Checks that GameManager's Base64Incoding alters a battle save text and Base64Decoding restores
 * it whole; the assembly attribute runs every test one at a time.
 */
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class SaveTests
{
	[Fact]
	public void SavedBattleTextComesBackWhole()
	{
		EngineHost.Reset(System.IO.Path.GetTempPath());
		GameManager game = new GameObject("GameManager").AddComponent<GameManager>();
		string battle = "{\"GameCD\":\"abc\",\"GameState\":\"ING\",\"StageNB\":\"2\"," + new string('x', 300) + "}";

		string saved = game.Base64Incoding(battle);

		Assert.NotEqual(battle, saved);
		Assert.Equal(battle, game.Base64Decoding(saved));
	}
}
