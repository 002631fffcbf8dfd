/// <summary>
/// Names of the purchasable products; the tests pass remove_ad's name to IAPManager.BuyProduct.
/// </summary>
public enum ProductName
{
    get_answers = 0,
    remove_ad = 1,
}
