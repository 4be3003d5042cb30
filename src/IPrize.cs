using UnityEngine;

[System.Serializable]
public enum PrizeRarity
{
    Common = 1,
    Moderate = 2,
    Rare = 3
}

/// <summary>
/// Interface for generic prizes to be added in the Lucky Wheel
/// </summary>
public interface IPrize
{
    /// <summary>
    /// Rarity values start at 1 and rise with rarity.
    /// </summary>
    PrizeRarity PrizeRarity
    {
        get;
    }

    /// <summary>
    /// Method to be called when a user is giving a prize
    /// </summary>
    IPrize GivePlayerPrize();

    /// <summary>
    /// Method to display message to player over the until-now available prizes
    /// </summary>
    void DoMessageActions();

    /// <summary>
    /// Add prize to UI (the icon for the prize)
    /// </summary>
    /// <param name="obj">The icon object</param>
    void AddToUi(GameObject obj);

    /// <summary>
    /// Method to check if user has received prizes before
    /// </summary>
    bool HasAlreadyGotPrize();

    /// <summary>
    /// Method to start wheel icon animation for the respective prize
    /// </summary>
    /// <returns>Value representing time taken for animation</returns>
    float StartWheelIconAnimation();

    /// <summary>
    /// Copy any prize to a new object
    /// </summary>
    /// <returns>Prize object that has been copied</returns>
    IPrize Copy();
}
