/*
 * Watches keep-alive packets from the server. Each packet pushes two deadlines forward, and a
 * per-frame coroutine marks the ping display as bad when the first deadline passes. When the
 * second deadline passes, it disconnects through the play manager.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class NetKeeper : MonoBehaviour {
	public PingMark pingmark;

	public PlayManager playManager;
	public RoomComm roomComm;

	float nextKeepTime = 0;
	float endtime = 0;
	bool onKeeptimePassed = false;

	Coroutine work;

	public UnityEngine.UI.Text textt;

	int count = 0;
	public void OnKeepPacket ( )
	{
		count++;

		pingmark.releaseOverride ();
		onKeeptimePassed = false;
		// With the 10 and 20 second settings, a packet at time t flags the link as slow after
		// t+10.5 and disconnects after t+20.
		nextKeepTime = Time.realtimeSinceStartup + CommOptions.ServerDefine.Interval_KeepAlive + 0.5f;
		endtime = Time.realtimeSinceStartup + CommOptions.ServerDefine.WaitTime_KeepAlive;
		if ( null == work )
		{
			StartWork ();
		}
	}

	void Start()
	{
		pingmark.releaseOverride ();
		onKeeptimePassed = false;
		// At start or on resume the first grace period is longer: the slow mark comes after 22
		// seconds and the disconnect after 23.
		endtime = Time.realtimeSinceStartup + CommOptions.ServerDefine.WaitTime_KeepAlive + 3;
		nextKeepTime = endtime - 1;
		if ( null == work )
		{
			StartWork ();
		}
	}

	public void StartWork ( )
	{
		work = StartCoroutine ( keepWork() );
	}
		
	IEnumerator keepWork ()
	{
		while ( Time.realtimeSinceStartup < endtime )
		{
			if ( !onKeeptimePassed && Time.realtimeSinceStartup > nextKeepTime )
			{
				onKeeptimePassed = true;
				// keep-time 넘어서서 이미 keepalive 가 상당히 늦은 것을 알권한..
				pingmark.overridePingState ( 0 );
			}
			yield return new WaitForEndOfFrame ();
		}

		Debug.Log ( "####### keep alive dont alived disconnecting.." );
		work = null;

		if ( null != debugview.view )
			debugview.view.put("****** keep alive 디스커넥트함");
		playManager.disconnect ();
		playManager.onDisconnected ();


	}

	void OnDisable ( )
	{
		base.StopAllCoroutines ();
		work = null;
	}

	void OnApplicationPause ( bool paused )
	{
		// Pausing stops the watch, and resuming resets the deadlines from the current time so the
		// pause itself does not cause a disconnect.
		if ( paused ) {
			base.StopAllCoroutines ();
			work = null;
		} else {
			Start ();
		}
	}
}
