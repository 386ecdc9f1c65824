/*
 * Tests for two HUD scripts. CheckMobile writes the Mobile pref: 0 when an object tagged ButtonUp
 * exists, 1 when none does. A minimap piece stays hidden until the player's box reaches it.
 * AppersWhen turns its Apper objects on in step with its Disapper objects being turned off.
 */
using UnityEngine;
using Xunit;

public class HudTests : World
{
	[Fact]
	public void CheckMobileSetsMobileByWhetherTheArrowButtonExists()
	{
		Program.Make("ButtonUp", null, 0, 0).tag = "ButtonUp";
		Program.Make("Check", null, 0, 0, typeof(CheckMobile));
		Engine.Run(2.5f);
		Assert.Equal(0, PlayerPrefs.GetInt("Mobile"));

		// Engine.Reset removes the ButtonUp object, so a single step is enough to write 1.
		Engine.Reset();
		Program.Make("Check", null, 0, 0, typeof(CheckMobile));
		Step();
		Assert.Equal(1, PlayerPrefs.GetInt("Mobile"));
	}

	[Fact]
	public void MapPieceShowsOnceThePlayerEntersAndObjectsAppearInTurn()
	{
		GameObject piece = Program.Make("MapPiece", null, 5, 0, typeof(SpriteRenderer), typeof(DisplayOnMinimap));
		GameObject player = Program.Make("Player", null, 0, 0);
		player.tag = "Player";
		Program.Box(player, 1, 1, false);
		GameObject[] gone = { Program.Make("A", null, 0, 0), Program.Make("B", null, 0, 0) };
		GameObject[] shown = { Program.Make("C", null, 0, 0), Program.Make("D", null, 0, 0) };
		shown[0].SetActive(false);
		shown[1].SetActive(false);
		AppersWhen appears = Program.Make("Appears", null, 0, 0, typeof(AppersWhen)).GetComponent<AppersWhen>();
		appears.Disapper = gone;
		appears.Apper = shown;
		Step();
		// The piece at x = 5 starts with its sprite hidden and its collider set to trigger. It
		// only shows once the player has moved onto it.
		Assert.False(piece.GetComponent<SpriteRenderer>().enabled);
		Assert.True(piece.GetComponent<BoxCollider2D>().isTrigger);

		player.transform.position = new Vector3(5, 0, 0);
		// Turning off one Disapper object shows only the first Apper object. The second one waits
		// until both are off, and then AppersWhen removes itself.
		gone[0].SetActive(false);
		Step();
		Assert.True(piece.GetComponent<SpriteRenderer>().enabled);
		Assert.True(shown[0].activeSelf);
		Assert.False(shown[1].activeSelf);

		gone[1].SetActive(false);
		Step();
		Step();
		Assert.True(shown[1].activeSelf);
		Assert.Null(appears.gameObject.GetComponent<AppersWhen>());
	}
}
