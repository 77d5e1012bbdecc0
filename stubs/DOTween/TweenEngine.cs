// Stand-in for DOTween (DG.Tweening): the hook through which the engine stand-in advances tweens.
namespace DG.Tweening
{
    internal static class TweenEngine
    {
        /// <summary>Advances every running tween by the frame's scaled time; called once a frame by StandIn.Engine.</summary>
        internal static void Step(float deltaTime)
        {
        }

        /// <summary>Drops every tween; called by StandIn.Engine.Reset.</summary>
        internal static void Clear()
        {
        }
    }
}
