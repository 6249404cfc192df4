/*
 * Test provider that returns whatever paths the test last assigned to Picked.
 */
using System.Collections.Generic;
using FeedbackApp.Services;

namespace FeedbackApp.Tests
{
    public class PickedFilesProvider : IAttachmentsProviderService
    {
        public string[] Picked { get; set; }

        public IEnumerable<string> AddAttachments()
        {
            return Picked;
        }
    }
}
