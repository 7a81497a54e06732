/*
 * Plain data holder pairing a point position with its collision shape.
 */
using System;

using System.Windows;
using GameHelper.Collisions;

namespace GameHelper.Model
{
    public class Object
    {
        public Point position;
        public Collision collision;
    }
}
