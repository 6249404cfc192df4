/*
 * Collects the files attached to feedback: a provider service supplies paths, and each file is
 * kept only while the running total stays within the size limit. A chosen name can later be
 * removed again. Two lists move in step: AttachmentsInfo holds the FileInfo objects and
 * Attachments the displayed names, while totalAttachmentsSize tracks their combined length. Both
 * commands wrap the private handlers, so changes made through them keep the lists and the total
 * consistent.
 */
using FeedbackApp.Helper;
using FeedbackApp.Services;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Input;

namespace FeedbackApp.ViewModel
{
    public class FileAttachmentsViewModel
    {
        private IAttachmentsProviderService _attachmentsProviderService;
        /// <summary>
        /// The running total in bytes of accepted attachments.
        /// </summary>
        private double totalAttachmentsSize;

        public FileAttachmentsViewModel(IAttachmentsProviderService attachmentsProviderService)
        {
            this._attachmentsProviderService = attachmentsProviderService;
            Attachments = new ObservableCollection<string>();
            AttachmentsInfo = new List<FileInfo>();
            AddAttachmentsCommand = new RelayCommand(AddAttachments);
            RemoveAttachmentCommand = new RelayCommand(RemoveAttachment);
        }

        public ICommand AddAttachmentsCommand { get; set; }
        public ICommand RemoveAttachmentCommand { get; set; }
        public List<FileInfo> AttachmentsInfo { get; set; }
        public ObservableCollection<string> Attachments { get; set; }

        private void AddAttachments(object obj)
        {
            // ToList takes the provider's paths as a fixed list before any file is checked or
            // added.
            var attachments = _attachmentsProviderService.AddAttachments().ToList();
            foreach (var attachment in attachments)
            {
                var fileInfo = new FileInfo(attachment);
                if(IsValidAttachment(attachment,fileInfo)) {
                    AttachmentsInfo.Add(fileInfo);
                    Attachments.Add(fileInfo.Name);
                    totalAttachmentsSize += fileInfo.Length;
                }
            }
        }

        private bool IsValidAttachment(string fileName, FileInfo fileInfo)
        {
            // A file is refused when it alone, or the total with it added, passes 20000000 bytes.
            // For example, with 15000000 bytes held, a 6000000-byte file makes 21000000 and is
            // refused with a message, while a smaller file later can still pass.
            if(totalAttachmentsSize + fileInfo.Length > 20000000 || fileInfo.Length > 20000000)
            {
                System.Windows.Forms.MessageBox.Show(FeedbackApp.Properties.Resources.InvalidAttachmentText, FeedbackApp.Properties.Resources.ErrorHeading);
                return false;
            }
            return true;
        }

        private void RemoveAttachment(object obj)
        {
            // Any parameter that is not a string, including null, is ignored.
            var attachmentToRemove = obj as string;
            if(attachmentToRemove != null)
            {
                var attachment=Attachments.FirstOrDefault(x => x == attachmentToRemove);
                if(attachment != null)
                {
                    // The size is summed before removal, and every tracked file with this name
                    // counts toward it, so every list entry of this name goes as well.
                    var removedSize = AttachmentsInfo.Where(x => x.Name.Equals(attachment)).Sum(x => x.Length);
                    AttachmentsInfo.RemoveAll(x => x.Name.Equals(attachment));
                    foreach (var name in Attachments.Where(x => x == attachment).ToList())
                    {
                        Attachments.Remove(name);
                    }
                    totalAttachmentsSize -= removedSize;
                }
            }
        }
    }
}
