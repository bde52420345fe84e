using System;
using Microsoft.Xna.Framework;

namespace PixelEngine
{
    public class PixCollidableObject : Pix2DLocatableObject
    {
        protected float height;
        protected PixMask mask;

        protected float width;

        public float Width
        {
            get { return width; }
        }

        public float Height
        {
            get { return height; }
        }

        public PixMask Mask
        {
            get { return mask; }
            set { mask = value; }
        }

        /// <summary>
        /// Built from X, Y, width and height, each cast to int, which truncates toward zero, so X =
        /// 3.7 and width = 10.9 give left 3 and width 10.
        /// </summary>
        public virtual Rectangle BoundingBox
        {
            get { return new Rectangle((int) X, (int) Y, (int) width, (int) height); }
        }

        public float MidX
        {
            get { return X + Width/2; }
            // Sets the left edge so the object is centred on the value: with Width 10, setting
            // MidX to 50 makes X 45.
            set { X = value - Width/2; }
        }

        public float MidY
        {
            get { return Y + Height/2; }
            set { Y = value - Height/2; }
        }

        public Vector2 MidPoint
        {
            get { return new Vector2(MidX, MidY); }

            // Each axis goes through MidX and MidY, so the current Width and Height decide X and
            // Y.
            set
            {
                MidX = value.X;
                MidY = value.Y;
            }
        }

        /// <summary>
        /// Measures straight-line distance between the two centres rather than the top-left
        /// corners.
        /// </summary>
        public override float GetDistance(PixCollidableObject otherObject)
        {
            return (float) Math.Sqrt((MidX - otherObject.MidX)*(MidX - otherObject.MidX) +
                                     (MidY - otherObject.MidY)*(MidY - otherObject.MidY));
        }

        /// <summary>
        /// Measures from this object's centre to the given point.
        /// </summary>
        public override float GetDistance(float otherX, float otherY)
        {
            return (float) Math.Sqrt((MidX - otherX)*(MidX - otherX) + (MidY - otherY)*(MidY - otherY));
        }
    }
}
