/*
 * Overlay for posting a score and showing the ranking list. The Score setter stores the value and
 * displays it. Submit posts it with the typed name through Ranking, and GetHighScore only fetches
 * the list. Ranking answers through two events: errors show a message box, and received data fills
 * the grid and switches to the result panel.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using GameHelper;


namespace YukkuriAttack
{

    public partial class FormPostingHighScore : UserControl
    {
        public string Score
        {
            set
            {
                score = value;
                TextBlockScore.Text = value;
            }
        }


        private Ranking ranking = new Ranking();

        public FormPostingHighScore()
        {
            InitializeComponent();
            // Both handlers are attached once, here, so every later PostScore or GetScore call
            // reports through them.
            ranking.RankingError += new Ranking.RankingErrorHandler(error);
            ranking.RankingReceive += new Ranking.RankingReceiveHandler(receive);
            Result.Visibility = Visibility.Collapsed;
        }

        private void BtnSubmit_Click(object sender, RoutedEventArgs e)
        {
            // An empty name is rejected before any request is made. Whitespace-only names pass.
            if (TextName.Text == "")
            {
                System.Windows.MessageBox.Show("Input your name.");
                return;
            }

            ranking.PostScore(TextName.Text, score);
            // Disabled while the post is pending. Only the error handler turns it back on.
            BtnSubmit.IsEnabled = false;
        }

        private void BtnCancel_Click(object sender, RoutedEventArgs e)
        {
            // Cancels any pending request before hiding the whole control, so no later reply acts
            // on a hidden form.
            ranking.Cancel();
            PostingCanvas.Visibility = Visibility.Collapsed;
            Result.Visibility = Visibility.Collapsed;
            Visibility = Visibility.Collapsed;
        }




        public void GetHighScore()
        {
            PostingCanvas.Visibility = Visibility.Collapsed;
            Result.Visibility = Visibility.Visible;
            // The result panel is shown at once. The grid fills when the receive handler runs.
            ranking.GetScore();

            Visibility = Visibility.Visible;
        }

        private void error(Object sender, RankingErrorEventArgs e)
        {
            System.Windows.MessageBox.Show(e.Error);
            BtnSubmit.IsEnabled = true;
        }

        string score;

        private void receive(Object sender, RankingReceiveEventArgs e)
        {
            DataGridRanking.ItemsSource = e.data;
            PostingCanvas.Visibility = Visibility.Collapsed;
            Result.Visibility = Visibility.Visible;
        }

        private void ButtonClose_Click(object sender, RoutedEventArgs e)
        {
            PostingCanvas.Visibility = Visibility.Collapsed;
            Result.Visibility = Visibility.Collapsed;
            Visibility = Visibility.Collapsed;
        }
    }
}
