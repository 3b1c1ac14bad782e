/*
 * Limits rewarded video shows: once ShowRewarded has been called showRewardedVideoCountLock times,
 * IsEnableShow turns off, and CheckTimer turns it back on after waitTimeRewarded has passed in
 * UTC. ShowRewarded does not check IsEnableShow, so callers must check it before showing.
 */
using System;
using UnityEngine;

public class AdsShowController {
	int showRewardedVideoCountLock;
	int currentRewardedVideoCount;

	TimeSpan waitTimeRewarded;

	DateTime needDateTime;

	public AdsShowController(int rewardedCount, TimeSpan timeRw ) {
		this.showRewardedVideoCountLock = rewardedCount;
		this.waitTimeRewarded = timeRw;

		IsEnableShow = true;
	}

	public bool IsEnableShow { get; private set; }

	public void ShowRewarded(  ) {
		// A limit of zero or less turns throttling off. With a limit of 3, the third call locks
		// and resets the counter to 0.
		if (showRewardedVideoCountLock > 0) {
			currentRewardedVideoCount++;
			if (currentRewardedVideoCount >= showRewardedVideoCountLock) {
				IsEnableShow = false;
				needDateTime = DateTime.UtcNow + waitTimeRewarded;
				currentRewardedVideoCount = 0;
			}
		}
	}

	public bool CheckTimer() {

		UnityEngine.Debug.Log ("Check timer");

		if ( !IsEnableShow ) {
			if ( DateTime.UtcNow > needDateTime ) {
				IsEnableShow = true;
				return true;
			}
			return false;
		}

		return true;
	}
}
