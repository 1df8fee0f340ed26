// The half of MainPage that the Windows Phone markup compiler generates from MainPage.xaml.

namespace justtest
{
    public partial class MainPage : Microsoft.Phone.Controls.PhoneApplicationPage
    {
        internal System.Windows.Controls.TextBlock txtP1Score;
        internal System.Windows.Controls.TextBlock txtP2Score;
        internal System.Windows.Controls.StackPanel panelStart;
        internal System.Windows.Controls.Button btnStart;

        private bool _contentLoaded;

        public void InitializeComponent()
        {
            if (_contentLoaded)
            {
                return;
            }
            _contentLoaded = true;
            System.Windows.Application.LoadComponent(this, new System.Uri("/justtest;component/MainPage.xaml", System.UriKind.Relative));
            this.txtP1Score = ((System.Windows.Controls.TextBlock)(this.FindName("txtP1Score")));
            this.txtP2Score = ((System.Windows.Controls.TextBlock)(this.FindName("txtP2Score")));
            this.panelStart = ((System.Windows.Controls.StackPanel)(this.FindName("panelStart")));
            this.btnStart = ((System.Windows.Controls.Button)(this.FindName("btnStart")));
        }
    }
}
