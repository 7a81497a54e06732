/*
 * Sprite for the SuiReimu model. It redraws on every Moved event: it shows the image for the
 * current status, pulses the eating image, mirrors itself for the facing, and positions itself so
 * the model point is its bottom centre. A Y-based Z-order puts lower sprites in front.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Animation;
using YukkuriAttack.Model.Characters;

namespace YukkuriAttack.Sprite.Characters
{
    public partial class SuiReimu : UserControl
    {
        double drawPosY;    //Sprite描画のための補正値。Y座標
        double drawPosX;    //Sprite描画のための補正値。X座標


        //コンストラクタ
        public SuiReimu(YukkuriAttack.Model.Characters.SuiReimu model)
        {
            InitializeComponent();
            model.Moved += new EventHandler(_model_moved);
            // These offsets put the model position at the bottom middle of the control.
            drawPosY = -Height;
            drawPosX = -0.5 * Width;

            // This back-reference lets the model reach the control that draws it.
            model.usercontrol = this;

            SetProperty(model);
        }


        private void _model_moved(object sender, EventArgs e)
        {
            // The models raise Moved with themselves as sender, so the cast holds for this
            // subscription.
            SetProperty((YukkuriAttack.Model.Characters.SuiReimu)sender);
        }


        private void SetProperty(YukkuriAttack.Model.Characters.SuiReimu model)
        {
            ScaleTransform st;

            switch (model.status)
            {
                case Yukkuri.Status.moving:
                    ImageMoving.Visibility = Visibility.Visible;
                    ImageEating.Visibility = Visibility.Collapsed;
                    ImageDamaging.Visibility = Visibility.Collapsed;
                    break;
                case Yukkuri.Status.eating:
                    // The scale swings between 0.8 and 1.2 every 90 frames. At substatus 45, cos
                    // 180° = −1, which gives 0.8.
                    st = new ScaleTransform();
                    st.ScaleX = 1 + 0.2 * Math.Cos(model.substatus * 4 * Math.PI / 180);
                    st.ScaleY = 1 + 0.2 * Math.Cos(model.substatus * 4 * Math.PI / 180);
                    ImageEating.RenderTransform = st;
                    ImageMoving.Visibility = Visibility.Collapsed;
                    ImageEating.Visibility = Visibility.Visible;
                    ImageDamaging.Visibility = Visibility.Collapsed;
                    break;
                case Yukkuri.Status.damaging:
                    ImageMoving.Visibility = Visibility.Collapsed;
                    ImageEating.Visibility = Visibility.Collapsed;
                    ImageDamaging.Visibility = Visibility.Visible;
                    break;
            }

            // Right-facing mirrors the whole control horizontally.
            ScaleTransform s = new ScaleTransform();
            switch (model.direction)
            {
                case Yukkuri.Direction.right:
                    s.ScaleX = -1;
                    break;
                case Yukkuri.Direction.left:
                    s.ScaleX = 1;
                    break;
            }
            RenderTransform = s;

            // Z-order follows Y, rounded to an integer, so sprites lower on screen draw over
            // higher ones.
            SetValue(Canvas.ZIndexProperty, Convert.ToInt32(model.position.Y));
            SetValue(Canvas.LeftProperty, model.position.X + drawPosX);
            SetValue(Canvas.TopProperty, model.position.Y + drawPosY);
        }
    }
}
