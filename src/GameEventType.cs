/// <summary>
/// Events sent through DDEvent between the game's parts.
/// </summary>
public enum GameEventType
{
    进入下一关,
    完成一个地图单元,
    吃食物,
    看广告_解锁角色,
    角色购买消息,
    购买vip更新UI,
}
