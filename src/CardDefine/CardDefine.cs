using UnityEngine;
using System.Collections.Generic; //리스트 쓸라고

namespace CardDefine
{
    public class Converter
    {
        public static int getCardIntFromServerdata(string shapeSingle, int cardnum)
        {
            if (shapeSingle == null)
            {
                return 0;
            }
            Shape shapeInt = 0;
            if (ShapeSingle.spade.ToString() == shapeSingle)
            {
                shapeInt = Shape.spades;
            }
            if (ShapeSingle.heart.ToString() == shapeSingle)
            {
                shapeInt = Shape.hearts;
            }
            if (ShapeSingle.diamond.ToString() == shapeSingle)
            {
                shapeInt = Shape.diamonds;
            }
            if (ShapeSingle.club.ToString() == shapeSingle)
            {
                shapeInt = Shape.clubs;
            }
            return CardInt.encode(CardInt.intToValue(cardnum), shapeInt);
        }
    }

    public class CardInt
    {
        private int encodedNum;

        private CardInt(int intNum)
        {
            this.encodedNum = intNum;
        }

        /// <summary>
        /// 정수형 카드값을 클래스 개체로 만든다.
        /// </summary>
        /// <param name="intNum"></param>
        /// <returns></returns>
        public static CardInt get(int intNum)
        {
            return new CardInt(intNum);
        }

        /// <summary>
        /// 번호 
        /// </summary>
        /// <returns></returns>
        public Number number()
        {
            return ToValue(encodedNum);
        }

        public Shape shape()
        {
            return ToShape(encodedNum);
        }
        /// <summary>
        /// 카드의 값을 인코딩한다. (실제 카드처럼)
        /// 카드패를 만들때는 enum형식으로 조합하므로 쓰지 않을것. encoding이 필요하면 이것으로
        /// </summary>
        /// <param name="value">카드의 숫자</param>
        /// <param name="shape">카드의 모양</param>
        /// <returns>카드의 인코딩값</returns>
        public static int encode(Number value, Shape shape)
        {
            return ((int)value * 10) + (int)shape;
        }

        public static Number intToValue(int numberValue)
        {
            return (Number)numberValue;
        }

        public static Shape intToShape(int shapeValue)
        {
            return (Shape)shapeValue;
        }

        public static void CardIntToValueAndShape(int cardint, out Number numberValue, out Shape shapeValue)
        {
            int number = cardint / 10;
            int shape = cardint - (number * 10);

            numberValue = intToValue(number);
            shapeValue = intToShape(shape);
        }

        public static Number ToValue(int cardint)
        {
            int number = cardint / 10;
            return intToValue(number);
        }

        public static Shape ToShape(int cardint)
        {
            int number = cardint / 10;
            int shape = cardint - (number * 10);
            
            return intToShape(shape);
        }

        public static int[] getFullSet()
        {
            // 카드번호를 52장을 정수형으로 만들어 리턴한다.
            int[] cardintSet = new int[52];
            int index = 0;
            for (int i = 1; i <= 13; i++)
            {
                for (int j = 1; j <= 4; j++)
                {
                    cardintSet[index++] = (i * 10) + j;
                }
            }
            return cardintSet;
        }

        public static void shuffle(int[] deck)
        {
            // 인수로 정수형 배열을 받아 셔플한 결과를 리턴한다.
            System.Random random = new System.Random();
            for (int i = 0; i < deck.Length; i++)
            {
                int j = random.Next(i, deck.Length);
                int temp = deck[i];
                deck[i] = deck[j];
                deck[j] = temp;
            }
        }

        public static int getHighest(int[] FromHand, bool aceIsHigh)
        {
            // 하이카드 겨루기. 
            int[] hand = new int[FromHand.Length];
            for (int j = 0; j < FromHand.Length; j++)
            {
                hand[j] = FromHand[j];
            }         
			
            int high = 0;
            for (int i = 0; i < hand.Length; i++)
            {
                if (aceIsHigh)
                {
                    if (hand[i] > 0 && hand[i] < 15) { hand[i] += 200; }
                }
                if (hand[i] > high) { high = hand[i]; }
            }
            return high;
        }

