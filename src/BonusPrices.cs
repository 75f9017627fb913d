/*
 * Plain data for one bonus price tier: purchase quantity, price and percentage reduction.
 */
using UnityEngine;

public class BonusPrices {

    public int purchaseQuantity;
    public int price;
    public int reductionPourcent;

    public BonusPrices(int _quantity, int _price, int _reduction)
    {
        purchaseQuantity = _quantity;
        price = _price;
        reductionPourcent = _reduction;
    }

}
