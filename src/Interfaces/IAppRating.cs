/*
 * Contract for reading, counting down and resetting the stored usage record.
 */
using dicoCouture.Models;

namespace dicoCouture.Interfaces
{
    public interface IAppRating
    {
        UsageDetails GetUsageDetails();

        bool ResetDaysOfUsage();

        void UpdateUsageDetails(UsageDetails usageDetails);
    }
}
