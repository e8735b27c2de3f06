/*
 * One point of a trail: position, facing and index, plus time alive, which Update accumulates, and
 * distance from the trail start, which the caller sets.
 */
using UnityEngine;

namespace PigeonCoopTrails
{
    /// <summary>
    /// 拖尾上的一个点
    /// </summary>
    public class PCTrailPoint
    {
        public Vector3 Forward;
        public Vector3 Position;
        public int PointNumber;

        private float _timeActive;
        private float _distance;

        /// <summary>
        /// Virtual so that subclasses can add their own per-frame behaviour on top of the time
        /// accumulation.
        /// </summary>
        public virtual void Update(float deltaTime)
        {
            _timeActive += deltaTime;
        }

        public float TimeActive()
        {
            return _timeActive;
        }

        public void SetDistanceFromStart(float distance)
        {
            _distance = distance;
        }

        public float GetDistanceFromStart()
        {
            return _distance;
        }
    }
}
