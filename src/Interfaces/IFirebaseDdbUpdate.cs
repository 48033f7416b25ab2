/*
 * Contract for sending a suggestion or a rating message to the remote database.
 */
using System.Threading.Tasks;

namespace dicoCouture.Interfaces
{
    public interface IFirebaseDdbUpdate
    {
        Task SendSuggestion(string suggestion);

        Task SendRating(string message);
    }
}