		/// <summary>
		/// 오토인지 알려주기
		/// </summary>
		public static bool isAuto (int[] FromHand) {
			
			int sumSKM = getSumSKM (FromHand);

			if (FromHand.Length == 3 && FromHand [2] != 0) {
				//오토아님. 
				return false;					
			} else if (FromHand.Length == 3) {
				if (sumSKM == 8 || sumSKM == 9) {
					//세장 오토맞음.
					return true;					
				}
				//세장 오토아님.
				return false;					
			} else {
				if (sumSKM == 8 || sumSKM == 9) {
					//투장,단장오토.
					return true;
				}
				// 투장,단장 오토아님.
				return false;
			}
		}

        /// <summary>
        /// 배율 가져오기.
        /// </summary>
        /// <param name="FromHand"></param>
        /// <returns></returns>
        public static int getMultiplier(int[] FromHand)
        {
            bool bAllsameShape = false;
            Shape shape1 = ToShape(FromHand[0]);
            Shape shape2 = ToShape(FromHand[1]);


            bAllsameShape = (shape1 == shape2);

            if (FromHand.Length == 2)
            {
                return bAllsameShape ? 2 : 1;
            }
            else if (FromHand.Length == 3)
            {
                if (bAllsameShape && FromHand[2] == 0)
                {
                    return 2;
                }
                else if (bAllsameShape && shape1 == ToShape(FromHand[2]))
                {
                    return 3;
                }
                else if ((ToValue(FromHand[0]) == ToValue(FromHand[1])) && (ToValue(FromHand[0]) == ToValue(FromHand[2])))
                {
                    return 5;
                }
            }

            return 1;
        }

        public static bool isThreeSame(int[] FromHand)
        {
            if (FromHand.Length < 3 || FromHand[2] == 0)
            {
                return false;
            }

            return
                (FromHand[0] / 10 == FromHand[1] / 10)
                &&
                (FromHand[1] / 10 == FromHand[2] / 10);
        }

        public static int getSumSKM(int[] FromHand)
        {
            // 단장, 투장, 세장 합계. 
            int[] originSKM = new int[FromHand.Length];
            for (int i = 0; i < FromHand.Length; i++)
            {
                originSKM[i] = FromHand[i] / 10;
            }
            int retSum = 0;
            // SKM 생성.
            for (int i = 0; i < originSKM.Length; i++)
            {
                if (originSKM[i] < 10)
                {                    
                    retSum += originSKM[i];
                }
            }
            if (retSum >= 20)
            {
                retSum -= 20;
            }
            if (retSum >= 10)
            {
                retSum -= 10;
            }
            return retSum;

        }

        /// <summary>
        /// 장수 가져오기.
        /// </summary>
        /// <param name="FromHand"></param>
        /// <returns></returns>
        public static int getRealCardCount(int[] FromHand) {
            // 카드 갯수.
            int retCount = 0;
            foreach (int each in FromHand)
            {
                if (0 != each)
                {
                    retCount++;
                }
            }

			return retCount;
		}

		#region for backup
		
        /// <summary>
        /// 승자가 누군지 알려줌. 비교할 카드가 3개보다 작은거여야 유효함. (세장보다 큰 숫자도 못쓰고 null이들어가는 숫자도 유효하지 않다.)
        /// </summary>
        /// <param name="p1"></param>
        /// <param name="p2"></param>
        /// <returns></returns>
        public static bool winner(int[] p1, int[] p2)
        {
            // p1이 승리하면 true 리턴, p2가 승리하면 false 리턴.
            // p1 == p2 면?? 일단은 false 리턴
            bool p1Auto = isAuto(p1);
            bool p2Auto = isAuto(p2);
            if (p1Auto && !p2Auto) { return true; }
            if (!p1Auto && p2Auto) { return false; }

            // 승자가 여기서 결정되지 않으면 오토가 없다는 것.
            bool p1Three = isThreeSame(p1);
            bool p2Three = isThreeSame(p2);
            if (p1Three && !p2Three && !p2Auto) { return true; }
            if (!p1Three && p2Three && !p1Auto) { return false; }
            else if (p1Three && p2Three) {
                return getHighest(p1, true) > getHighest(p2, true) ? true : false;
            }

            // 여기서 부터는 세장 같은건 없으므로 투장, 단장이나 마찬가지임.
            int p1SumSKM = getSumSKM(p1);
            int p2SumSKM = getSumSKM(p2);
            if (p1SumSKM > p2SumSKM) { return true; }
            else if (p1SumSKM < p2SumSKM) { return false; }

            // 위에껀 다 비겼을때
            int p1RealCardCount = getRealCardCount(p1);
            int p2RealCardCount = getRealCardCount(p2);

            if (p1RealCardCount < p2RealCardCount) { return true; }
            else if (p1RealCardCount > p2RealCardCount) { return false; }
            else {
                return getHighest(p1, true) > getHighest(p2, true) ? true : false;
            }
        }

