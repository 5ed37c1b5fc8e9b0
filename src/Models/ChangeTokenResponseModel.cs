/*
 * Holds the Status and Message strings of the ChangeToken reply.
 */
namespace GBFilesClient.Models
{
    public class ChangeTokenResponseModel
    {
        public string Status { get; set; }

        public string Message { get; set; }
    }
}
