/// <summary>
/// A character slot's state; saved as '0' to '3' in PlayerItemStr.
/// </summary>
public enum ItemState
{
    未购买,
    已购买,
    已打开,
    已选中,
}
