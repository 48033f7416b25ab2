namespace dicoCouture.Models
{
    /// <summary>
    /// Posted under "Suggestions" in the Firebase Realtime Database.
    /// </summary>
    public class UserSuggestion
    {
        public string Suggestion { get; set; }
    }
}
