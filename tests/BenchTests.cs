/*
 * Runs the card-table test bench scene and several helper classes through the simulated engine,
 * driving them only by pressing objects' methods by name and by stepping time with Host.Run or
 * Engine.Tick. BenchTests builds the testmain scene afresh in each test through Bench, then deals,
 * judges and checks the texts, colours and timings each seat shows. HelperTests calls the helpers
 * directly with no bench scene loaded. Its Dispose puts the scene registrations back, because one
 * of its tests replaces the build list and the scene builder. Engine, Time, Application and
 * GameInfo keep static, shared state, so each test resets or restores what it changes.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Helper;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>O1: the rules test bench, loaded as a scene and used through its objects' methods, as the example presses them.</summary>
public class BenchTests : IDisposable
{
	/// <summary>
	/// The panel colours are compared with exact equality, so all three carry the same alpha of 112
	/// that the scene is expected to set.
	/// </summary>
	static readonly Color Normal = new Color32(165, 173, 255, 112);
	static readonly Color Blue = new Color32(0, 0, 255, 112);
	static readonly Color Red = new Color32(255, 0, 0, 112);

	/// <summary>
	/// Resources.root is pointed at the build output so the scene's text assets load. The tenth of
	/// a second of frames lets the scene's objects start before the test fetches the testmain
	/// component.
	/// </summary>
	static testmain Bench()
	{
		Engine.Reset();
		Resources.root = Path.Combine(AppContext.BaseDirectory, "Resources");
		Scenes.Register();
		Engine.LoadSceneNow("testmain");
		Host.Run(0.1f, null, false);
		return GameObject.Find("testmain").GetComponent<testmain>();
	}

	/// <summary>
	/// This gives one view's text for each seat, in seat order, so a whole row of seats can be
	/// compared with one array.
	/// </summary>
	static string[] Texts(testmain main, Func<testplayer, Text> text) { return main.player.Select(p => text(p).text).ToArray(); }

	public void Dispose() { Engine.Reset(); }

	[Fact]
	public void DealDrawAThirdJudgeShowsWinsPlacesAndPayoutOrder()
	{
		testmain main = Bench();
		Assert.Equal(8, main.player.Length);

		// draw2 shuffles and deals the next two cards to every seat; draw3to goes on from where the deal stopped.
		Host.Press("testmain", "draw2");
		int[] deck = main.deck;
		// The check assumes a shuffled deck practically never equals the ordered full set.
		Assert.NotEqual(CardDefine.CardInt.getFullSet(), deck);
		// Seat i holds cards 2i and 2i+1 of the deck, with an empty third slot; for example, seat
		// 3 holds deck[6] and deck[7].
		for (int i = 0; i < 8; i++) Assert.Equal(new[] { deck[2 * i], deck[2 * i + 1], 0 }, main.player[i].cards);
		Host.Press("testmain", "draw3to", "2");
		// The deal used deck[0] to deck[15], so the third card for seat 2 is deck[16].
		Assert.Equal(deck[16], main.player[2].cards[2]);

		// Known hands. Seat 0 deals (5+2 = 7). 1: auto 8. 2: 1+2, then a 5: 8 of three cards. 3: 7 with an ace.
		// 4: 0. 5: 7 with a higher ace, and caught. 6: 4. 7: 7 with a 9 high.
		main.deck = new[] { 54, 21, 34, 51, 13, 22, 64, 11, 102, 133, 62, 12, 72, 73, 81, 91, 53 };
		// Without a shuffle, the deal follows the deck set just above, so the hands are the known
		// ones described.
		Host.Press("testmain", "draw2NoShuffle");
		Host.Press("testmain", "draw3to", "2");
		Host.Press("player5", "catchMe", "true");
		Host.Press("testmain", "judge");
		// The judge time is kept so that the colour changes below can be timed from it.
		float judged = Time.time;

		Assert.Equal("hearts 1\ndiamonds 2\nhearts 5\n", main.player[2].cardView.text);
		Assert.Equal("8", main.player[2].sumView.text);
		Assert.Equal("AUTO", main.player[1].autoView.text);
		Assert.Equal(Color.green, main.player[5].cardView.color);
		Assert.Equal(new[] { "-", "WIN", "WIN", "WIN", "-", "WIN", "-", "WIN" }, Texts(main, p => p.winView));
		// Payout order 1, 5 (caught), 3, 7, 0, 6, 4, 2 (three cards): winners take places in it, the others -99.
		Assert.Equal(new[] { "-99", "0", "4", "2", "-99", "1", "-99", "3" }, Texts(main, p => p.winPlaceView));

		// Losers turn red at once; winners turn blue one second apart, in payout order.
		var blue = new List<(int seat, float at)>();
		// The condition is checked after each frame. It records the first moment each seat turns
		// blue, relative to the judge, and ends the run once all five winners are blue.
		Host.Run(6f, () =>
		{
			for (int i = 0; i < 8; i++)
				if (main.player[i].playerPanel.color == Blue && !blue.Any(b => b.seat == i)) blue.Add((i, Time.time - judged));
			return blue.Count == 5;
		}, false);
		Assert.Equal(new[] { 1, 5, 3, 7, 2 }, blue.Select(b => b.seat));
		// The k-th winner turns blue about k+1 seconds after judging, so the first turns blue near
		// 1 s and the fifth near 5 s, inside the 6 s run.
		for (int k = 0; k < 5; k++) Assert.InRange(blue[k].at, k + 0.99f, k + 1.1f);
		Assert.Equal(new[] { Red, Red, Red }, new[] { 0, 4, 6 }.Select(i => main.player[i].playerPanel.color));

		// judge_old ranks the players among themselves: 1 + how many players beat each; the dealer is 0.
		Host.Press("testmain", "judge_old");
		Assert.Equal(new[] { "0", "1", "2", "4", "7", "3", "6", "5" }, Texts(main, p => p.winPlaceView));

		// A new deal resets the seats and cancels the colours still pending from the last judge.
		Host.Press("testmain", "judge");
		// Dealing right after judging means that no colour scheduled by the judge may appear
		// during the next 6 s.
		Host.Press("testmain", "draw2");
		Host.Run(6f, null, false);
		Assert.All(main.player, p => Assert.Equal(Normal, p.playerPanel.color));
		Assert.All(main.player, p => Assert.Equal("-", p.winView.text));
	}

	[Fact]
	public void MoneyTestShowsGroupedAndShortForms()
	{
		CultureInfo culture = CultureInfo.CurrentCulture;
		// The invariant culture fixes the group separator as a comma and the decimal point as a
		// dot, so the expected strings do not depend on the machine.
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		try
		{
			Bench();
			moneytest money = GameObject.Find("moneytest").GetComponent<moneytest>();
			// Select is lazy, so each press runs only when Assert.Equal enumerates shown, one
			// number after another and in order.
			var shown = new[] { "1234567890", "2345678", "150000", "99999", "-2500000" }.Select(n =>
			{
				Host.Press("moneytest", "setNumber", n);
				return money.num.text + " " + money.numL.text;
			});
			// 99,999 keeps its grouped form while 150,000 becomes 1.50L, and the negative value is
			// not shortened.
			Assert.Equal(new[] { "1,234,567,890 1.23B", "2,345,678 2.35M", "150,000 1.50L", "99,999 99,999", "-2,500,000 -2,500,000" }, shown);

			// An empty slider range flips its direction.
			Assert.Equal(Slider.Direction.LeftToRight, money.slider.direction);
			// The direction is read only after a frame has run, so the scene notices the empty
			// range during its update and not in the setter.
			money.slider.maxValue = money.slider.minValue;
			Host.Run(0.1f, null, false);
			Assert.Equal(Slider.Direction.RightToLeft, money.slider.direction);
		}
		finally { CultureInfo.CurrentCulture = culture; }
	}

	[Fact]
	public void TestAnimatorHandsTheCardToTheDragAndReplaysWhenItIsBack()
	{
		Bench();
		DragMover card = GameObject.Find("card").GetComponent<DragMover>();
		Animator ani = GameObject.Find("TestAnimator").GetComponent<Animator>();
		Host.Press("TestAnimator", "showUp");
		Assert.False(card.on);
		// Host.Run returns whether the condition held before the time ran out, which is what the
		// Assert.True wrappers rely on.
		Assert.True(Host.Run(2f, () => card.on, false));
		Assert.NotNull(card.onMovedToStart);

		// Setting both the position and the drag offset to (3, 4, 0) makes the drag end look like
		// a real drag away from the start.
		card.transform.position = new Vector3(3, 4, 0);
		card.deltaPos = new Vector3(3, 4, 0);
		Host.Press("card", "CallDragEnd");
		Assert.True(Host.Run(2f, () => !card.on, false));
		Assert.Equal(Vector3.zero, card.transform.position);
		Assert.Equal("testcardani", ani.lastState);
		Assert.True(Host.Run(2f, () => card.on, false));
	}
}

/// <summary>O2: the helpers no scene calls yet, on the engine stand-in.</summary>
public class HelperTests : IDisposable
{
	public void Dispose()
	{
		// Scenes are registered again because AutoFadeFadesOut… replaces Engine.BuildScenes and
		// Engine.SceneBuilder, and later tests need the bench scenes.
		Engine.Reset();
		Scenes.Register();
	}

	[Fact]
	public void AutoFadeFadesOutChangesSceneFadesInAndIgnoresCallsMeanwhile()
	{
		Engine.Reset();
		Engine.BuildScenes = new[] { "First", "Second" };
		Engine.SceneBuilder = name => new GameObject("in " + name);
		Engine.LoadSceneNow("First");
		new GameObject("Fader").AddComponent<AutoFade>();
		new GameObject("Fader2").AddComponent<AutoFade>();
		Host.Run(0.1f, null, false);
		// Only one AutoFade survives, so the second instance is removed within the first frame.
		Assert.Null(GameObject.Find("Fader2"));

		float start = Time.time;
		AutoFade.LoadLevel("Second", 0.5f, 0.5f, Color.black);
		Assert.True(AutoFade.IsFading);
		Assert.True(Host.Run(2f, () => Engine.CurrentScene == "Second", false));
		// The scene changes once the 0.5 s fade-out is over, and the Fader object survives the
		// change.
		Assert.InRange(Time.time - start, 0.49f, 0.6f);
		Assert.NotNull(GameObject.Find("in Second"));
		Assert.Null(GameObject.Find("in First"));
		Assert.NotNull(GameObject.Find("Fader"));

		// This call comes during the 0.5 s fade-in, so it is ignored. The fade ends at about 1.0 s
		// after start instead of being stretched by another 0.1 + 0.1 s, and the scene stays
		// Second.
		AutoFade.LoadLevel(0, 0.1f, 0.1f, Color.black);
		Assert.True(AutoFade.IsFading);
		Assert.True(Host.Run(2f, () => !AutoFade.IsFading, false));
		Assert.InRange(Time.time - start, 0.99f, 1.15f);
		Assert.Equal("Second", Engine.CurrentScene);

		// By build index, once the last fade is over.
		AutoFade.LoadLevel(0, 0.1f, 0.1f, Color.black);
		Assert.True(Host.Run(2f, () => !AutoFade.IsFading, false));
		Assert.Equal("First", Engine.CurrentScene);
	}

	[Fact]
	public void MoverEasesTheTargetToItsEndAndReportsOnce()
	{
		Engine.Reset();
		GameObject target = new GameObject("target");
		int done = 0;
		// With cubic-in easing, after 0.5 s of 1 s the eased fraction is 0.5³ = 0.125, so x and y
		// reach 1 and 2, while z already reads its target of 3.
		Mover.attach(target, Mover.NewAction(Vector3.zero, new Vector3(8, 16, 3), 1f, EASING.CUBICIN, () => done++));
		Engine.Tick(0.25f);
		Engine.Tick(0.25f);
		Assert.Equal(new Vector3(1, 2, 3), target.transform.position);
		Assert.Equal(0, done);
		// These ticks run to 1.35 s, past the 1 s duration. The target ends exactly at its end
		// point, and the callback fires only once.
		Engine.Tick(0.6f);
		Engine.Tick(0.5f);
		Assert.Equal(new Vector3(8, 16, 3), target.transform.position);
		Assert.Equal(1, done);
	}

	static readonly EaseAction.EasingType[] Types = (EaseAction.EasingType[])Enum.GetValues(typeof(EaseAction.EasingType));

	[Fact]
	public void EveryEaseRunsFromStartToTargetAndOutInMeetsHalfway()
	{
		foreach (EaseAction.EasingType type in Types)
		{
			// Every type starts at 10 when t = 0 and ends at 30 when t = d. The OutIn types also
			// pass the midpoint, 20, at half time.
			Assert.InRange(EaseAction.GetValue(10, 30, 0, 4, type), 9.98f, 10.02f);
			Assert.InRange(EaseAction.GetValue(10, 30, 4, 4, type), 29.999f, 30.001f);
			if (type.ToString().EndsWith("OutIn")) Assert.InRange(EaseAction.GetValue(10, 30, 2, 4, type), 19.99f, 20.01f);
		}
		// Linear at a quarter of the time gives 10 + 20 × 0.25 = 15, and an undefined type gives
		// 0.
		Assert.Equal(15f, EaseAction.GetValue(10, 30, 1, 4, EaseAction.EasingType.Linear));
		Assert.Equal(0f, EaseAction.GetValue(10, 30, 1, 4, (EaseAction.EasingType)99));
		// At half of the time, x and y are halfway from (0, 0) to (10, −4), and z comes out as 0.
		Assert.Equal(new Vector3(5, -2, 0), EaseAction.GetPositionFor2D(new Vector3(0, 0, 7), new Vector3(10, -4, 9), 1, 2));
	}

	[Fact]
	public void InEasesStartSlowOutEasesStartFastAndBackAndBounceOvershoot()
	{
		// At a quarter of the time: In below the straight line, Out above it, InOut below.
		foreach (string family in new[] { "Expo", "Circular", "Quad", "Sine", "Cubic", "Quartic", "Quintic", "Bounce", "Back" })
		{
			Func<string, float> at = kind => EaseAction.GetValue(0, 1, 0.25f, 1, Enum.Parse<EaseAction.EasingType>(family + kind));
			Assert.True(at("In") < 0.25f, family + "In");
			Assert.True(at("Out") > 0.25f, family + "Out");
			Assert.True(at("InOut") < 0.25f, family + "InOut");
		}
		// BackIn dips below the start, to about −0.0877, at half time, and BackOut overshoots past
		// 1, to about 1.080, at 0.7.
		Assert.InRange(EaseAction.BackIn(0, 1, 0.5f, 1), -0.088f, -0.087f);
		Assert.InRange(EaseAction.BackOut(0, 1, 0.7f, 1), 1.08f, 1.081f);
		// 0.3025 is 7.5625 × 0.2², the first arc of the usual bounce curve. 0.5454546 is 1.5/2.75,
		// where the second arc bottoms out at 0.75.
		Assert.InRange(EaseAction.BounceOut(0, 1, 0.2f, 1), 0.3024f, 0.3026f);
		Assert.InRange(EaseAction.BounceOut(0, 1, 0.5454546f, 1), 0.7499f, 0.7501f);
	}

	[Fact]
	public void FileUtilWritesBesideTheDataFolderAndReadsTheFirstLine()
	{
		string saved = Application.dataPath;
		string dir = Directory.CreateTempSubdirectory("fileutil").FullName;
		try
		{
			// The file is expected beside the Data folder, in its parent dir. dataPath is static,
			// so it is restored in finally.
			Application.dataPath = dir + "/Data";
			// A missing file reads as an empty string, an empty file reads as null, and otherwise
			// only the first line comes back.
			Assert.Equal("", FileUtil.readStringFromFile("note.txt"));
			FileUtil.writeStringToFile("first line\nsecond line", "note.txt");
			Assert.True(File.Exists(Path.Combine(dir, "note.txt")));
			Assert.Equal("first line", FileUtil.readStringFromFile("note.txt"));
			FileUtil.writeStringToFile("new", "note.txt");
			Assert.Equal("new", FileUtil.readStringFromFile("note.txt"));
			File.WriteAllText(Path.Combine(dir, "empty.txt"), "");
			Assert.Null(FileUtil.readStringFromFile("empty.txt"));
		}
		finally
		{
			Application.dataPath = saved;
			Directory.Delete(dir, true);
		}
	}

	[Fact]
	public void SIntKeepsItsValueScrambledAndAdds()
	{
		SInt s = new SInt();
		Assert.Equal(0, s.get());
		s.set(1);
		// The stored form differs from the value, yet every value, int.MinValue and int.MaxValue
		// included, comes back unchanged through set/get and encode/decode.
		Assert.Equal(0x55555557, s.getEncoded());
		foreach (int v in new[] { 0, 1, -1, 1000, int.MaxValue, int.MinValue })
		{
			s.set(v);
			Assert.Equal(v, s.get());
			Assert.Equal(SInt.encode(v), s.getEncoded());
			Assert.Equal(v, SInt.decode(SInt.encode(v)));
		}
		Assert.NotEqual(1000, SInt.encode(1000));
		s.set(40);
		// add works on the held value: 40 + 2 = 42, then 42 − 50 = −8.
		s.add(2);
		Assert.Equal(42, s.get());
		s.add(-50);
		Assert.Equal(-8, s.get());
	}

	[Fact]
	public void GameInfoInitStartsAFreshGame()
	{
		// GameInfo's state is static and shared across tests, so the fields are first dirtied to
		// prove that Init resets each one.
		GameInfo.gameState = GameInfo.GameState.Play;
		GameInfo.isPause = true;
		GameInfo.isEnd = true;
		GameInfo.Init();
		Assert.Equal(GameInfo.GameState.None, GameInfo.gameState);
		Assert.False(GameInfo.isPause);
		Assert.False(GameInfo.isEnd);
	}
}
