/*
 * Model of an enemy character that moves across the screen, either straight along X or diagonally,
 * bouncing between top and bottom limits. Each frame, Update advances the state chosen by status
 * and then calls OnMoved so an attached view can redraw. Movement speed pulses with the frame
 * counter substatus, giving a hopping gait. The death effect places a dead-character sprite at the
 * current position.
 */
using System;
using System.Collections.Generic;
using System.Windows;
namespace YukkuriAttack.Model.Characters
{
    /// <summary>
    /// 霊夢はゆっくりのモデル
    /// </summary>
    public class Reimu:Yukkuri
    {
        /// <summary>
        /// Zigzag heading in radians, ±π/4 picked at random; it is negated at each vertical limit.
        /// </summary>
        double radian=0;
        System.Random random = new Random();

        public Reimu()
        {
            // Peak step per frame, which the moving state scales down between hops; the cast below
            // expects the base class to have created a circle collision.
            speed = 3;
            switch (random.Next(2))
            {
                case 0:
                    radian = Math.PI / 4;
                    break;
                case 1:
                    radian = -Math.PI / 4;
                    break;
            }//乱数でラジアンの符号を変更(AIの設定を簡単にするため)
            ((GameHelper.Collisions.CollisionCircle)collision).radius = 25;
        }


        public override void MakeDeadEffect()
        {
          // The effect model goes into the screen's effect list, and its DeadReimu sprite is added
          // as a separate element.
          Effect.Effect ef= new YukkuriAttack.Model.Effect.Effect();
          ef.position = this.position;
          Sprite.Effects.DeadReimu deadReimu = new YukkuriAttack.Sprite.Effects.DeadReimu(ef);
          GameScreen.Instance.InstancesEffect.Add(ef);
          GameScreen.Instance.AddEffect(deadReimu);
        }


        public override void Remove()
        {
            base.Remove();
        }

        /// <summary>
        /// 毎フレームごとの処理
        /// </summary>
        public override void Update()
        {
            switch (status)
            {
                case Yukkuri.Status.moving:
                    UpdateMoving();
                    break;
                case Yukkuri.Status.eating:
                    UpdateEating();
                    break;
                case Yukkuri.Status.damaging:
                    UpdateDamaging();
                    break;
            }
            // Raised for every status, including eating and damaging frames where the position
            // does not change.
            OnMoved(this);//通知

        }

        void UpdateEating()
        {
            // Eating and damaging only advance the frame counter and leave the position unchanged.
            substatus++;
        }

        void UpdateDamaging()
        {
            substatus++;
        }

        void UpdateMoving()
        {
            double speed_;
            switch (move)
            {
                case Move.straight:
                    switch (direction) //左の端か右の端へ移動
                    {
                        case Yukkuri.Direction.left:
                            // The expression |cos(3° × substatus)| × speed repeats every 60
                            // frames: 3 at frame 0, about 2.6 at frame 10, 0 at frame 30 and 3
                            // again at frame 60. Left gives a positive X velocity and right a
                            // negative one.
                            velocity.X = Math.Abs(Math.Cos(substatus * 3 * Math.PI / 180) * speed);
                            break;
                        case Yukkuri.Direction.right:
                            velocity.X = -Math.Abs(Math.Cos(substatus * 3 * Math.PI / 180) * speed);
                            break;
                    }
                    break;
                case Move.zigzag:
                    switch (direction) //左の端か右の端へ移動
                    {
                        case Yukkuri.Direction.left:
                            // The pulsing magnitude is applied along the heading, and the negative
                            // magnitude for right flips both X and Y. Example: radian π/4 at frame
                            // 0 gives (2.12, 2.12) for left and (-2.12, -2.12) for right.
                            speed_ = Math.Abs(Math.Cos(substatus * 3 * Math.PI / 180) * speed);
                            velocity.X = Math.Cos(radian) * speed_;
                            velocity.Y = Math.Sin(radian) * speed_;
                            break;
                        case Yukkuri.Direction.right:
                            speed_ = - Math.Abs(Math.Cos(substatus * 3 * Math.PI / 180) * speed);
                            velocity.X = Math.Cos(radian) * speed_;
                            velocity.Y = Math.Sin(radian) * speed_;
                            break;
                    }

                    break;
            }


            position.X += velocity.X;
            position.Y += velocity.Y;


            // The heading flips when Y reaches MinYIndex at the top or the screen height minus
            // MaxYIndex at the bottom, which makes the zigzag bounce.
            if (position.Y <= MinYIndex || position.Y >= GameScreen.Instance.Height - MaxYIndex)
            {
                radian *= -1;
            }

            // Counted on every moving frame; it sets the hop phase used above.
            substatus++;
        }
    }
}
