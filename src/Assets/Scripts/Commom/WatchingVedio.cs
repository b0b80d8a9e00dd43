using System;
using UnityEngine;

namespace Assets.Scripts.Commom
{
    /// <summary>
    /// Listener for a rewarded video: the Android side calls onVideoNotFinished when the video was
    /// closed early and onReward when the reward is earned.
    /// </summary>
    public class WatchingVedio : AndroidJavaProxy
    {
        private Action notFinished;
        private Action reward;

        public WatchingVedio(Action notFinished, Action reward) : base("com.sdk.bridge.VideoListener")
        {
            this.notFinished = notFinished;
            this.reward = reward;
        }

        private void onVideoNotFinished()
        {
            notFinished();
        }

        private void onReward()
        {
            reward();
        }
    }
}
