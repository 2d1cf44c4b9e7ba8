/// <summary>
/// The soft coin packs of the store by code: the product id and the coins it grants, the same
/// amounts ShopCoinsManager grants for those ids.
/// </summary>
public static class PurchaseIds
{
    public enum codes { softcoins_0, softcoins_1, softcoins_2, softcoins_3, softcoins_4, softcoins_5 }

    public struct Product
    {
        public string id;
        public int coins;
    }

    static readonly int[] packCoins = { 5000, 10000, 25000, 50000, 150000, 500000 };

    /// <summary>
    /// Each code is named after its product id, so softcoins_2 gives "softcoins_2" and 25000.
    /// </summary>
    public static Product GetProductByCode(codes code)
    {
        return new Product { id = code.ToString(), coins = packCoins[(int)code] };
    }
}
