// Stand-in for Unity's Time (UnityEngine): the game clock, advanced by Engine.Frame by one fixed
// step of 0.02 s per frame; deltaTime is 0.02 in FixedUpdate and Update alike.
namespace UnityEngine
{
    public static class Time
    {
        internal static double sTime;

        public static float time
        {
            get { return (float)sTime; }
        }

        public static float deltaTime { get; internal set; } = Engine.FixedStep;
    }
}
