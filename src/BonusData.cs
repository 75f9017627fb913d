using UnityEngine;
using System.Collections.Generic;

public class BonusData {

    #region ENUM

    public enum BonusType
    {
        MultiplesLangues,
        SuperLangue,
        SuperVitesse,
        CraneDur,
        Eclosion,
        Temps
    }

    #endregion

    #region Data

    /// <summary>
    /// Type de bonus : cf enum
    /// </summary>
    BonusType bonus;

    /// <summary>
    /// Prix en fonction de la quantite achté
    /// </summary>
    List<BonusPrices> prices;

    /// <summary>
    /// Vérifie si le bonus est disponible
    /// L'utilisation du bonus est d'abord conditionné par sa disponibilité
    /// </summary>
    bool unlocked;

    /// <summary>
    /// Nombre actuel de bonus que possède le joueur
    /// </summary>
    int currentQuantity;

    #endregion

    #region Delegates

    public IntDelegate OnCurrentQuantityUpdate;

    #endregion

    #region API

    public BonusType Bonus
    {
        get
        {
            return bonus;
        }
    }

    public List<BonusPrices> Prices
    {
        get
        {
            return prices;
        }
    }

    public bool Unlocked
    {
        get
        {
            return unlocked;
        }
    }

    public int CurrentQuantity
    {
        get
        {
            return currentQuantity;
        }
    }

    #endregion

    #region Methods

    /// <summary>
    /// The name must match a BonusType member exactly, or Enum.Parse throws.
    /// </summary>
    public void Init(string _bonus, List<object> _prices)
    {
        bonus = (BonusType)System.Enum.Parse(typeof(BonusType), _bonus);
        // Init replaces any previous price list instead of appending to it.
        prices = new List<BonusPrices>();
        // Every entry must be a Dictionary<string, object> holding purchaseQuantity, price and
        // reductionPourcent values that parse as int; otherwise the cast or parse throws.
        foreach (Dictionary<string, object> dicPrice in _prices)
        {
            BonusPrices bp = new BonusPrices(int.Parse(dicPrice["purchaseQuantity"].ToString()), int.Parse(dicPrice["price"].ToString()), int.Parse(dicPrice["reductionPourcent"].ToString()));
            prices.Add(bp);
        }
    }

    /// <summary>
    /// Restores saved state without raising OnCurrentQuantityUpdate, unlike
    /// IncreaseCurrentQuantity.
    /// </summary>
    public void LoadPersonnalData(bool _unlocked, int _currentQuantity)
    {
        unlocked = _unlocked;
        currentQuantity = _currentQuantity;
    }

    /// <summary>
    /// The amount is added as given, with no bound applied; listeners receive the new total, e.g. 2
    /// plus 3 sends 5.
    /// </summary>
    public void IncreaseCurrentQuantity(int _amount)
    {
        currentQuantity += _amount;
        if(OnCurrentQuantityUpdate != null) OnCurrentQuantityUpdate(currentQuantity);
    }

    /// <summary>
    /// Does not change the quantity or raise OnCurrentQuantityUpdate; callers add stock separately.
    /// </summary>
    public void UnlockBonus()
    {
        unlocked = true;
    }

    #endregion

    #region Delegates

    public delegate void IntDelegate(int _amount);

    #endregion
}
