/*
 * Holds enum settings for enabling, disabling and play direction, with no logic of their own.
 */
namespace AnimationOrTween
{
    public enum EnableCondition
    {
        DoNothing,
        EnableThenPlay,
    }

    public enum DisableCondition
    {
        DoNotDisable = 0,
        DisableAfterForward = 1,
        /// <summary>
        /// Shares its signed value with Direction.Reverse, as DisableAfterForward does with
        /// Direction.Forward.
        /// </summary>
        DisableAfterReverse = -1,
    }

    public enum Direction
    {
        Reverse = -1,
        Toggle = 0,
        Forward = 1,
    }
}
