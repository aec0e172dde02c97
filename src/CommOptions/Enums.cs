/*
 * Shared phase and lobby enums. ServerPhase declares the round steps from readiness through
 * EndRound, and ConnectionMode fixes its values at 0 to 3 explicitly.
 */
namespace CommOptions
{
	public enum LockingPhase
	{
		LOCK,ON_THIRD_CARD_WAIT
	}

	public enum ServerPhase
	{
		WaitForPlayersReady, ChosingDealer, WaitForPlayersBet, Drawing, WaitForDealerCatch, WaitForPlayersHit, EndRound
	}

	public enum PlayPhase
	{
		Preparing, waitingForNextRound, waitingForPhase1End, WaitingForStart
	}

	public enum ConnectionMode
	{
		OpenPublic=0, InvitePublic=1, OpenPrivate=2, InvitePrivate=3 
	}
}
