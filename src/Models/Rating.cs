namespace dicoCouture.Models
{
    /// <summary>
    /// Posted under "Ratings" in the Firebase Realtime Database.
    /// </summary>
    public class Rating
    {
        public string Message { get; set; }
    }
}
