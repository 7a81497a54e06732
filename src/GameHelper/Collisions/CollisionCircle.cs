/*
 * Circular hit shape that adds a radius to the base collision; the shown models set it to 25, 30
 * or 50.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using YukkuriAttack.Model;

namespace GameHelper.Collisions
{
    /// <summary>
    /// 円形の当たり判定
    /// </summary>
    public class CollisionCircle : Collision
    {
        public double radius;

        public CollisionCircle(GameHelper.Model.Object owner)
            : base(owner)
        {
        }
    }
}
