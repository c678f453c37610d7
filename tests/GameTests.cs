/*
 * Plays whole scenes through Play's commands: the main menu's first screen, a timed game and a
 * game with a set number of questions, both in demo mode. Static UserStatus settings are changed
 * before Open and restored by Play's Dispose. The saved session is then read back from
 * TrainerDatabase and checked for its counts and event logs.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class GameTests : Play
{
	[Fact]
	public void StartOpensMainMenuWithThePanelDisconnectedAfterTheScan()
	{
		Open("MainMenu");
		WaitFor("[Connect]");
		// Each script's GUI depth is known after its first OnGUI.
		List<string> screen = Frame();
		Assert.Contains("banner", screen);
		Assert.Contains("[ ] Demo mode", screen);
		Assert.StartsWith("background", screen[0]);
	}

	[Fact]
	public void TimedGameWaitsForTheHeadsetThenScoresAnswersAndIsSaved()
	{
		// With only addition on and operands from 10 to 20, every sum lies between 20 and 40, so
		// answer[0] and answer[1] below both exist.
		UserStatus.enableSubtract = UserStatus.enableMultiply = UserStatus.enableDivide = false;
		UserStatus.lowerOperandRange = 10;
		UserStatus.upperOperandRange = 20;
		Open("Game");
		WaitFor("[Connect]");
		Step("click Start");
		WaitFor("Please connect your headset");
		// A digit before the game is no answer.
		Step("key 5");
		Step("click Demo mode");
		Step("click Connect");
		Assert.Contains("Starting in 3", WaitFor("Starting in"));
		WaitFor("plus");

		OperationDisplay display = Find<OperationDisplay>("Game");
		// The expected answer is built from the operands the display shows.
		string answer = (display.operand1 + display.operand2).ToString();
		Assert.Contains("1", Step("key 1"));
		Step("key backspace");
		Assert.Equal("", display.answer);
		Step("key " + answer[0]);
		// The second digit is sent in the bracketed key form.
		Step("key [" + answer[1] + "]");
		WaitFor("sound: correct");
		Wait(0.5f);
		Step("key 9");
		Step("key 9");
		WaitFor("sound: wrong");
		// A wrong answer clears the typed answer.
		Assert.Equal("", display.answer);

		Assert.Contains("[Continue]", WaitFor("Finished!", 60));
		Step("click Continue");
		Assert.Contains("Score", WaitFor("[Main Menu]", 2));

		TrainerSession session = Find<TrainerDatabase>("DataLogger").GetSession(1);
		Assert.True(File.Exists(Path.Combine(data, "sessions", "1.json")));
		Assert.Equal(new[] { 1, 1, 2 }, new[] { session.numCorrect, session.numIncorrect, session.numProblems });
		// Two problems leave four events: each shown problem logs answer 0, not correct, before
		// its typed answer.
		Assert.Equal(new[] { 0, int.Parse(answer), 0, 99 }, session.problemEvents.Select(e => e.answer));
		Assert.Equal(new[] { false, true, false, false }, session.problemEvents.Select(e => e.isCorrect));
		// About one headset event a second over the 60 s game.
		Assert.InRange(session.thinkGearEvents.Length, 58, 60);
		Assert.Equal(2, session.thinkGearEvents[1].eventTime, 0.2);
		// Demo mode makes a new attention value each second.
		Assert.True(session.thinkGearEvents.Select(e => e.attention).Distinct().Count() > 1);
	}

	[Fact]
	public void QuestionGameEndsAfterTheSetNumberOfProblemsOfTheEnabledOperators()
	{
		UserStatus.gameType = UserStatus.GameTypes.Questions;
		UserStatus.problems = 4;
		UserStatus.enableAdd = UserStatus.enableMultiply = false;
		Open("Game");
		WaitFor("[Connect]");
		Step("click Demo mode");
		Step("click Connect");
		Step("click Start");
		// A game that ends on a question count draws no timer after the countdown.
		Assert.DoesNotContain("Time", Wait(3.5f));

		OperationDisplay display = Find<OperationDisplay>("Game");
		for (int i = 0; i < 4; i++) {
			Wait(0.3f);
			int answer;
			// With add and multiply off, each problem is subtraction or division.
			if (display.@operator == ProblemEvent.Operands.Subtract) {
				answer = display.operand1 - display.operand2;
				Assert.True(answer > 0);
			} else {
				Assert.Equal(ProblemEvent.Operands.Divide, display.@operator);
				Assert.Equal(0, display.operand1 % display.operand2);
				answer = display.operand1 / display.operand2;
			}
			foreach (char digit in answer.ToString()) Step("key " + digit);
			WaitFor("sound: correct");
		}
		WaitFor("Finished!", 1);
		Frame();
		Assert.Equal(4, Find<TrainerDatabase>("DataLogger").GetSession(1).numCorrect);
	}
}
