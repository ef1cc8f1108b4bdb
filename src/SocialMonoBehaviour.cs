/*
 * Hosts the coroutines for the static Social class. Try checks for a connection before it runs a
 * callback, and raises OnConnectionCheckFail instead when the check fails. GetFriendIds gathers
 * friend ids from every signed-in network and waits a bounded time for their callbacks.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using System;

public class SocialMonoBehaviour : MonoBehaviour
{
	public static event Action OnConnectionCheckFail = ()=>{};


	public void Try(Action callback)
	{
		// Stopping all coroutines first means a new Try cancels any pending connection check and
		// any running C_GetFriendIds.
		StopAllCoroutines();
		StartCoroutine (C_ConnectionChecker(callback));
	}

	public void GetFriendIds(ISocialGameNetwork[] networks, Action<string[]> callback)
	{
		StartCoroutine(C_GetFriendIds(networks, callback));
	}

	public void PingOnline() {
	}

	private IEnumerator C_PingOnline()
	{
		yield return null;
	}
		
	private IEnumerator C_GetFriendIds(ISocialGameNetwork[] networks, Action<string[]> callback)
	{
		List<string> friendsIds = new List<string>();
			float time = Time.time;
		 int counter = 0;
		int signedIn = 0;

		foreach(var network in networks)
		{
			if(network.IsSignedIn)
			{
				signedIn++;
				network.GetFriendsId(
					(List<string> ids)=>{
						friendsIds.AddRange(ids);
						// Each answering network bumps counter once, and the loop below compares
						// it with the number of signed-in networks.
						counter++;
					});
			}
		}

		// The loop polls every 0.5 s and ends when every signed-in network has answered or 6 s
		// have passed. With two signed in and only one answering, the callback gets that one's ids
		// after about 6 s.
		while(counter != signedIn && Time.time - time < 6)
		{
			yield return new WaitForSeconds(0.5f);
		}

		callback(friendsIds.ToArray());
	}

	private IEnumerator C_ConnectionChecker(Action callback)
	{
		if(Application.internetReachability == NetworkReachability.NotReachable)
		{
			OnConnectionCheckFail();
			yield break;
		}

		float pingingTime = 0;
		float maxPingingTime = 3;
		
		// Elapsed time is accumulated from frame deltas; if it passes 3 s before the ping
		// completes, the check fails.
		Ping ping = new Ping("8.8.8.8");
		
		while (!ping.isDone) 
		{
			pingingTime += Time.deltaTime;
			if(pingingTime > maxPingingTime)
			{
				OnConnectionCheckFail();
				yield break;
			}
			yield return null;
		}

		// Reaching this point means the ping finished within the limit.
		if(pingingTime > maxPingingTime)
			OnConnectionCheckFail();
		else
			callback();
	}
}
