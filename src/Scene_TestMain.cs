/*
 * 규칙 테스트 벤치 씬: testmain 이 카드를 나눠 주는 자리들(0번 자리가 딜러), 숫자 표시 테스트, 카드 애니메이션 테스트.
 * The rules test bench: the seats testmain deals to (seat 0 the dealer), the number display test and the card animation test.
 * The texts, panels and slider the scripts use are blank defaults; only the seats, the animation events and the drag target are made here.
 */
using UnityEngine;
using UnityEngine.UI;

public static class Scene_TestMain
{
	/// <summary>A full table as the room seats it: the dealer and seven players.</summary>
	public const int Seats = 8;

	/// <summary>The length of the card's show-up clip, whose end raises TestAnimator.s.</summary>
	public const float ShowUpLength = 1f;

	public static void Build()
	{
		Transform canvas = Scenes.Add<Canvas>("Canvas", null).transform;

		testmain main = Scenes.Add<testmain>("testmain", canvas);
		main.player = new testplayer[Seats];
		for (int i = 0; i < Seats; i++)
			main.player[i] = Scenes.Add<testplayer>("player" + i, main.transform);

		Scenes.Add<moneytest>("moneytest", canvas);

		// The "start" trigger plays the card clip; the clip ends in the event that hands the card to the drag mover,
		// and e() plays the clip again once the card is dragged back.
		TestAnimator card = Scenes.Add<TestAnimator>("TestAnimator", canvas);
		Animator ani = card.gameObject.AddComponent<Animator>();
		ani.AddEvent("start", "s", ShowUpLength);
		ani.AddEvent("testcardani", "s", ShowUpLength);
		Scenes.Add<DragMover>("card", card.transform);
	}
}
