/// <summary>
/// An empty subclass of UICostItemModel, used as the element type for premium price lists.
/// </summary>
public class PremiumCostModel : UICostItemModel
{
}
