/// <summary>
/// Holds the store product identifiers as string constants, the SKUs looked up through purchase
/// data: lootbox bundles of several sizes, a license, and three RU packs.
/// </summary>
public class PurchaseID
{
	public const string OneLootbox = "onelootbox.noads.usa";
	
	public const string FiveLootbox = "fivelootbox.noads.usa";
	
	public const string TenLootbox = "tenlootbox.noads.usa";
	
	public const string TwentyLootbox = "twentylootbox.noads.usa";
	
	public const string FiftyLootbox = "fiftylootbox.noads.usa";
	
	public const string EightyLootbox = "eightylootbox.noads.usa";
	
	public const string License = "starlostlicense";
	
	public const string OneMillionRU = "starlost.ru.pack1";
	
	public const string TenMillionRU = "starlost.ru.pack2";
	
	public const string FiveMillionRU = "starlost.ru.pack3";
}
