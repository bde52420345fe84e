using System;
using UnityEngine;
using Vector2 = Microsoft.Xna.Framework.Vector2;

namespace PixelEngine
{
    #region PixGesture
    /// <summary>
    /// Struct representing data of one gesture.
    /// </summary>
    public struct PixGesture
    {
        /// <summary>
        /// Location of gesture.
        /// </summary>
        public Vector2 Position;
        /// <summary>
        /// Second location of gesture (if exists).
        /// </summary>
        public Vector2 Position2;
        /// <summary>
        /// Delta of gesture (if exists).
        /// </summary>
        public Vector2 Delta;
        /// <summary>
        /// Second delta of gesture (if exists).
        /// </summary>
        public Vector2 Delta2;
        /// <summary>
        /// Type of gesture.
        /// </summary>
        public EPixGestureType GestureType;
        /// <summary>
        /// ID of the touch that triggered this gesture.
        /// </summary>
        public int TouchID;
        /// <summary>
        /// ID of the second touch that triggered this gesture (if exists).
        /// </summary>
        public int TouchID2;
    }
    #endregion PixGesture

    /// <summary>
    /// Kind of gesture: a tap, a drag with its delta, or a pinch with a second touch.
    /// </summary>
    public enum EPixGestureType
    {
        Tap,
        Drag,
        Pinch
    }

    #region PixMultiTouchStatus
    /// <summary>
    /// Represents the status of multi-touch - holds the ID of every touch and its last position, to later calculate the gestures.
    /// </summary>
    internal struct PixMultiTouchStatus
    {
        /// <summary>
        /// ID of first touch.
        /// </summary>
        public int TouchID;
        /// <summary>
        /// Last position of first touch.
        /// </summary>
        public Vector2 LastPosition;
        /// <summary>
        /// ID of second touch.
        /// </summary>
        public int TouchID2;
        /// <summary>
        /// Last position of second touch.
        /// </summary>
        public Vector2 LastPosition2;
    }
    #endregion PixMultiTouchStatus

    #region PixTouchStatus
    /// <summary>
    /// Represents the status of current touch - used to calculate data on the current touch.
    /// </summary>
    internal struct PixTouchStatus
    {
        #region Helper
        /// <summary>
        /// Holds position of touch at start of gesture.
        /// </summary>
        public Vector2 StartPosition;
        /// <summary>
        /// Holds position of touch on last sample.
        /// </summary>
        public Vector2 LastPosition;
        /// <summary>
        /// Holds position delta of touch.
        /// </summary>
        public Vector2 LastDelta;
        /// <summary>
        /// Time that passed since last sample.
        /// </summary>
        public float LastSecondsElapsed;
        /// <summary>
        /// Time that passed since touch started.
        /// </summary>
        public float TotalSecondsElapsed;
        /// <summary>
        /// Amount of samples taken.
        /// </summary>
        public int NumSamples;
        /// <summary>
        /// Position of last velocity sample.
        /// </summary>
        public Vector2 PositionOfLastVelocitySample;
        /// <summary>
        /// Time since last velocity sample (can be longer than just one frame)
        /// </summary>
        public float SecondsSinceLastVelocitySample;
        /// <summary>
        /// Velocity of the touch.
        /// </summary>
        public Vector2 Velocity;
        /// <summary>
        /// The touch did move.
        /// </summary>
        public bool Moved;
        /// <summary>
        /// This touch has info waiting in the gesture queue.
        /// </summary>
        public bool GotInfoThisFrame;
        #endregion Helper
    }
    #endregion PixTouchStatus
}
