/*
 * Platform-specific actions: closing the application and supplying the store, review and developer
 * page links.
 */
namespace dicoCouture.Interfaces
{
    public interface INativeFeatures
    {
        void closeApplication();

        string GetStoreLink();

        string GetAppReviewLink();

        string GetDeveloperPageLink();

    }
} 
