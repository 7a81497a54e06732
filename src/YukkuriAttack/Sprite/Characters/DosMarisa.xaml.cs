/*
 * Draws a DosMarisa model as a control on a canvas and keeps it in step with the model. The
 * constructor links the two both ways, subscribing to the model's Moved event and storing itself
 * in model.usercontrol, then draws once. Each Moved notification calls SetProperty again.
 * SetProperty shows one of three images by status, animates it from substatus, mirrors it for
 * direction, and sets the canvas position and stacking order from the model's position.
 */
using System;
using System.Windows;
using System.Windows.Browser;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Animation;

using YukkuriAttack.Model.Characters; using YukkuriAttack;

namespace YukkuriAttack.Sprite.Characters
{
    //キャラクターは中心を原点にしています。描画の際は左上が原点になってしまうので調整が必須

	public partial class DosMarisa : UserControl
	{
        double drawPosY;//描画用座標
        double drawPosX;//描画用座標
		public DosMarisa(Model.Characters.DosMarisa model)
		{
			// Required to initialize variables
			InitializeComponent();
            model.Moved += new EventHandler(_model_moved);
            // Offsets that put the model's position at the bottom centre of the control, using the
            // Width and Height in effect after InitializeComponent.
            drawPosY = -this.Height;
            drawPosX = -0.5*this.Width;
            model.usercontrol = this;
            SetProperty(model);
		}

        void _model_moved(object sender, EventArgs e)
        {
            SetProperty((Model.Characters.DosMarisa)sender);
        }



        /// <summary>
        /// 見た目情報を更新
        /// const property同様更新しないように
        /// </summary>
        /// <param name="model"></param>
        void SetProperty(Model.Characters.DosMarisa model)
        {
            switch (model.status)
            {
                case Model.Characters.Yukkuri.Status.moving:
                    // Hop height is |cos(3° × substatus)| × 50 px, raised by setting a negative
                    // top: 50 at frame 0, 0 at frame 30 and 50 again at frame 60.
                    double move = Math.Abs(Math.Cos(model.substatus * 3 * Math.PI / 180) * 50);
                    ImageMoving.SetValue(Canvas.TopProperty, -move);
                    ImageMoving.Visibility=Visibility.Visible;
                    ImageEating.Visibility = Visibility.Collapsed;
                    ImageDamaging.Visibility=Visibility.Collapsed;
                    break;
                case Model.Characters.Yukkuri.Status.eating:
                    ScaleTransform scale = new ScaleTransform();
                    // Both scales pulse between 0.8 and 1.2 with a 90-frame period (4° per frame
                    // over 360°).
                    scale.ScaleX = 1 + 0.2 * Math.Cos(model.substatus * 4 * Math.PI / 180);
                    scale.ScaleY = 1 + 0.2 * Math.Cos(model.substatus * 4 * Math.PI / 180);
                    ImageEating.RenderTransform = scale;
                    ImageMoving.Visibility = Visibility.Collapsed;
                    ImageEating.Visibility = Visibility.Visible;
                    ImageDamaging.Visibility = Visibility.Collapsed;
                    break;
                case Model.Characters.Yukkuri.Status.damaging:
                    ImageMoving.Visibility = Visibility.Collapsed;
                    ImageEating.Visibility = Visibility.Collapsed;
                    ImageDamaging.Visibility = Visibility.Visible;
                    break;
            }

            //方向
            //左を向いている画像をデフォルトとしています。
            ScaleTransform direction = new ScaleTransform();
            // ScaleX -1 mirrors the left-facing artwork when facing right; a new transform each
            // call replaces the previous one.
            switch (model.direction)
            {
                case Model.Characters.Yukkuri.Direction.right:
                    direction.ScaleX = -1;
                    break;
                case Model.Characters.Yukkuri.Direction.left:
                    direction.ScaleX = 1;
                    break;
            }
            this.RenderTransform = direction;

            //Z軸をY軸の位置で決める。
            this.SetValue(Canvas.ZIndexProperty, Convert.ToInt32(model.position.Y));

            // Stacking uses Y rounded to the nearest integer (120.6 becomes 121), while left and
            // top subtract the draw offsets so the model point lands at the bottom centre.
            this.SetValue(Canvas.LeftProperty, model.position.X + drawPosX);
            this.SetValue(Canvas.TopProperty, model.position.Y + drawPosY);
        }
	}
}
