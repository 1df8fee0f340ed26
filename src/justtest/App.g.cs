// The half of App that the Windows Phone markup compiler generates from App.xaml.

namespace justtest
{
    public partial class App : System.Windows.Application
    {
        private bool _contentLoaded;

        public void InitializeComponent()
        {
            if (_contentLoaded)
            {
                return;
            }
            _contentLoaded = true;
            System.Windows.Application.LoadComponent(this, new System.Uri("/justtest;component/App.xaml", System.UriKind.Relative));
        }
    }
}
