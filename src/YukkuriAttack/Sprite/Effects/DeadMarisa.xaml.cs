/*
 * Sprite for a dying-character effect: it is placed once at the effect model's position,
 * registered in ef.usercontrol, and starts Storyboard1 as soon as it is built.
 */
using System.Windows;
using System.Windows.Browser;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace YukkuriAttack.Sprite.Effects
{
    //キャラクターは中心を原点にしています。描画の際は左上が原点になってしまうので調整が必須

	public partial class DeadMarisa : UserControl
	{
        double drawPosY;//描画用座標
        double drawPosX;//描画用座標
        public DeadMarisa(Model.Effect.Effect ef)
		{
			// Required to initialize variables
			InitializeComponent();

            // Same bottom-centre offsets as the character sprites; SetProperty can be called again
            // to move the effect.
            drawPosY = -this.Height;
            drawPosX = -0.5 * this.Width;
            ef.usercontrol = this;

            SetProperty(ef);
            Storyboard1.Begin();
		}


        /// <summary>
        /// 見た目情報を更新
        /// const property同様更新しないように
        /// </summary>
        /// <param name="ef"></param>
        public void SetProperty(Model.Effect.Effect ef)
        {
            this.SetValue(Canvas.LeftProperty, ef.position.X + drawPosX);
            this.SetValue(Canvas.TopProperty, ef.position.Y + drawPosY);
        }
	}
}
