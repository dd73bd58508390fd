/// <summary>
/// The money shop's dialog (its own scripts are not part of this code): Open and Close.
/// </summary>
public class MoneyShop : BaseDialog
{
}
