/*
 * Death animation sprite. It anchors its bottom centre at the effect's position, links itself to
 * the effect model and starts its storyboard on construction.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using YukkuriAttack.Model.Effect;

namespace YukkuriAttack.Sprite.Effects
{
    public partial class DeadDosMarisa : UserControl
    {
        private double drawPosY;    //Sprite描画のための補正値。Y座標
        private double drawPosX;    //Sprite描画のための補正値。X座標

        //コンストラクタ
        public DeadDosMarisa(Effect ef)
        {
            InitializeComponent();
            // These offsets turn the effect's position into the sprite's bottom-centre point.
            drawPosY = -Height;
            drawPosX = -0.5 * Width;
            ef.usercontrol = this;
            SetProperty(ef);
            this.Storyboard1.Begin();
        }

        public void SetProperty(Effect ef)
        {
            SetValue(Canvas.LeftProperty, ef.position.X + drawPosX);
            SetValue(Canvas.TopProperty, ef.position.Y + drawPosY);
        }
    }
}
