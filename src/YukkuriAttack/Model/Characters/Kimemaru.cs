/*
 * Model that chases the last click point. In Moving it accelerates by 0.7 per frame toward
 * GameScreen.ClickPoint, and the speed is capped by distance so it settles on the point. In
 * Damaging it keeps its last speed and heading for 32 frames. Both states then move the model,
 * update its facing, clamp it to the screen and raise Moved.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using GameHelper.Collisions;

namespace YukkuriAttack.Model.Characters
{
    public class Kimemaru : BaseObject
    {
        public enum Status
        {
            Moving, Damaging
        };


        public enum Way{
            left, right
        };



        public override void Remove()
        {
        }

        public Status status;   //状態
        public Way way;         //向き


        /// <summary>
        /// In Moving this is a 0–19 cycle. In Damaging it counts frames toward the return to
        /// Moving.
        /// </summary>
        public int substatus;


        public Kimemaru()
        {
            velocity.X = 0.0;
            velocity.Y = 0.0;

            CollisionCircle circle = new CollisionCircle(this);
            circle.radius = 30;
            collision = circle;
        }

        /// <summary>
        /// 毎フレームの処理を実行
        /// </summary>
        public void Update()
        {
            switch (status)
            {
                case Status.Moving:
                    // These zeros are always overwritten after the switch, where velocity is
                    // rebuilt from speed and radian.
                    velocity.X = 0.0;
                    velocity.Y = 0.0;

                    //GameScreenのインスタンスを得る
                    GameScreen screen = GameScreen.Instance;

                    //クリックされていれば処理と移動速度の初期化を実行
                    if (screen.Clicked)
                    {
                        // Consuming the flag and zeroing speed makes every new click restart the
                        // acceleration from rest.
                        screen.Clicked = false;
                        speed = 0.0;
                    }

                    //目的地への半径を求める
                    double a = screen.ClickPoint.X - position.X;
                    double b = screen.ClickPoint.Y - position.Y;
                    double length = Math.Pow(a * a + b * b, 0.5);

                    //徐々にスピードを加速していく
                    speed += 0.7;

                    //目的地との距離によって速度を制限する
                    if (length > 10)
                    {
                        if (speed > 10)
                        {
                            speed = 10;
                        }
                    }
                    else if (length > 5)
                    {
                        if (speed > 5)
                        {
                            speed = 5;
                        }
                    }
                    else
                    {
                        if (speed > length)
                        {
                            speed = length;
                        }
                    }

                    //目的地への角度を求める
                    radian = Math.Atan2(b, a);

                    // This only cycles 0–19 and is not used as a timer here.
                    substatus = (substatus + 1) % 20;
                    
                    break;
                
                case Status.Damaging:
                    // Speed and radian are left as they were, so the model glides on. The test
                    // comes before the increment, so Moving resumes on the 32nd frame.
                    if (substatus > 30)
                    {
                        ToMoving();
                    }
                    substatus++;
                    break;
            }


            //スピードと角度から移動する
            velocity.X = Math.Cos(radian) * speed;
            velocity.Y = Math.Sin(radian) * speed;

            position.X += velocity.X;
            position.Y += velocity.Y;

            //向きを変える
            if (velocity.X < 0)
            {
                way = Way.left;
            }
            else if (velocity.X > 0)
            {
                way = Way.right;
            }

            //画面外には出さないようにする
            if (position.X < 0)
            {
                position.X = 0;
            }
            if (position.X > GameScreen.Instance.Width)
            {
                position.X = GameScreen.Instance.Width;
            }
            if (position.Y < 0)
            {
                position.Y = 0;
            }
            if (position.Y > GameScreen.Instance.Height)
            {
                position.Y = GameScreen.Instance.Height;
            }

            //移動したイベント発行
            OnMoved(this);
        }


        public void ToMoving(){
            // The guard keeps repeated calls from restarting the substatus timer.
            if(status != Status.Moving){
                status = Status.Moving;
                substatus = 0;
            }

        }

        public void ToDamaging()
        {
            if (status != Status.Damaging)
            {
                status = Status.Damaging;
                substatus = 0;
            }
        }
    }
}
