/*
 * Enums for tween direction, whether to disable or enable around playing, and which UI event
 * triggers it.
 */
namespace AnimationOrTween
{
    /// <summary>
    /// Reverse = -1, Toggle = 0 and Forward = 1, so the sign gives the direction and a default
    /// value is Toggle.
    /// </summary>
    public enum Direction
    {
        Reverse = -1,
        Toggle,
        Forward,
    }

    public enum DisableCondition
    {
        DisableAfterReverse = -1,
        DoNotDisable,
        DisableAfterForward,
    }

    public enum EnableCondition
    {
        DoNothing,
        EnableThenPlay,
    }

    public enum Trigger
    {
        OnClick,
        OnHover,
        OnPress, 
        OnHoverTrue,
        OnHoverFalse,
        OnPressTrue,
        OnPressFalse,
        OnActivate,
        OnActivateTrue,
        OnActivateFalse,
        OnDoubleClick,
        OnSelect,
        OnSelectTrue,
        OnSelectFalse,
    }
}