        public class WinnerCards
        {
            public int originalIndex;
            public int[] cards;
            public bool catchWin;

        }

        /// <summary>
        /// 승자가 누군지 알려줌. 비교할 카드가 3개보다 작은거여야 유효함. (세장보다 큰 숫자도 못쓰고 null이들어가는 숫자도 유효하지 않다.)
        /// </summary>
        /// <param name="p1"></param>
        /// <param name="p2"></param>
        /// <returns></returns>
        public static int moneyWinCompare(WinnerCards p1, WinnerCards p2)
        {
            // 첫번째 Player가 승리하면 -1 리턴, 두번째 Player가 승리하면 1 리턴.
            bool p1Auto = isAuto(p1.cards);
            bool p2Auto = isAuto(p2.cards);
            if (p1Auto && !p2Auto) { return -1; }
            if (!p1Auto && p2Auto) { return 1; }

            // 잡은놈 1차적으로 이김
            if (!p1Auto && !p2Auto)
            {
                if (p1.catchWin && !p2.catchWin)
                {
                    return -1;
                }
                if (!p1.catchWin && p2.catchWin)
                {
                    return 1;
                }
            }

            // 마지막 진 놈이 이김.(20170318 까지 숙의 내용.)
            int p1RealCardCount = getRealCardCount(p1.cards);
            int p2RealCardCount = getRealCardCount(p2.cards);

            if (p1RealCardCount < p2RealCardCount) { return -1; }
            else if (p1RealCardCount > p2RealCardCount) { return 1; }
            else
            {

                // (여기서는 잡을 수 있는 기회가 한계치에 닿을때까지 계속 베팅이 가능하다는 케이스 이므로)
                // 카드합이 더 높은 놈 순으로 정렬
                int p1Val = getSumSKM(p1.cards);
                int p2Val = getSumSKM(p2.cards);
                if (p1Val > p2Val) { return -1; }
                else if (p1Val < p2Val) { return 1; }

                // 여기까지 왔으면 하이카드 겨루기.(합이 같으면 8 9가 9 12보다 낮다고 보고 하이카드겨루기. 7카드범위가 넘어갔으니까.)
                int p1High = getHighest(p1.cards, true);
                int p2High = getHighest(p2.cards, true);
                return p1High > p2High ? -1 : (p1High < p2High ? 1 : 0);

            }
        }

        /// <summary>
        /// 돈배당(최종승자)을 받을 순서를 리턴한다.
        /// </summary>
        /// <param name="playerCards"></param>
        /// <param name="catchWinnerIndex">잡마크 표시한곳 얘가 1차적으로 이김.</param>
        /// <returns></returns>
        public static int[] WinMoneyOrder(List<int[]> playerCards, List<int> catchWinnerIndex)
        {
            List<WinnerCards> pc = new List<WinnerCards>();

            // 원본의 인덱스를 이용해 정리하기 위해.
            for (int i = 0; i < playerCards.Count; i++)
            {
                WinnerCards newWc = new WinnerCards();
                newWc.originalIndex = i;
                newWc.cards = playerCards[i];
                newWc.catchWin = catchWinnerIndex.Contains(i);
                pc.Add(newWc);
            }

            // 이긴순으로 다시정렬 해준다.
            pc.Sort(moneyWinCompare);

            // 원본의 인덱스를 이용해 정리하기.
            int[] ret = new int[playerCards.Count];
            for (int i = 0; i < ret.Length; i++)
            {
                ret[i] = pc[i].originalIndex;
            }

            return ret;
        }
        #endregion for backup
    }
}
