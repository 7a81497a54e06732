/*
 * Base hit shape: it holds its owning object, a position, a flag for whether to test it, and a
 * link to a further shape.
 */
using System;
using YukkuriAttack.Model;
using System.Windows;

namespace GameHelper.Collisions
{
    public abstract class Collision
    {
        public bool IsToCheck;			//当たり判定を行うか否か
        public Point position;
        public Collision next;			//次の当たり判定の参照

        public Model.Object Owner;

        public Collision(Model.Object obj)
        {
            Owner = obj;
            next = null;
            IsToCheck = true;
        }
    }
}
