/*
 * StoryGenerator tests. Story builds a player at (3, 0), a MotionBlur camera, a disabled
 * RoomControl with three scenes at (10, 5), (20, 5) and (30, 5), and a story holding two Page
 * children, one reward prefab and one inactive Hunter. Placing story pieces takes scenes out of
 * allScenes. StoryTrigger then applies the chosen trigger.
 */
using System.Linq;
using UnityEngine;
using UnityStandardAssets.ImageEffects;
using MoreMountains.CorgiEngine;
using Xunit;

public class StoryTests : World
{
	GameObject player;
	RoomControl control;

	StoryGenerator Story(EnumStoryTriggers trigger, bool startAtPlayer)
	{
		player = Program.Make("Player", null, 3, 0, typeof(CharacterBehavior));
		player.tag = "Player";
		Program.Make("Camera", null, 0, 0, typeof(MotionBlur)).tag = "MainCamera";
		control = Program.Make("RoomControl", null, 0, 0, typeof(RoomControl)).GetComponent<RoomControl>();
		control.enabled = false;
		for (int i = 1; i <= 3; i++)
			control.allScenes.Add(Program.Make("Scene", null, i * 10, 5));
		StoryGenerator story = Program.Make("Story", null, 0, 0, typeof(StoryGenerator)).GetComponent<StoryGenerator>();
		story.storyTriggers = trigger;
		story.startAtPlayer = startAtPlayer;
		// The reward prefab sits under the inactive prefab holder, so only its clone is ever
		// active.
		story.rewardsList = new[] { Program.Make("Reward", Program.prefabs, 0, 0) };
		story.stuffList = new[] { Program.Make("Hunter", null, 0, 0) };
		story.stuffList[0].SetActive(false);
		Program.Make("Page1", story.gameObject, 0, 0);
		Program.Make("Page2", story.gameObject, 0, 0);
		Step();
		return story;
	}

	[Fact]
	public void StoryPiecesSpreadOverScenesAndRastaRewardsAndBlursForAMinute()
	{
		StoryGenerator story = Story(EnumStoryTriggers.rasta, true);
		story.reward = true;
		// With startAtPlayer set, Page1 is placed at (0, −5). Page2 lands at a scene's height of
		// 5, and that scene leaves allScenes, so no remaining scene lies within 2 of its x.
		Assert.Equal(new Vector2(0, -5), (Vector2)story.transform.GetChild(0).position);
		Vector3 piece = story.transform.GetChild(1).position;
		Assert.Equal(5, piece.y);
		Assert.Equal(2, control.allScenes.Count);
		Assert.DoesNotContain(control.allScenes, s => Mathf.Abs(s.transform.position.x - piece.x) <= 2);

		story.StoryTrigger();
		// The rasta trigger spawns the reward at the player's (3, 0). Motion blur is still on at
		// 59 s and off by 60.1 s.
		Assert.Equal(new Vector2(3, 0), (Vector2)GameObject.Find("Reward(Clone)").transform.position);
		GameObject camera = GameObject.FindGameObjectWithTag("MainCamera");
		Assert.True(camera.GetComponent<MotionBlur>().enabled);
		Engine.Run(59);
		Assert.True(camera.GetComponent<MotionBlur>().enabled);
		Engine.Run(1.1f);
		Assert.False(camera.GetComponent<MotionBlur>().enabled);
	}

	[Fact]
	public void MonsterStoryGivesTwentyHealthAndTheHunterWomanRewardsOrShowsHerself()
	{
		// The becameMonster trigger sets health to 20. Placing both pages leaves one of the three
		// scenes.
		Story(EnumStoryTriggers.becameMonster, false).StoryTrigger();
		Assert.Equal(20, player.GetComponent<CharacterBehavior>().Health);
		Assert.Single(control.allScenes);

		for (int i = 0; i < 6; i++)
		{
			Reset();
			StoryGenerator hunter = Story(EnumStoryTriggers.hunterWoman, false);
			// The seed is set after Story so that setup does not shift the draws. For seeds 0 to
			// 5, the trigger either spawns the reward or shows the Hunter, never both and never
			// neither.
			Random.InitState(i);
			hunter.StoryTrigger();
			Assert.NotEqual(GameObject.Find("Reward(Clone)") != null, hunter.stuffList[0].activeSelf);
		}
	}
}
