/*
 * Sprite for the foreground model, positioned once so that the model point sits at the control's
 * bottom centre.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using YukkuriAttack.Model;

namespace YukkuriAttack.Sprite
{
	public partial class Foreground01 : UserControl
	{
        double drawPosY;//描画用座標
        double drawPosX;//描画用座標
		public Foreground01(Model.Foreground01 model)
		{
			InitializeComponent();
            // Subscribed, but the handler changes nothing, so the placement set below stays fixed
            // when the model updates.
            model.Moved += new EventHandler(_model_moved);
            drawPosY = -this.Height;
            drawPosX = -0.5 * this.Width;
            SetProperty(model);
		}

        void _model_moved(object sender, EventArgs e)
        {
        }


        /// <summary>
        /// 見た目情報を更新
        /// const property同様更新しないように
        /// </summary>
        /// <param name="model"></param>
        void SetProperty(Model.Foreground01 model)
        {
            this.SetValue(Canvas.LeftProperty, model.position.X + drawPosX);
            this.SetValue(Canvas.TopProperty, model.position.Y + drawPosY);
        }
	}
}
