/*
 * Large enemy model. It walks horizontally with a speed that pulses to zero every 60 frames, or
 * zigzags at 45° and bounces between vertical margins. While damaged it is knocked back, and when
 * it dies it spawns a DeadDosMarisa effect. Update runs once per frame, dispatches on status and
 * always raises Moved so its sprite follows.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using YukkuriAttack.Sprite.Effects;
using GameHelper.Collisions;
using YukkuriAttack.Model.Effect;

namespace YukkuriAttack.Model.Characters
{
    /// <summary>
    /// ドスまりさのゲーム内表現クラス。
    /// </summary>
    public class DosMarisa : Yukkuri
    {
        private double radian;
        Random random = new Random();

        public DosMarisa()
        {
            speed = 2;

            // The zigzag heading starts at +45° or −45° (±π/4) at random, and its sign flips on
            // each bounce.
            switch (random.Next(2))
            {
                case 0:
                    radian = Math.PI / 4.0;
                    break;
                case 1:
                    radian = -(Math.PI / 4.0);
                    break;
            }

            ((CollisionCircle)collision).radius = 50;
            // GetDamage decrements life and only kills below zero, so life 4 survives four hits
            // and dies on the fifth.
            life = 4;
        }

        public override void MakeDeadEffect()
        {
            // The effect model starts at this position. The sprite's constructor links itself to
            // it, then the model joins InstancesEffect and the sprite is added to the screen.
            Effect.Effect e = new Effect.Effect();
            e.position = position;
            DeadDosMarisa deadDosMarisa = new DeadDosMarisa(e);
            GameScreen.Instance.InstancesEffect.Add(e);
            GameScreen.Instance.AddEffect(deadDosMarisa);
        }


        public override void Remove()
        {
            base.Remove();
        }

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
            // Raised every frame whatever the status, so the sprite also redraws while eating or
            // damaged.
            OnMoved(this);
        }


        private void UpdateEating()
        {
            substatus++;
        }

        private void UpdateDamaging()
        {
            substatus++;

            // Knockback moves 1 pixel per frame against the walking direction: Direction.left
            // walks toward +X but is pushed toward −X.
            switch (direction)
            {
                case Direction.left:
                    position.X += -1;
                    break;
                case Direction.right:
                    position.X += 1;
                    break;
            }

            // Because substatus is incremented before this test, the knockback lasts 61 frames
            // before walking resumes.
            if (substatus > 60)
            {
                ToMoving();
            }
        }

        private void UpdateMoving()
        {
            double v;

            // The step size is |cos(substatus·3°)|·speed, which repeats every 60 frames. Substatus
            // 0 gives 2, 30 gives 0 (a pause), and 60 gives 2 again. Straight mode writes only
            // velocity.X, so velocity.Y keeps its earlier value.
            switch (move)
            {
                case Move.straight:
                    switch (direction)
                    {
                        case Direction.left:
                            velocity.X = Math.Abs(Math.Cos(substatus * 3 * Math.PI / 180.0) * speed);
                            break;
                        case Direction.right:
                            velocity.X = -Math.Abs(Math.Cos(substatus * 3 * Math.PI / 180.0) * speed);
                            break;
                    }
                    break;

                // For Direction.right, v is negative, so both components flip and the zigzag heads
                // toward −X.
                case Move.zigzag:
                    switch (direction)
                    {
                        case Direction.left:
                            v = Math.Abs(Math.Cos(substatus * 3 * Math.PI / 180.0) * speed);
                            velocity.X = Math.Cos(radian) * v;
                            velocity.Y = Math.Sin(radian) * v;
                            break;
                        case Direction.right:
                            v = -Math.Abs(Math.Cos(substatus * 3 * Math.PI / 180.0) * speed);
                            velocity.X = Math.Cos(radian) * v;
                            velocity.Y = Math.Sin(radian) * v;
                            break;
                    }
                    break;
            }

            position.X += velocity.X;
            position.Y += velocity.Y;

            // Near the top margin (20) or within 30 of the bottom, the vertical sign of the
            // heading is reversed.
            if ((position.Y <= MinYIndex) ||
                (position.Y >= GameScreen.Instance.Height - MaxYIndex))
            {
                radian *= -1;
            }

            substatus++;
        }
    }
}
