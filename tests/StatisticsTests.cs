/*
 * Checks the statistics screen on stored sessions: the drawn summary of the newest, moving between
 * sessions, picking problem events with keys and the mouse, deleting, and telling an unfinished
 * session apart. OpenWithSessions writes three sessions through TrainerDatabase, loads the scene
 * and keeps its StatisticsController for the tests.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

public class StatisticsTests : Play
{
	/// <summary>
	/// Set only by OpenWithSessions.
	/// </summary>
	StatisticsController controller;

	// Three sessions of 60 s: session n has n + 1 correct answers and attention 40 and 60.
	List<string> OpenWithSessions()
	{
		Open("MainMenu");
		TrainerDatabase database = Find<TrainerDatabase>("DataLogger");
		for (int id = 1; id <= 3; id++) {
			// Each session starts at 14:05 and ends at 14:06, giving the 60 s length.
			TrainerSession session = new TrainerSession(id, new DateTime(2026, 3, id, 14, 5, 0).ToFileTime());
			session.endedAt = new DateTime(2026, 3, id, 14, 6, 0).ToFileTime();
			session.numCorrect = id + 1;
			session.numIncorrect = 1;
			session.thinkGearEvents = new[] { new ThinkGearEvent(0, 40, 1), new ThinkGearEvent(0, 60, 2) };
			session.problemEvents = new[] {
				new ProblemEvent(3, 4, ProblemEvent.Operands.Add, 1),
				new ProblemEvent(3, 4, ProblemEvent.Operands.Add, 7, 6),
				new ProblemEvent(9, 3, ProblemEvent.Operands.Divide, 6.1f),
				new ProblemEvent(9, 3, ProblemEvent.Operands.Divide, 4, 30) };
			database.WriteSession(session);
		}
		Application.LoadLevel("Statistics");
		// The frame after loading creates the Statistics object that the next line looks up.
		Frame();
		controller = Find<StatisticsController>("Statistics");
		return Wait(0.2f);
	}

	[Fact]
	public void NoDataOffersMainMenuAndStart()
	{
		Open("Statistics");
		List<string> screen = Wait(0.2f);
		Assert.Contains("No data yet: play a game first.", screen);
		Assert.Contains("[Start]", screen);
		Assert.Contains("[Main Menu]", Step("click Main Menu"));
		Assert.Contains("banner", Frame());
	}

	[Fact]
	public void ShowsTheNewestSessionAndItsFirstProblem()
	{
		List<string> screen = OpenWithSessions();
		// Score: 4 * 4 * (100 - 50 / 2) / 50.
		foreach (string item in new[] { "Score", "24", "Correct", "4", "Incorrect", "1", "Average attention", "50", "3 found", "Session", "3", "4", "1.00s" })
			Assert.Contains(item, screen);
		// The newest session's start time, as drawn.
		Assert.Contains("3/3/26 2:05 PM", screen);
		Assert.Contains(screen, item => item.StartsWith("plus"));
		// The graph line starts at x 50 and ends 600 px to its right at x 650.
		Assert.Contains(screen, item => item.StartsWith("Raw Line: 50,198 650,228"));
		// Nothing is selected until a key or click.
		Assert.DoesNotContain(screen, item => item.StartsWith("correct") || item.StartsWith("incorrect"));
		Assert.Contains("[Start]", screen);
		Step("click Start");
		Assert.Contains("Time", Frame());
	}

	[Fact]
	public void NavigationChangesTheSessionShown()
	{
		OpenWithSessions();
		Step("click First");
		Assert.Equal(1, controller.sessionID);
		Step("click Previous");
		// Previous on the first session stays on it.
		Assert.Equal(1, controller.sessionID);
		Step("click Next");
		Assert.Equal(2, controller.sessionID);
		Step("click Last");
		Assert.Equal(3, controller.sessionID);
		Step("click Previous");
		Assert.Equal(2, controller.sessionID);
		Assert.Contains("13", Frame());
	}

	[Fact]
	public void KeysAndDraggingOnTheGraphSelectProblemEvents()
	{
		OpenWithSessions();
		Step("key right");
		// Right selects the second event, 3 + 4 answered 7, which is correct.
		Assert.Contains(Frame(), item => item.StartsWith("correct (300,340"));
		Step("key left");
		Step("key left");
		// A second left stays on the first event, at 1.00s.
		Assert.Contains("1.00s", Frame());
		// The event at 30 s of 60 lies halfway across the 600 px graph that starts at x 50.
		Step("mouse down 350 600");
		List<string> screen = Frame();
		Assert.Contains("30.00s", screen);
		Assert.Contains(screen, item => item.StartsWith("incorrect (300,340"));
		Assert.Contains(screen, item => item.StartsWith("drag cursor"));
		// Dragging to x 110 is (110 - 50) / 600 * 60 = 6 s, and the nearest event is the one at
		// 6.10s.
		Step("mouse move 110 600");
		Step("mouse up 110 600");
		Assert.Contains("6.10s", Frame());
	}

	[Fact]
	public void DeleteCurrentSessionRemovesItAndShowsAnother()
	{
		OpenWithSessions();
		// The newest session is removed from disk and the one before it is shown.
		controller.DeleteCurrentSession();
		Assert.False(File.Exists(Path.Combine(data, "sessions", "3.json")));
		Assert.Equal(2, controller.sessionID);
		Assert.Contains("2 found", Frame());
		// Deleting the oldest shows the one after it; deleting the last leaves no data.
		Step("click First");
		controller.DeleteCurrentSession();
		Assert.Equal(2, controller.sessionID);
		controller.DeleteCurrentSession();
		Assert.Contains("No data yet: play a game first.", Frame());
	}

	[Fact]
	public void ASessionWithNoEndTimeIsIncomplete()
	{
		OpenWithSessions();
		Assert.True(controller.IsComplete());
		// A session written with no end time becomes the most recent.
		Find<TrainerDatabase>("DataLogger").WriteSession(new TrainerSession(4, DateTime.Now.ToFileTime()));
		controller.LoadMostRecent();
		Assert.False(controller.IsComplete());
	}
}
