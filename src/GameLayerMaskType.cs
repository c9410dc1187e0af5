/// <summary>
/// Two named values, main and head_frame, with ordinals 0 and 1.
/// </summary>
public enum GameLayerMaskType
{
    main,
    head_frame,
}
