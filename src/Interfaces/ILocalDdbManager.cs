/*
 * Contract for clearing and filling the local word store, reading the stored search filter setting
 * as an int, and checking whether enough local data exists.
 */
using System.Collections.Generic;
using dicoCouture.Models;

namespace dicoCouture.Interfaces
{
    public interface ILocalDdbManager
    {
        void ClearAllDatabase();

        void PopulateLocalDb(List<WordAndDefinitionModel> words);

        int GetSearchFilterUserSettings();

        bool HasEnoughLocalData();
    }
}
