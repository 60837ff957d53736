// Stand-in for Unity's Social API (UnityEngine.SocialPlatforms), here Google Play Games sign-in:
// there is no Play Games account here, so the callback gets false on the next frame.
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        void Authenticate(Action<bool> callback);
    }
}

namespace UnityEngine
{
    public static class Social
    {
        public static ILocalUser localUser { get; } = new LocalUser();

        class LocalUser : ILocalUser
        {
            public void Authenticate(Action<bool> callback)
            {
                Console.WriteLine("[Play Games] sign-in: no account");
                Engine.Later(() => callback(false));
            }
        }
    }
}
