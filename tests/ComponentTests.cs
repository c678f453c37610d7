/*
 * Exercises two components directly after opening the main menu through Play: a PathSprite moved
 * by hand along three waypoints, checked through its drawn rectangle, its center and a private
 * turn angle read by reflection, and the keep-alive components, checked by looking objects up by
 * name after loading another level.
 */
using System.Reflection;
using UnityEngine;
using Xunit;

public class ComponentTests : Play
{
	[Fact]
	public void PathSpriteMovesAlongWaypointsTurnsAndStopsAtTheLast()
	{
		Open("MainMenu");
		PathSprite sprite = new GameObject("Sprite").AddComponent<PathSprite>();
		sprite.sprite = new Texture2D(8, 8) { name = "sprite" };
		sprite.SetWaypoints(new[] { new Vector3(0, 0, 0), new Vector3(0, 10, 0), new Vector3(10, 10, 0) });
		// A speed of 4 moves 2 units a call.
		for (int i = 0; i < 3; i++) sprite.MoveAlongWaypoints(4);
		// After three calls the center is 6 units up the first leg at (0,6); the 8x8 rectangle is
		// drawn from 4 less on each axis.
		Assert.Contains("sprite (-4,2 8x8)", Frame());
		for (int i = 0; i < 3; i++) sprite.MoveAlongWaypoints(4);
		Frame();
		Assert.Equal(new Vector3(0, 10, 0), sprite.centerPosition);
		// The private turn target is 90 once the path bends from going up to going along +x.
		Assert.Equal(90f, typeof(PathSprite).GetField("targetRotateAngle", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(sprite));
		for (int i = 0; i < 10; i++) sprite.MoveAlongWaypoints(4);
		Frame();
		Assert.True(sprite.isFinishedMoving);
		// The sprite ends two units past the last waypoint at (10,10,0).
		Assert.Equal(new Vector3(12, 10, 0), sprite.centerPosition);
	}

	[Fact]
	public void DontDestroyOnLoadAndPreserveOnReloadKeepTheirObjects()
	{
		Open("MainMenu");
		new GameObject("Kept").AddComponent<DontDestroyOnLoad>();
		new GameObject("Preserved").AddComponent<PreserveOnReload>();
		new GameObject("Dropped");
		Application.LoadLevel("Game");
		Frame();
		Assert.NotNull(GameObject.Find("Kept"));
		Assert.NotNull(GameObject.Find("Preserved"));
		Assert.Null(GameObject.Find("Dropped"));
		Assert.Null(GameObject.Find("Main Menu"));
	}
}
