/*
 * Title page. It shows the stored high score, switches to a new GameScreen through the hosting
 * PageSwitcher, and opens the ranking overlay.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace YukkuriAttack
{
    public partial class Title : UserControl
    {
        public Title()
        {

            InitializeComponent();
            TextBlockHighScore.Text = HighScore._highestScore;
        }

        private void StartButton_Click(object sender,RoutedEventArgs e){
            BeToGame();
        }

        private void BeToGame()
        {
            // Works only when this page is a direct child of a PageSwitcher. Otherwise the as cast
            // gives null.
            PageSwitcher pageswitcher = Parent as PageSwitcher;
            GameScreen gameScreen = new GameScreen(pageswitcher);
            pageswitcher.Navigate(gameScreen);
        }


        private void HighScoreButton_Click(object sender, RoutedEventArgs e)
        {
            HighScoreControl.GetHighScore();
        }
    }
}
