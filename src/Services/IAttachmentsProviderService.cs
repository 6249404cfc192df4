/*
 * Supplies the file paths to attach, so tests can substitute fixed picks.
 */
using System.Collections.Generic;

namespace FeedbackApp.Services
{
    public interface IAttachmentsProviderService
    {
        IEnumerable<string> AddAttachments();
    }
}
