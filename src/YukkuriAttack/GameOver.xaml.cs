/*
 * Shows the final score with thousands separators and returns to a new Title page on a click
 * anywhere or on the button. Score and IsNewHighScore must be set before the control loads,
 * because UserControl_Loaded reads both to reveal the high-score control.
 */
using System.Windows;
using System.Windows.Controls;

using System.Windows.Threading;
using System.Windows.Input;
using System.Windows.Media.Animation;

namespace YukkuriAttack
{
	public partial class GameOver : UserControl
	{
		private int score = 0;
		public bool IsNewHighScore = false;
		public int Score
		{
			set
			{
				score = value;
				this.ScoreText.Text = score.ToString("N0", System.Globalization.CultureInfo.InvariantCulture);
			}
		}

		public GameOver(FrameworkElement parent)
		{
			InitializeComponent();
		}

		private void UserControl_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			PageSwitcher parent = this.Parent as PageSwitcher;
			Title next = new Title();
			parent.Navigate(next);
		}

		private void BtnToTitle_Click(object sender, RoutedEventArgs e)
		{
			PageSwitcher parent = this.Parent as PageSwitcher;
			Title next = new Title();
			parent.Navigate(next);
		}

		private void UserControl_Loaded(object sender, RoutedEventArgs e)
		{
			if (IsNewHighScore)
			{
				this.HighScoreControl.Visibility = Visibility.Visible;
				// Passes the plain ToString form, without thousands separators.
				HighScoreControl.Score = score.ToString();
			}
		}
	}
}
