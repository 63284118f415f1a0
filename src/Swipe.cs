/// <summary>
/// Declares the enum Swipe, whose only member, None, has value zero.
/// </summary>
public enum Swipe
{
    None
}
