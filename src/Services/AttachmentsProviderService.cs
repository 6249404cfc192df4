/*
 * Shows a multi-select Windows Forms open-file dialog and returns the chosen full paths, or an
 * empty array unless the user confirms with OK.
 */
using System.Collections.Generic;
using System.Windows.Forms;

namespace FeedbackApp.Services
{
    public class AttachmentsProviderService : IAttachmentsProviderService
    {
        public IEnumerable<string> AddAttachments()
        {
            using (var dialog = new OpenFileDialog { Multiselect = true })
            {
                if (dialog.ShowDialog() != DialogResult.OK)
                {
                    return new string[0];
                }
                return dialog.FileNames;
            }
        }
    }
}
