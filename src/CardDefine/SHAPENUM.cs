/*
 * Suit values rank spades 4 down to clubs 1, under plural and singular names.
 */
namespace CardDefine
{
	public enum Shape
	{
		spades = 4,
		hearts = 3,
		diamonds = 2,
		clubs = 1,
		none = 0
	}

	public enum ShapeSingle
	{
		spade = 4,
		heart = 3,
		diamond = 2,
		club = 1
	}

	public enum Number
	{
		none = 0,
		ace = 1,
		two,
		three,
		four,
		five,
		six,
		seven,
		eight,
		nine,
		ten,
		jack,
		queen,
		king
	}
}
