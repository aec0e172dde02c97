/*
 * Checks the card helpers against fixed hands: converting server suit names and values into card
 * ints, the hand sum, the auto rule, payout multipliers, head-to-head ranking and a table's payout
 * order. Each hand is an int array in which 0 marks an empty third slot.
 */
using System.Collections.Generic;
using CardDefine;
using Xunit;

public class CardRulesTests
{
	// A card is value * 10 + suit: spade 4, heart 3, diamond 2, club 1.
	[Fact]
	public void ServerCardsConvertToCardInts()
	{
		// Ace of spades is 1 * 10 + 4 = 14; a null suit yields 0, the empty-slot value.
		Assert.Equal(14, Converter.getCardIntFromServerdata("spade", 1));
		Assert.Equal(131, Converter.getCardIntFromServerdata("club", 13));
		Assert.Equal(0, Converter.getCardIntFromServerdata(null, 5));
		Assert.Equal(Number.queen, CardInt.ToValue(122));
		Assert.Equal(Shape.diamonds, CardInt.ToShape(122));
	}

	[Fact]
	public void SumCountsFaceCardsAsZeroAndKeepsTheLastDigit()
	{
		// Only the last digit counts: 10 + 5 = 15 gives 5, and 9 + 8 + 7 = 24 gives 4.
		Assert.Equal(5, CardInt.getSumSKM(new[] { 104, 54 }));
		Assert.Equal(4, CardInt.getSumSKM(new[] { 94, 84, 71 }));
		Assert.Equal(0, CardInt.getSumSKM(new[] { 111, 123, 132 }));
	}

	[Fact]
	public void AutoIsEightOrNineFromTheFirstTwoCards()
	{
		Assert.True(CardInt.isAuto(new[] { 44, 41 }));
		Assert.True(CardInt.isAuto(new[] { 34, 61, 0 }));
		// The first two cards make 3 + 5 = 8, yet a real third card rules out auto.
		Assert.False(CardInt.isAuto(new[] { 34, 51, 11 }));
		Assert.False(CardInt.isAuto(new[] { 34, 31 }));
	}

	[Fact]
	public void MultiplierRewardsSameSuitAndThreeOfAKind()
	{
		Assert.Equal(2, CardInt.getMultiplier(new[] { 24, 64 }));
		Assert.Equal(1, CardInt.getMultiplier(new[] { 24, 63 }));
		Assert.Equal(2, CardInt.getMultiplier(new[] { 24, 64, 0 }));
		Assert.Equal(3, CardInt.getMultiplier(new[] { 24, 64, 94 }));
		Assert.Equal(5, CardInt.getMultiplier(new[] { 74, 72, 71 }));
		Assert.Equal(1, CardInt.getMultiplier(new[] { 74, 72, 81 }));
	}

	[Fact]
	public void WinnerRanksAutoThenThreeOfAKindThenSumThenFewerCardsThenHighCard()
	{
		Assert.True(CardInt.winner(new[] { 44, 51, 0 }, new[] { 74, 72, 71 }));
		Assert.True(CardInt.winner(new[] { 74, 72, 71 }, new[] { 34, 31, 21 }));
		Assert.False(CardInt.winner(new[] { 34, 31, 21 }, new[] { 14, 71, 0 }));
		// Both hands sum to 6 (3 + 3 against 2 + 3 + 1), so the two-card hand wins.
		Assert.True(CardInt.winner(new[] { 34, 31, 0 }, new[] { 24, 31, 11 }));
		Assert.True(CardInt.winner(new[] { 14, 51, 0 }, new[] { 53, 12, 0 }));
	}

	[Fact]
	public void WinMoneyOrderPutsAutoFirstThenCatchWinnersThenFewerCards()
	{
		var hands = new List<int[]> { new[] { 34, 31, 21 }, new[] { 44, 51, 0 }, new[] { 21, 23, 0 }, new[] { 61, 71, 81 } };
		Assert.Equal(new[] { 1, 3, 2, 0 }, CardInt.WinMoneyOrder(hands, new List<int> { 3 }));
		Assert.Equal(new[] { 1, 2, 0, 3 }, CardInt.WinMoneyOrder(hands, new List<int>()));
	}
}
