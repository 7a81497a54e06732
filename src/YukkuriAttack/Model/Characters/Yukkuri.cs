/*
 * Shared model for enemy creatures. It holds life, walk direction, movement mode and a status with
 * its frame timer, and it gives each instance a circular hit shape. GetDamage either kills the
 * creature, queuing its removal and its death effect, or switches it to damaging. Subclasses
 * supply Update and the death effect.
 */
using System.Windows;
using System.Windows.Controls;
using GameHelper.Collisions;

namespace YukkuriAttack.Model.Characters
{
    public abstract class Yukkuri : BaseObject
    {
        /// <summary>
        /// These are vertical margins in pixels from the top and bottom of the screen, used by the
        /// zigzag bounce.
        /// </summary>
        protected const double MinYIndex = 20.0;
        protected const double MaxYIndex = 30.0;

        public Status status;
        public Direction direction;
        public int substatus;
        public Move move;
        public int life;

        public enum Direction
        {
            left, right
        };

        public enum Status
        {
            moving, eating, damaging
        };

        public abstract void MakeDeadEffect();

        public Yukkuri()
        {
            // Subclasses cast this to CollisionCircle to set the radius, so it has to stay a
            // circle.
            collision = new CollisionCircle(this);
            life = 1;
        }

        /// <summary>
        /// ダメージを受けると行う処理
        /// </summary>
        /// <returns>生死。trueは死亡。falseは生存。</returns>
        public bool GetDamage()
        {
            // Death happens only below zero: with life 1, the first hit leaves 0 and only damages,
            // and the second hit kills.
            life--;
            if (life < 0)
            {
                Remove();
                MakeDeadEffect();
                return true;
            }
            else
            {
                ToDamaging();
                return false;
            }
        }

        public int Score
        {
            get { return 100; }
        }

        public int TimeToEat
        {
            get
            {
                return 300;
            }
        }

        public abstract void Update();

        public override void Remove()
        {
            // The creature is queued for deletion rather than removed at once.
            GameScreen.Instance.InstancesYukkuri2Del.Add(this);
        }

        public void ToDamaging()
        {
            if (status != Status.damaging)
            {
                status = Status.damaging;
                substatus = 0;
            }
        }

        public void ToEating()
        {
            // Eating cannot interrupt damage, and a repeated call does not restart the eating
            // timer.
            if ((status != Status.damaging) && (status != Status.eating))
            {
                status = Status.eating;
                substatus = 0;
            }
        }

        public void ToMoving()
        {
            if (status != Status.moving)
            {
                status = Status.moving;
                substatus = 0;
            }
        }
    }
}
