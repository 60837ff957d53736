// Stand-in for the Facebook SDK (Facebook.Unity): Init initialises on the next frame; ShowDialog stands
// for Facebook's own UI over the game, which hides the game until the user closes it a frame later.
using System;
using UnityEngine;

namespace Facebook.Unity
{
    public delegate void InitDelegate();

    public delegate void HideUnityDelegate(bool isUnityShown);

    public static class FB
    {
        static HideUnityDelegate onHideUnity;

        public static bool IsInitialized { get; internal set; }

        public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity)
        {
            FB.onHideUnity = onHideUnity;
            Engine.Later(() =>
            {
                IsInitialized = true;
                Console.WriteLine("[Facebook] initialised");
                onInitComplete();
            });
        }

        public static void ActivateApp() => Console.WriteLine("[Facebook] app activated");

        public static void ShowDialog()
        {
            Console.WriteLine("[Facebook] dialog shown");
            onHideUnity?.Invoke(false);
            Engine.Later(() =>
            {
                Console.WriteLine("[Facebook] dialog closed");
                onHideUnity?.Invoke(true);
            });
        }
    }
}
