/*
 * Builds the main window and binds it to an attachments view model that gets its file paths from
 * the dialog-based provider.
 */
using System.Windows;
using FeedbackApp.Services;
using FeedbackApp.ViewModel;

namespace FeedbackApp
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();
            DataContext = new FileAttachmentsViewModel(new AttachmentsProviderService());
        }
    }
}
