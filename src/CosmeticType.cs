public partial class CosmeticController
{
    // The kinds of cosmetic item; the cosmetics feature names none yet.
    public enum CosmeticType
    {
    }
}
