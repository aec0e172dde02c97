/*
 * Message codes, stored as short, for keep-alive, rooms, users, betting, three card deals, dealer
 * choices, results, jackpots and room exit. Every member has an explicit value, so reordering
 * members changes nothing, but changing a number changes the code.
 */
using UnityEngine;

namespace LormeTec
{
    /// <summary>
    /// All values are distinct, and the largest, 3004, fits easily in a short, so each code names
    /// exactly one member.
    /// </summary>
    public enum PROTOCOL : short
    {

        KEEP_ALIVE = 1,
        GAME_START = 3,
        ROOM_REMOVED = 8,

        ENTER_GAME_ROOM_REQ = 9,
		/// <summary>
		/// Numbered 22, apart from the 9 to 14 room requests around it.
		/// </summary>
		ENTER_GAME_ROOM_DONE = 22,
        EXIT_GAME_ROOM_REQ = 13,
        CREATE_GAME_ROOM_REQ = 10,
        SEND_ROOM_MESSAGE_REQ = 11,
        SEND_ALL_MESSAGE_REQ = 12,
        GET_ROOM_LIST = 14,

        USER_LIST = 16,
		USER_INFO= 17,
        WAIT_GAME_USER = 18,

        GAME_OVER = 50,
        ENTER_GAME = 51,

        GET_GAME_ROOM_POSITION = 52,
        GAME_ROOM_POSITION = 53,
        GET_USER_INFO = 54,
        GET_ROOM_INFO = 56,
        USER_INIT = 55,
        USER_INIT_DONE = 57,

        WAIT_GAME_END = 58,
        WAIT_GAME_START = 60,
        WAIT_NEXT_GAME = 62,
        START_NEXT_GAME = 63,


        DEALER_SELECT = 71,
        WAIT_DEALER_BATTING = 72,
        DEALER_BATTING = 73,
        DEALER_BATTING_DONE = 74,

        WAIT_USER_BATTING = 81,
        USER_BATTING = 82,
        USER_BATTING_DONE = 83,



        /// <summary>
        /// The three deals follow WAIT, CALL, card, DONE; the third puts THIRD_CARD 910 before
        /// CALL_THIRD_CARD 911 and adds CHECK_THIRD_CARD.
        /// </summary>
        WAIT_FIRST_CARD = 901,
        CALL_FIRST_CARD = 902,
        FIRST_CARD = 903,
        FIRST_CARD_DONE = 904,
        WAIT_SECOND_CARD = 905,
        CALL_SECOND_CARD = 906,
        SECOND_CARD = 907,
        SECOND_CARD_DONE = 908,
        WAIT_THIRD_CARD = 909,
        THIRD_CARD = 910,
        CALL_THIRD_CARD = 911,
        CHECK_THIRD_CARD = 912,
        THIRD_CARD_DONE = 913,
        ALL_CARD = 914,
        
        /// <summary>
        /// Numbered 99, outside the 9xx deal block it follows.
        /// </summary>
        CARD_DONE = 99,


        WAIT_DEALER_CHOICE = 201,
        DEALER_ONE_MATCHING_CHOICE = 202,
        DEALER_OPEN_CHOICE = 203,
        DEALER_TURN_DONE = 204,
        DEALER_CHOICE = 205,
        DEALER_CHECK_THIRD_CARD = 206,
        DEALER_CALL_THIRD_CARD = 207,
        DEALER_CHOICE_READY = 208,
        DEALER_AUTO = 209,

        /// <summary>
        /// Numbered 301, while the other results run from 101 to 104.
        /// </summary>
        ONE_RESULT = 301,
        RESULT = 101,
        RESULT_DONE = 102,
        GAME_DONE = 103,
        DEALER_RESULT = 104,
        DEALER_RESULT_DONE = 105,
		
		ENTER_NEW_USER_INFO = 500,
        EXIT_USER_INFO = 501,

        REQ_JACKPOT = 401,
        JACKPOT_WINNER = 402,
        JACKPOT_END = 403,
        JACKPOT_REFUSE = 404,
		

		ENTER_PRIVATE_ROOM = 600,
		ENTER_PUBLIC_ROOM = 602,
		CREATE_PRIVATE_ROOM = 601,
		ROOM_UID_INFO = 603,
		ENTER_ROOM_ERROR = 610,

        GET_ROOM_UID = 604,


        CALL_EXIT_ROOM = 3001,
        CANCEL_EXIT_ROOM = 3002,
		EXIT_ROOM_SUCCESS = 3003,

		END = 3004
    }


}//end of namespace
