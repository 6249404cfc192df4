/*
 * Drives the attachments view model through its commands, using a stub provider that returns real
 * files of set sizes and a timer that closes any forms opened meanwhile, so dialogs cannot block a
 * test and can be counted.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using FeedbackApp.Services;
using FeedbackApp.ViewModel;
using Xunit;

namespace FeedbackApp.Tests
{
    public class FileAttachmentsViewModelTests
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so this count starts at zero every time.
        /// </summary>
        private int _closedForms;

        [Fact]
        public void AddsWithinTwentyMillionBytesAndRemoveFreesRoom()
        {
            var folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;
            var provider = new PickedFilesProvider();
            var viewModel = new FileAttachmentsViewModel(provider);

            provider.Picked = new[] { MakeFile(folder, "a.bin", 15000000) };
            viewModel.AddAttachmentsCommand.Execute(null);
            // 15,000,000 + 6,000,000 is over 20,000,000, so b.bin is refused with one closed form;
            // 15,000,000 + 5,000,000 is exactly 20,000,000, so c.bin is kept.
            provider.Picked = new[] { MakeFile(folder, "b.bin", 6000000), MakeFile(folder, "c.bin", 5000000) };
            RunClosingForms(() => viewModel.AddAttachmentsCommand.Execute(null));
            Assert.Equal(new[] { "a.bin", "c.bin" }, viewModel.Attachments);
            Assert.Equal(1, _closedForms);

            // Removing a.bin leaves 5,000,000 bytes, so re-adding b.bin totals 11,000,000 and
            // opens no form.
            viewModel.RemoveAttachmentCommand.Execute("a.bin");
            provider.Picked = new[] { Path.Combine(folder, "b.bin") };
            RunClosingForms(() => viewModel.AddAttachmentsCommand.Execute(null));
            Assert.Equal(new[] { "c.bin", "b.bin" }, viewModel.Attachments);
            Assert.Equal(1, _closedForms);

            // A second c.bin from another folder opens no form, and removing by that name leaves
            // only b.bin.
            provider.Picked = new[] { MakeFile(Directory.CreateDirectory(Path.Combine(folder, "other")).FullName, "c.bin", 1000) };
            viewModel.AddAttachmentsCommand.Execute(null);
            viewModel.RemoveAttachmentCommand.Execute("c.bin");
            Assert.Equal(new[] { "b.bin" }, viewModel.Attachments);
            Directory.Delete(folder, true);
        }

        [Fact]
        public void CancelledPickAddsNothing()
        {
            var viewModel = new FileAttachmentsViewModel(new AttachmentsProviderService());

            // The timer closes the real service's dialog, so the pick is not confirmed.
            RunClosingForms(() => viewModel.AddAttachmentsCommand.Execute(null));

            Assert.Equal(1, _closedForms);
            Assert.Empty(viewModel.Attachments);
        }

        private static string MakeFile(string folder, string name, long length)
        {
            var path = Path.Combine(folder, name);
            using (var stream = File.Create(path))
            {
                stream.SetLength(length);
            }
            return path;
        }

        /// <summary>
        /// A Windows Forms timer ticks only while a message loop runs, such as a modal dialog's, so
        /// every 500 ms it closes all open forms.
        /// </summary>
        private void RunClosingForms(Action action)
        {
            using (var timer = new Timer { Interval = 500 })
            {
                timer.Tick += (sender, e) =>
                {
                    foreach (var form in Application.OpenForms.Cast<Form>().ToList())
                    {
                        form.Close();
                        _closedForms++;
                    }
                };
                timer.Start();
                action();
            }
        }
    }
}
