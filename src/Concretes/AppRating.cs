/*
 * Keeps one usage-tracking row with Id 1 in the local SQLite file at App._ddbLocation.
 * GetUsageDetails reads that row and seeds it with Constants.DayOfUsageBeforeASkingForRating when
 * it is absent. UpdateUsageDetails counts it down by one per call, and ResetDaysOfUsage writes the
 * seed values again. Each method opens its own connection and calls CreateTable first, so any of
 * them can run first.
 */
using System.Linq;
using dicoCouture.Models;
using SQLite;

namespace dicoCouture.Concretes
{
    public class AppRating : Interfaces.IAppRating
    {
        public UsageDetails GetUsageDetails()
        {
            using (SQLiteConnection db = new SQLiteConnection(App._ddbLocation))
            {
                db.CreateTable<UsageDetails>();

                var checkIfUsageDetailsExists = db.Table<UsageDetails>().FirstOrDefault(x => x.Id == 1);
                // When no row exists yet, the seed is stored, so later calls read that row instead
                // of creating another.
                if (checkIfUsageDetailsExists == null)
                {
                    checkIfUsageDetailsExists = new UsageDetails()
                    {
                        Id = 1,
                        UsageCount = Constants.DayOfUsageBeforeASkingForRating,
                        HasAlreadyRated = false
                    };
                    db.InsertOrReplace(checkIfUsageDetailsExists);
                }

                return checkIfUsageDetailsExists;
            }
        }

        public bool ResetDaysOfUsage()
        {
            try
            {
                var usageDetails = new UsageDetails()
                {
                    UsageCount = Constants.DayOfUsageBeforeASkingForRating,
                    HasAlreadyRated = false,
                    Id = 1
                };

                using (SQLiteConnection db = new SQLiteConnection(App._ddbLocation))
                {
                    db.CreateTable<UsageDetails>();
                    var result = db.InsertOrReplace(usageDetails);
                    // True only when InsertOrReplace reports an affected row; a zero count or any
                    // exception gives false.
                    if(result > 0)
                    {
                        return true;
                    }
                }
            }
            catch
            {
                return false;
            }

            return false;
        }

        public void UpdateUsageDetails(UsageDetails usageDetails)
        {
            using (SQLiteConnection db = new SQLiteConnection(App._ddbLocation))
            {
                db.CreateTable<UsageDetails>();
                // The caller's object is decremented before saving, so the caller also sees the
                // new count; no lower bound is applied here.
                usageDetails.UsageCount = usageDetails.UsageCount - 1;
                db.InsertOrReplace(usageDetails);
            }
        }
    }
}
