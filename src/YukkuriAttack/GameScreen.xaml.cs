/*
 * Runs one game session. CompositionTarget.Rendering calls GameLoop once per rendered frame. While
 * gaming, the loop updates the player, the yukkuri and the effects, spawns new yukkuri, resolves
 * catches and eating in Check, then drops queued objects; the carrot and score labels are
 * refreshed every frame. Each yukkuri that finishes eating costs one carrot, and at zero carrots
 * the status turns to gameover. On the next frame the loop unhooks itself, stores a beaten high
 * score and navigates to GameOver. The static Instance, set in the constructor, gives other
 * classes this screen's canvases and sound player.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using System.Collections.Generic;
using System.Windows.Media.Animation;

using YukkuriAttack.Model.Characters;
using YukkuriAttack.Model;
using YukkuriAttack.Model.Effect;

using GameHelper.Collisions;
using System.IO;


namespace YukkuriAttack
{
	public partial class GameScreen : UserControl
	{
		/// <summary>
		/// Starts as the player's centre position and is replaced by the mouse position on each
		/// left click, which also sets Clicked; this class only ever sets Clicked to true.
		/// </summary>
		public Point ClickPoint;
		public bool Clicked = false;
		/// <summary>
		/// Frames seen by GetYukkuris, which picks the spawn stage from this count and caps it so
		/// it cannot overflow.
		/// </summary>
		ulong frame = 0;
		public int score = 0;
		/// <summary>
		/// Static, so each new GameScreen replaces the handler built for the previous one.
		/// </summary>
		public static GameHelper.KeyHandler keyHandler;
		/// <summary>
		/// Sound keys; Play maps each one to one of the six embedded streams loaded in
		/// UserControl_Loaded.
		/// </summary>
		public enum SETYPE
		{
			Yukkuridekinai,
			Yukkuridekinai2,
			Mushamusha,
			Mushamusha2,
			Siawase,
			Siawase2,
		}
		private static GameScreen instance;
		//フィールドキャラ
		private YukkuriAttack.Model.Characters.Kimemaru kimemaru;
		System.Random random = new Random();
		/// <summary>
		/// Carrots left, starting at 10; Check removes one for each yukkuri that finishes eating
		/// and ends the game at 0.
		/// </summary>
		int carrotnum = 10;
		public List<ForeGround> InstancesForeground = new System.Collections.Generic.List<ForeGround>();
		public List<Yukkuri> InstancesYukkuri = new System.Collections.Generic.List<Yukkuri>();
		/// <summary>
		/// Removal queues: RemoveObjects takes each listed object off its canvas and out of the
		/// live list after Update and Check have finished iterating, since removing from a List
		/// while foreach walks it throws.
		/// </summary>
		public List<Yukkuri> InstancesYukkuri2Del = new System.Collections.Generic.List<Yukkuri>();
		public List<Effect> InstancesEffect = new System.Collections.Generic.List<Effect>();
		public List<Effect> InstancesEffect2Del = new System.Collections.Generic.List<Effect>();

		enum Status
		{
			gaming,
			gameover,
		}
		/// <summary>
		/// Defaults to gaming, the first enum member, so a new screen starts playing at once.
		/// </summary>
		Status status;

		public GameScreen(FrameworkElement parent)
		{
			InitializeComponent();
			keyHandler = new GameHelper.KeyHandler(parent);
			CompositionTarget.Rendering += this.CompositionTarget_Rendering;
			kimemaru = new YukkuriAttack.Model.Characters.Kimemaru();
			// Centres the player using the Width and Height that InitializeComponent set; Point is
			// a struct, so ClickPoint gets a copy of this position.
			kimemaru.position.X = this.Width / 2;
			kimemaru.position.Y = this.Height / 2;
			ClickPoint = kimemaru.position;
			YukkuriAttack.Sprite.Characters.KimeMaru kimemaruUserControl;
			kimemaruUserControl = new YukkuriAttack.Sprite.Characters.KimeMaru(kimemaru);
			AddCharacter(kimemaruUserControl);
			instance = this;
			// Lays 176 foreground tiles 39 units apart, from x 0 to 39*175 = 6825, one unit below
			// the bottom edge.
			for (int i = 0; i < 176; i++)
			{
				Model.Foreground01 f = new Model.Foreground01();
				f.position.Y = this.Height + 1;
				f.position.X = 39 * i;
				InstancesForeground.Add(f);
				Sprite.Foreground01 f1;
				f1 = new Sprite.Foreground01(f);
				AddForeground(f1);
			}
		}
		public static GameScreen Instance
		{
			get
			{
				return instance;
			}
		}
		//ループ処理を毎フレーム実行
		private void CompositionTarget_Rendering(object sender, EventArgs e)
		{
			GameLoop();
		}

		private void Update()
		{
			kimemaru.Update();
			foreach (Yukkuri y in InstancesYukkuri)
			{
				y.Update();
			}
			foreach (Effect e in InstancesEffect)
			{
				e.Update();
			}
		}
		/// <summary>
		/// 当たり判定をあばば
		/// </summary>
		private void Check()
		{
			// Each yukkuri takes at most one branch per frame: a hit on the player, a moving
			// yukkuri entering the centre band, or an eating yukkuri that has eaten for TimeToEat
			// ticks.
			foreach (Yukkuri y in InstancesYukkuri)
			{
				if (CollisionHelper.IsHit(y.collision, kimemaru.collision))
				{
					// The bonus grows with distance from the centre: at 49.2 units away, Ceiling
					// gives 50, plus 1 is 51, and times 10 is 510.
					int catchScore = (int)Math.Ceiling(Math.Abs(y.position.X - (this.Width / 2))) + 1;
					catchScore *= 10;
					// Score and sound are applied only when GetDamage returns true.
					if (y.GetDamage())
					{
						score += y.Score + catchScore;
						if (y is SuiReimu || y is Reimu)
						{
							Play(SETYPE.Yukkuridekinai);
						}
						else
						{
							Play(SETYPE.Yukkuridekinai2);
						}
					}
				}
				else if (y.status == Yukkuri.Status.moving)
				{
					// The band lies strictly within 45 units either side of the centre, 90 wide in
					// all.
					if ((y.position.X < this.Width / 2 + 45) && (y.position.X > this.Width / 2 - 45) && y.status == Yukkuri.Status.moving)
					{
						y.ToEating();
						if (y is SuiReimu || y is Reimu)
						{
							Play(SETYPE.Mushamusha);
						}
						else
						{
							Play(SETYPE.Mushamusha2);
						}
					}
				}
				else if ((y.status == Yukkuri.Status.eating && y.substatus >= y.TimeToEat))
				{
					carrotnum--;
					y.Remove();
					if (y is SuiReimu || y is Reimu)
					{
						Play(SETYPE.Siawase);
					}
					else
					{
						Play(SETYPE.Siawase2);
					}
					// Losing the last carrot sets gameover, but the rest of this frame still runs;
					// GameLoop reacts on the next frame.
					if (carrotnum <= 0)
					{
						status = Status.gameover;
					}
				}

			}
		}

		private void GameLoop()
		{
			// Order matters: positions move first, new spawns join, Check sees this frame's
			// positions, and queued removals happen last, outside any foreach.
			if (status == Status.gaming)
			{
				Update();
				GetYukkuris();
				Check();
				RemoveObjects();
			}
			else
			{
				// Unhooks first, so this branch runs only once and GameOver is built and navigated
				// to a single time.
				CompositionTarget.Rendering -= this.CompositionTarget_Rendering;
				PageSwitcher parent = this.Parent as PageSwitcher;
				GameOver next = new GameOver(parent);
				next.Score = score;
				//高得点判定
				uint currentScore = (uint)score;

				// The stored high score uses the same N0 invariant format written below, such as
				// 12,345, so it is parsed with AllowThousands and the invariant culture.
				uint highestScore = UInt32.Parse(HighScore._highestScore, System.Globalization.NumberStyles.AllowThousands, System.Globalization.CultureInfo.InvariantCulture);

				if (currentScore > highestScore)
				{
					HighScore._highestScore = score.ToString("N0", System.Globalization.CultureInfo.InvariantCulture);
					HighScore.WriteOutHighScore();
					// Set before Navigate, because GameOver reads this flag when it loads.
					next.IsNewHighScore = true;
				}
				parent.Navigate(next);
			}
			// Runs in both states, so the final counts are shown on the frame that leaves the
			// game.
			this.CarrotNumText.Text = string.Format("{0}", carrotnum);
			this.ScoreText.Text = score.ToString("N0", System.Globalization.CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// Sprites go onto three canvases; KimeMaru, Marisa and Reimu set their own ZIndex from Y,
		/// so characters lower on screen draw in front.
		/// </summary>
		public void AddForeground(UserControl usercontrol)
		{
			this.ForegroundCanvas.Children.Add(usercontrol);
		}
		public void AddCharacter(UserControl usercontrol)
		{
			this.CharactersCanvas.Children.Add(usercontrol);
		}
		public void RemoveCharacter(UserControl usercontrol)
		{
			this.CharactersCanvas.Children.Remove(usercontrol);
		}
		public void AddEffect(UserControl usercontrol)
		{
			this.EffectCanvas.Children.Add(usercontrol);
		}
		public void RemoveEffect(UserControl usercontrol)
		{
			this.EffectCanvas.Children.Remove(usercontrol);
		}

		private void UserControl_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			ClickPoint = e.GetPosition(this);
			Clicked = true;
		}
		/// <summary>
		/// Goes through the static Instance rather than this; both name the same screen while only
		/// one GameScreen exists.
		/// </summary>
		private void RemoveObjects()
		{
			foreach (Yukkuri y in InstancesYukkuri2Del)
			{
				Instance.RemoveCharacter(y.usercontrol);
				InstancesYukkuri.Remove(y);
			}
			foreach (Effect e in InstancesEffect2Del)
			{
				Instance.RemoveEffect(e.usercontrol);
				InstancesEffect.Remove(e);
			}
		}
		private void GetYukkuris()
		{
			// Once frame reaches the cap it is held there, so the increment never wraps to 0 and
			// restarts the first stage.
			frame++;
			if (frame >= 18446744073709551584)
				frame = 18446744073709551584;
			int chance;
			uint rolls;
			uint kinds;
			// Each frame makes the given number of rolls, and each roll spawns a creature with a
			// 1-in-chance chance. Before frame 600 this is 1 roll at 1/30, and because kinds is 1
			// every spawn is a Reimu.
			if (frame < 600)
			{
				chance = 30;
				rolls = 1;
				kinds = 1;
			}
			else if (frame < 1800)
			{
				chance = 40;
				rolls = 2;
				kinds = 6;
			}
			else if (frame < 3600)
			{
				chance = 40;
				rolls = 3;
				kinds = 8;
			}
			else
			{
				chance = 45;
				rolls = 4;
				kinds = 8;
			}
			for (int j = 0; j < rolls; j++)
			{
				int roll = random.Next(chance);
				// Next(chance) returns 0 to chance-1, so only 0 passes, a 1-in-chance hit.
				if (roll < 1)
				{
					roll = random.Next((int)kinds);
					if (roll < 5)
					{
						Reimu yukkuri = new Reimu();
						// Position is set before the sprite is built, since the sprite's
						// constructor draws from the model's position right away.
						SetYukkuriPosition(yukkuri);
						Sprite.Characters.Reimu sprite = new Sprite.Characters.Reimu(yukkuri);
						AddCharacter(sprite);
						InstancesYukkuri.Add(yukkuri);
					}
					else if (roll < 6)
					{
						SuiReimu yukkuri = new SuiReimu();
						SetYukkuriPosition(yukkuri);
						Sprite.Characters.SuiReimu sprite = new Sprite.Characters.SuiReimu(yukkuri);
						AddCharacter(sprite);
						InstancesYukkuri.Add(yukkuri);
					}
					else if (roll < 7)
					{
						Marisa yukkuri = new Marisa();
						SetYukkuriPosition(yukkuri);
						Sprite.Characters.Marisa sprite = new Sprite.Characters.Marisa(yukkuri);
						AddCharacter(sprite);
						InstancesYukkuri.Add(yukkuri);
					}
					else
					{
						DosMarisa yukkuri = new DosMarisa();
						SetYukkuriPosition(yukkuri);
						Sprite.Characters.DosMarisa sprite = new Sprite.Characters.DosMarisa(yukkuri);
						AddCharacter(sprite);
						InstancesYukkuri.Add(yukkuri);
					}

				}
			}
		}
		/// <summary>
		/// A yukkuri given direction left starts 40 to 50 units beyond the left edge, and one given
		/// direction right starts 40 to 50 beyond the right edge. Y is uniform from 20 to 460, and
		/// straight and zigzag movement are equally likely.
		/// </summary>
		private void SetYukkuriPosition(Yukkuri yukkuri)
		{
			int lr = random.Next(2);
			if (lr == 1)
			{
				yukkuri.direction = Yukkuri.Direction.left;
				yukkuri.position.X = -40 - random.NextDouble() * 10;
			}
			else
			{
				yukkuri.direction = Yukkuri.Direction.right;
				yukkuri.position.X = this.Width + 40 + random.NextDouble() * 10;
			}
			double tb = random.NextDouble() * 440 + 20;
			yukkuri.position.Y = tb;
			lr = random.Next(2);
			if (lr == 0)
				yukkuri.move = Move.straight;
			else
				yukkuri.move = Move.zigzag;
		}

		/// <summary>
		/// The six stream fields are only assigned here, so Play needs this handler to have run.
		/// </summary>
		private void UserControl_Loaded(object sender, RoutedEventArgs e)
		{
			System.Reflection.Assembly dll = this.GetType().Assembly;
			SoundYukkuridekinai = dll.GetManifestResourceStream("YukkuriAttack.SE.yukkuridekinaiyo.mp3");
			SoundMushamusha = dll.GetManifestResourceStream("YukkuriAttack.SE.mushamusha.mp3");
			SoundSiawase = dll.GetManifestResourceStream("YukkuriAttack.SE.siawase.mp3");
			SoundYukkuridekinai2 = dll.GetManifestResourceStream("YukkuriAttack.SE.yukkuridekinaiyo2.mp3");
			SoundMushamusha2 = dll.GetManifestResourceStream("YukkuriAttack.SE.mushamusha2.mp3");
			SoundSiawase2 = dll.GetManifestResourceStream("YukkuriAttack.SE.siawase2.mp3");
		}
		Stream SoundYukkuridekinai;
		Stream SoundMushamusha;
		Stream SoundSiawase;
		Stream SoundYukkuridekinai2;
		Stream SoundMushamusha2;
		Stream SoundSiawase2;
		/// <summary>
		/// Each call builds a fresh MediaElement at volume 0.3, so sounds can overlap;
		/// me_MediaEnded later removes the element from LayoutRoot.
		/// </summary>
		public void Play(SETYPE type)
		{
			Stream stream = null;
			switch (type)
			{
				case SETYPE.Mushamusha:
					stream = SoundMushamusha;
					break;
				case SETYPE.Yukkuridekinai:
					stream = SoundYukkuridekinai;
					break;
				case SETYPE.Siawase:
					stream = SoundSiawase;
					break;
				case SETYPE.Mushamusha2:
					stream = SoundMushamusha2;
					break;
				case SETYPE.Yukkuridekinai2:
					stream = SoundYukkuridekinai2;
					break;
				case SETYPE.Siawase2:
					stream = SoundSiawase2;
					break;
			}
			// MediaElement要素を生成
			var me = new MediaElement();
			me.Volume = 0.3;
			// MediaElement要素にストリームをセット
			me.SetSource(stream);
			me.MediaEnded += me_MediaEnded;
			LayoutRoot.Children.Add(me);
			me.MediaFailed += me_MediaFailed;
			// 再生
			me.Play();
		}
		/// <summary>
		/// Failures are ignored; only me_MediaEnded takes an element out of LayoutRoot.
		/// </summary>
		private void me_MediaFailed(object sender, ExceptionRoutedEventArgs e)
		{
		}

		private void me_MediaEnded(object sender, RoutedEventArgs e)
		{
			var me = sender as MediaElement;
			// 再生終了したら、MediaElement要素を削除
			LayoutRoot.Children.Remove(me);
		}

	}
}
