/*
 * Small enemy model. It walks horizontally with speed 3, pulsing every 60 frames, or zigzags at
 * ±45° and bounces off vertical margins. It is pushed back for 61 frames when hit and leaves a
 * DeadMarisa effect on death. Update is called once per frame, picks the routine for the current
 * status, and raises Moved so the sprite tracks it.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Collections.Generic;
using YukkuriAttack.Sprite.Effects;
using GameHelper.Collisions;
using YukkuriAttack.Model.Effect;

namespace YukkuriAttack.Model.Characters
{
    public class Marisa : Yukkuri
    {
        private double radian;
        Random random = new Random();

        public Marisa()
        {
            speed = 3;

            // One of two random zigzag headings, +π/4 or −π/4. Bounces later negate it.
            switch (random.Next(2))
            {
                case 0:
                    radian = Math.PI / 4.0;
                    break;
                case 1:
                    radian = -(Math.PI / 4.0);
                    break;
            }

            ((CollisionCircle)collision).radius = 25;
            // Under GetDamage's rule of dying only below zero, life 2 takes three hits to kill.
            life = 2;
        }

        public override void MakeDeadEffect()
        {
            // The effect model starts at this position. The DeadMarisa sprite attaches itself to
            // it, and both are registered with the screen.
            Effect.Effect e = new Effect.Effect();
            e.position = position;
            DeadMarisa deadMarisa = new DeadMarisa(e);
            GameScreen.Instance.InstancesEffect.Add(e);
            GameScreen.Instance.AddEffect(deadMarisa);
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
            // Raised every frame in every status, so the sprite's pose and position stay current.
            OnMoved(this);
        }


        private void UpdateEating()
        {
            substatus++;
        }

        private void UpdateDamaging()
        {
            substatus++;

            // Each damaged frame pushes 1 pixel opposite to the walking direction.
            switch (direction)
            {
                case Direction.left:
                    position.X += -1;
                    break;
                case Direction.right:
                    position.X += 1;
                    break;
            }

            // Counted before the check, so 61 frames pass before ToMoving.
            if (substatus > 60)
            {
                ToMoving();
            }
        }

        private void UpdateMoving()
        {
            double v;

            // The step is |cos(substatus·3°)|·3: substatus 0 gives 3, 15 about 2.12, and 30 gives
            // 0. The pattern repeats every 60 frames. The straight case leaves velocity.Y
            // unchanged.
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

                // A negative v for Direction.right mirrors both components, so the zigzag heads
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

            // The margins are 20 at the top and 30 at the bottom. Crossing either flips the
            // vertical direction of the heading.
            if ((position.Y <= MinYIndex) ||
                (position.Y >= GameScreen.Instance.Height - MaxYIndex))
            {
                radian *= -1;
            }

            substatus++;
        }
    }
}
