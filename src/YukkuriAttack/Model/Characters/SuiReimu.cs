/*
 * Model of an enemy character that crosses the screen at a constant speed, either straight along X
 * or on a diagonal that bounces between vertical limits. Update runs the branch for the current
 * status and then notifies listeners through OnMoved. Every moving frame steps by the full speed
 * with no pulsing.
 */
using System;
using System.Collections.Generic;
using System.Windows;
namespace YukkuriAttack.Model.Characters
{
    /// <summary>
    /// 霊夢はゆっくりのモデル
    /// </summary>
    public class SuiReimu:Yukkuri
    {
        /// <summary>
        /// Diagonal heading in radians, ±π/4 picked at construction; it is negated at each vertical
        /// limit.
        /// </summary>
        double radian=0;
        System.Random random = new Random();

        public SuiReimu()
        {
            // Step length per frame in both movement modes; the collision circle gets radius 25.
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
          Effect.Effect ef= new YukkuriAttack.Model.Effect.Effect();
          ef.position = this.position;
          // The dying effect reuses the DeadReimu sprite on a new effect model placed at this
          // character's position.
          Sprite.Effects.DeadReimu deadReimu = new YukkuriAttack.Sprite.Effects.DeadReimu(ef);
          YukkuriAttack.GameScreen.Instance.InstancesEffect.Add(ef);
          YukkuriAttack.GameScreen.Instance.AddEffect(deadReimu);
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
                case Status.moving:
                    UpdateMoving();
                    break;
                case Status.eating:
                    UpdateEating();
                    break;
                case Status.damaging:
                    UpdateDamaging();
                    break;
            }
            OnMoved(this);//通知
        }

        /// <summary>
        /// Eating and damaging only count frames, without moving.
        /// </summary>
        void UpdateEating()
        {
            substatus++;
        }

        void UpdateDamaging()
        {
            substatus++;
        }

        void UpdateMoving()
        {
            switch (move)
            {
                case Move.straight:
                    switch (direction) //左の端か右の端へ移動
                    {
                        case Yukkuri.Direction.left:
                            // Straight movement sets only X; velocity.Y keeps whatever value it
                            // had before.
                            velocity.X = this.speed;
                            break;
                        case Yukkuri.Direction.right:
                            velocity.X = -this.speed;
                            break;
                    }
                    break;
                case Move.zigzag:
                    switch (direction) //左の端か右の端へ移動
                    {
                        case Yukkuri.Direction.left:
                            // Zigzag to the right mirrors only X, so Y follows the same heading in
                            // both directions. Example: radian π/4 gives (2.12, 2.12) for left and
                            // (-2.12, 2.12) for right.
                            velocity.X = Math.Cos(radian) * speed;
                            velocity.Y = Math.Sin(radian) * speed;
                            break;
                        case Yukkuri.Direction.right:
                            velocity.X = -Math.Cos(radian) * speed;
                            velocity.Y = Math.Sin(radian) * speed;
                            break;
                    }
                    break;
            }


            position.X += velocity.X;
            position.Y += velocity.Y;


            // At either vertical limit the heading is negated, which turns a downward diagonal
            // upward and back.
            if (position.Y <= MinYIndex || position.Y >= YukkuriAttack.GameScreen.Instance.Height - MaxYIndex)
            {
                radian *= -1;
            }

            substatus++;
        }
    }
}
