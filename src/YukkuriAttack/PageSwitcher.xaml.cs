/*
 * Hosts one screen at a time: it starts on Title when the markup supplies no content, and Navigate
 * replaces the shown control.
 */
using System.Windows;
using System.Windows.Controls;

namespace YukkuriAttack
{
    public partial class PageSwitcher : UserControl
    {
        public PageSwitcher()
        {
            InitializeComponent();
            if (this.Content == null)
                this.Content = new Title();
        }


        public void Navigate(UserControl next)
        {
            this.Content = next;
        }
    }
}
